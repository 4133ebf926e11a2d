/*
 * Runs the screen that offers to continue the current level. The player can use an owned summoner,
 * pay 18 of the second currency, watch an ad, or cancel to the GameOver state. Enter and Resume
 * register the click handler, disable the top bar back button, and show either the owned count or
 * the purchase panel. Exit undoes the registration and re-enables the back button. Every continue
 * path sets the use-again flag, stores the current level's scene as the next scene name, unloads
 * resources and then loads GameManger's empty scene.
 */
using Dorvotra.IO;
using Dorvotra.Resource;
using Dorvotra.UI;
using UnityEngine;

public class UIUseSummonerObject : UIObject {

    public UILabel LevelInfo;
    public GameObject UiContainer1;
    public UILabel Container1LabelInfo;
    public GameObject UiContainer2;
    public UILabel showPriceLable;
    public GameObject AdsObject;
    /// <summary>
    /// Whether Enter's check left the ad option on; Resume shows the same choice again.
    /// </summary>
    private bool isShowAds = true;


    public override void Enter(UIState state, params object[] objects) {
        NGUITools.SetActive(gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        SingletonUnity<UITopMenuObject>.Instance.SetBackEnable(false);
        // When summoners are owned, the purchase panel is hidden. Otherwise the owned panel is
        // hidden and the ad option is checked.
        if (PlayerDataManager.GetSummoner() > 0) {
            Container1LabelInfo.text = "x " + PlayerDataManager.GetSummoner() + " left.";
            NGUITools.SetActive(UiContainer2,false);
        } else {
            NGUITools.SetActive(UiContainer1, false);
            UpdateAdsState();
        }
        ShowInfo();
        SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
    }

    /// <summary>
    /// Hides the ad option when PlayerDataManager.currentPlayerLevelName already equals the current
    /// level's name. The name is stored afterwards, so a second Enter on the same level finds a
    /// match.
    /// </summary>
    private void UpdateAdsState() {
        LevelManager mLevelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        if (PlayerDataManager.currentPlayerLevelName == mLevelManager.CurrentLevelData.LevelName) {
            isShowAds = false;
            if (AdsObject != null) {
                NGUITools.SetActive(AdsObject, false);
            }
        }
        PlayerDataManager.currentPlayerLevelName = mLevelManager.CurrentLevelData.LevelName;
    }

    public override void Resume(UIState state, params object[] objects) {
        NGUITools.SetActive(gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        SingletonUnity<UITopMenuObject>.Instance.SetBackEnable(false);
        if (PlayerDataManager.GetSummoner() > 0) {
            Container1LabelInfo.text = "x " + PlayerDataManager.GetSummoner() + " left.";
            NGUITools.SetActive(UiContainer2, false);
        } else {
            NGUITools.SetActive(UiContainer1, false);
            // No level check happens here, so a resume does not update the stored level name.
            if (AdsObject != null) {
                NGUITools.SetActive(AdsObject, isShowAds);
            }
        }
        ShowInfo();
        SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
        // Unlike Enter, Resume also plays the top bar's slide-in animation.
        SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
    }

    /// <summary>
    /// Removes the handler that Enter or Resume registered and restores the back button that both
    /// of them disabled.
    /// </summary>
    public override void Exit(UIState state, params object[] objects) {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
        SingletonUnity<UITopMenuObject>.Instance.SetBackEnable(true);
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue) {

        if (uiEvent == null) {
            return;
        }

        string name = uiEvent.gameObject.name;

        switch (name) {
            case "ButtonTwo_use":
                ClickUse();
                break;
            case "ButtonTwo_buy_use":
                ClickBuyUse();
                break;
            case "ButtonOne":
                ClickCancel();
                break;
            default:
                break;
        }
    }

    private void ShowInfo() {
        LevelManager mLevelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        LevelInfo.text = StringUtil.GetPlayingObjectInfoStr(mLevelManager);
        // The displayed price is the same literal 18 that ClickBuyUse charges, so the two must
        // change together.
        showPriceLable.text = 18.ToString();
    }

    public void ClickCancel() {
        GoNextState("GameOver");
    }

    /// <summary>
    /// A negative result from UseCoinsTwo is treated as a failed payment: the player is sent to the
    /// gold menu and the level does not continue.
    /// </summary>
    public void ClickBuyUse() {
        int res = PlayerDataManager.UseCoinsTwo(18);
        if (res < 0) {
            GoNextState("UIGoldMenu");
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "gold", "summoner");
            return;
        }
        Singleton<AchievementManager>.Instance.AddAchievementSummoner();
        LevelManager mLevelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        LevelData data = mLevelManager.CurrentLevelData;
        string scenceName = data.ScenceName;
        // The flag and the scene name are set before the empty scene loads. The same order is used
        // in ClickUse and AdsUse.
        PlayerDataManager.SetUseAgain(true);
        SingletonDontDestoryUnity<GameManger>.Instance.NextScenceName = scenceName;

        SingletonDontDestoryUnity<GameManger>.Instance.UnloadResources();
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurrySummonerGameInBuy, data.LevelName);
        Application.LoadLevel(GameManger.EmptyScenceName);
    }

    public void ClickUse() {
        // Consumes one owned summoner before continuing. Enter and Resume show the button for this
        // path only when the count is above zero.
        PlayerDataManager.UseSummoner();
        Singleton<AchievementManager>.Instance.AddAchievementSummoner();
        LevelManager mLevelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        LevelData data = mLevelManager.CurrentLevelData;
        string scenceName = data.ScenceName;
        PlayerDataManager.SetUseAgain(true);
        SingletonDontDestoryUnity<GameManger>.Instance.NextScenceName = scenceName;

        SingletonDontDestoryUnity<GameManger>.Instance.UnloadResources();
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurrySummonerUse, data.LevelName);
        Application.LoadLevel(GameManger.EmptyScenceName);
    }

    /// <summary>
    /// Follows the same continue path as ClickUse, but does not consume a summoner, record the
    /// achievement or send an event.
    /// </summary>
    public void AdsUse() {
        LevelManager mLevelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        LevelData data = mLevelManager.CurrentLevelData;
        string scenceName = data.ScenceName;
        PlayerDataManager.SetUseAgain(true);
        SingletonDontDestoryUnity<GameManger>.Instance.NextScenceName = scenceName;

        SingletonDontDestoryUnity<GameManger>.Instance.UnloadResources();
        Application.LoadLevel(GameManger.EmptyScenceName);
    }
}
