using UnityEngine;
using UnityEngine.UI;

namespace FCM
{
    /// <summary>
    /// 提示界面: shows the password-reset tip and closes by itself after GameConfig.xcTime seconds.
    /// </summary>
    public class PanelTSScript : MonoBehaviour
    {
        /// <summary>
        /// 提示文本
        /// </summary>
        public Text tsTxt;

        /// <summary>
        /// 显示提示
        /// </summary>
        public void ShowPanel(string nBody)
        {
            gameObject.SetActive(true);
            tsTxt.text = nBody;
            CancelInvoke("ClosePanel");
            Invoke("ClosePanel", GameConfig.xcTime);
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void ClosePanel()
        {
            gameObject.SetActive(false);
        }
    }
}
