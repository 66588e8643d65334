#region

using UnityEngine;

#endregion

namespace ByteDance
{
    namespace Union
    {
        /// <summary>
        ///     广告图片交互接口
        /// </summary>
        public interface IBannerAdInteractionListener
        {

			/// <summary>
            ///     点击广告
            /// </summary>
            void OnAdClicked(int interactionType);

            /// <summary>
            ///     广告展示
            /// </summary>
            /// <param name="interactionType"></param>
            void OnAdShow(int interactionType);
        }
    }
}
