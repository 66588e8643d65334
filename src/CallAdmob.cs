/*
 * Puts the Mobile Ads SDK banner, interstitial and rewarded formats behind the CallAdvert
 * interface. Init reads the unit ids from the provider's config entry and preloads one
 * interstitial and one rewarded ad; the banner is only created when ShowBanner runs. Show calls
 * store the caller's callback in _call. The SDK's close or reward events then hand the result back
 * through DoCallback and load a replacement. CanInsert and CanReward also start a reload when
 * nothing is ready, so polling them keeps ads loading.
 */
using System;
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;

public class CallAdmob : CallAdvert
{
    private string _app_id = "";
    private string _banner_id = "";
    private string _insert_id = "";
    private string _reward_id = "";

    private BannerView _banner_ad;
    private InterstitialAd _insert_ad;
    /// <summary>
    /// True from LoadAd until the loaded or failed event, so the checks don't replace an
    /// interstitial that is still loading.
    /// </summary>
    private bool _insert_loading = false;
    private RewardedAd _reward_Ad;
    //-------------------------------基础函数-------------------------------------------------
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init(string name, Hashtable args)
    {
        base.Init(name, args);

        // All four keys must be present; a missing one makes ToString throw, and the exception
        // leaves Init for the caller to handle.
        _app_id = args["adsid"].ToString();
        _banner_id = args["banner"].ToString();
        _insert_id = args["insert"].ToString();
        _reward_id = args["reward"].ToString();

        // The completion handler is empty, and the loads below start without waiting for it.
        MobileAds.Initialize((InitializationStatus initStatus) =>
        {
        });

        //插屏
        RequestInsert();
        //激励视频
        RequestReward();
    }

    //-------------------------------BannerAd-------------------------------------------------
    private void RequestBanner()
    {
        // The size is fixed and the banner sits at the bottom, so ShowBanner's width, height and
        // pos are not applied.
        _banner_ad = new BannerView(_banner_id, AdSize.Banner, AdPosition.Bottom);
        _banner_ad.OnAdLoaded += OnBannerLoaded;
        _banner_ad.OnAdFailedToLoad += OnBannerFailedToLoad;
        _banner_ad.OnAdOpening += OnBannerOpened;
        _banner_ad.OnAdClosed += OnBannerClosed;
        _banner_ad.OnAdLeavingApplication += OnBannerLeavingApplication;

        AdRequest request = new AdRequest.Builder().Build();
        _banner_ad.LoadAd(request);
    }

    public void OnBannerLoaded(object sender, EventArgs args)
    {
        Debug.Log("OnBannerLoaded");
    }

