#region

using UnityEngine;

#endregion

namespace ByteDance
{
    namespace Union
    {
        /// <summary>
        ///     广告图片接口
        /// </summary>
        public interface IBannerAdListener
        {
            /// <summary>
            ///     失败回调
            /// </summary>
            /// <param name="code"></param>
            /// <param name="message"></param>
            void OnError(int code, string message);

            /// <summary>
            ///     横幅广告加载成功
            /// </summary>
            /// <param name="ad"></param>
            void OnBannerAdLoad(BannerAd ad);
        }
    }
}
