/*
 * Drives the game from the main menu into weapon choice, the store, the upgrade screen and the
 * equip screen, then checks labels, screen names and saved player values after each step. Each
 * test first sets up its player with SavedPlayer, and most then enter through OpenWeaponChoice.
 * The Host.Wait calls give screen transitions and timed dialogs time to finish; an assertion made
 * before its wait would still see the previous screen. Upgrade arrivals go through the
 * ImportUpdate preference, whose entries are weapon, slot and a tick count, with entries separated
 * by semicolons.
 */
using System;
using Dorvotra.UI;
using UnityEngine;
using Xunit;

/// <summary>Jobs 7 to 9: missions and weapon choice, equip and go, upgrade arrival.</summary>
public class MissionTests : GameTest
{
    /// <summary>
    /// Clicks from the main menu to the mission level, waiting a second after each click so the
    /// next click and the assertions meet the new screen.
    /// </summary>
    private static void OpenWeaponChoice()
    {
        StartMenu();
        Click("main_menu_play_button_bk");
        Host.Wait(1);
        Click("main_mission_level_button_bk");
        Host.Wait(1);
    }

    [Fact]
    public void WeaponChoiceShowsTheLevelTheTabsAndTheRequirementWithItsButton()
    {
        // Progress 1 selects the level whose objective, bonus and requirements are read below.
        SavedPlayer("Progress_ForestLevelMode=1");
        OpenWeaponChoice();
        Assert.Equal("UIChosseWeapon", Screen());
        Assert.Equal("Hunt 2 Deer in 90 seconds", Text("MissionObjectLabel"));
        Assert.Equal("400", Text("MissionBounsLabel"));
        Assert.False(Shown("MissionStarObject"));
        // The red colour and the shown tip sprite are how the screen flags this tab value against
        // the level's requirement.
        Assert.Equal("40", Text("TabItemValueLabel[1]"));
        Assert.Equal(Color.red.r, Host.Find("TabItemValueLabel[1]").GetComponent<UILabel>().color.r);
        Assert.True(Shown("TabItemTipsSprite[1]"));
        Assert.Equal("70 %", Text("TabItemValueLabel[2]"));
        // This label reads Weapon Upgrade for a need an upgrade can cover; the progress 6 test
        // gets Weapon Change instead.
        Assert.Equal("Weapon Upgrade", Text("MissionRequireButtonLabel"));
        Assert.Equal("ARMORY", Text("MenuInfoStateLabel"));
        Assert.Equal("Rifle01", SingletonUnity<UIShowWeaponModel>.Instance.CurrentWeaponName);

        // The offer of the first game comes by itself; when the store answers paid, the bought
        // package is shown.
        Host.Wait(0.5f);
        Assert.Equal("starter_package", Text("PackageNameLabel"));
        // This is set before the click, so the purchase completes as paid and the package view
        // opens.
        BillingService.AnswerPaidForTest(true);
        Click("Yes");
        Assert.False(Shown("SpecialOfferDialog"));
        Assert.True(Shown("BuyItemObject"));
        Assert.Equal("starter_package", Text("PackageNameLabel"));
        Host.Key(KeyCode.Escape);

        // Switching tabs changes both the listed stats and the model shown in the 3D view.
        Click("truck_button_bk");
        Assert.Equal("Damper", Text("TabItemNameLabel[0]"));
        Assert.Equal("50 %", Text("TabItemValueLabel[0]"));
        Assert.Equal("Truck01", SingletonUnity<UIShowWeaponModel>.Instance.CurrentWeaponName);
        Click("NVG_button_bk");
        Assert.Equal("30s", Text("TabItemValueLabel[0]"));

        // The 3D view takes the screen's input until Escape.
        Click("UIShowWeaponModel");
        Assert.False(Manager().currentState.Enable);
        Assert.False(SingletonUnity<UITopMenuObject>.Instance.isEnableEvent);
        Host.Key(KeyCode.Escape);
        Assert.True(Manager().currentState.Enable);

        Click("choose_weapon_require_button_bk");
        Host.Wait(1);
        Assert.Equal("UIWeaponUpgrade", Screen());
        // A bought step that arrives while the screen is open shows at once, and the next one sells.
        Click("UpgradeButton[0]");
        // The entry carries the current ticks, so the step bought by the click above is already
        // due, and the one-second wait gives the open screen time to pick it up.
        PlayerPrefs.SetString("ImportUpdate", "Rifle01,0," + DateTime.UtcNow.Ticks);
        Host.Wait(1);
        Click("Yes");
        // One of two steps is owned, and the cost label moves on to the next step's price.
        Assert.Equal("1/2", Text("UpgradeLevelLabel[0]"));
        Assert.Equal("900", Text("UpgradeCostLabel[0]"));
        Click("UpgradeButton[0]");
        // The second purchase has not arrived yet, so its cost label reads Arriving.
        Assert.Equal("Arriving", Text("UpgradeCostLabel[0]"));
        Host.Key(KeyCode.Escape);
        Host.Wait(1);
        Assert.Equal("UIChosseWeapon", Screen());
    }

