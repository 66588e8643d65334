/*
 * Shows the school's sports venues with their level, upkeep, upgrade cost and popularity, lets the
 * player build missing venues and upgrade built ones, and toggles a single StadiumMgr.Open flag.
 * Rows are pooled like the service list: existing children are reused by index, and the first
 * child is cloned for extra entries. InitUI reads StadiumMgr.Datas and the stadium config tables.
 * ClickCreat and UpgradeClick call the manager and redraw only when it returns 正确. AIToggle writes
 * Open back from the toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster;
using SchoolMaster.Conf;
using SchoolMaster.Data;

using SchoolMaster.Faculty;
using SchoolMaster.Adv;
using DG.Tweening;

/// <summary>
/// Venue panel; InitUI must be called to fill it, and CreatBtn, AIToggle and CloseCreatVenue are
/// wired from the UI.
/// </summary>
public class SportVenuePanel : FormControl
{

    /// <summary>
    /// Mirrors StadiumMgr.Open, where 1 means on and any other value means off.
    /// </summary>
    public Toggle aiToggle;

    public Transform itemParent;//场馆列表的预设体

    public Transform creatVenuePanel;
    public Transform creatItemParent;//创建场馆的预设体
    /// <summary>
    /// Fills the help text once when the object first wakes.
    /// </summary>
    private void Awake()
    {
        transform.Find("desc").GetComponent<Text>().text =LanguageTool.Get( ConfManager.Instance.GetShowDesc("StadiumHelpDesc"));
    }


    /// <summary>
    /// Hides every create row, then shows one row per configured stadium whose key is not yet in
    /// StadiumMgr.Datas.
    /// </summary>
    public void CreatBtn()
    {
        Debug.LogError("创建场馆");
        creatVenuePanel.gameObject.SetActive(true);

        for (int i = 0; i < creatItemParent.childCount; i++)
        {
            creatItemParent.GetChild(i).gameObject.SetActive(false);
        }

        var lst = ConfManager.Instance.StadiumItems;

        int dex = 0;
        foreach (var item in lst)
        {
            if (StageManager.Instance.School.StadiumMgr.Datas.ContainsKey(item.Key))
                continue;

            Transform nItem = null;
            if (dex < creatItemParent.childCount)
            {
                nItem = creatItemParent.GetChild(dex);
            }
            else
            {
                // Clones the first row when the list outgrows the existing children; SetParent
                // keeps the world transform, so scale is reset to 1.
                nItem = GameObject.Instantiate(creatItemParent.GetChild(0).gameObject).transform;
                nItem.SetParent(creatItemParent);
                nItem.localScale = new Vector3(1, 1, 1);
            }
            nItem.gameObject.SetActive(true);

            nItem.Find("nameT").GetComponent<Text>().text = item.Value.name;
            nItem.Find("yxT").GetComponent<Text>().text = "(" + item.Value.desc + ")";
            nItem.Find("timeT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc1")) + item.Value.build_days;
            nItem.Find("cionT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("CostDesc")) + item.Value.build_cost;

            nItem.Find("Button").GetComponent<itemBtn>().InitBtn(ClickCreat, item.Key);

            dex++;
        }


        // No row shown means every stadium already exists, so the dialog closes and the TipsDesc7
        // tip is shown.
        if (dex < 1)
        {
            creatVenuePanel.gameObject.SetActive(false);
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc7")));
        }
    }

    /// <summary>
    /// Stores 1 when the toggle is on and 0 when it is off.
    /// </summary>
    public void AIToggle()
    {
        if (aiToggle.isOn)//对外
        {
            StageManager.Instance.School.StadiumMgr.Open.Value = 1;
        }
        else//不是对外
        {
            StageManager.Instance.School.StadiumMgr.Open.Value = 0;
        }
    }

    //需要初始化
    public void InitUI()
    {
        var lst = StageManager.Instance.School.StadiumMgr.Datas;
        // The toggle is synced from Open before the rows are drawn.
        if (StageManager.Instance.School.StadiumMgr.Open.Value == 1)
        {
            aiToggle.isOn = true;
        }
        else
        {
            aiToggle.isOn = false;
        }

        int dex1 = 0;
        int allUpkeep = 0;
        foreach (var item in lst)
        {
            Transform nItem = null;
            if (dex1 < itemParent.childCount)
            {
                nItem = itemParent.GetChild(dex1);
            }
            else
            {
                // Extra venues clone child 0, so itemParent must keep at least one row.
                nItem = GameObject.Instantiate(itemParent.GetChild(0).gameObject).transform;
                nItem.SetParent(itemParent);
                nItem.localScale = new Vector3(1, 1, 1);
            }
            nItem.gameObject.SetActive(true);

            var conf = ConfManager.Instance.StadiumItems[item.Value.Ident];
            // While building, the row shows level 1 with zero cost, upkeep and popularity, a
            // locked button, and TimeDesc3 formatted with the remaining Days.
            if (item.Value.State == BuildState.Build)
            {
                nItem.Find("nameT").GetComponent<Text>().text = conf.name;

                nItem.Find("djT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("LevelDesc")) + 1;
                nItem.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + 0;
                nItem.Find("whT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MaintainDesc")) + 0;
                nItem.Find("yxT").GetComponent<Text>().text = conf.desc;

                nItem.Find("rqT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MoodDesc")) + 0;

                nItem.Find("Button").GetComponent<Button>().interactable = false;
                nItem.Find("Button/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("BuildDesc"));
                nItem.Find("Button/timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc3")), item.Value.Days);
            }
            else if (item.Value.State == BuildState.Normal || item.Value.State == BuildState.Upgrade)
            {
                // The level config is indexed by the dictionary key and then by the current level.
                var levelConf = ConfManager.Instance.StadiumLevels[item.Key][item.Value.Level];

                nItem.Find("nameT").GetComponent<Text>().text = conf.name;
                nItem.Find("djT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("LevelDesc")) + item.Value.Level;
                nItem.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + DescribeTool.ValueAddUnit(levelConf.next_cost);
                // The upkeep sum counts only Normal and Upgrade venues; for example, keep_cost 100
                // and 250 give a running total of 350.
                allUpkeep += levelConf.keep_cost;
                nItem.Find("whT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MaintainDesc")) + DescribeTool.ValueAddUnit(levelConf.keep_cost);
                nItem.Find("yxT").GetComponent<Text>().text = conf.desc;

                nItem.Find("rqT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MoodDesc")) + item.Value.Popular.Intv;

                bool isFull = false;
                // A negative next_cost marks the top level; the button is locked, labelled
                // UpgradeDesc1, and the cost is shown as 0.
                if (levelConf.next_cost < 0)
                {
                    isFull = true;
                }

                if (item.Value.State == BuildState.Normal)
                {
                    // The button carries item.Key, which UpgradeClick uses as the key into Datas.
                    nItem.Find("Button").GetComponent<itemBtn>().InitBtn(UpgradeClick, item.Key);
                    nItem.Find("Button").GetComponent<Button>().interactable = true;
                    nItem.Find("Button/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeDesc"));
                    // Cleared because a reused row may still show a days count from an earlier
                    // state.
                    nItem.Find("Button/timeT").GetComponent<Text>().text = "";

                    if (isFull)
                    {
                        nItem.Find("Button/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeDesc1"));
                        nItem.Find("Button").GetComponent<Button>().interactable = false;
                        nItem.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + 0;
                    }
                }
                else
                {
                    // While upgrading, the button stays locked and shows the remaining Days.
                    nItem.Find("Button").GetComponent<Button>().interactable = false;
                    nItem.Find("Button/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradingDesc"));
                    nItem.Find("Button/timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc3")), item.Value.Days);

                }

            }
            // Written on each pass, so after the last venue it holds the full total; with an empty
            // Datas this label is not written by the call.
            transform.Find("UpkeepText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("mMaintainDesc")) + DescribeTool.ValueAddUnit(allUpkeep);
            dex1++;
        }
    }

    public void ClickCreat(itemBtn btn)
    {
        int ident = (int)btn.nData;

        // On success, CreatBtn rebuilds the create list, InitUI redraws the venues, and the dialog
        // that CreatBtn reopened is then hidden.
        var result = StageManager.Instance.School.StadiumMgr.DoBuild(ident);
        if (result == ConfigType.ErrorCode.正确)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("Result1Desc")));
            CreatBtn();
            InitUI();
            creatVenuePanel.gameObject.SetActive(false);
        }
        else
        {
            ConfigType.ShowErorrCode(result);
        }
    }


    public void UpgradeClick(itemBtn btn)
    {
        // nData holds a boxed int key; the cast fails for any other type.
        int ident = (int)btn.nData;

        // Upgrade runs only if CanUpgrade returns 正确; otherwise the error code is shown and
        // nothing changes.
        var result = StageManager.Instance.School.StadiumMgr.Datas[ident].CanUpgrade();
        if (result == ConfigType.ErrorCode.正确)
        {
            StageManager.Instance.School.StadiumMgr.Datas[ident].Upgrade();
            InitUI();
        }
        else
        {
            ConfigType.ShowErorrCode(result);
        }
    }


    /// <summary>
    /// Only hides the create dialog; the venue list is not redrawn.
    /// </summary>
    public void CloseCreatVenue()
    {
        creatVenuePanel.gameObject.SetActive(false);
    }
}
