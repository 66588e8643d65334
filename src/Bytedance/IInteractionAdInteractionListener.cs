#region

using UnityEngine;

#endregion

namespace ByteDance
{
    namespace Union
    {
        /// <summary>
        /// 插屏广告回调
        /// </summary>
        public interface IInteractionAdInteractionListener
        {
            /// <summary>
            /// 广告点击反馈
            /// </summary>
            void OnAdClicked();

            /// <summary>
            /// 广告展示反馈
            /// </summary>
            void OnAdShow();

            /// <summary>
            /// 广告消失反馈
            /// </summary>
            void OnAdDismiss();

            /// <summary>
            /// 广告被移除
            /// </summary>
            void onAdRemoved();
        }
    }
}
