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
