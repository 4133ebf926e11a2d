/*
 * Plays a hunt to its end through StartHunt, key presses and forced timers, then checks the
 * closing camera show, the result rows, the totals and the saved coins, stars and progress. A
 * time-out is forced by setting CurrentLevelTime to 0.05 and waiting 0.1 seconds. Rows reads
 * result rows as text in the order UnityHost.Objects lists them.
 */
using System;
using System.Linq;
using Dorvotra.UI;
using UnityEngine;
using Xunit;

/// <summary>Jobs 16 and 17: the level's end and the results.</summary>
public class ResultTests : GameTest
{
    /// <summary>
    /// Two presses of A; the first test relies on them reaching Level01's goal.
    /// </summary>
    private static void Shoot()
    {
        Host.Key(KeyCode.A);
        Host.Key(KeyCode.A);
    }

    /// <summary>
    /// Pairs each active ItemName label with the ItemReward label under the same parent, giving
    /// rows such as "Mission Complete 300".
    /// </summary>
    private static string[] Rows()
    {
        return UnityHost.Objects.Where(o => o.name == "ItemName" && o.activeInHierarchy).Select(o => o.GetComponent<UILabel>().text + " " + o.transform.parent.Find("ItemReward").GetComponent<UILabel>().text).ToArray();
    }

    [Fact]
    public void ReachingTheGoalShowsTheClosingShowThenTheResultsWithRowsTotalsAndMedal()
    {
        SavedPlayer("PlayerValue=90", "DoubleCash=1");
        StartHunt("Level01");
        Shoot();
        Assert.Equal("GameLastShowObject", Screen());
        Assert.True(SingletonUnity<PlayerCamera>.Instance.IsDoingLastShow());
        // The closing show runs for about two seconds before GameOver appears.
        Host.Wait(2.1f);
        Assert.Equal("GameOver", Screen());
        Assert.Equal("MISSION RESULT", Text("MenuInfoStateLabel"));
        // Retry stays hidden after a success; the time-out test sees it shown.
        Assert.False(Shown("RetryButtonParent"));
        // The four seconds let the result rows fill in.
        Host.Wait(4);
        Assert.Equal(new[] { "Mission Complete 300", "Heart Reward 80", "Quality Reward 10" }, Rows());
        // The mission score is 300 + 80 + 10 = 390.
        Assert.Equal("390", Text("UIMissionScoreLabel"));
        // Double cash counts the mission score twice.
        Assert.Equal("780", Text("UITotalScoreLabel"));
        // The doubled 780 is added to the default 1500 coins.
        Assert.Equal(1500 + 780, PlayerDataManager.GetCurrentCoinsOne());
        Assert.Equal("1", Text("UIUnlockStarLabel"));
        Assert.Equal(1, PlayerDataManager.GetHaveStarCount("Forest"));
        // This one success gives the first Forest star, progress 1 and a player level-up to 2.
        Assert.Equal(1, PlayerDataManager.GetRegionLevelProgress("ForestLevelMode"));
        Assert.True(Shown("LevelUpDialog"));
        Assert.Equal(2, PlayerDataManager.GetPlayerLevel());

        // Next loads the main menu at weapon choice for the following level.
        Click("game_over_next_button_bk");
        Host.Wait(2.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal("UIChosseWeapon", Screen());
        Assert.Equal("Hunt 2 Deer in 90 seconds", Text("MissionObjectLabel"));
    }

    [Fact]
    public void TimeOutOffersAContinueThatReloadsTheLevelOnceThenGoesToTheResults()
    {
        SavedPlayer("Summoner=1");
        StartHunt("Level02");
        Game().MyLevelManager.CurrentLevelTime = 0.05f;
        Host.Wait(0.1f);
        Assert.Equal("UIUseSummoner", Screen());
        // With one saved summoner, the continue offers it as "x 1 left." and hides the second
        // container.
        Assert.Equal("x 1 left.", Text("Container1LabelInfo"));
        Assert.False(Shown("UiContainer2"));
        // The failure is counted as soon as the continue appears.
        Assert.Equal(1, PlayerDataManager.GetGameFaiure());
        // Using the summoner spends it and reloads the level; after the tap the timer starts again
        // at 90.
        Click("ButtonTwo_use");
        Assert.Equal(0, PlayerDataManager.GetSummoner());
        Host.Wait(0.5f);
        Assert.Equal("GameInPreviewObject", Screen());
        Host.Tap();
        Assert.Equal(90f, Game().MyLevelManager.CurrentLevelTime, 0);
        // A second time-out in the same run skips the continue and goes to GameOver with Retry
        // shown.
        Game().MyLevelManager.CurrentLevelTime = 0.05f;
        Host.Wait(0.1f);
        Assert.Equal("GameOver", Screen());
        Assert.True(Shown("RetryButtonParent"));
        Host.Wait(4);
        Assert.Equal(new[] { "Mission Fail 0" }, Rows());
        Assert.Equal("Time ran out before the goal was reached.", Text("InfoLabel"));
    }

    [Fact]
    public void TheContinueCanBeBoughtWithGoldOrDeclined()
    {
        // Ten gold and no summoner: the summoner container hides and the gold continue costs 18.
        SavedPlayer("CoinsTwo=10");
        StartHunt("Level02");
        Game().MyLevelManager.CurrentLevelTime = 0.05f;
        Host.Wait(0.1f);
        Assert.False(Shown("UiContainer1"));
        Assert.Equal("18", Text("showPriceLable"));
        // Short of gold, the buy opens the gold shop; back from it, the ad revive is still offered.
        Click("ButtonTwo_buy_use");
        Host.Wait(1);
        Assert.Equal("UIGoldMenu", Screen());
        Click("ui_top_menu_back_button_bk");
        Host.Wait(1);
        Assert.True(Shown("AdsObject"));
        // With 20 gold the 18-gold continue goes through, leaving 2.
        PlayerDataManager.AddConisTwo(10);
        Click("ButtonTwo_buy_use");
        Assert.Equal(2, PlayerDataManager.GetCurrentCoinsTwo());
        Host.Wait(0.5f);
        Host.Tap();
        Game().MyLevelManager.CurrentLevelTime = 0.05f;
        Host.Wait(0.1f);
        Assert.Equal("GameOver", Screen());

        // Retry spends 3 energy from 15 and restarts the level, and the next time-out offers the
        // continue again.
        Click("game_over_retry_button_bk");
        Assert.Equal(12, PlayerDataManager.GetPlayerEnergy());
        Host.Wait(1);
        Assert.Equal("GameInPreviewObject", Screen());
        Host.Tap();
        Game().MyLevelManager.CurrentLevelTime = 0.05f;
        Host.Wait(0.1f);
        Assert.Equal("UIUseSummoner", Screen());
        // ButtonOne declines the continue and goes straight to the results.
        Click("ButtonOne");
        Assert.Equal("GameOver", Screen());
    }
}
