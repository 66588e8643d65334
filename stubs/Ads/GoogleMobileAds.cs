// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): what CallAdmob calls. A load
// succeeds on a later frame; a shown interstitial opens and closes, and a shown rewarded ad plays
// through, pays its reward and closes, on a later frame. A banner shows once loaded, until Destroy.
using System;

namespace GoogleMobileAds.Api
{
    public class InitializationStatus
    {
    }

    public static class MobileAds
    {
        public static void Initialize(Action<InitializationStatus> initCompleteAction)
        {
            AdFrames.Later(() => initCompleteAction(new InitializationStatus()));
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        /// <summary>The standard banner.</summary>
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class AdErrorEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    /// <summary>What the ad kinds share: the load, its events and Destroy (no event after it).</summary>
    public abstract class AdBase
    {
        protected bool _loaded;
        protected bool _destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        // loads don't fail here, nor does anything leave the app: these are never raised
        public event EventHandler<EventArgs> OnAdLeavingApplication { add { } remove { } }

        public void LoadAd(AdRequest request)
        {
            AdFrames.Later(() =>
            {
                if (_destroyed) { return; }
                _loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() { return _loaded && !_destroyed; }

        public void Destroy()
        {
            _destroyed = true;
            _loaded = false;
        }

        /// <summary>A loaded ad is used up by its show: opens, does what it shows, closes, a frame later.</summary>
        protected void Play(Action during)
        {
            if (!IsLoaded()) { return; }
            _loaded = false;
            AdFrames.Later(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                during?.Invoke();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class BannerView : AdBase
    {
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }
    }

    public class InterstitialAd : AdBase
    {
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }

        public InterstitialAd(string adUnitId)
        {
        }

        public void Show() { Play(null); }
    }

    public class RewardedAd : AdBase
    {
        public event EventHandler<AdErrorEventArgs> OnAdFailedToLoad { add { } remove { } }
        public event EventHandler<AdErrorEventArgs> OnAdFailedToShow { add { } remove { } }
        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId)
        {
        }

        public void Show() { Play(() => OnUserEarnedReward?.Invoke(this, new Reward())); }
    }
}
