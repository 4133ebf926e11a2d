using System;

/// <summary>
/// The tutorial's steps. One step is active at a time; its overlay is art and is not drawn here.
/// Ending some steps records the guide as done or starts the next one.
/// </summary>
public class MainGuideManager
{
    public class WaitStart { }
    public class SecondStart { }
    public class TargetShow { }
    public class FingerMove { }
    public class OpenSight { }
    public class RifleSight { }
    public class ShotTarget { }
    public class BaseGuideSuccess { }
    public class BaseGuideFail { }
    public class ShowMissionGoodLuck { }
    public class UpgradeWeaponTips { }
    public class UpgradeWeaponBack { }
    public class RifleGuideBuyTips { }
    public class AnestheticTips { }
    public class AutoShotingGuide { }
    public class UseThermalVision { }
    public class BatteryUseTips { }

    public static readonly MainGuideManager Instance = new MainGuideManager();

    private Type current;

    public bool isGuideIng
    {
        get { return current != null; }
    }

    public void StartGuide<T>(float delay = 0)
    {
        if (delay > 0)
        {
            SingletonUnity<UIEventHandler>.Instance.DelayHandle(delegate() { current = typeof(T); }, delay);
        }
        else
        {
            current = typeof(T);
        }
    }

    public bool GuideState<T>()
    {
        return current == typeof(T);
    }

    public void EndGuide<T>()
    {
        if (!GuideState<T>())
        {
            return;
        }
        current = null;
        if (typeof(T) == typeof(WaitStart))
        {
            string region = PlayerDataManager.GetCurrentRegionName();
            SingletonDontDestoryUnity<GameManger>.Instance.StartHunt(DataManager.GetLevelDataList(region)[0]);
        }
        else if (typeof(T) == typeof(BaseGuideSuccess))
        {
            PlayerDataManager.SetBaseGuideState(true);
            StartGuide<SecondStart>();
        }
        else if (typeof(T) == typeof(ShowMissionGoodLuck))
        {
            PlayerDataManager.SetSecondGuideState(true);
        }
        else if (typeof(T) == typeof(BatteryUseTips))
        {
            PlayerDataManager.SetBatteryGuideState(true);
        }
    }

    /// <summary>
    /// Drops the active step; a new game run starts from the saved flags.
    /// </summary>
    public void Clear()
    {
        current = null;
    }
}
