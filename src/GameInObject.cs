/*
 * Runs the gameplay HUD: it shows the player's ammo, objective, timer, consumable counts and
 * aimed-at animal, and turns button presses and screen drags into player, camera and weapon
 * commands. Enter shows the panel, registers OnDoAction, and calls Init, which binds the player,
 * resets per-level state and applies SetGameHelper's per-level tutorial layout. Each frame Update
 * handles Escape, turns the left/right toggle flags into a move direction, refreshes labels, reads
 * drag input, ticks the timer, and enables or disables buttons from the weapon's state machine.
 * The counters for drink, auto shot and battery come from PlayerDataManager; when a count is
 * empty, the click opens the "UIGameInBuy" state with a per-item index.
 */
using UnityEngine;
using Dorvotra.UI;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// UI state for the in-level screen. The UIObject base drives its lifecycle through Enter/Exit, and
/// Unity drives its per-frame work through Awake, Start and Update.
/// </summary>
public class GameInObject : UIObject
{
    #region UnityObject
    /// <summary>
    /// Handed to player.SightObject in both Start and Init, so the player has it before the first
    /// Enter and again on every re-entry.
    /// </summary>
    public GameObject ScopeSight;

    public GameObject LeftGoGameObject;
    public GameObject RightGoGameObject;
    public GameObject ShotButtonGameObject;
    public GameObject SightButtonGameObject;
    public GameObject BulletInfoGameObject;
    public GameObject AutoShotingGameObject;
    public GameObject UIPauseGameObject;
    public GameObject UILoadGameObject;
    public GameObject UIDrinkGameObject;
    public GameObject UIInfraredGameObject;
    public GameObject UIBatteryGameObject;
    /// <summary>
    /// Overlay over the infrared button that SetBatteryState shows while the sight has no charge
    /// left.
    /// </summary>
    public GameObject UIInfraredNoUseOBject;
    public Transform UIDrinkBgTrans;


    public ParticleSystem AutoShotingParticle;
    public ParticleSystem DrinkParticle;
    public ParticleSystem BatteryParticle;
    public UISprite InfraredIconTips;
    public UISprite InfraredBkTips;

    /// <summary>
    /// Fetched in Awake from their GameObjects. Update flips ShotButton and SightButton, along with
    /// the public AutoButton and UIReloadButton, through isEnabled every frame.
    /// </summary>
    UIButton LeftGoButton;
    UIButton RightGoButton;
    UIButton ShotButton;
    UIButton SightButton;
    public UIButton AutoButton;
    public UIButton GrenadeButton;
    public UIButton NightVisionButton;

