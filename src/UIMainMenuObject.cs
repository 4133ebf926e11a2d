/*
 * Main menu screen. Enter and Resume point the scene camera at the unblurred background, hide the
 * weapon model, refresh the badges and play the in-animations. Clicks lead to other screens or to
 * GameManger actions. Once play time passes 2 seconds and the menu is idle, Update opens the daily
 * bonus once per run and, after that, the prize wheel once per run while free spins remain. The
 * static flags isShowBouns and isFreeTimesShow record these two openings for every instance.
 */
using UnityEngine;
using Dorvotra.UI;

public class UIMainMenuObject : UIObject
{
    public GameObject UIAchievementTipsObject;
    public GameObject UIMoreGameTips;
    public GameObject UIDailyBounsTipsObject;
    public GameObject UILotteryTipsObject;
    /// <summary>
    /// Static, so after the wheel opens automatically once, no instance opens it again during the
    /// process.
    /// </summary>
    public static bool isFreeTimesShow = false;
    public GameObject BottomContainer;
    public GameObject CenterContainer;

    public GameObject PlayButtonParentObject;
    public GameObject OutLineEffectObject;

    /// <summary>
    /// Static like isFreeTimesShow; set by ShowSevenDayBouns.
    /// </summary>
    public static bool isShowBouns = false;


    /// <summary>
    /// The badges show while today's bonus is unclaimed, a free spin is left and the more-games page
    /// was never opened.
    /// </summary>
    private void InitMainMenu()
    {
        UIDailyBounsTipsObject.SetActiveRecursively(PlayerDataManager.IsCanGetDailyBouns());
        UILotteryTipsObject.SetActiveRecursively(PlayerDataManager.GetCurrentFreeTimes() > 0);
        ShowMoreGameTips();
    }


