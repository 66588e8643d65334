// Stand-in for the Pangle SDK (ByteDance.Union): what CallBdcsj calls. The SDK's own listener
// interfaces and enums that came with the game's scripts (src/Bytedance) are built into this
// library beside it. Init and every load succeed on a later frame; a shown full-screen or rewarded
// video plays through on a later frame (shown, complete, closed); an express banner renders and
// shows until destroyed, an express interstitial shows and closes.
using System;
using System.Collections.Generic;
using Bytedance.Mobile.Ads;
using UnityEngine;

namespace ByteDance.Union
{
    public class Pangle : PangleBase
    {
        public static string appID;

        /// <summary>Succeeds once an app id is set.</summary>
        public static new void InitializeSDK(PangleInitializeCallBack callback)
        {
            bool ok = !string.IsNullOrEmpty(appID);
            AdFrames.Later(() => callback(ok, ok ? "init " + appID : "no appID"));
        }
    }

    public static class SDK
    {
        public static AdNative CreateAdNative() { return new AdNative(); }

        /// <summary>No device permissions to ask for here.</summary>
        public static void RequestPermissionIfNecessary() { }
    }

    public class AdSlot
    {
        internal string CodeId;
        internal int Count = 1;
        internal float Width, Height;

        /// <summary>Deep links, image size, orientation, user id and extra only shape a real ad: not kept.</summary>
        public class Builder
        {
            readonly AdSlot _slot = new AdSlot();

            public Builder SetCodeId(string codeId) { _slot.CodeId = codeId; return this; }
            public Builder SetAdCount(int count) { _slot.Count = count; return this; }
            public Builder SetExpressViewAcceptedSize(float width, float height) { _slot.Width = width; _slot.Height = height; return this; }
            public Builder SetSupportDeepLink(bool support) { return this; }
            public Builder SetImageAcceptedSize(int width, int height) { return this; }
            public Builder SetOrientation(AdOrientation orientation) { return this; }
            public Builder SetUserID(string userId) { return this; }
            public Builder SetMediaExtra(string extra) { return this; }
            public AdSlot Build() { return _slot; }
        }
    }

    public class AdNative
    {
        public void LoadExpressBannerAd(AdSlot slot, IExpressAdListener listener) { LoadExpress(slot, listener); }
        public void LoadExpressInterstitialAd(AdSlot slot, IExpressAdListener listener) { LoadExpress(slot, listener); }

        public void LoadFullScreenVideoAd(AdSlot slot, IFullScreenVideoAdListener listener)
        {
            AdFrames.Later(() => listener.OnFullScreenVideoAdLoad(new FullScreenVideoAd()));
        }

        public void LoadRewardVideoAd(AdSlot slot, IRewardVideoAdListener listener)
        {
            AdFrames.Later(() => listener.OnRewardVideoAdLoad(new RewardVideoAd()));
        }

        static void LoadExpress(AdSlot slot, IExpressAdListener listener)
        {
            AdFrames.Later(() =>
            {
                var ads = new List<ExpressAd>();
                for (int i = 0; i < slot.Count; i++) { ads.Add(new ExpressAd(slot)); }
                listener.OnExpressAdLoad(ads);
            });
        }
    }

    /// <summary>A loaded express (template) ad; NativeAdManager shows it by its handle.</summary>
    public class ExpressAd
    {
        static int _next_handle;
        internal static readonly Dictionary<int, ExpressAd> Live = new Dictionary<int, ExpressAd>();

        public readonly int handle;
        internal readonly AdSlot Slot;

        internal ExpressAd(AdSlot slot)
        {
            Slot = slot;
            handle = ++_next_handle;
            Live[handle] = this;
        }

        /// <summary>The carousel interval of a banner: one ad is loaded here, so nothing turns.</summary>
        public void SetSlideIntervalTime(int intervalMs) { }

        /// <summary>Nothing is downloaded here.</summary>
        public void SetDownloadListener(IAppDownloadListener listener) { }
    }

