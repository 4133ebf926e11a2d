using UnityEngine;

/// <summary>
/// Animals the hunts are after.
/// </summary>
public enum AnimalType
{
    Deer,
    Hare,
    Boar,
    Bear
}

/// <summary>
/// What a lottery segment or a bonus grants.
/// </summary>
public enum REWARDTYPE
{
    MOENY,
    GOLD,
    ANESTHETIC,
    COOLANT,
    AUTOSHOT,
    RELIVE,
    HUNTINGPASS
}

public class AnimalData
{
    public AnimalType animalType;
    public string Name = string.Empty;
    public string PluralName = string.Empty;
    public int Life = 1;

    /// <summary>
    /// The name for a count of animals: one gives the singular.
    /// </summary>
    public string GetDisplayName(int count)
    {
        return count > 1 ? PluralName : Name;
    }
}

public class RegionData
{
    public string RegionName = string.Empty;
    public string dayShowScenceName = string.Empty;
    public string nightShowScenceName = string.Empty;
}

public class PackageData
{
    public string packageName = string.Empty;
    /// <summary>Hours after the first start that the offer lasts; 0 or less: no limit.</summary>
    public float limitTime;
    /// <summary>The package offered by the weapon screen's special-offer dialog.</summary>
    public bool isTips;
}

public class TipsData
{
    public string Content = string.Empty;
}

public class AchievementData
{
    public enum CountType
    {
        Drink,
        AutoShot,
        Battery,
        Summoner
    }

    public string Name = string.Empty;
    public CountType countType;
    public int count;
}

public static class MyColor
{
    public static Color black = new Color(0.1f, 0.1f, 0.1f);
}

/// <summary>
/// States of a weapon's state machine.
/// </summary>
public static class StateMachineManager
{
    public const int IDLE = 0;
    public const int SHOOTING = 1;
    public const int WAITING_SHOOT = 2;
    public const int LOADING = 3;
    public const int LOAD_AMMO = 4;
    public const int EXAMINE_AMMO = 5;
    public const int CHECK_BULLET = 6;
    public const int LOCKING = 7;
}

/// <summary>
/// What a weapon is doing, kept in its data's weaponAction.
/// </summary>
public static class ActionTypeConst
{
    public const int IDLE = 0;
    public const int SHOOT = 1;
    public const int LOAD = 2;
}
