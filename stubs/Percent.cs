// Plain stand-in for the publisher's Percent SDK (namespaces Percent and Percent.Event): cross promotion and
// tracking print what they are asked; the device uuid is made once per run.
using System;
using UnityEngine;

namespace Percent
{
    public static class Config
    {
        public const int GAME_ID = 1;
    }

    public static class CrossPromotion
    {
        public static void addShowAdsToQueue()
        {
            Debug.Log("cross promotion: ad queued");
        }

        public static void showPrivacyWindow(bool show)
        {
            Debug.Log("cross promotion: privacy window asked for (" + show + ")");
        }
    }

    public static class UUIDLoader
    {
        private static string uuid;

        public static bool hasUUID() => !string.IsNullOrEmpty(tryGetUUID());

        public static string tryGetUUID() => uuid ?? (uuid = Guid.NewGuid().ToString());
    }
}

namespace Percent.Event
{
    public class PercentTracker : MonoBehaviour
    {
        public void triggerInAppPurchase(string productId)
        {
            Debug.Log("percent tracker: in-app purchase " + productId);
        }
    }
}
