using System;
using System.IO;
using System.Linq;
using Dorvotra.UI;
using UnityEngine;

/// <summary>
/// Each test starts from a clean engine in a folder of its own, where a PlayerPrefs.txt can be
/// given as a saved player; the game then runs as the host program runs it.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "hunt-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
        UnityHost.Reset();
        DataManager.Clear();
        Messager.onAnimalHitAction = null;
        Messager.onEnvironmentHitAction = null;
        Messager.OnWeaponEffectAction = null;
        Messager.OnStartRocketAction = null;
        Messager.OnExplosionAction = null;
        UIMainMenuObject.isFreeTimesShow = false;
        UIMainMenuObject.isShowBouns = false;
        PlayerDataManager.gameAllTimes = 0;
        PlayerDataManager.gameTime = 0;
        PlayerDataManager.loadingStartTime = 0;
        PlayerDataManager.SpecialOfferTipsCount = 0;
        PlayerDataManager.currentPlayerLevelName = string.Empty;
        AnalyticsService.Events.Clear();
        BillingService.Requests.Clear();
        BillingService.AnswerPaidForTest(false);
    }

    /// <summary>A script's exception is logged and the frame goes on, as in Unity; a test fails on it.</summary>
    public void Dispose()
    {
        string[] errors = UnityHost.Errors.ToArray();
        UnityHost.Reset();
        Directory.SetCurrentDirectory(Path.GetTempPath());
        Directory.Delete(folder, true);
        Xunit.Assert.Empty(errors);
    }

    /// <summary>
    /// A player past every tutorial who has used today's free spin and claimed today's bonus, plus
    /// the given values, as the PlayerPrefs.txt of the run.
    /// </summary>
    protected void SavedPlayer(params string[] lines)
    {
        string today = DateTime.UtcNow.ToString("yyyyMMdd");
        string[] player =
        {
            "BaseGuide=1", "SecondGuide=1", "RifleGuide=1", "ThermalGuide=1", "DrinkGuide=1", "AutoShotGuide=1",
            "BatteryGuide=1", "FreeTimes=0", "FreeDay=" + today, "BounsDay=" + today
        };
        File.WriteAllLines("PlayerPrefs.txt", player.Concat(lines));
    }

    /// <summary>Starts the game at the menu and waits out the loading screen.</summary>
    protected static void StartMenu()
    {
        Host.Start();
        Host.Wait(3);
    }

    /// <summary>Starts a level's scene, as a hunt does, and starts the hunt with a tap.</summary>
    protected static void StartHunt(string levelName)
    {
        Host.Start(Level(levelName).ScenceName);
        Host.Wait(0.5f);
        Host.Tap();
    }

    protected static LevelData Level(string levelName)
    {
        return DataManager.GetLevelDataList("Forest").Find(l => l.LevelName == levelName);
    }

    protected static string Screen()
    {
        return SingletonUnity<UIManager>.Instance.currStateName;
    }

    protected static UIManager Manager()
    {
        return SingletonUnity<UIManager>.Instance;
    }

    protected static string Text(string name)
    {
        return Host.Find(name).GetComponent<UILabel>().text;
    }

    protected static bool Shown(string name)
    {
        return Host.Find(name) != null;
    }

    protected static void Click(string name)
    {
        if (!Host.Click(name))
        {
            throw new InvalidOperationException("no click on " + name);
        }
    }

    protected static GameManger Game()
    {
        return SingletonDontDestoryUnity<GameManger>.Instance;
    }
}
