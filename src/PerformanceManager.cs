using UnityEngine;

/// <summary>
/// The device's performance level, from the player's setting; Medium when unset.
/// </summary>
public class PerformanceManager
{
    /// <summary>
    /// Order matters: below LOW_1 no backdrop scene loads, and up to Low the thermal buttons hide.
    /// </summary>
    public enum PerformanceLevel
    {
        LOW_0,
        LOW_1,
        Low,
        Medium
    }

    public PerformanceLevel GetCurrentPerFormanceLevel()
    {
        return (PerformanceLevel)PlayerPrefs.GetInt("Performance", (int)PerformanceLevel.Medium);
    }

    public void SetCurrentPerFormanceLevel(PerformanceLevel level)
    {
        PlayerPrefs.SetInt("Performance", (int)level);
    }
}
