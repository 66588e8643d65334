/*
 * Record for one unlockable item: its id, owned count, the PlayerPrefs key its code is saved
 * under, and the key CodeControl derives codes from. Only Count can change after construction;
 * CodeControl sets it to 1 on unlock.
 */
using UnityEngine;

public class PayData
{
    private int _id;

    private int _count;

    private string _save_key;

    private string _pay_key;

    public int ID
    {
        get
        {
            return this._id;
        }
    }

    public int Count
    {
        get
        {
            return this._count;
        }
        set
        {
            this._count = value;
        }
    }

    public string SaveKey
    {
        get
        {
            return this._save_key;
        }
    }

    public string PayKey
    {
        get
        {
            return this._pay_key;
        }
    }

    public PayData(int id, int count, string save_key, string pay_key)
    {
        this._id = id;

        this._count = count;

        this._save_key = save_key;

        this._pay_key = pay_key;
    }
}
