/*
 * Adapts the IronSource SDK to IMediationAdapter. Initialize starts the SDK for rewarded,
 * interstitial and banner units, applies consent, subscribes to SDK events and preloads a banner
 * and an interstitial. Each Show method stores a one-shot callback, which the matching SDK event
 * handler invokes and then clears, so only the most recent caller is notified. A rewarded video
 * pauses game time until its close event restores it, and reports whether the rewarded event fired
 * during that show.
 */
using System;
using UnityEngine;
using Dalmevan.Sauce.Internal;
using Dalmevan.Sauce.Internal.Ads;
using Dalmevan.Sauce.Internal.GDPR;
using Dalmevan.Sauce.Internal.IAP;

public class IronSourceMediationAdapter : IMediationAdapter
{
    public void Initialize(DalmevanSettings settings, Action sdkInitialized)
    {
        var ironSourceId = settings.IronSourceAndroidAppKey;
        IronSource.Agent.init(ironSourceId, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL,
            IronSourceAdUnits.BANNER);

        IronSource.Agent.shouldTrackNetworkState(true);
        // Consent is withheld only when GDPR applies and ads consent is missing. For example, GDPR
        // applicable without consent gives SetConsent(false), while GDPR not applicable gives
        // true.
        SetConsent(!(DalmevanGDPR.IsGdprApplicable() && !DalmevanGDPR.HasAdsConsent()));
        // The flag is set right after init returns, not from any SDK callback, so IsSdkInitialized
        // is true before validation and preloading run.
        _sdkInitialized = true;

        IronSource.Agent.validateIntegration();

        RegisterEvents();

        SetAdUnit(AdUnitType.Banner);
        SetAdUnit(AdUnitType.Interstitial);
    }

    public bool IsSdkInitialized() => _sdkInitialized;

    public void SetConsent(bool consent)
    {
        IronSource.Agent.setConsent(consent);
    }

    public bool IsBannerAvailable() => true;

    #region Internal

    private bool _sdkInitialized = false;
    private const string TAG = "IronSourceMediationAdapter";
    private void RegisterEvents()
    {
        IronSourceEvents.onBannerAdLoadedEvent += OnBannerDisplayed;
        IronSourceEvents.onBannerAdLoadFailedEvent += x => DalmevanAds.TriggerBannerHide();

        IronSourceEvents.onInterstitialAdClosedEvent += OnInterstitialDisplayed;

        // The reward is only recorded here and delivered on close, so the callback runs once per
        // show with the earned result.
        IronSourceEvents.onRewardedVideoAdRewardedEvent += x => _shouldReward = true;
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedDisplayed;
    }

    private Action<float> onBannerDisplayedCallback;
    private Action onInterstitialDisplayedCallback;
    private Action<bool> onRewardedDisplayedCallback;
    private bool _shouldReward;

    private void OnBannerDisplayed()
    {
        onBannerDisplayedCallback?.Invoke(50);
        // Cleared so that a later banner load event does not notify the same caller again.
        onBannerDisplayedCallback = null;

        DalmevanAds.TriggerBannerShow();
    }

    private void OnInterstitialDisplayed()
    {
        onInterstitialDisplayedCallback?.Invoke();
        onInterstitialDisplayedCallback = null;
        // Requests the next interstitial right after one closes, so IsInterstitialAvailable can
        // become true again.
        IronSource.Agent.loadInterstitial();
    }

    private void OnRewardedDisplayed()
    {
        onRewardedDisplayedCallback?.Invoke(_shouldReward);
        onRewardedDisplayedCallback = null;

        // Reset so the next show does not inherit this reward, and game time resumes after the
        // pause set in ShowRewardedVideo.
        _shouldReward = false;
        Time.timeScale = 1;
    }

    #endregion

    #region Ad Display

    public void ShowBanner(Action<float> onBannerDisplayed)
    {
        onBannerDisplayedCallback = onBannerDisplayed;
        IronSource.Agent.displayBanner();
    }

    public void HideBanner()
    {
        IronSource.Agent.hideBanner();
        DalmevanAds.TriggerBannerHide();
    }

    private void DestroyBanner()
    {
        IronSource.Agent.destroyBanner();
        DalmevanAds.TriggerBannerHide();
    }

    public bool IsInterstitialAvailable()
    {
        return IronSource.Agent.isInterstitialReady();
    }

    public void ShowInterstitial(Action onComplete)
    {
        onInterstitialDisplayedCallback = onComplete;
        IronSource.Agent.showInterstitial();
    }

    public bool IsRewardedVideoAvailable()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    public void ShowRewardedVideo(Action<bool> onComplete)
    {
        onRewardedDisplayedCallback = onComplete;
        IronSource.Agent.showRewardedVideo();

        // Time stays frozen until OnRewardedDisplayed runs on the close event.
        Time.timeScale = 0;
    }

    public void DisableBannerAndInterstitial()
    {
        DestroyBanner();
    }

    #endregion

    #region Setup

    public void SetAdUnit(AdUnitType type, string adUnit = "")
    {
        // For premium users, banner and interstitial loads are skipped and the method returns
        // early. Rewarded video still reaches the switch.
        if (DalmevanPremium.IsPremium() && (type == AdUnitType.Banner || type == AdUnitType.Interstitial))
        {
            DalmevanLog.Log(TAG, $"User is premium, skipping ad unit for {type}");
            return;
        }

        switch (type)
        {
            case AdUnitType.Banner:
                IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
                break;
            case AdUnitType.Interstitial:
                IronSource.Agent.loadInterstitial();
                break;
            case AdUnitType.RewardedVideo:
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }

    public void SetInterstitialAtLaunchTimeout(float timeout)
    {
    }
    #endregion
}
