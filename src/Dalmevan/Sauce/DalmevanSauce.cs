/*
 * Fronts the ad, premium, analytics, privacy and purchase services with static calls. Initialize
 * must run first: it stores the settings that GetPlayerCohort and ShowGDPRSettings read, and it
 * rebuilds the ad adapter. Banners and interstitials are skipped for premium players and when the
 * adapter has nothing to show, while rewarded videos do not check premium. A finished game sends a
 * GameAnalytics progression event, then tries an interstitial. Purchase results go to the one
 * registered IPurchaseDelegate.
 */
using System;
using System.Collections.Generic;
using Dalmevan.Sauce.Internal;
using Dalmevan.Sauce.Internal.Ads;
using Dalmevan.Sauce.Internal.IAP;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The publisher's SDK as the game sees it: ads (through the mediation adapter), premium, GDPR,
/// analytics (GameAnalytics) and purchases (the store), set up by Initialize before the scene awakes.
/// </summary>
public static class DalmevanSauce
{
    private const string TAG = "DalmevanSauce";

    internal static DalmevanSettings Settings { get; private set; }
    private static IPurchaseDelegate _purchaseDelegate;

    // Called once per fresh scene; everything from an earlier scene is dropped.
    public static void Initialize(DalmevanSettings settings)
    {
        // A null settings object throws before any state changes, so the previous settings,
        // delegate and adapter stay in place.
        Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        _purchaseDelegate = null;
        DalmevanAds.Initialize(settings);
        DalmevanLog.Log(TAG, $"initialized, cohort '{settings.Cohort}', premium {IsPremium()}");
    }

    public static string GetPlayerCohort() => Settings?.Cohort;

    public static bool IsPremium() => DalmevanPremium.IsPremium();

    public static void EnablePremium()
    {
        DalmevanPremium.Enable();
        // Premium is saved first; then the adapter, when one exists, is told to stop banner and
        // interstitial.
        DalmevanAds.Adapter?.DisableBannerAndInterstitial();
    }

    #region Ads

    public static void ShowBanner(Action<float> callback)
    {
        if (IsPremium() || DalmevanAds.Adapter == null || !DalmevanAds.Adapter.IsBannerAvailable()) return;
        DalmevanAds.Adapter.ShowBanner(callback);
    }

    public static bool IsRewardedVideoAvailable() => DalmevanAds.Adapter != null && DalmevanAds.Adapter.IsRewardedVideoAvailable();

    public static void ShowRewardedVideo(Action<bool> callback)
    {
        if (!IsRewardedVideoAvailable())
        {
            DalmevanLog.Log(TAG, "no rewarded video available");
            // The caller is always answered; false here means no video was shown.
            callback?.Invoke(false);
            return;
        }
        DalmevanAds.Adapter.ShowRewardedVideo(callback);
    }

    private static void ShowInterstitialAfterGame()
    {
        if (IsPremium() || DalmevanAds.Adapter == null || !DalmevanAds.Adapter.IsInterstitialAvailable()) return;
        DalmevanAds.Adapter.ShowInterstitial(() => DalmevanLog.Log(TAG, "interstitial closed"));
    }

    #endregion

    #region Analytics

    public static void OnGameStarted() => GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Game");

    public static void OnGameFinished(int score) => OnGameFinished(false, score, null);

    public static void OnGameFinished(bool levelGame, int score, Dictionary<string, object> extra)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, levelGame ? "Level" : "Game", score, extra);
        // The interstitial comes after the analytics event, so the completion is recorded even
        // when no ad shows.
        ShowInterstitialAfterGame();
    }

    public static void TrackCustomEvent(string eventName, Dictionary<string, object> extra) =>
        GameAnalytics.NewDesignEvent(eventName, extra);

    #endregion

    public static void ShowGDPRSettings()
    {
        if (string.IsNullOrEmpty(Settings?.PrivacyPolicyUrl)) DalmevanLog.Log(TAG, "no privacy policy address set");
        else Application.OpenURL(Settings.PrivacyPolicyUrl);
    }

    #region Purchases

    // The store link is up from Initialize on, so a delegate hears so as soon as it registers.
    public static void RegisterPurchaseDelegate(IPurchaseDelegate purchaseDelegate)
    {
        _purchaseDelegate = purchaseDelegate;
        // A new registration replaces the previous delegate, and registering null clears it
        // without notifying anyone.
        purchaseDelegate?.OnInitializeSuccess();
    }

    public static void Purchase(string productId)
    {
        // One callback fires per call: completion on success, otherwise failure with the reason
        // StoreStandIn reports. With no delegate registered, the result is dropped.
        if (StoreStandIn.Purchase(productId, out var reason)) _purchaseDelegate?.OnPurchaseComplete(productId);
        else _purchaseDelegate?.OnPurchaseFailure(productId, reason);
    }

    public static void RestorePurchases()
    {
        // Each restored product id is reported as a completed purchase, so the delegate handles
        // restores and new buys the same way.
        foreach (var productId in StoreStandIn.RestorePurchases()) _purchaseDelegate?.OnPurchaseComplete(productId);
    }

    #endregion
}
