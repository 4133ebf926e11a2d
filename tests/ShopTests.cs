/*
 * Covers the lottery wheel and the coin and gold shops through the menus. BillingService decides
 * whether a purchase is paid and records each requested product. Items takes a snapshot of six
 * balances in a fixed order, and the spin test compares two snapshots to find which segment paid
 * out. Purchases that are not answered paid leave the defaults of 1500 coins and 20 gold.
 */
using System;
using Dorvotra.UI;
using UnityEngine;
using Xunit;

/// <summary>Jobs 5 and 6: the lottery and the shops.</summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// The order matters: index i matches amounts[i] and wheel segment i in the spin test.
    /// </summary>
    private static int[] Items()
    {
        return new[]
        {
            PlayerDataManager.GetCurrentCoinsOne(), PlayerDataManager.GetCurrentCoinsTwo(), PlayerDataManager.GetCurrentDrink(),
            PlayerDataManager.GetCurrentBattery(), PlayerDataManager.GetCurrentAutoShot(), PlayerDataManager.GetSummoner()
        };
    }

    [Fact]
    public void AFreeSpinTurnsTheWheelToTheDrawnSegmentAndGrantsItsReward()
    {
        // A FreeDay stamp from yesterday makes today a new day with a free spin.
        SavedPlayer("FreeDay=" + DateTime.UtcNow.AddDays(-1).ToString("yyyyMMdd"));
        StartMenu();
        // A new day gives a free spin, and with a free spin left the wheel opens by itself.
        Assert.Equal("UILottery", Screen());
        Assert.True(Shown("FreeTurnObject"));
        int[] before = Items();
        Click("lottery_button_bk");
        // The free spin is used at once, and a second click is refused while the wheel turns.
        Assert.Equal(0, PlayerDataManager.GetCurrentFreeTimes());
        Assert.False(Host.Click("lottery_button_bk"));
        Assert.False(Manager().currentState.Enable);
        // The wheel turns for about eight seconds, and input returns when the bonus dialog opens.
        Host.Wait(8.5f);
        Assert.True(Shown("BounsDialog"));
        Assert.True(Manager().currentState.Enable);
        int[] after = Items();
        int[] amounts = { 350, 20, 1, 2, 1, 1 };
        // Exactly one balance may change, by its segment's amount; for example, gold alone rising
        // by 20 gives segment 1.
        int segment = -1;
        for (int i = 0; i < amounts.Length; i++)
        {
            if (after[i] != before[i])
            {
                Assert.Equal(-1, segment);
                Assert.Equal(amounts[i], after[i] - before[i]);
                segment = i;
            }
        }
        Assert.Equal("x" + amounts[segment], Text("NumLabel"));
        // The wheel stops inside the drawn segment: 60 degrees each, 5 to 55 into it.
        float angle = Host.Find("turnTableControl").GetComponent<TurnTableControl>().CurrentAngel;
        // Segment 2, for instance, allows 125 to 175 degrees, give or take 0.01.
        Assert.InRange(angle, segment * 60 + 5 - 0.01f, segment * 60 + 55 + 0.01f);
        Click("Yes");
        // After the free spin, the next spin costs 10 gold.
        Assert.True(Shown("NeedBuyTurnObject"));
        Assert.Equal("10", Text("BuyConisLabel"));
        Click("ui_top_menu_back_button_bk");
        Host.Wait(1);
        Assert.False(Shown("UILotteryTipsObject"));
    }

    [Fact]
    public void APaidSpinWithTooLittleGoldOpensTheGoldShopAndSpendsNothing()
    {
        // Four gold is short of the 10 a spin costs, so the gold shop opens and the 4 are kept.
        SavedPlayer("CoinsTwo=4");
        StartMenu();
        Click("main_menu_lottery_button_bk");
        Host.Wait(1);
        Click("lottery_button_bk");
        Host.Wait(1);
        Assert.Equal("UIGoldMenu", Screen());
        Assert.Equal(4, PlayerDataManager.GetCurrentCoinsTwo());
    }

    [Fact]
    public void ShopsListThePacksAndAnUnpaidPurchaseGrantsNothing()
    {
        SavedPlayer();
        StartMenu();
        Click("ui_top_menu_coins_bk");
        Host.Wait(1);
        Assert.Equal("5,000", Text("MoneyNumLabel[0]"));
        Assert.Equal("300,000", Text("MoneyNumLabel[5]"));
        // Unanswered by the store: the product is requested, but coins stay at 1500.
        Click("money_button_item2");
        Assert.Equal(1500, PlayerDataManager.GetCurrentCoinsOne());
        Assert.Equal(new[] { "money_pack_2" }, BillingService.Requests);
        Click("ui_top_menu_back_button_bk");
        Host.Wait(1);
        Click("ui_top_menu_gold_bk");
        Host.Wait(1);
        Assert.Equal("50", Text("GoldNumLable[0]"));
        // Gold likewise stays at 20, and gold_pack_6 is recorded as the second request.
        Click("gold_button_item6");
        Assert.Equal(20, PlayerDataManager.GetCurrentCoinsTwo());
        Assert.Equal("gold_pack_6", BillingService.Requests[1]);
    }

    [Fact]
    public void APurchaseTheStoreAnswersPaidGrantsItsPack()
    {
        SavedPlayer();
        StartMenu();
        BillingService.AnswerPaidForTest(true);
        Click("ui_top_menu_gold_bk");
        Host.Wait(1);
        Click("gold_button_item3");
        // The default 20 plus the 260 from pack 3.
        Assert.Equal(20 + 260, PlayerDataManager.GetCurrentCoinsTwo());
    }

    [Fact]
    public void TheVideoButtonWaitsForAnAdThenTheRewardDialogGrantsTheShopsReward()
    {
        SavedPlayer();
        StartMenu();
        Click("ui_top_menu_coins_bk");
        Host.Wait(1);
        Click("videoAdsMoneyControl");
        Assert.True(Shown("UIVideoWaitDialog"));
        // The wait dialog closes after about five seconds, and then the reward shows.
        Host.Wait(5.5f);
        Assert.False(Shown("UIVideoWaitDialog"));
        Assert.Equal("x25", Text("NumLabel"));
        Click("Yes");
        Assert.False(Manager().IsHaveDialog());
        // The 25 are added to the default 1500.
        Assert.Equal(1525, PlayerDataManager.GetCurrentCoinsOne());
    }
}
