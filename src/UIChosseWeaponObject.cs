/*
 * Drives the pre-mission screen where the player checks and changes the loadout for a chosen
 * level. Enter and Resume take the LevelData from the first argument and fill in the mission
 * panel. They then work out which gun, goggles or vehicle requirements are unmet as bit masks,
 * open a tab and start any tutorial step. TabSelect fills six stat rows for the weapon, vehicle or
 * goggles and points GetWeaponName at the matching getter, which CreateWeapon uses to place the 3D
 * model. Button presses come through OnDoAction, and the model inspection mode is toggled by
 * callbacks from the model viewer. UIChosseWeaponState forwards the UI state machine's calls to
 * this object by name and waits out the exit animations.
 */
using UnityEngine;
using System.Collections;
using Dorvotra.UI;
using System;
using System.Collections.Generic;


public class UIChosseWeaponObject : UIObject
{
	/// <summary>
	/// Level being prepared; kept between calls, so Enter or Resume without arguments reuse the
	/// previous level.
	/// </summary>
	private LevelData currentLevelData;
	

	/// <summary>
	/// UI
	/// </summary>
	public UILabel MissionObjectLabel;

	public UILabel MissionBounsLabel;

	public UILabel MissionStarLabel;

	public GameObject MissionStarObject;

	public GameObject MissionRequireObject;
	public UILabel MissionRequireButtonLabel;

	public UISprite MissionRequireDetailInfoSprite;
	
	/// <summary>
	/// Tab last opened by TabSelect, reopened on Resume; 0 weapon, 1 vehicle, 2 goggles.
	/// </summary>
	private int currentSelectTapIndex;

	public UISprite[] TabTipsSprite;
	public UISprite[] TabButtonSprite;

	public UISprite[] TabItemIconSprite;
	public UILabel[] TabItemNameLabel;
	public UISprite[] TabItemTipsSprite;
	public UILabel[] TabItemValueLabel;
	
	public UIWidget ContainerInfo;
	public TweenAlpha ContainerAlpha;
	public ParticleSystem ContainerSystem;
	/// <summary>
	/// Unmet gun requirements from LevelRequireManager, as bits: 2 damage, 4 stability, 8 zoom, 64
	/// magazine, 32 forces a weapon change; 0 when all are met.
	/// </summary>
	private int needMask;
	/// <summary>
	/// Unmet goggles (bit 16) or vehicle (bits 128 and 256) requirements; only computed when
	/// needMask is 0, otherwise left at 0.
	/// </summary>
	private int otheMask;
	/// <summary>
	/// Getter for the item shown on the current tab; null until TabSelect runs, so CreateWeapon
	/// must not be called before it.
	/// </summary>
	private Func<string> GetWeaponName;
	/// <summary>
	/// True while the player is inspecting the model; OnDoAction then ignores every button but
	/// back.
	/// </summary>
	private bool isShowWeaponState;
	/// <summary>
	/// Passed to the upgrade screen: 0 weapon, 1 goggles, 2 vehicle; stays -1 until a requirement
	/// sets it.
	/// </summary>
	private int upgradeType = -1;
	/// <summary>
	/// 武器模型位置
	/// </summary>
	private Vector3 weaponPosition = new Vector3(1.934f, 1.0478f, 3.2f);

	/// <summary>
	/// 武器模型角度
	/// </summary>
	private Vector3 weaponAngel = new Vector3(0f, 0f, 0f);
	
	/// <summary>
	/// Model pose used while inspecting, set by ClickShowWeapon; weaponPosition is restored by
	/// StopShowWeapon.
	/// </summary>
	private Vector3 showWeaponPosition = new Vector3(1.749687f, 1.273266f, 3.2047f);
 
	/// <summary>
	/// 武器模型角度
	/// </summary>
	private Vector3 showWeaponAngel = new Vector3(0f, 0f, 0f);
	

	/// <summary>
	/// 左右选择项被选择和没选择的尺寸
	/// </summary>
	private Vector2 orginalSize = new Vector2(0.2f, 0.0625f);
	/// <summary>
	/// Only the height differs, so the selected tab stands taller than the other two.
	/// </summary>
	private Vector2 selectedSize = new Vector2(0.2f, 0.08f);


