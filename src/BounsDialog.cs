using System;

/// <summary>
/// Shows what the lottery or the daily bonus granted: its count and its icon.
/// </summary>
public class BounsDialog : Dialog {
    public UILabel NumLabel;
    public UISprite IconSprite;

    /// <summary>
    /// objects: 1, the reward's REWARDTYPE and its count.
    /// </summary>
    public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects) {
        base.OpenDialog(Close, Yes, No, objects);

        NumLabel.text = "x" + ((int)objects[2]).ToString();
        IconSprite.spriteName = GetIconName((REWARDTYPE)objects[1]);
        IconSprite.MakePixelPerfect();
    }

    public static string GetIconName(REWARDTYPE type) {
        switch (type) {
            case REWARDTYPE.MOENY:
                return "UI_LotteryIcon_Cash";
            case REWARDTYPE.GOLD:
                return "UI_LotteryIcon_Coins";
            case REWARDTYPE.ANESTHETIC:
                return "UI_icon_sleep";
            case REWARDTYPE.COOLANT:
                return "UI_icon_coolant";
            case REWARDTYPE.AUTOSHOT:
                return "UI_icon_zidong";
            case REWARDTYPE.RELIVE:
                return "UI_icon_relive";
            default:
                return "UI_icon_huntingpass";
        }
    }
}
