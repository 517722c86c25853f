// Stand-in for the IronSource ad network SDK: IronSourceEvents, the SDK's callbacks.
using System;
using UnityEngine;

public static class IronSourceEvents
{
    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;

    // A fresh scene starts without listeners; the game's adapter subscribes again when initialized.
    static IronSourceEvents()
    {
        Engine.OnReset += () =>
        {
            onBannerAdLoadedEvent = null;
            onBannerAdLoadFailedEvent = null;
            onInterstitialAdClosedEvent = null;
            onRewardedVideoAdRewardedEvent = null;
            onRewardedVideoAdClosedEvent = null;
        };
    }

    internal static void RaiseBannerAdLoaded() => onBannerAdLoadedEvent?.Invoke();
    internal static void RaiseBannerAdLoadFailed(IronSourceError error) => onBannerAdLoadFailedEvent?.Invoke(error);
    internal static void RaiseInterstitialAdClosed() => onInterstitialAdClosedEvent?.Invoke();
    internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement) => onRewardedVideoAdRewardedEvent?.Invoke(placement);
    internal static void RaiseRewardedVideoAdClosed() => onRewardedVideoAdClosedEvent?.Invoke();
}
