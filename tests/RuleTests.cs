/*
 * Calls the data and manager singletons directly, without menus, to pin the numbers the screen
 * tests rely on: weapon stats after upgrades, weapon groups and discounts, coin and energy
 * spending, requirement bit masks, level rewards and vigilance. The last test builds a two-state
 * TestManager whose StepState takes one second to enter. This shows how UIManager orders coroutine
 * transitions, drops requests while a step runs and links PreState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dorvotra.UI;
using UnityEngine;
using Xunit;

/// <summary>Job 10 and the rules the jobs rest on: weapon tables, coins, energy, requirements,
/// rewards and the state machine's guards.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void WeaponTablesAddOwnedUpgradesAndGroupTheWeaponsWithTheirDiscounts()
    {
        // Slot 0 goes to 2 and slot 2 to 1. SetUpgrade returns the updated long state, and
        // SaveWeaponState stores it.
        long state = PlayerDataManager.SetUpgrade(PlayerDataManager.GetWeaponState("Rifle01"), 0, 2);
        state = PlayerDataManager.SetUpgrade(state, 2, 1);
        PlayerDataManager.SaveWeaponState("Rifle01", state);
        WeaponTableData rifle = DataManager.GetWeaponTableData("Rifle01");
        // Two damage steps of 10 take the base 40 to 60; one step gives the 50 from
        // GetUpgradeData(1) below.
        Assert.Equal(60, rifle.CurrentData.damage);
        Assert.Equal(6f, rifle.CurrentData.maxPower);
        Assert.Equal(0.1f, rifle.CurrentData.twoPosX, 3);
        Assert.Equal(40, rifle.BaseData.damage);
        // Damage is at its maximum of 60, yet the weapon is not finished, because other stats can
        // still rise.
        Assert.False(rifle.IsUpgradeFinishData());

        // GetMaxData gives the fully upgraded weapon, whatever upgrades are owned.
        WeaponData max = rifle.GetMaxData();
        Assert.Equal(60, max.damage);
        Assert.Equal(7, max.magazineCapacity);
        Assert.Equal(0.2f, max.Shake, 3);
        Assert.Equal(50, rifle.GetUpgradeData(1).damage);

        Assert.Equal(new List<string> { "Rifle01", "Rifle02" }, DataManager.GetWeaponNames(WeaponData.WeaponType.Rifle));
        Assert.Equal(new List<string> { "Boat01", "Truck01", "Goggles01", "Goggles02" }, DataManager.GetWeaponNames(WeaponData.WeaponType.Other));
        // Rifle02's discount is for week 0; the rocket's timed offer stands in all three lists.
        Assert.Equal(new List<string> { "Rifle02" }, DataManager.GetWeaponNames(WeaponData.WeaponType.DisCount0));
        Assert.Equal(new List<string> { "Rocket01" }, DataManager.GetWeaponNames(WeaponData.WeaponType.DisCount3));
        Assert.Equal(0.7f, DataManager.GetWeaponTableData("Rocket01").BaseData.discountAmount, 3);
    }

    [Fact]
    public void DiscountsEndWithTheirWeekOrWhenTheOfferedWeaponIsOwned()
    {
        // A first start eight days ago is past week 0, so Rifle02's discount is over.
        PlayerPrefs.SetString("FirstStart", DateTime.UtcNow.AddDays(-8).Ticks.ToString());
        // Owning the rocket ends its offer, and both discount amounts fall back to 1.
        PlayerDataManager.SaveWeaponState("Rocket01", 1);
        Assert.Empty(DataManager.GetWeaponNames(WeaponData.WeaponType.DisCount3));
        Assert.Equal(1f, DataManager.GetWeaponTableData("Rocket01").BaseData.discountAmount);
        Assert.Equal(1f, DataManager.GetWeaponTableData("Rifle02").BaseData.discountAmount);
        Assert.Contains("Rifle02", DataManager.GetWeaponNames((WeaponData.WeaponType)9));
    }

    [Fact]
    public void SpendingReturnsWhatIsLeftAndAShortfallSpendsNothing()
    {
        // From the default 1500, spending 1000 returns the 500 left. The second 1000 returns -500,
        // the shortfall, and spends nothing.
        Assert.Equal(500, PlayerDataManager.UseCoinsOne(1000));
        Assert.True(PlayerDataManager.speed1);
        Assert.Equal(-500, PlayerDataManager.UseCoinsOne(1000));
        Assert.Equal(500, PlayerDataManager.GetCurrentCoinsOne());
        // The default 20 gold spends to exactly 0, and a further 1 returns -1.
        Assert.Equal(0, PlayerDataManager.UseCoinsTwo(20));
        Assert.Equal(-1, PlayerDataManager.UseCoinsTwo(1));
        // The first drink is used, and there is none left for a second.
        Assert.True(PlayerDataManager.UseCurrentDrink());
        Assert.False(PlayerDataManager.UseCurrentDrink());
    }

    [Fact]
    public void EnergyComesBackOnePointEveryFiveMinutesUpToFifteen()
    {
        // Ten energy with an 11-minute-old stamp: two full 5-minute periods give 12, and the third
        // period is one minute in.
        PlayerPrefs.SetInt("Energy", 10);
        PlayerPrefs.SetString("EnergyTime", DateTime.UtcNow.AddMinutes(-11).Ticks.ToString());
        // 13 is more than the 12 on hand, so nothing is spent.
        Assert.False(PlayerDataManager.UsePlayerEnergy(13, true));
        Assert.Equal(12, PlayerDataManager.GetPlayerEnergy());
        // About 240 seconds remain of the current 5-minute period.
        Assert.InRange(new TimeSpan(PlayerDataManager.GetNexRecordTimeOk()).TotalSeconds, 230, 241);
        Assert.True(PlayerDataManager.UsePlayerEnergy(12, false));
        Assert.Equal(0, PlayerDataManager.GetPlayerEnergy());
        // Three hours would come to 36 points, but the count stops at 15.
        PlayerPrefs.SetString("EnergyTime", DateTime.UtcNow.AddHours(-3).Ticks.ToString());
        PlayerDataManager.UpdatePlayerEnergy();
        Assert.Equal(15, PlayerDataManager.GetPlayerEnergy());
    }

    [Fact]
    public void RequirementMasksCompareTheEquipmentWithTheLevel()
    {
        // The next line shows that Rifle01's own values pass, so each need here is just above
        // them; together with the weapon type, five bits are set.
        LevelData level = new LevelData { needDamage = 41, needStability = 0.71f, needZoom = 5, needWeaponType = 2, needMagazine = 6 };
        Assert.Equal(2 | 4 | 8 | 32 | 64, Singleton<LevelRequireManager>.Instance.UpdateLevelGunState(level));
        Assert.Equal(0, Singleton<LevelRequireManager>.Instance.UpdateLevelGunState(new LevelData { needDamage = 40, needStability = 0.7f, needZoom = 4, needMagazine = 5 }));
        // Battery life 31 and frequency 0.61 set two bits. Boat motion with shock 0.61 and
        // frequency 0.5 sets only 128, so frequency passes at 0.5.
        Assert.Equal(16 | 256, Singleton<LevelRequireManager>.Instance.UpdateOtherState(new LevelData { needBatteryLife = 31, needFrequency = 0.61f }));
        Assert.Equal(128, Singleton<LevelRequireManager>.Instance.UpdateOtherState(new LevelData { motionBoat = true, needShock = 0.61f, needFrequency = 0.5f }));

        WeaponIntelligenceCheckManager check = Singleton<WeaponIntelligenceCheckManager>.Instance;
        // The rifle's full upgrade reaches damage 60, so a need of 60 needs no change, while 61
        // does and names Rifle02 at index 1.
        Assert.False(check.CheckNeedChangeWeapon(new LevelData { needDamage = 60 }, DataManager.GetWeaponTableData("Rifle01")));
        Assert.True(check.CheckNeedChangeWeapon(new LevelData { needDamage = 61 }, DataManager.GetWeaponTableData("Rifle01")));
        Assert.Equal("Rifle02", check.ChangeWeaponName);
        Assert.Equal(1, check.ChangeWeaponIndex);
        // Without upgrades the base damage of 40 is below 41, and the weapon named stays Rifle01.
        Assert.True(check.CheckNeedChangeWeaponNoUpgrade(new LevelData { needDamage = 41 }, DataManager.GetWeaponTableData("Rifle01")));
        Assert.Equal("Rifle01", check.ChangeWeaponName);
    }

    [Fact]
    public void RewardsAddTheLevelTheHitZonesAndTheQualityAndDoubleUnderDoubleCash()
    {
        PlayerDataManager.SetDoubleCashState(true);
        new GameObject("manager").AddComponent<TestManager>();
        LevelManager levelManager = new LevelManager { CurrentLevelData = Level("Level06") };
        levelManager.StartLevel();
        Animal hare = new GameObject("hare").AddComponent<Animal>();
        hare.Init(AnimalType.Hare);
        // One hit each on the brain, heart and body of a hare completes Level06.
        Animal.HitPart[] parts = { Animal.HitPart.Brain, Animal.HitPart.Heart, Animal.HitPart.Body };
        foreach (Animal.HitPart part in parts)
        {
            Messager.onAnimalHitAction(hare, new List<Animal.HitResult> { new Animal.HitResult { part = part } }, true);
        }
        Assert.Equal(LevelManager.LevelState.LEVEL_SUCCESS, levelManager.CurrentLeveState);
        // The parts add to 600 + 100 + 80 + 0 + 30 = 810.
        Assert.Equal(600, levelManager.GetLevelReward());
        Assert.Equal(100, levelManager.GetBrainReward());
        Assert.Equal(80, levelManager.GetHeartReward());
        Assert.Equal(0, levelManager.GetLungReward());
        Assert.Equal(30, levelManager.GetQualityReward());
        // After two calls the assertion expects 1500 + 2 × 810, so under double cash the reward is
        // granted once, doubled.
        levelManager.GetReward();
        levelManager.GetReward();
        Assert.Equal(1500 + 2 * 810, PlayerDataManager.GetCurrentCoinsOne());
        Assert.Equal(6, PlayerDataManager.GetRegionLevelProgress("ForestLevelMode"));
    }

    [Fact]
    public void MissedShotsRaiseTheVigilanceUntilTheAnimalsAreAlerted()
    {
        LevelManager levelManager = new LevelManager { CurrentLevelData = Level("Level02") };
        levelManager.StartLevel();
        Animal deer = new GameObject("deer").AddComponent<Animal>();
        deer.Init(AnimalType.Deer);
        // Two misses leave the deer unalerted at -1; the third sets vigilance time to 1 and alerts
        // it.
        Messager.onEnvironmentHitAction(new RaycastHit(), null);
        Messager.onEnvironmentHitAction(new RaycastHit(), null);
        Assert.Equal(-1, deer.Notice);
        Messager.onEnvironmentHitAction(new RaycastHit(), null);
        Assert.Equal(1f, levelManager.CurrentVigilanceTime);
        Assert.Equal(Animal.NoticeAlert, deer.Notice);
        // A kill of another kind is no goal.
        Animal hare = new GameObject("hare").AddComponent<Animal>();
        hare.Init(AnimalType.Hare);
        Messager.onAnimalHitAction(hare, new List<Animal.HitResult> { new Animal.HitResult() }, true);
        Assert.Equal(0, levelManager.CurrentGoalNum);
    }

    /// <summary>
    /// Enter logs the Enable flag, waits one second and logs again, so the test can see what the
    /// manager does while a step is running.
    /// </summary>
    private class StepState : UICoroutineState
    {
        public List<string> Log = new List<string>();
        private string key;
        public StepState(string key) { this.key = key; }
        public override string Key() { return key; }
        public override IEnumerator Enter(UIState state, params object[] objects) { Log.Add("enter " + Enable); yield return new WaitForSeconds(1); Log.Add("entered"); }
        public override IEnumerator Exit(UIState state, params object[] objects) { Log.Add("exit"); yield return null; }
        public override IEnumerator Resume(UIState state, params object[] objects) { yield return null; }
        public override IEnumerator Suspend(UIState state, params object[] objects) { yield return null; }
    }

    /// <summary>
    /// Registers only A and B, so any other key is unknown to the manager.
    /// </summary>
    private class TestManager : UIManager
    {
        public override void Init()
        {
            uiStateDict = new Dictionary<string, UIState> { { "A", new StepState("A") }, { "B", new StepState("B") } };
        }
    }

    [Fact]
    public void ACoroutineStateRunsItsStepWithInputOffAndTheManagerDropsTransitionsMeanwhile()
    {
        TestManager manager = new GameObject("manager").AddComponent<TestManager>();
        StepState a = (StepState)manager.GetState("A");
        List<string> calls = new List<string>();
        // The start callback runs at once; finish runs when Enter ends and records Enable at that
        // moment.
        manager.GoNext(a, false, null, null, () => calls.Add("start"), () => calls.Add("finish " + a.Enable));
        Assert.Equal(new[] { "start" }, calls);
        // Enable is false while Enter runs.
        Assert.Equal(new[] { "enter False" }, a.Log);
        Assert.Equal("A", manager.currStateName);
        // Both requests are dropped while A's Enter is still running, the unknown key included.
        manager.GoNext("B");
        manager.GoNext("missing");
        Assert.Equal("A", manager.currStateName);
        Host.Wait(1.1f);
        Assert.Equal(new[] { "start", "finish True" }, calls);
        // Now A exits and B enters, with A as B's PreState.
        manager.GoNext("B");
        Assert.Equal(new[] { "enter False", "entered", "exit" }, a.Log);
        Host.Wait(0.1f);
        Assert.Equal("B", manager.currStateName);
        Assert.Same(a, manager.currentState.PreState);
        // B's own Enter takes a second, so this Back comes too early and is dropped; the Back
        // after the wait returns to A.
        manager.Back();
        Host.Wait(0.1f);
        Assert.Equal("B", manager.currStateName);
        Host.Wait(1f);
        manager.Back();
        Host.Wait(0.1f);
        Assert.Equal("A", manager.currStateName);
        // A state that came back from B does not take B as where Back returns.
        Assert.Null(a.PreState);
    }
}
