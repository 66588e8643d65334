/*
 * Base class for UI forms with overridable hooks. Open stores the parameters and close callback,
 * shows the object, runs OnOpen and registers with FormManager; Close hides, runs OnClose, fires
 * the callback once and unregisters. Show and Hide fire OnShow and OnHide only when the active
 * state actually changes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FormControl : MonoBehaviour
{
    protected Hashtable _show_param;

    protected UnityAction _close_event;

    private void Awake()
    {
        this.OnInit();
    }

    /// <summary>
    /// OnInit also runs from Awake, so subclasses must tolerate it running twice when Init is
    /// called too.
    /// </summary>
    public void Init()
    {
        this.OnInit();
    }

    public void Open(Hashtable show_param = null, UnityAction close_event = null)
    {
        this._show_param = show_param;

        this._close_event = close_event;

        this.Show();

        this.OnOpen();

        FormManager.Instance.FormOpen(this);
    }

    public void Show()
    {
        if(!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);

            this.OnShow();
        }
    }

    public void Hide()
    {
        if(this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);

            this.OnHide();
        }
    }

    public void Close()
    {
        this.Hide();

        this.OnClose();

        if(null != this._close_event)
        {
            this._close_event.Invoke();

            this._close_event = null;
        }

        FormManager.Instance.FormClose(this);
    }

    /// <summary>
    /// Re-runs OnOpen with the stored parameters without touching visibility or FormManager.
    /// </summary>
    public void Refresh()
    {
        this.OnOpen();
    }

    protected virtual void OnInit()
    {
        // Nothing
    }

    protected virtual void OnOpen()
    {
        // Nothing
    }

    protected virtual void OnShow()
    {
        // Nothing
    }

    protected virtual void OnHide()
    {
        // Nothing
    }

    protected virtual void OnClose()
    {
        // Nothing
    }
}
