/*
 * Shows today's remaining play time each time the panel is enabled. It then asks PanelControy to
 * hide the panel after GameConfig.xcTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FCM
{
    /// <summary>
    /// 剩余游戏时间界面
    /// </summary>
    public class Panel8Script : MonoBehaviour
    {
        /// <summary>
        /// 剩余游戏时间显示
        /// </summary>
        public Text syTime;

        /// <summary>
        /// 激活函数
        /// </summary>
        private void OnEnable()
        {
            if (gameObject.activeSelf)
            {
                // The remaining time is the daily allowance minus the seconds TimeJud has already
                // counted. It is clamped at zero, so once the allowance is overrun the panel shows
                // 0.
                int syTimer = GameConfig.todayOnlineTime - PanelControy.nInstace.GetTimeJud().afterTime;
                if (syTimer < 0)
                {
                    syTimer = 0;
                }
                syTime.text = "今日剩余游戏时长:" + GameConfig.TimeConversion(syTimer);
                // Invoke finds the method by its name, so renaming ClosePanel silently stops the
                // auto-close.
                Invoke("ClosePanel", GameConfig.xcTime);
            }

        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void ClosePanel()
        {
            PanelControy.nInstace.ShowPanel8(false);
        }
    }
}
