/*
 * Walks the menu scene from its loading screen through the main menu, its buttons, the top bar,
 * the back key, the daily bonus, settings, achievements and special offers. Each test writes its
 * saved player, starts the menu scene and clicks UI objects by name. After each click, waits give
 * screen changes time to finish before the current UIManager state is read. Loops over button
 * tables rely on every screen returning to UIMainMenu before the next click. Offer expiry is
 * tested by writing a FirstStart four days back into PlayerPrefs mid-test, before the next screen
 * is opened.
 */
using System;
using System.Linq;
using Dorvotra.UI;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 4: the menu's start, navigation, main menu buttons and the top bar.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void MenuStartShowsATipWhileLoadingThenTheMainMenuWithTheTopBar()
    {
        SavedPlayer("CoinsOne=2500", "CoinsTwo=40", "PlayerValue=250", "Energy=12", "MoreGameTips=1");
        Host.Start();
        // Right after the start only the loading screen shows; the back button and the menu info
        // are not up yet.
        Assert.Equal("UILoading", Screen());
        Assert.False(Shown("BackButtonObject"));
        Assert.False(Shown("MenuInfoStateObject"));
        // The tip is accepted if it is the data tip or either of two fixed lines.
        Assert.Contains(Text("helpTipsLable"), new[] { DataManager.GetTipsData(false).Content, "Shots that miss make the animals wary.", "Thermal goggles show animals hiding in the dark." });
        Host.Wait(3);
        Assert.Equal("UIMainMenu", Screen());
        Assert.False(Shown("UILoading"));
        Assert.Equal("2500", Text("UICoinsOneLabel"));
        Assert.Equal("40", Text("UICoinsTwoLabel"));
        Assert.Equal("Level 3", Text("UILevelLabel"));
        Assert.Equal("12/15", Text("UIEnerguLabel"));
        Assert.Equal(AudioManager.MenuMusic, SingletonDontDestoryUnity<AudioManager>.Instance.CurrentMusic);
        // The base player has used today's free spin and claimed today's bonus, and MoreGameTips=1
        // is given, so none of the three tips shows.
        Assert.False(Shown("UIDailyBounsTipsObject") || Shown("UILotteryTipsObject") || Shown("UIMoreGameTips"));
        // Errors are checked here as well as in Dispose, so a failure points at the start-up.
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void BackClosesASuggestDialogFirstThenWalksBackAndAtTheMainMenuOpensTheCloseDialog()
    {
        SavedPlayer();
        StartMenu();
        Click("main_menu_play_button_bk");
        Host.Wait(1);
        Click("main_mission_level_button_bk");
        Host.Wait(1);
        Assert.Equal("UIChosseWeapon", Screen());
        // A further second lets the weapon screen raise its suggest dialog.
        Host.Wait(1);
        Assert.True(Manager().IsHaveDialog());
        // The first Escape only closes the dialog and leaves the screen as it was.
        Host.Key(KeyCode.Escape);
        Assert.False(Manager().IsHaveDialog());
        Assert.Equal("UIChosseWeapon", Screen());
        Host.Key(KeyCode.Escape);
        Host.Wait(1);
        Assert.Equal("UIMainMission", Screen());
        Click("ui_top_menu_back_button_bk");
        Host.Wait(1);
        Assert.Equal("UIMainMenu", Screen());
        Assert.True(Shown("UIMainMenu"));
        Assert.False(Shown("UIMainMission"));
        // At the main menu, Escape opens the close dialog instead of leaving the screen.
        Host.Key(KeyCode.Escape);
        Host.Wait(1);
        Assert.Equal("UIMainMenu", Screen());
        Assert.NotNull(Host.Find("UICloseDialog"));
        Assert.True(Manager().IsHaveDialog());
    }

    [Fact]
    public void ANewPlayerSeesTheDailyBonusAndTheLotteryOnceAndPlayStartsTheTutorialHunt()
    {
        // No SavedPlayer here, so the run starts with no PlayerPrefs.txt, as a new player.
        Host.Start();
        Host.Wait(1.5f);
        Assert.True(Shown("UIDailyBounsTipsObject") && Shown("UILotteryTipsObject") && Shown("UIMoreGameTips"));
        Host.Wait(1.5f);
        Assert.Equal("UIDailyBouns", Screen());
        Click("daily_bouns_close_button_bk");
        Host.Wait(3);
        Assert.Equal("UILottery", Screen());
        // The waiting guide step holds Escape back; the top bar's back button still works.
        Host.Key(KeyCode.Escape);
        Assert.Equal("UILottery", Screen());
        Click("ui_top_menu_back_button_bk");
        Host.Wait(3);
        Assert.Equal("UIMainMenu", Screen());
        // The tutorial waits at its start step, so Play loads HuntLevel01 straight into its
        // preview instead of opening the missions screen.
        Assert.True(MainGuideManager.Instance.GuideState<MainGuideManager.WaitStart>());
        Click("main_menu_play_button_bk");
        Host.Wait(0.5f);
        Assert.Equal("HuntLevel01", Application.loadedLevelName);
        Assert.Equal("GameInPreviewObject", Screen());
        Assert.Equal("Level01", Game().MyLevelManager.CurrentLevelData.LevelName);
    }

    [Fact]
    public void MainMenuButtonsOpenTheirScreens()
    {
        SavedPlayer();
        StartMenu();
        Assert.Equal("UIMainMenu", Screen());
        string[][] buttons =
        {
            new[] { "main_menu_play_button_bk", "UIMainMission" },
            new[] { "main_menu_lottery_button_bk", "UILottery" },
            new[] { "main_menu_achievement_button_bk", "UIAchievement" },
            new[] { "main_menu_store_button_bk", "UIStoreIndexMenu" },
            new[] { "main_menu_weapon_sales_button_bk", "UISpecialStore" },
        };
        foreach (string[] button in buttons)
        {
            Click(button[0]);
            Host.Wait(1);
            Assert.Equal(button[1], Screen());
            Assert.True(Shown(button[1]));
            Host.Key(KeyCode.Escape);
            Host.Wait(1);
            Assert.Equal("UIMainMenu", Screen());
        }
        // Visiting the special store writes SpecialOfferWeek as 0. The -1 default tells a write
        // apart from a missing key.
        Assert.Equal(0, PlayerPrefs.GetInt("SpecialOfferWeek", -1));
        Click("main_menu_more_game_button_bk");
        // More games shows an ad, clears the more-games tip and records its analytics event.
        Assert.Equal("more games", AdsService.Showing);
        Assert.False(Shown("UIMoreGameTips"));
        Assert.Contains(GameManger.FlurryMoreGameClick, AnalyticsService.Events);
    }

    [Fact]
    public void TopBarButtonsCountUpAndShowTheEnergyAndOfferCountdowns()
    {
        long twoMinutesAgo = DateTime.UtcNow.AddMinutes(-2).Ticks;
        SavedPlayer("Energy=10", "EnergyTime=" + twoMinutesAgo);
        StartMenu();
        Assert.Equal("10/15", Text("UIEnerguLabel"));
        // Ten of fifteen energy, with the refill clock two minutes back, shows a countdown
        // starting "00:02:5".
        Assert.StartsWith("00:02:5", Text("UIEnergyTimeLabel"));
        Assert.StartsWith("71:5", Text("LimitTimeLabel"));
        Assert.False(Shown("BackButtonObject"));

        // The label counts up instead of jumping. The balance shown 1 s later, 4500, less the 3000
        // added gives a starting balance of 1500, and one frame in it already reads 1650.
        PlayerDataManager.AddCoinsOne(3000);
        Host.Wait(Host.FrameTime);
        Assert.Equal("1650", Text("UICoinsOneLabel"));
        Host.Wait(1);
        Assert.Equal("4500", Text("UICoinsOneLabel"));

        // The options button comes back on the main menu after a screen that hides it, and an
        // offer that has run out leaves no countdown there.
        PlayerPrefs.SetString("FirstStart", DateTime.UtcNow.AddDays(-4).Ticks.ToString());
        string[][] buttons =
        {
            new[] { "ui_top_menu_gold_bk", "UIGoldMenu" },
            new[] { "ui_top_menu_options_button_bk", "UISetting" },
            new[] { "ui_top_menu_coins_bk", "UIMoneyMenu" },
            new[] { "ui_top_menu_special_offer_bk", "UISpecialMenu" },
        };
        foreach (string[] button in buttons)
        {
            Click(button[0]);
            Host.Wait(1);
            Assert.Equal(button[1], Screen());
            // Settings hides the whole top bar and is closed with Escape. The other screens show
            // the back button and hide the offer object, and are left through that back button.
            if (button[1] == "UISetting")
            {
                Assert.False(Shown("UITopMenu"));
                Host.Key(KeyCode.Escape);
            }
            else
            {
                Assert.True(Shown("BackButtonObject"));
                Assert.False(Shown("SpecialOfferObject"));
                Click("ui_top_menu_back_button_bk");
            }
            Host.Wait(1);
            Assert.Equal("UIMainMenu", Screen());
        }
        // With FirstStart four days back, the offer countdown is gone from the main menu.
        Assert.False(Shown("LeftTimeObject"));
        Click("ui_top_menu_hunting_pass_bk");
        Assert.True(Shown("HuntingPassDialog"));
        // The pass dialog's price label is checked against the dialog's own Price constant.
        Assert.Equal(HuntingPassDialog.Price.ToString(), Text("priceLabel"));
    }

    [Fact]
    public void TheExitDialogClosesOnNoOpensMoreGamesAndQuitsOnYes()
    {
        SavedPlayer();
        StartMenu();
        Host.Key(KeyCode.Escape);
        Assert.True(Shown("UICloseDialog"));
        Click("No");
        Assert.False(Shown("UICloseDialog"));
        Assert.False(Manager().IsHaveDialog());
        // Opening the missions and coming back checks that the close dialog is not raised by a
        // back that only leaves a screen.
        Click("main_menu_play_button_bk");
        Host.Wait(1);
        Host.Key(KeyCode.Escape);
        Host.Wait(1);
        Assert.Equal("UIMainMenu", Screen());
        Host.Key(KeyCode.Escape);
        Host.Wait(1);
        // The more-games anchor in the close dialog sits with a y offset of 0.
        Assert.Equal(0f, Host.Find("MoreGameAnchor").GetComponent<UIAnchor>().relativeOffset.y);
        Click("MoreGame");
        Assert.Equal("more games", AdsService.Showing);
        Assert.False(UnityHost.HasQuit);
        // Only Yes quits; the More Game click before it must leave HasQuit false.
        Click("Yes");
        Assert.True(UnityHost.HasQuit);
    }

    [Fact]
    public void OnANewDayTheDailyBonusOpensByItselfAndGrantsTodaysRewardOnce()
    {
        // The last bonus was yesterday and one day has been counted, so today is Day 2 and the
        // screen opens by itself.
        SavedPlayer("BounsDay=" + DateTime.UtcNow.AddDays(-1).ToString("yyyyMMdd"), "BounsCount=1");
        StartMenu();
        Assert.Equal("UIDailyBouns", Screen());
        Assert.False(Shown("UITopMenu"));
        Assert.Equal("Day 2", Text("TodayLabel"));
        Assert.Equal("x300", Text("DayNumLabel[0]"));
        Click("daily_bouns_get_button_bk");
        // Today's reward is one stun drink, which takes the count from 1 to 2. The dialog then
        // shows x1 with the sleep icon.
        Assert.Equal(2, PlayerDataManager.GetCurrentDrink());
        Assert.Equal("x1", Text("NumLabel"));
        Assert.Equal("UI_icon_sleep", Host.Find("IconSprite").GetComponent<UISprite>().spriteName);
        Click("Yes");
        // After claiming, the get button refuses further clicks.
        Assert.False(Host.Click("daily_bouns_get_button_bk"));
        Click("daily_bouns_close_button_bk");
        Host.Wait(3);
        Assert.Equal("UIMainMenu", Screen());
        Assert.False(Shown("UIDailyBounsTipsObject"));
        Click("main_menu_daily_bouns_button_bk");
        Host.Wait(1);
        Assert.Equal("Day 2", Text("TodayLabel"));
        // Opened again from the menu button, the screen still shows Day 2 and grants nothing, so
        // the drink count stays at 2.
        Assert.False(Host.Click("daily_bouns_get_button_bk"));
        Assert.Equal(2, PlayerDataManager.GetCurrentDrink());
    }

    [Fact]
    public void SettingsSetThePerformanceLevelThatTheHuntUses()
    {
        SavedPlayer();
        StartMenu();
        Click("ui_top_menu_options_button_bk");
        Host.Wait(1);
        Assert.Equal("Medium", Text("PerformanceLabel"));
        Click("setting_low_button_bk");
        Assert.Equal("Low", Text("PerformanceLabel"));
        Click("setting_close_button_bk");
        Host.Wait(1);
        Assert.Equal("UIMainMenu", Screen());
        // The hunt is started through GameManger.StartHunt, not the play button, so the Low
        // setting saved by the settings screen is what the level reads.
        Game().StartHunt(Level("Level02"));
        Host.Wait(0.5f);
        Host.Tap();
        Assert.False(Shown("UIInfraredGameObject"));
        Host.Key(KeyCode.A);
        Host.Key(KeyCode.A);
        Assert.Equal("Deer 1/2", Text("UILabelshowObjectData"));
        // On Low, a kill still counts but no blood effect is ever instantiated.
        Assert.DoesNotContain(UnityHost.Objects, o => o.name == "Blood_FX(Clone)");
    }

    [Fact]
    public void AchievementsListTheirCountsAgainstTheirTargets()
    {
        SavedPlayer("Achievement_Battery=3");
        StartMenu();
        Click("main_menu_achievement_button_bk");
        Host.Wait(1);
        // The saved Achievement_Battery=3 leaves Stunner at 0/1 and Night Owl, the third row, at
        // 1/1.
        Assert.Equal("Stunner", Text("AchievementNameLabel[0]"));
        Assert.Equal("0/1", Text("AchievementCountLabel[0]"));
        Assert.Equal("Night Owl", Text("AchievementNameLabel[2]"));
        Assert.Equal("1/1", Text("AchievementCountLabel[2]"));
    }

    [Fact]
    public void SpecialOffersListThePackagesWithTimeLeftAndBuyThroughTheStore()
    {
        SavedPlayer();
        StartMenu();
        Click("ui_top_menu_special_offer_bk");
        Host.Wait(1);
        Assert.Equal("starter_package", Text("PackageNameLabel[0]"));
        Assert.StartsWith("71:5", Text("LeftTimeLabel[0]"));
        Click("BuyButton[0]");
        // Buying passes the package name to the billing service as the only request, and no dialog
        // opens.
        Assert.Equal(new[] { "starter_package" }, BillingService.Requests);
        Assert.False(Manager().IsHaveDialog());
        // An offer whose time has run out leaves no row.
        PlayerPrefs.SetString("FirstStart", DateTime.UtcNow.AddDays(-4).Ticks.ToString());
        // Leaving and reopening the screen rebuilds its rows, so the expired offer is read afresh.
        Click("ui_top_menu_back_button_bk");
        Host.Wait(1);
        Click("ui_top_menu_special_offer_bk");
        Host.Wait(1);
        Assert.False(Shown("PackageNameLabel[0]"));
    }
}
