/*
 * The level result screen. Enter blurs the show camera and records the rifle and thermal guide
 * flags on success. It then starts InitRewardItem, which creates one row per reward and reveals
 * them one by one while Update counts two labels up toward running totals. Afterwards the
 * coroutine brings in the bottom bar, the medal display and the guides. InitState runs right after
 * and may queue a level-up, rate-us or failure dialog delayed by waitTime. Next and Retry clicks
 * arrive through OnDoAction. Resume only restores visibility and animations; it does not rebuild
 * rows.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Dorvotra.UI;

public class GameOverObject : UIObject {
	public UILabel UITotalScoreLabel;
	public UILabel UIMissionScoreLabel;
	public UILabel UIDoubleScoreLabel;
	public UILabel UIUnlockStarLabel;

	/// <summary>
	/// Running totals of the revealed rows: plain rewards for the mission label and
	/// doubled-if-active rewards for the total label. Update moves currentValue and currentValue2
	/// toward them by speed1 and speed2 each frame.
	/// </summary>
	private int targetValue1 = 0;
	private int targetValue2 = 0;
	private int speed1= 5;
	private int speed2= 5;
	private int currentValue = 0;
	private int currentValue2 = 0;

	private List<GameOverItem> ItemList = new List<GameOverItem>();
	private float sliderTime = 0.5f;
	private float flyLineTime = 0.1f;

	/// <summary>
	/// Starts at 1 second and is replaced in InitRewardItem before its first yield. It delays the
	/// dialogs that InitState opens.
	/// </summary>
	private float waitTime = 1.0f;

	/// <summary>
	/// Indexed by row type; InitItem receives the same index as its type.
	/// </summary>
	private string[] name = new string[6] {"Mission Complete","Mission Fail","Brain Reward","Heart Reward","Lung Reward","Quality Reward"};



	public UISprite UIUnlockStarIcon;
	public GameObject UIUnlockStartObject;

	private LevelManager levelManager;

	public GameObject NextButtonParent;
	public GameObject RetryButtonParent;
		
	public GameObject UIItemRoot;
	public GameObject ScrolViewObject;
	public UIScrollView uiscroView;
	public TweenPosition FlashLinePostion;
	public TweenAlpha FlashLineAlpha;

	public TweenScale tweenScale;

	public UIButton UIRetryButton;

	public GameObject BottomContainer;
	public GameObject CenterContainer;

	/// <summary>
	/// 0 is the first entry (center only), 1 is resume (bottom, center and fade in), 2 is exit and
	/// 3 is suspend (no fade). Other values play nothing.
	/// </summary>
	private void PlayAnim(int type)
	{
		switch(type)
		{
		case 0:
			CenterContainer.animation.Play("UICenterIn2");
			SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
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
			break;
		}
	}

	public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(this.gameObject,true);
		SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
		SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
		SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
		
		SetTopMenu(objects);
		
		SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
		
		levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;

		if(levelManager.CurrentLeveState == LevelManager.LevelState.LEVEL_SUCCESS)
		{
			GuiedJudge(levelManager.CurrentLevelData);
			
			// On success the retry option is hidden.
			RetryButtonParent.SetActiveRecursively(false);
		}
		
		// StartCoroutine runs InitRewardItem immediately up to its first yield. That sets waitTime
		// and builds the rows before InitState below reads waitTime.
		StartCoroutine(InitRewardItem());
		
		
		InitState();
		
		PlayAnim(0);
	}

	/// <summary>
	/// Each guide flag is set only the first time its matching help level ends in success.
	/// </summary>
	public void GuiedJudge(LevelData levelData)
	{
		if(!PlayerDataManager.GetRifleGuideState() && levelData.LevelName == PlayerDataManager.RifleHelpName)
		{
			PlayerDataManager.SetRifleGuideState(true);
		}

		if(!PlayerDataManager.GetThermalGuideState() && levelData.LevelName == PlayerDataManager.ThremalHelpName)
		{
			PlayerDataManager.SetThermalGuideState(true);
		}
	}
	
	public override void Resume(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(this.gameObject,true);
		
		SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
		SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
		SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
		
		SetTopMenu(objects);

		SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
		
		levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
		
		// This does not recreate rows or call InitState again. ResumeState only hides the retry
		// and medal objects where needed.
		ResumeState();
		
		PlayAnim(1);
	}
		
	/// <summary>
	/// This only starts the out-animation. GameOverState waits animTime before calling Exit, and
	/// PreSuspend/Suspend pair the same way.
	/// </summary>
	public override void PreExit(Dorvotra.UI.UIState state, params object[] objects)
	{
		PlayAnim(2);
	}
	
	public override void PreSuspend(Dorvotra.UI.UIState state, params object[] objects)
	{
		PlayAnim(3);
	}

	public override void Suspend(Dorvotra.UI.UIState state, params object[] objects){
		NGUITools.SetActive(this.gameObject,false);
		
		SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
	}

	public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(this.gameObject,false);
		
		SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);

	}
	
	public override void OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent, string eventValue){
		if(uiEvent == null)
			return;
		
		string name = uiEvent.gameObject.name;
	
		switch(name){
		case "game_over_next_button_bk":
			{
				ClickContinueButton();
				break;
			}
		case "game_over_retry_button_bk":
			{
				ClickRetryButton();
				break;
			}
		}
	}

	/// <summary>
	/// Top menu events are off for the whole sequence and are turned back on only at its end.
	/// </summary>
	private IEnumerator InitRewardItem()
	{
		int count = 0;
		Vector3 pos = Vector3.zero;
		
		GameObject res = Resources.Load("UI/GameOverItem") as GameObject;

		SingletonUnity<UITopMenuObject>.Instance.SetEnableEvent(false);
		
		// GetReward runs before any Get*Reward getter below is read.
		levelManager.GetReward();

		// There is room for five rows: the mission row, which is always added, plus up to four
		// optional rows. count is both the index of the next slot and the number of rows.
		int[] reward1s = new int[5];
		int[] reward2s = new int[5];

		UIUnlockStartObject.SetActiveRecursively(false);
			
		GameObject  item = Instantiate(res) as GameObject;
		item.transform.parent = UIItemRoot.transform;
		item.transform.localPosition = pos;
		// Rows stack downward 60 units apart: the first at y 0, the next at -60, and so on.
		pos.y -= 60;
		item.transform.localEulerAngles = Vector3.zero; 
		GameOverItem items = item.GetComponent<GameOverItem>();
		ItemList.Add(items);
		if(levelManager.CurrentLeveState == LevelManager.LevelState.LEVEL_SUCCESS)
		{
			items.InitItem(name[0],
		               levelManager.GetLevelReward(),
		               1,0);
		}
		else
		{
			items.InitItem(name[1],
		               levelManager.GetLevelReward(),
		               1,1);
		}
		reward1s[count] = levelManager.GetLevelReward();
		// With double cash on, the total side gets twice the row's value. For example, 150 becomes
		// 300.
		reward2s[count] = reward1s[count] * (PlayerDataManager.GetDoubelCashState() ? 2 : 1);
		count ++;
				

		if(levelManager.GetBrainReward() > 0)
		{
			GameObject  item2 = Instantiate(res) as GameObject;
			item2.transform.parent = UIItemRoot.transform;
			item2.transform.localPosition = pos;
			pos.y -= 60;
			item2.transform.localEulerAngles = Vector3.zero; 		
			GameOverItem items2 = item2.GetComponent<GameOverItem>();
			ItemList.Add(items2);
			items2.InitItem(name[2],
		               levelManager.GetBrainReward()
		               ,1,2);
			reward1s[count] = levelManager.GetBrainReward();
			reward2s[count] = reward1s[count] * (PlayerDataManager.GetDoubelCashState() ? 2 : 1);
			count ++;
		}
			
		if(levelManager.GetHeartReward() > 0)
		{
			GameObject  item3 = Instantiate(res) as GameObject;
			item3.transform.parent = UIItemRoot.transform;
			item3.transform.localPosition = pos;
			pos.y -= 60;
			item3.transform.localEulerAngles = Vector3.zero; 					GameOverItem items3 = item3.GetComponent<GameOverItem>();
			ItemList.Add(items3);			
			items3.InitItem(name[3],
		               levelManager.GetHeartReward()
		               ,1,3);
			reward1s[count] = levelManager.GetHeartReward();
			reward2s[count] = reward1s[count] * (PlayerDataManager.GetDoubelCashState() ? 2 : 1);
			count ++;
		}
			
		if(levelManager.GetLungReward() > 0)
		{
			GameObject  item4 = Instantiate(res) as GameObject;
			item4.transform.parent = UIItemRoot.transform;
			item4.transform.localPosition = pos;
			pos.y -= 60;
			item4.transform.localEulerAngles = Vector3.zero; 					GameOverItem items4 = item4.GetComponent<GameOverItem>();	
			ItemList.Add(items4);
			items4.InitItem(name[4],
		               levelManager.GetLungReward()
		               ,1,4);
			reward1s[count] = levelManager.GetLungReward();
			reward2s[count] = reward1s[count] * (PlayerDataManager.GetDoubelCashState() ? 2 : 1);
			count ++;
		}

		if(levelManager.GetQualityReward() > 0)
		{
			GameObject  item5 = Instantiate(res) as GameObject;
			item5.transform.parent = UIItemRoot.transform;
			item5.transform.localPosition = pos;
			pos.y -= 60;
			item5.transform.localEulerAngles = Vector3.zero; 					GameOverItem items5 = item5.GetComponent<GameOverItem>();	
			ItemList.Add(items5);
			items5.InitItem(name[5],
		               levelManager.GetQualityReward()
		               ,1,5);
			reward1s[count] = levelManager.GetQualityReward();
			reward2s[count] = reward1s[count] * (PlayerDataManager.GetDoubelCashState() ? 2 : 1);
			count ++;
		}
				
		// For example, a mission row plus a brain row gives count 2, so waitTime is 2 × 0.51 + 1 =
		// 2.02 s, roughly the reveal time plus a margin.
		waitTime = count * 0.51f + 1;

		yield return new WaitForSeconds(0.4f);

		int index = 0;
		Hashtable ht = new Hashtable();
		Vector3 pos1 = Vector3.zero;
		
		// The mission row is always present, so index 0 is valid on the first pass. Each pass
		// takes about 0.52 s: 0.2 s, then 0.32 s.
		do
		{
			FlashLinePostion.ResetToBeginning();
			FlashLinePostion.PlayForward();
			FlashLineAlpha.ResetToBeginning();
			FlashLineAlpha.PlayForward();
			ItemList[index].SetItemAlpha();

			SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.ResultFly);

			yield return new WaitForSeconds(0.2f);
			// The counter step is half the reward, clamped to the range 1 to 3000. A reward of 150
			// takes steps of 75 and reaches the target in two frames. A reward of 1 gives 0, which
			// is raised to 1. A reward of 10000 is capped at 3000 per frame.
			speed1 = Mathf.Clamp(reward1s[index] / 2 , 1, 3000);
			speed2 = Mathf.Clamp(reward2s[index] / 2, 1, 3000);
			// The targets accumulate, so the labels show the sum of every row revealed so far.
			targetValue1 += reward1s[index];
			targetValue2 += reward2s[index];

			// The scroll view rises 60 per revealed row, matching the row spacing. After the last
			// row it returns to zero over 1 s.
			pos1 += Vector3.up * 60;
			ht.Clear();
            ht.Add("position",pos1);
			ht.Add("islocal",true);
            ht.Add("time",0.3f);
            iTween.MoveTo(ScrolViewObject,ht);
	
			index ++;
	
			yield return new WaitForSeconds(0.32f);
			if(index >= count)
			{
				ht.Clear();
				ht.Add("position",Vector3.zero);
				ht.Add("islocal",true);
				ht.Add("time",1f);
				iTween.MoveTo(ScrolViewObject,ht);
				break;
			}

		}while(true);

		// The 1.05 s wait covers the 1 s scroll back before the bottom bar comes in.
		if(count > 0)
			yield return new WaitForSeconds(1.05f);

		BottomContainer.animation.Play("UIBottomIn");

		uiscroView.enabled = true;
			
		// The medal panel hidden at the start is shown only on success when medalValue is above
		// zero.
		if(levelManager.CurrentLeveState == LevelManager.LevelState.LEVEL_SUCCESS && levelManager.CurrentLevelData.medalValue > 0)
		{
			UIUnlockStartObject.SetActiveRecursively(true);
			UIUnlockStartObject.animation.Play();
			UIUnlockStarLabel.text = levelManager.CurrentLevelData.medalValue.ToString();
		}

		// While the base guide is unfinished, the matching success or fail guide starts. Otherwise
		// the feature view shows, except on the AutoShotName level.
		if(!PlayerDataManager.GetBaseGuideState())
		{
			if(levelManager.CurrentLeveState == LevelManager.LevelState.LEVEL_SUCCESS)
			{
				MainGuideManager.Instance.StartGuide<MainGuideManager.BaseGuideSuccess>(0.3f);
			}
			else
			{
				MainGuideManager.Instance.StartGuide<MainGuideManager.BaseGuideFail>(0.3f);
			}
		}
		else if(levelManager.CurrentLevelData.LevelName != PlayerDataManager.AutoShotName)
		{
			SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
		}
		
		SingletonUnity<UITopMenuObject>.Instance.SetEnableEvent(true);
	}
	
	/// <summary>
	/// Re-applies the visibility rules from Enter and InitState: retry is hidden on success, and
	/// the medal object is hidden unless the level succeeded with a medal.
	/// </summary>
	private void ResumeState()
	{
		if(levelManager.CurrentLeveState == LevelManager.LevelState.LEVEL_SUCCESS)
		{
			RetryButtonParent.SetActiveRecursively(false);
			if(levelManager.CurrentLevelData.medalValue > 0)
			{
			}
			else
			{
				UIUnlockStartObject.SetActiveRecursively(false);
			}
		}
		else
		{
			UIUnlockStartObject.SetActiveRecursively(false);
		}

	}

	// Update is called once per frame
	void Update () {
		// Each counter steps up and is clamped at its target. For example, with target 150 and
		// speed 75, the label reads 75 and then 150. Both stop changing once they reach their
		// targets.
		if(currentValue < targetValue1)
		{
			currentValue += speed1;
			if(currentValue > targetValue1)
				currentValue = targetValue1;
		
			UIMissionScoreLabel.text = currentValue.ToString();
		}

		if(currentValue2 < targetValue2)
		{
			currentValue2 += speed2;
			if(currentValue2 > targetValue2)
				currentValue2 = targetValue2;

			UITotalScoreLabel.text= currentValue2.ToString();
		}
	
	}

	private void InitState()
	{
		if(PlayerDataManager.GetDoubelCashState())
		{
			UIDoubleScoreLabel.text = "x1";
		}
		else
		{
			UIDoubleScoreLabel.text = "x0";
		}

		// gameTime rises once per result. When it reaches 2 and five-star state 0 is false, the
		// full-screen view shows and gameTime goes back to 0. The rate-us check below needs
		// gameTime != 0, so it cannot fire on that same pass.
		PlayerDataManager.gameTime++;

		if(PlayerDataManager.gameTime >= 2 && !PlayerDataManager.GetShowFiveStarState(0))
		{
			SingletonDontDestoryUnity<GameManger>.Instance.ShowGameInFullScreen();
			PlayerDataManager.gameTime = 0;
		}

		if(levelManager.CurrentLeveState == LevelManager.LevelState.LEVEL_SUCCESS)
		{
			if(levelManager.CurrentLevelData.medalValue > 0)
			{
				PlayerDataManager.AddHaveStarCount(
					levelManager.CurrentLevelData.RegionName,levelManager.CurrentLevelData.medalValue);
			}
			else
			{
				UIUnlockStartObject.SetActiveRecursively(false);
			}

			// When AddPlayerValue returns true, the level-up dialog and analytics event follow.
			// Rate-us is considered only when it returns false.
			if(PlayerDataManager.AddPlayerValue(levelManager.CurrentLevelData.playerValue))
			{
				StartCoroutine(StartDialog("LevelUpDialog",waitTime));
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPlayerLevelEvent,
				                                                          PlayerDataManager.GetPlayerLevel().ToString(), levelManager.CurrentLevelData.LevelName);
			}
			else
			{
				int progress = PlayerDataManager.GetRegionLevelProgress(PlayerDataManager.GetCurrentRegionName() + LevelData.MissionMode.LevelMode);	
				// Rate-us needs region progress above zero, a nonzero gameTime and five-star state
				// 0 set. SetShowFiveStarState(0) is then called after the dialog is scheduled.
				if(progress > 0 && PlayerDataManager.gameTime != 0 && PlayerDataManager.GetShowFiveStarState(0))
				{
					SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
					StartCoroutine(StartDialog("RateUsDialog",waitTime));
					PlayerDataManager.SetShowFiveStarState(0);
				}
			}
		}
		else
		{
			UIUnlockStartObject.SetActiveRecursively(false);
			// The failure dialog needs a failure count above 1, a failure type other than NULL,
			// and no guide running. It opens one second later than the other dialogs and receives
			// 1 and the failure type.
			if(PlayerDataManager.GetGameFaiure() > 1 &&levelManager.CurrentFailureType != LevelManager.FailureType.NULL &&!MainGuideManager.Instance.isGuideIng)
			{
				StartCoroutine(StartDialog("YesOrNoDialog", waitTime + 1,1, levelManager.CurrentFailureType));
			}
		}

	}

	/// <summary>
	/// The current state's Enable stays false for the whole delay and becomes true only after the
	/// dialog is opened.
	/// </summary>
	private IEnumerator StartDialog(string name, float time, params object[] objects)
	{
		getCurrentState().Enable = false;
		yield return new WaitForSeconds(time);

		SingletonUnity<UIManager>.Instance.OpenDialog(name,null,null,objects);
		getCurrentState().Enable = true;
	}
	
	public void ClickContinueButton()
	{
		if(!PlayerDataManager.GetBaseGuideState())
		{
			MainGuideManager.Instance.EndGuide<MainGuideManager.BaseGuideSuccess>();
		}
		
		// Before this, the success guide is ended only while the base guide is unfinished.
		SingletonDontDestoryUnity<GameManger>.Instance.SetNext();
	}
		
	public void ClickRetryButton()
	{
		LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        // The call with true decides between retrying and the pass dialog. The call with false is
        // made only on the retry branch.
        if (PlayerDataManager.UsePlayerEnergy(levelManager.CurrentLevelData.energyCost,true))
        {
			if(!PlayerDataManager.GetBaseGuideState())
			{
				MainGuideManager.Instance.EndGuide<MainGuideManager.BaseGuideFail>();
			}
			
			PlayerDataManager.UsePlayerEnergy(levelManager.CurrentLevelData.energyCost,false);
        	SingletonDontDestoryUnity<GameManger>.Instance.SetGameStateNone();
        	SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
        	// A zero mask on the first UI camera stops it from delivering events during the 0.8 s
        	// before RetryGame runs.
        	if (UICamera.list != null)
            	UICamera.list[0].eventReceiverMask = (LayerMask)0;
        	SingletonUnity<UITopMenuObject>.Instance.PlayHuntingPassAnim(levelManager.CurrentLevelData.energyCost);
        	Invoke("RetryGame", 0.8f);
          }
        else
        {
            // The dialog's OK callback, ClickOk, calls ClickRetryButton again, so the energy check
            // runs anew.
            SingletonUnity<UIManager>.Instance.OpenDialog("HuntingPassDialog", new System.Action<object>(ClickOk), null);

			SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryEnergyEvents,
                                                                      GameManger.FlurryEnergyEmptyTips,PlayerDataManager.GetPlayerLevel().ToString());
        }	
	}

	private void ClickOk(object t)
	{
		ClickRetryButton();
	}
	
	/// <summary>
	/// Disables the retry button, unloads resources, stores the level's scene as NextScenceName,
	/// logs "level_retry" and loads the empty scene.
	/// </summary>
	public void RetryGame()
	{
		UIRetryButton.isEnabled = false;
		
		SingletonDontDestoryUnity<GameManger>.Instance.UnloadResources();
		
		LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
		
		string scene = levelManager.CurrentLevelData.ScenceName;
		
		SingletonDontDestoryUnity<GameManger>.Instance.NextScenceName = scene;

		SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryLevelTitle,"level_retry",
                                                                  levelManager.CurrentLevelData.LevelName);
		
		Application.LoadLevel(GameManger.EmptyScenceName);
	}

}
