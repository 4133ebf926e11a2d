/*
 * Shows an in-game purchase prompt for one of three consumables, chosen by an integer passed as
 * the first state argument, and buys it when its button is clicked. Enter and Resume fill the
 * labels through InitShow, which also records the chosen type and price and sets the time scale to
 * the game's pause scale; they then hide the weapon and play the fade. ClickBuy charges one of two
 * currencies. On success it adds the item and schedules the matching use call on the GameInObject;
 * on a shortfall it jumps to a currency menu. Exit and Suspend unhook the click handler and, when
 * the state is a GameInState, restore weapon visibility and reticle alpha.
 */
using UnityEngine;
using Dorvotra.UI;

public class UIGameInBuyObject : UIObject {
	public UISprite iconSprite;
	public UISprite moneyIconSprite;
	public UILabel showInfoLable;
	public UILabel showInfoDetailInfoLabel;
	public UILabel priceLabel;
	public UILabel titleLabel;
	private int currentPrice;
	private int type;
	private float sightAlpha;
	private bool visible;
		
	/// <summary>
	/// Item type shown by InitShow and read by ClickBuy: 0 and 1 are paid with UseCoinsOne, and 2
	/// with UseCoinsTwo; any other value makes ClickBuy only call BackState.
	/// </summary>
	private int currentTyp = -1;

	
	
	public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(gameObject,true);	
		SetTopMenu(objects);
		SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
		
		// With no arguments, type keeps the value from the previous opening, or 0 on the first
		// one.
		if (objects.Length > 0)
        {
			type = (int)objects[0];
		}
		
		InitShow(type);
		
		//为了解决更详细显示
		sightAlpha = SingletonDontDestoryUnity<GameManger>.Instance.Player.Weapon.CurrentSightReticle.Alpha;
		
