/*
 * On success the ad arrives with a raw AndroidJavaObject, which ties implementers to Unity's
 * Android bridge.
 */
#region

using UnityEngine;

#endregion

namespace ByteDance
{
    namespace Union
    {
        /// <summary>
        /// 自渲染广告
        /// </summary>
        public interface INativeAdListener
        {
            void OnError(int code, string message);

            void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
		}
    }
}
