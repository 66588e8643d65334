/*
 * Fires OnMultiClick when the Button on the same GameObject is clicked ClickCount times with no
 * gap longer than half a second; without a Button nothing is subscribed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 两次按钮
/// </summary>
public class UIMultiClick : MonoBehaviour
{
    public int ClickCount;
    public UnityEvent OnMultiClick = new UnityEvent();

    private int _click_count;
    private DateTime _click_time;

    private void Awake()
    {
        _click_count = 0;
        _click_time = DateTime.Now;

        Button button = GetComponent<Button>();
        if (null != button)
        {
            button.onClick.AddListener(OnButtonClick);
        }
    }

    private void OnButtonClick()
    {
        DateTime now = DateTime.Now;
        TimeSpan inter = now - _click_time;
        _click_time = now;

        // A slower click starts a new run at 1. With ClickCount 2, two clicks 0.3 s apart fire
        // once and reset the count to 0, and a ClickCount of 1 or less fires on every click.
        if (inter.TotalSeconds > 0.5f)
        {
            _click_count = 1;
        }
        else
        {
            ++_click_count;
        }

        if (_click_count >= ClickCount)
        {
            _click_count = 0;
            OnMultiClick.Invoke();
        }
    }
}
