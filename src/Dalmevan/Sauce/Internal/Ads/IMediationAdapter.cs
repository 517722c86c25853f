/*
 * Describes what DalmevanAds needs from an ad network: startup, consent, availability checks and
 * show calls for each format that report through callbacks, a switch turning off banner and
 * interstitial, ad unit setup and an interstitial-at-launch timeout.
 */
using System;

namespace Dalmevan.Sauce.Internal.Ads
{
    public enum AdUnitType { Banner, Interstitial, RewardedVideo }

    /// <summary>An ad network behind DalmevanAds.</summary>
    public interface IMediationAdapter
    {
        void Initialize(DalmevanSettings settings, Action sdkInitialized);
        bool IsSdkInitialized();
        void SetConsent(bool consent);
        bool IsBannerAvailable();
        void ShowBanner(Action<float> onBannerDisplayed);
        void HideBanner();
        bool IsInterstitialAvailable();
        void ShowInterstitial(Action onComplete);
        bool IsRewardedVideoAvailable();
        void ShowRewardedVideo(Action<bool> onComplete);
        void DisableBannerAndInterstitial();
        void SetAdUnit(AdUnitType type, string adUnit = "");
        void SetInterstitialAtLaunchTimeout(float timeout);
    }
}
