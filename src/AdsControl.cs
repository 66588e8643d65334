/*
 * Creates ad provider components from a JSON config asset at startup. It then sends each banner,
 * interstitial and rewarded request to those providers in a preferred order. Awake decodes the
 * asset and may start a download of ordering data through the nested DataLoader. It then adds one
 * CallAdvert component for each entry in the current platform's section, keyed by entry name. Each
 * public call first walks a key list from DataLoader, then falls back to every registered provider
 * in dictionary order, and stops at the first provider that accepts. Until the download is parsed
 * the key lists are empty, so only the fallback pass does any work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AdsControl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; an AdsControl that awakens later overwrites it.
    /// </summary>
    public static AdsControl Instance;
    public TextAsset _data_config;

    protected DataLoader _data_loader;
    /// <summary>
    /// Keyed by the entry names under the platform section; these are the same strings that
    /// DataLoader's lists hold.
    /// </summary>
    protected Dictionary<string, CallAdvert> _advert_dict;

    //-------------------------------UnityCall-------------------------------------------------
    private void Awake()
    {
        Instance = this;

        try
        {
            // The loader and dictionary exist before any config check, so the public methods can
            // still iterate them when setup returns early.
            _data_loader = new DataLoader(this);
            _advert_dict = new Dictionary<string, CallAdvert>();

            if (null == _data_config)
            {
                Debug.LogError("Ads Config None");
                return;
            }

            // 读取配置信息
            Hashtable config = JsonHelper.jsonDecode(_data_config.text) as Hashtable;
            if (null == config)
            {
                Debug.LogError("Ads Config None");
                return;
            }
            // The optional "url" entry starts an asynchronous download that finishes after Awake
            // returns, so the ordered lists fill in later.
            string key = "url";
            if (config.ContainsKey(key))
            {
                _data_loader.Load(config[key].ToString());
            }
            // The one key variable is reused for "url", then the platform section name, then
            // "class" and each entry name inside the loop.
            key = GetPlatKey();
            if (!config.ContainsKey(key))
            {
                Debug.LogError("Ads Config Key " + key);
                return;
            }

            // Each entry's "class" value is resolved with Type.GetType, and names that don't
            // resolve are skipped.
            foreach (DictionaryEntry item in config[key] as Hashtable)
            {
                key = "class";
                Hashtable config_item = item.Value as Hashtable;
                if (config_item.ContainsKey(key))
                {
                    Type type = Type.GetType(config_item[key].ToString());
                    if (null == type)
                    {
                        continue;
                    }

                    key = item.Key.ToString();
                    // The type becomes a component on this GameObject. If it doesn't derive from
                    // CallAdvert, the cast gives null and Init throws. The catch below then logs
                    // it, and no further entries are processed.
                    _advert_dict[key] = gameObject.AddComponent(type) as CallAdvert;
                    _advert_dict[key].Init(key, config_item);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Ads Config Error " + e.Message);
        }
    }

    //-------------------------------ExternCall-------------------------------------------------
    public void ShowBanner(int width, int height, int pos)
    {
        try
        {
            // The weighted order is drawn again on every call, so repeated requests can go to
            // different providers.
            List<string> keys = _data_loader.AdsList2;
            foreach (string key in keys)
            {
                if (_advert_dict.ContainsKey(key) && _advert_dict[key].ShowBanner(width, height, pos))
                {
                    return;
                }
            }

            // This fallback covers every provider, including ones that refused in the first pass,
            // so those are asked a second time.
            foreach (CallAdvert item in _advert_dict.Values)
            {
                if (item.ShowBanner(width, height, pos))
                {
                    return;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    public void HideBanner()
    {
        try
        {
            // Which provider accepted the banner isn't recorded, so every provider is told to
            // hide.
            foreach (CallAdvert call in _advert_dict.Values)
            {
                call.HideBanner();
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    //----------------
    public bool CanInsert()
    {
        try
        {
            // Availability checks use the plain list in parse order, not the random weighted order
            // used for showing.
            List<string> keys = _data_loader.AdsList1;
            foreach (string key in keys)
            {
                if (_advert_dict.ContainsKey(key) && _advert_dict[key].CanInsert())
                {
                    return true;
                }
            }

            foreach (CallAdvert item in _advert_dict.Values)
            {
                if (item.CanInsert())
                {
                    return true;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }

        // Reached when no provider is ready or when an exception was logged.
        return false;
    }

    public bool CanReward()
    {
        try
        {
            List<string> keys = _data_loader.AdsList1;
            foreach (string key in keys)
            {
                if (_advert_dict.ContainsKey(key) && _advert_dict[key].CanReward())
                {
                    return true;
                }
            }

            foreach (CallAdvert item in _advert_dict.Values)
            {
                if (item.CanReward())
                {
                    return true;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }

        return false;
    }

    //----------------------------
    public bool ShowInsert(AdCallback call)
    {
        try
        {
            List<string> keys = _data_loader.AdsList2;
            foreach (string key in keys)
            {
                if (_advert_dict.ContainsKey(key))
                {
                    // The lambda routes the provider's later reply, sent when the ad finishes,
                    // through the null-checked DoCallback.
                    if (_advert_dict[key].ShowInsert((string name, AdvertType type) => { DoCallback(call, name, type);}))
                    {
                        return true;
                    }
                }
            }

            foreach (CallAdvert item in _advert_dict.Values)
            {
                if (item.ShowInsert((string name, AdvertType type) => { DoCallback(call, name, type);}))
                {
                    return true;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }

        // When no provider accepts or an exception interrupts, the caller still receives a
        // callback right away, with an empty name and AdvertType.None.
        DoCallback(call, "", AdvertType.None);
        return false;
    }

    public bool ShowReward(AdCallback call)
    {
        try
        {
            List<string> keys = _data_loader.AdsList2;
            foreach (string key in keys)
            {
                if (_advert_dict.ContainsKey(key))
                {
                    if (_advert_dict[key].ShowReward((string name, AdvertType type) => { DoCallback(call, name, type);}))
                    {
                        return true;
                    }
                }
            }

            foreach (CallAdvert item in _advert_dict.Values)
            {
                if (item.ShowReward((string name, AdvertType type) => { DoCallback(call, name, type);}))
                {
                    return true;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }

        DoCallback(call, "", AdvertType.None);
        return false;
    }

    /// <summary>
    /// 先奖励后插屏
    /// </summary>
    public bool ShowAdvert(AdCallback call)
    {
        try
        {
            // One shuffled key list serves both the rewarded passes and the interstitial passes
            // that follow.
            List<string> keys = _data_loader.AdsList2;
            foreach (string key in keys)
            {
                if (_advert_dict.ContainsKey(key))
                {
                    if (_advert_dict[key].ShowReward((string name, AdvertType type) => { DoCallback(call, name, type);}))
                    {
                        return true;
                    }
                }
            }

            foreach (CallAdvert item in _advert_dict.Values)
            {
                if (item.ShowReward((string name, AdvertType type) => { DoCallback(call, name, type);}))
                {
                    return true;
                }
            }

            foreach (string key in keys)
            {
                if (_advert_dict.ContainsKey(key))
                {
                    if (_advert_dict[key].ShowInsert((string name, AdvertType type) => { DoCallback(call, name, type);}))
                    {
                        return true;
                    }
                }
            }

            foreach (CallAdvert item in _advert_dict.Values)
            {
                if (item.ShowInsert((string name, AdvertType type) => { DoCallback(call, name, type);}))
                {
                    return true;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }

        DoCallback(call, "", AdvertType.None);
        return false;
    }

    //---------------------------------------------------------------------
    // 取得平台Key
    private string GetPlatKey()
    {
        // Any platform other than iPhone, including the editor and desktop players, reads the
        // "adr" section.
        RuntimePlatform key = Application.platform;
        if (RuntimePlatform.IPhonePlayer == key)
        {
            return "ios";
        }
        return "adr";
    }

    //-------------------------------------------------
    private void DoCallback(AdCallback call, string name, AdvertType type)
    {
        if (null != call)
        {
            call(name, type);
        }
    }

    //-------------------------------DataLoader-------------------------------------------------
    protected class DataLoader
    {
        private AdsControl _control;
        /// <summary>
        /// Keys from "adslist" come first, then the keys from "adsdict", in parse order; a key
        /// found in both lists appears twice.
        /// </summary>
        private List<string> _ads_list;
        /// <summary>
        /// Weight for each key, used only to build the random order in AdsList2.
        /// </summary>
        private Dictionary<string, int> _ads_dict;

        public List<string> AdsList1
        {
            get
            {
                // Returns the live list rather than a copy.
                return _ads_list;
            }
        }

        public List<string> AdsList2
        {
            get
            {
                int rand_count = 0;
                List<string> keys = new List<string>();
                Dictionary<string, int> chips = new Dictionary<string, int>();

                foreach (KeyValuePair<string, int> item in _ads_dict)
                {
                    rand_count += item.Value;

                    chips[item.Key] = item.Value;
                }

                // Keys are drawn without replacement, each with a chance proportional to its
                // weight among those left. Example with a=3 and b=1: rand_count is 4, and a draw
                // of 2 is below 3, so a is picked and rand_count drops to 1; the next draw is 0,
                // so b follows. A first draw of 3 would skip a (3-3=0) and pick b. Weight-0 keys
                // are never drawn.
                while (rand_count > 0 && chips.Count > 0)
                {
                    string rand_key = null;
                    int rand_num = UnityEngine.Random.Range(0, rand_count);// 随机数值;
                    foreach (KeyValuePair<string, int> item in chips)
                    {
                        if (rand_num < item.Value)
                        {
                            rand_key = item.Key;
                            rand_count -= item.Value;
                            break;
                        }
                        rand_num -= item.Value;
                    }
                    if (null != rand_key)
                    {
                        keys.Add(rand_key);
                        chips.Remove(rand_key);
                    }
                }

                // If no weights were downloaded, or all are zero, the plain list is returned
                // instead.
                if (keys.Count == 0)
                {
                    return _ads_list;
                }
                return keys;
            }
        }

        public DataLoader(AdsControl control)
        {
            _control = control;

            _ads_list = new List<string>();
            _ads_dict = new Dictionary<string, int>();
        }

        public void Load(string url)
        {
            // The nested class can't run coroutines itself, so the owning MonoBehaviour hosts the
            // download; it stops if that GameObject is deactivated or destroyed.
            _control.StartCoroutine(AsyncGet(url));
        }

        private IEnumerator AsyncGet(string url)
        {
            UnityWebRequest request = UnityWebRequest.Get(url);
            // The timeout is in seconds, and a timed-out request takes the non-success branch.
            request.timeout = 30;

            yield return request.SendWebRequest();

            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("Ads Data Load " + request.error);
            }
            else if (request.responseCode == 200)
            {
                // Only a 200 reply is parsed; other successful codes are only logged.
                ParseData(request.downloadHandler.text);
            }
            else
            {
                Debug.Log("Ads Data Load " + request.responseCode);
            }
        }

        private bool ParseData(string data)
        {
            try
            {
                string plat = _control.GetPlatKey();
                Hashtable kvp = JsonHelper.jsonDecode(data) as Hashtable;
                // The download is expected to use the same platform section names as the config
                // asset.
                if (null == kvp || !kvp.ContainsKey(plat))
                {
                    return false;
                }
                kvp = kvp[plat] as Hashtable;
                if (null == kvp)
                {
                    return false;
                }

                // 加载ADSList
                if (kvp.ContainsKey("adslist"))
                {
                    // Entries are appended and never cleared.
                    ArrayList list = kvp["adslist"] as ArrayList;
                    foreach (object item in list)
                    {
                        _ads_list.Add(item.ToString());
                    }
                }

                // 加载ADSDict
                if(kvp.ContainsKey("adsdict"))
                {
                    foreach (DictionaryEntry entry in kvp["adsdict"] as Hashtable)
                    {
                        // int.Parse throws on a non-integer weight. The catch logs it and returns
                        // false, and entries parsed before it stay in place.
                        _ads_dict[entry.Key.ToString()] = int.Parse(entry.Value.ToString());

                        _ads_list.Add(entry.Key.ToString());
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }

            return false;
        }
    }
}
