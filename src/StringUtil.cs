using System.Text;

/// <summary>
/// Mission texts built from the level and animal data.
/// </summary>
public static class StringUtil
{
    /// <summary>
    /// The goal of a level, e.g. "Hunt 2 Hares in 90 seconds".
    /// </summary>
    public static string GetObjectInfoStr(LevelData levelData, AnimalData animalData)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("Hunt {0} {1} in {2} seconds", levelData.goalNum, animalData.GetDisplayName(levelData.goalNum), (int)levelData.time);
        return sb.ToString();
    }

    public static string GetObjectInfoStr(LevelManager levelManager)
    {
        LevelData data = levelManager.CurrentLevelData;
        return GetObjectInfoStr(data, DataManager.GetAnimData(data.target));
    }

    /// <summary>
    /// The goal while playing, e.g. "Hares 1/2".
    /// </summary>
    public static string GetPlayingObjectInfoStr(LevelManager levelManager)
    {
        LevelData data = levelManager.CurrentLevelData;
        AnimalData animalData = DataManager.GetAnimData(data.target);
        return string.Format("{0} {1}/{2}", animalData.GetDisplayName(data.goalNum), levelManager.CurrentGoalNum, data.goalNum);
    }

    /// <summary>
    /// What is done so far, e.g. "1 Hare hunted".
    /// </summary>
    public static string GetHaveDoneObjectInfo(LevelManager levelManager)
    {
        AnimalData animalData = DataManager.GetAnimData(levelManager.CurrentLevelData.target);
        return string.Format("{0} {1} hunted", levelManager.CurrentGoalNum, animalData.GetDisplayName(levelManager.CurrentGoalNum));
    }
}
