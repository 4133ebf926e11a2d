using System;

/// <summary>
/// Says why the hunt failed.
/// </summary>
public class YesOrNoDialog : Dialog {
    public UILabel InfoLabel;

    /// <summary>
    /// objects: 1 and the level's LevelManager.FailureType.
    /// </summary>
    public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects) {
        base.OpenDialog(Close, Yes, No, objects);

        if ((LevelManager.FailureType)objects[1] == LevelManager.FailureType.TIME_OUT) {
            InfoLabel.text = "Time ran out before the goal was reached.";
        }
    }
}
