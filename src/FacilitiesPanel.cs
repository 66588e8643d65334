/*
 * Lists a school's facilities as reusable rows and lets the player build new ones or upgrade
 * existing ones. InitUI stores the school id in dicSchoolID, and CreatBtn, ClickCreat and SJClick
 * read it, so InitUI has to run first. Both lists hide every child row, refill them in order, and
 * clone the first child when more rows are needed. After a successful build or upgrade, the lists
 * are rebuilt from the college's CbuildMgr data. The upkeep of facilities that are built is summed
 * into a total shown at the bottom.
 */
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using UnityEngine.UI;

public class FacilitiesPanel : MonoBehaviour
{
    public Transform itemParent;
    public Transform creatPanel;
    public Transform creatParent;
    /// <summary>
    /// School id from the last InitUI call, used by the click handlers to reach the same college;
    /// it stays 0 until InitUI runs.
    /// </summary>
    int dicSchoolID;
    public void InitUI(int nSchoolID)
    {
        dicSchoolID = nSchoolID;
        CollegeData collegeData = StageManager.Instance.School.CollegeMgr.GetData(nSchoolID);
        // Running upkeep total: only facilities in Normal or Upgrade state add their keep_cost,
        // e.g. 100 and 250 give 350. Facilities still being built add nothing.
        int mPrice=0;
        // Index of the next row to fill; it advances once per facility, so rows follow the
        // dictionary's enumeration order.
        int offect = 0;

        var cbuildDatas = collegeData.CbuildMgr.Datas;
        // Hiding every row first keeps rows left over from a longer earlier list off screen.
        for (int i = 0; i < itemParent.childCount; i++)
        {
            itemParent.GetChild(i).gameObject.SetActive(false);
        }
        foreach (var item in cbuildDatas)
        {
            Transform item1 = null;
            if (offect < itemParent.childCount)
            {
                item1 = itemParent.GetChild(offect);
            }
            else
            {
                // The first child serves as the template and all its texts are overwritten below.
                // SetParent keeps the world transform by default, so the scale is reset to 1
                // afterwards.
                item1 = Instantiate(itemParent.GetChild(0).gameObject).transform;
                item1.SetParent(itemParent);
                item1.localScale = new Vector3(1, 1, 1);
            }
            item1.gameObject.SetActive(true);
            //名称
            CbuildItem buildItem = ConfManager.Instance.CbuildItem2s[dicSchoolID][item.Key];
            item1.Find("nameT").GetComponent<Text>().text = buildItem.name;
            //描述
            item1.Find("yxT").GetComponent<Text>().text = buildItem.desc;
            //等级
            if(item.Value.State == BuildState.Normal || item.Value.State == BuildState.Upgrade)
            {
                item1.Find("djT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("LevelDesc"))+item.Value.Level;
                //维护费用
                CbuildLevel cbuildLevel = ConfManager.Instance.CbuildLevels[buildItem.id][item.Value.Level];
                int mPrice1 = cbuildLevel.keep_cost;
              
                mPrice = mPrice + mPrice1;
               
                item1.Find("whT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MaintainDesc")) + DescribeTool.ValueAddUnit(mPrice1);
                
                item1.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + DescribeTool.ValueAddUnit(cbuildLevel.next_cost);
                bool isMac = false;
                // A negative next_cost means no further upgrade is offered: in Normal state the
                // cost is shown as 0, the button text becomes UpgradeDesc1 and the button is
                // disabled.
                if (cbuildLevel.next_cost < 0)
                {
                    isMac = true;
                }
                //升级状态
                if (item.Value.State == BuildState.Normal)
                {
                    // The facility key is stored on the button and comes back to SJClick through
                    // nData.
                    item1.Find("SJBtn").GetComponent<itemBtn>().InitBtn(SJClick, item.Key);
                    item1.Find("SJBtn").GetComponent<Button>().interactable = true;
                    item1.Find("SJBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeDesc"));
                    item1.Find("SJBtn/timeT").GetComponent<Text>().text = "";
                    if (isMac)
                    {
                        item1.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + 0;
                        item1.Find("SJBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeDesc1"));
                        item1.Find("SJBtn").GetComponent<Button>().interactable = false;
                    }
                }
                else
                {
          
                    // While an upgrade is running the button is disabled, and timeT shows the
                    // facility's Days value through the TimeDesc3 format string.
                    item1.Find("SJBtn").GetComponent<Button>().interactable = false;
                    item1.Find("SJBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradingDesc"));
                    item1.Find("SJBtn/timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc3")), item.Value.Days);
                }
               
              
            }
            else if(item.Value.State == BuildState.Build)
            {
                // A facility still under construction shows level, upkeep and upgrade cost as 0,
                // with a disabled button that shows the build days.
                item1.Find("djT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("LevelDesc")) + 0;
                //维护费用
                item1.Find("whT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MaintainDesc")) + 0;
                //升级费用
                item1.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + "0";
                //建设状态
                item1.Find("SJBtn").GetComponent<Button>().interactable = false;
                item1.Find("SJBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("BuildDesc"));
                item1.Find("SJBtn/timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc3")), item.Value.Days);
            }

            offect++;
        }
        transform.Find("UpkeepText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("mMaintainDesc")) + DescribeTool.ValueAddUnit(mPrice);
    }
    /// <summary>
    /// Opens the creation panel and lists every configured facility for this school that the school
    /// does not yet have. If none are left, it closes the panel again and shows the TipsDesc7 tip.
    /// </summary>
    public void CreatBtn()
    {
        Debug.Log("创建显示");
        creatPanel.gameObject.SetActive(true);
        for (int j = 0; j < creatParent.childCount; j++)
        {
            creatParent.GetChild(j).gameObject.SetActive(false);
        }
        //得到当前已有的
        var cbuildDatas = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).CbuildMgr.Datas;
        var cbuildItems = ConfManager.Instance.CbuildItem2s[dicSchoolID];

        int offect = 0;
        foreach (var item in cbuildItems)
        {
            //屏蔽学校有的
            if (!cbuildDatas.ContainsKey(item.Key))
            {
                Transform item1 = null;
                if (offect < creatParent.childCount)
                {
                    item1 = creatParent.GetChild(offect);
                }
                else
                {
                    item1 = Instantiate(creatParent.GetChild(0).gameObject).transform;
                    item1.SetParent(creatParent);
                    item1.localScale = new Vector3(1, 1, 1);
                }
                item1.gameObject.SetActive(true);
                //名称
                item1.Find("nameT").GetComponent<Text>().text = item.Value.name;
                //描述
                item1.Find("yxT").GetComponent<Text>().text = item.Value.desc;
                //时长
                item1.Find("timeT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc1"))+item.Value.build_days;
                //建设费用
                item1.Find("cionT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("CostDesc"))+ DescribeTool.ValueAddUnit(item.Value.build_cost);
                //创建按钮
                item1.Find("Button").GetComponent<itemBtn>().InitBtn(ClickCreat,item.Key);
                offect++;
            }
        }
        // No row was filled, so nothing is left to build.
        if (offect<1)
        {
            creatPanel.gameObject.SetActive(false);
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc7")));
        }

    }
    public void ClickCreat(itemBtn btn)
    {
        // nData holds the facility key bound in CreatBtn.
        int n = (int)btn.nData;
        Debug.Log("点击了创建" + n);
        var err = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).CbuildMgr.DoBuild(n);


        //反馈
        if (err == ConfigType.ErrorCode.正确)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("Result1Desc")));
            CreatBtn();
            InitUI(dicSchoolID);
            CloseCreatPanel();
        }
        else
        {
            ConfigType.ShowErorrCode(err);
        }

    }
    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }

    //设施升级
    public void SJClick(itemBtn btnData)
    {
        Debug.Log("点击升级");
        int nData = (int)btnData.nData;

        // CanUpgrade is checked before Upgrade. On failure the error code is shown and the list is
        // left unchanged.
        var err = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).CbuildMgr.GetData(nData).CanUpgrade();
        if (err == ConfigType.ErrorCode.正确)
        {
            StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).CbuildMgr.GetData(nData).Upgrade();
            // Rebuilds the rows so the new state of the upgraded facility is shown.
            InitUI(dicSchoolID);
        }
        else
        {
            ConfigType.ShowErorrCode(err);
        }


    }
    public void CloseCreatPanel()
    {
        creatPanel.gameObject.SetActive(false);
    }
}
