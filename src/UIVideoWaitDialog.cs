/*
 * Waiting dialog that polls for a video ad using real time, so changes to timeScale do not affect
 * it. For five seconds after opening, it checks on each frame whether an ad can be shown; when one
 * can, it confirms and starts the ad. If none becomes ready, it confirms anyway once the five
 * seconds are up.
 */
using Dorvotra.Event;
using System;
using UnityEngine;

public class UIVideoWaitDialog : Dialog {
    private Action<object> TheYes;
    private Action<object> TheCancel;
    private Action<Dialog> TheClose;

    public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects) {
        NGUITools.SetActive(gameObject, true);

        TheYes = Yes;
        TheCancel = No;
        TheClose = Close;

        // time holds the last poll and time1 holds the deadline, five seconds after opening.
        time1 = time = Time.realtimeSinceStartup;
        time1 += 5;
    }

    public void ClickYes(){
        if (TheYes != null) {
            TheYes(0);
        }
        CloseDialog();
    }

    public override void CloseDialog() {
	    if(TheClose != null){
	        TheClose(this);
	    }
        NGUITools.SetActive(gameObject, false);
    }

    private float time;
    private float time1;
    void Update(){
        if (time1 >= Time.realtimeSinceStartup) {
            // time is reset to the current time on every pass, so this check holds whenever frames
            // are less than half a second apart.
            if (time + 0.5f > Time.realtimeSinceStartup) {
                time = Time.realtimeSinceStartup;
                if (SingletonDontDestoryUnity<GameManger>.Instance.CanShowUnityAds()) {
                    // ClickYes closes and deactivates the dialog, which stops Update before the ad
                    // is shown.
                    ClickYes();
                    SingletonDontDestoryUnity<GameManger>.Instance.ShowUnityAds();
                }
            }
        } else {
            ClickYes();
        }
    }


}
