/*
 * Receives three callbacks: a chosen option given by position, value and enforce flag, a cancel,
 * and a show.
 */
#region

using UnityEngine;

#endregion

namespace ByteDance
{
    namespace Union
    {
        /// <summary>
        /// 广告不喜欢的反馈
        /// </summary>
         public interface IDislikeInteractionListener
        {
            void OnSelected(int position, string value, bool enforce);

            void OnCancel();

            void OnShow();
        }
    }
}
