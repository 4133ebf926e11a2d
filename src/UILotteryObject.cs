/*
 * Runs the prize wheel screen, where a spin is free while PlayerDataManager reports free spins and
 * otherwise costs 10 through UseCoinsTwo. StartTurn takes payment, draws a slice with weighted
 * odds, locks the screen and hands the turntable an angle along with TurnEnd. TurnEnd then shows
 * the prize dialog, grants the prize and lifts the locks. The fields index and type carry the
 * drawn slice and the free-or-paid mode between these calls, and UpdateState resets type from the
 * free-spin count. PreExit and PreSuspend play the out-animations before Exit and Suspend hide the
 * screen.
 */
using UnityEngine;
using Dorvotra.UI;

public class UILotteryObject : UIObject
{
    public TurnTableControl turnTableControl;

    /// <summary>
    /// rewardType, rewardInfo and Prob are parallel arrays indexed by slice, and GetAngel aims
    /// slice i at i*60 plus 5 to 54 degrees. All three arrays need the same six entries to match
    /// the six 60-degree slices.
    /// </summary>
    private REWARDTYPE[] rewardType =
        new REWARDTYPE[] 
        { 
            REWARDTYPE.MOENY, 
            REWARDTYPE.GOLD, 
            REWARDTYPE.ANESTHETIC,
            REWARDTYPE.COOLANT,
            REWARDTYPE.AUTOSHOT,
            REWARDTYPE.RELIVE
        };

    /// <summary>
    /// Amount granted for the slice at the same position; e.g. slice 0 gives 350 through
    /// AddCoinsOne.
    /// </summary>
    private int[] rewardInfo =
        new int[] 
        { 
            350,
           20,
            1,
            2,
            1,
            1
        };

    /// <summary>
    /// Weights out of 100 for getRandomIndex, summing to 100 to match its draw of 0 to 99; slice 1
    /// comes up 5 times in 100, and slices 4 and 5 come up 10 times each.
    /// </summary>
    private int[] Prob = new int[] { 25, 5, 25, 25, 10, 10 };

    public UILabel NextFreeTimesLabel;

    public GameObject FreeTurnObject;
    public GameObject NeedBuyTurnObject;

    /// <summary>
    /// 0 means the next spin is free and 1 means it is paid. UpdateState sets it, and StartTurn
    /// switches it to 1 when the last free spin is used.
    /// </summary>
    private int type = 0;
  
    public UILabel BuyConisLabel;

    public UIButton TurnButton;

    /// <summary>
    /// Slice drawn by the latest StartTurn, which TurnEnd and AddBouns read once the wheel is done.
    /// </summary>
    private int index = 0;

    public UIWidget[] PointLights;

    public ParticleSystem PlayParticlesSystem;

    public GameObject CenterContainer;

    /// <summary>
    /// Enter uses 0, Resume 1, PreExit 2 and PreSuspend 3. Cases 0 and 1 bring in the top menu and
    /// fade, and cases 2 and 3 take them out; any other value does nothing.
    /// </summary>
    private void PlayAnim(int type)
    {
        switch (type)
        {
            case 0:
                CenterContainer.animation.Play("UICenterIn2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            case 1:
                CenterContainer.animation.Play("UICenterIn");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
                break;
            case 2:
                CenterContainer.animation.Play("UICenterOut");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
            case 3:
                CenterContainer.animation.Play("UICenterOut2");
                SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
                SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
                break;
        }
    }

    public override void Enter(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, true);

        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);

