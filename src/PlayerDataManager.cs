/*
 * Keeps the player's saved values in PlayerPrefs under fixed keys, and each getter returns a new
 * player's default when its key is missing. Add methods read the stored value, add to it and write
 * it back, while Use methods check the balance before they spend. Energy, free spins and the daily
 * bonus are timed against UtcNow, as tick counts or as a "yyyyMMdd" UTC date string. Ownership and
 * upgrade steps of each weapon table are packed into one long that is saved as a string. The
 * static counters live only in memory for the current run.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's saved values, kept in PlayerPrefs. The defaults are a new player's: some of both
/// currencies, full energy and the first rifle, boat, truck and goggles owned.
/// </summary>
public static class PlayerDataManager
{
    #region constants

    /// <summary>
    /// Cap on energy: AddEnergy clamps to it, and a missing Energy key reads as this full value.
    /// </summary>
    public const int MaxEnergy = 15;

    /// <summary>One energy point comes back every five minutes.</summary>
    public static readonly long EnergyRecoverTicks = TimeSpan.FromMinutes(5).Ticks;

    /// <summary>Store product ids: 0..5 coin packs, 6..11 gold packs, then the packages.</summary>
    public static string[] IapItem = new string[]
    {
        "money_pack_1", "money_pack_2", "money_pack_3", "money_pack_4", "money_pack_5", "money_pack_6",
        "gold_pack_1", "gold_pack_2", "gold_pack_3", "gold_pack_4", "gold_pack_5", "gold_pack_6",
        "starter_package"
    };

    /// <summary>
    /// Six amounts, as many as the coin packs at the start of IapItem.
    /// </summary>
    public static int[] MoneyCoinsItems = new int[] { 5000, 12000, 26000, 55000, 120000, 300000 };

    /// <summary>
    /// Six amounts, as many as the gold packs in IapItem.
    /// </summary>
    public static int[] DiamondCoinsItems = new int[] { 50, 120, 260, 550, 1200, 3000 };

    /// <summary>
    /// These four names are the items GetWeaponState reports as owned when nothing is saved for
    /// them.
    /// </summary>
    public const string rifleFirstName = "Rifle01";
    public const string boatFirstName = "Boat01";
    public const string truckFirstName = "Truck01";
    public const string visionFirstName = "Goggles01";

    /// <summary>Tutorial levels, by name.</summary>
    public const string RifleHelpName = "Level02";
    public const string ThremalHelpName = "Level03";
    public const string DrinkName = "Level04";
    public const string AutoShotName = "Level05";

    #endregion

    #region static counters

    /// <summary>
    /// speed1 and speed2 are set on every change of currency one or two, spending included; nothing
    /// here clears them.
    /// </summary>
    public static bool speed1;
    public static bool speed2;
    public static int gameAllTimes;
    public static int gameTime;
    public static int SpecialOfferTipsCount;
    public static string currentPlayerLevelName = string.Empty;
    public static float loadingStartTime;

    #endregion

    #region currencies

    public static int GetCurrentCoinsOne()
    {
        // A new player starts with 1500 of currency one.
        return PlayerPrefs.GetInt("CoinsOne", 1500);
    }

    public static int GetCurrentCoinsTwo()
    {
        // A new player starts with 20 of currency two.
        return PlayerPrefs.GetInt("CoinsTwo", 20);
    }

    public static void AddCoinsOne(int count)
    {
        PlayerPrefs.SetInt("CoinsOne", GetCurrentCoinsOne() + count);
        speed1 = true;
    }

    public static void AddConisTwo(int count)
    {
        PlayerPrefs.SetInt("CoinsTwo", GetCurrentCoinsTwo() + count);
        speed2 = true;
    }

    /// <summary>
    /// Spends and returns the balance left; on a shortfall returns it negative and spends nothing.
    /// </summary>
    public static int UseCoinsOne(int count)
    {
        // For example, a balance of 8 and a count of 10 gives -2 and spends nothing;
        // HuntingPassDialog passes the 2 on to the gold menu.
        int left = GetCurrentCoinsOne() - count;
        if (left >= 0)
        {
            AddCoinsOne(-count);
        }
        return left;
    }

    /// <summary>
    /// Works like UseCoinsOne, for currency two.
    /// </summary>
    public static int UseCoinsTwo(int count)
    {
        int left = GetCurrentCoinsTwo() - count;
        if (left >= 0)
        {
            AddConisTwo(-count);
        }
        return left;
    }

    #endregion

    #region items

    public static int GetCurrentDrink()
    {
        // A new player has one drink, one battery and one auto shot, but no summoner.
        return PlayerPrefs.GetInt("Drink", 1);
    }

    public static int GetCurrentBattery()
    {
        return PlayerPrefs.GetInt("Battery", 1);
    }

    public static int GetCurrentAutoShot()
    {
        return PlayerPrefs.GetInt("AutoShot", 1);
    }

    public static int GetSummoner()
    {
        return PlayerPrefs.GetInt("Summoner", 0);
    }

    public static void AddDrink(int count)
    {
        PlayerPrefs.SetInt("Drink", GetCurrentDrink() + count);
    }

    public static void AddBattery(int count)
    {
        PlayerPrefs.SetInt("Battery", GetCurrentBattery() + count);
    }

    public static void AddAutoShot(int count)
    {
        PlayerPrefs.SetInt("AutoShot", GetCurrentAutoShot() + count);
    }

    public static void AddSummoner(int count)
    {
        PlayerPrefs.SetInt("Summoner", GetSummoner() + count);
    }

    public static bool UseCurrentDrink()
    {
        return UseItem("Drink", GetCurrentDrink());
    }

    public static bool UseCurrentBattery()
    {
        return UseItem("Battery", GetCurrentBattery());
    }

    public static bool UseCurrentAutoShot()
    {
        return UseItem("AutoShot", GetCurrentAutoShot());
    }

    public static bool UseSummoner()
    {
        return UseItem("Summoner", GetSummoner());
    }

    /// <summary>
    /// count is the item's current amount, so a stored 1 becomes 0 and returns true, and the next
    /// call returns false without touching the key.
    /// </summary>
    private static bool UseItem(string key, int count)
    {
        if (count <= 0)
        {
            return false;
        }
        PlayerPrefs.SetInt(key, count - 1);
        return true;
    }

    /// <summary>
    /// Grants a daily bonus reward.
    /// </summary>
    public static void AddReward(REWARDTYPE type, int count)
    {
        // Any type not listed here grants nothing.
        switch (type)
        {
            case REWARDTYPE.ANESTHETIC:
                AddDrink(count);
                break;
            case REWARDTYPE.MOENY:
                AddCoinsOne(count);
                break;
            case REWARDTYPE.GOLD:
                AddConisTwo(count);
                break;
            case REWARDTYPE.COOLANT:
                AddBattery(count);
                break;
            case REWARDTYPE.RELIVE:
                AddSummoner(count);
                break;
            case REWARDTYPE.HUNTINGPASS:
                // The pass goes through AddEnergy, so points beyond MaxEnergy are lost.
                AddEnergy(count);
                break;
            case REWARDTYPE.AUTOSHOT:
                AddAutoShot(count);
                break;
        }
    }

    #endregion

    #region energy

    public static int GetPlayerEnergy()
    {
        return PlayerPrefs.GetInt("Energy", MaxEnergy);
    }

    public static bool isFullEnergy()
    {
        return GetPlayerEnergy() >= MaxEnergy;
    }

    public static void AddEnergy(int count)
    {
        // For example, 13 energy plus 5 is stored as 15, and a result below zero is stored as 0.
        PlayerPrefs.SetInt("Energy", Mathf.Clamp(GetPlayerEnergy() + count, 0, MaxEnergy));
    }

    private static long GetEnergyRecordTime()
    {
        // A missing record parses as now, so no time counts as elapsed yet.
        return long.Parse(PlayerPrefs.GetString("EnergyTime", DateTime.UtcNow.Ticks.ToString()));
    }

    /// <summary>
    /// Gives back one point for every five minutes since the last record.
    /// </summary>
    public static void UpdatePlayerEnergy()
    {
        long now = DateTime.UtcNow.Ticks;
        // While energy is full, the record follows the clock, so recovery starts counting only
        // from the first update after the energy drops.
        if (isFullEnergy())
        {
            PlayerPrefs.SetString("EnergyTime", now.ToString());
            return;
        }
        long record = GetEnergyRecordTime();
        // Integer division: a record 12 minutes old gives 2 points, and the record then moves
        // forward 10 minutes, so the 2 spare minutes count toward the next point.
        long points = (now - record) / EnergyRecoverTicks;
        if (points > 0)
        {
            // The Min keeps the cast to int small after a long absence, and AddEnergy clamps the
            // total to 15.
            AddEnergy((int)Math.Min(points, MaxEnergy));
            PlayerPrefs.SetString("EnergyTime", (record + points * EnergyRecoverTicks).ToString());
        }
    }

    /// <summary>
    /// Ticks until the next point comes back.
    /// </summary>
    public static long GetNexRecordTimeOk()
    {
        // The result can be zero or negative when a point is due but UpdatePlayerEnergy has not
        // run yet.
        return GetEnergyRecordTime() + EnergyRecoverTicks - DateTime.UtcNow.Ticks;
    }

    /// <summary>
    /// True when the energy covers the cost; spends it unless checkOnly.
    /// </summary>
    public static bool UsePlayerEnergy(int cost, bool checkOnly)
    {
        // Recovery runs first, so points earned since the last update count toward the cost.
        UpdatePlayerEnergy();
        if (GetPlayerEnergy() < cost)
        {
            return false;
        }
        if (!checkOnly)
        {
            // This write does not move EnergyTime: if energy was full, UpdatePlayerEnergy has just
            // set it to now, so recovery counts from the spend.
            PlayerPrefs.SetInt("Energy", GetPlayerEnergy() - cost);
        }
        return true;
    }

    #endregion

    #region player value and level

    public const int ValuePerLevel = 100;

    public static int GetPlayerValue()
    {
        return PlayerPrefs.GetInt("PlayerValue", 0);
    }

    public static int GetPlayerLevel()
    {
        // For example, a value of 250 is level 3 with progress 0.5.
        return GetPlayerValue() / ValuePerLevel + 1;
    }

    public static float GetPlayerLevelProgress()
    {
        return (GetPlayerValue() % ValuePerLevel) / (float)ValuePerLevel;
    }

    /// <summary>
    /// True when the added value reaches a new level.
    /// </summary>
    public static bool AddPlayerValue(int value)
    {
        // This is true even when one large value crosses several levels at once.
        int level = GetPlayerLevel();
        PlayerPrefs.SetInt("PlayerValue", GetPlayerValue() + value);
        return GetPlayerLevel() > level;
    }

    #endregion

    #region guides

    public static bool GetBaseGuideState()
    {
        return GetFlag("BaseGuide");
    }

    public static void SetBaseGuideState(bool state)
    {
        SetFlag("BaseGuide", state);
    }

    public static bool GetSecondGuideState()
    {
        return GetFlag("SecondGuide");
    }

    public static void SetSecondGuideState(bool state)
    {
        SetFlag("SecondGuide", state);
    }

    public static bool GetRifleGuideState()
    {
        return GetFlag("RifleGuide");
    }

    public static void SetRifleGuideState(bool state)
    {
        SetFlag("RifleGuide", state);
    }

    public static bool GetThermalGuideState()
    {
        return GetFlag("ThermalGuide");
    }

    public static void SetThermalGuideState(bool state)
    {
        SetFlag("ThermalGuide", state);
    }

    public static bool GetDrinkGuideState()
    {
        return GetFlag("DrinkGuide");
    }

    public static void SetDrinkGuideState(bool state)
    {
        SetFlag("DrinkGuide", state);
    }

    public static bool GetAutoShotGuideState()
    {
        return GetFlag("AutoShotGuide");
    }

    public static void SetAutoShotGuideState(bool state)
    {
        SetFlag("AutoShotGuide", state);
    }

    public static bool GetBatteryGuideState()
    {
        return GetFlag("BatteryGuide");
    }

    public static void SetBatteryGuideState(bool state)
    {
        SetFlag("BatteryGuide", state);
    }

    public static bool GetMoreGameTips()
    {
        return GetFlag("MoreGameTips");
    }

    public static void SetMoreGameTips()
    {
        SetFlag("MoreGameTips", true);
    }

    /// <summary>
    /// Only a stored 1 reads as true, and a missing key reads as false.
    /// </summary>
    private static bool GetFlag(string key)
    {
        return PlayerPrefs.GetInt(key, 0) == 1;
    }

    private static void SetFlag(string key, bool state)
    {
        PlayerPrefs.SetInt(key, state ? 1 : 0);
    }

    #endregion

    #region equipment and weapons

    public static string GetCurrentUseWeapon()
    {
        return PlayerPrefs.GetString("UseWeapon", rifleFirstName);
    }

    public static void SetCurrentUseWeapon(string name)
    {
        PlayerPrefs.SetString("UseWeapon", name);
    }

    public static string GetCurrentUseBoat()
    {
        return PlayerPrefs.GetString("UseBoat", boatFirstName);
    }

    public static string GetCurrentUseTruck()
    {
        return PlayerPrefs.GetString("UseTruck", truckFirstName);
    }

    public static string GetCurrentUseVision()
    {
        return PlayerPrefs.GetString("UseVision", visionFirstName);
    }

    public static void SetCurrentUseBoat(string name)
    {
        PlayerPrefs.SetString("UseBoat", name);
    }

    public static void SetCurrentUseTruck(string name)
    {
        PlayerPrefs.SetString("UseTruck", name);
    }

    public static void SetCurrentUseVision(string name)
    {
        PlayerPrefs.SetString("UseVision", name);
    }

    /// <summary>
    /// Bit 0: owned; then four bits per upgrade type, the steps bought of it.
    /// </summary>
    public static long GetWeaponState(string tableName)
    {
        // The starting items default to "1": owned, with no upgrade steps.
        bool first = tableName == rifleFirstName || tableName == boatFirstName || tableName == truckFirstName || tableName == visionFirstName;
        return long.Parse(PlayerPrefs.GetString("Weapon_" + tableName, first ? "1" : "0"));
    }

    public static void SaveWeaponState(string tableName, long state)
    {
        PlayerPrefs.SetString("Weapon_" + tableName, state.ToString());
    }

    public static int GetUpgrade(long state, int type)
    {
        // Type 0 uses bits 1 to 4 and type 1 uses bits 5 to 8. For example, state 97 (owned, with
        // 3 in bits 5 to 8) gives GetUpgrade(97, 1) = (97 >> 5) & 15 = 3.
        return (int)((state >> (1 + type * 4)) & 15L);
    }

    public static long SetUpgrade(long state, int type, int count)
    {
        int shift = 1 + type * 4;
        // Clears the four bits of the type and then writes count masked to 0..15, so 17 would be
        // stored as 1; the owned bit and the other types stay as they are.
        return (state & ~(15L << shift)) | ((long)(count & 15) << shift);
    }

    #endregion

    #region regions

    public static string GetCurrentRegionName()
    {
        // With nothing saved, the current region is the first one in DataManager's region list.
        return PlayerPrefs.GetString("Region", DataManager.GetRegionDataList()[0].RegionName);
    }

    /// <summary>
    /// How many levels of the region are done; the key is the region name and the mission mode.
    /// </summary>
    public static int GetRegionLevelProgress(string key)
    {
        // LevelManager.Success stores the 1-based index of the highest level cleared, and never
        // lowers it.
        return PlayerPrefs.GetInt("Progress_" + key, 0);
    }

    public static void SetRegionLevelProgress(string key, int progress)
    {
        PlayerPrefs.SetInt("Progress_" + key, progress);
    }

    public static int GetHaveStarCount(string regionName)
    {
        return PlayerPrefs.GetInt("Star_" + regionName, 0);
    }

    public static void AddHaveStarCount(string regionName, int count)
    {
        PlayerPrefs.SetInt("Star_" + regionName, GetHaveStarCount(regionName) + count);
    }

    #endregion

    #region lottery

    /// <summary>
    /// The free spins left today; a new day first gives its free spin.
    /// </summary>
    public static int GetCurrentFreeTimes()
    {
        // Runs the day check first, so a new day is reset before the count is read.
        GetFreeDataTimes();
        return PlayerPrefs.GetInt("FreeTimes", 1);
    }

    /// <summary>
    /// A new day gives one free spin.
    /// </summary>
    public static void GetFreeDataTimes()
    {
        // Any other date, earlier or later, resets the count to exactly one, and unused spins do
        // not carry over.
        if (PlayerPrefs.GetString("FreeDay", string.Empty) != DateTime.UtcNow.ToString("yyyyMMdd"))
        {
            PlayerPrefs.SetInt("FreeTimes", 1);
            SaveFreeDataTimes();
        }
    }

    public static void UseFreeTimes()
    {
        // The read goes through the day check, and nothing stops the count from dropping below
        // zero.
        PlayerPrefs.SetInt("FreeTimes", GetCurrentFreeTimes() - 1);
    }

    public static void SaveFreeDataTimes()
    {
        PlayerPrefs.SetString("FreeDay", DateTime.UtcNow.ToString("yyyyMMdd"));
    }

    #endregion

    #region daily bonus

    /// <summary>
    /// Today's bonus is not yet claimed.
    /// </summary>
    public static bool IsCanGetDailyBouns()
    {
        // The bonus can be claimed once per UTC calendar day.
        return PlayerPrefs.GetString("BounsDay", string.Empty) != DateTime.UtcNow.ToString("yyyyMMdd");
    }

    /// <summary>
    /// How many daily bonuses were claimed; the next one is that day of the seven.
    /// </summary>
    public static int GetDailyBounsCount()
    {
        return PlayerPrefs.GetInt("BounsCount", 0);
    }

    public static void SaveDailyBouns()
    {
        PlayerPrefs.SetString("BounsDay", DateTime.UtcNow.ToString("yyyyMMdd"));
        // The count grows by one with each claim and does not wrap here.
        PlayerPrefs.SetInt("BounsCount", GetDailyBounsCount() + 1);
    }

    #endregion

    #region hunt results

    public static bool GetDoubelCashState()
    {
        return GetFlag("DoubleCash");
    }

    public static void SetDoubleCashState(bool state)
    {
        SetFlag("DoubleCash", state);
    }

    public static int GetGameFaiure()
    {
        return PlayerPrefs.GetInt("Failure", 0);
    }

    public static void SetGameFaiure(int count)
    {
        // LevelManager.Success resets this to 0, and each time-out adds one.
        PlayerPrefs.SetInt("Failure", count);
    }

    public static bool GetShowFiveStarState(int index)
    {
        return GetFlag("FiveStar" + index);
    }

    public static void SetShowFiveStarState(int index)
    {
        SetFlag("FiveStar" + index, true);
    }

    public static bool GetUseAgain()
    {
        return GetFlag("UseAgain");
    }

    /// <summary>
    /// LevelManager.StartLevel reads this flag and clears it at the start of each level.
    /// </summary>
    public static void SetUseAgain(bool state)
    {
        SetFlag("UseAgain", state);
    }

    #endregion

    #region first start

    /// <summary>
    /// The first start plus the given hours; the first call of a new player records the start.
    /// </summary>
    public static DateTime GetFirstStartGameTime(float hours)
    {
        if (!PlayerPrefs.HasKey("FirstStart"))
        {
            // The first call of a new player stores the current UTC ticks, and every later call
            // measures from them.
            PlayerPrefs.SetString("FirstStart", DateTime.UtcNow.Ticks.ToString());
        }
        return new DateTime(long.Parse(PlayerPrefs.GetString("FirstStart")), DateTimeKind.Utc).AddHours(hours);
    }

    public static int GetWeeksFromFirstStartGame()
    {
        // Whole days divided by 7, so 20 days gives week 2.
        return (DateTime.UtcNow - GetFirstStartGameTime(0)).Days / 7;
    }

    public static void SaveCurrentSpecialOfferState(int week)
    {
        PlayerPrefs.SetInt("SpecialOfferWeek", week);
    }

    #endregion
}
