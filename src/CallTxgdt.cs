/*
 * Runs the Tencent GDT SDK behind the CallAdvert interface. Init reads the slot IDs, starts the
 * SDK and preloads an interstitial and a reward video; a new banner is built on every ShowBanner.
 * Interstitial and reward readiness needs both a current ad instance and a loaded flag that only
 * the listener bound to that instance may set. When a slot is not ready, the Show and Can methods
 * start a new load and return false. Listeners report outcomes through DoCallback and reload the
 * slot after it closes.
 */
using System.Collections;
using Tencent.GDT;
using UnityEngine;

public class CallTxgdt : CallAdvert
{
	private string _app_id = "";
	private string _banner_id = "";
	private string _insert_id = "";
	private string _reward_id = "";
	// 广告是否已加载完成
	private bool _insert_load = false;
    private bool _reward_load = false;

    private UnifiedBannerAd _banner_ad;
	private UnifiedInterstitialAd _insert_ad;
	private RewardVideoAd _reward_ad;

	/// <summary>
	/// The keys adsid, banner, insert and reward must exist, because a missing key yields null and
	/// ToString throws; no screen key is read here.
	/// </summary>
	public override void Init(string name, Hashtable args)
	{
		base.Init(name, args);

		_app_id = args["adsid"].ToString();
		_banner_id = args["banner"].ToString();
		_insert_id = args["insert"].ToString();
		_reward_id = args["reward"].ToString();
		GDTSDKManager.Init(_app_id);
		loadInsert();
		loadReward();
	}

	public override void HideBanner(string name = "Banner")
	{
		hideBanner();
	}

	public override void HideNative(string name = "Native")
	{
    }

	public override bool ShowBanner(int width, int height, int pos, string name = "Banner")
	{
		return showBanner(width, height, pos);
	}

	public override bool ShowNative(int width, int height, int pos, string name = "Native")
	{
		return false;
	}

	public override bool CanInsert()
	{
		if (!isInsertReady())
		{
			loadInsert();
			return false;
		}
		return true;
	}

	public override bool CanReward()
	{
		if (!isRewardReady())
		{
			loadReward();
			return false;
		}
		return true;
	}

	public override bool ShowInsert(AdCallback call)
	{
        if (isInsertReady())
        {
			_call = call;
			showInsert();
			return true;
		}
		loadInsert();
		return false;
	}

	public override bool ShowReward(AdCallback call)
	{
        if (isRewardReady())
        {
			_call = call;
			showReward();
			return true;
		}
		loadReward();
		return false;
	}

    //========================================
    private bool showBanner(int width, int height, int pos)
    {

		// Any earlier banner is closed before a new one is created at the caller's size. The
		// method returns true as soon as loading has started.
		hideBanner();
		_banner_ad = new UnifiedBannerAd(_banner_id, new AdSize(width, height));
		_banner_ad.SetListener(new BannerListener());
		_banner_ad.LoadAndShowAd();
		AndroidDemoUtils.ShowView(_banner_ad.GetAndroidNativeView(), true);

		return true;
	}

	public void hideBanner()
    {
		if (_banner_ad == null)
		{
			return;
		}
		_banner_ad.CloseAd();
    }

	private bool isInsertReady()
	{
        // Both checks are needed: the instance exists as soon as loadInsert runs, but the flag
        // turns true only after that instance's OnAdLoaded.
        if (_insert_ad == null || !_insert_load)
        {
			return false;
        }
		return true;
	}

	private void loadInsert()
	{
		// The flag is cleared before the new instance is assigned, so readiness reads false from
		// here until the new ad's load callback.
		_insert_load = false;
		_insert_ad = new UnifiedInterstitialAd(_insert_id);
		// The listener captures _insert_ad in its constructor, so this line must follow the
		// assignment above. In the reverse order the listener would be bound to the previous
		// instance, and its load would never set the flag.
		_insert_ad.SetListener(new InsertListener(this));
		_insert_ad.SetVideoMuted(false);
		_insert_ad.LoadAd();
	}

	private void showInsert()
    {
		_insert_ad.Show();
	}

	private bool isRewardReady()
	{
		if (_reward_ad == null || !_reward_load)
		{
			return false;
		}
		return true;
	}

	private void loadReward()
	{
		_reward_load = false;
		_reward_ad = new RewardVideoAd(_reward_id);
		// The same ordering rule holds: the new RewardVideoAd must be assigned before
		// RewardListener captures it.
		_reward_ad.SetListener(new RewardListener(this));
		//设置是否禁音播放
		_reward_ad.SetVideoMuted(false);
		//拉取激励视频广告
		_reward_ad.LoadAd();
	}

	private void showReward()
	{
		_reward_ad.ShowAD();
	}

	//=============================================================
	private class BannerListener : IUnifiedBannerAdListener
    {
        public void OnAdLoaded()
        {
			Debug.Log("Banner OnAdLoaded");
        }

