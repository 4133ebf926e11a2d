using System.Collections.Generic;
using UnityEngine;
using Dorvotra.UI;

/// <summary>
/// The achievements: each one's name with the uses counted so far against its target.
/// </summary>
public class UIAchievementObject : UICommonObject
{
    public UILabel[] AchievementNameLabel;
    public UILabel[] AchievementCountLabel;

    public override void Enter(UIState state, params object[] objects)
    {
        base.Enter(state, objects);
        List<AchievementData> achievements = DataManager.GetAchievementDataList();
        for (int i = 0; i < achievements.Count; i++)
        {
            int count = Singleton<AchievementManager>.Instance.GetCount(achievements[i].countType);
            AchievementNameLabel[i].text = achievements[i].Name;
            AchievementCountLabel[i].text = Mathf.Min(count, achievements[i].count) + "/" + achievements[i].count;
        }
    }
}
