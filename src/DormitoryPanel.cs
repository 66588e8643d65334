/*
 * Builds one row per dormitory from the school's dormitory manager, showing level, capacity,
 * upkeep and upgrade cost, and binds each row's configure, extend and upgrade buttons to handlers
 * in this class. The extend button opens a slider panel: the chosen row's data is held in a field
 * so the slider and confirm handlers can read it, and that field is cleared when the panel closes.
 * Extend and upgrade both ask the dormitory data whether the action is allowed and act only on 正确,
 * then rebuild every row with InitUI. The summed upkeep of all dormitories is shown below the
 * rows.
 */
using SchoolMaster.Conf;
using SchoolMaster.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宿舍面板
/// </summary>
public class DormitoryPanel : FormControl
{
    public Transform itemParent;
    public Transform extendPanel;
    public Slider extendSlider;
    public Transform allocatedPanel;
    public Transform deployParent;
    /// <summary>
    /// Row data for the extend panel currently open; set by Extension, read by ExtendSliderChange
    /// and ExtendClick, and set to null by ExtendCloseClick.
    /// </summary>
    private ExtendData nExtendData;
    void Awake()
    {
        transform.Find("desc").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("DormtryHelpDesc"));
    }

    /// <summary>
    /// Rows are reused by index, and new ones are cloned from the first child, so itemParent needs
    /// at least one child as a template.
    /// </summary>
    public void InitUI()
    {
        Dictionary<int, DormtryData> dicData = StageManager.Instance.School.DormtryMgr.Datas;
        int index = 0;
        int totalUpkeeValue = 0;
        foreach (KeyValuePair<int, DormtryData> kv in dicData)
        {
            Transform trItem = null;
            if (index < itemParent.childCount)
            {
                trItem = itemParent.GetChild(index);
            }
            else
            {
                trItem = Instantiate(itemParent.GetChild(0).gameObject).transform;
                trItem.SetParent(itemParent);
                trItem.localScale = new Vector3(1, 1, 1);
            }
            trItem.gameObject.SetActive(true);
            DormtryItem dItem = ConfManager.Instance.DormtryItems[kv.Value.Ident];
            trItem.Find("nameT").GetComponent<Text>().text = dItem.name;
            trItem.Find("yxT").GetComponent<Text>().text = "(" + dItem.desc + ")";

            trItem.Find("djT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("LevelDesc")) + kv.Value.Level;

            int maxNumber = dItem.expend_limit;
            int numberValue = 0;
            // Key 1 is compared against the student count; every other key is compared against the
            // teacher count.
            if (kv.Key==1)
            {
                numberValue = StageManager.Instance.School.CollegeMgr.GetStuCount();
            }
            else
            {
                numberValue = StageManager.Instance.School.CollegeMgr.GetTchCount();
            }
            // Occupancy at or below capacity uses the plain capacity label; above it, the value is
            // formatted into the CapacityDesc1 text instead.
            if (numberValue <= kv.Value.Capacity)
            {
                trItem.Find("rlT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("CapacityDesc")) + ":" + DescribeTool.ValueAddUnit(kv.Value.Capacity);
            }
            else
            {
                trItem.Find("rlT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("CapacityDesc1")), DescribeTool.ValueAddUnit(kv.Value.Capacity));
            }
            DormtryLevel nDormtryLevel = ConfManager.Instance.DormtryLevels[kv.Value.Ident][kv.Value.Level];
            // Upkeep scales with capacity: keep_cost 2 and capacity 100 give 200, which is also
            // added to the panel total.
            int upkeeValue = nDormtryLevel.keep_cost * kv.Value.Capacity;
            trItem.Find("whT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MaintainDesc")) + DescribeTool.ValueAddUnit(upkeeValue);
            trItem.Find("pzBtn").GetComponent<itemBtn>().InitBtn(ShowToConfigure, nDormtryLevel.infos);
            trItem.Find("pzBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("DicConfigureDesc"));
            DormtryLevel nDormtryLevel1 = ConfManager.Instance.DormtryLevels[kv.Value.Ident][kv.Value.Level];
            totalUpkeeValue += upkeeValue;
            bool isMax = false;
            // A negative next_cost marks the top level: the cost shows as 0, and isMax later
            // disables the upgrade button.
            if (nDormtryLevel1.next_cost<0)
            {
                trItem.Find("levelT").GetComponent<Text>().text=LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost"))+0;
                isMax = true;
            }
            else
            {
                // Upgrade cost also scales with capacity, e.g. next_cost 5 and capacity 100 show
                // 500.
                trItem.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + DescribeTool.ValueAddUnit(nDormtryLevel1.next_cost * kv.Value.Capacity);
            }

            ExtendData nData = new ExtendData();
            nData.id = kv.Key;
            long myMoney = StageManager.Instance.School.Attr.Money.Value;
            // How many extension units the current money can pay for, by integer division of money
            // by the per-unit expend_cost.
            long numberCount = myMoney / nDormtryLevel1.expend_cost;
            nData.nDormtryLevel = nDormtryLevel;
            // The slider limit is the smaller of the affordable count and expend_limit: money 5000
            // and expend_cost 300 give 16, so a limit of 10 wins.
            if ((int)numberCount < maxNumber)
            {
                nData.maxNumber = (int)numberCount;
            }
            else
            {
                nData.maxNumber = maxNumber;
            }
            bool isCanUse = true;
            // A dormitory that is extending or upgrading shows the remaining days on that button,
            // and isCanUse becomes false, which later disables both buttons.
            if (kv.Value.State==BuildState.Expend)
            {
                isCanUse = false;
                trItem.Find("kjBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ExtensionDesc1"));
                trItem.Find("kjBtn/timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc3")), kv.Value.Days);
            }
            else
            {
                isCanUse = true;
                trItem.Find("kjBtn").GetComponent<itemBtn>().InitBtn(Extension, nData);
                trItem.Find("kjBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ExtensionDesc"));
                trItem.Find("kjBtn/timeT").GetComponent<Text>().text = "";
            }
            if (kv.Value.State == BuildState.Upgrade)
            {
                isCanUse = false;
                trItem.Find("sjBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradingDesc"));
                trItem.Find("sjBtn/timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc3")), kv.Value.Days);
            }
            else
            {
                if (isCanUse)
                {
                    isCanUse = true;
                }
                trItem.Find("sjBtn").GetComponent<itemBtn>().InitBtn(Upgrade, kv.Key);
                trItem.Find("sjBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeDesc"));
                trItem.Find("sjBtn/timeT").GetComponent<Text>().text = "";
            }

            // Only when neither action is running are the buttons enabled, and even then a
            // top-level dormitory keeps its upgrade button off with the UpgradeDesc1 text.
            if (isCanUse)
            {
                if (isMax)
                {
                    trItem.Find("sjBtn").GetComponent<Button>().interactable = false;
                    trItem.Find("sjBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeDesc1"));
                }
                else
                {
                    trItem.Find("sjBtn").GetComponent<Button>().interactable = true;
                }
                trItem.Find("kjBtn").GetComponent<Button>().interactable = true;
            }
            else
            {
                trItem.Find("sjBtn").GetComponent<Button>().interactable = false;
                trItem.Find("kjBtn").GetComponent<Button>().interactable = false;
            }
            index++;
        }

        transform.Find("UpkeepText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("mMaintainDesc")) + DescribeTool.ValueAddUnit(totalUpkeeValue);
    }

    /// <summary>
    /// The button carries the level's infos id list; every existing entry is hidden first, then one
    /// entry per id is shown or cloned from the first child, leaving unused entries hidden.
    /// </summary>
    public void ShowToConfigure(itemBtn btn)
    {
        Debug.LogError("当前配置！");
        List<int> ids = (List<int>)btn.nData;
        allocatedPanel.gameObject.SetActive(true);
        for (int i = 0; i < deployParent.childCount; i++)
        {
            deployParent.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < ids.Count; i++)
        {
            int confID = ids[i];
            Transform tfItem = null;
            if (i < deployParent.childCount)
            {
                tfItem = deployParent.GetChild(i);
            }
            else
            {
                tfItem = Instantiate(deployParent.GetChild(0).gameObject).transform;
                tfItem.SetParent(deployParent);
                tfItem.localScale = new Vector3(1, 1, 1);
            }
            tfItem.gameObject.SetActive(true);
            tfItem.Find("nameT").GetComponent<Text>().text = ConfManager.Instance.DormtryInfos[confID].name;
        }
    }

    public void CloseToconfigure()
    {
        allocatedPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the row's ExtendData first, because ExtendSliderChange, called at the end, reads it
    /// to fill the panel text.
    /// </summary>
    public void Extension(itemBtn btn)
    {
        Debug.LogError("扩建！");
        nExtendData = (ExtendData)btn.nData;
        extendPanel.Find("YesBtn").GetComponent<itemBtn>().InitBtn(ExtendClick, null);
        extendPanel.gameObject.SetActive(true);
        // Starting at zero means nothing is extended until the player drags the slider.
        extendSlider.value = 0;
        extendSlider.GetComponent<Slider>().maxValue = nExtendData.maxNumber;
        ExtendSliderChange();
    }

    /// <summary>
    /// Refreshes the amount and cost labels from the slider; it needs nExtendData to be set, which
    /// Extension does before calling it.
    /// </summary>
    public void ExtendSliderChange()
    {
        int currValue = (int)extendSlider.GetComponent<Slider>().value;
        extendPanel.Find("NumberT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ExtensionDesc")) + ":" + currValue + "/" + nExtendData.maxNumber;
        // Days are rounded up, so a fractional expend_days of 0.5 over 3 units gives 1.5, shown as
        // 2.
        int costDay = Mathf.CeilToInt(nExtendData.nDormtryLevel.expend_days* currValue);
        // Money cost is linear in units: expend_cost 300 for 4 units shows 1200.
        int costValue = nExtendData.nDormtryLevel.expend_cost * currValue;
        extendPanel.Find("consumeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("BuildDesc4")), DescribeTool.ValueAddUnit(costValue), DescribeTool.ValueAddUnit(costDay));
    }

    /// <summary>
    /// A zero amount shows a tip and stops. Otherwise CanExpend must report 正确 before Expend
    /// runs.
    /// </summary>
    public void ExtendClick(itemBtn btn)
    {
        int currValue = (int)extendSlider.GetComponent<Slider>().value;
        if (currValue == 0)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc8")));
            return;
        }
        ConfigType.ErrorCode state = StageManager.Instance.School.DormtryMgr.Datas[nExtendData.id].CanExpend(currValue);
        if (state==ConfigType.ErrorCode.正确)
        {
            // InitUI runs after Expend so the rows show the new state, and the panel is closed
            // after that, once nExtendData is no longer needed.
            StageManager.Instance.School.DormtryMgr.Datas[nExtendData.id].Expend(currValue);
            InitUI();
            ExtendCloseClick();
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("Result3Desc")));
            return;
        }
        // Any code other than 正确 is handed to ShowErorrCode and the panel stays open.
        ConfigType.ShowErorrCode(state);
    }

    public void ExtendCloseClick()
    {
        nExtendData = null;
        extendPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The button carries the dormitory key; on 正确 the dormitory is upgraded and all rows are
    /// rebuilt, otherwise the error code is shown.
    /// </summary>
    public void Upgrade(itemBtn btn)
    {
        Debug.LogError("升级！");
        int nID = (int)btn.nData;
        ConfigType.ErrorCode state= StageManager.Instance.School.DormtryMgr.Datas[nID].CanUpgrade();
        if (state==ConfigType.ErrorCode.正确)
        {
            StageManager.Instance.School.DormtryMgr.Datas[nID].Upgrade();
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("Result3Desc")));
            InitUI();
            return;
        }
        ConfigType.ShowErorrCode(state);
    }
}
/// <summary>
/// Per-row payload for the extend button: the dormitory key, the slider limit and the level config
/// whose expend_days and expend_cost price each unit.
/// </summary>
public class ExtendData
{
    public int id;
    public int maxNumber;
    public DormtryLevel nDormtryLevel;
}
