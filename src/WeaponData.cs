/// <summary>
/// One row of the weapon table: a weapon's base stats (weaponDataType BaseData) or one upgrade
/// step of it. Boats, trucks and goggles are rows here too.
/// </summary>
public class WeaponData
{
    public enum WeaponType
    {
        Rifle = 0,
        Rocket = 2,
        UnderBarrel = 3,
        Boat = 4,
        Truck = 5,
        Goggles = 6,
        Other = 7,
        /// <summary>Discount lists: 10 plus the week since first start; DisCount1..3 also hold the timed offer.</summary>
        DisCount0 = 10,
        DisCount1 = 11,
        DisCount2 = 12,
        DisCount3 = 13
    }

    public enum WeaponDataType
    {
        BaseData = 0,
        DamageUpgrade = 1,
        StabilityUpgrade = 2,
        ZoomUpgrade = 3,
        MagazineUpgrade = 4,
        BatteryUpgrade = 5,
        PutOnUpgrade = 6,
        ShockUpgrade = 7,
        FrequencyUpgrade = 8
    }

    public enum MagazineType
    {
        Internal,
        External
    }

    public string tableName = string.Empty;
    public string weaponName = string.Empty;
    public string weaponfireName = string.Empty;
    public WeaponDataType weaponDataType;
    public WeaponType weaponType;
    public MagazineType magazineType;
    public Sight.SightType sightType;
    public int weaponAction;
    public int discountType = -1;
    public float discountTime;
    public float discountAmount = 1f;
    public bool isNeedUpdatePart;
    public int damage;
    public int maxDamage;
    public float minPower;
    public float maxPower;
    public float Shake;
    public int magazineCapacity;
    public int cost;
    /// <summary>An upgrade step's seconds from its purchase to its arrival.</summary>
    public float waitTime;
    public float batteryLife;
    public float loadSpeed;
    public float PutOnTime;
    public float shock;
    public float frequency;
    public int Quality;
    public float onePosX;
    public float onePosY;
    public float onePosZ;
    public float oneEulerX;
    public float oneEulerY;
    public float oneEulerZ;
    public float twoPosX;
    public float twoPosY;
    public float twoPosZ;

    public WeaponData Copy()
    {
        return (WeaponData)MemberwiseClone();
    }
}
