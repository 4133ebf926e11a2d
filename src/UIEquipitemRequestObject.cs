using System;
using Dorvotra.UI;
using UnityEngine;

/// <summary>
/// The last check before a hunt: shows the level's energy cost; go spends it and starts the hunt,
/// or opens the hunting pass dialog when the energy is short.
/// </summary>
public class UIEquipitemRequestObject : UICommonObject
{
    public UILabel LevelInfoLabel;
    public UILabel EnergyCostLabel;

    private LevelData currentLevelData;

    public override void Enter(UIState state, params object[] objects)
    {
        base.Enter(state, objects);
        // Without an argument the previous level is kept.
        if (objects != null && objects.Length > 0)
        {
            currentLevelData = (LevelData)objects[0];
        }
        LevelInfoLabel.text = StringUtil.GetObjectInfoStr(currentLevelData, DataManager.GetAnimData(currentLevelData.target));
        EnergyCostLabel.text = "-" + currentLevelData.energyCost;
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }
        switch (uiEvent.gameObject.name)
        {
            case "equip_item_go_button_bk":
                ClickGo();
                break;
        }
    }

    /// <summary>
    /// The first call with true only checks the energy; the second with false spends it. The
    /// dialog's yes comes back here, so the check runs again after a purchase.
    /// </summary>
    public void ClickGo()
    {
        if (PlayerDataManager.UsePlayerEnergy(currentLevelData.energyCost, true))
        {
            PlayerDataManager.UsePlayerEnergy(currentLevelData.energyCost, false);
            MainGuideManager.Instance.EndGuide<MainGuideManager.ShowMissionGoodLuck>();
            // Input stops for the 0.8 s in which the top bar shows the cost, as the retry does.
            if (UICamera.list != null)
            {
                UICamera.list[0].eventReceiverMask = (LayerMask)0;
            }
            SingletonUnity<UITopMenuObject>.Instance.PlayHuntingPassAnim(currentLevelData.energyCost);
            Invoke("StartHunt", 0.8f);
        }
        else
        {
            SingletonUnity<UIManager>.Instance.OpenDialog("HuntingPassDialog", new Action<object>(ClickOk), null);
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryEnergyEvents, GameManger.FlurryEnergyEmptyTips, PlayerDataManager.GetPlayerLevel().ToString());
        }
    }

    private void StartHunt()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.StartHunt(currentLevelData);
    }

    private void ClickOk(object type)
    {
        ClickGo();
    }
}
