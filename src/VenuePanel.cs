/*
 * Library management panel. InitUI fills one pooled row per library the school owns, showing
 * level, books, upkeep, popularity and an upgrade or progress button, and totals upkeep. CreatBtn
 * opens a sub-panel listing buildable libraries. UpgradeClick and ClickCreat call the school's
 * library manager and, on success, rebuild the rows. AIToggle writes the manager's Auto flag,
 * which InitUI reads back into the toggle.
 */
using SchoolMaster;
using Conf = SchoolMaster.Conf;
using Data = SchoolMaster.Data;
using UnityEngine;
using UnityEngine.UI;

public class VenuePanel : FormControl
{
    public Toggle aiToggle;

    public Transform itemParent;

    public Transform creatVenuePanel;

    public Transform creatItemParent;

    /// <summary>
    /// Sets the help text once, when the component wakes.
    /// </summary>
    void Awake()
    {
        transform.Find("desc").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("LibraryHelpDesc"));
    }

    #region UI展示
    /// <summary>
    /// 初始化UI
    /// </summary>
    public void InitUI()
    {
        var library_dict = StageManager.Instance.School.LibraryMgr.Datas;
        // Auto is stored as an int, where 1 means on and any other value means off.
        if (StageManager.Instance.School.LibraryMgr.Auto.Value == 1)
        {
            aiToggle.isOn = true;
        }
        else
        {
            aiToggle.isOn = false;
        }
        // index picks the pooled row, and allWH sums the upkeep of libraries that are built or
        // upgrading.
        int index = 0;
        int allWH = 0;
        foreach (var item in library_dict)
        {
            Transform itemObj = null;
            // Existing child rows are reused by position; when there are more libraries than rows,
            // child 0 is cloned, so itemParent needs at least one child.
            if (index < itemParent.childCount)
            {
                itemObj = itemParent.GetChild(index);
            }
            else
            {
                itemObj = Instantiate(itemParent.GetChild(0).gameObject).transform;
                itemObj.SetParent(itemParent);
                // SetParent keeps world transform by default, which can change the local scale, so
                // the clone's scale is reset to 1.
                itemObj.localScale = new Vector3(1, 1, 1);
            }
            itemObj.gameObject.SetActive(true);
            // Display name and description come from the config keyed by the library's Ident,
            // while level data below is keyed by the dictionary key.
            var itemConf = Conf.ConfManager.Instance.LibraryItems[item.Value.Ident];
            // A library still under construction shows placeholder zeros, level 1, and a disabled
            // button with the remaining days.
            if (item.Value.State == Data.BuildState.Build)
            {
                itemObj.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("UpgradeCost")) + 0;
                itemObj.Find("nameT").GetComponent<Text>().text = itemConf.name;
                itemObj.Find("djT").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("LevelDesc")) + "1";
                itemObj.Find("numberT").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("BooksDesc")) + 0;
                itemObj.Find("whT").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("MaintainDesc")) + 0;
                itemObj.Find("yxT").GetComponent<Text>().text = itemConf.desc;
                itemObj.Find("rqT").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("MoodDesc")) + 0;
                itemObj.Find("Button").GetComponent<Button>().interactable = false;
                itemObj.Find("Button/Text").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("BuildDesc"));
                itemObj.Find("Button/timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("TimeDesc3")), item.Value.Days);
            }

            else if (item.Value.State == Data.BuildState.Normal || item.Value.State == Data.BuildState.Upgrade)
            {
                // The level row gives next_cost for the upgrade price and keep_cost for upkeep.
                var levelConf = Conf.ConfManager.Instance.LibraryLevels[item.Key][item.Value.Level];
                itemObj.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("UpgradeCost")) + DescribeTool.ValueAddUnit(levelConf.next_cost);
                itemObj.Find("nameT").GetComponent<Text>().text = itemConf.name;
                itemObj.Find("djT").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("LevelDesc")) + item.Value.Level;
                itemObj.Find("numberT").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("BooksDesc")) + item.Value.Books.Value;
                // For example, two built libraries with keep_cost 100 and 250 give allWH 350 after
                // the second pass.
                allWH += levelConf.keep_cost;
                itemObj.Find("whT").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("MaintainDesc")) + DescribeTool.ValueAddUnit(levelConf.keep_cost);

                itemObj.Find("yxT").GetComponent<Text>().text = itemConf.desc;
                itemObj.Find("rqT").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("MoodDesc")) + item.Value.Popular.Intv;
                bool isMax = false;//判断是否满等级
                // A negative next_cost marks the top level.
                if (levelConf.next_cost < 0)
                {
                    isMax = true;
                }
                // Only a Normal library gets a working upgrade button, bound to UpgradeClick with
                // the dictionary key as payload.
                if (item.Value.State == Data.BuildState.Normal)
                {
                    itemObj.Find("Button").GetComponent<itemBtn>().InitBtn(UpgradeClick, item.Key);
                    itemObj.Find("Button").GetComponent<Button>().interactable = true;
                    itemObj.Find("Button/Text").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("UpgradeDesc"));
                    itemObj.Find("Button/timeT").GetComponent<Text>().text = "";

                    // At the top level the button is disabled, relabeled with UpgradeDesc1, and
                    // the shown cost drops to 0.
                    if (isMax)
                    {
                        itemObj.Find("Button/Text").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("UpgradeDesc1"));
                        itemObj.Find("Button").GetComponent<Button>().interactable = false;
                        itemObj.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("UpgradeCost")) + 0;
                    }
                }

                else
                {
                    // While upgrading, the button is disabled and shows the days left.
                    itemObj.Find("Button").GetComponent<Button>().interactable = false;
                    itemObj.Find("Button/Text").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("UpgradingDesc"));
                    itemObj.Find("Button/timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("TimeDesc3")), item.Value.Days);
                }
            }
            // This runs inside the loop, so the text ends at the full total after the last
            // library; with no libraries it is not updated.
            transform.Find("UpkeepText").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("mMaintainDesc")) + DescribeTool.ValueAddUnit(allWH);
            index++;
        }
    }

    /// <summary>
    /// Lists libraries that can be built and opens the create sub-panel.
    /// </summary>
    public void CreatBtn()
    {
        Debug.LogError("创建场馆");
        creatVenuePanel.gameObject.SetActive(true);
        // Every row is hidden first, and only the offered entries are re-enabled below.
        for (int j = 0; j < creatItemParent.childCount; j++)
        {
            creatItemParent.GetChild(j).gameObject.SetActive(false);
        }
        var library_dict = Conf.ConfManager.Instance.LibraryItems;
        int i = 0;
        foreach (var item in library_dict)
        {
            // An entry is offered only if the school does not already own that library and does
            // own a college with the same key.
            if (!StageManager.Instance.School.LibraryMgr.Datas.ContainsKey(item.Key))
            {
                if (StageManager.Instance.School.CollegeMgr.Datas.ContainsKey(item.Key))
                {
                    Transform itemObj = null;
                    if (i < creatItemParent.childCount)
                    {
                        itemObj = creatItemParent.GetChild(i);
                    }
                    else
                    {
                        itemObj = Instantiate(creatItemParent.GetChild(0).gameObject).transform;
                        itemObj.SetParent(creatItemParent);
                        itemObj.localScale = new Vector3(1, 1, 1);
                    }
                    itemObj.gameObject.SetActive(true);
                    itemObj.Find("nameT").GetComponent<Text>().text = item.Value.name;
                    itemObj.Find("yxT").GetComponent<Text>().text = item.Value.desc;
                    itemObj.Find("timeT").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("TimeDesc1")) + item.Value.build_days;
                    itemObj.Find("cionT").GetComponent<Text>().text = LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("CostDesc")) + DescribeTool.ValueAddUnit(item.Value.build_cost);
                    // The button passes the library's config key to ClickCreat.
                    itemObj.Find("Button").GetComponent<itemBtn>().InitBtn(ClickCreat, item.Key);
                    i++;
                }
            }
        }
        // If nothing qualified, the sub-panel is hidden again and a TipsDesc7 tip is shown.
        if (i < 1)
        {
            creatVenuePanel.gameObject.SetActive(false);
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("TipsDesc7")));
        }
    }
    #endregion

    public void UpgradeClick(itemBtn btn)//升级场馆
    {
        // nData holds a boxed int key set in InitUI; unboxing any other type throws.
        int lib_idt = (int)btn.nData;
        var result = StageManager.Instance.School.LibraryMgr.Datas[lib_idt].CanUpgrade();
        // Upgrade runs only when CanUpgrade returns 正确; any other code is shown through
        // ShowErorrCode.
        if (result == ConfigType.ErrorCode.正确)
        {
            StageManager.Instance.School.LibraryMgr.Datas[lib_idt].Upgrade();
            // Rebuilding the rows shows the new state and the updated upkeep total.
            InitUI();
        }
        else
        {
            ConfigType.ShowErorrCode(result);
        }
    }
    /// <summary>
    /// 是否开启ai
    /// </summary>
    public void AIToggle()
    {
        // Writes 1 or 0 into Auto, the value InitUI reads back.
        if (aiToggle.isOn)
        {
            StageManager.Instance.School.LibraryMgr.Auto.Value = 1;
        }
        else
        {
            StageManager.Instance.School.LibraryMgr.Auto.Value = 0;
        }
    }
    /// <summary>
    /// 关闭创建面板
    /// </summary>
    public void CloseCreatVenue()
    {
        creatVenuePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 创建场馆
    /// </summary>
    /// <param name="btn"></param>
    public void ClickCreat(itemBtn btn)
    {
        // The key comes from the payload set in CreatBtn.
        int lib_id = (int)btn.nData;
        var result = StageManager.Instance.School.LibraryMgr.DoBuild(lib_id);
        if (result == ConfigType.ErrorCode.正确)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("Result1Desc")));
            // CreatBtn rebuilds the list without the new library and may show the TipsDesc7 tip,
            // then InitUI adds its row, and CloseCreatVenue hides the sub-panel either way.
            CreatBtn();
            InitUI();
            CloseCreatVenue();
        }
        else
        {
            ConfigType.ShowErorrCode(result);
        }
    }
}
