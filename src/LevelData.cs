/// <summary>
/// One hunt: where it is, what to shoot and how many, the time, the rewards and what the
/// equipment must reach.
/// </summary>
public class LevelData
{
    public enum LevelAnimType
    {
        NULL,
        ShowCase
    }

    public enum MissionMode
    {
        LevelMode
    }

    public string LevelName = string.Empty;
    public string RegionName = string.Empty;
    public string ScenceName = string.Empty;
    public LevelAnimType animType;
    public AnimalType target;
    public int goalNum = 1;
    public float time = 60f;
    public int bounsValue;
    public int medalValue;
    public int playerValue;
    public int energyCost;
    public int brainBouns;
    public int heartBouns;
    public int lungBouns;
    public bool motionBoat;
    public bool motionMode;
    /// <summary>Requirements; 0 means none. needWeaponType -1 means any gun.</summary>
    public int needDamage;
    public float needStability;
    public float needZoom;
    public int needWeaponType = -1;
    public int needMagazine;
    public float needBatteryLife;
    public float needShock;
    public float needFrequency;
}
