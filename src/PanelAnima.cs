using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 提示动画: short prompts (ShowText1), the news ticker (VentShow) and the typed-out intro
/// (TypingAnima), each shown for a while and then hidden again.
/// </summary>
public class PanelAnima : MonoBehaviour
{
    public static PanelAnima nInstace;

    //提示文本
    public Text promptText;
    //通知文本
    public Text ventText;
    //打字文本
    public Text typingText;

    //提示时长
    public float PromptTime = 2f;
    //通知时长
    public float VentTime = 3f;
    //每字时长
    public float TypingTime = 0.05f;

    private void Awake()
    {
        nInstace = this;
        promptText.gameObject.SetActive(false);
        ventText.gameObject.SetActive(false);
        typingText.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    public void ShowText1(string info)
    {
        promptText.text = info;
        promptText.gameObject.SetActive(true);
        CancelInvoke("HideText1");
        Invoke("HideText1", PromptTime);
    }

    /// <summary>
    /// 显示通知
    /// </summary>
    public void VentShow(string info)
    {
        ventText.text = info;
        ventText.gameObject.SetActive(true);
        CancelInvoke("HideVent");
        Invoke("HideVent", VentTime);
    }

    /// <summary>
    /// 打字动画, then the callback
    /// </summary>
    public void TypingAnima(string info, UnityAction call)
    {
        StopAllCoroutines();
        StartCoroutine(Typing(info, call));
    }

    private IEnumerator Typing(string info, UnityAction call)
    {
        typingText.gameObject.SetActive(true);
        for (int i = 1; i <= info.Length; i++)
        {
            typingText.text = info.Substring(0, i);
            yield return new WaitForSeconds(TypingTime);
        }
        yield return new WaitForSeconds(PromptTime);
        typingText.gameObject.SetActive(false);
        if (call != null)
        {
            call();
        }
    }

    private void HideText1()
    {
        promptText.gameObject.SetActive(false);
    }

    private void HideVent()
    {
        ventText.gameObject.SetActive(false);
    }
}
