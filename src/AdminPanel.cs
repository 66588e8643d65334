/*
 * Runs a three-tab admin panel. ZCClick, HQClick and HZClick each activate one of zcPanel, hqPanel
 * and hzPanel and disable the button of the open tab. InitUI fills all three lists from
 * ConfManager tables and the School state held by StageManager, reusing the children of each
 * Content transform and cloning child 0 when more rows are needed. Buttons and toggles are bound
 * through InitBtn with a payload (PolicyClick, CooperationClick or an int key), which each handler
 * casts back, applies to the School managers, and then uses to redraw the lists it changed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SchoolMaster.Data;
using SchoolMaster.Conf;

public class AdminPanel : FormControl
{
    /// <summary>
    /// The three tab bodies; after any of ZCClick, HQClick or a permitted HZClick, exactly one of
    /// them is active.
    /// </summary>
    public GameObject zcPanel;
    public GameObject hqPanel;
    public GameObject hzPanel;
    public GameObject hzXQPanel;  //合作详情
    public GameObject hqXQPanel;
    public GameObject hqCreatPanel;  //后勤创建详情
    /// <summary>
    /// One auto toggle shared by every kind in hzXQPanel; XQClick relabels and rebinds it to the
    /// kind being shown, and AIToggle reads its isOn when it fires.
    /// </summary>
    public Toggle aiToggle;

    // Use this for initialization
    void Awake()
    {
        // Only selects the zc tab; no list is filled here, so rows keep their prefab content until
        // InitUI runs.
        ZCClick();
    }

    #region 初始化UI
    /// <summary>
    /// Rebuilds all three lists in place; UpgradeClick calls this after a successful upgrade, so
    /// one upgrade redraws every tab.
    /// </summary>
    public void InitUI()
    {
        InitZCPanel();
        InitHQPanel();
        InitHZPanel();
    }
    #endregion
    #region 行政执政

    public void ZCClick()
    {
        zcPanel.SetActive(true);
        hqPanel.SetActive(false);
        hzPanel.SetActive(false);
        // The tab buttons are found by child name, so renaming zcBtn, hqBtn or hzBtn in the
        // hierarchy makes Find return null and this line throw.
        transform.Find("zcBtn").GetComponent<Button>().interactable = false;
        transform.Find("hqBtn").GetComponent<Button>().interactable = true;
        transform.Find("hzBtn").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Builds one row per policy kind: row i reuses content child i and extra rows are cloned from
    /// child 0, so Content needs at least one child; rows left over from a longer list are not
    /// deactivated here.
    /// </summary>
    private void InitZCPanel()
    {
        Transform content = zcPanel.transform.Find("Viewport/Content");
        var policyKinds = ConfManager.Instance.PolicyKinds;
        int i = 0;
        foreach (var kindItem in policyKinds)
        {
            Transform item = null;
            if (i < content.childCount)
            {
                item = content.GetChild(i);
            }
            else
            {
                // The clone is parented after Instantiate, and its localScale is reset because
                // SetParent keeps world scale by default, which can leave a wrong local scale
                // under a scaled canvas.
                item = GameObject.Instantiate(content.GetChild(0).gameObject).transform;
                item.SetParent(content);
                item.localScale = new Vector3(1, 1, 1);
            }
            item.gameObject.SetActive(true);

            item.Find("nameT").GetComponent<Text>().text = kindItem.Value.name;
            item.Find("desc").GetComponent<Text>().text = kindItem.Value.desc;

            var policyItems = ConfManager.Instance.PolicyItems[kindItem.Key];
            var BtnsT = item.Find("Btns");
            // Shows the first policyItems.Count slots and hides the rest; with 4 slots and 3
            // items, slots 0 to 2 are active and slot 3 is hidden. The loop below indexes slots by
            // j, so a kind must not have more items than Btns has children.
            for (int btn = 0; btn < BtnsT.childCount; btn++)
            {
                if (btn< policyItems.Count)
                {
                    BtnsT.GetChild(btn).gameObject.SetActive(true);
                }
                else
                {
                    BtnsT.GetChild(btn).gameObject.SetActive(false);
                }
            }

            int j = 0;
            // The item id currently chosen for this kind; only the toggle whose item id matches it
            // starts on.
            int dataID = StageManager.Instance.School.GovernMgr.Policy.Datas[kindItem.Key];
            foreach (var policyItem in policyItems)
            {
                var btnItem = BtnsT.GetChild(j);
                btnItem.Find("Label").GetComponent<Text>().text = policyItem.Value.name;
                var btn = btnItem.GetComponent<ToggleBtn>();
                // Each button gets its own payload, so ZCToggle knows both the kind and the item
                // without looking anything up.
                PolicyClick btnData = new PolicyClick();
                btnData.kindID = kindItem.Key;
                btnData.itemID = policyItem.Value.id;
                if (dataID!= policyItem.Value.id)
                {
                    btnItem.GetComponent<Toggle>().isOn = false;
                }
                else
                {
                    btnItem.GetComponent<Toggle>().isOn = true;
                }
                btn.InitBtn(ZCToggle, btnData);
                j++;
            }

            i++;
        }
    }

    /// <summary>
    /// Does nothing when a toggle turns off, so only the toggle that turned on writes its item into
    /// Policy; its description appears as a tip only when it is non-empty.
    /// </summary>
    public void ZCToggle(ToggleBtn nBtn)
    {
        if (nBtn.GetComponent<Toggle>().isOn)
        {
            PolicyClick btnData = (PolicyClick)nBtn.nData;
            StageManager.Instance.School.GovernMgr.Policy.Update(btnData.kindID, btnData.itemID);
            var item = ConfManager.Instance.PolicyItems[btnData.kindID][btnData.itemID];
            if (item.desc.Length > 0)
            {
                PanelAnima.nInstace.ShowText1(item.desc);
            }

        }
    }
    /// <summary>
    /// An itemBtn overload that applies the same policy update and then rebuilds the whole zc list
    /// so the toggle states match the new choice.
    /// </summary>
    public void ZCClick(itemBtn nBtn)
    {
        PolicyClick btnData = (PolicyClick)nBtn.nData;
        StageManager.Instance.School.GovernMgr.Policy.Update(btnData.kindID, btnData.itemID);
        InitZCPanel();
    }

    #endregion
    #region 后勤执政
    public void HQClick()
    {
        zcPanel.SetActive(false);
        hqPanel.SetActive(true);
        hzPanel.SetActive(false);
        transform.Find("zcBtn").GetComponent<Button>().interactable = true;
        transform.Find("hqBtn").GetComponent<Button>().interactable = false;
        transform.Find("hzBtn").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Lists every entry in LogistcMgr.Datas with the same reuse-or-clone scheme, and adds up the
    /// upkeep of finished entries for the total shown at the end.
    /// </summary>
    private void InitHQPanel()
    {
        var logistcDatas = StageManager.Instance.School.LogistcMgr.Datas;
        Transform content = hqPanel.transform.Find("Scroll/Viewport/Content");
        int nI = 0;
        int upkeepV = 0;
        foreach (var item in logistcDatas)
        {
            Transform tf = null;
            if (nI< content.childCount)
            {
                tf = content.GetChild(nI);
            }
            else
            {
                tf = GameObject.Instantiate(content.GetChild(0).gameObject).transform;
                tf.SetParent(content);
                tf.localScale = new Vector3(1, 1, 1);
            }
            tf.gameObject.SetActive(true);
            var ccItem = ConfManager.Instance.LogistcItems[item.Key];
            tf.Find("nameT").GetComponent<Text>().text = ccItem.name;
            tf.Find("yxT").GetComponent<Text>().text = ccItem.desc;
            // A coopera of -1 hides the detail button; any other value is bound as the int payload
            // that XXClick casts back.
            if (ccItem.coopera==-1)
            {
                tf.Find("xqBtn").gameObject.SetActive(false);
            }
            else
            {
                tf.Find("xqBtn").gameObject.SetActive(true);
                tf.Find("xqBtn").GetComponent<itemBtn>().InitBtn(XXClick, ccItem.coopera);
            }

            // While being built, an entry shows level 1 with upkeep and upgrade cost 0, and its
            // button is disabled and shows the remaining Days through the TimeDesc3 format.
            if (item.Value.State == BuildState.Build)
            {
                tf.Find("djT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("LevelDesc"))+ "" + 1;
                tf.Find("whT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MaintainDesc")) + 0;
                tf.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + 0;
                tf.Find("sjBtn").GetComponent<Button>().interactable = false;
                tf.Find("sjBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("BuildDesc3"));
                tf.Find("sjBtn/timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc3")), item.Value.Days);
            }
            else if (item.Value.State == BuildState.Normal || item.Value.State == BuildState.Upgrade)
            {
                tf.Find("djT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("LevelDesc")) + "" + item.Value.Level;
                // Level data is keyed by entry key and then by current level; a negative next_cost
                // marks the top level.
                var level = ConfManager.Instance.LogistcLevels[item.Key][item.Value.Level];
                int upkeep = level.keep_cost;
                bool isMax = false;
                if (level.next_cost<0)
                {
                    isMax = true;
                }
                // Only Normal and Upgrade entries add to the total; with keep_cost 5 and 8 plus
                // one entry still in Build, the total shown is 13.
                upkeepV += upkeep;
                tf.Find("whT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MaintainDesc")) +""+ DescribeTool.ValueAddUnit(upkeep);
                tf.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + DescribeTool.ValueAddUnit(level.next_cost);
                // Only an idle Normal entry gets a clickable upgrade button bound to UpgradeClick
                // with its key.
                if (item.Value.State == BuildState.Normal)
                {
                    tf.Find("sjBtn").GetComponent<itemBtn>().InitBtn(UpgradeClick, item.Key);
                    tf.Find("sjBtn").GetComponent<Button>().interactable = true;
                    tf.Find("sjBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeDesc"));
                    tf.Find("sjBtn/timeT").GetComponent<Text>().text = "";
                    // At the top level the button is disabled and relabeled and the cost reads 0,
                    // even though UpgradeClick was already bound above.
                    if (isMax)
                    {
                        tf.Find("sjBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeDesc1"));

                        tf.Find("sjBtn").GetComponent<Button>().interactable = false;
                        tf.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + 0;
                    }
                }
                else
                {
                    // While an upgrade is running, the button is disabled and shows the remaining
                    // Days instead of a cost.
                    tf.Find("sjBtn").GetComponent<Button>().interactable = false;
                    tf.Find("sjBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradingDesc"));
                    tf.Find("sjBtn/timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc3")), item.Value.Days);
                }

            }

            nI++;
        }
        // UpkeepText sits under the panel root, not under hqPanel, so it stays visible whichever
        // tab is open.
        transform.Find("UpkeepText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("mMaintainDesc")) + DescribeTool.ValueAddUnit(upkeepV);
    }
    /// <summary>
    /// Lists the people of the coopera kind bound to the clicked button; when there are none, only
    /// a tip appears and hqXQPanel is not opened.
    /// </summary>
    public void XXClick(itemBtn nBtn)
    {
        int coopera = (int)nBtn.nData;

        var people = StageManager.Instance.School.CooperaMgr.GetData(coopera).Info.Datas;
        if (people.Count < 1)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc6")));
            return;
        }
        hqXQPanel.SetActive(true);
        Transform content = hqXQPanel.transform.Find("Scroll View/Viewport/Content");
        // All rows are hidden first and then the first k are turned back on, so rows from a kind
        // shown earlier do not linger.
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).gameObject.SetActive(false);
        }
        int k = 0;
        foreach (var item in people)
        {
            Transform item1 = null;
            if (k < content.childCount)
            {
                item1 = content.GetChild(k);
            }
            else
            {
                item1 = GameObject.Instantiate(content.GetChild(0).gameObject).transform;
                item1.SetParent(content);
                item1.localScale = new Vector3(1, 1, 1);
            }
            item1.gameObject.SetActive(true);
            var citem = ConfManager.Instance.CooperaItem1s[item.Key];
            item1.Find("nameT").GetComponent<Text>().text = citem.name;
            k++;
        }
    }

    public void CloseHQCreat()
    {
        hqCreatPanel.SetActive(false);
    }
    /// <summary>
    /// Lists the configured logistic items that are not yet in LogistcMgr.Datas, each with its
    /// build days, cost and a button bound to HQCreatClick; the list is looked up under hqPanel.
    /// </summary>
    public void CreatHQ()
    {
        hqCreatPanel.SetActive(true);
        Transform content = hqPanel.transform.Find("CreatPanel/Scroll View/Viewport/Content");
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).gameObject.SetActive(false);
        }
        var items = ConfManager.Instance.LogistcItems;
        int k = 0;
        foreach (var item in items)
        {
            if (StageManager.Instance.School.LogistcMgr.Datas.ContainsKey(item.Key))
                continue;
            Transform tf = null;
            if (k < content.childCount)
            {
                tf = content.GetChild(k);
            }
            else
            {
                tf = GameObject.Instantiate(content.GetChild(0).gameObject).transform;
                tf.SetParent(content);
                tf.localScale = new Vector3(1, 1, 1);
            }
            tf.gameObject.SetActive(true);
            tf.Find("nameT").GetComponent<Text>().text = item.Value.name;
            tf.Find("yxT").GetComponent<Text>().text = "(" + item.Value.desc + ")";

            tf.Find("timeT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc1")) + item.Value.build_days;
            tf.Find("cionT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("CostDesc")) + DescribeTool.ValueAddUnit(item.Value.build_cost);
            tf.Find("Button").GetComponent<itemBtn>().InitBtn(HQCreatClick, item.Key);
            k++;
        }
        // If every item is already built, k stays 0, so the panel is closed again and a tip
        // appears instead.
        if (k < 1)
        {
            hqCreatPanel.gameObject.SetActive(false);
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc7")));
        }
    }

    /// <summary>
    /// On success it redraws the create list, redraws the hq list so the new entry appears in Build
    /// state, and then closes the create panel; CloseHQCreat must run after CreatHQ because CreatHQ
    /// reactivates it. Any other code goes to ShowErorrCode.
    /// </summary>
    public void HQCreatClick(itemBtn btn)
    {
        int id = (int)btn.nData;
        var error = StageManager.Instance.School.LogistcMgr.DoBuild(id);
        if (error == ConfigType.ErrorCode.正确)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("Result1Desc")));
            CreatHQ();
            InitHQPanel();
            CloseHQCreat();
            return;
        }
        ConfigType.ShowErorrCode(error);
    }
    public void CloseHQXQ()
    {
        hqXQPanel.SetActive(false);
    }
    
    /// <summary>
    /// Upgrade runs only when CanUpgrade returns 正确; otherwise the returned code is shown and
    /// nothing changes.
    /// </summary>
    public void UpgradeClick(itemBtn btn)
    {
        int id = (int)btn.nData;
        var error = StageManager.Instance.School.LogistcMgr.Datas[id].CanUpgrade();
        if (error==ConfigType.ErrorCode.正确)
        {
            StageManager.Instance.School.LogistcMgr.Datas[id].Upgrade();
            InitUI();
            return;
        }
        ConfigType.ShowErorrCode(error);
    }
    #endregion
    #region 合作与引援
    /// <summary>
    /// Opening this tab depends on School.CheckFunc for "coopera"; when that fails the reason is
    /// shown and the current tab stays open.
    /// </summary>
    public void HZClick()
    {
        string reason;
        if (!StageManager.Instance.School.CheckFunc("coopera",out reason))
        {
            PanelAnima.nInstace.ShowText1(reason);
            return;
        }
        zcPanel.SetActive(false);
        hqPanel.SetActive(false);
        hzPanel.SetActive(true);
        transform.Find("zcBtn").GetComponent<Button>().interactable = true;
        transform.Find("hqBtn").GetComponent<Button>().interactable = true;
        transform.Find("hzBtn").GetComponent<Button>().interactable = false;
    }
    /// <summary>
    /// Shows one row per cooperation kind with show above 0; a skipped kind does not advance i, so
    /// with show values 1, 0 and 2 the visible kinds fill rows 0 and 1.
    /// </summary>
    private void InitHZPanel()
    {
        var govern = StageManager.Instance.School.GovernMgr;
        Transform content = hzPanel.transform.Find("Viewport/Content");
        var cooperaKinds = ConfManager.Instance.CooperaKinds;
        int i = 0;
        foreach (var item in cooperaKinds)
        {
            if (item.Value.show <= 0)
                continue;
            Transform item1 = null;
            if (i < content.childCount)
            {
                item1 = content.GetChild(i);
            }
            else
            {
                item1 = GameObject.Instantiate(content.GetChild(0).gameObject).transform;
                item1.SetParent(content);
                item1.localScale = new Vector3(1, 1, 1);
            }
            item1.gameObject.SetActive(true);
            item1.Find("nameT").GetComponent<Text>().text = item.Value.name;
            var people = StageManager.Instance.School.CooperaMgr.GetData(item.Key).Info.Datas;
            // The count is the number of entries in the kind's Info.Datas, so endClick calls this
            // again after a removal.
            item1.Find("Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("NumberDesc")) + people.Count;
            item1.Find("descT").GetComponent<Text>().text = item.Value.desc;
            item1.Find("XQBtn").GetComponent<itemBtn>().InitBtn(XQClick, item.Key);
            i++;
        }
    }
    /// <summary>
    /// Fills hzXQPanel for one kind; buttons call it directly, and endClick and InviteClick call it
    /// again with an itemBtn whose nData holds the kind.
    /// </summary>
    public void XQClick(itemBtn nBtn)
    {
        int coopera = (int)nBtn.nData;
        Debug.LogError("点击了详情！");
        var people = StageManager.Instance.School.CooperaMgr.GetData(coopera).Info.Datas;
        Transform content = hzXQPanel.transform.Find("Scroll View/Viewport/Content");
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).gameObject.SetActive(false);
        }
        int k = 0;
        var kind = ConfManager.Instance.CooperaKinds[coopera];
        // Only invite values of 1 and -1 show the auto toggle, each with its own label; any other
        // value hides it.
        if (kind.invite==1 || kind.invite==-1)
        {
            aiToggle.gameObject.SetActive(true);
            if (kind.invite== 1)
            {
                aiToggle.transform.Find("Label").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("AutomaticDesc1"));
            }
            else if (kind.invite == -1)
            {
                aiToggle.transform.Find("Label").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("AutomaticDesc2"));
            }
            aiToggle.GetComponent<ToggleBtn>().InitBtn(AIToggle, coopera);
            // An Auto.Value of 1 turns the toggle on, and any other value turns it off.
            if (StageManager.Instance.School.CooperaMgr.GetData(coopera).Auto.Value == 1)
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
        foreach (var item in people)
        {
            Transform item1 = null;
            if (k < content.childCount)
            {
                item1 = content.GetChild(k);
            }
            else
            {
                item1 = GameObject.Instantiate(content.GetChild(0).gameObject).transform;
                item1.SetParent(content);
                item1.localScale = new Vector3(1, 1, 1);
            }
            item1.gameObject.SetActive(true);
            // Each row carries its own kind and person key, so endClick and InviteClick act on the
            // right person.
            var cBtn = new CooperationClick();
            cBtn.kind = coopera;
            cBtn.xqID = item.Key;
            item1.Find("zzBtn").gameObject.SetActive(true);
            item1.Find("zzBtn").GetComponent<itemBtn>().InitBtn(endClick ,cBtn);
            var citem = ConfManager.Instance.CooperaItem1s[item.Key];
            item1.Find("nameT").GetComponent<Text>().text = citem.name;
            item1.Find("Text").GetComponent<Text>().text = citem.desc;
            item1.Find("Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("RelationDesc"))+":"+item.Value;
            // Only kinds with a positive invite get an invite button; a person already in Act gets
            // a disabled button labeled as invited, and anyone else gets one bound to InviteClick.
            if (kind.invite > 0)
            {
                if (StageManager.Instance.School.CooperaMgr.GetData(cBtn.kind).Act.Exist(item.Key))
                {
                    item1.Find("yqBtn").gameObject.SetActive(true);
                    item1.Find("yqBtn").GetComponent<Button>().interactable = false;
                    item1.Find("yqBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("alreadyInvite"));
                }
                else
                {
                    item1.Find("yqBtn").gameObject.SetActive(true);
                    item1.Find("yqBtn").GetComponent<Button>().interactable = true;
                    item1.Find("yqBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("inviteDesc"));
                    item1.Find("yqBtn").GetComponent<itemBtn>().InitBtn(InviteClick, cBtn);
                }
            }
            else
            {
                item1.Find("yqBtn").gameObject.SetActive(false);
            }
            k++;
        }
        // The progress row appears only while this kind has more partners than the persons just
        // listed; it is built from a fresh clone of child 0 rather than a reused row.
        if (ConfManager.Instance.CooperaItem2s[coopera].Count > k)
        {
            // Appended after the person rows; XQClick hides rows but never destroys them, so each
            // call while partners remain to be won adds another cloned row.
            var item1 = GameObject.Instantiate(content.GetChild(0).gameObject).transform;
            item1.SetParent(content);
            item1.gameObject.SetActive(true);
            item1.localScale = new Vector3(1, 1, 1);
            // Shows the kind's Progress value followed by a percent sign.
            item1.Find("nameT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("attractDesc3"))+ StageManager.Instance.School.CooperaMgr.GetData(coopera).Progress+"%";
            item1.Find("Text").GetComponent<Text>().text = "";
            item1.Find("yqBtn").gameObject.SetActive(false);
            item1.Find("zzBtn").gameObject.SetActive(false);
        }
        // The panel is activated only after its rows are filled.
        hzXQPanel.SetActive(true);
    }

    /// <summary>
    /// Removes the person from the kind's Info, then redraws the detail list and the hz list so the
    /// count text follows.
    /// </summary>
    public void endClick(itemBtn btn)
    {
        CooperationClick cBtn = (CooperationClick)btn.nData;
        StageManager.Instance.School.CooperaMgr.GetData(cBtn.kind).Info.Remove(cBtn.xqID);
        // This itemBtn only carries the kind as nData so XQClick can be reused.
        itemBtn data = new itemBtn();
        data.nData = cBtn.kind;
        XQClick(data);
        InitHZPanel();
    }

    /// <summary>
    /// Starts an invite through DoInvite and redraws only the detail list, so the row's button
    /// shows whether Act now holds the person; the hz list is not redrawn.
    /// </summary>
    public void InviteClick(itemBtn btn)
    {
        CooperationClick cBtn = (CooperationClick)btn.nData;
        StageManager.Instance.School.CooperaMgr.GetData(cBtn.kind).DoInvite(cBtn.xqID);

        itemBtn data = new itemBtn();
        data.nData = cBtn.kind;
        XQClick(data);
        Debug.LogError("点击了邀请!");
    }
    public void CloseHZXQ()
    {
        hzXQPanel.SetActive(false);
    }

    /// <summary>
    /// Reads the shared aiToggle field instead of the sender, and writes 1 or 0 into the Auto value
    /// of the kind bound as nData.
    /// </summary>
    public void AIToggle(ToggleBtn toggleBtn)
    {
        int kind = (int)toggleBtn.nData;
        if (aiToggle.isOn)
        {
            StageManager.Instance.School.CooperaMgr.GetData(kind).Auto.Value = 1;
        }
        else
        {
            StageManager.Instance.School.CooperaMgr.GetData(kind).Auto.Value = 0;
        }
    }
    #endregion

    /// <summary>
    /// Hands off to UIManage to open the activity panel.
    /// </summary>
    public void PlanBtn()
    {
        UIManage.nInstace.ShowActivityPanel(true);
    } 
}
/// <summary>
/// Payload for policy toggles: the kind key and item id that are passed to Policy.Update.
/// </summary>
public class PolicyClick
{
    public int kindID;
    public int itemID;
}
/// <summary>
/// Payload for cooperation rows: the kind key and the person key used with Info.Remove and
/// DoInvite.
/// </summary>
public class CooperationClick
{
    public int kind;
    public int xqID;
}
