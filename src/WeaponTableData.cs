/*
 * Holds one weapon's base stats and its upgrade steps, and derives stat sets from them.
 * GetAllTables builds the tables from a flat list in which each base entry is followed by its
 * upgrade entries, and it also groups weapon names by category and discount. Upgrade steps sit in
 * 12 lists indexed by data type minus one. GetCurrentData, GetMaxData and GetUpgradeData each
 * start from a copy of the base data and fold in steps 1..n of every list through Combine; they
 * differ only in how n is chosen per list. CurrentData keeps its result until the player's stored
 * state for this weapon changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponTableData
{
    private const int limitTimeOfferFlag = 3;

    private WeaponData mBaseData;

    private WeaponData mCurrentData;

    /// <summary>
    /// Player weapon state behind the cached mCurrentData. The initial -1 makes the first
    /// CurrentData read build the data, unless the stored state is also -1.
    /// </summary>
    private long preState = -1L;

    /// <summary>
    /// One list per upgrade type. Slot k holds steps whose type value is k + 1, in the order they
    /// were added, and step 1 is element 0.
    /// </summary>
    public List<WeaponData>[] UpdateWeaponData = new List<WeaponData>[12];

    public WeaponData BaseData => mBaseData;

    /// <summary>
    /// Needs SetBaseData first, because the rebuild copies mBaseData.
    /// </summary>
    public WeaponData CurrentData
    {
        get
        {
            GetCurrentData();
            return mCurrentData;
        }
    }

    /// <summary>
    /// Private, so instances come only from GetAllTables. It fills every slot with an empty list,
    /// so list lookups never meet null.
    /// </summary>
    private WeaponTableData()
    {
        for (int i = 0; i < 12; i++)
        {
            UpdateWeaponData[i] = new List<WeaponData>();
        }
        preState = -1L;
    }

    public void AddUpdateWeaponData(WeaponData weaponData)
    {
        // Type values 1..12 map to slots 0..11; a value outside that range throws
        // IndexOutOfRangeException.
        UpdateWeaponData[(int)weaponData.weaponDataType - 1].Add(weaponData);
    }

    public void SetBaseData(WeaponData weaponData)
    {
        mBaseData = weaponData;
    }

    public WeaponData GetUpdateWeaponData(int type, int index)
    {
        // The index is 1-based: with 3 steps, indexes 1..3 return elements 0..2, and 0 or 4
        // returns null.
        index--;
        if (index >= 0 && index < UpdateWeaponData[type].Count)
        {
            return UpdateWeaponData[type][index];
        }
        return null;
    }

    public bool GetUpdatePartState(int type)
    {
        if (UpdateWeaponData[type].Count > 0)
        {
            // The first step's flag stands for the whole type, and an empty type reports false.
            return UpdateWeaponData[type][0].isNeedUpdatePart;
        }
        return false;
    }

    private void GetCurrentData()
    {
        // GetUpgrade(current, type) then gives, per type, how many steps to apply for this state.
        long current = PlayerDataManager.GetWeaponState(mBaseData.tableName);

        // An unchanged state keeps the cached data. Steps added after the build are not picked up
        // until the state changes.
        if (current == preState)
        {
            return;
        }

        // Rebuilding from a fresh base copy keeps the additive Combine from stacking on the
        // previous result.
        mCurrentData = mBaseData.Copy();
        foreach (WeaponData.WeaponDataType dataType in Enum.GetValues(typeof(WeaponData.WeaponDataType)))
        {
            if (dataType == WeaponData.WeaponDataType.BaseData)
            {
                continue;
            }
            int type = (int)dataType - 1;
            long styleCount = PlayerDataManager.GetUpgrade(current, type);
            // Applies steps 1 through styleCount in order. Indexes past the list return null and
            // are skipped, so a count of 4 with 3 steps applies 3.
            for (int i = 1; i < styleCount + 1; i++)
            {
                WeaponData wd = GetUpdateWeaponData(type, i);
                if (wd != null)
                {
                    Combine(wd);
                }
            }
        }
        preState = current;
    }

    /// <summary>
    /// Returns true when every type's stored count reaches its step count. Types with no steps
    /// count as finished, and the first count short of its list returns false.
    /// </summary>
    public bool IsUpgradeFinishData()
    {
        long current = PlayerDataManager.GetWeaponState(mBaseData.tableName);
        foreach (WeaponData.WeaponDataType dataType in Enum.GetValues(typeof(WeaponData.WeaponDataType)))
        {
            if (dataType == WeaponData.WeaponDataType.BaseData)
            {
                continue;
            }
            int type = (int)dataType - 1;
            long styleCount = PlayerDataManager.GetUpgrade(current, type);
            if (styleCount < GetUpdateWeaponList(type).Count)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Folds in every step of every type, giving the fully upgraded stats without touching
    /// mCurrentData.
    /// </summary>
    public WeaponData GetMaxData()
    {
        WeaponData tempWeaponData = mBaseData.Copy();
        foreach (WeaponData.WeaponDataType dataType in Enum.GetValues(typeof(WeaponData.WeaponDataType)))
        {
            if (dataType == WeaponData.WeaponDataType.BaseData)
            {
                continue;
            }
            int type = (int)dataType - 1;
            int count = GetUpdateWeaponList(type).Count;
            for (int i = 1; i < count + 1; i++)
            {
                WeaponData wd = GetUpdateWeaponData(type, i);
                if (wd != null)
                {
                    Combine(tempWeaponData, wd);
                }
            }
        }
        return tempWeaponData;
    }

    public WeaponData GetUpgradeData(int grade)
    {
        WeaponData tempWeaponData = mBaseData.Copy();
        foreach (WeaponData.WeaponDataType dataType in Enum.GetValues(typeof(WeaponData.WeaponDataType)))
        {
            if (dataType == WeaponData.WeaponDataType.BaseData)
            {
                continue;
            }
            int type = (int)dataType - 1;
            // The grade caps the steps per type: grade 2 with lists of 3 and 1 steps applies steps
            // 1-2 of the first and step 1 of the second.
            int styleCount = Mathf.Min(GetUpdateWeaponList(type).Count, grade);
            for (int i = 1; i < styleCount + 1; i++)
            {
                WeaponData wd = GetUpdateWeaponData(type, i);
                if (wd != null)
                {
                    Combine(tempWeaponData, wd);
                }
            }
        }
        return tempWeaponData;
    }

    public WeaponData GetCurrentWeaponData(int state)
    {
        return null;
    }

    /// <summary>
    /// Numeric stats add up across steps, and cost takes the latest step's value. Position and
    /// Euler values are set to base plus this step's offset, so only the last applied step's offset
    /// counts. Sight type changes unless the step's sight type is Undefine.
    /// </summary>
    public void Combine(WeaponData maxData, WeaponData otherData)
    {
        maxData.damage += otherData.damage;
        maxData.minPower += otherData.minPower;
        maxData.maxPower += otherData.maxPower;
        maxData.Shake += otherData.Shake;
        maxData.magazineCapacity += otherData.magazineCapacity;
        maxData.cost = otherData.cost;
        maxData.batteryLife += otherData.batteryLife;
        maxData.PutOnTime += otherData.PutOnTime;
        maxData.shock += otherData.shock;
        maxData.frequency += otherData.frequency;
        maxData.Quality += otherData.Quality;
        maxData.onePosX = mBaseData.onePosX + otherData.onePosX;
        maxData.onePosY = mBaseData.onePosY + otherData.onePosY;
        maxData.onePosZ = mBaseData.onePosZ + otherData.onePosZ;
        maxData.oneEulerX = mBaseData.oneEulerX + otherData.oneEulerX;
        maxData.oneEulerY = mBaseData.oneEulerY + otherData.oneEulerY;
        maxData.oneEulerZ = mBaseData.oneEulerZ + otherData.oneEulerZ;
        maxData.twoPosX = mBaseData.twoPosX + otherData.twoPosX;
        maxData.twoPosY = mBaseData.twoPosY + otherData.twoPosY;
        maxData.twoPosZ = mBaseData.twoPosZ + otherData.twoPosZ;
        if (otherData.sightType != Sight.SightType.Undefine)
        {
            maxData.sightType = otherData.sightType;
        }
    }

    /// <summary>
    /// Same rules as the two-argument form, applied to mCurrentData. It also adds loadSpeed, and
    /// only ZoomUpgrade steps replace the second position.
    /// </summary>
    public void Combine(WeaponData otherData)
    {
        mCurrentData.damage += otherData.damage;
        mCurrentData.minPower += otherData.minPower;
        mCurrentData.maxPower += otherData.maxPower;
        mCurrentData.Shake += otherData.Shake;
        mCurrentData.magazineCapacity += otherData.magazineCapacity;
        mCurrentData.cost = otherData.cost;
        mCurrentData.batteryLife += otherData.batteryLife;
        mCurrentData.loadSpeed += otherData.loadSpeed;
        mCurrentData.PutOnTime += otherData.PutOnTime;
        mCurrentData.shock += otherData.shock;
        mCurrentData.frequency += otherData.frequency;
        mCurrentData.Quality += otherData.Quality;
        mCurrentData.onePosX = mBaseData.onePosX + otherData.onePosX;
        mCurrentData.onePosY = mBaseData.onePosY + otherData.onePosY;
        mCurrentData.onePosZ = mBaseData.onePosZ + otherData.onePosZ;
        mCurrentData.oneEulerX = mBaseData.oneEulerX + otherData.oneEulerX;
        mCurrentData.oneEulerY = mBaseData.oneEulerY + otherData.oneEulerY;
        mCurrentData.oneEulerZ = mBaseData.oneEulerZ + otherData.oneEulerZ;
        if (otherData.weaponDataType == WeaponData.WeaponDataType.ZoomUpgrade)
        {
            mCurrentData.twoPosX = mBaseData.twoPosX + otherData.twoPosX;
            mCurrentData.twoPosY = mBaseData.twoPosY + otherData.twoPosY;
            mCurrentData.twoPosZ = mBaseData.twoPosZ + otherData.twoPosZ;
        }
        if (otherData.sightType != Sight.SightType.Undefine)
        {
            mCurrentData.sightType = otherData.sightType;
        }
    }

    /// <summary>
    /// Subtracts the main numeric stats of otherData from mCurrentData and returns mCurrentData;
    /// cost again takes otherData's value.
    /// </summary>
    public WeaponData Remove(WeaponData myWeaponData, WeaponData otherData)
    {
        mCurrentData.damage -= otherData.damage;
        mCurrentData.minPower -= otherData.minPower;
        mCurrentData.maxPower -= otherData.maxPower;
        mCurrentData.Shake -= otherData.Shake;
        mCurrentData.magazineCapacity -= otherData.magazineCapacity;
        mCurrentData.cost = otherData.cost;
        mCurrentData.batteryLife -= otherData.batteryLife;
        return mCurrentData;
    }

    public List<WeaponData> GetUpdateWeaponList(int type)
    {
        return UpdateWeaponData[type];
    }

    /// <summary>
    /// Walks the list once, in order. A base entry registers its name under its category and any
    /// discount group, and it starts a new table if its name is new. Every later non-base entry is
    /// added to the most recently created table, and entries before the first base entry are
    /// dropped. Both results stay null when the list has no base entry.
    /// </summary>
    public static Dictionary<string, WeaponTableData> GetAllTables(List<WeaponData> list, out Dictionary<WeaponData.WeaponType, List<string>> weaponDataNameClass)
    {
        int j = 0;
        Dictionary<string, WeaponTableData> weaponDataTable = null;
        weaponDataNameClass = null;
        WeaponTableData wtd = null;
        for (j = 0; j < list.Count; j++)
        {
            WeaponData wd = list[j];
            if (wd != null)
            {
                if (wd.weaponDataType == WeaponData.WeaponDataType.BaseData)
                {
                    if (weaponDataNameClass == null)
                    {
                        weaponDataNameClass = new Dictionary<WeaponData.WeaponType, List<string>>();
                    }
                    List<string> nameList = null;
                    WeaponData.WeaponType weaponType = wd.weaponType;
                    // Categories from UnderBarrel upward share the Other bucket.
                    if (weaponType >= WeaponData.WeaponType.UnderBarrel)
                    {
                        weaponType = WeaponData.WeaponType.Other;
                    }
                    if (!weaponDataNameClass.TryGetValue(weaponType, out nameList))
                    {
                        nameList = new List<string>();
                        weaponDataNameClass.Add(weaponType, nameList);
                    }
                    nameList.Add(wd.tableName);
                    if (wd.discountType > -1)
                    {
                        List<string> _dnameList1 = null;
                        List<string> _dnameList2 = null;
                        List<string> _dnameList3 = null;
                        if (wd.discountType == 3)
                        {
                            // Discount type 3 is a limited-time offer. While the time from
                            // GetFirstStartGameTime(discountTime) is not yet past and the stored
                            // state is below 1, the name joins all three DisCount groups.
                            // Otherwise the discount is reset to type -1 and amount 1.
                            if (PlayerDataManager.GetFirstStartGameTime((float)wd.discountTime) >= DateTime.UtcNow && PlayerDataManager.GetWeaponState(wd.tableName) < 1)
                            {
                                WeaponData.WeaponType _weaponType = WeaponData.WeaponType.DisCount1;
                                if (!weaponDataNameClass.TryGetValue(_weaponType, out _dnameList1))
                                {
                                    _dnameList1 = new List<string>();
                                    weaponDataNameClass.Add(_weaponType, _dnameList1);
                                }
                                _dnameList1.Add(wd.tableName);
                                _weaponType = WeaponData.WeaponType.DisCount2;
                                if (!weaponDataNameClass.TryGetValue(_weaponType, out _dnameList2))
                                {
                                    _dnameList2 = new List<string>();
                                    weaponDataNameClass.Add(_weaponType, _dnameList2);
                                }
                                _dnameList2.Add(wd.tableName);
                                _weaponType = WeaponData.WeaponType.DisCount3;
                                if (!weaponDataNameClass.TryGetValue(_weaponType, out _dnameList3))
                                {
                                    _dnameList3 = new List<string>();
                                    weaponDataNameClass.Add(_weaponType, _dnameList3);
                                }
                                _dnameList3.Add(wd.tableName);
                            }
                            else
                            {
                                wd.discountType = -1;
                                wd.discountAmount = 1f;
                            }
                        }
                        else
                        {
                            // Any other discount survives only when it matches the weeks count.
                            // The name is still filed under WeaponType 10 + discountType: type 2
                            // in week 2 goes to 12, and in week 5 it is reset and goes to 9.
                            if (wd.discountType != PlayerDataManager.GetWeeksFromFirstStartGame())
                            {
                                wd.discountType = -1;
                                wd.discountAmount = 1f;
                            }
                            WeaponData.WeaponType _weaponType = (WeaponData.WeaponType)(10 + wd.discountType);
                            if (!weaponDataNameClass.TryGetValue(_weaponType, out _dnameList1))
                            {
                                _dnameList1 = new List<string>();
                                weaponDataNameClass.Add(_weaponType, _dnameList1);
                            }
                            _dnameList1.Add(wd.tableName);
                        }
                    }
                    if (weaponDataTable == null)
                    {
                        weaponDataTable = new Dictionary<string, WeaponTableData>();
                    }
                    // A repeated table name creates no new table, and wtd keeps pointing at the
                    // previous one, so the following upgrade entries go there.
                    if (!weaponDataTable.ContainsKey(wd.tableName))
                    {
                        wtd = new WeaponTableData();
                        weaponDataTable.Add(wd.tableName, wtd);
                        wtd.SetBaseData(wd);
                    }
                }
                else
                {
                    // On Low performance, the second position offsets of upgrade steps are zeroed
                    // before storing, so Combine leaves that position at the base values.
                    if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() == PerformanceManager.PerformanceLevel.Low)
                    {
                        wd.twoPosX = 0f;
                        wd.twoPosY = 0f;
                        wd.twoPosZ = 0f;
                    }
                    if (wtd != null)
                    {
                        wtd.AddUpdateWeaponData(wd);
                    }
                }
            }
        }
        return weaponDataTable;
    }
}
