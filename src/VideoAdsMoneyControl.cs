using UnityEngine;
using Dorvotra.UI;

/// <summary>
/// The watch-a-video button of the shops: a click waits for an ad, then opens the reward dialog
/// with this shop's type.
/// </summary>
public class VideoAdsMoneyControl : MonoBehaviour
{
    private int currentType;

    public void SetCurrentType(int type)
    {
        currentType = type;
    }

    void OnClick()
    {
        int type = currentType;
        SingletonUnity<UIManager>.Instance.OpenDialog("UIVideoWaitDialog", delegate(object t)
        {
            SingletonUnity<UIManager>.Instance.OpenDialog("UIVideoRewardDialog", null, null, type);
        }, null);
    }
}
