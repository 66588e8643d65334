/*
 * Runs the Pangle SDK behind the CallAdvert interface. Init stores the slot IDs from the argument
 * table and starts the SDK; on success it preloads banner, express interstitial, full-screen video
 * and reward video ads. A slot counts as ready when its ad field is non-null, and the Show and Can
 * methods return false and start a new load when the field is empty. Nested listener classes keep
 * a back reference to this object: load listeners fill its fields, play listeners report outcomes
 * through DoCallback and reload the slot after a show or close. Interstitial requests are served
 * by the full-screen video ad.
 */
using ByteDance.Union;
using Bytedance.Mobile.Ads;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CallBdcsj : CallAdvert
{
	/// <summary>
	/// Slot IDs copied from the argument table by Init; they stay empty strings until Init runs.
	/// </summary>
	private string _app_id = "";
	private string _banner_id = "";
	private string _insert_id = "";
	private string _screen_id = "";
	private string _reward_id = "";

	/// <summary>
	/// Created on demand by the AdNative property and read only through it.
	/// </summary>
	private AdNative _ad_handler;
	/// <summary>
	/// A non-null ad field means its slot is ready. The insert, screen and reward loaders clear
	/// their field before each request, and the matching load listener assigns the new ad.
	/// </summary>
	private ExpressAd _banner_ad;
	private ExpressAd _insert_ad;
	private FullScreenVideoAd _screen_ad;
	private RewardVideoAd _reward_ad;
	/// <summary>
	/// Cached Android activity, fetched once from UnityPlayer.currentActivity and passed to
	/// NativeAdManager whenever an express ad is shown.
	/// </summary>
	private AndroidJavaObject _activity;
	public AndroidJavaObject GetActivity()
	{
		if (_activity == null)
		{
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			_activity = up.GetStatic<AndroidJavaObject>("currentActivity");
		}
		return _activity;
	}

	/// <summary>
	/// Creates the SDK ad loader on first access and reuses it afterwards; the permission request
	/// runs on every access, so it runs before each load call.
	/// </summary>
	private AdNative AdNative
	{
		get
		{
			if (_ad_handler == null)
			{
				_ad_handler = SDK.CreateAdNative();
			}
			SDK.RequestPermissionIfNecessary();
			return _ad_handler;
		}
	}

	/// <summary>
	/// The keys adsid, banner, insert, screen and reward must all be present. A missing Hashtable
	/// key returns null, and ToString then throws before the SDK is started. The SDK reports its
	/// result through InitCall.
	/// </summary>
	public override void Init(string name, Hashtable args)
	{
		base.Init(name, args);

		_app_id = args["adsid"].ToString();
		_banner_id = args["banner"].ToString();
		_insert_id = args["insert"].ToString();
		_screen_id = args["screen"].ToString();
		_reward_id = args["reward"].ToString();

		Pangle.appID = _app_id;
		Pangle.InitializeSDK(InitCall);
	}

	/// <summary>
	/// The message is logged at error level whether or not initialization succeeded. On failure
	/// nothing is preloaded, and each slot is loaded later by the first ShowBanner, CanInsert,
	/// CanReward, ShowInsert or ShowReward call that finds it empty.
	/// </summary>
	private void InitCall(bool success, string message)
	{
		Debug.LogError("InitCall Msg: " + message);
		if (success)
		{
			loadBannerAd();
			loadInsertAd();
			loadScreenAd();
			loadRewardAd();
		}
	}

	public override void HideBanner(string name = "Banner")
	{
		hideBannerAd();
	}

	public override void HideNative(string name = "Native")
	{
	}

	/// <summary>
	/// A ready banner is shown at once; otherwise a load starts and false is returned. For example,
	/// the first call after a failed init returns false and requests a banner, and a call made
	/// after OnExpressAdLoad has stored it returns true.
	/// </summary>
	public override bool ShowBanner(int width, int height, int pos, string name = "Banner")
	{
		if (isBannerReady())
		{
			showBannerAd(width, height);
			return true;
		}
		loadBannerAd();
		return false;
	}

	public override bool ShowNative(int width, int height, int pos, string name = "Native")
	{
		return false;
	}

	/// <summary>
	/// Interstitial readiness is judged by the full-screen video slot, not by the express
	/// interstitial slot; an empty slot starts a load and returns false.
	/// </summary>
	public override bool CanInsert()
	{
		if (!isScreenReady())
		{
			loadScreenAd();
			return false;
		}
		return true;
	}

	public override bool CanReward()
	{
		if (!isRewardReady())
		{
			loadRewardAd();
			return false;
		}
		return true;
	}

	/// <summary>
	/// The callback is stored only when an ad is actually shown, so a false return leaves any
	/// earlier _call in place. The show ends in ScreenPlayListener.OnAdClose, which reports
	/// AdvertType.Insert and reloads the slot.
	/// </summary>
	public override bool ShowInsert(AdCallback call)
	{
        if (isScreenReady())
        {
			_call = call;
			showScreenAd();
			return true;
		}
		loadScreenAd();
		return false;
	}

	/// <summary>
	/// Follows the same pattern as ShowInsert; the outcome arrives through RewardPlayListener.
	/// </summary>
	public override bool ShowReward(AdCallback call)
	{
        if (isRewardReady())
        {
			_call = call;
			showRewardAd();
			return true;
		}
		loadRewardAd();
		return false;
	}
    //============================================
    private bool isBannerReady()
    {
		return _banner_ad != null;
    }

	private bool isInsertReady()
	{
		return _insert_ad != null;
	}

	private bool isScreenReady()
    {
		return _screen_ad != null;
    }

	private bool isRewardReady()
    {
		return _reward_ad != null;
    }

	/// <summary>
	/// This loader does not clear the banner field, so a banner that is already loaded stays usable
	/// while a new request is in flight and is replaced when the new one arrives. The express view
	/// width follows the current screen width, with a height of 50.
	/// </summary>
	private void loadBannerAd()
    {
		AdSlot adSlot = new AdSlot.Builder().SetCodeId(_banner_id).
			SetExpressViewAcceptedSize(Screen.width, 50).SetSupportDeepLink(true).
			SetImageAcceptedSize(1080, 1920).SetAdCount(1).
			SetOrientation(AdOrientation.Horizontal).Build();
		AdNative.LoadExpressBannerAd(adSlot, new AdLoadListener(this,1));
	}

	private void loadInsertAd()
    {
		// Clearing the field first keeps isInsertReady false until AdLoadListener stores the new
		// ad; the screen and reward loaders do the same for their own slots.
		_insert_ad = null;
		AdSlot adSlot = new AdSlot.Builder().SetCodeId(_insert_id).
			SetExpressViewAcceptedSize(350, 0).SetSupportDeepLink(true).SetAdCount(1).SetImageAcceptedSize(1080, 1920).Build();
		AdNative.LoadExpressInterstitialAd(adSlot, new AdLoadListener(this, 2));
	}

	private void loadScreenAd()
    {
		_screen_ad = null;
		AdSlot adSlot = new AdSlot.Builder().SetCodeId(_screen_id).SetSupportDeepLink(true).SetImageAcceptedSize(1080, 1920).SetOrientation(AdOrientation.Horizontal).Build();
		AdNative.LoadFullScreenVideoAd(adSlot, new ScreenLoadListener(this));
	}

	private void loadRewardAd()
    {
		_reward_ad = null;
		// The device's unique identifier is passed as the user ID, and a fixed string is passed as
		// media extra.
		AdSlot adSlot = new AdSlot.Builder().SetCodeId(_reward_id).SetSupportDeepLink(true).SetImageAcceptedSize(1080, 1920).SetUserID(SystemInfo.deviceUniqueIdentifier).SetMediaExtra("media_extra").SetOrientation(AdOrientation.Horizontal).Build();
		AdNative.LoadRewardVideoAd(adSlot, new RewardLoadListener(this));
	}

	private void showBannerAd(int width, int height)
    {
		// The value 30 * 1000 = 30000 is passed as the slide interval before the banner is shown.
		_banner_ad.SetSlideIntervalTime(30 * 1000);
		AdPlayListener adPlayListener = new AdPlayListener(this, 1);
		AdDislikeListener adDislikeListener = new AdDislikeListener(this, 1);
		_banner_ad.SetDownloadListener(new AppDownloadListener(this));
		// Type 1 marks both listeners as belonging to the banner, so choosing a dislike reason
		// hides it, while play events are only logged.
		NativeAdManager.Instance().ShowExpressBannerAd(GetActivity(), _banner_ad.handle, adPlayListener, adDislikeListener);
	}

	private void showInsertAd()
    {
		AdPlayListener adPlayListener = new AdPlayListener(this, 2);
		_insert_ad.SetDownloadListener(new AppDownloadListener(this));
		NativeAdManager.Instance().ShowExpressInterstitialAd(GetActivity(), _insert_ad.handle, adPlayListener);
	}

	private void showScreenAd()
    {
		_screen_ad.ShowFullScreenVideoAd();
	}

	private void showRewardAd()
    {
		_reward_ad.ShowRewardVideoAd();
	}

	private void hideBannerAd()
    {
        // Destroying the ad by its handle and then nulling the field makes isBannerReady false, so
        // the next ShowBanner requests a fresh banner instead of reusing a destroyed one.
        if (_banner_ad != null)
        {
			NativeAdManager.Instance().DestoryExpressAd(_banner_ad.handle);
			_banner_ad = null;
		}
	}

	/// <summary>
	/// 加载广告监听器响应
	/// </summary>
	private sealed class AdLoadListener : IExpressAdListener
    {
		CallBdcsj handler;
		// 广告类型 1-banner 2-insert
		int type;
		public AdLoadListener(CallBdcsj handler, int type)
        {
			this.handler = handler;
			this.type = type;
		}

        /// <summary>
        /// Load errors are only logged. The slot field stays as the loader left it, so the next
        /// Show or Can call requests the ad again.
        /// </summary>
        public void OnError(int code, string message)
        {
			Debug.LogError("AdLoadListener OnError: type " + type + " err " + message);
        }

        /// <summary>
        /// Only the first ad in the list is used, and an empty list returns without touching the
        /// handler. Type 1 stores the ad as the banner, type 2 as the interstitial, and any other
        /// value drops it.
        /// </summary>
        public void OnExpressAdLoad(List<ExpressAd> ads)
        {
			Debug.LogError("AdLoadListener OnExpressAdLoad");
			var it = ads.GetEnumerator();
			if (!it.MoveNext()) return;
            switch (type)
            {
				case 1:
					handler._banner_ad = it.Current;
					break;
				case 2:
					handler._insert_ad = it.Current;
					break;
            }
		}
    }

	/// <summary>
	/// 广告视频加载监听器响应
	/// </summary>
	private sealed class ScreenLoadListener : IFullScreenVideoAdListener
    {
		CallBdcsj handler;
		public ScreenLoadListener(CallBdcsj handler)
        {
			this.handler = handler;
		}

        public void OnError(int code, string message)
        {
			Debug.LogError("ScreenLoadListener OnError: " + message);
        }

        /// <summary>
        /// Interaction and download listeners are attached before the ad is stored, so they are in
        /// place by the time isScreenReady turns true and ShowInsert can display it.
        /// </summary>
        public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
        {
			Debug.Log("ScreenLoadListener OnFullScreenVideoAdLoad");
			ad.SetFullScreenVideoAdInteractionListener(new ScreenPlayListener(handler));
			ad.SetDownloadListener(new AppDownloadListener(handler));
			handler._screen_ad = ad;
		}

        public void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad)
        {
			Debug.Log("ScreenLoadListener OnExpressFullScreenVideoAdLoad");
			ad.SetFullScreenVideoAdInteractionListener(new ScreenPlayListener(handler));
			ad.SetDownloadListener(new AppDownloadListener(handler));
		}

        public void OnFullScreenVideoCached()
        {
			Debug.Log("ScreenLoadListener OnFullScreenVideoCached");
		}
    }

	/// <summary>
	/// 广告奖励加载监听器响应
	/// </summary>
	private sealed class RewardLoadListener : IRewardVideoAdListener
    {
		CallBdcsj handler;
		public RewardLoadListener(CallBdcsj handler)
        {
			this.handler = handler;
		}

        public void OnError(int code, string message)
        {
			Debug.LogError("RewardLoadListener OnError: " + message);
        }

        /// <summary>
        /// Uses the same order as the full-screen loader: listeners are attached first, then the
        /// field assignment makes isRewardReady true.
        /// </summary>
        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
			Debug.Log("RewardLoadListener OnRewardVideoAdLoad");
			ad.SetRewardAdInteractionListener(new RewardPlayListener(handler));
			ad.SetDownloadListener(new AppDownloadListener(handler));
			handler._reward_ad = ad;
		}

        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
        {
			Debug.Log("RewardLoadListener OnExpressRewardVideoAdLoad");
			ad.SetRewardAdInteractionListener(new RewardPlayListener(handler));
			ad.SetDownloadListener(new AppDownloadListener(handler));
		}

        public void OnRewardVideoCached()
        {
			Debug.Log("RewardLoadListener OnRewardVideoCached");
		}
    }

	/// <summary>
	/// 广告播放状态监听器响应
	/// </summary>
	private sealed class AdPlayListener : IExpressAdInteractionListener
    {
		CallBdcsj handler;
		// 广告类型 1-banner 2-insert
		int type;
		public AdPlayListener(CallBdcsj handler, int type)
        {
			this.handler = handler;
			this.type = type;
		}

        public void OnAdClicked(ExpressAd ad)
        {
			Debug.LogError("AdPlayListener OnAdClicked,type:" + type);
		}

        /// <summary>
        /// For the express interstitial (type 2), showing reports AdvertType.Insert and immediately
        /// requests the next interstitial; banner events are only logged.
        /// </summary>
        public void OnAdShow(ExpressAd ad)
        {
			Debug.LogError("AdPlayListener OnAdShow,type:" + type);
            switch (type)
            {
				case 1:
					break;
				case 2:
					handler.DoCallback(AdvertType.Insert);
					handler.loadInsertAd();
					break;
            }
		}

        /// <summary>
        /// A render failure of an interstitial reports AdvertType.None and reloads the slot, so the
        /// caller learns that nothing was shown.
        /// </summary>
        public void OnAdViewRenderError(ExpressAd ad, int code, string message)
        {
			Debug.LogError("AdPlayListener OnAdViewRenderError,type:" + type);
			switch (type)
			{
				case 1:
					break;
				case 2:
					handler.DoCallback(AdvertType.None);
					handler.loadInsertAd();
					break;
			}
		}

        public void OnAdViewRenderSucc(ExpressAd ad, float width, float height)
        {
			Debug.LogError("AdPlayListener OnAdViewRenderSucc,type:" + type);
		}

        /// <summary>
        /// Closing an interstitial reports AdvertType.Insert and requests the next one, just as
        /// OnAdShow does.
        /// </summary>
        public void OnAdClose(ExpressAd ad)
        {
			Debug.LogError("AdPlayListener OnAdClose,type:" + type);
            switch (type)
            {
				case 1:
					break;
				case 2:
					handler.DoCallback(AdvertType.Insert);
					handler.loadInsertAd();
					break;
            }
		}

        public void onAdRemoved(ExpressAd ad)
        {
        }
    }

	/// <summary>
	/// 广告视频播放状态监听器响应
	/// </summary>
	private sealed class ScreenPlayListener : IFullScreenVideoAdInteractionListener
    {
		CallBdcsj handler;
		public ScreenPlayListener(CallBdcsj handler)
        {
			this.handler = handler;
		}

        public void OnAdShow()
        {
			Debug.Log("ScreenPlayListener OnAdShow");
        }

        public void OnAdVideoBarClick()
        {
			Debug.Log("ScreenPlayListener OnAdVideoBarClick");
        }

        /// <summary>
        /// Close is the only event here that reaches the caller: it reports AdvertType.Insert and
        /// refills the full-screen slot, while skip, error and completion are only logged.
        /// </summary>
        public void OnAdClose()
        {
			Debug.Log("ScreenPlayListener OnAdClose");
			handler.DoCallback(AdvertType.Insert);
			handler.loadScreenAd();
		}

        public void OnVideoComplete()
        {
			Debug.Log("ScreenPlayListener OnVideoComplete");
        }

        public void OnVideoError()
        {
			Debug.Log("ScreenPlayListener OnVideoError");
        }

        public void OnSkippedVideo()
        {
			Debug.Log("ScreenPlayListener OnSkippedVideo");
        }
    }

	/// <summary>
	/// 广告奖励播放状态监听器响应
	/// </summary>
	private sealed class RewardPlayListener : IRewardAdInteractionListener
    {
		CallBdcsj handler;
		public RewardPlayListener(CallBdcsj handler)
        {
			this.handler = handler;
		}

        public void OnAdShow()
        {
			Debug.Log("RewardPlayListener OnAdShow");
		}

        public void OnAdVideoBarClick()
        {
			Debug.Log("RewardPlayListener OnAdVideoBarClick");
		}

        /// <summary>
        /// Close reports AdvertType.None and reloads the slot. A video watched to the end yields
        /// Reward from OnVideoComplete as well as None from here; a video closed early yields only
        /// None.
        /// </summary>
        public void OnAdClose()
        {
			Debug.Log("RewardPlayListener OnAdClose");
			handler.DoCallback(AdvertType.None);
			handler.loadRewardAd();
		}

        public void OnVideoComplete()
        {
			Debug.Log("RewardPlayListener OnVideoComplete");
			handler.DoCallback(AdvertType.Reward);
		}

        public void OnVideoError()
        {
			Debug.Log("RewardPlayListener OnVideoError");
        }

        /// <summary>
        /// The reward is reported from OnVideoComplete, not from this verification step.
        /// </summary>
        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
			Debug.Log("RewardPlayListener OnRewardVerify");
		}
    }

	/// <summary>
	/// 广告交互状态监听器响应
	/// </summary>
	private sealed class AdDislikeListener : IDislikeInteractionListener
    {
		CallBdcsj handler;
		// 广告类型 1-banner
		int type;
		public AdDislikeListener(CallBdcsj handler, int type)
        {
			this.handler = handler;
			this.type = type;
        }

        public void OnCancel()
        {
			Debug.LogError("AdDislikeListener OnCancel");
        }

        /// <summary>
        /// Choosing a dislike reason on the banner (type 1) destroys it through hideBannerAd; the
        /// three-argument overload below does nothing.
        /// </summary>
        public void OnSelected(int index, string value)
        {
			Debug.LogError("AdDislikeListener OnSelected:" + value);
            switch (type)
            {
				case 1:
					handler.hideBannerAd();
					break;
            }
		}

        public void OnRefuse()
        {
			Debug.LogError("AdDislikeListener OnRefuse");
        }

        public void OnSelected(int index, string value, bool enforce)
        {
        }

        public void OnShow()
        {
        }
    }

	/// <summary>
	/// 广告下载状态监听器响应
	/// </summary>
	private sealed class AppDownloadListener : IAppDownloadListener
    {
		CallBdcsj handler;
		public AppDownloadListener(CallBdcsj handler)
        {
			this.handler = handler;
        }

        /// <summary>
        /// Every download stage is only logged at error level; none of them changes ad state.
        /// </summary>
        public void OnIdle()
        {
			Debug.LogError("AppDownloadListener OnIdle");
        }

        public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
        {
			Debug.LogError("AppDownloadListener OnDownloadActive");
		}

        public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
        {
			Debug.LogError("AppDownloadListener OnDownloadPaused");
		}

        public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
        {
			Debug.LogError("AppDownloadListener OnDownloadFailed");
        }

        public void OnDownloadFinished(long totalBytes, string fileName, string appName)
        {
			Debug.LogError("AppDownloadListener OnDownloadFinished");
        }

        public void OnInstalled(string fileName, string appName)
        {
			Debug.LogError("AppDownloadListener OnInstalled");
		}
    }
}
