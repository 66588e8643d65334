#region

using System.Collections.Generic;
using UnityEngine;

#endregion

namespace ByteDance
{
    namespace Union
    {
        /// <summary>
        /// 信息流广告回调
        /// </summary>
        public interface IFeedAdListener
        {
            /// <summary>
            ///     失败回调
            /// </summary>
            /// <param name="code"></param>
            /// <param name="message"></param>
            void OnError(int code, string message);

            /// <summary>
            ///     信息流广告加载成功
            /// </summary>
            /// <param name="ads"></param>
            void OnFeedAdLoad(IList<FeedAd> ads);
        }
    }
}
