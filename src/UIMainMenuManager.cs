/*
 * Drives the main menu scene's screen flow. Awake shows UILoading and starts loading a background
 * scene chosen by region and time of day. MyStart waits for that load and a timer, then moves to
 * the screen GameManger names. Each frame, updateImportTimeArrive looks for a finished weapon
 * upgrade and opens a notice whose callback, UpdateWeaponWaitTimeOk, applies it; currentInfo
 * carries the upgrade between the two. Back steps through screens and dialogs.
 */
using UnityEngine;
using System.Collections;
using Dorvotra.UI;
using System.Collections.Generic;
using System;

public class UIMainMenuManager : UIManager
{
    /// <summary>
    /// Real time before which no upgrade notice opens. MyStart sets it 1 second ahead, and each
    /// applied upgrade sets it 2.5 seconds ahead.
    /// </summary>
    private float waitOpenDialogTime = 0f;
    private float endTime = 1f;

    public GameObject BlackMaskObject;

    /// <summary>
    /// Additive scene load started by LoadAddScene, which MyStart waits on; it stays unset when
    /// LoadScene returns early.
    /// </summary>
    private AsyncOperation async;

    private ImportUpdateManager.UpdateWeaponInfo currentInfo;

    public override  void Init()
    {
        // Keys are the names given to GoNext and GoNextState; Dictionary.Add throws on a repeated
        // key.
        uiStateDict = new Dictionary<string, UIState>();
        uiStateDict.Add("UIMainMenu", new UIMainState());
        uiStateDict.Add("UIMainMission", new UIMainmissionState());
        uiStateDict.Add("UIChosseWeapon", new UIChosseWeaponState());
        uiStateDict.Add("UIEquipitemRequest", new UIEquipitemRequestState());
        uiStateDict.Add("UIDailyBouns", new UIDailyBounsState());
        uiStateDict.Add("UILottery", new UILotteryState());
        uiStateDict.Add("UIGoldMenu", new UIGoldMenuState());
        uiStateDict.Add("UIMoneyMenu", new UIMoneyMenuState());
        uiStateDict.Add("UISetting", new UISettingState());
        uiStateDict.Add("UIStore", new UIStoreState());
        uiStateDict.Add("UIStoreIndexMenu", new UIStoreIndexMenuState());
        uiStateDict.Add("UIWeaponUpgrade", new UIWeaponUpgradeState());
        uiStateDict.Add("UIAchievement", new UIAchievementMenuState());
        uiStateDict.Add("UIShootObject", new UIShootState());
        uiStateDict.Add("UILoading", new UILoadingState());
        uiStateDict.Add("UISpecialStore", new UISpecialStoreState());
        uiStateDict.Add("UISpecialMenu", new UISpecialMenuState());
    }

    /// <summary>
    /// Opens the purchase dialog for the first package whose name equals item; an unknown name
    /// opens nothing.
    /// </summary>
    private void OnPuscaseSuccess(string item)
    {
        List<PackageData> packageList = DataManager.GetPackageDataList();
        for(int k =0;k<packageList.Count;k++)
        {
            if(packageList[k].packageName == item)
            { 
                OpenDialog("BuyItemObject", null, null, packageList[k]);
            break;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // UILoading goes first, so it is the current state while the scene loads and MyStart
        // waits.
        GoNext("UILoading");

        LoadScene();

        StartCoroutine(MyStart());
    }

    private void LoadAddScene(string name)
    {
        if (SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(name))
        {
            SingletonDontDestoryUnity<AssetManager>.Instance.LoadAsset(name);
        }

                // The level load starts whether or not the asset check passed; only the LoadAsset
                // call depends on it.
                async = Application.LoadLevelAdditiveAsync(name);
    }

    private void LoadScene()
    {
        // Below LOW_1, no background scene is loaded and async stays unset.
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() < PerformanceManager.PerformanceLevel.LOW_1)
        {
            return;
        }

        RegionData data = DataManager.GetRegionData(PlayerDataManager.GetCurrentRegionName());

        System.TimeSpan currentTime = System.DateTime.Now.TimeOfDay;

        // Day runs strictly between 7 and 19 hours: 07:30 (7.5) counts as day, while exactly 07:00
        // and 19:00 count as night.
        if (currentTime.TotalHours > 7 && currentTime.TotalHours < 19)
        {
            if (SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(data.dayShowScenceName))
            {
                LoadAddScene(data.dayShowScenceName);
            }
            else
            {

                // If the region's scene cannot be loaded, the first listed region's scene is used;
                // the night branch does the same.
                RegionData defaultData = DataManager.GetRegionData(DataManager.GetRegionDataList()[0].RegionName);
                LoadAddScene(defaultData.dayShowScenceName);
            }
        }
        else
        {
            if (SingletonDontDestoryUnity<AssetManager>.Instance.IsCanLoadAsset(data.nightShowScenceName))
            {
                LoadAddScene(data.nightShowScenceName);
            }
            else
            {

                RegionData defaultData = DataManager.GetRegionData(DataManager.GetRegionDataList()[0].RegionName);
                LoadAddScene(defaultData.nightShowScenceName);
            }
        }
    }

    /// <summary>
    /// With dialogs open, back closes only the top one, and only if it is a SUGGEST dialog. With
    /// none open, it returns to the previous state. The exceptions are the main screen, which asks
    /// to close, and a screen without a usable previous state, which follows the fixed routes
    /// below.
    /// </summary>
    public override void Back(params object[] objects)
    {
        if (DialogList.Count == 0)
        {
            if (currentState != null && currentState.PreState != null && !(currentState.PreState is UILoadingState))
            {
                if (currentState is UIMainState)
                {
                    SingletonUnity<UIManager>.Instance.OpenDialog("UICloseDialog", null, null);
                }
                else
                {

                    BackState(currentState.PreState, false, objects);
                }
            }
            else if (currentState != null)
            {
                // Reached when there is no previous state or it is UILoading, as for the screen
                // MyStart opened. Store and upgrade screens return to weapon choice with the
                // current level data.
                if (currentState is UIStoreState)
                {
                    LevelData data = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
                    BackState(GetState("UIChosseWeapon"), false, data);
                }
                else if (currentState is UIWeaponUpgradeState)
                {
                    LevelData data = SingletonDontDestoryUnity<GameManger>.Instance.MyLevelManager.CurrentLevelData;
                    BackState(GetState("UIChosseWeapon"), false, data);
                }
                else if (currentState is UIMainmissionState)
                {
                    BackState(GetState("UIMainMenu"), false, objects);
                }
                else if (currentState is UIChosseWeaponState)
                {
                    BackState(GetState("UIMainMission"), false, objects);
                }
                else if (currentState is UIMainState)
                {
                    SingletonUnity<UIManager>.Instance.OpenDialog("UICloseDialog", null, null);
                }
            }
        }
        else
        {
            Dialog _suggestDialog = DialogList[DialogList.Count - 1];
            if (_suggestDialog.dialogType == Dialog.DialogType.SUGGEST)
            {
                _suggestDialog.CloseDialog();
            }
        }
    }

    /// <summary>
    /// Waits one frame, hides the fake loading view, and waits for the scene load unless
    /// performance is LOW_0. It then waits WaitTime seconds when positive, and only after that
    /// leaves UILoading.
    /// </summary>
    private IEnumerator MyStart()
    {
        yield return null;

        SingletonDontDestoryUnity<GameManger>.Instance.HideFakeLoading();
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() != PerformanceManager.PerformanceLevel.LOW_0)
        {
            yield return async;
            yield return null;
        }

        endTime = SingletonDontDestoryUnity<GameManger>.Instance.WaitTime();
        if (endTime > 0)
        {
            yield return new WaitForSeconds(endTime);
        }


        GameManger gameManger = SingletonDontDestoryUnity<GameManger>.Instance;

        if (gameManger.parameterList != null)
        {

            // parameterList, when set, becomes the target screen's arguments.
            GoNext(gameManger.CurrentStateStr, gameManger.parameterList.ToArray());
        }
        else
        {
            GoNext(gameManger.CurrentStateStr);
        }

        SingletonDontDestoryUnity<AudioManager>.Instance.PlayMusic(AudioManager.MenuMusic, true);
        // Paired with the removal in OnDestroy.
        SingletonDontDestoryUnity<GameManger>.Instance.onPurcasePackageSuccess += OnPuscaseSuccess;
        waitOpenDialogTime = Time.realtimeSinceStartup + 1.0f;
    }

