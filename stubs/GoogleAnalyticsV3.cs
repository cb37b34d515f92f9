// Plain stand-in for Google Analytics v3 for Unity: an event is printed, not sent.
using UnityEngine;

public class GoogleAnalyticsV3
{
    private static GoogleAnalyticsV3 sInstance;

    public static GoogleAnalyticsV3 instance => sInstance ?? (sInstance = new GoogleAnalyticsV3());

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("analytics: " + eventCategory + " / " + eventAction + " / " + eventLabel + " = " + value);
    }
}
