// Stand-in for the IronSource ad network SDK: IronSource.Agent (a plain stand-in, no ads are fetched; shown ads print a line).
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    // Ads answer on a later frame: a pending action waits for the first AfterLateUpdate whose
    // Time.frameCount is past the frame it was requested in.
    readonly HashSet<string> _units = new HashSet<string>();
    bool _initialized, _trackNetwork, _consent = true;
    bool _bannerPending, _bannerLoaded, _bannerHidden, _interstitialReady, _interstitialShowing, _rewardedShowing;
    int _bannerFrame, _interstitialFrame, _rewardedFrame;
    string _appKey, _banner;

    static IronSource()
    {
        Engine.OnReset += () => Agent.Clear();
        Engine.AfterLateUpdate += () => Agent.OnFrame();
    }

    void Clear()
    {
        _units.Clear();
        _initialized = _trackNetwork = false;
        _consent = true;
        _bannerPending = _bannerLoaded = _bannerHidden = _interstitialReady = _interstitialShowing = _rewardedShowing = false;
        _appKey = _banner = null;
    }

    static void Print(string text) => Debug.Log("[IronSource] " + text);

    public void init(string appKey, params string[] adUnits)
    {
        _appKey = appKey;
        _units.UnionWith(adUnits);
        _initialized = true;
        Print($"initialized with app key '{appKey}' for {string.Join(", ", adUnits)}");
    }

    public void shouldTrackNetworkState(bool track) => _trackNetwork = track;

    public void setConsent(bool consent)
    {
        _consent = consent;
        Print("consent " + (consent ? "given" : "withheld"));
    }

    public void validateIntegration() =>
        Print(_initialized ? $"integration valid: app key '{_appKey}', network tracking {_trackNetwork}, consent {_consent}"
                           : "integration invalid: init was not called");

    bool Ready(string unit) => _initialized && _units.Contains(unit);

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        _banner = $"banner {size} at {position}";
        _bannerLoaded = false;
        _bannerPending = true;
        _bannerFrame = Time.frameCount;
    }

    public void displayBanner()
    {
        if (_bannerLoaded && _bannerHidden) Print(_banner + " shown");
        _bannerHidden = false;
    }

    public void hideBanner() => _bannerHidden = true;

    public void destroyBanner()
    {
        if (_bannerLoaded) Print(_banner + " removed");
        _bannerLoaded = _bannerPending = false;
    }

    public void loadInterstitial()
    {
        // The real SDK loads over the network and reports readiness later; here the interstitial
        // is ready at once when the SDK was initialized with that unit, and no ready or
        // load-failed event exists.
        if (Ready(IronSourceAdUnits.INTERSTITIAL) && !_interstitialShowing) _interstitialReady = true;
    }

    public bool isInterstitialReady() => _interstitialReady;

    public void showInterstitial()
    {
        if (!_interstitialReady) { Print("no interstitial ready to show"); return; }
        _interstitialReady = false;
        _interstitialShowing = true;
        _interstitialFrame = Time.frameCount;
        Print("interstitial shown");
    }

    public bool isRewardedVideoAvailable() => Ready(IronSourceAdUnits.REWARDED_VIDEO) && !_rewardedShowing;

    public void showRewardedVideo()
    {
        if (!isRewardedVideoAvailable()) { Print("no rewarded video available to show"); return; }
        _rewardedShowing = true;
        _rewardedFrame = Time.frameCount;
        Print("rewarded video shown");
    }

    void OnFrame()
    {
        int frame = Time.frameCount;
        if (_bannerPending && frame > _bannerFrame)
        {
            _bannerPending = false;
            if (!Ready(IronSourceAdUnits.BANNER))
            {
                var error = new IronSourceError(508, "the SDK was not initialized for banners");
                Print(_banner + " failed to load, " + error);
                IronSourceEvents.RaiseBannerAdLoadFailed(error);
            }
            else
            {
                _bannerLoaded = true;
                if (!_bannerHidden) Print(_banner + " shown");
                IronSourceEvents.RaiseBannerAdLoaded();
            }
        }
        if (_interstitialShowing && frame > _interstitialFrame)
        {
            _interstitialShowing = false;
            Print("interstitial closed");
            IronSourceEvents.RaiseInterstitialAdClosed();
        }
        // A shown rewarded video is always treated as watched to the end one frame later, so the
        // reward always comes, whereas the real SDK depends on the user watching it.
        if (_rewardedShowing && frame > _rewardedFrame)
        {
            _rewardedShowing = false;
            var placement = new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1);
            Print("rewarded video watched to the end, reward " + placement);
            IronSourceEvents.RaiseRewardedVideoAdRewarded(placement);
            Print("rewarded video closed");
            IronSourceEvents.RaiseRewardedVideoAdClosed();
        }
    }
}