    /// <summary>
    /// Creates the current weapon's model at the origin and hides it at once.
    /// </summary>
    private void PreLoadWeapon()
    {
        WeaponTableData currentWeaponData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon());
        SingletonUnity<UIShowWeaponModel>.Instance.OnlyCreateWeapon(currentWeaponData, Vector3.zero, Vector3.zero, 1);
        SingletonUnity<UIShowWeaponModel>.Instance.SetWeaponActive(false);
    }

    protected override void OnDestroy()
    {
        // Reads Instance only when Exists is true.
        if (SingletonDontDestoryUnity<GameManger>.Exists)
        {
            SingletonDontDestoryUnity<GameManger>.Instance.onPurcasePackageSuccess -= OnPuscaseSuccess;
        }

        base.OnDestroy();
    }

    public override void Update()
    {
        base.Update();
        updateImportTimeArrive();
    }

    /// <summary>
    /// Applies a finished weapon upgrade: removes the pending entry, raises that upgrade slot by
    /// one, saves it, tells the open screen, and delays the next notice 2.5 seconds.
    /// </summary>
    public void UpdateWeaponWaitTimeOk(object type)
    {
        Singleton<ImportUpdateManager>.Instance.DeletaWeaponInfo(currentInfo);

        // currentInfo was filled by UpdateWaitTimeOk in updateImportTimeArrive when the notice
        // opened.
        long weaponState = PlayerDataManager.GetWeaponState(currentInfo.TableName);

        // Reads slot Index's level from the weapon's long state and builds a state with that level
        // one higher, e.g. level 2 becomes 3.
        int oldIndex = PlayerDataManager.GetUpgrade(weaponState, currentInfo.Index);
        long newValue = PlayerDataManager.SetUpgrade(weaponState, currentInfo.Index, oldIndex + 1);

        PlayerDataManager.SaveWeaponState(currentInfo.TableName, newValue);
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(currStateName).SendMessage(currentInfo);
        waitOpenDialogTime = Time.realtimeSinceStartup + 2.5f;
    }

    private void updateImportTimeArrive()
    {
        // The checks run left to right and stop at the first false. So UpdateWaitTimeOk, which
        // refills currentInfo, is reached only once no dialog is open and the delay has passed.
        // The notice also waits while the screen is locked, in shooting or loading, or a guide is
        // running.
        if (!IsHaveDialog() && (waitOpenDialogTime - Time.realtimeSinceStartup) < 0.0f &&
            Singleton<ImportUpdateManager>.Instance.UpdateWaitTimeOk(out currentInfo) &&
            currentState.Enable && !(currentState is UIShootState) && !MainGuideManager.Instance.isGuideIng &&
            !(currentState is UILoadingState)
            )
        {
            OpenDialog("ImportArrives", UpdateWeaponWaitTimeOk, null, currentInfo);
        }
        
    }
}
