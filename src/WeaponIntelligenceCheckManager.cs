using System.Collections.Generic;

/// <summary>
/// Tells whether a level needs another weapon rather than an upgrade, and which one meets it:
/// ChangeWeaponName, its class (a WeaponData.WeaponType) and its index in that class.
/// </summary>
public class WeaponIntelligenceCheckManager
{
    public string ChangeWeaponName;
    public int ChangeWeaponClass;
    public int ChangeWeaponIndex;

    /// <summary>
    /// True when even the fully upgraded weapon misses the level.
    /// </summary>
    public bool CheckNeedChangeWeapon(LevelData levelData, WeaponTableData data)
    {
        bool misses = Misses(levelData, data.GetMaxData());
        if (misses)
        {
            FindWeapon(levelData, data.BaseData);
        }
        return misses;
    }

    /// <summary>
    /// True when the weapon as it is now misses the level.
    /// </summary>
    public bool CheckNeedChangeWeaponNoUpgrade(LevelData levelData, WeaponTableData data)
    {
        bool misses = Misses(levelData, data.CurrentData);
        if (misses)
        {
            FindWeapon(levelData, data.BaseData);
        }
        return misses;
    }

    private bool Misses(LevelData levelData, WeaponData data)
    {
        if (data.weaponType == WeaponData.WeaponType.Goggles)
        {
            return data.batteryLife < levelData.needBatteryLife;
        }
        return Singleton<LevelRequireManager>.Instance.GetGunMask(levelData, data) != 0;
    }

    /// <summary>
    /// The first weapon of the same class whose full upgrade meets the level.
    /// </summary>
    private void FindWeapon(LevelData levelData, WeaponData current)
    {
        ChangeWeaponName = null;
        WeaponData.WeaponType type = current.weaponType >= WeaponData.WeaponType.UnderBarrel ? WeaponData.WeaponType.Other : current.weaponType;
        if (levelData.needWeaponType >= 0 && current.weaponType != WeaponData.WeaponType.Goggles)
        {
            type = (WeaponData.WeaponType)levelData.needWeaponType;
        }
        List<string> names = DataManager.GetWeaponNames(type);
        ChangeWeaponClass = (int)type;
        ChangeWeaponIndex = 0;
        for (int i = 0; i < names.Count; i++)
        {
            WeaponTableData table = DataManager.GetWeaponTableData(names[i]);
            if (table.BaseData.weaponType == current.weaponType || type != WeaponData.WeaponType.Other)
            {
                if (!Misses(levelData, table.GetMaxData()))
                {
                    ChangeWeaponName = names[i];
                    ChangeWeaponIndex = i;
                    return;
                }
            }
        }
    }
}
