#region

using UnityEngine;

#endregion

namespace ByteDance
{
    namespace Union
    {
        /// <summary>
        /// 开屏广告回调
        /// </summary>
        public interface ISplashAdListener
        {
            /// <summary>
            ///     失败回调
            /// </summary>
            /// <param name="code"></param>
            /// <param name="message"></param>
            void OnError(int code, string message);

            /// <summary>
            /// Called with the loaded splash ad.
            /// </summary>
            void OnSplashAdLoad(BUSplashAd ad);
        }
    }
}
