/*
 * Each table is loaded from Resources/Data on first request and cached in a static field. Load
 * splits the text into tab-separated rows and fills one object per row by reflection, matching
 * header names to public fields. Parse converts each cell to its field's type. Weapon rows are
 * grouped by WeaponTableData.GetAllTables, which also fills weaponClasses. Clear drops only those
 * two, so the next weapon call rebuilds them while the other tables stay cached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Game data read once from the tab-separated tables in Resources/Data; each table's first line
/// names the public fields of its rows.
/// </summary>
public static class DataManager
{
    private static Dictionary<string, WeaponTableData> weaponTables;
    /// <summary>
    /// This is set only through the out parameter in GetWeaponTables, so it stays null until that
    /// has run once.
    /// </summary>
    private static Dictionary<WeaponData.WeaponType, List<string>> weaponClasses;
    private static List<LevelData> levels;
    private static List<AnimalData> animals;
    private static List<RegionData> regions;
    private static List<PackageData> packages;
    private static List<TipsData> tips;
    private static List<AchievementData> achievements;
    private static List<DailyBounsData> dailyBouns;

    #region public methods

    public static WeaponTableData GetWeaponTableData(string tableName)
    {
        WeaponTableData data = null;
        // TryGetValue leaves data null for an unknown name, so the caller gets null rather than an
        // exception.
        GetWeaponTables().TryGetValue(tableName, out data);
        return data;
    }

    /// <summary>
    /// Weapon names grouped by type, with the discount lists of this week.
    /// </summary>
    public static List<string> GetWeaponNames(WeaponData.WeaponType type)
    {
        // Called only for its side effect of building weaponClasses.
        GetWeaponTables();
        List<string> names = null;
        if (!weaponClasses.TryGetValue(type, out names))
        {
            // A type with no weapons gets a fresh empty list, which is not stored in the
            // dictionary.
            names = new List<string>();
        }
        return names;
    }

    public static AnimalData GetAnimData(AnimalType type)
    {
        if (animals == null)
        {
            animals = Load<AnimalData>("Animals");
        }
        for (int i = 0; i < animals.Count; i++)
        {
            if (animals[i].animalType == type)
            {
                return animals[i];
            }
        }
        return null;
    }

    public static RegionData GetRegionData(string regionName)
    {
        List<RegionData> list = GetRegionDataList();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].RegionName == regionName)
            {
                return list[i];
            }
        }
        return null;
    }

    public static List<RegionData> GetRegionDataList()
    {
        if (regions == null)
        {
            regions = Load<RegionData>("Regions");
        }
        return regions;
    }

    public static List<LevelData> GetLevelDataList(string regionName)
    {
        if (levels == null)
        {
            levels = Load<LevelData>("Levels");
        }
        // Each call returns a new list in table order. SetNext depends on that order when it uses
        // IndexOf to step to the following level.
        List<LevelData> list = new List<LevelData>();
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].RegionName == regionName)
            {
                list.Add(levels[i]);
            }
        }
        return list;
    }

    public static List<PackageData> GetPackageDataList()
    {
        if (packages == null)
        {
            packages = Load<PackageData>("Packages");
        }
        return packages;
    }

    public static PackageData GetTipsPackageData()
    {
        List<PackageData> list = GetPackageDataList();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].isTips)
            {
                return list[i];
            }
        }
        return null;
    }

    public static TipsData GetTipsData(bool isRandom)
    {
        if (tips == null)
        {
            tips = Load<TipsData>("Tips");
        }
        if (isRandom)
        {
            // Random.Range with integers excludes the maximum, so the index runs from 0 to Count -
            // 1. With an empty table, both branches index past the end and throw.
            return tips[UnityEngine.Random.Range(0, tips.Count)];
        }
        return tips[0];
    }

    public static List<AchievementData> GetAchievementDataList()
    {
        if (achievements == null)
        {
            achievements = Load<AchievementData>("Achievements");
        }
        return achievements;
    }

    /// <summary>
    /// The seven days of the daily bonus, in order.
    /// </summary>
    public static List<DailyBounsData> GetDailyBounsDataList()
    {
        if (dailyBouns == null)
        {
            dailyBouns = Load<DailyBounsData>("DailyBouns");
        }
        return dailyBouns;
    }

    /// <summary>
    /// Forgets the tables, so the weapon lists are built again from the player's current state.
    /// </summary>
    public static void Clear()
    {
        weaponTables = null;
        weaponClasses = null;
    }

    #endregion

    private static Dictionary<string, WeaponTableData> GetWeaponTables()
    {
        if (weaponTables == null)
        {
            weaponTables = WeaponTableData.GetAllTables(Load<WeaponData>("Weapons"), out weaponClasses);
        }
        return weaponTables;
    }

    private static List<T> Load<T>(string table) where T : new()
    {
        List<T> list = new List<T>();
        TextAsset asset = Resources.Load("Data/" + table) as TextAsset;
        // Removing "\r" makes CRLF and LF files split the same way, so "a\tb\r\n" yields the row
        // "a\tb".
        string[] lines = asset.text.Replace("\r", string.Empty).Split('\n');
        string[] names = lines[0].Split('\t');
        for (int i = 1; i < lines.Length; i++)
        {
            // Blank lines are skipped, including the empty element that a trailing newline leaves
            // at the end.
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }
            string[] values = lines[i].Split('\t');
            T row = new T();
            // Cells are paired with header names by position. A short row leaves the remaining
            // fields at their initializers, such as Life = 1, and cells beyond the header are
            // ignored.
            for (int j = 0; j < names.Length && j < values.Length; j++)
            {
                // A header that names no public field makes GetField return null, and the SetValue
                // call then throws.
                FieldInfo field = typeof(T).GetField(names[j].Trim());
                field.SetValue(row, Parse(field.FieldType, values[j].Trim()));
            }
            list.Add(row);
        }
        return list;
    }

    private static object Parse(Type type, string value)
    {
        if (type.IsEnum)
        {
            // Enum.Parse matches names case-sensitively, such as "Deer", and also accepts numeric
            // strings.
            return Enum.Parse(type, value);
        }
        if (type == typeof(bool))
        {
            // Only "1" or "true" in any case gives true. Everything else, including "0" and an
            // empty cell, is false.
            return value == "1" || value.ToLowerInvariant() == "true";
        }
        if (type == typeof(string))
        {
            return value;
        }
        // Numbers use the invariant culture, so "2.5" parses the same under any locale. An empty
        // cell for a numeric field throws.
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