	/// <summary>
	/// Both containers need an Animation component holding the clips named in PlayAnim.
	/// </summary>
	public GameObject BottomContainer;
	public GameObject CenterContainer;



	public GameObject GoHuntingButtonParent;
	public GameObject UpgradeButtonParent;
	
	/// <summary>
	/// Sets isHelp and picks the tutorial step. Until the second guide is done, it shows the
	/// good-luck step if the upgrade step was already passed or no gun requirement is unmet;
	/// otherwise it shows the upgrade tip. After that, the rifle guide runs only on the rifle help
	/// level. There it shows the buy tip unless the first rifle is already equipped. Both guide
	/// branches read needMask and currentLevelData, so UpdateWeaponRequire must run first.
	/// </summary>
	private void CheckGuide()
	{
		isHelp = false;
			if (!PlayerDataManager.GetSecondGuideState())
			{
				isHelp = true;
				if (MainGuideManager.Instance.GuideState<MainGuideManager.UpgradeWeaponBack>())
				{
					MainGuideManager.Instance.StartGuide<MainGuideManager.ShowMissionGoodLuck>();
				}
				else if (needMask == 0)
				{
					MainGuideManager.Instance.StartGuide<MainGuideManager.ShowMissionGoodLuck>();
				}
				else
				{
					MainGuideManager.Instance.StartGuide<MainGuideManager.UpgradeWeaponTips>();
				}
			}
			else if (!PlayerDataManager.GetRifleGuideState())
		{
			if (currentLevelData.LevelName==PlayerDataManager.RifleHelpName)
			{
			isHelp = true;
				if (MainGuideManager.Instance.GuideState<MainGuideManager.UpgradeWeaponBack>())
				{
					MainGuideManager.Instance.StartGuide<MainGuideManager.ShowMissionGoodLuck>();
				}
				else if (PlayerDataManager.GetCurrentUseWeapon()!=PlayerDataManager.rifleFirstName)
				{
					MainGuideManager.Instance.StartGuide<MainGuideManager.RifleGuideBuyTips>();
				}
				
			}
			
		}
		// Runs in every case, even when no guide starts.
		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
	}

	/// <summary>
	/// 0 Enter and 1 Resume slide in and differ only in the centre clip; 2 PreExit and 3 PreSuspend
	/// slide out. Other values do nothing.
	/// </summary>
	private void PlayAnim(int type)
	{
		switch (type)
		{
			case 0:
				BottomContainer.animation.Play("UIBottomIn");
				CenterContainer.animation.Play("UICenterIn2");
				SingletonUnity<UITopMenuObject>.Instance.PlayAnim(true);
				SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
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
				SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(false);
			break;
		}
	}

