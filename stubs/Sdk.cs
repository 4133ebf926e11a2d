// Stand-ins for the outside services that GameManger hands to: the ad network (feature view, full
// screen ads, video ads, the "more games" page), the analytics service (Flurry) and the app
// store's billing. No network is reached: no ad is ever ready, analytics keeps what it is sent,
// and the store answers every purchase unpaid unless a test's own call says otherwise.
using System;
using System.Collections.Generic;

/// <summary>Stand-in for the ad network SDK: remembers what the game asked to show.</summary>
public static class AdsService
{
    public static string Showing = string.Empty;

    public static void ShowFeatureView(int position)
    {
        Showing = "feature view " + position;
    }

    public static void HideFeatureView()
    {
        Showing = string.Empty;
    }

    public static void ShowFullScreen()
    {
        Showing = "full screen";
    }

    /// <summary>No ad network answers here, so no video is ever ready.</summary>
    public static bool IsVideoReady()
    {
        return false;
    }

    public static void ShowVideo()
    {
    }

    public static void OpenMoreGames()
    {
        Showing = "more games";
    }
}

/// <summary>Stand-in for the analytics SDK: keeps every event it is sent.</summary>
public static class AnalyticsService
{
    public static List<string> Events = new List<string>();

    public static void LogEvent(string eventName, string key, string value)
    {
        Events.Add(eventName + (key == null ? string.Empty : ":" + key + "=" + value));
    }
}

/// <summary>Stand-in for the app store's billing: every purchase answers unpaid.</summary>
public static class BillingService
{
    private static bool answerPaid;

    public static List<string> Requests = new List<string>();

    /// <summary>For tests only: makes the store answer the next purchases paid.</summary>
    public static void AnswerPaidForTest(bool paid)
    {
        answerPaid = paid;
    }

    public static void Purchase(string productId, Action<string> onPaid, Action<string> onUnpaid)
    {
        Requests.Add(productId);
        if (answerPaid)
        {
            onPaid(productId);
        }
        else
        {
            onUnpaid(productId);
        }
    }
}
