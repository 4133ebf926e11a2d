/*
 * Gold purchase menu. Enter and Resume show it over a blurred scene camera view, fill the gold
 * amount labels, hook its click handler and play the in animations. PreExit and PreSuspend play
 * the out animations, and Exit and Suspend then hide the menu. UIGoldMenuState calls the Pre step,
 * waits its animation time, then calls the final step, so the out animation plays while the menu
 * is still active. Each of six buttons starts a purchase of one product by index, and Escape goes
 * back when outside the main scene.
 */
using UnityEngine;
using Dorvotra.UI;

public class UIGoldMenuObject : UIObject {
	
	public UILabel[] GoldNumLable;
	
	public GameObject BottomContainer;
	
	public GameObject CenterContainer;
	
	private bool isNeedPlay = false;
	
	public VideoAdsMoneyControl videoAdsMoneyControl;
	
	/// <summary>
	/// Type 0 is enter, 1 resume, 2 exit and 3 suspend. Enter and resume differ only in the center
	/// in clip, and exit and suspend only in the center out clip; the top menu and black fade
	/// follow the same in or out direction.
	/// </summary>
	private void PlayAnim(int type)
	{
		switch (type)
        {
			//enter
			case 0:
				BottomContainer.animation.Play("UIBottomIn");
				CenterContainer.animation.Play("UICenterIn2");
				SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
				SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
				
				break;
			//resume
			case 1:
				BottomContainer.animation.Play("UIBottomIn");
				CenterContainer.animation.Play("UICenterIn");
				SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
				SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
				
				break;
			//exit
			case 2:
				BottomContainer.animation.Play("UIBottomOut");
				CenterContainer.animation.Play("UICenterOut");
				
				SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
				SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
				break;
			//suspend
			case 3:
				BottomContainer.animation.Play("UIBottomOut");
				CenterContainer.animation.Play("UICenterOut2");
				SingletonUnity<UITopMenuObject>.Instance.PlayAnim(false);
				SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
				
				break;
				
			default:
				break;
		}
	}
	
	//动态判断当前的广告是否设置
	private void UpdateAdsState()
	{
		// Skipped when no ad control is assigned, so the menu works without one.
		if(videoAdsMoneyControl!=null)
			videoAdsMoneyControl.SetCurrentType(1);
	}
	public override void Enter (Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(gameObject,true);
		
		SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
		SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
		
		//设置武器的状态，显示scope
		SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
		
		
	
		SetTopMenu(objects);
		
		SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
		
		// Labels are refilled on each Enter and Resume, so the amounts follow the current item
		// data.
		InitGoldNum();
		
		isNeedPlay = SingletonUnity<BlackAnimFadeInOutControl>.Exists;
       	
		PlayAnim(0);
		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
		UpdateAdsState();
	
	}
	
	public override void Resume (Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(gameObject,true);
		
			SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
			SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
			
			//设置武器的状态，显示scope
			SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(false);
		
		SetTopMenu(objects);

		SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
		
		InitGoldNum();
		
		isNeedPlay = SingletonUnity<BlackAnimFadeInOutControl>.Exists;
       	
		PlayAnim(1);
		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
		UpdateAdsState();
	}
	
	public override void PreExit (Dorvotra.UI.UIState state, params object[] objects)
	{
		PlayAnim(2);
	}
	
	  public override void PreSuspend(Dorvotra.UI.UIState state, params object[] objects)
    {
		PlayAnim(3);
    }
	
	/// <summary>
	/// Suspend and Exit do the same steps: hide the menu, remove the blur and unhook clicks.
	/// </summary>
	public override void Suspend (Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(gameObject,false);
	
		SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
	  
	    SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
	}
	
	public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(gameObject,false);
		
		SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);	
		SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
	}
	
	public override void OnDoAction (Dorvotra.UI.UIEventType eventType, UIEvent uiEvent , string eventValue)
	{
		if(uiEvent==null)
			return;
		
		string objectName = uiEvent.gameObject.name;
		switch (objectName)
        {
			// Button n buys product n + 5, so gold_button_item1 is index 6 and gold_button_item6
			// is index 11; each index is passed to Purchase, and the same entry of IapItem is
			// passed to TestPurcase.
			case "gold_button_item1":
				SingletonDontDestoryUnity<GameManger>.Instance.Purchase(6);
				SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[6]);
				break;
			case "gold_button_item2":
				SingletonDontDestoryUnity<GameManger>.Instance.Purchase(7);
				SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[7]);
				break;
			case "gold_button_item3":
				SingletonDontDestoryUnity<GameManger>.Instance.Purchase(8);
				SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[8]);
				break;
			case "gold_button_item4":
				SingletonDontDestoryUnity<GameManger>.Instance.Purchase(9);
				SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[9]);
				break;
			case "gold_button_item5":
				SingletonDontDestoryUnity<GameManger>.Instance.Purchase(10);
				SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[10]);
				break;
			case "gold_button_item6":
				SingletonDontDestoryUnity<GameManger>.Instance.Purchase(11);
				SingletonDontDestoryUnity<GameManger>.Instance.TestPurcase(PlayerDataManager.IapItem[11]);
				break;
			default:
				break;
		}
	}
	
	private void InitGoldNum()
    {
		// Label i shows DiamondCoinsItems[i] with group separators and no decimals, e.g. 12000 as
		// 12,000 under an English culture. DiamondCoinsItems needs at least as many entries as
		// there are labels.
		for (int i = 0; i < GoldNumLable.Length; i++)
        {
			GoldNumLable[i].text = PlayerDataManager.DiamondCoinsItems[i].ToString("N0");
		}
	}
	
	void Update()
    {
		// Escape asks the UI manager to go back, but only outside the main scene.
		if (Input.GetKeyDown(KeyCode.Escape) && GameManger.isMainScence() == false)
        {
			SingletonUnity<Dorvotra.UI.UIManager>.Instance.Back();
		}
	}
	
}
