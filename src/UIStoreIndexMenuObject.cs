/*
 * Shows one button per store class in classes, index-aligned with ClassButton. A button is active
 * only when UIStoreObject.GetClassNames finds weapons of that class, and its label is the enum
 * name, such as "Rifle". Clicking a button opens "UIStore" at that class with selection 0.
 */
using UnityEngine;
using Dorvotra.UI;

/// <summary>
/// The store's categories: a button for each class that has weapons, opening the store at it.
/// </summary>
public class UIStoreIndexMenuObject : UICommonObject
{
    public GameObject[] ClassButton;

    private WeaponData.WeaponType[] classes =
    {
        WeaponData.WeaponType.Rifle,
        WeaponData.WeaponType.Rocket,
        WeaponData.WeaponType.Goggles,
        WeaponData.WeaponType.Truck,
        WeaponData.WeaponType.Boat
    };

    public override void Enter(UIState state, params object[] objects)
    {
        base.Enter(state, objects);
        for (int i = 0; i < classes.Length; i++)
        {
            NGUITools.SetActive(ClassButton[i], UIStoreObject.GetClassNames(classes[i]).Count > 0);
            ClassButton[i].GetComponent<UILabel>().text = classes[i].ToString();
        }
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }
        for (int i = 0; i < classes.Length; i++)
        {
            if (uiEvent.gameObject == ClassButton[i])
            {
                // The class is passed as an int because UIStoreObject.Enter casts objects[0] to
                // int and then to WeaponType.
                GoNextState("UIStore", (int)classes[i], 0);
            }
        }
    }
}
