using System.Collections.Generic;
using UnityEngine;
using Dorvotra.UI;

/// <summary>
/// The mission screen: shows the player's next level of the current region, and its button goes
/// on to the weapon choice for it.
/// </summary>
public class UIMainMissionObject : UICommonObject
{
    public UILabel LevelInfoLabel;

    private LevelData nextLevelData;

    public override void Enter(UIState state, params object[] objects)
    {
        base.Enter(state, objects);
        ShowNextLevel();
    }

    /// <summary>
    /// The first level not yet done; when all are done, the last one.
    /// </summary>
    private void ShowNextLevel()
    {
        string region = PlayerDataManager.GetCurrentRegionName();
        List<LevelData> levels = DataManager.GetLevelDataList(region);
        int progress = PlayerDataManager.GetRegionLevelProgress(region + LevelData.MissionMode.LevelMode);
        nextLevelData = levels[Mathf.Min(progress, levels.Count - 1)];
        LevelInfoLabel.text = nextLevelData.LevelName + ": " + StringUtil.GetObjectInfoStr(nextLevelData, DataManager.GetAnimData(nextLevelData.target));
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }
        switch (uiEvent.gameObject.name)
        {
            case "main_mission_level_button_bk":
                GoNextState("UIChosseWeapon", nextLevelData);
                break;
        }
    }
}