    [Fact]
    public void ALevelNoUpgradeCanMeetSendsToTheStore()
    {
        // At progress 6 no upgrade of the current gun meets the need, so the button offers a
        // weapon change and tab 3 carries the tip.
        SavedPlayer("Progress_ForestLevelMode=6");
        OpenWeaponChoice();
        Assert.Equal("Weapon Change", Text("MissionRequireButtonLabel"));
        Assert.True(Shown("TabItemTipsSprite[3]"));
        // The first-game offer appears after half a second, and Escape dismisses it before the
        // require button is clicked.
        Host.Wait(0.5f);
        Host.Key(KeyCode.Escape);
        Click("choose_weapon_require_button_bk");
        Host.Wait(1);
        Assert.Equal("UIStore", Screen());
        // The store opens at the rocket whose full upgrade meets the level.
        Assert.Equal("Rocket01", Singleton<WeaponIntelligenceCheckManager>.Instance.ChangeWeaponName);
        Assert.Equal("Rocket01", Text("NameLabel[0]"));
        // The chosen row is marked with the tab-selected sprite.
        Assert.Equal("BT_Tabselected", Host.Find("ItemBackSprite[0]").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void GoSpendsTheEnergyAndStartsTheHunt()
    {
        SavedPlayer("Progress_ForestLevelMode=1");
        OpenWeaponChoice();
        Click("choose_weapon_play_button_bk");
        Host.Wait(1);
        Assert.Equal("UIEquipitemRequest", Screen());
        // The hunt costs 3 energy, so a full 15 drops to 12 on Go.
        Assert.Equal("-3", Text("EnergyCostLabel"));
        Click("equip_item_go_button_bk");
        Assert.Equal(12, PlayerDataManager.GetPlayerEnergy());
        // The top bar plays the cost before the hunt loads.
        Host.Wait(0.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal("-3", Text("HuntingCostLabel"));
        Host.Wait(0.5f);
        Assert.Equal("HuntLevel02", Application.loadedLevelName);
        Assert.Equal("GameInPreviewObject", Screen());
    }

    [Fact]
    public void WithoutEnergyTheHuntingPassDialogSellsAPassAndTheHuntGoesOn()
    {
        // One point of energy with a fresh EnergyTime stamp regains nothing and is short of the
        // 3-point cost.
        SavedPlayer("Progress_ForestLevelMode=1", "Energy=1", "EnergyTime=" + DateTime.UtcNow.Ticks);
        OpenWeaponChoice();
        Click("choose_weapon_play_button_bk");
        Host.Wait(1);
        Click("equip_item_go_button_bk");
        Assert.True(Shown("HuntingPassDialog"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Click("Yes");
        // The pass is paid from the default 20 gold, and energy ends at 12, the same as a Go from
        // full.
        Assert.Equal(20 - HuntingPassDialog.Price, PlayerDataManager.GetCurrentCoinsTwo());
        Assert.Equal(12, PlayerDataManager.GetPlayerEnergy());
        Host.Wait(1);
        Assert.Equal("HuntLevel02", Application.loadedLevelName);
    }

    [Fact]
    public void AHuntingPassWithTooLittleGoldOpensTheGoldShop()
    {
        // Three gold is below the pass price. Yes therefore opens the gold shop, energy stays at 0
        // and no dialog is left open.
        SavedPlayer("CoinsTwo=3", "Energy=0", "EnergyTime=" + DateTime.UtcNow.Ticks);
        StartMenu();
        Click("ui_top_menu_hunting_pass_bk");
        Click("Yes");
        Host.Wait(1);
        Assert.Equal("UIGoldMenu", Screen());
        Assert.Equal(0, PlayerDataManager.GetPlayerEnergy());
        Assert.False(Manager().IsHaveDialog());
    }

    [Fact]
    public void ADueUpgradeOpensItsDialogAndYesRaisesThatUpgradeByOne()
    {
        // Two entries: slot 0 due a minute ago and slot 3 due in a day, so only the first arrives.
        SavedPlayer("ImportUpdate=Rifle01,0," + DateTime.UtcNow.AddMinutes(-1).Ticks + ";Rifle01,3," + DateTime.UtcNow.AddDays(1).Ticks);
        StartMenu();
        Host.Wait(1.5f);
        Assert.True(Shown("ImportArrives"));
        Assert.Equal("Rifle01", Text("WeaponNameLabel"));
        Assert.Equal("Damage Upgrade", Text("UpgradeLabel"));
        Click("Yes");
        long state = PlayerDataManager.GetWeaponState("Rifle01");
        // Slot 0 goes from 0 to 1, and damage goes from the base 40 to 50.
        Assert.Equal(1, PlayerDataManager.GetUpgrade(state, 0));
        Assert.Equal(50, DataManager.GetWeaponTableData("Rifle01").CurrentData.damage);
        Host.Wait(3);
        Assert.False(Manager().IsHaveDialog());
        // The delivered entry is removed from the preference.
        Assert.DoesNotContain("Rifle01,0,", PlayerPrefs.GetString("ImportUpdate"));
    }
}
