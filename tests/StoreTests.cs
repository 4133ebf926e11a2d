/*
 * Three UI tests start from a saved player, drive the game with clicks and key presses, and then
 * check screen names, label texts, coin balances and saved preferences. The store test buys a
 * weapon after topping up coins in the money shop. The sales test reads the discounted list. The
 * upgrade test follows the second guide through a timed upgrade to its end. Each test calls
 * Host.Wait after moving to another screen and before reading its labels.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The store, the weapon sales and the upgrade screen.</summary>
public class StoreTests : GameTest
{
    [Fact]
    public void TheStoreSellsAWeaponOfAClassAndPutsItInUse()
    {
        // Starting at 3000 coins, below the 4000 price checked later, forces the first purchase
        // attempt to open the money shop.
        SavedPlayer("Progress_ForestLevelMode=1", "CoinsOne=3000");
        StartMenu();
        Click("main_menu_store_button_bk");
        Host.Wait(1);
        Assert.Equal("Rifle", Text("ClassButton[0]"));
        Click("ClassButton[2]");
        Host.Wait(1);
        Assert.Equal("Goggles02", Text("NameLabel[1]"));
        Assert.False(Shown("ItemBackSprite[2]"));
        Host.Key(KeyCode.Escape);
        Host.Wait(1);
        // The weapon choice's goggles change opens the store at the Other class, at Goggles02.
        Manager().GoNext("UIStore", (int)WeaponData.WeaponType.Other, 3);
        Host.Wait(1);
        Assert.Equal("Goggles02", Text("NameLabel[3]"));
        Click("ItemButton[0]");
        Host.Key(KeyCode.Escape);
        Host.Wait(1);
        Click("ClassButton[0]");
        Host.Wait(1);
        Assert.Equal("UIStore", Screen());
        Assert.Equal("In Use", Text("StateLabel[0]"));
        Assert.Equal("4000", Text("PriceLabel[1]"));

        // Too few coins: the money shop opens and nothing is spent.
        Click("ItemButton[1]");
        Host.Wait(1);
        Assert.Equal("UIMoneyMenu", Screen());
        Assert.Equal(3000, PlayerDataManager.GetCurrentCoinsOne());
        // Makes the next money-shop purchase report success; the later balances imply
        // money_button_item1 adds 5000 coins: 3000 + 5000 − 4000 = 4000.
        BillingService.AnswerPaidForTest(true);
        Click("money_button_item1");
        Host.Key(KeyCode.Escape);
        Host.Wait(1);
        Assert.Equal("UIStore", Screen());
        Click("ItemButton[1]");
        Assert.Equal(4000, PlayerDataManager.GetCurrentCoinsOne());
        Assert.Equal("Owned", Text("StateLabel[1]"));
        // A second click on an owned item equips it, moving In Use from slot 0 to slot 1.
        Click("ItemButton[1]");
        Assert.Equal("In Use", Text("StateLabel[1]"));
        Assert.Equal("Owned", Text("StateLabel[0]"));

        Game().ExitGamein();
        Host.Wait(3);
        Click("main_mission_level_button_bk");
        Host.Wait(1);
        // Back on the mission screen, the new weapon's value reads 80 and no requirement prompt is
        // shown.
        Assert.Equal("80", Text("TabItemValueLabel[1]"));
        Assert.False(Shown("MissionRequireObject"));
    }

    [Fact]
    public void TheWeaponSalesListThisWeeksDiscountAtItsPrice()
    {
        SavedPlayer();
        StartMenu();
        Click("main_menu_weapon_sales_button_bk");
        Host.Wait(1);
        Assert.Equal("UISpecialStore", Screen());
        Assert.Equal("Rifle02", Text("NameLabel[0]"));
        Assert.Equal("4000", Text("PriceLabel[0]"));
        Assert.False(Shown("ItemBackSprite[1]"));
    }

    [Fact]
    public void AnUpgradeBoughtInTheSecondGuideWaitsForItsTimeAndTheGuideEnds()
    {
        // SecondGuide=0 puts the player at the start of the second guide, which steers the mission
        // screen to the upgrade tip.
        SavedPlayer("SecondGuide=0", "Progress_ForestLevelMode=1");
        StartMenu();
        Click("main_menu_play_button_bk");
        Host.Wait(1);
        Click("main_mission_level_button_bk");
        Host.Wait(1);
        Assert.True(MainGuideManager.Instance.GuideState<MainGuideManager.UpgradeWeaponTips>());
        Click("choose_weapon_require_button_bk");
        Host.Wait(1);
        Assert.Equal("UIWeaponUpgrade", Screen());
        Assert.Equal("Damage Upgrade", Text("UpgradeNameLabel[0]"));
        Assert.Equal("0/2", Text("UpgradeLevelLabel[0]"));
        Assert.Equal("500", Text("UpgradeCostLabel[0]"));
        Click("UpgradeButton[0]");
        // Paying the 500 cost leaves 1000 coins.
        Assert.Equal(1000, PlayerDataManager.GetCurrentCoinsOne());
        Assert.Equal("Arriving", Text("UpgradeCostLabel[0]"));
        // Host.Click returns false, so the button cannot be pressed again while the upgrade is
        // arriving.
        Assert.False(Host.Click("UpgradeButton[0]"));
        // The pending upgrade is saved as weapon name, upgrade index and UTC ticks of its arrival;
        // the range check puts arrival 9 to 10 seconds ahead.
        string[] entry = PlayerPrefs.GetString("ImportUpdate").Split(',');
        Assert.Equal(new[] { "Rifle01", "0" }, new[] { entry[0], entry[1] });
        Assert.InRange(new DateTime(long.Parse(entry[2]), DateTimeKind.Utc) - DateTime.UtcNow, TimeSpan.FromSeconds(9), TimeSpan.FromSeconds(10));
        Assert.True(MainGuideManager.Instance.GuideState<MainGuideManager.UpgradeWeaponBack>());

        Click("ui_top_menu_back_button_bk");
        Host.Wait(1);
        Assert.True(MainGuideManager.Instance.GuideState<MainGuideManager.ShowMissionGoodLuck>());
        Click("choose_weapon_play_button_bk");
        Host.Wait(1);
        Click("equip_item_go_button_bk");
        // Starting from the equip screen ends the second guide.
        Assert.True(PlayerDataManager.GetSecondGuideState());
    }
}
