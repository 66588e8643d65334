/*
 * Demonstrates a Tencent GDT unified banner in Unity. LoadAndShowBanner first closes any earlier
 * banner, then builds a new one for Constants.bannerPosId at 375 by 60, attaches a listener,
 * starts loading and showing it, and hands its Android native view to AndroidDemoUtils.ShowView.
 * CloseBannerAdView releases the current banner and returns at once when none has been created.
 * The nested listener turns every banner event into a toast and a Unity log line under
 * Constants.tagForLog.
 */
using Tencent.GDT;
using ToastPlugin;
using UnityEngine;

/// <summary>
/// Banner 组件使用示例
/// </summary>
public class BannerExample : MonoBehaviour {

    /// <summary>
    /// Most recently created banner; null until the first LoadAndShowBanner call, which is why
    /// CloseBannerAdView checks it.
    /// </summary>
    public UnifiedBannerAd ad;
    /// <summary>
    /// 加载 Banner 广告示例
    /// </summary>
    public void LoadAndShowBanner()
    {
        
        // Closing first releases the previous banner before the field is replaced; a closed banner
        // is not reused, so a new instance is built for every call.
        CloseBannerAdView();//每次都重新new
        ad = new UnifiedBannerAd(Constants.bannerPosId, new AdSize(375, 60));
        ad.SetListener(new ExampleBannerListener());
        ad.LoadAndShowAd();
        AndroidDemoUtils.ShowView(ad.GetAndroidNativeView(),true);


    }

    /// <summary>
    /// 关闭 Banner 广告示例
    /// 销毁Banner的资源，建议开发者收到关闭按钮的点击以后调用此接口
    /// 然以后再加载广告的话，需要重新new 新的UnifiedBannerAd
    /// </summary>
    public void CloseBannerAdView()
    {
        if (ad == null)
        {
            return;
        }
        ad.CloseAd();

    }



    /// <summary>
    /// Each callback builds a message from the event name, plus the error text for OnError, then
    /// shows it through ToastHelper and logs it with the shared tag; no callback changes the ad's
    /// state.
    /// </summary>
    private class ExampleBannerListener : IUnifiedBannerAdListener
    {
        public void OnAdLoaded()
        {
            string msg = "OnAdLoaded";
            ToastHelper.ShowToast(msg, false);
            UnityEngine.Debug.unityLogger.Log(Constants.tagForLog, msg);


        }

        public void OnError(AdError error)
        {
            string msg = "OnError" + error.GetErrorMsg();
            ToastHelper.ShowToast(msg, false);
            UnityEngine.Debug.unityLogger.Log(Constants.tagForLog, msg);

        }

        public void OnAdExposured()
        {
            string msg = "OnAdExposured";
            ToastHelper.ShowToast(msg, false);
            UnityEngine.Debug.unityLogger.Log(Constants.tagForLog, msg);

        }

        public void OnAdClicked()
        {
            string msg = "OnAdClicked";
            ToastHelper.ShowToast(msg, false);
            UnityEngine.Debug.unityLogger.Log(Constants.tagForLog, msg);

        }

        public void OnAdLeaveApp()
        {
            string msg = "OnAdLeaveApp";
            ToastHelper.ShowToast(msg, false);
            UnityEngine.Debug.unityLogger.Log(Constants.tagForLog, msg);

        }

        public void OnAdClosed()
        {
            string msg = "OnAdClosed";
            ToastHelper.ShowToast(msg, false);
            UnityEngine.Debug.unityLogger.Log(Constants.tagForLog, msg);

        }

        public void OnDetailPageShown()
        {
            string msg = "OnDetailPageShown";
            ToastHelper.ShowToast(msg, false);
            UnityEngine.Debug.unityLogger.Log(Constants.tagForLog, msg);

        }

        public void OnDetailPageClosed()
        {
            string msg = "OnDetailPageClosed";
            ToastHelper.ShowToast(msg, false);
            UnityEngine.Debug.unityLogger.Log(Constants.tagForLog, msg);


        }
    }

    

}
