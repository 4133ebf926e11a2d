/// <summary>
/// One loading-screen tip.
/// </summary>
public class TipsData
{
    public string Content = string.Empty;
}
