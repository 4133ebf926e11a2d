/// <summary>
/// Compares the equipment in use with what a level needs. Gun bits: 2 damage, 4 stability,
/// 8 zoom, 32 another gun type, 64 magazine; other bits: 16 goggles, 128 damper, 256 spring.
/// </summary>
public class LevelRequireManager
{
    /// <summary>
    /// Looks up the weapon in use and checks its current data with GetGunMask; 0 means the gun
    /// meets every need.
    /// </summary>
    public int UpdateLevelGunState(LevelData levelData)
    {
        WeaponTableData table = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon());
        return GetGunMask(levelData, table.CurrentData);
    }

    public int UpdateOtherState(LevelData levelData)
    {
        int mask = 0;
        WeaponData vision = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseVision()).CurrentData;
        if (vision.batteryLife < levelData.needBatteryLife)
        {
            mask |= 16;
        }
        // A boat level checks the boat in use; any other level checks the truck.
        string vehicleName = levelData.motionBoat ? PlayerDataManager.GetCurrentUseBoat() : PlayerDataManager.GetCurrentUseTruck();
        WeaponData vehicle = DataManager.GetWeaponTableData(vehicleName).CurrentData;
        // Shock and frequency are inverted before comparing: a shock of 0.3 counts as 0.7, which
        // fails a need of 0.8.
        if (1 - vehicle.shock < levelData.needShock)
        {
            mask |= 128;
        }
        if (1 - vehicle.frequency < levelData.needFrequency)
        {
            mask |= 256;
        }
        return mask;
    }

    public int GetGunMask(LevelData levelData, WeaponData data)
    {
        int mask = 0;
        if (data.damage < levelData.needDamage)
        {
            mask |= 2;
        }
        // Stability is 1 minus Shake.
        if (1 - data.Shake < levelData.needStability)
        {
            mask |= 4;
        }
        if (data.maxPower < levelData.needZoom)
        {
            mask |= 8;
        }
        // A negative needWeaponType skips the type check.
        if (levelData.needWeaponType >= 0 && (int)data.weaponType != levelData.needWeaponType)
        {
            mask |= 32;
        }
        if (data.magazineCapacity < levelData.needMagazine)
        {
            mask |= 64;
        }
        return mask;
    }
}
