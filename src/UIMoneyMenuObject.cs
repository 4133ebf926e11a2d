/*
 * Coin shop panel. When Enter or Resume shows it, it activates itself, sets up the camera blur and
 * the top menu, registers OnDoAction with UIEventHandler, fills the coin labels and plays an in
 * animation. PreExit and PreSuspend play the out animation; Exit or Suspend then hide the panel,
 * unregister the handler and clear the blur. Taps on the six buy buttons become purchase requests
 * by index, and Escape goes back unless the game is in the main scene.
 */
using Dorvotra.UI;
using UnityEngine;

public class UIMoneyMenuObject : UIObject
{
    /// <summary>
    /// One label per coin pack, filled by index from MoneyCoinsItems, so that array needs at least
    /// as many entries as there are labels.
    /// </summary>
    public UILabel[] MoneyNumLabel;

    public GameObject BottomContainer;

    public GameObject CenterContainer;

    private bool isNeedPlay;

    public VideoAdsMoneyControl videoAdsMoneyControl;

    /// <summary>
    /// type picks the animation set: 0 enter, 1 resume, 2 exit, 3 suspend. In-animations turn the
    /// top menu and the black fade on and out-animations turn them off; 0 and 3 use the alternate
    /// centre clips. Any other value plays nothing.
    /// </summary>
    private void PlayAnim(int type)
    {
        switch (type)
        {
            case 0:
                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            case 1:
                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            case 2:
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
            case 3:
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
        }
    }

    /// <summary>
    /// Sets the video-ads control to type 2 each time the panel is shown; skipped when no control
    /// is assigned.
    /// </summary>
    private void UpdateAdsState() {
        if (videoAdsMoneyControl != null) {
            videoAdsMoneyControl.SetCurrentType(2);
        }

    }

    #region UIObject implementation
    /// <summary>
    /// SetTopMenu runs after UIManager has already set currStateName to this panel's state, so the
    /// top menu is built for the money menu.
    /// </summary>
    public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
    {
        
        NGUITools.SetActive(this.gameObject, true);

        // These calls put the camera into blurred mode; Suspend and Exit undo only the blur.
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
        
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);

        InitMoneyNum();

        PlayAnim(0);

        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
        UpdateAdsState();

    }

    /// <summary>
    /// Same steps as Enter apart from PlayAnim(1), which uses the plain centre-in clip.
    /// </summary>
    public override void Resume(Dorvotra.UI.UIState state, params object[] objects)
    {

        NGUITools.SetActive(this.gameObject, true);

        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);

        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);

        InitMoneyNum();

        PlayAnim(1);

        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView(); 
        UpdateAdsState();

    }

    /// <summary>
    /// Starts the out animation only; the panel stays active until the state calls Exit after its
    /// wait.
    /// </summary>
    public override void PreExit(Dorvotra.UI.UIState state, params object[] objects)
    {
        PlayAnim(2);
    }

    public override void PreSuspend(Dorvotra.UI.UIState state, params object[] objects)
    {
        PlayAnim(3);
    }

    /// <summary>
    /// Hides the panel, stops handling its buttons and clears the blur; Exit does the same.
    /// </summary>
    public override void Suspend(Dorvotra.UI.UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
    }

    public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
    }

    /// <summary>
    /// Null events and names outside the six buttons are ignored. Button money_button_itemN maps to
    /// index N-1: for money_button_item3, Purchase(2) is called and TestPurcase receives
    /// PlayerDataManager.IapItem[2].
    /// </summary>
    public override void OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }


        switch (uiEvent.gameObject.name)
        {
            case "money_button_item1":
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(0);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[0]);
                break;
            case "money_button_item2":
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(1);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[1]);
                break;
            case "money_button_item3":
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(2);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[2]);
                break;
            case "money_button_item4":
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(3);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[3]);
                break;
            case "money_button_item5":
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(4);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[4]);
                break;
            case "money_button_item6":
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(5);
                SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[5]);
                break;
        }
    }
    #endregion

    private void InitMoneyNum()
    { 
        for (int i = 0; i < MoneyNumLabel.Length; i++)
        {
            // N0 formats with group separators and no decimals, so 12500 shows as 12,500 in a
            // culture that groups with commas.
            MoneyNumLabel[i].text = PlayerDataManager.MoneyCoinsItems[i].ToString("N0");   
        }
        
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape returns through UIManager.Back unless GameManger.isMainScence() is true.
            if (!GameManger.isMainScence()) {
                SingletonUnity<UIManager>.Instance.Back();
            }  
        }
    }
}
