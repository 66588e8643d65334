// Stand-in for the Tencent GDT ads SDK (Tencent.GDT): what CallTxgdt and BannerExample call. The
// SDK's own interfaces that came with the game's scripts (src/Tencent) are built into this library
// beside it. A load succeeds on a later frame; a banner loads and shows on a later frame and closes
// on CloseAd; a shown interstitial shows and closes, and a shown rewarded video shows, rewards and
// closes, on a later frame.
using UnityEngine;

namespace Tencent.GDT
{
    public static class GDTSDKManager
    {
        /// <summary>Nothing to start here: the ads load when asked.</summary>
        public static void Init(string appId) { }
    }

    public class AdSize
    {
        internal readonly int Width, Height;

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    /// <summary>A load or show error; loads don't fail here, so the SDK makes none.</summary>
    public class AdError
    {
        readonly string _msg;

        internal AdError(string msg) { _msg = msg; }

        public string GetErrorMsg() { return _msg; }
    }

    public interface IUnifiedBannerAdListener
    {
        void OnAdLoaded();
        void OnAdExposured();
        void OnAdClosed();
    }

    public interface IUnifiedInterstitialAdListener
    {
        void OnAdLoaded();
        void OnAdShown();
        void OnAdClosed();
    }

    public interface IRewardVideoAdListener
    {
        void OnAdLoaded();
        void OnAdShown();
        void OnRewarded();
        void OnAdClosed();
    }

    /// <summary>The Android view a banner is drawn in.</summary>
    internal class AdView : AndroidJavaObject
    {
        readonly string _desc;

        public AdView(string desc) : base("android.view.View") { _desc = desc; }

        public override string ToString() { return _desc; }
    }

    public class UnifiedBannerAd
    {
        readonly AdView _view;
        IUnifiedBannerAdListener _listener;
        bool _closed;

        public UnifiedBannerAd(string posId, AdSize size)
        {
            _view = new AdView("banner " + posId + " " + size.Width + "x" + size.Height);
        }

        public void SetListener(IUnifiedBannerAdListener listener) { _listener = listener; }

        /// <summary>Loads and shows (exposes) on a later frame, unless closed first.</summary>
        public void LoadAndShowAd()
        {
            AdFrames.Later(() =>
            {
                if (_closed || _listener == null) { return; }
                _listener.OnAdLoaded();
                _listener.OnAdExposured();
            });
        }

        /// <summary>Closes for good: a closed banner is not loaded again.</summary>
        public void CloseAd()
        {
            if (_closed) { return; }
            _closed = true;
            if (_listener != null) { _listener.OnAdClosed(); }
        }

        public AndroidJavaObject GetAndroidNativeView() { return _view; }
    }

    public class UnifiedInterstitialAd
    {
        IUnifiedInterstitialAdListener _listener;
        bool _loaded;

        public UnifiedInterstitialAd(string posId) { }

        public void SetListener(IUnifiedInterstitialAdListener listener) { _listener = listener; }

        /// <summary>No sound here.</summary>
        public void SetVideoMuted(bool muted) { }

        public void LoadAd()
        {
            AdFrames.Later(() =>
            {
                _loaded = true;
                if (_listener != null) { _listener.OnAdLoaded(); }
            });
        }

        /// <summary>A loaded ad shows once and closes, on a later frame.</summary>
        public void Show()
        {
            if (!_loaded) { return; }
            _loaded = false;
            AdFrames.Later(() =>
            {
                if (_listener == null) { return; }
                _listener.OnAdShown();
                _listener.OnAdClosed();
            });
        }
    }

    public class RewardVideoAd
    {
        IRewardVideoAdListener _listener;
        bool _loaded;

        public RewardVideoAd(string posId) { }

        public void SetListener(IRewardVideoAdListener listener) { _listener = listener; }

        /// <summary>No sound here.</summary>
        public void SetVideoMuted(bool muted) { }

        public void LoadAd()
        {
            AdFrames.Later(() =>
            {
                _loaded = true;
                if (_listener != null) { _listener.OnAdLoaded(); }
            });
        }

        /// <summary>A loaded video plays once, through to its reward, and closes, on a later frame.</summary>
        public void ShowAD()
        {
            if (!_loaded) { return; }
            _loaded = false;
            AdFrames.Later(() =>
            {
                if (_listener == null) { return; }
                _listener.OnAdShown();
                _listener.OnRewarded();
                _listener.OnAdClosed();
            });
        }
    }
}
