/*
 * Dialog that announces a video reward. Type 1 grants one of the second currency, and any other
 * type grants 25 of the first. The reward is paid inside CloseDialog, so it is granted whenever
 * the dialog closes, whether through ClickYes or a direct close; CloseDialog then calls the close
 * callback and hides the dialog.
 */
using Dorvotra.Event;
using System;
using UnityEngine;

public class UIVideoRewardDialog : Dialog {
    private Action<object> TheYes;
    private Action<object> TheCancel;
    private Action<Dialog> TheClose;
    int type = 0;
    public UILabel NumLabel;
    public UISprite IconSprite;

    public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects) {
        NGUITools.SetActive(gameObject, true);

        TheYes = Yes;
        TheCancel = No;
        TheClose = Close;

        // objects[0] must be a boxed int, otherwise the cast throws, and it also sets which reward
        // CloseDialog pays.
        type = (int)objects[0];

	    if(type == 1){
            NumLabel.text = "x"+ 1.ToString();
            IconSprite.spriteName = "UI_LotteryIcon_Coins";
        }else{
            NumLabel.text = "x"+ 25.ToString();
            IconSprite.spriteName = "UI_LotteryIcon_Cash";
        }

        IconSprite.MakePixelPerfect();

    }

    public void ClickYes(){
        if (TheYes != null) {
            TheYes(0);
        }
        CloseDialog();
    }

    public override void CloseDialog() {
        if (type == 1) {
            PlayerDataManager.AddConisTwo(1);
        } else {
            PlayerDataManager.AddCoinsOne(25);
        }

	    if(TheClose != null){
	        TheClose(this);
	    }
        NGUITools.SetActive(gameObject, false);
    }
}
