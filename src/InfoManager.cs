/*
 * Holds switches, links and a weighted list read from JSON. RecomData is one list entry with id,
 * name, icon, desc, url and a weight; InfoManager is a lazy singleton whose constructor parses the
 * bundled Resources "info" text, and AsyncLoad can later fetch the same format and parse it over
 * the existing values. The Can* properties combine a flag with a non-empty URL or list, and
 * ParseData also compares versions to set NeedUpd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RecomData
{
    private int _id;

    private string _name;

    private string _icon;

    private string _desc;

    private string _url;

    /// <summary>
    /// Sort weight for the list, highest first; 0 when the field is absent.
    /// </summary>
    private int _wij;

    public int ID
    {
        get
        {
            return this._id;
        }
    }

    public string Name
    {
        get
        {
            return this._name;
        }
    }

    public string Icon
    {
        get
        {
            return this._icon;
        }
    }

    public string Desc
    {
        get
        {
            return this._desc;
        }
    }

    public string Url
    {
        get
        {
            return this._url;
        }
    }

    public int Wij
    {
        get
        {
            return this._wij;
        }
    }
    
    public RecomData(int id, string name, string icon, string desc, string url, int wij)
    {
        this._id = id;

        this._name = name;

        this._icon = icon;

        this._desc = desc;

        this._url = url;

        this._wij = wij;
    }

    /// <summary>
    /// Returns null for a null table, a missing required key or a value that fails to parse;
    /// exceptions are logged, not rethrown. Only wij is optional.
    /// </summary>
    public static RecomData Parse(Hashtable table)
    {
        if(null == table)
        {
            return null;
        }

        try
        {
            int wij = 0;
            
            if(!table.ContainsKey("id"))
            {
                return null;
            }
            
            int id = int.Parse(table["id"].ToString());

            if(!table.ContainsKey("name"))
            {
                return null;
            }
            
            string name = table["name"].ToString();

            if(!table.ContainsKey("desc"))
            {
                return null;
            }

            string icon = table["icon"].ToString();

            if(!table.ContainsKey("url"))
            {
                return null;
            }

            string desc = table["desc"].ToString();

            if(!table.ContainsKey("icon"))
            {
                return null;
            }

            string url = table["url"].ToString();

            if(table.ContainsKey("wij"))
            {
                wij = int.Parse(table["wij"].ToString());
            }

            return new RecomData(id, name, icon, desc, url, wij);
        }
        catch(Exception e)
        {
            Debug.LogError(e.StackTrace);
    
            return null;
        }
    }
}

public class InfoManager
{
    private static InfoManager _instance;

    /// <summary>
    /// Callback for the pending AsyncLoad, cleared after it runs so it fires once.
    /// </summary>
    private UnityAction _end_call;

    /// <summary>
    /// Flags from the data, 0 meaning off; _upd_flag value 2 additionally enables ForceUpd.
    /// </summary>
    private int _pay_flag;

    private int _ads_flag;

    private int _rcm_flag;

    private int _upd_flag;

    private int _frm_flag;

    private int _shr_flag;

    private int _save_flag;

    private int _rank_flag;

    private string _ver_new;

    private string _ver_now;

    private string _upd_url;

    private string _frm_url;

    private string _save_url;

    private string _rank_url;

    private string _qq_group;

    private string _wx_public;

    private List<RecomData> _rcm_list;

    private bool _need_upd;

    public static InfoManager Instance
    {
        get
        {
            if(null == _instance)
            {
                _instance = new InfoManager();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Pay and ads need a positive flag, while CanShr accepts any nonzero value, negatives
    /// included.
    /// </summary>
    public bool CanPay
    {
        get
        {
            return (this._pay_flag > 0);
        }
    }

    public bool CanAds
    {
        get
        {
            return (this._ads_flag > 0);
        }
    }

    /// <summary>
    /// True only when the flag is nonzero and at least one entry parsed.
    /// </summary>
    public bool CanRcm
    {
        get
        {
            if(0 == this._rcm_flag)
            {
                return false;
            }

            return (this._rcm_list.Count > 0);
        }
    }

    public bool CanUpd
    {
        get
        {
            if(0 == this._upd_flag)
            {
                return false;
            }

            return (this._upd_url != string.Empty);
        }
    }

    public bool CanFrm
    {
        get
        {
            if(0 == this._frm_flag)
            {
                return false;
            }

            return (this._frm_url != string.Empty);
        }
    }

    public bool CanShr
    {
        get
        {
            return (this._shr_flag != 0);
        }
    }

    public bool CanSave
    {
        get
        {
            if(0 == this._save_flag)
            {
                return false;
            }

            return (this._save_url != string.Empty);
        }
    }

    public bool CanRank
    {
        get
        {
            if(0 == this._rank_flag)
            {
                return false;
            }

            return (this._rank_url != string.Empty);
        }
    }

    public string VerNew
    {
        get
        {
            return this._ver_new;
        }
    }

    public string VerNow
    {
        get
        {
            return this._ver_now;
        }
    }

    public string UpdUrl
    {
        get
        {
            return this._upd_url;
        }
    }

    public string FrmUrl
    {
        get
        {
            return this._frm_url;
        }
    }

    public string SaveUrl
    {
        get
        {
            return this._save_url;
        }
    }

    public string RankUrl
    {
        get
        {
            return this._rank_url;
        }
    }

    public string QqGroup
    {
        get
        {
            return this._qq_group;
        }
    }

    public string WxPublic
    {
        get
        {
            return this._wx_public;
        }
    }

    /// <summary>
    /// Returns the live list, which the next ParseData clears and refills.
    /// </summary>
    public List<RecomData> RcmList
    {
        get
        {
            return this._rcm_list;
        }
    }

    /// <summary>
    /// Stays true once set; nothing here resets it to false.
    /// </summary>
    public bool NeedUpd
    {
        get
        {
            return this._need_upd;
        }
    }

    /// <summary>
    /// Needs updflag 2, a newer version found by ParseData and a non-empty _upd_url; with updflag
    /// 1, CanUpd can be true while ForceUpd stays false.
    /// </summary>
    public bool ForceUpd
    {
        get
        {
            if(2 != this._upd_flag)
            {
                return false;
            }

            return (this._need_upd && this._upd_url != string.Empty);
        }
    }
    
    private InfoManager()
    {
        this._end_call = null;

        this._pay_flag = 0;

        this._ads_flag = 0;

        this._rcm_flag = 0;

        this._upd_flag = 0;

        this._frm_flag = 0;

        this._shr_flag = 0;

        this._save_flag = 0;

        this._rank_flag = 0;

        this._frm_url = "";

        this._upd_url = "";

        this._save_url = "";

        this._rank_url = "";

        this._qq_group = "";

        // The running build's version is the baseline; VerNew starts equal to it, so nothing is
        // flagged until the data names a newer one.
        this._ver_now = Application.version;

        this._ver_new = this._ver_now;

        this._rcm_list = new List<RecomData>();

        this._need_upd = false;

        // Parsed synchronously, so the first access to Instance already carries the bundled
        // values.
        TextAsset data = Resources.Load<TextAsset>("info");

        this.ParseData(data.text);
    }

    /// <summary>
    /// Only one callback is kept, so a second call before the first completes replaces it; the
    /// callback runs whether or not the request succeeded.
    /// </summary>
    public void AsyncLoad(MonoBehaviour mb, string url, UnityAction end)
    {
        this._end_call = end;

        NetworkTool.AsyncGet(mb, url, CallbackLoadData);
    }

    private void CallbackLoadData(bool flag, string data)
    {
        // On failure the earlier values, from the bundled asset or a previous load, stay in place.
        if(flag)
        {
            this.ParseData(data);
        }

        if(null != this._end_call)
        {
            this._end_call.Invoke();

            this._end_call = null;
        }
    }

    /// <summary>
    /// Reads the entry under the string "10001" in the decoded JSON; only keys present there
    /// overwrite fields, so absent keys keep earlier values, while the list is always cleared
    /// first. Any exception is logged and yields false.
    /// </summary>
    private bool ParseData(string data)
    {
        try
        {
            this._rcm_list.Clear();

            string gid = 10001.ToString();

            // A null decode result makes ContainsKey throw, which the catch turns into false.
            Hashtable table = MiniJson.jsonDecode(data) as Hashtable;

            if(!table.ContainsKey(gid))
            {
                return false;
            }

            table = table[gid] as Hashtable;

            if(null == table)
            {
                return false;
            }

            if(table.ContainsKey("payflag"))
            {
                this._pay_flag = int.Parse(table["payflag"].ToString());
            }

            if(table.ContainsKey("adsflag"))
            {
                this._ads_flag = int.Parse(table["adsflag"].ToString());
            }

            if(table.ContainsKey("rcmflag"))
            {
                this._rcm_flag = int.Parse(table["rcmflag"].ToString());
            }

            if(table.ContainsKey("updflag"))
            {
                this._upd_flag = int.Parse(table["updflag"].ToString());
            }

            if(table.ContainsKey("frmflag"))
            {
                this._frm_flag = int.Parse(table["frmflag"].ToString());
            }

            if(table.ContainsKey("shrflag"))
            {
                this._shr_flag = int.Parse(table["shrflag"].ToString());
            }

            if(table.ContainsKey("saveflag"))
            {
                this._save_flag = int.Parse(table["saveflag"].ToString());
            }

            if(table.ContainsKey("rankflag"))
            {
                this._rank_flag = int.Parse(table["rankflag"].ToString());
            }

            if(table.ContainsKey("version"))
            {
                this._ver_new = table["version"].ToString();
            }

            if(table.ContainsKey("qqgroup"))
            {
                this._qq_group = table["qqgroup"].ToString();
            }

            if(table.ContainsKey("wxpublic"))
            {
                this._wx_public = table["wxpublic"].ToString();
            }

            if(table.ContainsKey("updurl"))
            {
                this._upd_url = table["updurl"].ToString();
            }

            if(table.ContainsKey("frmurl"))
            {
                this._frm_url = table["frmurl"].ToString();
            }

            if(table.ContainsKey("saveurl"))
            {
                this._save_url = table["saveurl"].ToString();
            }

            if(table.ContainsKey("rankurl"))
            {
                this._rank_url = table["rankurl"].ToString();
            }

            if(table.ContainsKey("rcmlist"))
            {
                ArrayList array = table["rcmlist"] as ArrayList;

                if(null != array)
                {
                    RecomData rcm;

                    foreach(var item in array)
                    {
                        rcm = RecomData.Parse(item as Hashtable);

                        if(null != rcm)
                        {
                            this._rcm_list.Add(rcm);
                        }
                    }

                    // Orders entries by Wij, highest first.
                    this._rcm_list.Sort((x, y) => { return (x.Wij <= y.Wij ? 1 : -1); });
                }
            }

            // Only major and minor parts are compared: current 1.2.5 with data 1.3.0 sets NeedUpd,
            // 1.2.9 does not. When majors are equal and either version lacks a minor part, the
            // index read throws and the catch returns false.
            string[] new_version = this._ver_new.Split('.');

            string[] now_version = this._ver_now.Split('.');

            if(int.Parse(new_version[0]) > int.Parse(now_version[0]))
            {
                this._need_upd = true;
            }
            else if(int.Parse(new_version[0]) == int.Parse(now_version[0])
                && int.Parse(new_version[1]) > int.Parse(now_version[1]))
            {
                this._need_upd = true;
            }

            return true;
        }
        catch(Exception e)
        {
            Debug.LogError(e.StackTrace);

            return false;
        }
    }
}
