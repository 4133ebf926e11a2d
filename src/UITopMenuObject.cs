/*
 * Drives the persistent top bar of the menus: two coin counters, the level label and its progress
 * fill, the energy count with a refill countdown, and a countdown for time-limited packages. Start
 * registers the click handler and fills every label once. Update then refreshes energy, coins and
 * the package countdown on each frame. Screens call Enter with their state name to pick which
 * parts of the bar are visible and what title it shows, and Enter always ends by rescanning the
 * packages. One StringBuilder is shared by all the label formatters.
 */
using Dorvotra.IO;
using Dorvotra.Resource;
using Dorvotra.UI;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class UITopMenuObject : SingletonUnity<UITopMenuObject> {

    public GameObject BackButtonObject;
    public GameObject BackButtonIconObject;
    public UIButton BackButton;
    public GameObject SpecialOfferObject;
    public GameObject MenuInfoStateObject;
    public GameObject OptionObject;
    public GameObject MenuShowObject;
    public GameObject HuntingPasssObject;
    public UILabel HuntingCostLabel;
    public UILabel MenuInfoStateLabel;
    public UILabel UICoinsOneLabel;
    public UILabel UICoinsTwoLabel;
    public UILabel UILevelLabel;
    public UISprite UILevelProgressSprite;
    public UILabel UIEnergyTimeLabel;
    public UILabel UIEnerguLabel;
    public UIAnchor HuntingPassLabelAnchor;

    /// <summary>
    /// Coin value the first counter currently displays. It is -1 until ShowConisOne runs, and
    /// UpdateCoins moves it toward the real balance.
    /// </summary>
    int preCoins1 = -1;
    /// <summary>
    /// Per-frame step for the first counter. It is recomputed only when PlayerDataManager.speed1 is
    /// raised.
    /// </summary>
    int speed1 = 0;
    int preCoins2 = -1;
    int speed2 = 0;
    /// <summary>
    /// Last energy value written to the energy label. Starting at -1 makes the first UpdateEnergy
    /// write the label.
    /// </summary>
    int preValue = -1;
    /// <summary>
    /// Each user sets Length to 0 before appending, so text from an earlier formatter never carries
    /// over.
    /// </summary>
    StringBuilder sb = new StringBuilder(512);

    /// <summary>
    /// Anchor offsets for the hunting pass label: the first is used while energy refills and the
    /// countdown is showing, the second once energy is full.
    /// </summary>
    Vector2 relativeOffset1 = new Vector2(0.2275f,0.46674f);
    Vector2 relativeOffset2 = new Vector2(0.2275f, 0.445f);

    public GameObject LeftTimeObject;
    public UILabel LimitTimeLabel;
    bool isShowTime = false;
    /// <summary>
    /// Far-future value that InitSpecialOffer resets to before lowering it to the earliest pending
    /// package end.
    /// </summary>
    private DateTime finishTime = DateTime.UtcNow.AddDays(1024);

    /// <summary>
    /// While this is false, OnDoAction ignores every top bar click.
    /// </summary>
    public bool isEnableEvent = true;

    protected override void Awake() {
        base.Awake();
    }

    public void SetEnableEvent(bool isEnable) {
        isEnableEvent = isEnable;
    }

    /// <summary>
    /// Registered in Start. It dispatches on the clicked object's name, and names that are not
    /// listed do nothing.
    /// </summary>
    public void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue) {

        if (uiEvent == null || !isEnableEvent) {
            return;
        }

        string name = uiEvent.gameObject.name;

        switch (name) {
            case "ui_top_menu_back_button_bk":
                SingletonUnity<UIManager>.Instance.Back();
                break;
            case "ui_top_menu_options_button_bk":
                SingletonUnity<UIManager>.Instance.GoNext("UISetting");
                break;
            case "ui_top_menu_gold_bk":
                SingletonUnity<UIManager>.Instance.GoNext("UIGoldMenu");
                break;
            case "ui_top_menu_coins_bk":
                SingletonUnity<UIManager>.Instance.GoNext("UIMoneyMenu");
                break;
            case "ui_top_menu_hunting_pass_bk":
                SingletonUnity<UIManager>.Instance.OpenDialog("HuntingPassDialog", null, null);
                break;
            case "ui_top_menu_special_offer_bk":
                SingletonUnity<UIManager>.Instance.GoNext("UISpecialMenu");
                // Sends the player's current level along with the special offer entry event.
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryIapEvents, GameManger.FlurrySpecialOfferEnter, PlayerDataManager.GetPlayerLevel().ToString());
                break;
            case "ui_top_menu_show_bk":
                SingletonUnity<UIManager>.Instance.GoNext("UIMainMenu");
                break;
        }
    }

    /// <summary>
    /// Shows the cost as a negative number (a count of 3 gives "-3") and then plays the pass
    /// object's default animation.
    /// </summary>
    public void PlayHuntingPassAnim(int count) {
        HuntingCostLabel.text = "-" + count.ToString();
        HuntingPasssObject.animation.Play();
    }

    GameObject ToastAchievementDialogObject;
    /// <summary>
    /// The first call loads the ToastAchievementDialog resource, parents it under the first UIRoot
    /// and sets it to unit scale. Later calls reuse that same instance and only reactivate it.
    /// </summary>
    public void Toast(AchievementData data, float time) {
        if (ToastAchievementDialogObject == null) {
            ToastAchievementDialogObject = UnityEngine.Object.Instantiate(Resources.Load("ToastAchievementDialog")) as GameObject;
            ToastAchievementDialogObject.transform.parent = UIRoot.list[0].transform;
            ToastAchievementDialogObject.transform.localScale = Vector3.one;
        }
        ToastAchievementDialogObject.SetActiveRecursively(true);
        ToastAchievementDialog te = ToastAchievementDialogObject.GetComponent<ToastAchievementDialog>();
        // If the prefab has no ToastAchievementDialog component, the object is still activated but
        // never initialised.
        if (te != null) {
            te.Init(data, time);
        }
    }

    public void PlayAnim(bool isIn) {
        if (isIn) {
            animation.Play("UITopIn");
            // Dividing by Time.timeScale keeps the animation length constant in real time. For
            // example, at a timeScale of 0.5 the speed becomes 2.
            animation["UITopIn"].speed = 1.0f / Time.timeScale;
        } else {
            animation.Play("UITopOut");
            animation["UITopOut"].speed =  1.0f / Time.timeScale;
        }
    }

    public void SetTopeMenuPos(Vector3 localPos) {
        transform.localPosition = localPos;
    }

    protected override void OnDestroy() {
        base.OnDestroy();
    }

    /// <summary>
    /// Finds the earliest end time among packages with a positive limitTime that is still to come;
    /// each scan starts again from the far future.
    /// </summary>
    private void InitSpecialOffer() {
        // Resetting first ensures that a package which has expired or is gone no longer holds the
        // countdown.
        isShowTime = false;
        finishTime = DateTime.UtcNow.AddDays(1024);
        // When the offer button is hidden, the countdown stays cleared and LeftTimeObject is left
        // in whatever state it was.
        if (!SpecialOfferObject.active) {
            return;
        }

        List<PackageData> pds = DataManager.GetPackageDataList();
        for (int i = 0; i < pds.Count; i++) {
            // A limitTime of zero or less marks a package with no countdown; one whose time has
            // run out has none left.
            if (pds[i].limitTime > 0 && PlayerDataManager.GetFirstStartGameTime(pds[i].limitTime) >= DateTime.UtcNow) {
                isShowTime = true;
                DateTime time = PlayerDataManager.GetFirstStartGameTime(pds[i].limitTime);
                if (time < finishTime) {
                    finishTime = time;
                }
            }
        }

        if (!isShowTime) {
            LeftTimeObject.SetActiveRecursively(false);
        } else {
            LeftTimeObject.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Called every frame. It shows the time left until finishTime as hours:minutes:seconds,
    /// folding whole days into the hours, so 1 day 2 h 5 min 9 s reads 26:05:09. Once finishTime
    /// passes, it rescans the packages so the next-earliest end takes over or the countdown hides.
    /// </summary>
    private void UpdateShowTime() {
        if (isShowTime) {
            TimeSpan ts = TimeSpan.Zero;
            if (finishTime >= DateTime.UtcNow) {
                ts = finishTime - DateTime.UtcNow;
                sb.Length = 0;
                LimitTimeLabel.text = sb.AppendFormat(formate, ts.Hours + ts.Days * 24, ts.Minutes, ts.Seconds).ToString();
            } else {
                InitSpecialOffer();
            }
        }
    }

    /// <summary>
    /// D2 pads each field to at least two digits. The hour field can grow wider, because days are
    /// added into it.
    /// </summary>
    private string formate = "{0:D2}:{1:D2}:{2:D2}";
    /// <summary>
    /// Runs once. The first Show calls also set preCoins1 and preCoins2, so UpdateCoins starts with
    /// nothing to animate.
    /// </summary>
    private void Start() {
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        ShowConisOne();
        ShowConisTwo();
        ShowPlayerLevel();
        ShowPlayerLevelProgress();
        UpdateEnergy();
    }

    /// <summary>
    /// Each frame refreshes energy first, then steps the coin counters, then updates the package
    /// countdown.
    /// </summary>
    private void Update() {
        UpdateEnergy();
        UpdateCoins();
        UpdateShowTime();
    }

    /// <summary>
    /// Sets the bar layout for the given state name. Any parts a case does not mention keep their
    /// previous visibility; for example, GameOver leaves BackButtonObject and MenuShowObject alone.
    /// </summary>
    public void Enter(string name, params object[] objects) {
        switch (name) {
            // The main menu shows the offer and option buttons and hides the back button and the
            // title.
            case "UIMainMenu":
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(BackButtonObject, false);
                NGUITools.SetActive(MenuInfoStateObject, false);
                NGUITools.SetActive(SpecialOfferObject, true);
                NGUITools.SetActive(OptionObject, true);
                NGUITools.SetActive(MenuShowObject, false);
                break;
            // In-game and full-screen states hide the whole bar. InitSpecialOffer still runs
            // afterwards.
            case "UIDailyBouns":
            case "UISetting":
            case "GameInObject":
            case "GameInPreviewObject":
            case "UIPause":
            case "GameLastShowObject":
            case "UIGameInBuy":
            case "UIShootObject":
            case "GamInAttackObject":
                NGUITools.SetActive(gameObject, false);
                break;
            case "GameOver":
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(MenuInfoStateObject, true);
                NGUITools.SetActive(SpecialOfferObject, false);
                NGUITools.SetActive(OptionObject, false);
                // The back button keeps its last visibility but loses input and its icon. Among
                // Enter's cases, only the shop case turns it back on.
                SetBackEnable(false);
                MenuInfoStateLabel.text = "MISSION RESULT";
                break;
            case "UIMainMission":
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(BackButtonObject, true);
                NGUITools.SetActive(MenuInfoStateObject, true);
                NGUITools.SetActive(SpecialOfferObject, false);
                NGUITools.SetActive(OptionObject, false);
                MenuInfoStateLabel.text = "MISSION";
                break;
            case "UIChosseWeapon":
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(BackButtonObject, true);
                NGUITools.SetActive(MenuInfoStateObject, true);
                NGUITools.SetActive(SpecialOfferObject, false);
                NGUITools.SetActive(OptionObject, false);
                MenuInfoStateLabel.text = "ARMORY";
                break;
            case "UIEquipitemRequest":
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(BackButtonObject, true);
                NGUITools.SetActive(MenuInfoStateObject, true);
                NGUITools.SetActive(SpecialOfferObject, false);
                NGUITools.SetActive(OptionObject, false);
                MenuInfoStateLabel.text = "ITEM";
                break;
            case "UIWeaponUpgrade":
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(BackButtonObject, true);
                NGUITools.SetActive(MenuInfoStateObject, true);
                NGUITools.SetActive(SpecialOfferObject, false);
                NGUITools.SetActive(OptionObject, false);
                MenuInfoStateLabel.text = "UPGRADE";
                break;
            case "UIStore":
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(BackButtonObject, true);
                NGUITools.SetActive(MenuInfoStateObject, true);
                NGUITools.SetActive(SpecialOfferObject, false);
                NGUITools.SetActive(OptionObject, false);
                MenuInfoStateLabel.text = "STORE";
                break;
            // The gold and money menus share the SHOP title. They are the only cases here that
            // re-enable the back button that GameOver disabled.
            case "UIGoldMenu":
            case "UIMoneyMenu":
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(BackButtonObject, true);
                NGUITools.SetActive(MenuInfoStateObject, true);
                NGUITools.SetActive(SpecialOfferObject, false);
                NGUITools.SetActive(OptionObject, false);
                MenuInfoStateLabel.text = "SHOP";
                SetBackEnable(true);
                break;
            case "UILottery":
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(BackButtonObject, true);
                NGUITools.SetActive(MenuInfoStateObject, true);
                NGUITools.SetActive(SpecialOfferObject, false);
                NGUITools.SetActive(OptionObject, false);
                MenuInfoStateLabel.text = "LOTTERY";
                break;
            case "UISpecialStore":
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(BackButtonObject, true);
                NGUITools.SetActive(MenuInfoStateObject, true);
                NGUITools.SetActive(SpecialOfferObject, false);
                NGUITools.SetActive(OptionObject, false);
                MenuInfoStateLabel.text = "DISCOUNTER";
                break;
            case "UIAchievement":
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(BackButtonObject, true);
                NGUITools.SetActive(MenuInfoStateObject, true);
                NGUITools.SetActive(SpecialOfferObject, false);
                NGUITools.SetActive(OptionObject, false);
                MenuInfoStateLabel.text = "ACHIEVEMENT";
                break;
            case "UIStoreIndexMenu":
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(BackButtonObject, true);
                NGUITools.SetActive(MenuInfoStateObject, true);
                NGUITools.SetActive(SpecialOfferObject, false);
                NGUITools.SetActive(OptionObject, false);
                MenuInfoStateLabel.text = "CATEGORY";
                break;
            case "UISpecialMenu":
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(BackButtonObject, true);
                NGUITools.SetActive(MenuInfoStateObject, true);
                NGUITools.SetActive(SpecialOfferObject, false);
                NGUITools.SetActive(OptionObject, false);
                MenuInfoStateLabel.text = "SPECIAL OFFER";
                break;
            case "UIUseSummoner":
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(BackButtonObject, true);
                NGUITools.SetActive(MenuInfoStateObject, true);
                NGUITools.SetActive(SpecialOfferObject, false);
                NGUITools.SetActive(OptionObject, false);
                MenuInfoStateLabel.text = "HUNT CONTINUES";
                break;
            // State names not listed get the generic layout with the back button and title. The
            // title keeps whatever text was set last.
            default:
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(BackButtonObject, true);
                NGUITools.SetActive(MenuInfoStateObject, true);
                NGUITools.SetActive(SpecialOfferObject, false);
                NGUITools.SetActive(OptionObject, false);
                break;
        }

        // Rescans the packages after every layout change, because SpecialOfferObject may just have
        // been shown or hidden.
        InitSpecialOffer();
    }

    /// <summary>
    /// Turns the button's input and its icon on or off together. BackButtonObject itself stays as
    /// it is.
    /// </summary>
    public void SetBackEnable(bool isEnable) {
        BackButton.isEnabled = isEnable;
        NGUITools.SetActive(BackButtonIconObject,isEnable);
    }

    /// <summary>
    /// Snaps the first counter straight to the real balance and sets preCoins1 to match, so
    /// UpdateCoins has no gap to animate.
    /// </summary>
    public void ShowConisOne() {
        sb.Length = 0;
        preCoins1 = PlayerDataManager.GetCurrentCoinsOne();
        sb.AppendFormat("{0}", PlayerDataManager.GetCurrentCoinsOne());
        UICoinsOneLabel.text = sb.ToString();
    }

    /// <summary>
    /// Same as ShowConisOne, but for the second balance and preCoins2.
    /// </summary>
    public void ShowConisTwo() {
        sb.Length = 0;
        preCoins2 = PlayerDataManager.GetCurrentCoinsTwo();
        sb.AppendFormat("{0}", PlayerDataManager.GetCurrentCoinsTwo());
        UICoinsTwoLabel.text = sb.ToString();
    }

    /// <summary>
    /// For example, player level 7 gives "Level 7".
    /// </summary>
    public void ShowPlayerLevel() {
        sb.Length = 0;
        sb.AppendFormat("Level {0}", PlayerDataManager.GetPlayerLevel());
        UILevelLabel.text = sb.ToString();
    }

    public void ShowPlayerLevelProgress() {
        float progress = PlayerDataManager.GetPlayerLevelProgress();
        UILevelProgressSprite.fillAmount = progress;
    }

    /// <summary>
    /// Called from Start and on every frame. PlayerDataManager advances the energy first, and then
    /// the countdown and count labels are laid out from the result.
    /// </summary>
    public void UpdateEnergy() {
        PlayerDataManager.UpdatePlayerEnergy();
        if (!PlayerDataManager.isFullEnergy()) {
            // The anchor is reassigned only when its y offset differs, so it is not re-enabled on
            // every frame.
            if (Mathf.Abs(HuntingPassLabelAnchor.relativeOffset.y - relativeOffset1.y) > float.Epsilon) {
                HuntingPassLabelAnchor.relativeOffset = relativeOffset1;
                HuntingPassLabelAnchor.enabled = true;
            }

            // The value is used as TimeSpan ticks. If it is zero or less, the old countdown text
            // stays on screen and the method returns before the energy count refresh below.
            long now = PlayerDataManager.GetNexRecordTimeOk();
            if (now <= 0) {
                return;
            }

            TimeSpan ts = new TimeSpan(now);
            sb.Length = 0;
            // Days are not folded into the hours here, unlike in UpdateShowTime.
            sb.AppendFormat("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
            UIEnergyTimeLabel.text = sb.ToString();
        } else {
            // Once energy is full, the countdown text is cleared, but only written when there is
            // text to clear.
            if (!string.IsNullOrEmpty(UIEnergyTimeLabel.text)) {
                UIEnergyTimeLabel.text = string.Empty;
            }

            if (Mathf.Abs(HuntingPassLabelAnchor.relativeOffset.y - relativeOffset2.y) > float.Epsilon) {
                HuntingPassLabelAnchor.relativeOffset = relativeOffset2;
                HuntingPassLabelAnchor.enabled = true;
            }
        }

        // The label is rewritten only when the energy changes. For example, energy 4 with
        // MaxEnergy 10 reads "4/10".
        if (preValue != PlayerDataManager.GetPlayerEnergy()) {
            preValue = PlayerDataManager.GetPlayerEnergy();
            sb.Length = 0;
            sb.AppendFormat("{0}/{1}", preValue, PlayerDataManager.MaxEnergy);
            UIEnerguLabel.text = sb.ToString();
        }
    }

    /// <summary>
    /// Moves each displayed counter toward its real balance by one step per frame. While
    /// PlayerDataManager's speed flag is raised, the step is recomputed and the flag is cleared, so
    /// the step stays fixed until the flag is raised again.
    /// </summary>
    public void UpdateCoins() {

        if (preCoins1 != PlayerDataManager.GetCurrentCoinsOne()) {
            if (PlayerDataManager.speed1) {
                // The step is a twentieth of the remaining gap, with a minimum of 50. For example,
                // going from 100 to 3100 gives a step of 150, which reaches the target in 20
                // frames.
                speed1 = Mathf.Clamp(Mathf.Abs(preCoins1 - PlayerDataManager.GetCurrentCoinsOne()) / 20, 50, int.MaxValue);
                PlayerDataManager.speed1 = false;
            }

            if (preCoins1 > PlayerDataManager.GetCurrentCoinsOne()) {
                preCoins1 -= speed1;
                // An overshoot is clamped back, so the last step lands exactly on the balance.
                if (preCoins1 < PlayerDataManager.GetCurrentCoinsOne()) {
                    preCoins1 = PlayerDataManager.GetCurrentCoinsOne();
                }
            } else {
                preCoins1 += speed1;
                if (preCoins1 > PlayerDataManager.GetCurrentCoinsOne()) {
                    preCoins1 = PlayerDataManager.GetCurrentCoinsOne();
                }
            }

            sb.Length = 0;
            sb.AppendFormat("{0}", preCoins1);
            UICoinsOneLabel.text = sb.ToString();
        }

        if (preCoins2 != PlayerDataManager.GetCurrentCoinsTwo()) {
            if (PlayerDataManager.speed2) {
                // The second counter uses a minimum step of 10. For example, going from 10 to 50
                // gives 40 / 20 = 2, which is raised to 10, so it takes 4 frames.
                speed2 = Mathf.Clamp(Mathf.Abs(preCoins2 - PlayerDataManager.GetCurrentCoinsTwo()) / 20, 10, int.MaxValue);
                PlayerDataManager.speed2 = false;
            }
            if (preCoins2 > PlayerDataManager.GetCurrentCoinsTwo()) {
                preCoins2 -= speed2;
                if (preCoins2 < PlayerDataManager.GetCurrentCoinsTwo()) {
                    preCoins2 = PlayerDataManager.GetCurrentCoinsTwo();
                }
            } else {
                preCoins2 += speed2;
                if (preCoins2 > PlayerDataManager.GetCurrentCoinsTwo()) {
                    preCoins2 = PlayerDataManager.GetCurrentCoinsTwo();
                }
            }

            sb.Length = 0;
            sb.AppendFormat("{0}", preCoins2);
            UICoinsTwoLabel.text = sb.ToString();
        }
    }
}
