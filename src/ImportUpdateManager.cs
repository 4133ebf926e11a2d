using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Timed weapon upgrades waiting in PlayerPrefs ("ImportUpdate": table,upgrade type,finish
/// ticks; entries split by ';').
/// </summary>
public class ImportUpdateManager
{
    public class UpdateWeaponInfo
    {
        public string TableName;
        public int Index;
        public long FinishTicks;
    }

    /// <summary>
    /// The first upgrade whose time has come.
    /// </summary>
    public bool UpdateWaitTimeOk(out UpdateWeaponInfo info)
    {
        info = GetWeaponInfos().Find(i => i.FinishTicks <= DateTime.UtcNow.Ticks);
        return info != null;
    }

    public void DeletaWeaponInfo(UpdateWeaponInfo info)
    {
        List<UpdateWeaponInfo> infos = GetWeaponInfos();
        infos.RemoveAll(i => i.TableName == info.TableName && i.Index == info.Index && i.FinishTicks == info.FinishTicks);
        SaveWeaponInfos(infos);
    }

    /// <summary>
    /// Puts a bought upgrade in the waiting list, due at finishTicks.
    /// </summary>
    public void AddWeaponInfo(string tableName, int index, long finishTicks)
    {
        List<UpdateWeaponInfo> infos = GetWeaponInfos();
        infos.Add(new UpdateWeaponInfo { TableName = tableName, Index = index, FinishTicks = finishTicks });
        SaveWeaponInfos(infos);
    }

    /// <summary>
    /// An upgrade of that type is on its way to the weapon.
    /// </summary>
    public bool IsWaiting(string tableName, int index)
    {
        return GetWeaponInfos().Exists(i => i.TableName == tableName && i.Index == index);
    }

    private void SaveWeaponInfos(List<UpdateWeaponInfo> infos)
    {
        List<string> entries = infos.ConvertAll(i => i.TableName + "," + i.Index + "," + i.FinishTicks);
        PlayerPrefs.SetString("ImportUpdate", string.Join(";", entries.ToArray()));
    }

    private List<UpdateWeaponInfo> GetWeaponInfos()
    {
        List<UpdateWeaponInfo> infos = new List<UpdateWeaponInfo>();
        foreach (string entry in PlayerPrefs.GetString("ImportUpdate", string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = entry.Split(',');
            infos.Add(new UpdateWeaponInfo { TableName = parts[0], Index = int.Parse(parts[1]), FinishTicks = long.Parse(parts[2]) });
        }
        return infos;
    }
}
