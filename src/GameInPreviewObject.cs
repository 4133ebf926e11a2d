/*
 * The pre-level preview screen. Awake creates the player with the weapon currently in use. Enter
 * shows the screen, hooks up UI events and shows feature view 0. Start either plays the camera
 * showcase and fills the target and reward labels, or, when the level has no showcase animation,
 * skips straight into play. During the showcase, any touch or left click in Update calls
 * ClickStart, which starts the level and moves to the "GameInObject" state.
 */
using UnityEngine;

public class GameInPreviewObject : UIObject {
	public UILabel RewardUILabel;
	public UILabel ObjectShowLabel;

	public GameObject TouchEventObject;

	public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(this.gameObject,true);
		
		SetTopMenu(objects);
		
		// Exit removes this same handler, so Enter and Exit must stay paired.
		SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);

		// The target-show guide runs only until the base guide is marked done; ClickStart ends it,
		// or Start when the level has no showcase.
		if(!PlayerDataManager.GetBaseGuideState())
		{
			MainGuideManager.Instance.StartGuide<MainGuideManager.TargetShow>();
		}

		SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);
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
		case "settting_close":
			{				
				break;
			}
		}
	}

	private void Init()
	{
		SingletonDontDestoryUnity<GameManger>.Instance.CreaterPlayer(PlayerDataManager.GetCurrentUseWeapon());
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () 
	{
		// touchCount counts every finger held down on a frame, while GetMouseButtonDown is true
		// only on the frame the button goes down.
		if(Input.touchCount > 0 || Input.GetMouseButtonDown(0))
		{
			ClickStart();
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
		// A NULL anim type means there is nothing to show. The else branch runs the same steps as
		// ClickStart: end the guide, start the level, hide the feature view and change state.
		if(levelManager.CurrentLevelData.animType != LevelData.LevelAnimType.NULL)
		{
			StartCaseCamera();
			
			ShowObjectInfo();
		}
		else
		{		
			MainGuideManager.Instance.EndGuide<MainGuideManager.TargetShow>();
			SingletonDontDestoryUnity<GameManger>.Instance.StartLevel();
			SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
			GoNextState("GameInObject");
		}

		// Sent in both branches, tagged "level_enter" with the level's name.
		SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurrryLevelTitle,"level_enter",
                                                                  levelManager.CurrentLevelData.LevelName);
	}

	void Awake()
	{
		SingletonDontDestoryUnity<GameManger>.Instance.CreaterPlayer(PlayerDataManager.GetCurrentUseWeapon());
	}

	public void ClickStart()
	{
		// This uses the same condition Enter checked, so it ends the guide only when Enter started
		// it.
		if(!PlayerDataManager.GetBaseGuideState())
		{
			MainGuideManager.Instance.EndGuide<MainGuideManager.TargetShow>();
		}

		SingletonDontDestoryUnity<GameManger>.Instance.StartLevel();
		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
		GoNextState("GameInObject");
	}

	public void StartCaseCamera()
	{
		PlayerCamera PlayerCamera= SingletonUnity<PlayerCamera>.Instance;
		PlayerCamera.StartShowCase();	
	}

	public void ShowObjectInfo()
	{
		LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager;
		// The reward label shows bounsValue as a plain number. For example, 250 becomes "250".
		ObjectShowLabel.text = StringUtil.GetObjectInfoStr(levelManager);
		RewardUILabel.text = levelManager.CurrentLevelData.bounsValue.ToString();
	}
}
