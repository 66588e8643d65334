#region

using System.Collections.Generic;
using UnityEngine;

#endregion

namespace ByteDance
{
    namespace Union
    {
        /// <summary>
        ///     模板广告回调
        /// </summary>
        public interface IExpressAdListener
        {
            /// <summary>
            ///     失败回调
            /// </summary>
            /// <param name="code"></param>
            /// <param name="message"></param>
            void OnError(int code, string message);

            /// <summary>
            /// Takes a concrete List instead of IList, unlike the feed and draw-feed listeners.
            /// </summary>
            void OnExpressAdLoad(List<ExpressAd> ads);
        }
    }
}
