using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvotra.UI;

/// <summary>
/// The upgrades of the equipment in use: for each upgrade type its steps done, and the next one's
/// cost. Buying a step puts it in the waiting list; it arrives after the wait its table row holds.
/// </summary>
public class UIWeaponUpgradeObject : UICommonObject
{
    public UILabel EquipNameLabel;
    public UISprite[] UpgradeBackSprite;
    public UILabel[] UpgradeNameLabel;
    public UILabel[] UpgradeLevelLabel;
    public UILabel[] UpgradeCostLabel;
    public UIButton[] UpgradeButton;

    private string tableName;
    private List<int> types = new List<int>();

    /// <summary>
    /// objects: 0 the gun, 1 the goggles or 2 the vehicle, with the level; or 5 with the level's
    /// boat flag. None when the money shop returns here, and the equipment is kept.
    /// </summary>
    public override void Enter(UIState state, params object[] objects)
    {
        base.Enter(state, objects);
        if (objects != null && objects.Length > 0)
        {
            int type = (int)objects[0];
            if (type == 0)
            {
                tableName = PlayerDataManager.GetCurrentUseWeapon();
            }
            else if (type == 1)
            {
                tableName = PlayerDataManager.GetCurrentUseVision();
            }
            else
            {
                bool isBoat = type == 5 ? (bool)objects[1] : ((LevelData)objects[1]).motionBoat;
                tableName = isBoat ? PlayerDataManager.GetCurrentUseBoat() : PlayerDataManager.GetCurrentUseTruck();
            }
        }
        ShowUpgrades();
    }

    private void ShowUpgrades()
    {
        WeaponTableData table = DataManager.GetWeaponTableData(tableName);
        long state = PlayerDataManager.GetWeaponState(tableName);
        EquipNameLabel.text = tableName;
        types.Clear();
        for (int type = 0; type < table.UpdateWeaponData.Length; type++)
        {
            if (table.GetUpdateWeaponList(type).Count > 0)
            {
                types.Add(type);
            }
        }
        for (int i = 0; i < UpgradeBackSprite.Length; i++)
        {
            NGUITools.SetActive(UpgradeBackSprite[i].gameObject, i < types.Count);
            if (i < types.Count)
            {
                int done = PlayerDataManager.GetUpgrade(state, types[i]);
                WeaponData next = table.GetUpdateWeaponData(types[i], done + 1);
                UpgradeNameLabel[i].text = ((WeaponData.WeaponDataType)(types[i] + 1)).ToString().Replace("Upgrade", " Upgrade");
                UpgradeLevelLabel[i].text = done + "/" + table.GetUpdateWeaponList(types[i]).Count;
                if (Singleton<ImportUpdateManager>.Instance.IsWaiting(tableName, types[i]))
                {
                    UpgradeCostLabel[i].text = "Arriving";
                    UpgradeButton[i].isEnabled = false;
                }
                else if (next == null)
                {
                    UpgradeCostLabel[i].text = "Max";
                    UpgradeButton[i].isEnabled = false;
                }
                else
                {
                    UpgradeCostLabel[i].text = next.cost.ToString();
                    UpgradeButton[i].isEnabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Buys the next step for coins one; a shortfall opens the money shop and spends nothing. In the
    /// second guide, the purchase leads the player back to the weapon choice.
    /// </summary>
    private void ClickUpgrade(int index)
    {
        WeaponTableData table = DataManager.GetWeaponTableData(tableName);
        int done = PlayerDataManager.GetUpgrade(PlayerDataManager.GetWeaponState(tableName), types[index]);
        WeaponData next = table.GetUpdateWeaponData(types[index], done + 1);
        if (PlayerDataManager.UseCoinsOne(next.cost) < 0)
        {
            GoNextState("UIMoneyMenu");
            return;
        }
        Singleton<ImportUpdateManager>.Instance.AddWeaponInfo(tableName, types[index], DateTime.UtcNow.AddSeconds(next.waitTime).Ticks);
        if (!PlayerDataManager.GetSecondGuideState())
        {
            MainGuideManager.Instance.StartGuide<MainGuideManager.UpgradeWeaponBack>();
        }
        ShowUpgrades();
    }

    /// <summary>
    /// An upgrade has arrived while the screen is open.
    /// </summary>
    public override void SendMessage(params object[] obejcts)
    {
        ShowUpgrades();
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }
        for (int i = 0; i < types.Count; i++)
        {
            if (uiEvent.gameObject == UpgradeButton[i].gameObject)
            {
                ClickUpgrade(i);
            }
        }
    }
}
