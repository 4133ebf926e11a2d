/*
 * Pause panel shown during a level. Enter sets Time.timeScale to GameManger.gamePauseScale, shows
 * the level's mission progress and energy cost, and registers the button handler. The three
 * buttons leave the level, retry it or resume play, and each path sets timeScale back to 1. A
 * retry needs enough player energy; otherwise HuntingPassDialog opens, and confirming it tries the
 * retry again.
 */
using System;
using Dorvotra.UI;
using UnityEngine;

public class UIPauseObject : UIObject
{
	#region public fields
	public UILabel	ShowMissionInfoLabel; //任务label
	public UILabel	ShowMissionHaveDoneLabel;//任务完成label

	private int count;

    public GameObject UIEnergyCostObject;
    public UILabel EnergyLabel;
	#endregion



	#region UIObject implementation
    public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);

        ShowInfo();


        // Set back to 1 in GameInPauseExit, RetryGame and ClickContineButton.
        Time.timeScale = GameManger.gamePauseScale;

        // Frame number at which the pause opened.
        count = Time.frameCount;

        InitEnergy();
        
        SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0); //SDK展示

        // The black fade is skipped when the previous state is a GameInState; every other previous
        // state, including null, gets it.
        if (state is GameInState)
        { }
        else
        { 
            // 暗屏动画
            SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
        }


        
    }

    /// <summary>
    /// A cost of 5 shows as "-5"; a cost of zero or less hides the cost display instead.
    /// </summary>
    private void InitEnergy() { 
        LevelManager lvManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        if (lvManager.CurrentLevelData.energyCost>0)
        {
            EnergyLabel.text = "-"+ lvManager.CurrentLevelData.energyCost.ToString();
            
        }
        else
        {
            NGUITools.SetActive(UIEnergyCostObject,false);
        }
    }

    public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
    {
        NGUITools.SetActive(this.gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    public override void OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }


        // Matched by the tapped object's name; other names are ignored.
        switch (uiEvent.gameObject.name)
        {
            case "ExitButton_bk":
                GameInPauseExit();
                break;
            case "ResumeButton_bk":
                ClickContineButton();
                break;
            case "RetryButton_bk":
                //重新开始
				ClicRetry();
                break;
        }
    }
	#endregion



	private void Update()
    {
        // Escape always acts as the resume button on this panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickContineButton();
			return;
        }
        
    }
	//退出
	public void GameInPauseExit()
	{

        // gameAllTimes is counted on exit and on a paid retry, but not on resume.
        PlayerDataManager.gameAllTimes++;
		Time.timeScale = 1.0f;
		
		SingletonDontDestoryUnity<GameManger>.Instance.ExitGamein();
        LevelManager lvManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
		SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryLevelTitle,
		                                                          "level_pause_exit", 
		                                                           lvManager.CurrentLevelData.LevelName
		                                                          );
               
	}
	//重新开始
	public void ClicRetry()
	{
        LevelManager lvManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;

        
        // The cost is applied only after the first call, made with true, succeeds.
        if (PlayerDataManager.UsePlayerEnergy(lvManager.CurrentLevelData.energyCost, true)) { //验证 能否满足体力要求
            PlayerDataManager.gameAllTimes++;
            PlayerDataManager.UsePlayerEnergy(lvManager.CurrentLevelData.energyCost, false);//消费体力

            SingletonDontDestoryUnity<GameManger>.Instance.SetGameStateNone();
            SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
            RetryGame();
        }
        else {
            // 购买材料的界面

            SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();

            // ClickOk is the Yes action and calls ClicRetry again, so the energy check runs once
            // more on confirm.
            SingletonUnity<UIManager>.Instance.OpenDialog("HuntingPassDialog", new Action<object>(ClickOk), null);

            // Logs the empty-energy event together with the player's level.
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryEnergyEvents,GameManger.FlurryEnergyEmptyTips,PlayerDataManager.GetPlayerLevel().ToString());



        }

	}


    private void ClickOk(object type)
    {
        ClicRetry();
    }


	public void RetryGame() {

        Time.timeScale = 1.0f;

		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
        // 释放贴图资源内存, 因为这个场景再次加载需要，否则直接拿缓存的内存
		SingletonDontDestoryUnity<GameManger>.Instance.UnloadResources();

        LevelManager lvManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
        // The retry loads the scene named by GameManger.EmptyScenceName; the level's own scene is
        // stored in NextScenceName before that.
        string retryScenceName = lvManager.CurrentLevelData.ScenceName;
        SingletonDontDestoryUnity<GameManger>.Instance.NextScenceName = retryScenceName;
        SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryLevelTitle,
                                                          "level_pause_retry", 
                                                           lvManager.CurrentLevelData.LevelName
                                                          );
        PlayerDataManager.SetDoubleCashState(false); //销毁复制加cash标记

        Application.LoadLevel(GameManger.EmptyScenceName);

	}

	//回到游戏
	public void ClickContineButton()
	{

		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
		// timeScale is restored before BackState, so the state resumed by going back runs at
		// normal speed.
		Time.timeScale = 1.0f;
        BackState();
	}


	//显示信息
	private void ShowInfo() {
         LevelManager lvManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;

        ShowMissionInfoLabel.text = StringUtil.GetPlayingObjectInfoStr(lvManager);

        ShowMissionHaveDoneLabel.text = StringUtil.GetHaveDoneObjectInfo(lvManager);
        
        // Also hides the weapon's sight reticle while the game is paused.
        SingletonDontDestoryUnity<GameManger>.Instance.Player.Weapon.CurrentSightReticle.SetVisual(false);
    }
}
