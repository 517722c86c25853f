/*
 * Builds a fresh IronSource mediation adapter on each initialization and relays banner visibility
 * through static events that BannerAd raises.
 */
using System;

namespace Dalmevan.Sauce.Internal.Ads
{
    /// <summary>Owns the mediation adapter and tells the banner background when the banner shows.</summary>
    public static class DalmevanAds
    {
        private const string TAG = "DalmevanAds";

        internal static IMediationAdapter Adapter { get; private set; }

        internal static void Initialize(DalmevanSettings settings)
        {
            // Subscribers added before this call are dropped, so a listener must subscribe after
            // DalmevanSauce.Initialize to hear the banner.
            BannerAd.Clear();
            Adapter = new IronSourceMediationAdapter();
            // No completion callback is passed, so readiness is read back only once, right away,
            // through IsSdkInitialized for the log.
            Adapter.Initialize(settings, null);
            DalmevanLog.Log(TAG, Adapter.IsSdkInitialized() ? "ad network ready" : "ad network not initialized");
        }

        public static void TriggerBannerShow() => BannerAd.RaiseShowing();

        public static void TriggerBannerHide() => BannerAd.RaiseHiding();
    }

    /// <summary>Banner visibility, as heard by BannerBackground.</summary>
    public static class BannerAd
    {
        public static event Action OnBannerShowing;
        public static event Action OnBannerHiding;

        /// <summary>
        /// Raising with no subscriber does nothing.
        /// </summary>
        internal static void RaiseShowing() => OnBannerShowing?.Invoke();
        internal static void RaiseHiding() => OnBannerHiding?.Invoke();

        internal static void Clear()
        {
            OnBannerShowing = null;
            OnBannerHiding = null;
        }
    }
}
