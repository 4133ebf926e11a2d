using System;

/// <summary>
/// Shows what the lottery won: its count and its icon.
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
        switch ((REWARDTYPE)objects[1]) {
            case REWARDTYPE.MOENY:
                IconSprite.spriteName = "UI_LotteryIcon_Cash";
                break;
            case REWARDTYPE.GOLD:
                IconSprite.spriteName = "UI_LotteryIcon_Coins";
                break;
            case REWARDTYPE.ANESTHETIC:
                IconSprite.spriteName = "UI_icon_sleep";
                break;
            case REWARDTYPE.COOLANT:
                IconSprite.spriteName = "UI_icon_coolant";
                break;
            case REWARDTYPE.AUTOSHOT:
                IconSprite.spriteName = "UI_icon_zidong";
                break;
            case REWARDTYPE.RELIVE:
                IconSprite.spriteName = "UI_icon_relive";
                break;
            case REWARDTYPE.HUNTINGPASS:
                IconSprite.spriteName = "UI_icon_huntingpass";
                break;
        }
        IconSprite.MakePixelPerfect();
    }
}
