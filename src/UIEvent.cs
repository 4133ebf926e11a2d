using UnityEngine;
using Dorvotra.UI;

/// <summary>
/// Sits on a button; a click goes to every registered screen through UIEventHandler, and the
/// screens tell the buttons apart by the object's name.
/// </summary>
public class UIEvent : MonoBehaviour
{
    void OnClick()
    {
        SingletonUnity<UIEventHandler>.Instance.Send(UIEventType.Click, this, string.Empty);
    }
}
