/*
 * Game-scene UI manager that registers each named UI state, starts at the preview state, and shows
 * or hides a black mask when the blackMaskEvent message arrives. The message handler is registered
 * while the component is enabled and removed when it is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvotra.UI;


public class UIGameManager : UIManager {

	
	public GameObject AllTest;

	public GameObject BlackMaskObject;
	public static string BlackMaskEvent = "blackMaskEvent";

	public override void Init()
	{
		// Keys are the names passed to GoNext and GoNextState, such as UIGameInBuy; Dictionary.Add
		// throws if a key is added twice.
		uiStateDict = new Dictionary<string, UIState>();
		uiStateDict.Add("UIGoldMenu", new UIGoldMenuState());
		uiStateDict.Add("UIMoneyMenu", new UIMoneyMenuState());
		
		uiStateDict.Add("GameInPreviewObject",new GameInPreviewState());
		uiStateDict.Add("GameInObject",new GameInState());

		uiStateDict.Add("UIPause",new UIPausestate());
		uiStateDict.Add("GameLastShowObject",new GameLastShowState());
		uiStateDict.Add("UIUseSummoner",new UIUseSummonerState());
		
		uiStateDict.Add("GameOver",new GameOverState());
		
		//瞄准状态
		uiStateDict.Add("GamInAttackObject", new GameInAttackState());

		
		
		//购买状态
		uiStateDict.Add("UIGameInBuy", new UIGameInBuyState());
	}
	
	
	protected override void Awake()
	{
		base.Awake();
		
		// NGUITools.SetActive turns off the object together with its children, then the legacy
		// active property turns only the root back on, so AllTest stays active with its children
		// off.
		NGUITools.SetActive(AllTest,false);
		//一定为true
		AllTest.active = true;
	}
	
	
	void OnEnable()
	{
		
		SingletonUnity<UIEventHandler>.Instance.RegisterMessage(ProccessMessage);
	}
	
	void OnDisable()
	{
		SingletonUnity<UIEventHandler>.Instance.UnRegisterMessage(ProccessMessage);
	}
	
	
	private void ProccessMessage(string  messageType,params object[] obejcts)
    {
		switch (messageType)
        {
		case "blackMaskEvent":
			// The first argument must be a bool; any other type makes the cast throw.
			bool show = (bool) obejcts[0];
	 		if(BlackMaskObject!=null)
				NGUITools.SetActive(BlackMaskObject,show);
			break;
		}
	}

	
	
	
	void Start () {
		GoNext("GameInPreviewObject");	
	}
	
	public override void Update()
	{
		
	}

}
