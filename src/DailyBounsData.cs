/// <summary>
/// One day of the seven-day bonus: what it grants.
/// </summary>
public class DailyBounsData
{
    public REWARDTYPE rewardType;
    public int count;
}
