using System.Collections.Generic;
using UnityEngine;
using Dorvotra.UI;

/// <summary>
/// The running hunt: its countdown, the target kills against the goal, how alert the animals are,
/// and the rewards from this hunt's kills and hit zones.
/// </summary>
public class LevelManager
{
    public enum LevelState
    {
        NONE,
        LEVEL_RUNNING,
        LEVEL_SUCCESS,
        LEVEL_FAILURE
    }

    public enum FailureType
    {
        NULL,
        TIME_OUT
    }

    /// <summary>How much a shot that hits no animal raises the vigilance.</summary>
    public const float VigilanceStep = 0.35f;

    /// <summary>Length of the closing show before the results.</summary>
    public const float LastShowTime = 2f;

    public LevelData CurrentLevelData;
    public LevelState CurrentLeveState = LevelState.NONE;
    public FailureType CurrentFailureType = FailureType.NULL;
    public int CurrentGoalNum;
    public float CurrentLevelTime;
    public float CurrentVigilanceTime;

    private int brainCount;
    private int heartCount;
    private int lungCount;
    private bool isUsedAgain;
    private bool isRewarded;

    #region level flow

    /// <summary>
    /// Starts the countdown of the current level; a continue started it again with the flag set.
    /// </summary>
    public void StartLevel()
    {
        CurrentLeveState = LevelState.LEVEL_RUNNING;
        CurrentFailureType = FailureType.NULL;
        CurrentGoalNum = 0;
        CurrentLevelTime = CurrentLevelData.time;
        CurrentVigilanceTime = 0;
        brainCount = heartCount = lungCount = 0;
        isRewarded = false;
        isUsedAgain = PlayerDataManager.GetUseAgain();
        PlayerDataManager.SetUseAgain(false);
        Messager.onAnimalHitAction -= OnAnimalHit;
        Messager.onAnimalHitAction += OnAnimalHit;
        Messager.onEnvironmentHitAction -= OnEnvironmentHit;
        Messager.onEnvironmentHitAction += OnEnvironmentHit;
    }

    public void SetStateNone()
    {
        CurrentLeveState = LevelState.NONE;
    }

    /// <summary>
    /// Counts the level time down in game time; at zero the hunt is lost.
    /// </summary>
    public void Update(float deltaTime)
    {
        if (CurrentLeveState != LevelState.LEVEL_RUNNING)
        {
            return;
        }
        CurrentLevelTime -= deltaTime;
        if (CurrentLevelTime <= 0)
        {
            CurrentLevelTime = 0;
            TimeOut();
        }
    }

    private void OnAnimalHit(Animal animal, List<Animal.HitResult> list, bool isLast)
    {
        if (CurrentLeveState != LevelState.LEVEL_RUNNING || !isLast || animal.CurrentAnimalData.animalType != CurrentLevelData.target)
        {
            return;
        }
        CurrentGoalNum++;
        switch (list[list.Count - 1].part)
        {
            case Animal.HitPart.Brain:
                brainCount++;
                break;
            case Animal.HitPart.Heart:
                heartCount++;
                break;
            case Animal.HitPart.Lung:
                lungCount++;
                break;
        }
        if (CurrentGoalNum >= CurrentLevelData.goalNum)
        {
            Success();
        }
    }

    private void OnEnvironmentHit(RaycastHit hit, WeaponData weaponData)
    {
        if (CurrentLeveState != LevelState.LEVEL_RUNNING || CurrentVigilanceTime >= 1f)
        {
            return;
        }
        CurrentVigilanceTime = Mathf.Min(1f, CurrentVigilanceTime + VigilanceStep);
        if (CurrentVigilanceTime >= 1f)
        {
            foreach (Animal a in new List<Animal>(ListedUnity<Animal>.ALL))
            {
                a.Notify(Animal.NoticeAlert, null);
            }
        }
    }

    private void Success()
    {
        CurrentLeveState = LevelState.LEVEL_SUCCESS;
        PlayerDataManager.SetGameFaiure(0);
        string key = CurrentLevelData.RegionName + LevelData.MissionMode.LevelMode;
        int index = DataManager.GetLevelDataList(CurrentLevelData.RegionName).IndexOf(CurrentLevelData) + 1;
        if (index > PlayerDataManager.GetRegionLevelProgress(key))
        {
            PlayerDataManager.SetRegionLevelProgress(key, index);
        }
        SingletonUnity<PlayerCamera>.Instance.StartLastShow(LastShowTime);
        SingletonUnity<UIManager>.Instance.GoNext("GameLastShowObject");
        SingletonUnity<UIEventHandler>.Instance.DelayHandle(delegate() { SingletonUnity<UIManager>.Instance.GoNext("GameOver"); }, LastShowTime);
    }

    /// <summary>
    /// A first time-out offers a continue; after a continue it goes to the results.
    /// </summary>
    private void TimeOut()
    {
        CurrentLeveState = LevelState.LEVEL_FAILURE;
        CurrentFailureType = FailureType.TIME_OUT;
        PlayerDataManager.SetGameFaiure(PlayerDataManager.GetGameFaiure() + 1);
        SingletonUnity<UIManager>.Instance.GoNext(isUsedAgain ? "GameOver" : "UIUseSummoner");
    }

    #endregion

    #region rewards

    public int GetLevelReward()
    {
        return CurrentLeveState == LevelState.LEVEL_SUCCESS ? CurrentLevelData.bounsValue : 0;
    }

    public int GetBrainReward()
    {
        return brainCount * CurrentLevelData.brainBouns;
    }

    public int GetHeartReward()
    {
        return heartCount * CurrentLevelData.heartBouns;
    }

    public int GetLungReward()
    {
        return lungCount * CurrentLevelData.lungBouns;
    }

    /// <summary>
    /// The weapon's quality for each target hunted, on a success.
    /// </summary>
    public int GetQualityReward()
    {
        if (CurrentLeveState != LevelState.LEVEL_SUCCESS)
        {
            return 0;
        }
        return DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon()).CurrentData.Quality * CurrentGoalNum;
    }

    /// <summary>
    /// Credits this hunt's rewards once, doubled under double cash.
    /// </summary>
    public void GetReward()
    {
        if (isRewarded)
        {
            return;
        }
        isRewarded = true;
        int total = GetLevelReward() + GetBrainReward() + GetHeartReward() + GetLungReward() + GetQualityReward();
        PlayerDataManager.AddCoinsOne(total * (PlayerDataManager.GetDoubelCashState() ? 2 : 1));
    }

    #endregion
}
