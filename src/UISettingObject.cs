/*
 * Shows and changes the performance level: entering the screen labels the level stored now, and
 * each level button stores a new one and relabels at once. Clicks arrive from UIEventHandler, and
 * the buttons are told apart by their object names.
 */
using Dorvotra.UI;

/// <summary>
/// The settings: the performance level, one button for each level the game tells apart.
/// </summary>
public class UISettingObject : UICommonObject
{
    public UILabel PerformanceLabel;

    public override void Enter(UIState state, params object[] objects)
    {
        base.Enter(state, objects);
        // The label shows the enum member's name, such as LOW_0.
        PerformanceLabel.text = Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel().ToString();
    }

    private void SetLevel(PerformanceManager.PerformanceLevel level)
    {
        Singleton<PerformanceManager>.Instance.SetCurrentPerFormanceLevel(level);
        PerformanceLabel.text = level.ToString();
    }

    /// <summary>
    /// Every registered screen gets every click, so names not in the switch are ignored here.
    /// </summary>
    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }
        switch (uiEvent.gameObject.name)
        {
            case "setting_lowest_button_bk":
                SetLevel(PerformanceManager.PerformanceLevel.LOW_0);
                break;
            case "setting_lower_button_bk":
                SetLevel(PerformanceManager.PerformanceLevel.LOW_1);
                break;
            case "setting_low_button_bk":
                SetLevel(PerformanceManager.PerformanceLevel.Low);
                break;
            case "setting_medium_button_bk":
                SetLevel(PerformanceManager.PerformanceLevel.Medium);
                break;
            // Close leaves the stored level as it is and calls BackState.
            case "setting_close_button_bk":
                BackState();
                break;
        }
    }
}