	/// <summary>
	/// Fills the six stat rows and the three tab buttons for tab index, then shows the matching
	/// model. The tab badges are set from the masks first, whatever the index. Each case writes
	/// every row it uses and blanks the rest, so switching tabs leaves no stale values. Unmet stats
	/// get a red value and their tip sprite.
	/// </summary>
	private void TabSelect(int index)
	{
		if (needMask>0)
		{
			NGUITools.SetActive(TabTipsSprite[0].gameObject, true);
		}
		else
		{
			NGUITools.SetActive(TabTipsSprite[0].gameObject, false);
		}
		// Goggles (bit 16) take the badge over the vehicle: otheMask 144 (16 and 128) lights badge
		// 2 only.
		if (otheMask>0)
		{
			if ((otheMask&16)!=0)
			{
				NGUITools.SetActive(TabTipsSprite[1].gameObject, false);
				NGUITools.SetActive(TabTipsSprite[2].gameObject, true);
			}
			else
			{
				NGUITools.SetActive(TabTipsSprite[1].gameObject, true);
				NGUITools.SetActive(TabTipsSprite[2].gameObject, false);
			}
		}
		else
		{
			NGUITools.SetActive(TabTipsSprite[1].gameObject, false);
			NGUITools.SetActive(TabTipsSprite[2].gameObject, false);
		}
		currentSelectTapIndex = index;
		// Clears every row tip before the selected case turns some back on.
		for (int ii = 0; ii < TabItemTipsSprite.Length; ii++)
		{
			TabItemTipsSprite[ii].gameObject.SetActiveRecursively(false);
		}
		switch (index)
		{
			case 0:
			{
				GetWeaponName = PlayerDataManager.GetCurrentUseWeapon;
				string weaponType = PlayerDataManager.GetCurrentUseWeapon();
				WeaponTableData weaponData = DataManager.GetWeaponTableData(weaponType);
				TabItemValueLabel[0].text = weaponData.CurrentData.maxDamage.ToString();
				TabItemIconSprite[0].spriteName = "UI_infoicon_damage_max";
				TabItemNameLabel[0].text = "Max Damage";
				TabItemValueLabel[0].color = MyColor.black;

				TabItemValueLabel[1].text = weaponData.CurrentData.damage.ToString();
				TabItemIconSprite[1].spriteName = "UI_infoicon_damage";
				TabItemNameLabel[1].text = "Damage";
				TabItemValueLabel[1].color = MyColor.black;
							
				TabItemValueLabel[2].color = MyColor.black;
				// Shake is stored as instability, so Shake 0.25 shows as about 75% under the "p0"
				// format.
				TabItemValueLabel[2].text = (1 - weaponData.CurrentData.Shake).ToString("p0");
				TabItemIconSprite[2].spriteName = "UI_infoicon_stability";
				TabItemNameLabel[2].text = "Stability";

				TabItemValueLabel[3].color = MyColor.black;
				TabItemValueLabel[3].text = weaponData.CurrentData.maxPower.ToString();
				TabItemIconSprite[3].spriteName = "UI_infoicon_zoom";
				TabItemNameLabel[3].text = "Zoom";
						
				TabItemValueLabel[4].color = MyColor.black;
				TabItemValueLabel[4].text = weaponData.CurrentData.magazineCapacity.ToString();
				TabItemIconSprite[4].spriteName = "UI_infoicon_magzinesize";
				TabItemNameLabel[4].text = "Magazine";
						
				TabItemValueLabel[5].color = MyColor.black;
				TabItemValueLabel[5].text = weaponData.CurrentData.Quality.ToString();
				TabItemIconSprite[5].spriteName = "UI_infoicon_damagearea";
				TabItemNameLabel[5].text = "Quality";

				TabButtonSprite[0].spriteName = "BT_Tabselected";
				TabButtonSprite[0].GetComponent<UIStretch>().relativeSize = selectedSize;

				TabButtonSprite[1].spriteName = "BT_Tabother";
				TabButtonSprite[1].GetComponent<UIStretch>().relativeSize = orginalSize;

				TabButtonSprite[2].spriteName = "BT_Tabother";
				TabButtonSprite[2].GetComponent<UIStretch>().relativeSize = orginalSize;
				// Row 0 (max damage) and row 5 (quality) never get a tip; magazine uses bit 64,
				// not 16, as bit 16 is taken by the goggles mask.
				if (needMask>0)
				{
					if ((needMask&2)!=0)
					{
						NGUITools.SetActive(TabItemTipsSprite[1].gameObject, true);
						TabItemValueLabel[1].color = Color.red;
					}
					if ((needMask&4)!=0)
					{
						NGUITools.SetActive(TabItemTipsSprite[2].gameObject, true);
						TabItemValueLabel[2].color = Color.red;
					}
					if ((needMask&8)!=0)
					{
						NGUITools.SetActive(TabItemTipsSprite[3].gameObject, true);
						TabItemValueLabel[3].color = Color.red;
					}
					if ((needMask&64)!=0)
					{
						NGUITools.SetActive(TabItemTipsSprite[4].gameObject, true);
						TabItemValueLabel[4].color = Color.red;
					}
				}
				
			}
				break;
			case 1:
			{
				// The level's motionBoat flag chooses between the current boat and the current
				// truck.
				if (currentLevelData.motionBoat)
				{
					GetWeaponName = PlayerDataManager.GetCurrentUseBoat;
				}
				else
				{
					GetWeaponName = PlayerDataManager.GetCurrentUseTruck;
				}
			
				string weaponType = GetWeaponName();
				WeaponData weaponData = DataManager.GetWeaponTableData(weaponType).CurrentData;
				TabItemValueLabel[0].color = MyColor.black;
				// Same inversion as stability: shock 0.1 shows as about 90%.
				TabItemValueLabel[0].text = (1 - weaponData.shock).ToString("p0");
				TabItemIconSprite[0].spriteName = "UI_infoicon_carbalence";
				TabItemNameLabel[0].text = "Damper";
							
				TabItemValueLabel[1].color = MyColor.black;
				TabItemValueLabel[1].text = (1 - weaponData.frequency).ToString("p0");
				TabItemIconSprite[1].spriteName = "UI_infoicon_carsmooth";
				TabItemNameLabel[1].text = "Spring";

				

				TabItemValueLabel[2].text = string.Empty;
				TabItemValueLabel[3].text = string.Empty;
				TabItemValueLabel[4].text = string.Empty;
				TabItemValueLabel[5].text = string.Empty;
				TabItemIconSprite[2].spriteName = string.Empty;
				TabItemIconSprite[3].spriteName = string.Empty;
				TabItemIconSprite[4].spriteName = string.Empty;
				TabItemIconSprite[5].spriteName = string.Empty;
				TabItemNameLabel[2].text = string.Empty;
				TabItemNameLabel[3].text = string.Empty;
				TabItemNameLabel[4].text = string.Empty;
				TabItemNameLabel[5].text = string.Empty;

				TabButtonSprite[1].spriteName = "BT_Tabselected";
				TabButtonSprite[1].GetComponent<UIStretch>().relativeSize = selectedSize;

				TabButtonSprite[0].spriteName = "BT_Tabother";
				TabButtonSprite[0].GetComponent<UIStretch>().relativeSize = orginalSize;

				TabButtonSprite[2].spriteName = "BT_Tabother";
				TabButtonSprite[2].GetComponent<UIStretch>().relativeSize = orginalSize;
				if (otheMask>0)
				{
					if ((otheMask&128)!=0)
					{
						NGUITools.SetActive(TabItemTipsSprite[0].gameObject, true);
						TabItemValueLabel[0].color = Color.red;
					}
					if ((otheMask&256)!=0)
					{
						NGUITools.SetActive(TabItemTipsSprite[1].gameObject, true);
						TabItemValueLabel[1].color = Color.red;
					}

				}
			}
				break;
			case 2:
			{
				GetWeaponName = PlayerDataManager.GetCurrentUseVision;
				string visionType = PlayerDataManager.GetCurrentUseVision();
				WeaponData weaponData = DataManager.GetWeaponTableData(visionType).CurrentData;
				// Both goggle values are shown in seconds with an "s" suffix.
				TabItemValueLabel[0].text = weaponData.batteryLife.ToString() + "s";
				TabItemIconSprite[0].spriteName = "UI_infoicon_Thermaltime";
				TabItemNameLabel[0].text = "Duration";
				TabItemValueLabel[0].color = MyColor.black;
							
				TabItemValueLabel[1].text = weaponData.PutOnTime.ToString() + "s";
				TabItemValueLabel[1].color = MyColor.black;
				TabItemIconSprite[1].spriteName = "UI_infoicon_takeon";
				TabItemNameLabel[1].text = "Activate Speed";
							
				TabItemValueLabel[2].text = string.Empty;
				TabItemValueLabel[3].text = string.Empty;
				TabItemValueLabel[4].text = string.Empty;
				TabItemValueLabel[5].text = string.Empty;
				TabItemIconSprite[2].spriteName = string.Empty;
				TabItemIconSprite[3].spriteName = string.Empty;
				TabItemIconSprite[4].spriteName = string.Empty;
				TabItemIconSprite[5].spriteName = string.Empty;
				TabItemNameLabel[2].text = string.Empty;
				TabItemNameLabel[3].text = string.Empty;
				TabItemNameLabel[4].text = string.Empty;
				TabItemNameLabel[5].text = string.Empty;

				TabButtonSprite[2].spriteName = "BT_Tabselected";
				TabButtonSprite[2].GetComponent<UIStretch>().relativeSize = selectedSize;

				TabButtonSprite[1].spriteName = "BT_Tabother";
				TabButtonSprite[1].GetComponent<UIStretch>().relativeSize = orginalSize;

				TabButtonSprite[0].spriteName = "BT_Tabother";
				TabButtonSprite[0].GetComponent<UIStretch>().relativeSize = orginalSize;
				if (otheMask>0)
				{
					if ((otheMask&16)!=0)
					{
						NGUITools.SetActive(TabItemTipsSprite[0].gameObject, true);
						TabItemValueLabel[0].color = Color.red;
					}

				}
			}
				break;
		}

		// Done last so the model matches the GetWeaponName just set.
		CreateWeapon();
	}
	/// <summary>
	/// Run 0.3 s after Enter or Resume through Invoke by name. It opens the offer dialog on the
	/// first game if none has been shown, or when the total game count is exactly 3. It needs no
	/// other dialog open and fewer than 2 shows so far. Example: count 0 at game 0 shows it (count
	/// 1), count 1 at game 3 shows it (count 2), and it never shows after that.
	/// </summary>
	private void ShowSpecialOffer()
	{
		if (DataManager.GetTipsPackageData()!=null && !isHelp)
		{
				if ((PlayerDataManager.gameAllTimes==0&&PlayerDataManager.SpecialOfferTipsCount==0)||PlayerDataManager.gameAllTimes==3)
				{
					if (!SingletonUnity<Dorvotra.UI.UIManager>.Instance.IsHaveDialog()&&PlayerDataManager.SpecialOfferTipsCount<2)
					{
						SingletonUnity<Dorvotra.UI.UIManager>.Instance.OpenDialog("SpecialOfferDialog",null,null,DataManager.GetTipsPackageData());
						PlayerDataManager.SpecialOfferTipsCount++;
						SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
					}
				}
		}
	}


	
	/// <summary>
	/// Also used by DirectChangWeapon to redraw the screen after equipping another gun. The order
	/// matters: the level is stored before ShowLevelInfo, UpdateWeaponRequire sets the masks that
	/// TabSelect and CheckGuide read, and CheckGuide sets the isHelp that gates the offer.
	/// </summary>
	public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
		SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
		SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(true);
		isShowWeaponState = false;
		SingletonUnity<UIShowWeaponModel>.Instance.SetSmooth(UIShowWeaponModel.LookWeaponState.WAIT_STATE);
		// These callbacks fire when the viewer starts or stops smoothing; Suspend and Exit set
		// them back to null.
		SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothStart = ClickShowWeapon;
		SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothEnd = StopShowWeapon;
		if (objects != null && objects.Length > 0)
		{
			this.currentLevelData = (LevelData)objects[0];
		}
		NGUITools.SetActive(gameObject, true);
		ContainerInfo.alpha = 1;
		SetTopMenu(objects);
		SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
		ShowLevelInfo(this.currentLevelData);
		UpdateWeaponRequire(currentLevelData);
	
