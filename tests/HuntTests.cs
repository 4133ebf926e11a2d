/*
 * Drives hunts through their preview, HUD, item buttons, in-game shop and pause screen, and checks
 * labels, screen names, saved item counts and engine time. Most tests start with StartHunt, which
 * loads the level scene and taps past the preview. The preview test uses Host.Start directly so it
 * can look at the preview before tapping. Saved-player lines given to SavedPlayer are appended to
 * its base list, so a line such as BatteryGuide=0 follows BatteryGuide=1 in the file, and these
 * tests expect the later value to take effect.
 */
using System;
using System.Linq;
using Dorvotra.UI;
using UnityEngine;
using Xunit;

/// <summary>Jobs 11 to 15: the preview, the HUD, its items, the in-game shop and the pause.</summary>
public class HuntTests : GameTest
{
    /// <summary>
    /// Reads the weapon from the current GameManger singleton on each call, so it reflects whatever
    /// the player holds at that moment.
    /// </summary>
    private static Weapon Weapon()
    {
        return Game().Player.Weapon;
    }

    [Fact]
    public void ThePreviewShowsTheTargetAndRewardAndATapStartsTheHunt()
    {
        SavedPlayer();
        Host.Start("HuntLevel02");
        Host.Wait(0.5f);
        Assert.Equal("GameInPreviewObject", Screen());
        Assert.Equal("Hunt 2 Deer in 90 seconds", Text("ObjectShowLabel"));
        Assert.Equal("400", Text("RewardUILabel"));
        Assert.True(SingletonUnity<PlayerCamera>.Instance.IsShowCase);
        // The level stays in NONE while the preview shows, and only the tap moves it to
        // LEVEL_RUNNING.
        Assert.Equal(LevelManager.LevelState.NONE, Game().MyLevelManager.CurrentLeveState);
        Host.Tap();
        Assert.Equal("GameInObject", Screen());
        Assert.False(Shown("ScopeSight"));
        Assert.Equal(LevelManager.LevelState.LEVEL_RUNNING, Game().MyLevelManager.CurrentLeveState);
        Assert.Contains("level:level_enter=Level02", AnalyticsService.Events);

        // A level with no showcase skips the preview and ends its guide step all the same.
        UnityHost.Reset();
        SavedPlayer("BaseGuide=0");
        Host.Start("HuntLevel04");
        Host.Wait(0.5f);
        Assert.Equal("GameInObject", Screen());
        Assert.False(MainGuideManager.Instance.isGuideIng);
    }

    [Fact]
    public void TheHudShowsBulletsGoalAndTimeAndItsButtonsAimShootLoadAndWalk()
    {
        SavedPlayer();
        StartHunt("Level02");
        Assert.Equal("5/5", Text("UICurrentBulletLabel"));
        Assert.Equal("Deer 0/2", Text("UILabelshowObjectData"));
        // The 90-second limit has begun counting down, so the label already reads below 01:30.
        Assert.StartsWith("01:29.", Text("UIGameProggressTime"));

        Host.Drag(100, 0);
        Assert.True(SingletonUnity<PlayerCamera>.Instance.transform.forward.x > 0.15f);
        Host.Drag(-100, 0);
        // Dragging back by the same amount returns forward.x to 0 within three decimals.
        Assert.Equal(0f, SingletonUnity<PlayerCamera>.Instance.transform.forward.x, 3);

        Click("SightButtonGameObject");
        Assert.True(Weapon().IsScopeEnable);
        Assert.True(Shown("ScopeSight"));
        Assert.False(Shown("LeftGoGameObject"));
        // The animal name label is checked one frame later, after the scope view has looked at
        // what is in sight.
        Host.Wait(Host.FrameTime);
        Assert.Equal("Deer", Text("ShowAnimaNameLabel"));

        // Two A presses spend one bullet, 5/5 to 4/5, and take one deer. The shot button then
        // stays disabled until reloading.
        Host.Key(KeyCode.A);
        Host.Key(KeyCode.A);
        Assert.Equal("4/5", Text("UICurrentBulletLabel"));
        Assert.Equal("Deer 1/2", Text("UILabelshowObjectData"));
        Assert.True(Host.Find("ShotButtonGameObject").GetComponent<UIButton>().isEnabled == false);
        // Half a second later nothing has reloaded by itself, and the name label has cleared.
        Host.Wait(0.5f);
        Assert.Equal("4/5", Text("UICurrentBulletLabel"));
        Assert.Equal(string.Empty, Text("ShowAnimaNameLabel"));
        Click("UIReloadButton");
        // The reload click plus 1.1 s brings the magazine back to 5/5.
        Host.Wait(1.1f);
        Assert.Equal("5/5", Text("UICurrentBulletLabel"));

        // Turning the scope off brings the walk buttons back.
        Click("SightButtonGameObject");
        Assert.True(Shown("RightGoGameObject"));
        Click("RightGoGameObject");
        Host.Wait(1);
        Click("RightGoGameObject");
        // Two right clicks a second apart leave the camera between 1.8 and 2.3 on x.
        Assert.InRange(SingletonUnity<PlayerCamera>.Instance.transform.position.x, 1.8f, 2.3f);

        // Setting 5.5 s left and waiting 1 s leaves 4.5 s, by which point the time-up sound has
        // played.
        Game().MyLevelManager.CurrentLevelTime = 5.5f;
        Host.Wait(1);
        Assert.Contains(AudioManager.UITimeup, SingletonDontDestoryUnity<AudioManager>.Instance.Played);
        Host.Key(KeyCode.Escape);
        Assert.Equal("UIPause", Screen());
    }

