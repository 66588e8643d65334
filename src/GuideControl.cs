/*
 * Runs step-by-step tutorials that are defined in the inspector and looked up by key. StartGuide
 * shows a backdrop and lifts each object of the current step above it by giving the object its own
 * overriding Canvas with a rising sorting order. It also hooks buttons so that a click advances
 * the guide. OnBtnClick undoes that lift for the whole step. Then it either lifts the next step's
 * objects, or it stores a completion flag in PlayerPrefs and runs the caller's callback. IsFinish
 * reads that flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuideControl : MonoBehaviour {
    public static GuideControl Instance;

    public enum objType {
        普通 = 1, //对象是同一个，正常显示
        所有子节点 = 2,  //对象为运行时的对象
    }


    public GameObject BgImg;
    public Transform AnimaImg;
    /// <summary>
    /// StartGuide searches these by Key, and each item's objs array holds one objList per step, in
    /// order.
    /// </summary>
    public GuideItem[] Items;

    [System.Serializable]
    public class GuideItem {
        public string Key = "";
        public objList[] objs;
    }
    [System.Serializable]
    public class objList {
        /// <summary>
        /// Objs and images match by position: image i is attached to object i and later hidden for
        /// it, so images needs at least as many entries as Objs.
        /// </summary>
        public GameObject[] Objs;
        public GameObject[] images;
    }

    private int guide_step;
    private GuideItem guide_item;
    private UnityAction over_call;
    string save_key = "Guide_";
    /// <summary>
    /// The sorting order that SetLayer hands out only grows, so each object lifted later draws
    /// above everything lifted before it, including the backdrop.
    /// </summary>
    int obj_layer = 1;
    /// <summary>
    /// Stores the exact delegate added to each button, so it can be removed later without touching
    /// the button's other listeners.
    /// </summary>
    private Dictionary<GameObject, UnityAction> listeners = new Dictionary<GameObject, UnityAction>();

    public GameObject lastBtn;

    private void Awake() {
        Instance = this;
        AnimaImg.GetComponent<Image>().raycastTarget = false;
    }

    public bool IsFinish(string key) {
        // OnBtnClick stores 1 under "Guide_" plus the key when a guide ends; a key that was never
        // set reads as 0, which means not finished.
        if (PlayerPrefs.GetInt(save_key + key) == 1) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 开始引导
    /// </summary>
    /// <param name="key">Key.</param>
    public void StartGuide(string key, UnityAction call) {
        //保存回调
        over_call = call;
        //判断是否有
        guide_item = null;
        // The first item with a matching key wins, and later duplicates are never reached.
        for (int i = 0; i < Items.Length; i++) {
            if (key == Items[i].Key) {
                guide_item = Items[i];
                break;
            }
        }

        // When no item matches, the completion callback still runs, so the caller carries on as if
        // the guide had played.
        if (guide_item == null) {
            Debug.LogError("没有找到对应的引导。请检查!" + key);
            DoOverCall();
            return;
        }

        //显示Bg
        BgImg.SetActive(true);
        AnimaImg.gameObject.SetActive(true);
        // The backdrop takes a sorting order before the step objects do, so they draw over it.
        SetLayer(BgImg);

        //按步骤开始
        guide_step = 0;

        //取出当前步骤
        objList bj = guide_item.objs[guide_step];
        int idx = 0;
        foreach (GameObject obj in bj.Objs) {
            SetLayer(obj, idx);
            idx++;
        }
    }

    /// <summary>
    /// 完成回调
    /// </summary>
    private void DoOverCall() {
        if (null != over_call) {
            over_call();
        }
        CallUmeng.Instance.AppendStat("Stage", "Guide");
    }

    /// <summary>
    /// 显示下一个对象
    /// </summary>
    /// <param name="btnObj">Button object.</param>
    public void NextObj(GameObject btnObj) {
        OnBtnClick(btnObj);
    }

    /// <summary>
    /// 按钮点击
    /// </summary>
    /// <param name="btnObj">Button object.</param>
    private void OnBtnClick(GameObject btnObj) {
        // Every object of the current step is unhooked and restored, not only the clicked one.
        GameObject[] objs = guide_item.objs[guide_step].Objs;
        int idx = 0;
        foreach(GameObject obj in objs) {
            //移除监听
            UnityAction listener;
            if (listeners.TryGetValue(obj, out listener)) {
                obj.GetComponent<Button>().onClick.RemoveListener(listener);
                listeners.Remove(obj);
            }

            guide_item.objs[guide_step].images[idx].SetActive(false);

            //移除组件
            Destroy(obj.GetComponent<GraphicRaycaster>());
            Destroy(obj.GetComponent<Canvas>());

            //保证引导都显示了
            obj.SetActive(true);

            idx++;
        }

        //判断是否是最后一个
        if (guide_step >= guide_item.objs.Length - 1) {
            BgImg.SetActive(false);

            //标记完成
            PlayerPrefs.SetInt(save_key + guide_item.Key, 1);
            PlayerPrefs.Save();

            DoOverCall();

            return;
        }

        guide_step++;
        lastBtn = btnObj;
        objList bj = guide_item.objs[guide_step];
        idx = 0;
        foreach (GameObject obj in bj.Objs) {
            SetLayer(obj, idx);
            idx++;
        }
    }

    private void SetLayer(GameObject obj, int nIndex = -1) {
        //绘图顺序
        Canvas component = obj.GetComponent<Canvas>();
        // Overriding sorting lets sortingOrder apply apart from the parent canvas, and the added
        // raycaster lets the lifted buttons still receive clicks.
        if (component == null) {
            component = obj.AddComponent<Canvas>();
            obj.AddComponent<GraphicRaycaster>();
            component.overrideSorting = true;
        }
        component.sortingOrder = obj_layer;
        obj_layer++;

        //判断是否有按钮
        if (obj.GetComponent<Button>() != null) {
            //挂接引导图
            //判断是否是用复制节点
            if (nIndex != -1) {
                Transform image = guide_item.objs[guide_step].images[nIndex].transform;
                RectTransform rectTransform = image.GetComponent<RectTransform>();
                image.SetParent(obj.transform);
                rectTransform.localPosition = new Vector3(0,0,0);
            }
            UnityAction listener = () => {
                Debug.Log("点击了!");
                OnBtnClick(obj);
            };
            // Indexer assignment replaces an earlier entry for the same object instead of throwing
            // on a duplicate key.
            listeners[obj] = listener;
            obj.GetComponent<Button>().onClick.AddListener(listener);
        }
    }
}
