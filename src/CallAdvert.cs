/*
 * Defines the abstract provider interface that AdsControl calls, and the fields every provider
 * shares: a name, its config table and a pending callback. Subclasses set _call when an ad starts
 * showing and report through DoCallback. DoCallback passes the provider's name and then clears the
 * callback, so each show reports at most once.
 */
using UnityEngine;
using System.Collections;

//---------------------------------------------------
public delegate void AdCallback(string name, AdvertType type);

//---------------------------------------------------
public abstract class CallAdvert : MonoBehaviour
{
    protected string _name;
    protected Hashtable _args;

    protected AdCallback _call;

    //-------------------------------基础函数-------------------------------------------------
    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init(string name, Hashtable args)
    {
        _name = name;
        _args = args;

        _call = null;
    }

    //-------------------------------ShowAd-------------------------------------------------
    public abstract void HideBanner(string name = "Banner");
    public abstract void HideNative(string name = "Native");
    //_-------------------------------------------------
    public abstract bool ShowBanner(int width, int height, int pos, string name = "Banner");
    public abstract bool ShowNative(int width, int height, int pos, string name = "Native");

    public abstract bool CanInsert();
    public abstract bool CanReward();

    public abstract bool ShowInsert(AdCallback call);
    public abstract bool ShowReward(AdCallback call);

    //-------------------------------Callback-------------------------------------------------
    public virtual void SetCallback(AdCallback call)
    {
        _call = call;
    }

    protected virtual void DoCallback(AdvertType type)
    {
        if (null != _call)
        {
            _call(_name, type);
        }
        // Because the callback is cleared after it runs, a second event for the same show, such as
        // a close after a reward, reaches nobody.
        _call = null;
    }
}
