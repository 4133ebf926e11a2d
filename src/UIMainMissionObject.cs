using System.Collections.Generic;
using UnityEngine;
using Dorvotra.UI;

/// <summary>
/// The mission screen: shows the player's next level of the current region, and its button goes
/// on to the weapon choice for it.
/// </summary>
public class UIMainMissionObject : UIObject
{
    public UILabel LevelInfoLabel;

    private LevelData nextLevelData;

    public override void Enter(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        ShowNextLevel();
    }

    public override void Resume(UIState state, params object[] objects)
    {
        Enter(state, objects);
    }

    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    public override void Suspend(UIState state, params object[] objects)
    {
        Exit(state, objects);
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