        public void OnError(AdError error)
        {
			Debug.Log("Banner OnError " + error.GetErrorMsg());
        }

        public void OnAdExposured()
        {
			Debug.Log("Banner OnAdExposured");
        }

        public void OnAdClicked()
        {
			Debug.Log("Banner OnAdClicked");
        }

        public void OnAdLeaveApp()
        {
			Debug.Log("Banner OnAdLeaveApp");
        }

        public void OnAdClosed()
        {
			Debug.Log("Banner OnAdClosed");
        }

        public void OnDetailPageShown()
        {
			Debug.Log("Banner OnDetailPageShown");
        }

        public void OnDetailPageClosed()
        {
			Debug.Log("Banner OnDetailPageClosed");
        }
    }

	private class InsertListener : IUnifiedInterstitialAdListener
	{
		CallTxgdt _handler;
		UnifiedInterstitialAd _ad;
		/// <summary>
		/// Remembers the ad it was created for. For example, if loadInsert runs twice, the first
		/// listener's late OnAdLoaded sees a different current instance and leaves the flag false,
		/// so only the newest ad can mark the slot ready.
		/// </summary>
		public InsertListener(CallTxgdt handler)
        {
			_handler = handler;
			_ad = handler._insert_ad;
		}

		public void OnAdLoaded()
		{
			if (_handler._insert_ad == _ad)
			{
				_handler._insert_load = true;
			}
			Debug.Log("Insert OnAdLoaded");
		}

		public void OnError(AdError error)
		{
			Debug.Log("Insert OnError " + error.GetErrorMsg());
		}

		public void OnAdShown()
		{
			Debug.Log("Insert OnAdShown");
		}

		public void OnAdExposured()
		{
			Debug.Log("Insert OnAdExposured");
		}

		public void OnAdClicked()
		{
			Debug.Log("Insert OnAdClicked");
		}

		public void OnAdLeaveApp()
		{
			Debug.Log("Insert OnAdLeaveApp");
		}

		/// <summary>
		/// Closing reports AdvertType.Insert and immediately creates and loads a replacement
		/// instance.
		/// </summary>
		public void OnAdClosed()
		{
			Debug.Log("Insert OnAdClosed");
			_handler.DoCallback(AdvertType.Insert);
			_handler.loadInsert();
		}

		public void OnVideoInit()
		{
			Debug.Log("Insert OnVideoInit");
		}

		public void OnVideoLoading()
		{
			Debug.Log("Insert OnVideoLoading");
		}

		public void OnVideoStarted()
		{
			Debug.Log("Insert OnVideoStarted");
		}

		public void OnVideoPaused()
		{
			Debug.Log("Insert OnVideoPaused");
		}

		public void OnVideoCompleted()
		{
			Debug.Log("Insert OnVideoCompleted");
		}

		public void OnVideoError()
		{
			Debug.Log("Insert OnVideoError");
		}

		public void OnVideoDetailPageShown()
		{
			Debug.Log("Insert OnVideoDetailPageShown");
		}

		public void OnVideoDetailPageClosed()
		{
			Debug.Log("Insert OnVideoDetailPageClosed");
		}

		public void OnVideoCached()
		{
			Debug.Log("Insert OnVideoCached");
		}
	}

	private class RewardListener : IRewardVideoAdListener
	{
		CallTxgdt _handler;
		RewardVideoAd _ad;
		public RewardListener(CallTxgdt handler)
        {
			_handler = handler;
			_ad = handler._reward_ad;
		}

		public void OnAdLoaded()
		{
			if (_handler._reward_ad == _ad)
			{
				_handler._reward_load = true;
			}
			Debug.Log("Reward OnAdLoaded");
		}

		public void OnVideoCached()
		{
			Debug.Log("Reward OnVideoCached");
		}

		public void OnAdShown()
		{
			Debug.Log("Reward OnAdShown");
		}

		public void OnAdExposured()
		{
			Debug.Log("Reward OnAdExposured");
		}

		/// <summary>
		/// The reward is reported here, and OnAdClosed also reports None. A completed view
		/// therefore gives Reward and None, while an early close gives only None.
		/// </summary>
		public void OnRewarded()
		{
			Debug.Log("Reward OnRewarded");
			_handler.DoCallback(AdvertType.Reward);
        }

		public void OnAdClicked()
		{
			Debug.Log("Reward OnAdClicked");
		}

		public void OnVideoCompleted()
		{
			Debug.Log("Reward OnVideoCompleted");
		}

		public void OnAdClosed()
		{
			Debug.Log("Reward OnAdClosed");
			_handler.DoCallback(AdvertType.None);
			_handler.loadReward();
		}

		/// <summary>
		/// Errors are only logged and the loaded flag stays false, so the next CanReward or
		/// ShowReward creates a new ad and retries.
		/// </summary>
		public void OnError(AdError error)
		{
			Debug.Log("Reward OnError " + error.GetErrorMsg());
		}
	}
}
