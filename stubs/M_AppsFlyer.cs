// Plain stand-in for the game's AppsFlyer helper: a purchase event is printed, not sent.
using UnityEngine;

public class M_AppsFlyer
{
    private static M_AppsFlyer instance;

    public static M_AppsFlyer Instance => instance ?? (instance = new M_AppsFlyer());

    public void TrackRichEvent(string productId, string price, string kind)
    {
        Debug.Log("appsflyer: purchase " + productId + " at " + price + " (" + kind + ")");
    }
}