    public void OnBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("OnBannerFailedToLoad " + args.Message);
    }

    public void OnBannerOpened(object sender, EventArgs args)
    {
        Debug.Log("OnBannerOpened");
    }

    public void OnBannerClosed(object sender, EventArgs args)
    {
        Debug.Log("OnBannerClosed");
    }

    public void OnBannerLeavingApplication(object sender, EventArgs args)
    {
        Debug.Log("OnBannerLeavingApplication");
    }

    //-------------------------------InsertAd-------------------------------------------------
    private void RequestInsert()
    {
        _insert_ad = new InterstitialAd(_insert_id);
        _insert_ad.OnAdLoaded += OnInsertLoaded;
        _insert_ad.OnAdFailedToLoad += OnInsertFailedToLoad;
        _insert_ad.OnAdOpening += OnInsertOpened;
        _insert_ad.OnAdClosed += OnInsertClosed;
        _insert_ad.OnAdLeavingApplication += OnInsertLeavingApplication;

        AdRequest request = new AdRequest.Builder().Build();
        _insert_loading = true;
        _insert_ad.LoadAd(request);
    }

    public void OnInsertLoaded(object sender, EventArgs args)
    {
        // The flag is cleared on load or failure, so the next check or show can request again.
        _insert_loading = false;
        Debug.Log("OnInsertLoaded");
    }

    public void OnInsertFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        _insert_loading = false;
        Debug.Log("OnInsertLoaded " + args.Message);
    }

    public void OnInsertOpened(object sender, EventArgs args)
    {
        Debug.Log("OnInsertOpened");
    }

    public void OnInsertClosed(object sender, EventArgs args)
    {
        Debug.Log("OnInsertOpened");

        _insert_ad.Destroy();
        // DoCallback clears _call after invoking it, so the Insert result reaches the caller only
        // once before the next interstitial is preloaded.
        DoCallback(AdvertType.Insert);
        RequestInsert();
    }

    public void OnInsertLeavingApplication(object sender, EventArgs args)
    {
        Debug.Log("OnInsertLeavingApplication");
    }

    //-------------------------------RewardAd-------------------------------------------------
    private void RequestReward()
    {
        _reward_Ad = new RewardedAd(_reward_id);
        _reward_Ad.OnAdLoaded += OnRewardLoaded;
        _reward_Ad.OnAdFailedToLoad += OnRewardFailedToLoad;
        _reward_Ad.OnAdOpening += OnRewardOpening;
        _reward_Ad.OnAdFailedToShow += OnRewardFailedToShow;
        _reward_Ad.OnUserEarnedReward += OnRewardUserEarned;
        _reward_Ad.OnAdClosed += OnRewardClosed;

        AdRequest request = new AdRequest.Builder().Build();
        _reward_Ad.LoadAd(request);
    }

    public void OnRewardLoaded(object sender, EventArgs args)
    {
        Debug.Log("OnRewardLoaded");
    }

    public void OnRewardFailedToLoad(object sender, AdErrorEventArgs args)
    {
        Debug.Log("OnRewardLoaded " + args.Message);
    }

    public void OnRewardOpening(object sender, EventArgs args)
    {
        Debug.Log("OnRewardOpening");
    }

    public void OnRewardFailedToShow(object sender, AdErrorEventArgs args)
    {
        Debug.Log("OnRewardLoaded " + args.Message);
    }

    public void OnRewardClosed(object sender, EventArgs args)
    {
        Debug.Log("OnRewardClosed");

        // If the earned-reward event fired first, DoCallback has already cleared _call. The caller
        // then gets only Reward, and closing without earning yields None.
        DoCallback(AdvertType.None);
        RequestReward();
    }

    public void OnRewardUserEarned(object sender, Reward args)
    {
        Debug.Log("OnRewardUserEarned");

        DoCallback(AdvertType.Reward);
    }

    //-------------------------------ShowAd-------------------------------------------------
    public override void HideBanner(string name = "Banner")
    {
        // The name argument is not used.
        if (null != _banner_ad)
        {
            _banner_ad.Destroy();
        }
    }

    public override void HideNative(string name = "Native")
    {
    }

    //--------------------------------------------------------------
    public override bool ShowBanner(int width, int height, int pos, string name = "Banner")
    {
        // Every call replaces the previous banner with a new one, and it always
        // reports success regardless of load result.
        if (null != _banner_ad)
        {
            _banner_ad.Destroy();
        }
        RequestBanner();

        return true;
    }

    public override bool ShowNative(int width, int height, int pos, string name = "Native")
    {
        // Nothing is loaded or shown for native ads; the call only returns true.
        return true;
    }

    public override bool CanInsert()
    {
        // Checking availability also triggers a reload when nothing is ready or loading, so the
        // next check may succeed.
        if (!_insert_ad.IsLoaded())
        {
            if (!_insert_loading)
            {
                _insert_ad.Destroy();
                RequestInsert();
            }
            return false;
        }
        return true;
    }

    public override bool CanReward()
    {
        // Rewarded ads have no loading flag, so every failed check creates and loads a fresh
        // RewardedAd, replacing the one in flight.
        if (!_reward_Ad.IsLoaded())
        {
            RequestReward();
            return false;
        }
        return true;
    }

    public override bool ShowInsert(AdCallback call)
    {
        if (_insert_ad.IsLoaded())
        {
            // The callback is stored only when a show actually starts, so a refusal leaves any
            // earlier _call unchanged.
            _call = call;
            _insert_ad.Show();
            return true;
        }

        if (!_insert_loading)
        {
            _insert_ad.Destroy();
            RequestInsert();
        }
        return false;
    }

    public override bool ShowReward(AdCallback call)
    {
        if (_reward_Ad.IsLoaded())
        {
            _call = call;
            _reward_Ad.Show();
            return true;
        }

        RequestReward();
        return false;
    }
}
