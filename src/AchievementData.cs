/// <summary>
/// One achievement: reached when the count of one item use comes to count.
/// </summary>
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
