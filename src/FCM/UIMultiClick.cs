/*
 * Counts rapid clicks on the Button attached to the same object. It fires OnMultiClick once
 * ClickCount clicks arrive with gaps of at most half a second, then starts the count again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace FCM
{
    /// <summary>
    /// 连续误点组建
    /// </summary>
    public class UIMultiClick : MonoBehaviour
    {
        /// <summary>
        /// 点击次数
        /// </summary>
        public int ClickCount;
        /// <summary>
        /// 点击事件
        /// </summary>
        public UnityEvent OnMultiClick = new UnityEvent();

        /// <summary>
        /// 点击次数计数
        /// </summary>
        private int _click_coumt;
        /// <summary>
        /// 上次点击时间记录
        /// </summary>
        private DateTime _click_time;
        /// <summary>
        /// 初始化
        /// </summary>
        private void Awake()
        {
            _click_coumt = 0;
            _click_time = DateTime.Now;


            // Without a Button on this object nothing is subscribed, and OnMultiClick never fires.
            Button _button = GetComponent<Button>();
            if (null != _button)
            {
                _button.onClick.AddListener(OnButtonClick);
            }

        }

        /// <summary>
        /// 点击事件
        /// </summary>
        private void OnButtonClick()
        {
            DateTime methodTime = DateTime.Now;

            TimeSpan ts = methodTime - _click_time;
            _click_time = methodTime;
            // A gap of more than half a second restarts the run at this click. Example with
            // ClickCount 3: gaps of 0.3 s and 0.3 s after a first click fire the event, while gaps
            // of 0.3 s and 0.6 s do not.
            if (ts.TotalSeconds > 0.5)
            {
                _click_coumt = 1;
            }
            else
            {
                _click_coumt++;
            }
            // A ClickCount of 0 or 1 fires on every click.
            if (_click_coumt >= ClickCount)
            {
                _click_coumt = 0;
                OnMultiClick.Invoke();
            }

        }

    }
}
