using System.Collections.Generic;
using UnityEngine;
using Dorvotra.UI;

/// <summary>
/// The store, and the weapon sales with this week's discount list: each weapon's name, its price
/// (cost times its discount) and whether it is owned or in use. A row's button buys the weapon, or
/// puts an owned one in use; the row handed in is the one selected.
/// </summary>
public class UIStoreObject : UICommonObject
{
    public UISprite[] ItemBackSprite;
    public UILabel[] NameLabel;
    public UILabel[] PriceLabel;
    public UILabel[] StateLabel;
    public GameObject[] ItemButton;

    private List<string> weaponNames = new List<string>();
    private int selectIndex;

    /// <summary>
    /// objects: the class (a WeaponData.WeaponType) and the index to select in it; none when the
    /// money shop returns here, and the list is kept.
    /// </summary>
    public override void Enter(UIState state, params object[] objects)
    {
        base.Enter(state, objects);
        if (objects != null && objects.Length > 0)
        {
            weaponNames = GetClassNames((WeaponData.WeaponType)(int)objects[0]);
            selectIndex = objects.Length > 1 ? (int)objects[1] : 0;
        }
        ShowItems();
    }

    /// <summary>
    /// The weapons of a class. Vehicles and goggles are all listed under Other, so their own
    /// classes are taken from there.
    /// </summary>
    public static List<string> GetClassNames(WeaponData.WeaponType type)
    {
        if (type < WeaponData.WeaponType.UnderBarrel || type > WeaponData.WeaponType.Other)
        {
            return DataManager.GetWeaponNames(type);
        }
        List<string> names = new List<string>();
        foreach (string name in DataManager.GetWeaponNames(WeaponData.WeaponType.Other))
        {
            if (type == WeaponData.WeaponType.Other || DataManager.GetWeaponTableData(name).BaseData.weaponType == type)
            {
                names.Add(name);
            }
        }
        return names;
    }

    private void ShowItems()
    {
        for (int i = 0; i < ItemBackSprite.Length; i++)
        {
            NGUITools.SetActive(ItemBackSprite[i].gameObject, i < weaponNames.Count);
            if (i < weaponNames.Count)
            {
                WeaponData data = DataManager.GetWeaponTableData(weaponNames[i]).BaseData;
                ItemBackSprite[i].spriteName = i == selectIndex ? "BT_Tabselected" : "BT_Tabother";
                NameLabel[i].text = data.tableName;
                PriceLabel[i].text = GetPrice(data).ToString();
                if (IsInUse(data))
                {
                    StateLabel[i].text = "In Use";
                }
                else if (PlayerDataManager.GetWeaponState(data.tableName) > 0)
                {
                    StateLabel[i].text = "Owned";
                }
                else
                {
                    StateLabel[i].text = string.Empty;
                }
            }
        }
    }

    private int GetPrice(WeaponData data)
    {
        return (int)(data.cost * data.discountAmount);
    }

    private bool IsInUse(WeaponData data)
    {
        switch (data.weaponType)
        {
            case WeaponData.WeaponType.Goggles:
                return PlayerDataManager.GetCurrentUseVision() == data.tableName;
            case WeaponData.WeaponType.Truck:
                return PlayerDataManager.GetCurrentUseTruck() == data.tableName;
            case WeaponData.WeaponType.Boat:
                return PlayerDataManager.GetCurrentUseBoat() == data.tableName;
            default:
                return PlayerDataManager.GetCurrentUseWeapon() == data.tableName;
        }
    }

    private void SetInUse(WeaponData data)
    {
        switch (data.weaponType)
        {
            case WeaponData.WeaponType.Goggles:
                PlayerDataManager.SetCurrentUseVision(data.tableName);
                break;
            case WeaponData.WeaponType.Truck:
                PlayerDataManager.SetCurrentUseTruck(data.tableName);
                break;
            case WeaponData.WeaponType.Boat:
                PlayerDataManager.SetCurrentUseBoat(data.tableName);
                break;
            default:
                PlayerDataManager.SetCurrentUseWeapon(data.tableName);
                break;
        }
    }

    /// <summary>
    /// Buys an unowned weapon for coins one, or puts an owned one in use; a shortfall opens the
    /// money shop and spends nothing. After a purchase the weapon lists are built again, as a
    /// timed offer ends once its weapon is owned.
    /// </summary>
    private void ClickItem(int index)
    {
        selectIndex = index;
        WeaponData data = DataManager.GetWeaponTableData(weaponNames[index]).BaseData;
        if (PlayerDataManager.GetWeaponState(data.tableName) < 1)
        {
            if (PlayerDataManager.UseCoinsOne(GetPrice(data)) < 0)
            {
                GoNextState("UIMoneyMenu");
                return;
            }
            PlayerDataManager.SaveWeaponState(data.tableName, PlayerDataManager.GetWeaponState(data.tableName) | 1L);
            DataManager.Clear();
        }
        else
        {
            SetInUse(data);
        }
        ShowItems();
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }
        for (int i = 0; i < weaponNames.Count; i++)
        {
            if (uiEvent.gameObject == ItemButton[i])
            {
                ClickItem(i);
            }
        }
    }
}
