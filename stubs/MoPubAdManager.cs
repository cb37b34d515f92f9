// Plain stand-in for the game's MoPub ad manager: no ads are shown; a rewarded video "plays to its end" at once.
using System;
using UnityEngine;

public class MoPubAdManager
{
    private static MoPubAdManager instance;

    public static MoPubAdManager Instance => instance ?? (instance = new MoPubAdManager());

    public void ShowRewardedVideo(Action onFinished)
    {
        Debug.Log("ads: rewarded video played to its end");
        onFinished?.Invoke();
    }

    public void ShowInterstitialAd()
    {
        Debug.Log("ads: interstitial shown");
    }
}