		// Weapon visibility is read before the weapon is hidden below, so the stored value is the
		// state before the prompt opened.
		visible = SingletonDontDestoryUnity<GameManger>.Instance.Player.WeaponVisbile;
		SingletonDontDestoryUnity<GameManger>.Instance.Player.SetWeaponVisual(false);
		SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
	}
	
	public override void Resume(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(gameObject,true);	
		SetTopMenu(objects);
		SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
		if (objects.Length > 0)
        {
			type = (int)objects[0];
		}
		InitShow(type);
		
		//为了解决更详细显示
		sightAlpha = SingletonDontDestoryUnity<GameManger>.Instance.Player.Weapon.CurrentSightReticle.Alpha;

		visible = SingletonDontDestoryUnity<GameManger>.Instance.Player.WeaponVisbile;
		SingletonDontDestoryUnity<GameManger>.Instance.Player.SetWeaponVisual(false);
		SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
	}
	
	public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(gameObject,false);
		SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
		
		// Weapon and reticle are restored only when state is a GameInState; while a scope sight is
		// enabled the weapon stays hidden.
		if(state is GameInState)
        {
			Player player = SingletonDontDestoryUnity<GameManger>.Instance.Player;
			if (player.Weapon.CurrentWeaponData.sightType == Sight.SightType.Scope &&  player.Weapon.IsScopeEnable)
            {
				
			}
            else
            {
				player.SetWeaponVisual(true);
			}

			// Reticle alpha is 0 while the scope is enabled and 1 otherwise.
			if (player.Weapon.IsScopeEnable)
            {
				player.SetWeaponSightReticleAlpha(0);
			}
            else
            {
				player.SetWeaponSightReticleAlpha(1);
			}
		}
	}
	
	public override void Suspend(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(gameObject,false);
		SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
		
		if(state is GameInState)
        {
			Player player = SingletonDontDestoryUnity<GameManger>.Instance.Player;
			if (player.Weapon.CurrentWeaponData.sightType == Sight.SightType.Scope &&  player.Weapon.IsScopeEnable)
            {
				
			}
            else
            {
				player.SetWeaponVisual(true);
			}
			
			//设置瞄具Alpha
			if (player.Weapon.IsScopeEnable)
            {
				player.SetWeaponSightReticleAlpha(0);
			}
            else
            {
				player.SetWeaponSightReticleAlpha(1);
			}
		}
	}
	
	public override void OnDoAction (Dorvotra.UI.UIEventType eventType, UIEvent uiEvent , string eventValue)
	{
		if(uiEvent==null)
			return;
		
		string objectName = uiEvent.gameObject.name;
		// Clicks are dispatched on the name of the clicked GameObject; the buy button calls
		// ClickBuy and ButtonOne goes to the GameInObject state.
		switch (objectName) {
			case "ButtonTwo_buy_use":
				ClickBuy();
				break;
			case "ButtonOne":
				GoNextState("GameInObject");
				break;
			default:
				break;
		}
	}
	

	public void ClickBuy()
    {
		LevelData current = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
		if (currentTyp == 0)
        {
			// A negative result is treated as a shortfall and its negation goes to the money menu,
			// so -100 opens UIMoneyMenu with 100; the early return skips BackState, so this prompt
			// is not closed by this method.
			int result = PlayerDataManager.UseCoinsOne(currentPrice);
			if (result < 0)
            {
				GoNextState("UIMoneyMenu" , -result);
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "money", "game_in_drink");
				return;
			}
			else
            {
				PlayerDataManager.AddDrink(1);
				// The use of the bought item is handed to DelayHandle with a 0.1 delay, and the
				// GameInObject is looked up by name when that delegate runs, not now.
				SingletonUnity<UIEventHandler>.Instance.DelayHandle(delegate() {
					GameInObject gameInObjet = SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInObject>("GameInObject");
					gameInObjet.ClickUseDrink();
				}, 0.1f);
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryDrinkGameInBuy, current.LevelName);
			}
		}
		else if (currentTyp == 1)
        {
			int result = PlayerDataManager.UseCoinsOne(currentPrice);
			if (result < 0)
            {
				GoNextState("UIMoneyMenu" , -result);
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "money", "game_in_battery");
				return;
			}
			else
            {
				PlayerDataManager.AddBattery(1);
				SingletonUnity<UIEventHandler>.Instance.DelayHandle(delegate() {
					GameInObject gameInObjet = SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInObject>("GameInObject");
					gameInObjet.ClickUseBattery();
				}, 0.1f);
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryBatteryGameInBuy, current.LevelName);
			}
		}
		else if (currentTyp == 2)
        {
			// Type 2 is paid with the second currency, and a shortfall goes to the gold menu
			// instead of the money menu.
			int result = PlayerDataManager.UseCoinsTwo(currentPrice);
			if (result < 0)
            {
				GoNextState("UIGoldMenu" , -result);
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "gold", "game_in_autoshot");
				return;
			}
			else
            {
				SingletonUnity<UIEventHandler>.Instance.DelayHandle(delegate() {
					GameInObject gameInObjet = SingletonUnity<UIOjectManager>.Instance.FindComponent<GameInObject>("GameInObject");
					gameInObjet.ClickUseAutoShot();
				}, 0.1f);
				PlayerDataManager.AddAutoShot(1);
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryPropEvent, GameManger.FlurryAutoShotingGameInBuy, current.LevelName);
			}
		}
		// Reached after any successful purchase, or with a type outside 0 to 2; either way the
		// prompt is closed.
		BackState();
	}
	
	
	private void InitShow(int type)
    {
		// The type is stored before the branches, so an unknown value still replaces currentTyp
		// while the labels and price keep their previous contents.
		currentTyp = type;
		if (type == 0)
        {
			moneyIconSprite.spriteName = "UI_Mainmenu_cash";
			titleLabel.text = "Stun Grenade";
			iconSprite.spriteName = "UI_icon_sleep";
			currentPrice = 350;
			priceLabel.text = currentPrice.ToString();
			showInfoLable.text = "You don't have any Stun Grenades left.";
			showInfoDetailInfoLabel.text = "Stun Grenade is designed to make a loud noise to make animals dizzy.";
		}
		else if (type == 1)
        {
			moneyIconSprite.spriteName = "UI_Mainmenu_cash";
			titleLabel.text = "Efficient Coolant";
			iconSprite.spriteName = "UI_icon_coolant";
			currentPrice = 250;
			priceLabel.text = currentPrice.ToString();
			showInfoLable.text = "You don't have any Efficient Coolant left.";
			showInfoDetailInfoLabel.text = "Efficient Coolant can instantly cool your overheated TVG and make Thermal Vision available immediately.";
		}
		else if(type == 2)
        {
			moneyIconSprite.spriteName = "UI_Mainmenu_Goldcoin";
			titleLabel.text = "Aim&Shoot";
			iconSprite.spriteName = "UI_icon_zidong";
			currentPrice = 18;
			priceLabel.text = currentPrice.ToString();
			showInfoLable.text = "You don't have any Aim&Shoot left.";
			showInfoDetailInfoLabel.text = "Automaticly lock the target, then shoot.";
		}
		// Runs after whichever branch set the sprite, so the currency icon is sized to the sprite
		// actually shown.
		moneyIconSprite.MakePixelPerfect();
		
		// Game time is set to the pause scale every time the prompt is filled, on both Enter and
		// Resume.
		Time.timeScale = GameManger.gamePauseScale;
	}
	
	
	
}