    private void PlayOutLineEffect()
    {
        OutLineEffectObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// 0 and 1 are the in-animations for Enter and Resume, and 2 and 3 are the out-animations for
    /// PreExit and PreSuspend. The outline effect is hidden and, on the way in, shown again after
    /// 0.5 seconds. CancelInvoke first drops any pending show, so repeated entries leave only one.
    /// </summary>
    private void PlayAnim(int type)
    {
        switch (type)
        {
            case 0:
                OutLineEffectObject.SetActiveRecursively(false);

                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn2");

               SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);

                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);

                CancelInvoke("PlayOutLineEffect");
                Invoke("PlayOutLineEffect", 0.5f);
               
                break;

            case 1:
                OutLineEffectObject.SetActiveRecursively(false);

                BottomContainer.animation.Play("UIBottomIn");
                CenterContainer.animation.Play("UICenterIn");
                
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);

                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);

                
                CancelInvoke("PlayOutLineEffect");
                Invoke("PlayOutLineEffect", 0.5f);
                
                break;

            case 2:
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut");
                OutLineEffectObject.SetActiveRecursively(false);

                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);

                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;

            case 3:
                BottomContainer.animation.Play("UIBottomOut");
                CenterContainer.animation.Play("UICenterOut2");
                OutLineEffectObject.SetActiveRecursively(false);

                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);

                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
              

        }
        
    }

    public override void Enter(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, true);
        SetTopMenu(objects);

        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        SingletonUnity<UIShowWeaponModel>.Instance.SetWeaponActive(false);

        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(true);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);

        


        InitMainMenu();
        
        // Arriving from UILoading skips the in-animation and calls CheckNecessaryData and
        // ShowFullScreen instead.
        if (state is UILoadingState)
        {
            CheckNecessaryData();
            SingletonDontDestoryUnity<GameManger>.Instance.ShowFullScreen();
        }
        else
        {
            PlayAnim(0);
        }

        // Undone by SetAmbientColor(false) in Exit and Suspend.
        SetAmbientColor(true);
    }

    /// <summary>
    /// Same steps as Enter; only the in-animation differs.
    /// </summary>
    public override void Resume(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        SingletonUnity<UIShowWeaponModel>.Instance.SetWeaponActive(false);

        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(true);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);

           InitMainMenu();


        if (state is UILoadingState)
        {
            CheckNecessaryData();
            SingletonDontDestoryUnity<GameManger>.Instance.ShowFullScreen();
        }
        else
        {
            PlayAnim(1);
        }

        SetAmbientColor(true);
    }


    public override void PreExit(UIState state, params object[] objects)
    {
        PlayAnim(2);
    }
    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);

        SetAmbientColor(false);
    }

    public override void Suspend(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);

        SetAmbientColor(false);
    }

    public override void PreSuspend(UIState state, params object[] objects)
    {
        PlayAnim(3);
    }

    /// <summary>
    /// Shows the object for false and hides it for true, so Reset(true) deactivates it.
    /// </summary>
    public override void Reset(bool isEnable)
    {
        NGUITools.SetActive(this.gameObject, !isEnable);
    }

    private void CheckNecessaryData()
    {
    }

    /// <summary>
    /// Creates the current weapon's model at the origin and hides it at once.
    /// </summary>
    private void LoadWeapon()
    {
        WeaponTableData currentWeaponData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon());
        SingletonUnity<UIShowWeaponModel>.Instance.OnlyCreateWeapon(currentWeaponData, Vector3.zero, Vector3.zero, 1);
        SingletonUnity<UIShowWeaponModel>.Instance.SetWeaponActive(false);
    }

    /// <summary>
    /// The badge shows until GetMoreGameTips reports a visit, which the more-games button records
    /// with SetMoreGameTips.
    /// </summary>
    private void ShowMoreGameTips()
    {
        UIMoreGameTips.SetActiveRecursively(!PlayerDataManager.GetMoreGameTips());
    }


    /// <summary>
    /// Opens the daily bonus by itself once per run while today's is unclaimed; true then, so the
    /// wheel waits.
    /// </summary>
    private bool ShowSevenDayBouns()
    {
        if (!isShowBouns && PlayerDataManager.IsCanGetDailyBouns())
        {
            isShowBouns = true;
            GoNextState("UIDailyBouns");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Opens the wheel at most once per run and only while a free spin is left; the flag is set
    /// before the state changes.
    /// </summary>
    private void ShowLottery()
    {
        if (!isFreeTimesShow)
        {
            if (PlayerDataManager.GetCurrentFreeTimes() > 0)
            {
                isFreeTimesShow = true;

                GoNextState("UILottery");

                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryLotteryEvent, GameManger.FlurryLotteryShow, "Show");
            }
        }
    }

    /// <summary>
    /// No input is handled while isGuideEnabel is set. Cases match the names of the pressed button
    /// objects.
    /// </summary>
    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null || isGuideEnabel)
        {
            return;
        }

        string objectName = uiEvent.gameObject.name;
        switch (objectName)
        {
            case "main_menu_play_button_bk":

                // Before the base guide is done, play only ends the WaitStart guide step and stays
                // here. After it, play also ends SecondStart if that guide is still open, then
                // goes to mission choice.
                if (!PlayerDataManager.GetBaseGuideState())
                {
                    MainGuideManager.Instance.EndGuide<MainGuideManager.WaitStart>();
                }
                else
                {
                    if (!PlayerDataManager.GetSecondGuideState())
                    {
                        MainGuideManager.Instance.EndGuide<MainGuideManager.SecondStart>();
                    }
                    GoNextState("UIMainMission");
                }

                break;
            case "main_menu_daily_bouns_button_bk":
                ClickBouns();
                break;
            case "main_menu_lottery_button_bk":
                GoNextState("UILottery");
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryLotteryEvent, GameManger.FlurryLotteryClickEnter, "Click");
                break;
            case "main_menu_more_game_button_bk":
                 // Records the visit first so the badge stays hidden on later menu loads.
                 PlayerDataManager.SetMoreGameTips();
                UIMoreGameTips.SetActiveRecursively(false);
                SingletonDontDestoryUnity<GameManger>.Instance.DirectToMoreGame();
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryMoreGameClick);   
                break;
            case "main_menu_achievement_button_bk":
                GoNextState("UIAchievement");
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryAchievementEvent, GameManger.FlurryAchievementEnter, "Enter");
                break;

            case "main_menu_weapon_sales_button_bk":

                // The special store gets 10 plus the weeks since first start, e.g. week 3 gives
                // 13.
                int region = 10+ PlayerDataManager.GetWeeksFromFirstStartGame();
                // 保存当前的周数
                PlayerDataManager.SaveCurrentSpecialOfferState(PlayerDataManager.GetWeeksFromFirstStartGame());

                GoNextState("UISpecialStore", region);

                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryWeaponStoreTitle, GameManger.FlurryWeaponStoreEnter, "special_button");
                break;
            case "main_menu_store_button_bk":
                GoNextState("UIStoreIndexMenu");
                break;
        }
    }

    /// <summary>
    /// Public entry to the daily bonus screen, also used by the bonus button.
    /// </summary>
    public void ClickBouns()
    {
        GoNextState("UIDailyBouns");
    }

    /// <summary>
    /// While true, it stops the automatic openings in Update.
    /// </summary>
    private bool isHelp;
    private float time = 0;
    /// <summary>
    /// ShowSevenDayBouns sits last in the condition, so it runs only when the others hold. While it
    /// opens the bonus, it returns true and the wheel waits for a later frame. After that, it
    /// returns false, so ShowLottery can run.
    /// </summary>
    private void Update()
    {
        // time is never changed here, so the check only waits until play time passes 2 seconds,
        // then runs every frame the other conditions hold and the menu takes input.
        if (Time.time - time > 2f && !SingletonUnity<UIManager>.Instance.IsHaveDialog() && !isHelp
            && getCurrentState().Enable && !ShowSevenDayBouns() )
        {
            ShowLottery();
        }
    }
}
