/*
 * Shows the school's services as rows, lets the player build new services and upgrade existing
 * ones, and lists the partners of the cooperation kinds that some services are linked to. InitUI
 * reads ServiceMgr.Datas and the config tables and fills the service rows. Each button is bound
 * through InitBtn to a handler and a data value, and the handler reads that value back from nData.
 * The handlers call into the school managers (CanUpgrade/Upgrade, DoBuild, DoInvite, Info.Remove)
 * and then redraw, either through InitUI or through XQClick. All three lists reuse their existing
 * child rows by index and clone the first child for any extra entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using SchoolMaster.Faculty;
using SchoolMaster.Adv;
using SchoolMaster.Net;

/// <summary>
/// Panel for the school's services, wired from the UI to InitUI, CreatBtn, CloseCreatPanel and
/// XQClose, with the row handlers bound in code.
/// </summary>
public class ServicePanel : FormControl
{
    /// <summary>
    /// Row container for existing services; its first child is the template cloned when there are
    /// more services than rows, so it must keep at least one child.
    /// </summary>
    public Transform itemParent;//签约服务的预设体克隆
    
    /// <summary>
    /// Create dialog that CreatBtn opens, and that ClickCreat or CloseCreatPanel hides.
    /// </summary>
    public Transform creatServicPanel;//创建服务的列表
    public Transform creatItemParent;//创建服务的预设体的克隆

    /// <summary>
    /// Detail dialog listing the partners of one cooperation kind; xqParentPanel holds its rows and
    /// follows the same clone-from-first-child rule.
    /// </summary>
    public Transform xqPanel;
    public Transform xqParentPanel;

    /// <summary>
    /// Only visible for kinds whose invite type is Official or Automatic; its state mirrors
    /// CooperaMgr Auto.Value for the kind shown.
    /// </summary>
    public Toggle aiToggle;//自动合作开关

    /// <summary>
    /// Rows follow the enumeration order of Datas. Row i is reused if it exists, otherwise child 0
    /// is cloned; for example, with 3 rows and 5 services, rows 0 to 2 are reused and two clones
    /// are added.
    /// </summary>
    public void InitUI()
    {
        SchoolData School = StageManager.Instance.School;
        var lst=School.ServiceMgr.Datas;


        int dex = 0;
        int allUpkeep = 0;
        foreach (var item in lst)
        {
            Transform nItem = null;
            if (dex < itemParent.childCount)
            {
                nItem = itemParent.GetChild(dex);
            }
            else
            {
                // SetParent keeps the world transform by default, so the clone's scale is reset to
                // 1 to match its siblings.
                nItem = GameObject.Instantiate(itemParent.GetChild(0).gameObject).transform;
                nItem.SetParent(itemParent);
                nItem.localScale = new Vector3(1, 1, 1);
            }
            nItem.gameObject.SetActive(true);

            // The display config is looked up by the entry's Ident, while the level table below is
            // indexed by the dictionary key.
            ServiceItem conf = ConfManager.Instance.ServiceItems[item.Value.Ident];
            // The three cooperation services share one shape: the label shows the number of
            // partners held under conf.coopera, and the button opens XQClick for that kind.
            if (item.Value.Ident == (int)ServiceID.invest)//拉投资
            {
                nItem.Find("xqBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("CooperationDesc3")) + School.CooperaMgr.GetData(conf.coopera).Count;
                nItem.Find("xqBtn").GetComponent<Button>().interactable = true;
                nItem.Find("xqBtn").GetComponent<itemBtn>().InitBtn(XQClick, conf.coopera);
            }
            else if (item.Value.Ident == (int)ServiceID.debt)//企业基金
            {
                nItem.Find("xqBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("CooperationDesc1")) + School.CooperaMgr.GetData(conf.coopera).Count;
                nItem.Find("xqBtn").GetComponent<Button>().interactable = true;
                nItem.Find("xqBtn").GetComponent<itemBtn>().InitBtn(XQClick, conf.coopera);
            }
            else if (item.Value.Ident == (int)ServiceID.sales)//销售渠道
            {
                nItem.Find("xqBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("CooperationDesc2")) + School.CooperaMgr.GetData(conf.coopera).Count;
                nItem.Find("xqBtn").GetComponent<Button>().interactable = true;
                nItem.Find("xqBtn").GetComponent<itemBtn>().InitBtn(XQClick, conf.coopera);
            }
            else if (item.Value.Ident == (int)ServiceID.Cafeteria)//食堂开关
            {
                nItem.Find("xqBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("CooperationDesc4")) + item.Value.Count.Value;
                nItem.Find("xqBtn").GetComponent<Button>().interactable = false;
            }
             

            // Normal and Upgrade rows take their text from the current level's config; Build rows
            // instead show fixed placeholder values.
            if (item.Value.State == BuildState.Normal || item.Value.State == BuildState.Upgrade)
            {
                nItem.Find("nameT").GetComponent<Text>().text = conf.name;
                nItem.Find("yxT").GetComponent<Text>().text = conf.desc;

                ServiceLevel levelCon = ConfManager.Instance.ServiceLevels[item.Key][item.Value.Level];
                int keepCost = levelCon.keep_cost;
                nItem.Find("whT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MaintainDesc")) + DescribeTool.ValueAddUnit(keepCost);
                // Only Normal and Upgrade rows add to the total; for example, keep_cost values of
                // 100 and 250 give 350, and a service still being built adds nothing.
                allUpkeep += keepCost;
                nItem.Find("djT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("LevelDesc")) + item.Value.Level;
                nItem.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + DescribeTool.ValueAddUnit(levelCon.next_cost); 

                bool isFull = false;
                // A negative next_cost marks the top level; with next_cost -1 the button is
                // disabled, labelled UpgradeDesc1, and the cost is shown as 0 instead of the raw
                // value.
                if (levelCon.next_cost < 0)
                {
                    isFull = true;
                }

                if (item.Value.State == BuildState.Normal)
                {
                    // The button carries item.Key, which UpgradeClick uses as the key into Datas.
                    nItem.Find("sjBtn").GetComponent<itemBtn>().InitBtn(UpgradeClick, item.Key);
                    nItem.Find("sjBtn").GetComponent<Button>().interactable = true;
                    nItem.Find("sjBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeDesc"));
                    // Cleared because a reused row may still show a days count from an earlier
                    // state.
                    nItem.Find("sjBtn/timeT").GetComponent<Text>().text = "";

                    if (isFull)
                    {
                        nItem.Find("sjBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeDesc1"));
                        nItem.Find("sjBtn").GetComponent<Button>().interactable = false;
                        nItem.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + 0;
                    }
                }
                else
                {
                    // While upgrading, the button is locked and TimeDesc3 is formatted with the
                    // remaining Days.
                    nItem.Find("sjBtn").GetComponent<Button>().interactable = false;
                    nItem.Find("sjBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradingDesc"));
                    nItem.Find("sjBtn/timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc3")), item.Value.Days);
                }
            }
            else if (item.Value.State == BuildState.Build)
            {
                nItem.Find("nameT").GetComponent<Text>().text = conf.name;
                nItem.Find("yxT").GetComponent<Text>().text = "(" + conf.desc + ")";
                nItem.Find("whT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MaintainDesc")) + 0;
                nItem.Find("djT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("LevelDesc")) + 1;
                nItem.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + 0;
                nItem.Find("sjBtn").GetComponent<Button>().interactable = false;

                nItem.Find("sjBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("BuildDesc3"));
                nItem.Find("sjBtn/timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc3")), item.Value.Days);

            }
            dex++;
        }

        transform.Find("UpkeepText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("mMaintainDesc")) + DescribeTool.ValueAddUnit(allUpkeep);
    }

    /// <summary>
    /// Upgrades only when CanUpgrade reports 正确. The list is then redrawn so the level, cost and
    /// state reflect the change.
    /// </summary>
    public void UpgradeClick(itemBtn btn)
    {
        // nData holds a boxed int here, so the cast fails if any other type was bound.
        int ident = (int)btn.nData;

        // CanUpgrade is checked before Upgrade is called; any other code is shown to the player
        // and no state changes.
        var result = StageManager.Instance.School.ServiceMgr.Datas[ident].CanUpgrade();
        if (result==ConfigType.ErrorCode.正确)
        {
            StageManager.Instance.School.ServiceMgr.Datas[ident].Upgrade();
            InitUI();
        }
        else
        {
            ConfigType.ShowErorrCode(result);
        }
    }
    


    /// <summary>
    /// Hides every row, then shows one row per configured service whose key is not yet in Datas;
    /// built and still-building services are skipped.
    /// </summary>
    public void CreatBtn()
    {
        creatServicPanel.gameObject.SetActive(true);

        // Hiding first stops rows left over from an earlier, longer list from staying visible.
        for (int i=0;i<creatItemParent.childCount;i++)
        {
            creatItemParent.GetChild(i).gameObject.SetActive(false);
        }

        var lst=ConfManager.Instance.ServiceItems;

        int dex = 0;
        foreach (var item in lst)
        {
            if (StageManager.Instance.School.ServiceMgr.Datas.ContainsKey(item.Key))
                continue;

            Transform nItem = null;
            if (dex < creatItemParent.childCount)
            {
                nItem = creatItemParent.GetChild(dex);
            }
            else
            {
                nItem = GameObject.Instantiate(creatItemParent.GetChild(0).gameObject).transform;
                nItem.SetParent(creatItemParent);
                nItem.localScale = new Vector3(1, 1, 1);
            }
            nItem.gameObject.SetActive(true);

            nItem.Find("nameT").GetComponent<Text>().text = item.Value.name;
            nItem.Find("yxT").GetComponent<Text>().text="("+ item.Value.desc+")";
            nItem.Find("timeT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc1")) + item.Value.build_days;
            nItem.Find("cionT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("CostDesc")) + DescribeTool.ValueAddUnit(item.Value.build_cost);
            nItem.Find("Button").GetComponent<itemBtn>().InitBtn(ClickCreat, item.Key);

            dex++;
        }

        // dex counts the rows shown, so 0 means every configured service already exists; the
        // dialog is closed again and the TipsDesc7 tip is shown instead.
        if (dex < 1)
        {
            creatServicPanel.gameObject.SetActive(false);
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc7")));
        }
    }

    /// <summary>
    /// On a successful DoBuild, shows Result1Desc, redraws the service list so the new row appears
    /// in its Build state, and closes the dialog.
    /// </summary>
    public void ClickCreat(itemBtn btn)
    {
        int ident = (int)btn.nData;

        var result =StageManager.Instance.School.ServiceMgr.DoBuild(ident) ;
        if (result==ConfigType.ErrorCode.正确)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("Result1Desc")));
         
            InitUI();
            CloseCreatPanel();
        }
        else
        {
            ConfigType.ShowErorrCode(result);
        }
    }

    public void CloseCreatPanel()
    {
        creatServicPanel.gameObject.SetActive(false);
    }
    
    
    
    
    /// <summary>
    /// nData is the cooperation kind; act maps partner ids to the relation value shown in each row.
    /// </summary>
    public void XQClick(itemBtn nBtn)
    {
        int kind = (int)nBtn.nData;
        var act = StageManager.Instance.School.CooperaMgr.GetData(kind).Info.Datas;

        //更新自动开合作
        var kind_1 = ConfManager.Instance.CooperaKinds[kind];
        // The toggle is set up before the empty check below, so it is updated even when no partner
        // list opens.
        if (kind_1.invite==(int)CooperaInviteType.Official ||kind_1.invite== (int)CooperaInviteType.Automatic)
        {
            aiToggle.gameObject.SetActive(true);
            if (kind_1.invite== (int)CooperaInviteType.Official)
            {
                aiToggle.transform.Find("Label").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("AutomaticDesc1"));
            }
            else if (kind_1.invite== (int)CooperaInviteType.Automatic)
            {
                aiToggle.transform.Find("Label").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("AutomaticDesc2"));
            }
            // Binds the kind so that AIToggle knows which Auto value to write; Auto 1 turns the
            // toggle on, and any other value turns it off.
            aiToggle.GetComponent<ToggleBtn>().InitBtn(AIToggle, kind);
            if (StageManager.Instance.School.CooperaMgr.GetData(kind).Auto.Value == 1)
            {
                aiToggle.isOn = true;
            }
            else
            {
                aiToggle.isOn = false;
            }
        }
        else
        {
            aiToggle.gameObject.SetActive(false);
        }


        // With no partners, only a TipsDesc6 tip is shown and xqPanel is not opened.
        if (act.Count < 1)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc6")));
            return;
        }

        xqPanel.gameObject.SetActive(true);
        xqPanel.Find("title").GetComponent<Text>().text = ConfManager.Instance.CooperaKinds[kind].name;
        for (int i=0;i<xqParentPanel.childCount;i++)
        {
            xqParentPanel.GetChild(i).gameObject.SetActive(false);
        }

        int dex = 0;
        foreach (var item in act)
        {
            Transform nItem = null;
            if (dex < xqParentPanel.childCount)
            {
                nItem = xqParentPanel.GetChild(dex);
            }
            else
            {
                nItem = GameObject.Instantiate(xqParentPanel.GetChild(0).gameObject).transform;
                nItem.SetParent(xqParentPanel);
                nItem.localScale = new Vector3(1, 1, 1);
            }
            nItem.gameObject.SetActive(true);

            // Partner config is looked up by the partner id; item.Value is the relation shown
            // after RelationDesc.
            var cItem = ConfManager.Instance.CooperaItem1s[item.Key];
            nItem.Find("nameT").GetComponent<Text>().text = cItem.name;

            nItem.Find("gxT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("RelationDesc"))+":"+item.Value;

            // A fresh CooperationClick per row carries both the kind and the partner id, which
            // YQClick and ZZClick need.
            CooperationClick cC = new CooperationClick();
            cC.kind = kind;
            cC.xqID = item.Key;
            // The invite button depends on the partner's own config kind (cItem.kind), not on the
            // kind passed to this panel.
            if (ConfManager.Instance.CooperaKinds[cItem.kind].invite > 0)
            {
                nItem.Find("yqBtn").GetComponent<itemBtn>().InitBtn(YQClick, cC);
                nItem.Find("yqBtn").gameObject.SetActive(true);
            }
            else
            {
                nItem.Find("yqBtn").gameObject.SetActive(false);
            }
            nItem.Find("zzBtn").GetComponent<itemBtn>().InitBtn(ZZClick, cC);

            dex++;
        }

    }


    //邀请合作
    public void YQClick(itemBtn nBtn)
    {
        CooperationClick dat=(CooperationClick )nBtn.nData;
        StageManager.Instance.School.CooperaMgr.GetData(dat.kind).DoInvite(dat.xqID);
        //刷新
        itemBtn btn = new itemBtn();
        btn.nData = dat.kind;
        XQClick(btn);
    }

    public void ZZClick(itemBtn nBtn)
    {
        CooperationClick dat = (CooperationClick)nBtn.nData;
        // The partner is removed from Info, then the list is redrawn through the same XQClick
        // path.
        StageManager.Instance.School.CooperaMgr.GetData(dat.kind).Info.Remove(dat.xqID);
        //刷新
        itemBtn btn = new itemBtn();
        btn.nData = dat.kind;
        XQClick(btn);
    }

    public void XQClose()
    {
        // Redraws the main list first so the partner counts on the service rows reflect any
        // invites or removals.
        InitUI(); 
        xqPanel.gameObject.SetActive(false);
    }

    public void AIToggle(ToggleBtn toggleBtn)
    {
       Debug.LogError("对外开放:" + aiToggle.isOn);
        int kind = (int)toggleBtn.nData;
        // Writes 1 or 0 from aiToggle's own state into the Auto value of the kind bound by
        // XQClick.
        if (aiToggle.isOn)//对外
        {
            StageManager.Instance.School.CooperaMgr.GetData(kind).Auto.Value = 1;
        }
        else//不是对外
        {
            StageManager.Instance.School.CooperaMgr.GetData(kind).Auto.Value = 0;
        }
    }
}
