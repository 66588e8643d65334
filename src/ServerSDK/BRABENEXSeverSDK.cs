/*
 * Loads per-channel remote settings and a recommended-games list, and drives the UI panels that
 * show them. CallServer is a lazily created singleton. Its AsyncLoad first parses the bundled info
 * resource as a fallback, then downloads JSON in the same format from a URL and parses it again,
 * overwriting the fields the response contains. Both parses select the entry keyed by the channel
 * ID and fill flags, version strings, links and RecomData items sorted by weight. InitUI must run
 * before the Show methods, which forward to GameServerPanel on the ServerPanel object, and the
 * panel components read their data back from CallServer.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;

namespace ServerSDK {
    /// <summary>
    /// 远程服务器.推荐信息
    /// </summary>
    public class RecomData {
        private int _id; // ID
        private string _name; // 名称
        private string _icon; // 图标
        private string _desc1; // 描述1
        private string _desc2; // 描述2
        private string _url; // 超链接
        /// <summary>
        /// Recommendation weight; lists are sorted by it, highest first, and it defaults to 0 when
        /// absent.
        /// </summary>
        private int _wij; // 推荐权重
        public int ID { get { return _id; } }
        public string Name { get { return _name; } }
        public string Icon { get { return _icon; } }
        public string Desc1 { get { return _desc1; } }
        public string Desc2 { get { return _desc2; } }
        public string Url { get { return _url; } }
        public int Wij { get { return _wij; } }
        public RecomData(int id, string name, string icon, string desc1, string desc2, string url, int wij) {
            _id = id;
            _name = name;
            _icon = icon;
            _desc1 = desc1;
            _desc2 = desc2;
            _url = url;
            _wij = wij;
        }
        /// <summary>
        /// 工厂.解析数据
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static RecomData Parse(Hashtable table) {
            if (null == table) {
                return null;
            }
            try {
                int wij = 0; // 默认值
                if (!table.ContainsKey("id")) {
                    return null;
                }
                if (!table.ContainsKey("name")) {
                    return null;
                }
                if (!table.ContainsKey("icon")) {
                    return null;
                }
                if (!table.ContainsKey("desc1")) {
                    return null;
                }
                if (!table.ContainsKey("desc2")) {
                    return null;
                }
                if (!table.ContainsKey("url")) {
                    return null;
                }
                // id and wij go through ToString and then int.Parse. Text that is not an integer,
                // such as "abc", throws, and the catch logs it and returns null.
                var id = int.Parse(table["id"].ToString());
                var name = table["name"].ToString();
                var icon = table["icon"].ToString();
                var desc1 = table["desc1"].ToString();
                var desc2 = table["desc2"].ToString();
                var url = table["url"].ToString();
                if (table.ContainsKey("wij")) {
                    wij = int.Parse(table["wij"].ToString());
                }
                var rst = new RecomData(id, name, icon, desc1, desc2, url, wij);
                return rst;
            } catch (System.Exception e) {
                Debug.LogError(e.StackTrace);
                return null;
            }
        }
    }

    /// <summary>
    /// 远程服务器调用.单子
    /// </summary>
    public class CallServer {
        /// <summary>
        /// Used both to find an existing panel in the scene and as the name given to an
        /// instantiated copy.
        /// </summary>
        private const string _root_name = "ServerPanel"; // 根物体名字
        private static CallServer _instance;
        private GameObject _root_obj; // 根物体
        private UnityAction _end_call; // 结束调用
        private int _chnl_id; // 渠道ID
        private int _pay_flag; // 付费标识
        private int _ads_flag; // 广告标识
        private int _shr_flag; // 分享标识
        private string _ver_min; // 最小版本
        private string _ver_max; // 最大版本
        private string _ver_now; // 当前版本
        private string _upd_url; // 更新链接
        private string _frm_url; // 反馈链接
        private string _save_url; // 存档链接
        private string _rank_url; // 排名链接
        private string _qq_group; // QQ群
        private string _wx_public; // 微信公众号
        private string _dy_number; // 抖音号
        private List<RecomData> _rcm_list; // 推荐列表
        /// <summary>
        /// Created on first access and then kept for the life of the process as static state.
        /// </summary>
        public static CallServer Instance {
            get {
                if (null == _instance) {
                    _instance = new CallServer();
                }
                return _instance;
            }
        }
        /// <summary>
        /// CanPay and CanAds need a positive flag, while CanShr accepts any non-zero one: a flag of
        /// -1 makes CanShr true but CanPay false.
        /// </summary>
        public bool CanPay { get { return _pay_flag > 0; } }
        public bool CanAds { get { return _ads_flag > 0; } }
        public bool CanShr { get { return _shr_flag != 0; } }
        public bool CanRcm { get { return _rcm_list.Count > 0; } }
        /// <summary>
        /// Each link feature turns on once ParseData stores a non-empty link for it.
        /// </summary>
        public bool CanUpd { get { return _upd_url != string.Empty; } }
        public bool CanFrm { get { return _frm_url != string.Empty; } }
        public bool CanSave { get { return _save_url != string.Empty; } }
        public bool CanRank { get { return _rank_url != string.Empty; } }
        public string VerNew { get { return _ver_max; } }
        public string VerNow { get { return _ver_now; } }
        public string UpdUrl { get { return _upd_url; } }
        public string FrmUrl { get { return _frm_url; } }
        public string SaveUrl { get { return _save_url; } }
        public string RankUrl { get { return _rank_url; } }
        public string QqGroup { get { return _qq_group; } }
        public string WxPublic { get { return _wx_public; } }
        public string DyNumber { get { return _dy_number; } }
        public List<RecomData> RcmList { get { return _rcm_list; } }
        /// <summary>
        /// Compares maxver with the running version part by part as integers. For max 1.2.10
        /// against now 1.2.9, the first two parts match and 10 &gt; 9 gives true, where a plain
        /// string comparison would not. Versions with fewer than three dot-separated parts give
        /// false, and extra parts are ignored.
        /// </summary>
        public bool NeedUpd { // 是否需要更新
            get {
                if (!CanUpd) { // 不能直接退出
                    return false;
                }
                var man = _ver_max.Split('.');
                var now = _ver_now.Split('.');
                if (man.Length < 3 || now.Length < 3) { // 长度不对
                    return false;
                }
                if (int.Parse(man[0]) > int.Parse(now[0])) { // 第1版本比较大 需要更新
                    return true;
                }
                if (int.Parse(man[0]) == int.Parse(now[0]) && // 第1版本等于 且 第2版本比较大 需要更新
                    int.Parse(man[1]) > int.Parse(now[1])
                ) {
                    return true;
                }
                if (int.Parse(man[0]) == int.Parse(now[0]) && // 第1版本等于 且 第2版本相等 且 第3版本比较大 需要更新
                    int.Parse(man[1]) == int.Parse(now[1]) &&
                    int.Parse(man[2]) > int.Parse(now[2])
                ) {
                    return true;
                }
                return false; // 不需要更新
            }
        }
        /// <summary>
        /// Same comparison as NeedUpd but against minver, so an update is forced only when the
        /// running version is below the allowed minimum.
        /// </summary>
        public bool ForceUpd { // 是否强制更新
            get {
                if (!CanUpd) { // 不能直接退出
                    return false;
                }
                var min = _ver_min.Split('.');
                var now = _ver_now.Split('.');
                if (min.Length < 3 || now.Length < 3) { // 长度不对
                    return false;
                }
                if (int.Parse(min[0]) > int.Parse(now[0])) { // 第1版本比较大 需要更新
                    return true;
                }
                if (int.Parse(min[0]) == int.Parse(now[0]) && // 第1版本等于 且 第2版本比较大 需要更新
                    int.Parse(min[1]) > int.Parse(now[1])
                ) {
                    return true;
                }
                if (int.Parse(min[0]) == int.Parse(now[0]) && // 第1版本等于 且 第2版本相等 且 第3版本比较大 需要更新
                    int.Parse(min[1]) == int.Parse(now[1]) &&
                    int.Parse(min[2]) > int.Parse(now[2])
                ) {
                    return true;
                }
                return false; // 不需要更新
            }
        }
        private CallServer() {
            _root_obj = null;
            _end_call = null;
            _chnl_id = 0;
            _pay_flag = 0;
            _ads_flag = 0;
            _shr_flag = 0;
            _frm_url = "";
            _upd_url = "";
            _save_url = "";
            _rank_url = "";
            _qq_group = "";
            // All three versions start as the app's own version, so NeedUpd and ForceUpd stay
            // false until the data supplies maxver or minver.
            _ver_now = Application.version;
            _ver_min = _ver_now;
            _ver_max = _ver_now;
            _rcm_list = new List<RecomData>();
        }
        /// <summary>
        /// 初始化UI
        /// </summary>
        public void InitUI() {
            // Reuses a ServerPanel already in the scene. Otherwise it instantiates the Resources
            // prefab and renames it to drop the (Clone) suffix, so GameObject.Find matches it next
            // time.
            _root_obj = GameObject.Find(_root_name);
            if (null == _root_obj) { // 创建UI
                var panel = Resources.Load(_root_name) as GameObject;
                _root_obj = GameObject.Instantiate(panel);
                _root_obj.name = _root_name;
            }
        }
        /// <summary>
        /// 异步拉取
        /// </summary>
        /// <param name="url"></param>
        /// <param name="chnl"></param>
        /// <param name="end"></param>
        public void AsyncLoad(MonoBehaviour mb, string url, int chnl, UnityAction end) {
            // Channel ID and callback are set before parsing, because ParseData selects its entry
            // by _chnl_id.
            _chnl_id = chnl;
            _end_call = end;
            // The bundled info text gives values at once, so the flags are usable before the
            // download ends.
            TextAsset asset = Resources.Load<TextAsset>("info");       
			ParseData(asset.text);
			// The coroutine runs on the caller's MonoBehaviour because this class cannot start one
			// itself; destroying or deactivating that object's GameObject stops the download.
			mb.StartCoroutine(AsyncGet(url));
        }
        /// <summary>
        /// 显示游戏列表
        /// </summary>
        public void ShowGameList() {
            // Each Show method needs InitUI to have run first; without it, it only logs an error.
            if (null == _root_obj) {
                Debug.LogError("GameServer Not Init");
                return;
            }
            _root_obj.transform.GetComponent<GameServerPanel>().ShowGameList();
        }
        /// <summary>
        /// 显示版本信息
        /// </summary>
        public void ShowVersion() {
            if (null == _root_obj) {
                Debug.LogError("GameServer Not Init");
                return;
            }
            _root_obj.transform.GetComponent<GameServerPanel>().ShowVersion();
        }
        /// <summary>
        /// 显示强制更新面板
        /// </summary>
        public void ShowForceUpd() {
            if (null == _root_obj) {
                Debug.LogError("GameServer Not Init");
                return;
            }
            _root_obj.transform.GetComponent<GameServerPanel>().ShowForceUpd();
        }
        private IEnumerator AsyncGet(string url) {
            var request = UnityWebRequest.Get(url);
            request.timeout = 30;
            yield return request.SendWebRequest();
            // Only a successful request with status 200 is parsed; on any other outcome the values
            // from the bundled info stay in effect.
            if (request.result != UnityWebRequest.Result.Success) {
                Debug.Log("Server Data Load " + request.error);
            } else if (request.responseCode == 200) {
                ParseData(request.downloadHandler.text);
            } else {
                Debug.Log("Server Data Load " + request.responseCode);
            }
            // The callback fires once when the download finishes, whether or not it succeeded, and
            // is then cleared so it cannot be called again.
            if (null != _end_call) {
                _end_call();
                _end_call = null;
            }
        }
        private bool ParseData(string data) {
            try {
                // Only the recommendation list is cleared; every other field keeps its previous
                // value unless this data contains its key. For example, payflag 1 from info stays
                // 1 if the server entry omits payflag. If the channel key is absent, the list
                // stays empty after this clear.
                _rcm_list.Clear();
                var key = _chnl_id.ToString();
                // The top level maps channel IDs as strings, so channel 3 reads json["3"]. Any
                // exception while decoding or parsing is logged and returns false, and fields set
                // before the failure keep their new values.
                var json = MiniJson.jsonDecode(data) as Hashtable;
                if (!json.ContainsKey(key)) {
                    return false;
                }
                json = json[key] as Hashtable;
                if (null == json) {
                    return false;
                }
                if (json.ContainsKey("payflag")) { // 支付开关
                    _pay_flag = int.Parse(json["payflag"].ToString());
                }
                if (json.ContainsKey("adsflag")) { // 广告开关
                    _ads_flag = int.Parse(json["adsflag"].ToString());
                }
                if (json.ContainsKey("shrflag")) { // 分享开关
                    _shr_flag = int.Parse(json["shrflag"].ToString());
                }
                if (json.ContainsKey("minver")) { // 最小更新版本
                    _ver_min = json["minver"].ToString();
                }
                if (json.ContainsKey("maxver")) { // 最大更新版本
                    _ver_max = json["maxver"].ToString();
                }
                if (json.ContainsKey("qqgroup")) { // QQ群
                    _qq_group = json["qqgroup"].ToString();
                }
                if (json.ContainsKey("wxpublic")) { // 微信公众号
                    _wx_public = json["wxpublic"].ToString();
                }
                if (json.ContainsKey("dynumber")) { // 抖音号
                    _dy_number = json["dynumber"].ToString();
                }
                if (json.ContainsKey("updurl")) { // 更新链接
                    _upd_url = json["updurl"].ToString();
                }
                if (json.ContainsKey("frmurl")) { // 反馈链接
                    _frm_url = json["frmurl"].ToString();
                }
                if (json.ContainsKey("saveurl")) { // 存档链接
                    _save_url = json["saveurl"].ToString();
                }
                if (json.ContainsKey("rankurl")) { // 排名链接
                    _rank_url = json["rankurl"].ToString();
                }
                if (json.ContainsKey("rcmlist")) { // 推荐列表
                    var arr = json["rcmlist"] as ArrayList;
                    if (null != arr) {
                        foreach (var obj in arr) {
                            var data2 = RecomData.Parse(obj as Hashtable);
                            if(data2 != null){
                                _rcm_list.Add(data2);
                            }
                        }
                        // Sorted by descending weight, so weights 3, 10, 5 become 10, 5, 3.
                        // List.Sort is unstable, so equal weights have no guaranteed order.
                        _rcm_list.Sort((x, y) => { return y.Wij.CompareTo(x.Wij); }); // 推荐权重比较
                    }
                }
                return true;
            } catch (System.Exception e) {
                Debug.LogError(e.StackTrace);
                return false;
            }
        }
    }

    public class GameListControy : MonoBehaviour
{
    public Text tsTxt;
    public Transform listParent;

    /// <summary>
    /// Lets InitList run only on the first ShowOBJ, so data parsed later is not shown.
    /// </summary>
    bool _init = false;

    public void CloseBtn()
    {
        this.gameObject.SetActive(false);
    }

    public void ShowOBJ()
    {
        this.gameObject.SetActive(true);
        if (false == _init)
        {
            InitList();
            _init = true;
        }
    }
    /// <summary>
    /// Fills child slots by index in RcmList order, so listParent needs at least as many children
    /// as there are recommendations. Slots beyond the list keep their scene state, because only
    /// filled items are activated.
    /// </summary>
    void InitList()
    {
        int idx = 0;
        foreach (var data in CallServer.Instance.RcmList)
        {
            listParent.GetChild(idx).transform.GetComponent<ItemBtnControy>().InitUI(data.Name, data.Desc1, data.Desc2, data.Icon, data.Url);
            idx++;
        }
    }
}

public class GameServerPanel : MonoBehaviour
{
    public Transform gameListPanel;
    public Transform versionPanel;
    public Transform forceUpdate;

    public void ShowGameList()
    {
        // These panels are found by child name, while ShowForceUpd uses the serialized forceUpdate
        // field.
        this.transform.Find("GameListPanel").GetComponent<GameListControy>().ShowOBJ();
    }

    public void ShowVersion()
    {
        this.transform.Find("VersionPanel").GetComponent<VersionControy>().ShowOBJ();
    }
    public void ShowForceUpd(){
        this.forceUpdate.gameObject.SetActive(true);
    }
    public void ForceDown(){
        Application.OpenURL(CallServer.Instance.UpdUrl);
    }
    public void CloseForceUpdate(){
        this.forceUpdate.gameObject.SetActive(false);
    }
}
public class ItemBtnControy : MonoBehaviour
{
    public string _down_url = "";

    /// <summary>
    /// Activates the slot, stores the link for ClickDown and starts the icon download.
    /// </summary>
    public void InitUI(string name, string desc1, string desc2, string image, string url)
    {
        this.gameObject.SetActive(true);
        _down_url = url;
        this.transform.Find("NameT").GetComponent<Text>().text = name;
        this.transform.Find("descT1").GetComponent<Text>().text = desc1;
        this.transform.Find("descT2").GetComponent<Text>().text = desc2;
        StartCoroutine(LoadImg(image));
    }

    public void ClickDown()
    {
        Application.OpenURL(_down_url); 
    }

    // 加载图片
    IEnumerator LoadImg(string image)
    {
        var www = new UnityEngine.WWW(image);
        yield return www;

        // On a failed download the Image keeps its current sprite.
        if (www.error == null && www.texture != null)
        {
            var tex = www.texture;
            // 从图片中创建精灵组件 
            var rst = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            this.transform.GetComponent<Image>().sprite = rst;
        }
    }
}

public class VersionControy : MonoBehaviour
{
    public Text vT1;
    public Text vT2;

    public void ShowOBJ(){
        this.gameObject.SetActive(true);
        // Text objects are looked up by child name on every open, so they show the latest parsed
        // versions.
        this.transform.Find("vTxt1").GetComponent<Text>().text = "当前版本:"+CallServer.Instance.VerNow;
        this.transform.Find("vTxt2").GetComponent<Text>().text = "最新版本:"+CallServer.Instance.VerNew;
    }

    public void downBtn(){
        Application.OpenURL(CallServer.Instance.UpdUrl);
    }
    public void CloseOBJ(){
        this.gameObject.SetActive(false);
    }
}
}
