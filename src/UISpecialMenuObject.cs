/*
 * Lists the packages whose limited time is still running, each with a countdown and a buy button.
 * Enter rebuilds packages, names one label per kept package and hides the spare labels, then calls
 * Update once so the countdowns are filled on entry. packages is index-aligned with
 * PackageNameLabel, LeftTimeLabel and BuyButton. OnDoAction buys package i when BuyButton[i] is
 * clicked, passing the position of the package's name in PlayerDataManager.IapItem.
 */
using System;
using System.Collections.Generic;
using Dorvotra.UI;

/// <summary>
/// The special offers: each package with a limit time that is still running, its time left and a
/// buy button that asks the store for it.
/// </summary>
public class UISpecialMenuObject : UICommonObject
{
    public UILabel[] PackageNameLabel;
    public UILabel[] LeftTimeLabel;
    public UnityEngine.GameObject[] BuyButton;

    private List<PackageData> packages = new List<PackageData>();

    public override void Enter(UIState state, params object[] objects)
    {
        base.Enter(state, objects);
        packages.Clear();
        foreach (PackageData package in DataManager.GetPackageDataList())
        {
            // A package is kept only if its limitTime is positive and its end time is not yet
            // past; an end time equal to the current time still counts.
            if (package.limitTime > 0 && PlayerDataManager.GetFirstStartGameTime(package.limitTime) >= DateTime.UtcNow)
            {
                packages.Add(package);
            }
        }
        for (int i = 0; i < PackageNameLabel.Length; i++)
        {
            NGUITools.SetActive(PackageNameLabel[i].gameObject, i < packages.Count);
            if (i < packages.Count)
            {
                PackageNameLabel[i].text = packages[i].packageName;
            }
        }
        Update();
    }

    void Update()
    {
        for (int i = 0; i < packages.Count; i++)
        {
            TimeSpan ts = PlayerDataManager.GetFirstStartGameTime(packages[i].limitTime) - DateTime.UtcNow;
            if (ts < TimeSpan.Zero)
            {
                ts = TimeSpan.Zero;
            }
            // Days are folded into hours, so 1 day, 2 h, 3 min and 4 s shows as 26:03:04.
            LeftTimeLabel[i].text = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours + ts.Days * 24, ts.Minutes, ts.Seconds);
        }
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }
        for (int i = 0; i < packages.Count; i++)
        {
            if (uiEvent.gameObject == BuyButton[i])
            {
                SingletonDontDestoryUnity<GameManger>.Instance.Purchase(Array.IndexOf(PlayerDataManager.IapItem, packages[i].packageName));
            }
        }
    }
}
