/*
 * Base for views; subclasses override the empty On hooks. OnInit runs on Awake and again on every
 * Init call. Show and Hide call OnShow or OnHide only when the active state actually changes, so
 * repeated calls are ignored.
 */
using UnityEngine;

public class ViewControl : MonoBehaviour
{
    void Awake()
    {
        OnInit();
    }

    // 初始化
    public void Init()
    {
        OnInit();
    }

    // 展示
    public void Show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            OnShow();
        }
    }

    // 隐藏
    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            OnHide();
        }
    }

    // 刷新
    public void Refresh()
    {
        OnRefresh();
    }

    protected virtual void OnInit()
    {

    }

    protected virtual void OnShow()
    {

    }

    protected virtual void OnHide()
    {

    }

    protected virtual void OnRefresh()
    {

    }
}
