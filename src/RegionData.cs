/// <summary>
/// One hunting region and its backdrop scenes.
/// </summary>
public class RegionData
{
    public string RegionName = string.Empty;
    public string dayShowScenceName = string.Empty;
    public string nightShowScenceName = string.Empty;
}
