/*
 * Implementers receive load results: an error with code and message, or a list of loaded
 * DrawFeedAd objects.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

namespace ByteDance
{
    namespace Union
    {
        /// <summary>
        /// 沉浸式广告
        /// </summary>
        public interface IDrawFeedAdListener
        {
            void OnError(int code, string message);

            void OnDrawFeedAdLoad(IList<DrawFeedAd> ads);
        }
    }
}
