using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kept across scenes: the level in play and the player, the way from scene to scene through
/// "Empty", the menu's start state, and the hand-offs to the ads, analytics and store services.
/// </summary>
public class GameManger : SingletonDontDestoryUnity<GameManger>
{
    #region analytics event names

    public const string FlurrryLevelTitle = "level";
    public const string FlurrryWeaponStoreTitle = "weapon_store";
    public const string FlurryWeaponStoreEnter = "weapon_store_enter";
    public const string FlurryAchievementEvent = "achievement";
    public const string FlurryAchievementEnter = "achievement_enter";
    public const string FlurryBuyJumpEvent = "buy_jump";
    public const string FlurryEnergyEvents = "energy";
    public const string FlurryEnergyEmptyTips = "energy_empty";
    public const string FlurryIapEvents = "iap";
    public const string FlurrySpecialOfferEnter = "special_offer_enter";
    public const string FlurryLotteryEvent = "lottery";
    public const string FlurryLotteryShow = "lottery_show";
    public const string FlurryLotteryClickEnter = "lottery_enter";
    public const string FlurryLotteryJoin = "lottery_join";
    public const string FlurryMoreGameClick = "more_game";
    public const string FlurryPlayerLevelEvent = "player_level";
    public const string FlurryPropEvent = "prop";
    public const string FlurryDrinkUse = "drink_use";
    public const string FlurryDrinkGameInBuy = "drink_buy";
    public const string FlurryAutoShotingUse = "autoshot_use";
    public const string FlurryAutoShotingGameInBuy = "autoshot_buy";
    public const string FlurryBatteryUse = "battery_use";
    public const string FlurryBatteryGameInBuy = "battery_buy";
    public const string FlurrySummonerUse = "summoner_use";
    public const string FlurrySummonerGameInBuy = "summoner_buy";

    #endregion

    public const string MainScenceName = "MainMenu";

    public const string EmptyScenceName = "Empty";

    /// <summary>
    /// The pause screen's time scale: near zero, so the game stands while timeScale stays above 0.
    /// </summary>
    public static float gamePauseScale = 0.0000001f;

    /// <summary>
    /// The loading screen stays up at least this long.
    /// </summary>
    public const float MinLoadingTime = 1.5f;

    public LevelManager MyLevelManager = new LevelManager();

    public Player Player;

    public string NextScenceName = MainScenceName;

    public string CurrentStateStr = "UIMainMenu";

    public List<object> parameterList;

    public Action<string> onPurcasePackageSuccess;

    public static bool isMainScence()
    {
        return Application.loadedLevelName == MainScenceName;
    }

    protected override void Awake()
    {
        base.Awake();
        MainGuideManager.Instance.Clear();
        CheckGuide();
    }

    void Update()
    {
        MyLevelManager.Update(Time.deltaTime);
    }

    /// <summary>
    /// "Empty" goes straight on to NextScenceName; the menu starts the guide of a new player.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName == EmptyScenceName)
        {
            PlayerDataManager.loadingStartTime = Time.realtimeSinceStartup;
            Application.LoadLevel(NextScenceName);
        }
        CheckGuide();
    }

    private void CheckGuide()
    {
        if (isMainScence() && !PlayerDataManager.GetBaseGuideState())
        {
            MainGuideManager.Instance.StartGuide<MainGuideManager.WaitStart>();
        }
    }

    #region game flow

    public void CreaterPlayer(string weaponName)
    {
        Player = new GameObject("Player").AddComponent<Player>();
        Player.Init(weaponName);
    }

    /// <summary>
    /// Makes the level current and loads its scene through "Empty".
    /// </summary>
    public void StartHunt(LevelData levelData)
    {
        MyLevelManager.CurrentLevelData = levelData;
        LoadScence(levelData.ScenceName);
    }

    public void StartLevel()
    {
        MyLevelManager.StartLevel();
    }

    public void SetGameStateNone()
    {
        MyLevelManager.SetStateNone();
    }

    /// <summary>
    /// Makes the next level of the region current and goes back to the menu, at the weapon choice
    /// for it.
    /// </summary>
    public void SetNext()
    {
        LevelData current = MyLevelManager.CurrentLevelData;
        List<LevelData> levels = DataManager.GetLevelDataList(current.RegionName);
        int index = levels.IndexOf(current);
        if (index + 1 < levels.Count)
        {
            MyLevelManager.CurrentLevelData = levels[index + 1];
        }
        MyLevelManager.SetStateNone();
        CurrentStateStr = "UIChosseWeapon";
        parameterList = new List<object> { MyLevelManager.CurrentLevelData };
        LoadScence(MainScenceName);
    }

    public void ExitGamein()
    {
        MyLevelManager.SetStateNone();
        CurrentStateStr = "UIMainMission";
        parameterList = null;
        LoadScence(MainScenceName);
    }

    private void LoadScence(string name)
    {
        NextScenceName = name;
        Application.LoadLevel(EmptyScenceName);
    }

    public void UnloadResources()
    {
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// What is left of the loading screen's minimum time.
    /// </summary>
    public float WaitTime()
    {
        return Mathf.Max(0f, PlayerDataManager.loadingStartTime + MinLoadingTime - Time.realtimeSinceStartup);
    }

    /// <summary>
    /// No loading picture is drawn between scenes here, so there is nothing to hide.
    /// </summary>
    public void HideFakeLoading()
    {
    }

    #endregion

    #region ads and analytics

    public void FlurrySend(string eventName)
    {
        AnalyticsService.LogEvent(eventName, null, null);
    }

    public void FlurrySend(string eventName, string key, string value)
    {
        AnalyticsService.LogEvent(eventName, key, value);
    }

    public void showFeatureView(int position)
    {
        AdsService.ShowFeatureView(position);
    }

    public void DisableFeatureView()
    {
        AdsService.HideFeatureView();
    }

    public void ShowFullScreen()
    {
        AdsService.ShowFullScreen();
    }

    public void ShowGameInFullScreen()
    {
        AdsService.ShowFullScreen();
    }

    public bool CanShowUnityAds()
    {
        return AdsService.IsVideoReady();
    }

    public void ShowUnityAds()
    {
        AdsService.ShowVideo();
    }

    public void DirectToMoreGame()
    {
        AdsService.OpenMoreGames();
    }

    #endregion

    #region purchases

    /// <summary>
    /// Asks the store for the product; only the store's yes grants it.
    /// </summary>
    public void Purchase(int index)
    {
        BillingService.Purchase(PlayerDataManager.IapItem[index], OnPurchaseSuccess, OnPurchaseFailed);
    }

    /// <summary>
    /// Completes a purchase without the store, in the Unity editor only.
    /// </summary>
    public void TestPurcase(string productId)
    {
        if (Application.isEditor)
        {
            OnPurchaseSuccess(productId);
        }
    }

    private void OnPurchaseSuccess(string productId)
    {
        int index = Array.IndexOf(PlayerDataManager.IapItem, productId);
        if (index >= 0 && index < 6)
        {
            PlayerDataManager.AddCoinsOne(PlayerDataManager.MoneyCoinsItems[index]);
        }
        else if (index >= 6 && index < 12)
        {
            PlayerDataManager.AddConisTwo(PlayerDataManager.DiamondCoinsItems[index - 6]);
        }
        else if (onPurcasePackageSuccess != null)
        {
            onPurcasePackageSuccess(productId);
        }
    }

    private void OnPurchaseFailed(string productId)
    {
        FlurrySend(FlurryIapEvents, "unpaid", productId);
    }

    #endregion
}