    [Fact]
    public void HudItemsAreUsedOrOpenTheBuyScreenWhenNoneAreLeft()
    {
        SavedPlayer("BatteryGuide=0");
        StartHunt("Level02");
        // The base player has one stun drink: using it leaves 0, the label switches to "+", and
        // every animal's notice becomes NoticeStun.
        Click("UIDrinkButton");
        Assert.Equal(0, PlayerDataManager.GetCurrentDrink());
        Assert.Equal("+", Text("UIDrinkLabel"));
        Assert.All(ListedUnity<Animal>.ALL, a => Assert.Equal(Animal.NoticeStun, a.Notice));
        Assert.Equal("Stunner", Text("NameLabel"));

        Click("AutoButton");
        Assert.Equal(0, PlayerDataManager.GetCurrentAutoShot());
        // Aim&Shoot takes a deer on its own, 0/2 to 1/2, and uses the only auto-shot item.
        Assert.Equal("Deer 1/2", Text("UILabelshowObjectData"));
        Host.Wait(0.5f);

        Click("NightVisionButton");
        Assert.Equal(InfraredManager.ViewMode.Infrared, SingletonUnity<ViewManager>.Instance.CurrentViewMode);
        // After 20 s of infrared view the battery tip guide step is active, because this player's
        // BatteryGuide is 0, and the charge bar is between 0.65 and 0.7.
        Host.Wait(20f);
        Assert.True(MainGuideManager.Instance.GuideState<MainGuideManager.BatteryUseTips>());
        Assert.InRange(Host.Find("InfraredSlider").GetComponent<UISprite>().fillAmount, 0.65f, 0.7f);
        Click("UIBatteryButton");
        Assert.Equal(0, PlayerDataManager.GetCurrentBattery());
        Assert.True(PlayerDataManager.GetBatteryGuideState());
        // The coolant fills the charge again, once: its button takes no second click.
        Assert.InRange(Host.Find("InfraredSlider").GetComponent<UISprite>().fillAmount, 0f, 0.01f);
        Assert.False(Host.Click("UIBatteryButton"));
        Assert.Equal("GameInObject", Screen());
        Assert.False(Shown("UIInfraredNoUseOBject"));
        // 30.5 s more drains the new charge: the no-use marker appears and the view falls back to
        // Normal.
        Host.Wait(30.5f);
        Assert.True(Shown("UIInfraredNoUseOBject"));
        Assert.Equal(InfraredManager.ViewMode.Normal, SingletonUnity<ViewManager>.Instance.CurrentViewMode);

        // With no drinks left, the drink button opens the buy screen instead, and time runs at the
        // game's pause scale there.
        Click("UIDrinkButton");
        Host.Wait(0.1f);
        Assert.Equal("UIGameInBuy", Screen());
        Assert.Equal("Stun Grenade", Text("titleLabel"));
        Assert.Equal(GameManger.gamePauseScale, Time.timeScale);
        // After ButtonOne, the auto button opens the same buy screen for its own item, titled
        // Aim&Shoot.
        Click("ButtonOne");
        Click("AutoButton");
        Host.Wait(0.1f);
        Assert.Equal("Aim&Shoot", Text("titleLabel"));
    }

    [Fact]
    public void OnAHareLevelTheStunButtonIsOffAndTheWalkButtonsHideInMotionMode()
    {
        SavedPlayer();
        StartHunt("Level06");
        // On the hare level the stun button is disabled, so the click is refused and the drink
        // count stays at 1.
        Assert.False(Host.Find("UIDrinkButton").GetComponent<UIButton>().isEnabled);
        Assert.False(Host.Click("UIDrinkButton"));
        Assert.Equal(1, PlayerDataManager.GetCurrentDrink());
        // This level runs in motion mode, where the walk buttons are hidden.
        Assert.False(Shown("LeftGoGameObject"));
    }