        SetTopMenu(objects);

        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);

        Random.seed = (int)Time.time;



        // Refreshes the free-spin data before UpdateState reads the count to choose free or paid.
        PlayerDataManager.GetFreeDataTimes();
        UpdateState();

        PlayParticle(false);

        PlayAnim(0);

        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();


    }

    /// <summary>
    /// Same steps as Enter; only the in-animation differs.
    /// </summary>
    public override void Resume(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, true);

        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);


        SetTopMenu(objects);

        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);

        Random.seed = (int)Time.time;



        PlayerDataManager.GetFreeDataTimes();
        UpdateState();

        PlayParticle(false);

        PlayAnim(1);

        SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
    }

    public override void PreExit(UIState state, params object[] objects)
    {
        PlayAnim(2);
    }

    public override void PreSuspend(UIState state, params object[] objects)
    {
        PlayAnim(3);
    }

    public override void Suspend(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    private void PlayParticle(bool isEnable)
    {
        if (PlayParticlesSystem != null)
        {
            if (isEnable)
            {
                PlayParticlesSystem.Play();
            }
            else
            {
                PlayParticlesSystem.Stop();
            }
        }
    }

    /// <summary>
    /// Every PointLights entry must carry a TweenAlpha. Turning off only sets each tween to play
    /// once, so the blink stops repeating. Turning on re-enables the tween, loops it and restarts
    /// it from the beginning.
    /// </summary>
    private void PlayPointLight(bool isEnable)
    {
        if (!isEnable)
        {
            for (int i = 0; i < PointLights.Length; i++)
            {
                TweenAlpha tweenAlpha = PointLights[i].gameObject.GetComponent<TweenAlpha>();
                tweenAlpha.style = UITweener.Style.Once;
            }
        }
        else
        {
            for (int i = 0; i < PointLights.Length; i++)
            {
                TweenAlpha tweenAlpha = PointLights[i].gameObject.GetComponent<TweenAlpha>();
                tweenAlpha.enabled = true;
                tweenAlpha.style = UITweener.Style.Loop;
                tweenAlpha.ResetToBeginning();
            }
        }
    }

    /// <summary>
    /// With 1 or more free spins, the free panel shows and type is 0. At 0 free spins, the paid
    /// panel shows the price 10, the same amount StartTurn charges, and type is 1.
    /// </summary>
    private void UpdateState()
    {
        if (PlayerDataManager.GetCurrentFreeTimes() > 0)
        {
            type = 0;
            NGUITools.SetActive(FreeTurnObject, true);
            NGUITools.SetActive(NeedBuyTurnObject, false);
        }
        else
        {
            NGUITools.SetActive(FreeTurnObject, false);
            NGUITools.SetActive(NeedBuyTurnObject, true);
            BuyConisLabel.text = (10).ToString();
            type = 1;
        }
    }

    /// <summary>
    /// Opens the prize dialog for the slice in index with ClickOk as its callback and grants the
    /// prize. It then undoes each lock StartTurn set: button, screen input, back button, lights and
    /// particles.
    /// </summary>
    private void TurnEnd()
    {
        SingletonUnity<UIManager>.Instance.OpenDialog("BounsDialog",ClickOk, null,1, rewardType[index], rewardInfo[index]);
        TurnButton.isEnabled = true;
        AddBouns();
        getCurrentState().Enable = true;
        SingletonUnity<UITopMenuObject>.Instance.SetBackEnable(true);
        PlayPointLight(false);
        PlayParticle(false);
    }

    private void ClickOk(object t)
    {
        UpdateState();
    }

    /// <summary>
    /// Routes the slice's amount to the matching PlayerDataManager adder; a type with no case
    /// grants nothing.
    /// </summary>
    private void AddBouns()
    {
        switch (rewardType[index])
        {
            case REWARDTYPE.ANESTHETIC:
                PlayerDataManager.AddDrink(rewardInfo[index]);
                break;
            case REWARDTYPE.MOENY:
                PlayerDataManager.AddCoinsOne(rewardInfo[index]);
                break;
            case REWARDTYPE.GOLD:
                PlayerDataManager.AddConisTwo(rewardInfo[index]);
                break;
            case REWARDTYPE.COOLANT:
                PlayerDataManager.AddBattery(rewardInfo[index]);
                break;
            case REWARDTYPE.RELIVE:
                PlayerDataManager.AddSummoner(rewardInfo[index]);
                break;
            case REWARDTYPE.HUNTINGPASS:
                PlayerDataManager.AddEnergy(rewardInfo[index]);
                break;
            case REWARDTYPE.AUTOSHOT:
                PlayerDataManager.AddAutoShot(rewardInfo[index]);
                break;
        }
    }

    /// <summary>
    /// Example: index 2 with a random 20 aims at 140; with the wheel at 100, that is 40 more, and
    /// adding 1800 (five full turns) gives 1840. The offset of 5 to 54 keeps the stop off the slice
    /// edges.
    /// </summary>
    private float GetAngel(int index)
    {
        float angel = index * 60 + Random.Range(5, 55);
        float finalAngel = angel - turnTableControl.CurrentAngel;
        finalAngel = 30 * 60 + finalAngel;
        return finalAngel;
    }

    /// <summary>
    /// A paid spin charges 10 first, and a negative result cancels the spin and opens UIGoldMenu
    /// with the value negated (-4 passes 4). A free spin uses one up. Once none remain, it saves
    /// the free-spin data and sets type to 1 so the next press is charged.
    /// </summary>
    private void StartTurn()
    {
        if (type == 1)
        {
            int currentConis = PlayerDataManager.UseCoinsTwo(10);
            if (currentConis < 0)
            {
                GoNextState("UIGoldMenu", -currentConis);
                SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "gold", "lottery");
                return;
            }

            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryLotteryEvent, GameManger.FlurryLotteryJoin, "TRUE");
        }
        else
        {
            PlayerDataManager.UseFreeTimes();

            if (PlayerDataManager.GetCurrentFreeTimes() < 1)
            {
                PlayerDataManager.SaveFreeDataTimes();
                type = 1;
            }

            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryLotteryEvent, GameManger.FlurryLotteryJoin, "FALSE");
        }

        index = getRandomIndex();



        TurnButton.isEnabled = false;
        getCurrentState().Enable = false;
        SingletonUnity<UITopMenuObject>.Instance.SetBackEnable(false);
        turnTableControl.StartTurn(GetAngel(index), 8f, TurnEnd);
        PlayPointLight(true);
        PlayParticle(true);
    }

    /// <summary>
    /// Walks the weights, subtracting each one that is passed. Example: for a draw of 37, 37 is not
    /// below 25, leaving 12; 12 is not below 5, leaving 7; 7 is below 25, so slice 2 wins.
    /// </summary>
    private int getRandomIndex()
    {
        int seed = Random.Range(0, 100);
        int index = 0;

        for (index = 0; index < Prob.Length; index++)
        {
            if (seed < Prob[index])
            {
                break;
            }

            seed -= Prob[index];
        }

        // Returns the last slice for a draw beyond the total weight. With these weights summing to
        // 100, the loop always breaks first.
        if (index == Prob.Length)
        {
            index--;
        }

        return index;
    }

    /// <summary>
    /// Only a press on the object named lottery_button_bk is handled; null events and other objects
    /// are ignored.
    /// </summary>
    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }

        string objectName = uiEvent.gameObject.name;
        switch (objectName)
        {
            case "lottery_button_bk":
                StartTurn();
                break;
        }
    }
}
