/*
 * Receives load results: an error code with message, or one loaded InteractionAd.
 */
#region

using UnityEngine;

#endregion

namespace ByteDance
{
    namespace Union
    {
        /// <summary>
        /// 插屏广告
        /// </summary>
        public interface IInteractionAdListener
        {
			void OnError(int code, string message);

			void OnInteractionAdLoad(InteractionAd ad);
        }
    }
}