    [Fact]
    public void AimAndShootWithNoAnimalInViewSaysSoAndKeepsTheItem()
    {
        SavedPlayer();
        StartHunt("Level02");
        // An 1800-pixel drag turns the view away from every animal, so Aim&Shoot finds no target
        // and the item count stays at 1.
        Host.Drag(1800, 0);
        Click("AutoButton");
        Assert.Equal(1, PlayerDataManager.GetCurrentAutoShot());
        Assert.StartsWith("Target Not in View", Text("ContentLabel"));
    }

    [Fact]
    public void TheInGameShopSellsAnItemForItsCurrencyAndAShortfallOpensTheRightShop()
    {
        // The player starts with no drinks or auto-shots and 5 of the second currency.
        SavedPlayer("Drink=0", "AutoShot=0", "CoinsTwo=5");
        StartHunt("Level02");
        Click("UIDrinkButton");
        // The stun drink is bought with the first currency: the purchase leaves 1150, returns to
        // the hunt, and uses the drink 0.2 s later.
        Click("ButtonTwo_buy_use");
        Assert.Equal(1150, PlayerDataManager.GetCurrentCoinsOne());
        Assert.Equal("GameInObject", Screen());
        Host.Wait(0.2f);
        Assert.Equal(0, PlayerDataManager.GetCurrentDrink());
        Assert.All(ListedUnity<Animal>.ALL, a => Assert.Equal(Animal.NoticeStun, a.Notice));

        Click("AutoButton");
        // The auto-shot's price is more than the 5 held, so the buy opens the gold shop and
        // neither the currency nor the item count changes.
        Click("ButtonTwo_buy_use");
        Host.Wait(1);
        Assert.Equal("UIGoldMenu", Screen());
        Assert.Equal(5, PlayerDataManager.GetCurrentCoinsTwo());
        Assert.Equal(0, PlayerDataManager.GetCurrentAutoShot());
        // Back from the shop, at the paused time scale, returns to the buy screen.
        Click("ui_top_menu_back_button_bk");
        Host.Wait(1);
        Assert.Equal("UIGameInBuy", Screen());
    }

    [Fact]
    public void PauseResumesExitsToTheMissionsOrRetriesWithEnergy()
    {
        SavedPlayer();
        StartHunt("Level02");
        Host.Key(KeyCode.Escape);
        Assert.Equal("UIPause", Screen());
        Assert.Equal("Deer 0/2", Text("ShowMissionInfoLabel"));
        // The energy label shows the -3 a retry costs.
        Assert.Equal("-3", Text("EnergyLabel"));
        // Pause is checked against a small bound rather than exact zero, since the pause scale is
        // GameManger.gamePauseScale.
        Assert.True(Time.timeScale < 0.001f);
        Click("ResumeButton_bk");
        Assert.Equal("GameInObject", Screen());
        Assert.Equal(1f, Time.timeScale);

        // Clicking the HUD's pause object opens the pause screen again, without Escape.
        Click("UIPauseGameObject");
        Click("RetryButton_bk");
        // Energy is already 12 right after the retry click, before the level has reloaded.
        Assert.Equal(12, PlayerDataManager.GetPlayerEnergy());
        Host.Wait(0.5f);
        Assert.Equal("HuntLevel02", Application.loadedLevelName);
        Assert.Equal("GameInPreviewObject", Screen());

        Host.Tap();
        Host.Key(KeyCode.Escape);
        Click("ExitButton_bk");
        // 2.5 s covers loading the main menu scene, which opens at the missions screen.
        Host.Wait(2.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal("UIMainMission", Screen());
    }

    [Fact]
    public void ARetryWithoutEnergyOpensTheHuntingPassDialog()
    {
        // Two energy, with the refill clock set to now, is below the retry cost of three, so the
        // retry opens the pass dialog.
        SavedPlayer("Energy=2", "EnergyTime=" + DateTime.UtcNow.Ticks);
        StartHunt("Level02");
        Host.Key(KeyCode.Escape);
        Click("RetryButton_bk");
        Assert.True(Shown("HuntingPassDialog"));
        Click("Yes");
        // Answering Yes leaves energy at 12, and the retry goes on to the preview.
        Assert.Equal(12, PlayerDataManager.GetPlayerEnergy());
        Host.Wait(0.5f);
        Assert.Equal("GameInPreviewObject", Screen());
    }
}