    Player player;
    public UILabel UICurrentBulletLabel;
    public UILabel UILabelshowObjectData;
    public UILabel UIDrinkLabel;
    public GameObject UIDrinkInfo;
    public UILabel UIAutoLabel;
    public GameObject UIAutoInfo;
    public UILabel UIBatteryLabel;
    public GameObject UIBatteryInfo;
    public UISprite InfraredSlider;
    public UIButton UIDrinkButton;
    public UIButton UIReloadButton;
    public UIButton UIBatteryButton;
    public UILabel UIGameProggressTime;
    float flashTime;
    float currentUpdateTime;
    public UILabel ShowAnimaNameLabel;
    #endregion
    /// <summary>
    /// Animal whose name is on ShowAnimaNameLabel, or null for none. The label is rewritten only
    /// when GetNearAnimal returns a different animal.
    /// </summary>
    private Animal preAnimal;
    /// <summary>
    /// Id of the touch that drives camera drag on Android, with -1 meaning no finger is tracked.
    /// </summary>
    private int fingerId = -1;
    /// <summary>
    /// Touch ids that pressed the left and right move buttons, stored on press and reset to -1 on
    /// the toggle-off click.
    /// </summary>
    private int fingerIdOne = -1;
    private int fingerIdTwo = -1;
    /// <summary>
    /// Used as 0/1 toggles by ClickLeftGoButton and ClickRightGoButton. Update maps them to
    /// MoveSpeed and clears them whenever moving that way is not allowed.
    /// </summary>
    private float leftFlag = 0;
    private float rightFlag = 0;
    /// <summary>
    /// Both start at -1 so that the first comparison against a bullet count or goal number always
    /// differs and writes the label.
    /// </summary>
    private int currentBullet = -1;
    private int goalNum = -1;
    private bool useDrink = false;
    /// <summary>
    /// Set once a battery is used and never reset here. Every later ShowBatteryInfo(!useBattery)
    /// call passes false, which also replays BatteryParticle.
    /// </summary>
    private bool useBattery = false;
    private bool batteryState = false;
    /// <summary>
    /// Toggled by ClickShotButton. While true, UpdateShotButton sends another Shoot every frame the
    /// weapon action is IDLE, so firing repeats until the next toggle.
    /// </summary>
    private bool isStartShot = false;
    /// <summary>
    /// Time.time of the last countdown beep. Setting it to float.MaxValue makes Time.time -
    /// nextSoundTime negative, so no more beeps play.
    /// </summary>
    private float nextSoundTime = 0;
    /// <summary>
    /// Armed by SetGameHelper on the first play of the drink level and consumed once by
    /// UpdateGameProgress.
    /// </summary>
    private bool isStunGrenadeTips = false;
    /// <summary>
    /// Last pointer position used to compute drag deltas. On the mouse path, Vector2.zero marks
    /// that no position has been recorded yet.
    /// </summary>
    private Vector2 preTouch = Vector2.zero;
    private Vector3 delta;
    /// <summary>
    /// Reused for the timer text; its Length is reset to 0 before each use.
    /// </summary>
    private StringBuilder stringBuilder = new StringBuilder(256);

#region DateHandler
    /// <summary>
    /// Registers OnDoAction before Init runs; Exit undoes both the activation and the registration.
    /// </summary>
    public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
        Init();


    }

    public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    /// <summary>
    /// Ignores calls without a UIEvent and otherwise routes by the name of the GameObject that
    /// raised the event.
    /// </summary>
    public override void OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
            return;

        string aName = uiEvent.gameObject.name;
        switch (aName)
        {
            case "settting_close":

                break;
        }

    }
    #endregion

    /// <summary>
    /// Last counts written to the drink, auto-shot and battery labels, with -1 forcing the first
    /// refresh. Init does not reset them, so on re-entry a label is rewritten only when its count
    /// has changed.
    /// </summary>
    private int preDrink = -1;
    private int preAutoShot = -1;
    private int preBattery = -1;

    /// <summary>
    /// Whether the infrared and battery widgets may be shown. Update re-shows them only while this
    /// is true. Init sets it to true, then ShowBatteryInfo (on low performance) and SetGameHelper
    /// (for tutorial levels) may clear it for the level.
    /// </summary>
    private bool thremaluse = true;
    /// <summary>
    /// Prepares the screen for a level. The player is bound first because SetGameHelper reads
    /// player.Weapon.
    /// </summary>
    private void Init()
    {
        player = SingletonDontDestoryUnity<GameManger>.Instance.Player;
        player.SightObject = ScopeSight;

        // Resets the time scale to 1 so the level starts at normal speed.
        Time.timeScale = 1;
        thremaluse = true;
        batteryState = false;
        UpdateDrinkInfo();
        UpdateAutoInfo();
        ShowBatteryInfo(!useBattery);
        ShowObjectInfo();
        // The Vector3 is converted to Vector2.zero, the "no previous position" value the mouse
        // path relies on.
        preTouch = Vector3.zero;
        preAnimal = null;

        // Runs last so its per-level widget hiding and thremaluse changes override what the calls
        // above set.
        SetGameHelper();
    }

    /// <summary>
    /// Rewrites the label only when the stored drink count changes. A count of 0 shows "+", since a
    /// click with no drinks opens the buy screen.
    /// </summary>
    public void UpdateDrinkInfo()
    {
        if (preDrink != PlayerDataManager.GetCurrentDrink())
        {
            preDrink = PlayerDataManager.GetCurrentDrink();
            if (preDrink == 0)
            {
                UIDrinkLabel.text = "+";
            }
            else
            {
                UIDrinkLabel.text = preDrink.ToString();
            }
        }
    }

    public void UpdateAutoInfo()
    {
        if (preAutoShot != PlayerDataManager.GetCurrentAutoShot())
        {
            preAutoShot = PlayerDataManager.GetCurrentAutoShot();
            if (preAutoShot == 0)
            {
                UIAutoLabel.text = "+";
            }
            else
            {
                UIAutoLabel.text = preAutoShot.ToString();
            }
        }

    }

    /// <summary>
    /// Rebuilds the objective text only when the level's current goal number changes, not on every
    /// frame.
    /// </summary>
    public void ShowObjectInfo()
    {
        LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        if (goalNum != levelManager.CurrentGoalNum)
        {
            UILabelshowObjectData.text = StringUtil.GetPlayingObjectInfoStr(levelManager);
            goalNum = levelManager.CurrentGoalNum;
        }
    }

    public void FinishDrinkAnim()
    {

    }
    /// <summary>
    /// Ignored while the player cannot use props. UseCurrentDrink both checks and consumes, so no
    /// effect runs unless a drink was actually taken; on failure the buy screen opens with index 0.
    /// </summary>
    public void ClickUseDrink()
    {

        if (!player.isCanUseProp())
        {
            return;
        }

        

            if (!PlayerDataManager.UseCurrentDrink())
            {
                GoNextState("UIGameInBuy", 0);
                return;
            }

            // Finishes the anesthetic tutorial if it is the active guide, so the tip opened by
            // StunGrenadeTips closes on first use.
            if (MainGuideManager.Instance.GuideState<MainGuideManager.AnestheticTips>())
            {
                MainGuideManager.Instance.EndGuide<MainGuideManager.AnestheticTips>();
            }

            DrinkParticle.Play();
            player.UseStunGrenade();
            // Sets camera shake back to zero as part of using the drink.
            SingletonUnity<PlayerCamera>.Instance.Shake = 0.0f;
            Singleton<AchievementManager>.Instance.AddAchievementDrink();
            //flurry
            LevelData data = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
            // Sends an analytics event tagged with the current level's name.
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryDrinkUse, data.LevelName);
    }

    /// <summary>
    /// Checks the count without consuming it. A charge is spent only when StartAutoShooting
    /// succeeds, so a failed start costs nothing and shows a toast instead; an empty count opens
    /// the buy screen with index 2.
    /// </summary>
    public void ClickUseAutoShot()
    {
        if (!player.isCanUseAuto())
        {
            return;
        }
        if (PlayerDataManager.GetCurrentAutoShot() <= 0)
        {
            GoNextState("UIGameInBuy", 2);

            return;
        }
        if (MainGuideManager.Instance.GuideState<MainGuideManager.AutoShotingGuide>())
        {
            MainGuideManager.Instance.EndGuide<MainGuideManager.AutoShotingGuide>();
        }
        if (SingletonUnity<AutoShooting>.Instance.StartAutoShooting())
        {
            AutoShotingParticle.Play();
            PlayerDataManager.UseCurrentAutoShot();
            Singleton<AchievementManager>.Instance.AddAchievementAutoShot();
            //flurry
            LevelData data = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryAutoShotingUse, data.LevelName);
        }
        else
        {

            SingletonUnity<Dorvotra.UI.UIManager>.Instance.Toast("Target Not in View,Keep Your Target in View And Try Again !", 2.0f);
        }
    }

    /// <summary>
    /// Flips night vision off when the view is already Infrared and on for any other view mode,
    /// then closes the thermal-vision guide if it is active.
    /// </summary>
    public void InfraredOnClick()
    {

        if (!player.isCanUseProp())
        {
            return;
        }
        if (SingletonUnity<ViewManager>.Instance.CurrentViewMode == InfraredManager.ViewMode.Infrared)
        {
            player.UseNightVision(false);
        }
        else
        {
            player.UseNightVision(true);
        }
        

        if (MainGuideManager.Instance.GuideState<MainGuideManager.UseThermalVision>())
        {
            MainGuideManager.Instance.EndGuide<MainGuideManager.UseThermalVision>();
        }
    }


    /// <summary>
    /// Writes the battery count or "+" in both branches; passing false also plays BatteryParticle.
    /// On devices at or below Low performance it hides the infrared and battery widgets and clears
    /// thremaluse, so Update's re-show checks stay off for the level.
    /// </summary>
    public void ShowBatteryInfo(bool isShow)
    {
        if (isShow)
        {
            if (PlayerDataManager.GetCurrentBattery() > 0)
            {
                UIBatteryLabel.text = PlayerDataManager.GetCurrentBattery().ToString();
            }
            else
            {
                UIBatteryLabel.text = "+";
            }
        }
        else
        {
            if (PlayerDataManager.GetCurrentBattery() > 0)
            {
                UIBatteryLabel.text = PlayerDataManager.GetCurrentBattery().ToString();
            }
            else
            {
                UIBatteryLabel.text = "+";
            }
            BatteryParticle.Play();
        }
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() <= PerformanceManager.PerformanceLevel.Low)
        {
            thremaluse = false;
            NGUITools.SetActive(UIInfraredGameObject, false);
            NGUITools.SetActive(UIBatteryGameObject, false);
        }
    }

    /// <summary>
    /// Per-frame cached refresh of the battery label, with the same "+" for an empty count as
    /// ShowBatteryInfo.
    /// </summary>
    public void UpdateBatteryInfo()
    {
        if (preBattery != PlayerDataManager.GetCurrentBattery())
        {
            preBattery = PlayerDataManager.GetCurrentBattery();
            if (preBattery > 0)
            {
                UIBatteryLabel.text = preBattery.ToString();
            }
            else
            {
                UIBatteryLabel.text = "+";
            }
        }
    }

    /// <summary>
    /// Consumes a battery first; on failure it opens the buy screen with index 1 and does nothing
    /// else. On success it marks the sight as draining and turns off the UIButton component itself,
    /// not just its isEnabled state.
    /// </summary>
    public void ClickUseBattery()
    {
        if (!PlayerDataManager.UseCurrentBattery())
        {
            GoNextState("UIGameInBuy", 1);
			return;
		}
        if (MainGuideManager.Instance.GuideState<MainGuideManager.BatteryUseTips>())
        {
            MainGuideManager.Instance.EndGuide<MainGuideManager.BatteryUseTips>();
        }
        player.Weapon.Sight.IsDraing = true;
        useBattery = true;
        ShowBatteryInfo(false);
        UIBatteryButton.enabled = false;
        Singleton<AchievementManager>.Instance.AddAchievementBattery();
        //flurry
        LevelData data = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryBatteryUse, data.LevelName);
        SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.BatteryUse);
    }

    /// <summary>
    /// Acts only while the infrared widget is active. The overlay is shown when isEnable is false
    /// and hidden when it is true, and the active checks avoid redundant SetActive calls every
    /// frame.
    /// </summary>
    public void SetBatteryState(bool isEnable)
    {
        if (UIInfraredGameObject.active)
        {
            if (!isEnable && !UIInfraredNoUseOBject.active)
            {
                NGUITools.SetActive(UIInfraredNoUseOBject, true);
            }
            else if (isEnable && UIInfraredNoUseOBject.active)
            {
                NGUITools.SetActive(UIInfraredNoUseOBject, false);
            }
        }
    }
    public void IsNeedCloseLeftButtonTips()
    {

    }
    /// <summary>
    /// Each click flips the left flag; the press records the NGUI touch id and the second click
    /// clears it to -1.
    /// </summary>
    public void ClickLeftGoButton()
    {

        if (leftFlag == 0)
        {

            leftFlag = 1;
            fingerIdOne = UICamera.currentTouchID;
        }
        else
        {
            leftFlag = 0;
            fingerIdOne = -1;
        }
    }

    /// <summary>
    /// Mirror of ClickLeftGoButton for the right flag and fingerIdTwo.
    /// </summary>
    public void ClickRightGoButton()
    {
        if (rightFlag == 0)
        {

            rightFlag = 1;
            fingerIdTwo = UICamera.currentTouchID;
        }
        else
        {
            rightFlag = 0;
            fingerIdTwo = -1;
        }
    }

    /// <summary>
    /// Ignored while the ShotTarget guide is active. Opening the sight during the RifleSight or
    /// OpenSight guide advances the tutorial to ShotTarget.
    /// </summary>
    public void ClickSightButton()
    {
        if (MainGuideManager.Instance.GuideState<MainGuideManager.ShotTarget>())
        {
            return;
        }
        SingletonDontDestoryUnity<GameManger>.Instance.Player.SetTouchEvent(Player.TouchEvent.Sight);
        if (MainGuideManager.Instance.GuideState<MainGuideManager.RifleSight>() || MainGuideManager.Instance.GuideState<MainGuideManager.OpenSight>())
        {
            MainGuideManager.Instance.StartGuide<MainGuideManager.ShotTarget>();
        }
    }
    public void ClickLoadButton()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Player.SetTouchEvent(Player.TouchEvent.Load);
    }
    /// <summary>
    /// The first click fires at once and turns on repeat firing through UpdateShotButton; the next
    /// click only turns repeat firing off. On desktop the A key calls this too.
    /// </summary>
    public void ClickShotButton()
    {
        if (!isStartShot)
        {
            isStartShot = true;
            SingletonDontDestoryUnity<GameManger>.Instance.Player.SetTouchEvent(Player.TouchEvent.Shoot);
        }
        else
        {
            isStartShot = false;
        }
    }
    /// <summary>
    /// Takes 60 off the ref argument until it is below 60 and counts the steps. For seconds = 125
    /// it returns 2 and leaves seconds at 5.
    /// </summary>
    private int SecondToMinute(ref int seconds)
    {
        int minute = 0;
        while (seconds >= 60)
        {
            ++minute;
            seconds = seconds - 60;
        }
        return minute;
    }

    void UpdateGameProgress()
    {
        LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        stringBuilder.Length = 0;
        float levelTime = levelManager.CurrentLevelTime;
        // Splits the level time into minutes, seconds and hundredths. For 125.37 s: seconds = 125,
        // hundredths = 37, minutes = 2, then seconds becomes 5, so the label shows "02:05.37".
        int seconds = Mathf.FloorToInt(levelTime);
        int hundredths = Mathf.FloorToInt((levelTime - seconds) * 100f);
        int minutes = seconds / 60;
        seconds -= minutes * 60;
        stringBuilder.AppendFormat("{0}:{1}.{2}", minutes.ToString("D2"), seconds.ToString("D2"), hundredths.ToString("D2"));
        string text = stringBuilder.ToString();
        // The label is assigned only when the formatted text differs.
        if (UIGameProggressTime.text != text)
        {
            UIGameProggressTime.text = text;
        }
        // Beeps at most once per second while the shown time is 0 minutes and 5 seconds or less.
        // When seconds reaches 0, nextSoundTime is set to MaxValue so the beep stops. Because
        // seconds is floored, a time of 5.99 already counts as 05.
        if (minutes <= 0 && seconds <= 5 && Time.time - nextSoundTime >= 1)
        {
            nextSoundTime = Time.time;
            SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.UITimeup);
            if (seconds <= 0)
            {
                nextSoundTime = float.MaxValue;
            }
        }
        // Once vigilance reaches 1 on the armed drink level, the tip is scheduled 2.5 s later.
        // Clearing the flag makes this happen once per level. Invoke finds StunGrenadeTips by its
        // string name, so the two names must stay in step.
        if (levelManager.CurrentVigilanceTime >= 1f && isStunGrenadeTips)
        {
            if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() == PerformanceManager.PerformanceLevel.Low)
            {
                Invoke("StunGrenadeTips", 2.5f);
            }
            else
            {
                Invoke("StunGrenadeTips", 2.5f);
            }
            isStunGrenadeTips = false;
        }
    }

    /// <summary>
    /// The repeat-fire half of ClickShotButton. It re-sends Shoot only when the weapon action is
    /// IDLE, so a shot is never requested mid-action.
    /// </summary>
    void UpdateShotButton()
    {

        if (isStartShot && player.Weapon.CurrentWeaponData.weaponAction == ActionTypeConst.IDLE)
        {
            SingletonDontDestoryUnity<GameManger>.Instance.Player.SetTouchEvent(Player.TouchEvent.Shoot);
        }

    }
    /// <summary>
    /// Writes "count/max", for example "3/5", only when the bullet count changes; a change to
    /// MaxBullet alone does not refresh the label.
    /// </summary>
    void ShowBulletInfo()
    {
        if (currentBullet != player.Weapon.BulletCount)
        {
            currentBullet = player.Weapon.BulletCount;
            UICurrentBulletLabel.text = player.Weapon.BulletCount.ToString() + "/" + player.Weapon.MaxBullet.ToString();
        }
    }
    /// <summary>
    /// Resolves the private UIButton references before Update uses them and sets camera shake to 0.
    /// </summary>
    void Awake()
    {
        ShotButton = ShotButtonGameObject.GetComponent<UIButton>();
        LeftGoButton = LeftGoGameObject.GetComponent<UIButton>();
        RightGoButton = RightGoGameObject.GetComponent<UIButton>();
        SightButton = SightButtonGameObject.GetComponent<UIButton>();
        SingletonUnity<PlayerCamera>.Instance.Shake = 0;
    }

    public void ClickPauseButton()
    {
        GoNextState("UIPause"); 
  }

    /// <summary>
    /// Binds the player as Init does, so the scope sight is assigned even before the first Enter.
    /// </summary>
    void Start()
    {
        player = SingletonDontDestoryUnity<GameManger>.Instance.Player;
        player.SightObject = ScopeSight;
    }
    /// <summary>
    /// Projects p onto segment p0-p1 and clamps to its ends. For p0 = (0,0,0), p1 = (10,0,0) and p
    /// = (4,3,0): c1 = 40, c2 = 100, d = 0.4, giving (4,0,0); with p = (-2,1,0) d is negative and
    /// p0 is returned. p0 and p1 must differ, since c2 is the divisor; the callers pass a 1000-unit
    /// segment.
    /// </summary>
    private Vector3 GetNearPoint(Vector3 p0, Vector3 p1, Vector3 p)
    {
        Vector3 nearP = Vector3.zero;
        Vector3 v = p1 - p0;
        float c1 = Vector3.Dot(p - p0, v);
        float c2 = Vector3.Dot(v, v);
        float d = c1 / c2;
        if (d <= 0.0f)
            nearP = p0;
        else if (d >= 1.0f)
            nearP = p1;
        else
            nearP = p0 + d * v;
        return nearP;
    }

    //在相机看向方向获取最近的点
    private Animal GetNearAnimal()
    {
        // Outside the scope this only updates the reticle through InSightChange and returns null,
        // which clears the name label. Inside the scope it picks, among animals whose center lies
        // within their own Radius of the center-screen ray segment, the one closest to that ray.
        if (!player.SightState)
        {
            InSightChange();
            return null;
        }
        else
        {
            Camera mainCamera = SingletonUnity<PlayerCamera>.Instance.camera;
            // Ray through the exact center of the screen, where the reticle sits; the segment used
            // for the tests runs 1000 units along it.
            Ray ray = mainCamera.ScreenPointToRay(new Vector3(mainCamera.pixelWidth / 2f, mainCamera.pixelHeight / 2f, 0));
            Vector3 origin = ray.origin;
            Vector3 direction = ray.origin + ray.direction * 1000.0f;
            List<Animal> animalList = ListedUnity<Animal>.ALL;
            float minNearSqr = float.MaxValue;
            Animal minAnimal = null;
            float minSightSqr = float.MaxValue;
            for (int i = 0; i < animalList.Count; i++)
            {
                Animal animal = animalList[i];
                Vector3 nearPoint = GetNearPoint(origin, direction, animal.CenterPosition);
                float nearSqr = (nearPoint - animal.CenterPosition).sqrMagnitude;
                // Both tests use squared lengths. For example, an animal of Radius 2 whose center
                // is 1.5 units off the ray gives 2.25 < 4 and qualifies, and a closer qualifying
                // animal replaces it.
                if (nearSqr < minNearSqr && nearSqr < (animal.Radius) * (animal.Radius))
                {
                    minNearSqr = nearSqr;
                    minAnimal = animalList[i];
                    minSightSqr = (origin - nearPoint).sqrMagnitude;
                }
            }
            return minAnimal;
        }
    }

    /// <summary>
    /// Runs only while the player is idle. During the camera's last show it hides the reticle
    /// (alpha 0); otherwise it tells the reticle whether any animal lies inside a cone around the
    /// center ray.
    /// </summary>
    private void InSightChange()
    {
        if (player.IdleState)
        {
            PlayerCamera playerCamera = SingletonUnity<PlayerCamera>.Instance;
            if (playerCamera.IsDoingLastShow())
            {
                player.Weapon.CurrentSightReticle.Alpha = 0;
                return;
            }

            Camera mainCamera = playerCamera.camera;
            Ray ray = mainCamera.ScreenPointToRay(new Vector3(mainCamera.pixelWidth / 2f, mainCamera.pixelHeight / 2f, 0));
            Vector3 origin = ray.origin;
            Vector3 direction = ray.origin + ray.direction * 1000.0f;
            List<Animal> animalList = ListedUnity<Animal>.ALL;
            float minNearSqr = float.MaxValue;
            Animal minAnimal = null;
            float minSightSqr = float.MaxValue;
            for (int i = 0; i < animalList.Count; i++)
            {
                Animal animal = animalList[i];
                Vector3 nearPoint = GetNearPoint(origin, direction, animal.CenterPosition);
                float nearSqr = (nearPoint - animal.CenterPosition).sqrMagnitude;
                // The allowed offset grows with distance: at 50 units with a tangent of 0.1 it is
                // 5 units, so nearSqr must be below 25.
                float currentMinDistance = (mainCamera.transform.position - animal.CenterPosition).magnitude * Mathf.Tan(player.Weapon.CurrentSightReticle.Angeldeg);
                // minNearSqr is never lowered, so this reduces to the cone test. The first animal
                // in list order that passes ends the loop, since only whether one was found
                // reaches TargetInSight.
                if (nearSqr < minNearSqr && nearSqr < currentMinDistance * currentMinDistance)
                {
                    minAnimal = animalList[i];
                    break;
                }
            }
            player.Weapon.CurrentSightReticle.TargetInSight(minAnimal != null);
        }
    }

    /// <summary>
    /// Called every frame from Update; the label is touched only when the target changes, and a
    /// missing label is tolerated.
    /// </summary>
    private void ShowAnimaName()
    {
        Animal near = GetNearAnimal();
        if (near != preAnimal)
        {
            preAnimal = near;
            if (ShowAnimaNameLabel != null)
            {
                if (near != null)
                {
                    ShowAnimaNameLabel.text = near.CurrentAnimalData.GetDisplayName(1);
                }
                else
                {
                    ShowAnimaNameLabel.text = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// The branches are tested in order and only the first match applies. Unfinished base guide,
    /// the auto-shot level, the first rifle level, the drink level, the first thermal level, and
    /// finally any level before the drink guide is done each hide a different set of widgets.
    /// Several branches store their guide flag at once, so the next play of that level takes the
    /// other path.
    /// </summary>
    private void SetGameHelper()
    {

        LevelData data = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
        // Base tutorial not finished: every action widget is hidden, leaving only the move buttons
        // and the drag view for the FingerMove step.
        if (!PlayerDataManager.GetBaseGuideState())
        {
            thremaluse = false;

            UIInfraredGameObject.SetActiveRecursively(false);
            UIBatteryGameObject.SetActiveRecursively(false);
            SightButtonGameObject.SetActiveRecursively(false);
            ShotButtonGameObject.SetActiveRecursively(false);
            UIPauseGameObject.SetActiveRecursively(false);
            UIDrinkGameObject.SetActiveRecursively(false);
            UILoadGameObject.SetActiveRecursively(false);
            BulletInfoGameObject.SetActiveRecursively(false);
            AutoShotingGameObject.SetActiveRecursively(false);
        }
        else if (data.LevelName == PlayerDataManager.AutoShotName)
        {
            if (!PlayerDataManager.GetAutoShotGuideState())
            {
                thremaluse = false;
                // The guide starts and its flag is saved together, so this first-time layout
                // appears once.
                MainGuideManager.Instance.StartGuide<MainGuideManager.AutoShotingGuide>(2);
                PlayerDataManager.SetAutoShotGuideState(true);
                UIInfraredGameObject.SetActiveRecursively(false);
                UIBatteryGameObject.SetActiveRecursively(false);

                UIDrinkGameObject.SetActiveRecursively(false);
                AutoShotingGameObject.SetActiveRecursively(false);

            }
            else
            {
                thremaluse = false;
                UIInfraredGameObject.SetActiveRecursively(false);
                UIBatteryGameObject.SetActiveRecursively(false);
                UIDrinkGameObject.SetActiveRecursively(false);
            }
        }

        else if (!PlayerDataManager.GetRifleGuideState() && data.LevelName == PlayerDataManager.RifleHelpName)
        {

            thremaluse = false;
            UIInfraredGameObject.SetActiveRecursively(false);
            UIBatteryGameObject.SetActiveRecursively(false);
            ShotButtonGameObject.SetActiveRecursively(false);
            UIPauseGameObject.SetActiveRecursively(false);
            UIDrinkGameObject.SetActiveRecursively(false);
            UILoadGameObject.SetActiveRecursively(false);
            BulletInfoGameObject.SetActiveRecursively(false);
            AutoShotingGameObject.SetActiveRecursively(false);
            MainGuideManager.Instance.StartGuide<MainGuideManager.RifleSight>();

        }
        else if (data.LevelName == PlayerDataManager.DrinkName)
        {
            if (!PlayerDataManager.GetDrinkGuideState())
            {

                // First drink level: the drink widget starts hidden and is brought back later by
                // StunGrenadeTips when vigilance rises (see UpdateGameProgress).
                isStunGrenadeTips = true;
                UIDrinkGameObject.SetActiveRecursively(false);
                UIInfraredGameObject.SetActiveRecursively(false);
                UIBatteryGameObject.SetActiveRecursively(false);
                thremaluse = false;
                PlayerDataManager.SetDrinkGuideState(true);
            }
            else
            {
                UIInfraredGameObject.SetActiveRecursively(false);
                UIBatteryGameObject.SetActiveRecursively(false);
                thremaluse = false;
            }

        }
        else if (!PlayerDataManager.GetThermalGuideState() && data.LevelName == PlayerDataManager.ThremalHelpName)
        {
            thremaluse = false;
            // Marks the sight as draining so InfraredUpdate tracks its charge during the thermal
            // tutorial.
            player.Weapon.Sight.IsDraing = true;
            SightButtonGameObject.SetActiveRecursively(false);
            UIBatteryGameObject.SetActiveRecursively(false);
            ShotButtonGameObject.SetActiveRecursively(false);
            UIPauseGameObject.SetActiveRecursively(false);
            UIDrinkGameObject.SetActiveRecursively(false);
            UILoadGameObject.SetActiveRecursively(false);
            BulletInfoGameObject.SetActiveRecursively(false);
            AutoShotingGameObject.SetActiveRecursively(false);
            MainGuideManager.Instance.StartGuide<MainGuideManager.UseThermalVision>();
        }
        else if (!PlayerDataManager.GetDrinkGuideState())
        {
            UIDrinkGameObject.SetActiveRecursively(false);
        }

        // Checked after the chain, so on levels whose target is a hare the drink button is
        // disabled whatever branch ran.
        if (SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData.target == AnimalType.Hare)
        {
            UIDrinkButton.isEnabled = false;
        }


    }

    /// <summary>
    /// Runs from Invoke; if the screen was left before the 2.5 s delay ended, the inactive check
    /// skips it.
    /// </summary>
    void StunGrenadeTips()
    {
        if (gameObject.active)
        {
            UIDrinkGameObject.SetActiveRecursively(true);
            MainGuideManager.Instance.StartGuide<MainGuideManager.AnestheticTips>();
        }
    }
    /// <summary>
    /// On Android only touches that NGUI does not claim can drag the camera: the first one to begin
    /// is tracked by fingerId, and a second free touch is ignored until it ends. Elsewhere the left
    /// mouse button drags while the pointer is above the bottom fifth of the screen.
    /// </summary>
    private void SetTouchEvent()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                bool isRestore = false;
                Touch[] touches = Input.touches;
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (UICamera.UseTouch(touches[i].fingerId) == false)
                    {
                        if (fingerId == -1 && touches[i].phase == TouchPhase.Began)
                        {
                            isRestore = true;
                            fingerId = touches[i].fingerId;
                            preTouch = touches[i].position;
                        }
                        else if (fingerId == touches[i].fingerId)
                        {
                            isRestore = true;
                            delta = touches[i].position - preTouch;
                            preTouch = touches[i].position;

                            // The jump limit scales with frame time: at 60 fps (deltaTime about
                            // 0.0167) it is about 150 px, and a larger jump is zeroed. The limit
                            // is skipped when timeScale is 0.5 or less.
                            if (Time.timeScale > 0.5f && delta.magnitude > 150f * 60f * Time.deltaTime) // 设定最大偏移，防止触控
                            {
                                delta = Vector2.zero;
                            }

                            SingletonUnity<PlayerCamera>.Instance.OnTouchInput(delta);
                            // A drag of more than 10 px (squared length over 100) completes the
                            // FingerMove step while the base guide is unfinished.
                            if (!PlayerDataManager.GetBaseGuideState() && MainGuideManager.Instance.GuideState<MainGuideManager.FingerMove>() && delta.sqrMagnitude > 100)
                            {
                                MainGuideManager.Instance.EndGuide<MainGuideManager.FingerMove>();
                            }
                            if (touches[i].phase == TouchPhase.Ended || touches[i].phase == TouchPhase.Canceled)
                            {
                                fingerId = -1;
                                preTouch = Vector2.zero;
                            }
                        }
                    }
                }
                // The tracked finger did not show up among the free touches this frame, so
                // tracking resets and the next new touch can take over.
                if (!isRestore)
                {
                    fingerId = -1;
                    preTouch = Vector2.zero;
                }
            }
            else
            {
                fingerId = -1;
                preTouch = Vector2.zero;
            }
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                if (Input.mousePosition.y > Screen.height * 0.2f)
                {

                    // The first held frame only records a position, so pressing the button never
                    // jumps the camera.
                    if (preTouch == Vector2.zero)
                    {
                        preTouch = Input.mousePosition;
                    }
                    else
                    {
                        delta = (Vector2)Input.mousePosition - preTouch;
                        preTouch = Input.mousePosition;

                        SingletonUnity<PlayerCamera>.Instance.OnTouchInput(delta);
                        if (!PlayerDataManager.GetBaseGuideState() && MainGuideManager.Instance.GuideState<MainGuideManager.FingerMove>() && delta.sqrMagnitude > 100)
                        {
                            MainGuideManager.Instance.EndGuide<MainGuideManager.FingerMove>();
                        }
                    }
                }
            }


            if (Input.GetMouseButtonUp(0))
            {

                preTouch = Vector2.zero;
            }

            if (Input.GetKeyDown(KeyCode.A))
            {
                ClickShotButton();
            }

        }
    }

    /// <summary>
    /// The slider fill is 1 - Charge, so a charge of 0.35 shows 0.65. While the sight is draining
    /// and charge is 0.35 or less before the battery guide is done, this drops the scope and starts
    /// the battery guide on every such frame.
    /// </summary>
    void InfraredUpdate()
    {
        Sight infrared = player.Weapon.Sight;
        if (infrared != null)
        {
            if (infrared.UseBattery || infrared.IsDraing)
            {
                InfraredSlider.fillAmount = 1 - infrared.Charge;
                if (infrared.Charge <= 0.35f && !PlayerDataManager.GetBatteryGuideState())
                {

                    if (player.Weapon.IsScopeEnable)
                    {
                        player.SightToIdle(-1);
                    }
                    MainGuideManager.Instance.StartGuide<MainGuideManager.BatteryUseTips>();
                }
                SetBatteryState(infrared.Charge > 0);
            }
            else
            {
                InfraredSlider.fillAmount = 1 - infrared.Charge;
                if (infrared.isCanUse)
                {
                    SetBatteryState(infrared.Charge > 0);
                }
            }
        }
    }

    /// <summary>
    /// Escape opens the pause screen unless a guide is running, and returns so none of the
    /// per-frame work below runs that frame.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !MainGuideManager.Instance.isGuideIng)
        {
            GoNextState("UIPause");
            return;
        }
        


        #region 一区相关逻辑

        // MoveSpeed is reset to 0 first so that with both or neither flag set the player stops.
        // Right alone gives +1 with WalkOne, and left alone gives -1 with WalkTwo.
        if (SingletonUnity<PlayerCamera>.Exists)
        {
            player.MoveSpeed = 0;

            if (leftFlag == 1 && rightFlag == 1)
            {
                player.MoveSpeed = 0;
            }
            else if (leftFlag == 0 && rightFlag == 1)
            {
                player.MoveSpeed = 1;
                player.SetTouchEvent(Player.TouchEvent.WalkOne);
            }
            else if (leftFlag == 1 && rightFlag == 0)
            {
                player.MoveSpeed = -1;
                player.SetTouchEvent(Player.TouchEvent.WalkTwo);
            }
        }
        #endregion
        UpdateAutoInfo();
        UpdateDrinkInfo();
        UpdateBatteryInfo();
        ShowBulletInfo();
        ShowObjectInfo();
        UpdateShotButton();
        SetTouchEvent();
        UpdateGameProgress();
        ShowAnimaName();
        // While scoped or in motion mode the move buttons are hidden and both flags cleared. The
        // infrared and battery widgets are hidden while the scope is up and shown again when it
        // drops, but only if thremaluse allows.
        if (player.Weapon.IsScopeEnable || player.IsMotionMode)
        {
            if (LeftGoGameObject.active)
            {
                LeftGoGameObject.active = false;
            }
            if (RightGoGameObject.active)
            {
                RightGoGameObject.active = false;
            }
            rightFlag = 0;
            leftFlag = 0;
            if (player.Weapon.IsScopeEnable && thremaluse)
            {
                if (UIBatteryGameObject.active)
                {
                    NGUITools.SetActive(UIBatteryGameObject, false);
                    NGUITools.SetActive(UIInfraredGameObject, false);
                }
            }
            else if (!player.Weapon.IsScopeEnable && thremaluse && !UIBatteryGameObject.active)
            {
                NGUITools.SetActive(UIBatteryGameObject, true);
                NGUITools.SetActive(UIInfraredGameObject, true);
                ShowBatteryInfo(!useBattery);
            }
        }
        else
        {
            if (!player.Weapon.IsScopeEnable && thremaluse && !UIBatteryGameObject.active)
            {
                NGUITools.SetActive(UIBatteryGameObject, true);
                NGUITools.SetActive(UIInfraredGameObject, true);
                ShowBatteryInfo(!useBattery);
            }
            // Each move button is shown only while that direction is possible; when it is not, its
            // flag is also cleared so Update stops moving that way.
            if (player.CanMoveLeft)
            {
                if (!LeftGoGameObject.active)
                {
                    LeftGoGameObject.active = true;
                }
            }
            else
            {
                if (LeftGoGameObject.active)
                {
                    LeftGoGameObject.active = false;
                }
                leftFlag = 0;
            }
            if (player.CanMoveRight)
            {
                if (!RightGoGameObject.active)
                {
                    RightGoGameObject.active = true;
                }
            }
            else
            {
                if (RightGoGameObject.active)
                {
                    RightGoGameObject.active = false;
                }
                rightFlag = 0;
            }

        }
        // In any busy weapon state, during a sight turn, or when the camera may not move, the
        // action buttons are disabled and the reticle hidden. LOCKING counts as busy only outside
        // motion mode.
        if (player.Weapon.CurrentFSMState == StateMachineManager.SHOOTING || player.Weapon.CurrentFSMState == StateMachineManager.WAITING_SHOOT
            || player.Weapon.CurrentFSMState == StateMachineManager.LOADING || player.Weapon.CurrentFSMState == StateMachineManager.LOAD_AMMO
             || player.Weapon.CurrentFSMState == StateMachineManager.EXAMINE_AMMO || player.Weapon.CurrentFSMState == StateMachineManager.CHECK_BULLET
             || (player.Weapon.CurrentFSMState == StateMachineManager.LOCKING && !player.IsMotionMode) || player.PlayerSightTurn || !SingletonUnity<PlayerCamera>.Instance.AllowMove)
        {
            if (player.Weapon.CurrentFSMState == StateMachineManager.SHOOTING)
            {
                // During SHOOTING the shot button is disabled only for External magazines; other
                // magazine types keep their current state.
                if (player.Weapon.CurrentMagazineType == WeaponData.MagazineType.External)
                {
                    //设定开关图片
                    if (ShotButton.isEnabled)
                    {
                        ShotButton.isEnabled = false;
                    }
                }
            }
            else
            {
                if (ShotButton.isEnabled)
                {
                    ShotButton.isEnabled = false;
                }
            }

            if (AutoButton.isEnabled)
            {
                AutoButton.isEnabled = false;
            }
            if (SightButton.isEnabled)
            {
                SightButton.isEnabled = false;
            }
            if (UIReloadButton.isEnabled)
            {
                UIReloadButton.isEnabled = false;
            }

            player.Weapon.CurrentSightReticle.SetVisual(false);
        }
        else
        {
            // Otherwise every action button is re-enabled and the reticle shown. The isEnabled
            // checks avoid re-assigning values that are already set.
            if (!ShotButton.isEnabled)
            {
                ShotButton.isEnabled = true;
            }
            if (!AutoButton.isEnabled)
            {
                AutoButton.isEnabled = true;
            }
            if (!SightButton.isEnabled)
            {
                SightButton.isEnabled = true;
            }
            if (!UIReloadButton.isEnabled)
            {
                UIReloadButton.isEnabled = true;
            }
            player.Weapon.CurrentSightReticle.SetVisual(true);
        }
        // Runs last so the infrared overlay and slider reflect the charge after this frame's scope
        // changes.
        InfraredUpdate();
    }
}