    public class NativeAdManager
    {
        static readonly NativeAdManager _instance = new NativeAdManager();

        public static NativeAdManager Instance() { return _instance; }

        /// <summary>The banner renders and shows on a later frame and stays until destroyed (no one dislikes it here).</summary>
        public void ShowExpressBannerAd(AndroidJavaObject activity, int handle, IExpressAdInteractionListener listener, IDislikeInteractionListener dislike)
        {
            Show(handle, listener, false);
        }

        public void ShowExpressInterstitialAd(AndroidJavaObject activity, int handle, IExpressAdInteractionListener listener)
        {
            Show(handle, listener, true);
        }

        public void DestoryExpressAd(int handle) { ExpressAd.Live.Remove(handle); }

        static void Show(int handle, IExpressAdInteractionListener listener, bool closes)
        {
            ExpressAd ad;
            if (!ExpressAd.Live.TryGetValue(handle, out ad)) { return; }
            AdFrames.Later(() =>
            {
                if (!ExpressAd.Live.ContainsKey(handle)) { return; }
                listener.OnAdViewRenderSucc(ad, ad.Slot.Width, ad.Slot.Height);
                listener.OnAdShow(ad);
                if (closes)
                {
                    ExpressAd.Live.Remove(handle);
                    listener.OnAdClose(ad);
                }
            });
        }
    }

    public class FullScreenVideoAd
    {
        IFullScreenVideoAdInteractionListener _listener;
        bool _used;

        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener listener) { _listener = listener; }

        /// <summary>Nothing is downloaded here.</summary>
        public void SetDownloadListener(IAppDownloadListener listener) { }

        /// <summary>Plays once, through to its end, on a later frame.</summary>
        public void ShowFullScreenVideoAd()
        {
            if (_used) { return; }
            _used = true;
            AdFrames.Later(() =>
            {
                if (_listener == null) { return; }
                _listener.OnAdShow();
                _listener.OnVideoComplete();
                _listener.OnAdClose();
            });
        }
    }

    public class ExpressFullScreenVideoAd : FullScreenVideoAd
    {
    }

    public class RewardVideoAd
    {
        IRewardAdInteractionListener _listener;
        bool _used;

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) { _listener = listener; }

        /// <summary>Nothing is downloaded here.</summary>
        public void SetDownloadListener(IAppDownloadListener listener) { }

        /// <summary>Plays once, through to its end (the reward), on a later frame.</summary>
        public void ShowRewardVideoAd()
        {
            if (_used) { return; }
            _used = true;
            AdFrames.Later(() =>
            {
                if (_listener == null) { return; }
                _listener.OnAdShow();
                _listener.OnVideoComplete();
                _listener.OnAdClose();
            });
        }
    }

    public class ExpressRewardVideoAd : RewardVideoAd
    {
    }

    public interface IExpressAdInteractionListener
    {
        void OnAdViewRenderSucc(ExpressAd ad, float width, float height);
        void OnAdShow(ExpressAd ad);
        void OnAdClose(ExpressAd ad);
    }

    public interface IFullScreenVideoAdListener
    {
        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);
    }

    public interface IFullScreenVideoAdInteractionListener
    {
        void OnAdShow();
        void OnVideoComplete();
        void OnAdClose();
    }

    public interface IRewardVideoAdListener
    {
        void OnRewardVideoAdLoad(RewardVideoAd ad);
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnVideoComplete();
        void OnAdClose();
    }

    /// <summary>Nothing is downloaded here, so nothing is reported.</summary>
    public interface IAppDownloadListener
    {
    }

    // Ad kinds that the SDK's listener interfaces (src/Bytedance) name; the game loads none of them.
    public class BannerAd { }
    public class FeedAd { }
    public class DrawFeedAd { }
    public class NativeAd { }
    public class InteractionAd { }
    public class BUSplashAd { }
}