		TabSelect(0);
		PlayAnim(0);
		CheckGuide();
		if (!isHelp)
		{
			Invoke("ShowSpecialOffer",0.3f);
		}
	}

	/// <summary>
	/// Same steps as Enter, but it reopens the last tab and plays the other slide-in clip.
	/// </summary>
	public override void Resume(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
		SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(false);
		SingletonUnity<ShowCameraControl>.Instance.SetWeaponStore(true);
		isShowWeaponState = false;
		SingletonUnity<UIShowWeaponModel>.Instance.SetSmooth(UIShowWeaponModel.LookWeaponState.WAIT_STATE);
		SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothStart = ClickShowWeapon;
		SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothEnd = StopShowWeapon;
		if (objects != null && objects.Length > 0)
		{
			this.currentLevelData = (LevelData)objects[0];
		}
		NGUITools.SetActive(gameObject, true);
		ContainerInfo.alpha = 1;
		SetTopMenu(objects);
		SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
		ShowLevelInfo(this.currentLevelData);
		UpdateWeaponRequire(currentLevelData);
		TabSelect(currentSelectTapIndex);
		PlayAnim(1);
		CheckGuide();
		if (!isHelp)
		{
			Invoke("ShowSpecialOffer",0.3f);
		}
	}

	/// <summary>
	/// 显示武器
	/// </summary>
	public void CreateWeapon()
	{
		string weaponType = GetWeaponName();
		WeaponTableData data = DataManager.GetWeaponTableData(weaponType);
		SingletonUnity<UIShowWeaponModel>.Instance.CreateWeapon(data, weaponPosition, weaponAngel, 1f);
	}


	/// <summary>
	/// Only starts the slide-out; the state waits animTime before calling Suspend.
	/// </summary>
	public override void PreSuspend(Dorvotra.UI.UIState state, params object[] objects)
	{
		
		PlayAnim(3);

	}

	public override void PreExit(Dorvotra.UI.UIState state, params object[] objects)
	{
		PlayAnim(2);

	}


	/// <summary>
	/// Clears the model viewer callbacks so they no longer reach this object while it is hidden;
	/// Exit does the same.
	/// </summary>
	public override void Suspend(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(gameObject, false);
		SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
		SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothStart = null;
		SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothEnd = null;
		SingletonUnity<UIShowWeaponModel>.Instance.StopCameraTween();
	}

	public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(gameObject, false);
		SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
		SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothStart = null;
		SingletonUnity<UIShowWeaponModel>.Instance.OnSmoothEnd = null;
		SingletonUnity<UIShowWeaponModel>.Instance.StopCameraTween();
	}

	
	/// <summary>
	/// 显示关卡信息
	/// </summary>
	/// <param name="levelData"></param>
	void ShowLevelInfo(LevelData levelData)
	{
		// No level, no change: the labels keep their earlier text.
		if (levelData == null)
			return;
		AnimalData animalData = DataManager.GetAnimData(levelData.target);
		MissionObjectLabel.text = StringUtil.GetObjectInfoStr(levelData,
		                                                              animalData);
		MissionBounsLabel.text = levelData.bounsValue.ToString();
		// The star row appears only for a positive medal value.
		if (levelData.medalValue > 0)
		{
			NGUITools.SetActive(MissionStarObject, true);
			MissionStarLabel.text = levelData.medalValue.ToString();
		}
		else
		{
			NGUITools.SetActive(MissionStarObject, false);
		}
	}

	/// <summary>
	/// 处理武器要求。
	/// </summary>
	/// <param name="levelData"></param>
	void UpdateWeaponRequire(LevelData levelData)
	{
		isNeedNewWeapon = false;
		otheMask = 0;
		NGUITools.SetActive(MissionRequireObject, true);
		needMask = Singleton<LevelRequireManager>.Instance.UpdateLevelGunState(levelData);
		if (needMask > 0)
		{
			string weaponName = PlayerDataManager.GetCurrentUseWeapon();
			WeaponTableData data = DataManager.GetWeaponTableData(weaponName);
			bool changedWeapon = Singleton<WeaponIntelligenceCheckManager>.Instance.CheckNeedChangeWeapon(levelData, data);
			if (changedWeapon)
			{
				isNeedNewWeapon = true;
			}
			// A change is forced by bit 32 or by WeaponIntelligenceCheckManager; otherwise the gun
			// gets an upgrade.
			if ((needMask & 32) != 0 || isNeedNewWeapon)
			{
				isNeedNewWeapon = true;
				MissionRequireButtonLabel.text = "Weapon Change";
			}
			else
			{
				upgradeType = 0;
				MissionRequireButtonLabel.text = "Weapon Upgrade";
			}
			MissionRequireDetailInfoSprite.spriteName = "request_Gun";
		}
		else
		{
			otheMask = Singleton<LevelRequireManager>.Instance.UpdateOtherState(levelData);
			if (otheMask > 0)
			{
				// Goggles win over the vehicle when both bits are set; the goggles may still turn
				// into a change after the check below.
				if ((otheMask & 16) != 0)
				{
					MissionRequireButtonLabel.text = "Goggles Upgrade";
					MissionRequireDetailInfoSprite.spriteName = "request_NVG";
					upgradeType = 1;
					string weaponName = PlayerDataManager.GetCurrentUseVision();
					WeaponTableData data = DataManager.GetWeaponTableData(weaponName);
					bool changedWeapon = Singleton<WeaponIntelligenceCheckManager>.Instance.CheckNeedChangeWeapon(levelData, data);
					if (changedWeapon)
					{
						MissionRequireButtonLabel.text = "Goggles Change";
						isNeedNewWeapon = true;
					}
				}
				else if ((otheMask & 128) != 0)
				{
					MissionRequireButtonLabel.text = "Vehicle Upgrade";
					MissionRequireDetailInfoSprite.spriteName = "request_Truck";
					upgradeType = 2;
				}
				else if ((otheMask & 256) != 0)
				{
					MissionRequireButtonLabel.text = "Vehicle Upgrade";
					MissionRequireDetailInfoSprite.spriteName = "request_Truck";
					upgradeType = 2;
				}
				
			}
			else
			{
				NGUITools.SetActive(MissionRequireObject, false);
			}
		}
	}

	private bool isHelp;
	/// <summary>
	/// Equips the manager's suggested gun at once if the player owns it and its model can be
	/// loaded. Otherwise, when the name is empty, the gun isn't owned or the asset can't load, it
	/// opens the store at the suggested class and index. ChangeWeaponName, ChangeWeaponClass and
	/// ChangeWeaponIndex are read after the CheckNeedChangeWeaponNoUpgrade call.
	/// </summary>
	void DirectChangWeapon()
	{
		
		string weaponName = PlayerDataManager.GetCurrentUseWeapon();
		WeaponTableData data = DataManager.GetWeaponTableData(weaponName);
		bool changeWeapon =
				Singleton<WeaponIntelligenceCheckManager>.Instance.CheckNeedChangeWeaponNoUpgrade(currentLevelData, data);
			string weaponNameCache = Singleton<WeaponIntelligenceCheckManager>.Instance.ChangeWeaponName;
			bool isNext = true;
			if (!string.IsNullOrEmpty(weaponNameCache) && PlayerDataManager.GetWeaponState(weaponNameCache) > 0)
			{
				string modeName = DataManager.GetWeaponTableData(weaponNameCache).CurrentData.weaponName;
				if (SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(modeName))
				{
					isNext = false;
					PlayerDataManager.SetCurrentUseWeapon(weaponNameCache);
					// Enter registers OnDoAction again, so it is removed first to keep it from
					// being added twice.
					SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
					this.Enter(null, currentLevelData);
					SingletonUnity<Dorvotra.UI.UIManager>.Instance.Toast("The most suitable weapon you own has been equipped.",2f);
				}
			}
			if (isNext)
			{
				int StateClass = Singleton<WeaponIntelligenceCheckManager>.Instance.ChangeWeaponClass;
				int WeaponIndex = Singleton<WeaponIntelligenceCheckManager>.Instance.ChangeWeaponIndex;
				// During the rifle buy guide the store opens at index 0 rather than the suggested
				// one.
				if (MainGuideManager.Instance.GuideState<MainGuideManager.RifleGuideBuyTips>())
				{
					WeaponIndex=0;
				}
				GoNextState("UIStore", StateClass, WeaponIndex);
			}
	}

	bool isNeedNewWeapon ;
	/// <summary>
	/// Sends the player to the store or to the upgrade screen with the upgradeType and level from
	/// UpdateWeaponRequire.
	/// </summary>
	void ClickRequireButton()
	{
		if (isNeedNewWeapon)
		{
			DirectChangWeapon();
		}
		else
		{
			GoNextState("UIWeaponUpgrade", upgradeType, currentLevelData);
		}
	}
	/// <summary>
	/// OnSmoothStart callback: blocks input to the state, fades the info panel, stops its
	/// particles, hides the bottom bar and moves the model to the inspect pose.
	/// </summary>
	public void ClickShowWeapon()
	{
		isShowWeaponState = true;
		getCurrentState().Enable = false;
		ContainerAlpha.Play();
		ContainerSystem.Stop();
		BottomContainer.animation.Play("UIBottomOut");
		SingletonUnity<UIShowWeaponModel>.Instance.InitSmoothFinger(showWeaponPosition,showWeaponAngel);
		SingletonUnity<UITopMenuObject>.Instance.SetEnableEvent(false);
	}

	/// <summary>
	/// Undoes ClickShowWeapon step by step; called by the viewer's OnSmoothEnd, by Escape and by
	/// the top-menu back button.
	/// </summary>
	public void StopShowWeapon()
	{
		isShowWeaponState = false;
		getCurrentState().Enable = true;
		ContainerAlpha.PlayReverse();
		ContainerSystem.Play();
		BottomContainer.animation.Play("UIBottomIn");
		SingletonUnity<UIShowWeaponModel>.Instance.StopSmooth(weaponPosition,weaponAngel);
		SingletonUnity<UITopMenuObject>.Instance.SetEnableEvent(true);
	}
	/// <summary>
	/// The Escape key leaves inspect mode; outside it, the key does nothing here.
	/// </summary>
	void Update()
	{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
					if (isShowWeaponState)
					{
						StopShowWeapon();
				}
			}
	}



	/// <summary>
	/// Routes clicks by GameObject name. The upgrade button passes 5 and the level's motionBoat
	/// flag, unlike the requirement path, which passes upgradeType.
	/// </summary>
	public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
	{
		if (uiEvent == null)
			return;
		string objName = uiEvent.gameObject.name;
		if (isShowWeaponState)
		{
			if (objName == "ui_top_menu_back_button_bk")
			{
				StopShowWeapon();
			}
			return;
		}
		switch (objName)
		{
			case "choose_weapon_play_button_bk":
				GoNextState("UIEquipitemRequest", currentLevelData);
				break;
			case "choose_weapon_store_button_bk":
				GoNextState("UIStoreIndexMenu");
				break;
			case "choose_weapon_upgrade_button_bk":
				GoNextState("UIWeaponUpgrade", 5, currentLevelData.motionBoat);
				break;
			case "weapon_button_bk":
				TabSelect(0);
				break;
			case "truck_button_bk":
				TabSelect(1);
				break;
			case "NVG_button_bk":
				TabSelect(2);
				break;
			case "choose_weapon_require_button_bk":
				// Ends whichever of the two guide steps is active after acting on the button.
				ClickRequireButton();
			if (MainGuideManager.Instance.GuideState<MainGuideManager.UpgradeWeaponTips>())
			{
				MainGuideManager.Instance.EndGuide<MainGuideManager.UpgradeWeaponTips>();
			}
			else
			if (MainGuideManager.Instance.GuideState<MainGuideManager.RifleGuideBuyTips>())
			{
				MainGuideManager.Instance.EndGuide<MainGuideManager.RifleGuideBuyTips>();
			}
			break;
			// Inspect mode returns earlier, so this case is reached with isShowWeaponState false.
			case "ui_top_menu_back_button_bk":
			{
				if (isShowWeaponState)
				{
					StopShowWeapon();
				}
			}
			break;
			default:
				break;
		}
	}
}
/// <summary>
/// Forwards the UI state machine's calls to the UIChosseWeaponObject found by rootObjectName. Exit
/// and Suspend first call PreExit or PreSuspend, wait animTime of game time so the slide-out plays,
/// then hide the object.
/// </summary>
public class UIChosseWeaponState : UICoroutineState
{
	private string rootObjectName = "UIChosseWeapon";


	public override string Key()
	{
		// Must stay equal to rootObjectName, which is also the GameObject the methods look up.
		return "UIChosseWeapon";
	}

	/// <summary>
	/// 进入
	/// </summary>
	/// <param name="objects"></param>
	public override IEnumerator Enter(UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName)
			.Enter(state, objects);
		yield return null;
	}

	/// <summary>
	/// 退出
	/// </summary>
	/// <returns></returns>
	public override IEnumerator Exit(UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName)
			.PreExit(state, objects);
		yield return new WaitForSeconds(animTime);
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName)
			.Exit(state, objects);
	}

	public override IEnumerator Resume(UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName)
			.Resume(state, objects);
		yield return null;
	}

	public override IEnumerator Suspend(UIState state, params object[] objects)
	{
		
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName)
			.PreSuspend(state, objects);
		yield return new WaitForSeconds(animTime);
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName)
			.Suspend(state, objects);
		
	}
}
