/*
 * Manages the school's associations. InitUI draws one row per owned association with its level,
 * upgrade cost, upkeep and buttons, chosen by the config's active value and the build state, and
 * totals upkeep into UpkeepText. Support, withdraw and upgrade clicks act on the association data
 * and then redraw through InitUI. CreatBtn opens a second panel listing active configured
 * associations not yet owned, and ClickCreat builds the chosen one. CreatBtn checks ownership
 * against nAssociaData, which InitUI fills, so InitUI must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine.UI;

public class CorporationPanel : FormControl
{
    public Transform itemParent;
    public Transform creatPanel;
    public Transform creatParent;
    /// <summary>
    /// Holds the map returned by AssociaMgr.Datas. It is assigned only in InitUI, so CreatBtn
    /// throws if it runs before any InitUI call.
    /// </summary>
    Dictionary<int,AssociaData> nAssociaData;
    void Awake()
    {
        transform.Find("desc").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("AssociaHelpDesc"));
    }
    public void InitUI()
    {
        nAssociaData = StageManager.Instance.School.AssociaMgr.Datas;
        int i = 0;
        int allCost = 0;
        foreach(var kv in nAssociaData)
        {
            Transform trans = null;
            if(i<itemParent.childCount)
            {
                trans = itemParent.GetChild(i);
            }else
            {
                // Extra rows are cloned from child 0, which must exist, then reparented with their
                // scale reset to 1.
                trans = Instantiate(itemParent.GetChild(0).gameObject).transform;
                trans.SetParent(itemParent);
                trans.localScale = new Vector3(1f,1f,1f);
            }
            // The row's config is found by the data's Ident, while the level config and the
            // upgrade button below use the dictionary key.
            var item = ConfManager.Instance.AssociaItems[kv.Value.Ident];
            trans.gameObject.SetActive(true);
            trans.Find("nameT").GetComponent<Text>().text = item.name;
            trans.Find("yxT").GetComponent<Text>().text = "("+item.desc+")";
            trans.Find("djT").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("LevelDesc")) + kv.Value.Level;
            // needTime marks that the upgrade button is shown and still needs its binding and
            // timer text set below. It becomes true only when the config's active value is above
            // zero.
            bool needTime = false;
            if(item.active > 0)
            {
                trans.Find("sjBtn").gameObject.SetActive(true);
                needTime = true;
                trans.Find("zcBtn").gameObject.SetActive(false);
                trans.Find("bzcBtn").gameObject.SetActive(false);
            }else
            {
                trans.Find("sjBtn").gameObject.SetActive(false);
                // Associations with an active value of zero or less get no upgrade button. zcBtn
                // shows while Support.Value is 0 and bzcBtn otherwise, each carrying the data
                // object itself.
                if(kv.Value.Support.Value == 0)
                {
                    trans.Find("zcBtn").GetComponent<itemBtn>().InitBtn(ZCClick ,kv.Value );
                    trans.Find("zcBtn").gameObject.SetActive(true);
                    trans.Find("bzcBtn").gameObject.SetActive(false);
                }else
                {
                    trans.Find("bzcBtn").GetComponent<itemBtn>().InitBtn(BZCClick ,kv.Value );
                    trans.Find("zcBtn").gameObject.SetActive(false);
                    trans.Find("bzcBtn").gameObject.SetActive(true);
                }
            }
            if(kv.Value.State == BuildState.Normal)
            {
                var _level = ConfManager.Instance.AssociaLevels[kv.Key][kv.Value.Level];
                // A negative next_cost marks the top level: the cost shows as 0, needTime is
                // cleared so the button is not rebound, and the button is disabled with
                // UpgradeDesc1. For example, active 1, Normal state and next_cost -1 give a
                // disabled button, yet keep_cost still adds to the total.
                if(_level.next_cost<0)
                {
                    trans.Find("levelT").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("UpgradeCost")) + 0;
                    needTime = false;
                    trans.Find("sjBtn/Text").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("UpgradeDesc1"));
                    trans.Find("sjBtn").GetComponent<Button>().interactable = false;
                }else
                {
                    trans.Find("levelT").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("UpgradeCost")) + DescribeTool.ValueAddUnit(_level.next_cost);
                }
                allCost += _level.keep_cost;
                trans.Find("whT").GetComponent<Text>().text =  LanguageTool.Get( ConfManager.Instance.GetShowDesc("MaintainDesc")) +  DescribeTool.ValueAddUnit(_level.keep_cost);
                if(needTime)
                {
                    // This is the only place the upgrade button is bound and enabled. It carries
                    // kv.Key so UpgradeClick can look the data up again in AssociaMgr.Datas.
                    trans.Find("sjBtn").GetComponent<itemBtn>().InitBtn(UpgradeClick ,kv.Key );
                    trans.Find("sjBtn").GetComponent<Button>().interactable = true;
                    trans.Find("sjBtn/Text").GetComponent<Text>().text =  LanguageTool.Get( ConfManager.Instance.GetShowDesc("UpgradeDesc"));
                    trans.Find("sjBtn/timeT").GetComponent<Text>().text = "";
                }
            }else if(kv.Value.State == BuildState.Build)
            {
                // While an association is being built, both costs show as 0 and nothing is added
                // to the upkeep total. An active association's button is disabled and shows the
                // remaining Days through TimeDesc3.
                trans.Find("levelT").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("UpgradeCost")) + 0;
                trans.Find("whT").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("MaintainDesc")) + 0;
                if(needTime)
                {
                    trans.Find("sjBtn").GetComponent<Button>().interactable = false;
                    trans.Find("sjBtn/Text").GetComponent<Text>().text =  LanguageTool.Get( ConfManager.Instance.GetShowDesc("BuildDesc"));
                    trans.Find("sjBtn/timeT").GetComponent<Text>().text = string.Format( LanguageTool.Get( ConfManager.Instance.GetShowDesc("TimeDesc3")),kv.Value.Days);
                }
            }else
            {
                // Any other state shows the next cost and adds upkeep, with the button disabled
                // and labelled UpgradingDesc plus the remaining Days.
                var _level = ConfManager.Instance.AssociaLevels[kv.Key][kv.Value.Level];
                trans.Find("levelT").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("UpgradeCost")) +  DescribeTool.ValueAddUnit(_level.next_cost);
                allCost += _level.keep_cost;
                trans.Find("whT").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("MaintainDesc")) +  DescribeTool.ValueAddUnit(_level.keep_cost);
                if(needTime)
                {
                    trans.Find("sjBtn").GetComponent<Button>().interactable = false;
                    trans.Find("sjBtn/Text").GetComponent<Text>().text =  LanguageTool.Get( ConfManager.Instance.GetShowDesc("UpgradingDesc"));
                    trans.Find("sjBtn/timeT").GetComponent<Text>().text = string.Format( LanguageTool.Get( ConfManager.Instance.GetShowDesc("TimeDesc3")),kv.Value.Days);
                }
            }            
            i++;
        }
        transform.Find("UpkeepText").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("mMaintainDesc")) + DescribeTool.ValueAddUnit(allCost);
    }
    //支持
    public void ZCClick(itemBtn btn)
    {
        AssociaData _data = (AssociaData)btn.nData;
        // Support happens only when CanSupport returns 正确. Any other code is shown as a tip and
        // nothing changes.
        var error = _data.CanSupport();
        if(error == ConfigType.ErrorCode.正确)
        {
            _data.DoSupport();
            InitUI();
        }else
        {
            ConfigType.ShowErorrCode(error);
        }
    }
    public void BZCClick(itemBtn btn)
    {
        AssociaData _data = (AssociaData)btn.nData;
        // Withdrawing support has no check here, and the list is redrawn every time.
        _data.NotSupport();
        InitUI();
    }
    public void UpgradeClick(itemBtn btn)
    {
        int _id = (int)btn.nData;
        // The id is the Datas key bound in InitUI. CanUpgrade gates Upgrade, and only a successful
        // upgrade is followed by a redraw.
        var error = StageManager.Instance.School.AssociaMgr.Datas[_id].CanUpgrade();
        if(error == ConfigType.ErrorCode.正确)
        {
            StageManager.Instance.School.AssociaMgr.Datas[_id].Upgrade();
            InitUI();
        }else
        {
            ConfigType.ShowErorrCode(error);
        }
    }
    //创建社团
    public void CreatBtn()
    {
        creatPanel.gameObject.SetActive(true);
        // All creation rows are hidden first, so rows from an earlier opening do not linger when
        // fewer candidates remain.
        for(int i=0;i<creatParent.childCount;i++)
        {
            creatParent.GetChild(i).gameObject.SetActive(false);
        }
        var confItems = ConfManager.Instance.AssociaItems;
        int j =0;
        foreach(var kv in confItems)
        {
            // A candidate is a configured association that is absent from nAssociaData and has an
            // active value above zero.
            if(!nAssociaData.ContainsKey(kv.Value.id) && kv.Value.active>0)
            {
                Transform trans = null;
                if(j<creatParent.childCount)
                {
                    trans = creatParent.GetChild(j);
                }else
                {
                    trans = Instantiate(creatParent.GetChild(0).gameObject).transform;
                    trans.SetParent(creatParent);
                    trans.localScale = new Vector3(1f,1f,1f);
                }
                trans.gameObject.SetActive(true);
                trans.Find("nameT").GetComponent<Text>().text = kv.Value.name;
                trans.Find("yxT").GetComponent<Text>().text = "("+kv.Value.desc+")";
                trans.Find("timeT").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("TimeDesc1")) + kv.Value.build_days;
                trans.Find("cionT").GetComponent<Text>().text =  LanguageTool.Get( ConfManager.Instance.GetShowDesc("CostDesc"))+ DescribeTool.ValueAddUnit(kv.Value.build_cost);
                trans.Find("Button").GetComponent<itemBtn>().InitBtn(ClickCreat,kv.Key);
                j++;
            }
        }
        // With no candidates, the panel closes again and the TipsDesc7 text is shown instead.
        if(j<1)
        {
            creatPanel.gameObject.SetActive(false);
            PanelAnima.nInstace.ShowText1(LanguageTool.Get( ConfManager.Instance.GetShowDesc("TipsDesc7")));
        }
    }
    
    public void ClickCreat(itemBtn btn)
    {
        int _id = (int)btn.nData;
        var error = StageManager.Instance.School.AssociaMgr.DoBuild(_id);
        // On 正确, a Result1Desc message shows, the list is redrawn so the new association appears,
        // and the creation panel closes. An error leaves the panel open.
        if(error == ConfigType.ErrorCode.正确)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get( ConfManager.Instance.GetShowDesc("Result1Desc")));
            InitUI();
            CloseCreatPanel();
        }else
        {
            ConfigType.ShowErorrCode(error);
        }
    }
    public void CloseCreatPanel()
    {
        creatPanel.gameObject.SetActive(false);
    }
}
