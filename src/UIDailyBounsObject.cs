/*
 * Fills one count label and icon per table day, works out today's day from the stored claim count,
 * and enables the get button only while a claim is allowed. The get button grants that day's
 * reward, saves the claim and opens BounsDialog; the close button goes back.
 */
using System.Collections.Generic;
using Dorvotra.UI;

/// <summary>
/// The seven-day bonus: each day's reward, and today's to claim once a day.
/// </summary>
public class UIDailyBounsObject : UICommonObject
{
    public UILabel[] DayNumLabel;
    public UISprite[] DayIconSprite;
    public UILabel TodayLabel;
    public UIButton GetButton;

    public override void Enter(UIState state, params object[] objects)
    {
        base.Enter(state, objects);
        ShowDays();
    }

    private void ShowDays()
    {
        List<DailyBounsData> days = DataManager.GetDailyBounsDataList();
        // Each label array needs at least as many entries as the table has days.
        for (int i = 0; i < days.Count; i++)
        {
            DayNumLabel[i].text = "x" + days[i].count;
            DayIconSprite[i].spriteName = BounsDialog.GetIconName(days[i].rewardType);
        }
        // Once claimed, today is the day of the last claim.
        int count = PlayerDataManager.GetDailyBounsCount();
        if (!PlayerDataManager.IsCanGetDailyBouns())
        {
            count--;
        }
        // Example with 7 days: count 9 unclaimed gives 9 % 7 + 1 = Day 3; once claimed it becomes
        // 8, giving Day 2.
        TodayLabel.text = "Day " + (count % days.Count + 1);
        GetButton.isEnabled = PlayerDataManager.IsCanGetDailyBouns();
    }

    /// <summary>
    /// Grants today's reward, shows it, and turns the button off until tomorrow.
    /// </summary>
    private void ClickGet()
    {
        List<DailyBounsData> days = DataManager.GetDailyBounsDataList();
        // Read before SaveDailyBouns, so this is the same day the label showed; past the last day
        // it wraps to the first.
        DailyBounsData today = days[PlayerDataManager.GetDailyBounsCount() % days.Count];
        PlayerDataManager.AddReward(today.rewardType, today.count);
        PlayerDataManager.SaveDailyBouns();
        GetButton.isEnabled = false;
        SingletonUnity<UIManager>.Instance.OpenDialog("BounsDialog", null, null, 1, today.rewardType, today.count);
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }
        switch (uiEvent.gameObject.name)
        {
            case "daily_bouns_get_button_bk":
                ClickGet();
                break;
            case "daily_bouns_close_button_bk":
                BackState();
                break;
        }
    }
}
