/*
 * Keeps one use counter per item kind in PlayerPrefs, under "Achievement_" plus the enum name, for
 * example "Achievement_Drink". Each public Add method increments one counter. Every achievement
 * row of that kind whose count equals the new total is then toasted on the top bar for two
 * seconds.
 */
using UnityEngine;

/// <summary>
/// Counts the uses of the four items; reaching an achievement's count toasts it on the top bar.
/// </summary>
public class AchievementManager
{
    public void AddAchievementDrink()
    {
        Add(AchievementData.CountType.Drink);
    }

    public void AddAchievementAutoShot()
    {
        Add(AchievementData.CountType.AutoShot);
    }

    public void AddAchievementBattery()
    {
        Add(AchievementData.CountType.Battery);
    }

    public void AddAchievementSummoner()
    {
        Add(AchievementData.CountType.Summoner);
    }

    public int GetCount(AchievementData.CountType type)
    {
        return PlayerPrefs.GetInt("Achievement_" + type, 0);
    }

    private void Add(AchievementData.CountType type)
    {
        int count = GetCount(type) + 1;
        PlayerPrefs.SetInt("Achievement_" + type, count);
        foreach (AchievementData data in DataManager.GetAchievementDataList())
        {
            // An exact match, not at-least, so each row toasts once. A row with count 5 toasts on
            // the fifth use only.
            if (data.countType == type && data.count == count)
            {
                SingletonUnity<UITopMenuObject>.Instance.Toast(data, 2f);
            }
        }
    }
}
