using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace Tencent.GDT
{
	/// <summary>
	/// Interface for a GDT unified banner; attach the listener through SetListener.
	/// </summary>
	[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
    internal interface IUnifiedBannerAd
    {
        /// <summary>
        /// 设置刷新间隔
        /// </summary>
        /// <param name="autoSwitchInterval">刷新间隔，单位为 s</param>
        void SetAutoSwitchInterval(int autoSwitchInterval);

        /// <summary>
        /// 设置Banner广告回调接口对象
        /// </summary>
        /// <param name="listener">Banner广告回调接口对象</param>
        void SetListener(IUnifiedBannerAdListener listener);

        /// <summary>
        /// 加载并展示广告
        /// </summary>
        void LoadAndShowAd();

        /// <summary>
        /// 主动关闭Banner广告
        /// </summary>
        void CloseAd();

        /// <summary>
        /// Returns a Unity AndroidJavaObject for the banner view, so it only has meaning on
        /// Android.
        /// </summary>
        AndroidJavaObject GetAndroidNativeView();
    }
}
