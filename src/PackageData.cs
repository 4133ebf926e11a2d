/// <summary>
/// One store package.
/// </summary>
public class PackageData
{
    public string packageName = string.Empty;
    /// <summary>Hours after the first start that the offer lasts; 0 or less: no limit.</summary>
    public float limitTime;
    /// <summary>The package offered by the weapon screen's special-offer dialog.</summary>
    public bool isTips;
}
