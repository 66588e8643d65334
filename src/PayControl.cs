/*
 * Abstract base for payment components. Subclasses implement Pay and AddData and fill the
 * protected id-to-PayData dictionary, which the shared lookups read. Init must run before any
 * lookup, because the dictionary is null until then. Payment results are sent out through
 * DoCallback.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PayControl : MonoBehaviour
{
    public abstract void Pay(int id);

    public abstract void AddData(int id , string save_key , string pay_key);

    public PayCallback Callback;

    protected Dictionary<int , PayData> _data_dict;

    protected void Init()
    {
        _data_dict = new Dictionary<int , PayData>();
    }

    /// <summary>
    /// True only when an entry exists for id and its Count is above zero, so an unknown id gives
    /// false instead of throwing.
    /// </summary>
    public bool IsPay(int id)
    {
        if (!_data_dict.ContainsKey(id))
        {
            return false;
        }

        return _data_dict[id].Count > 0;
    }

    public PayData GetData(int id)
    {
        if (!_data_dict.ContainsKey(id))
        {
            return null;
        }

        return _data_dict[id];
    }

    public PayData GetData(string pay_key)
    {
        foreach (PayData item in _data_dict.Values)
        {
            if (item.PayKey == pay_key)
            {
                return item;
            }
        }

        return null;
    }

    protected void DoCallback(int id , PayResult result)
    {
        if (Callback != null)
        {
            Callback(id , result);
        }
    }
}
