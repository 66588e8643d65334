/*
 * Shows one college's research projects in three tabbed lists: projects not yet started (from the
 * manager's GetNStart), projects running or paused, and finished projects. It also handles
 * starting, pausing and resuming them. InitUI stores the college id in dicSchoolID, and every
 * click handler uses it to reach the same ProjectMgr, so InitUI must run before any button is
 * used. Starting or resuming opens tipPanel through ShowTipe, where a free teacher must be picked
 * (kept in xzID) before TipYesClick calls the manager. Pausing acts at once. After each successful
 * action the tip closes and InitUI rebuilds all three lists.
 */
using System.Collections.Generic;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 科研面板
/// </summary>
public class ResearchPanel : FormControl {
    /// <summary>
    /// The numeric values matter. ShowTipe stores the value as an int on the confirm button, and
    /// TipYesClick compares it with 1, 2 and 3.
    /// </summary>
    private enum clickTipType { 申报=1, 自研=2, 继续=3 }

    /// <summary>
    /// Each Scroll_ object is a tab container shown or hidden by the tab handlers. The matching
    /// parent holds that tab's rows and needs at least one child to clone.
    /// </summary>
    public Transform Scroll_wwc;
    public Transform wwcParent;        //未完成父级 
    public Transform Scroll_yks;
    public Transform yksParent;        //研究中父级
    public Transform Scroll_ywc;
    public Transform ywcsParent;       //已经完成父级

    public Transform tipPanel;

    /// <summary>
    /// Ident of the teacher picked in the tip panel. 0 means none is chosen: ShowTipe then shows a
    /// placeholder and TipYesClick refuses to proceed.
    /// </summary>
    private int xzID;
    /// <summary>
    /// College id given to InitUI. It is reused by every handler and by ShowTipe to find the
    /// ProjectMgr.
    /// </summary>
    private int dicSchoolID;
    /// <summary>
    /// Starts with the not-started tab shown.
    /// </summary>
    private void Awake() {
        WKSClick();
    }

    /// <summary>
    /// Rebuilds all three lists from current data. Every handler that changes a project calls it
    /// again to refresh.
    /// </summary>
    public void InitUI(int nSchoolID) {
        dicSchoolID = nSchoolID;
        ProjectMgr mgr = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).ProjectMgr;


        Dictionary<int, ProjectData> projectDic = mgr.Datas;

        // All rows in the three lists are hidden first, so rows left from an earlier, longer
        // refresh disappear. The loops below reactivate only the rows they fill.
        for (int i = 0; i < wwcParent.childCount; i++) {
            wwcParent.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < yksParent.childCount; i++) {
            yksParent.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < ywcsParent.childCount; i++) {
            ywcsParent.GetChild(i).gameObject.SetActive(false);
        }

        // Not-started rows come from project config items. Both buttons carry the config id, which
        // SBClick and JFClick read back from nData as an int.
        List<ProjectItem> projectStartList = mgr.GetNStart();
        for (int i = 0; i < projectStartList.Count; i++) {
            Transform itemObj = null;
            ProjectItem projectItem = projectStartList[i];

            if (i < wwcParent.childCount) {
                itemObj = wwcParent.GetChild(i);
            }
            else {
                // The template was hidden by the loops above, so the clone starts inactive. The
                // SetActive call below makes it visible.
                itemObj = GameObject.Instantiate(wwcParent.GetChild(0).gameObject).transform;
                itemObj.SetParent(wwcParent);

                itemObj.localScale = new Vector3(1, 1, 1);
            }

            itemObj.gameObject.SetActive(true);


            itemObj.Find("nameT").GetComponent<Text>().text = projectItem.name;
            itemObj.Find("fundsT").GetComponent<Text>().text = 
                LanguageTool.Get(ConfManager.Instance.GetShowDesc("FundDesc")) + DescribeTool.ValueAddUnit(projectItem.fund);
            string levelName = ConfManager.Instance.ProjectLevels[projectItem.level].name;
            itemObj.Find("difficultyT").GetComponent<Text>().text = 
                LanguageTool.Get(ConfManager.Instance.GetShowDesc("DifficultyDesc")) + levelName;
            itemObj.Find("descT").GetComponent<Text>().text = 
                ConfManager.Instance.ProjectKind1s[projectItem.kind].name;

            itemObj.Find("sbBtn").GetComponent<itemBtn>().InitBtn(SBClick, projectItem.id);
            itemObj.Find("jfBtn").GetComponent<itemBtn>().InitBtn(JFClick, projectItem.id);
        }

        // Cursor for the in-progress list. It advances only for Going or Pause projects, so rows
        // stay contiguous even though the dictionary also holds finished projects.
        int nIndex = 0;
        foreach (KeyValuePair<int, ProjectData> kv in projectDic) {
            if (kv.Value.State == ProjectState.Going ||
                kv.Value.State == ProjectState.Pause
                ) {
                Transform itemObj = null;

                if (nIndex < yksParent.childCount) {
                    itemObj = yksParent.GetChild(nIndex);
                }
                else {
                    itemObj = GameObject.Instantiate(yksParent.GetChild(0).gameObject).transform;
                    itemObj.SetParent(yksParent);

                    itemObj.localScale = new Vector3(1, 1, 1);
                }

                itemObj.gameObject.SetActive(true);

                // Config lookup uses the project's Ident. The same key goes on the pause or
                // continue button, and the handlers reuse it with GetData and ProjectItem1s.
                ProjectItem projectItem = ConfManager.Instance.ProjectItem1s[kv.Value.Ident];

                itemObj.Find("nameT").GetComponent<Text>().text = projectItem.name;
                itemObj.Find("jdT").GetComponent<Text>().text =
                    LanguageTool.Get(ConfManager.Instance.GetShowDesc("progressDesc1")) + (int)kv.Value.Progress + "%";
                // With no MasterNpc assigned, the responsible label shows the NullDesc text in
                // place of a name.
                if (kv.Value.MasterNpc == null) {
                    itemObj.Find("responsiT").GetComponent<Text>().text = 
                        LanguageTool.Get(ConfManager.Instance.GetShowDesc("Person1Desc")) + 
                        LanguageTool.Get(ConfManager.Instance.GetShowDesc("NullDesc"));
                }
                else {
                        itemObj.Find("responsiT").GetComponent<Text>().text = 
                        LanguageTool.Get(ConfManager.Instance.GetShowDesc("Person1Desc")) + kv.Value.MasterNpc.Name;

                }
                // Funds show the project's Rest value, not the configured fund shown in the
                // not-started list.
                itemObj.Find("fundsT").GetComponent<Text>().text = 
                    LanguageTool.Get(ConfManager.Instance.GetShowDesc("FundDesc")) + DescribeTool.ValueAddUnit(kv.Value.Rest);

                string levelName = ConfManager.Instance.ProjectLevels[projectItem.level].name;
                itemObj.Find("difficultyT").GetComponent<Text>().text =
                    LanguageTool.Get(ConfManager.Instance.GetShowDesc("DifficultyDesc")) + levelName;
                itemObj.Find("descT").GetComponent<Text>().text = projectItem.desc;
                // One button serves both states. A running project binds ZZClick with the suspend
                // caption; a paused one binds JXClick with the continue caption. Because rows are
                // reused, handler and caption are rebound on every refresh.
                if (kv.Value.State == ProjectState.Going) {
                    itemObj.Find("zzBtn").GetComponent<itemBtn>().InitBtn(ZZClick, kv.Value.Ident);
                    itemObj.Find("zzBtn/Text").GetComponent<Text>().text = 
                         LanguageTool.Get(ConfManager.Instance.GetShowDesc("SuspensionDesc"));
                }
                else if (kv.Value.State == ProjectState.Pause) {
                    itemObj.Find("zzBtn").GetComponent<itemBtn>().InitBtn(JXClick, kv.Value.Ident);
                    itemObj.Find("zzBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ContiDesc"));
                }

                nIndex++;
            }
        }

        // The finished list restarts its own cursor and shows only name, level and description,
        // with no buttons.
        nIndex = 0;
        foreach (KeyValuePair<int, ProjectData> kv in projectDic) {
            if (kv.Value.State == ProjectState.Over) {
                Transform itemObj = null;

                if (nIndex < ywcsParent.childCount) {
                    itemObj = ywcsParent.GetChild(nIndex);
                }
                else {
                    itemObj = GameObject.Instantiate(ywcsParent.GetChild(0).gameObject).transform;
                    itemObj.SetParent(ywcsParent);

                    itemObj.localScale = new Vector3(1, 1, 1);
                }

                itemObj.gameObject.SetActive(true);

                ProjectItem projectItem = ConfManager.Instance.ProjectItem1s[kv.Value.Ident];

                itemObj.Find("nameT").GetComponent<Text>().text = projectItem.name;

                string levelName = ConfManager.Instance.ProjectLevels[projectItem.level].name;
                itemObj.Find("difficultyT").GetComponent<Text>().text =
                    LanguageTool.Get(ConfManager.Instance.GetShowDesc("DifficultyDesc")) + levelName;
                itemObj.Find("descT").GetComponent<Text>().text = projectItem.desc;

                nIndex++;
            }
        }
    }

    /// <summary>
    /// 未开始按钮
    /// </summary>
    public void WKSClick() {
        // Only the chosen tab's scroll is shown, and that tab's own button is made
        // non-interactable so it appears selected. The other two handlers do the same for their
        // tabs.
        Scroll_wwc.gameObject.SetActive(true);
        Scroll_yks.gameObject.SetActive(false);
        Scroll_ywc.gameObject.SetActive(false);

        transform.Find("wksBtn").GetComponent<Button>().interactable = false;
        transform.Find("yksBtn").GetComponent<Button>().interactable = true;
        transform.Find("ywcBtn").GetComponent<Button>().interactable = true;

    }

    /// <summary>
    /// 研究中按钮
    /// </summary>
    public void YKSClick() {
        Scroll_wwc.gameObject.SetActive(false);
        Scroll_yks.gameObject.SetActive(true);
        Scroll_ywc.gameObject.SetActive(false);

        transform.Find("wksBtn").GetComponent<Button>().interactable = true;
        transform.Find("yksBtn").GetComponent<Button>().interactable = false;
        transform.Find("ywcBtn").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// 已完成按钮
    /// </summary>
    public void YWCClick() {
        Scroll_wwc.gameObject.SetActive(false);
        Scroll_yks.gameObject.SetActive(false);
        Scroll_ywc.gameObject.SetActive(true);

        transform.Find("wksBtn").GetComponent<Button>().interactable = true;
        transform.Find("yksBtn").GetComponent<Button>().interactable = true;
        transform.Find("ywcBtn").GetComponent<Button>().interactable = false;

    }

    /// <summary>
    /// 申报按钮
    /// </summary>
    public void SBClick(itemBtn btn) {
       // The calls that follow open the tip for declaring a project. Confirming it later takes the
       // type 1 branch in TipYesClick, which asks the manager for funds.
       int projectID = (int)btn.nData;

        tipPanel.gameObject.SetActive(true);
        ProjectItem nItem = ConfManager.Instance.ProjectItem1s[projectID];

        tipPanel.gameObject.SetActive(true);
        // Clearing xzID keeps a teacher picked for an earlier project from carrying over.
        xzID = 0;
        ShowTipe(nItem, clickTipType.申报, projectID);
    }

    /// <summary>
    /// 自研按钮
    /// </summary>
    public void JFClick(itemBtn btn) {
        // Same flow as SBClick, but confirming takes the type 2 branch, which starts the project
        // with zero funds.
        int projectID = (int)btn.nData;

        tipPanel.gameObject.SetActive(true);
        ProjectItem nItem = ConfManager.Instance.ProjectItem1s[projectID];

        tipPanel.gameObject.SetActive(true);
        xzID = 0;
        ShowTipe(nItem, clickTipType.自研, projectID);
    }

    /// <summary>
    /// 研究中的 暂停
    /// </summary>
    public void ZZClick(itemBtn btn) {
        int projectID = (int)btn.nData;
        // Pausing needs no teacher, so it calls Pause with ProjectPause.Active directly. It then
        // closes any open tip and rebuilds the lists, so the row's button switches to continue.
        StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).ProjectMgr.GetData(projectID).Pause(ProjectPause.Active);

        PanelAnima.nInstace.ShowText1(
            LanguageTool.Get(ConfManager.Instance.GetShowDesc("Result3Desc"))
            );

        TipCloseClick();
        InitUI(dicSchoolID);
    }

    /// <summary>
    /// 研究中的 继续
    /// </summary>
    public void JXClick(itemBtn btn) {
        // Resuming goes through the teacher picker. The cost shown is the running project's
        // NeedMoney, not the configured fund.
        int projectID = (int)btn.nData;

        tipPanel.gameObject.SetActive(true);
        ProjectItem nItem = ConfManager.Instance.ProjectItem1s[projectID];

        tipPanel.gameObject.SetActive(true);
        xzID = 0;
        ShowTipe(nItem, clickTipType.继续, projectID);
    }

    /// <summary>
    /// Rebuilds the whole tip on each call, which lets XZClick call it again with the same
    /// arguments after a teacher is picked.
    /// </summary>
    private void ShowTipe(ProjectItem nProjectItem, clickTipType nClick, int projectID) {
        tipPanel.Find("title").GetComponent<Text>().text = nProjectItem.name;
        ProjectMgr mgr = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).ProjectMgr;

        // Type 3 shows what the existing project still needs; the other types show the configured
        // fund of the project.
        if (nClick == clickTipType.继续) {
            tipPanel.Find("allText").GetComponent<Text>().text = 
                LanguageTool.Get(ConfManager.Instance.GetShowDesc("NeedDesc")) + DescribeTool.ValueAddUnit(mgr.GetData(projectID).NeedMoney());
        }
        else {
            tipPanel.Find("allText").GetComponent<Text>().text = 
                LanguageTool.Get(ConfManager.Instance.GetShowDesc("NeedDesc")) + DescribeTool.ValueAddUnit(nProjectItem.fund);
        }
        Transform fzr = tipPanel.Find("fzrPanel");

        // Candidates are the college's free teachers at the moment of the call. The list is
        // fetched again on every redraw.
        List<TeacherNpc> datas = mgr.Colg.TeacherMgr.GetFreeNpcs();


        // With no choice yet, the header shows a placeholder and blank fields. Otherwise the loop
        // below writes the chosen teacher into the header.
        if (xzID == 0) {
            fzr.Find("nameT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PersonInCharge"));
            fzr.Find("abilityT").GetComponent<Text>().text = "";
            fzr.Find("beGoodT").GetComponent<Text>().text = "";
        }

        int nIndex = 0;

        Transform parent = tipPanel.Find("Scroll/Viewport/Content");
        // Old candidate rows are hidden so that a shorter list leaves no stale entries.
        for (int i = 0; i < parent.childCount; i++) {
            parent.GetChild(i).gameObject.SetActive(false);
        }

        
        foreach (TeacherNpc item in datas) {
            // The chosen teacher goes into the header and not the list. Example: with free
            // teachers 5, 7 and 9 and xzID 7, rows 0 and 1 show 5 and 9 and the header shows 7.
            if (item.Ident != xzID) {
                Transform itemObj = null;

                if (nIndex < parent.childCount) {
                    itemObj = parent.GetChild(nIndex);
                }
                else {
                    itemObj = GameObject.Instantiate(parent.GetChild(0).gameObject).transform;
                    itemObj.SetParent(parent);

                    itemObj.localScale = new Vector3(1, 1, 1);
                }

                itemObj.gameObject.SetActive(true);

                itemObj.Find("nameT").GetComponent<Text>().text = item.Name;
                itemObj.Find("abilityT").GetComponent<Text>().text =
                    LanguageTool.Get(ConfManager.Instance.GetShowDesc("AbilityDesc")) + item.Point;
                // A Skill of 0 or less shows NothingDesc. A positive value is a key into
                // TeacherSkill1s.
                if (item.Skill > 0) {
                    itemObj.Find("beGoodT").GetComponent<Text>().text =
                        LanguageTool.Get(ConfManager.Instance.GetShowDesc("beGoodAtDesc")) +
                        ConfManager.Instance.TeacherSkill1s[item.Skill].name;
                }
                else {
                    itemObj.Find("beGoodT").GetComponent<Text>().text =
                        LanguageTool.Get(ConfManager.Instance.GetShowDesc("beGoodAtDesc")) +
                        LanguageTool.Get(ConfManager.Instance.GetShowDesc("NothingDesc"));

                }

                // Packs what XZClick needs to redraw the tip into the pick button: project item,
                // click type, project id and teacher ident, in the order XZClick reads them by
                // index.
                List<object> datas1 = new List<object>();
                datas1.Add(nProjectItem);
                datas1.Add(nClick);
                datas1.Add(projectID);
                datas1.Add(item.Ident);
                itemObj.Find("Button").GetComponent<itemBtn>().InitBtn(XZClick, datas1);

                nIndex++;
            }
            else {
                fzr.Find("nameT").GetComponent<Text>().text = item.Name;
                fzr.Find("abilityT").GetComponent<Text>().text =
                   LanguageTool.Get(ConfManager.Instance.GetShowDesc("AbilityDesc")) + item.Point;

                if (item.Skill > 0) {
                    fzr.Find("beGoodT").GetComponent<Text>().text =
                        LanguageTool.Get(ConfManager.Instance.GetShowDesc("beGoodAtDesc")) +
                        ConfManager.Instance.TeacherSkill1s[item.Skill].name;
                }
                else {
                    fzr.Find("beGoodT").GetComponent<Text>().text =
                        LanguageTool.Get(ConfManager.Instance.GetShowDesc("beGoodAtDesc")) + 
                        LanguageTool.Get(ConfManager.Instance.GetShowDesc("NothingDesc"));
                }
            }
        }

        // tipText appears when no rows were listed. That includes the case where the only free
        // teacher is already the chosen one.
        if (nIndex < 1) {
            tipPanel.Find("tipText").gameObject.SetActive(true);
        } else {
            tipPanel.Find("tipText").gameObject.SetActive(false);
        }

        // The confirm button carries the click type as an int and the project id. The chosen
        // teacher is read from xzID when the button is clicked, not stored here.
        List<int> datas2 = new List<int>();

        datas2.Add((int)nClick);
        datas2.Add(projectID);

        tipPanel.Find("YesBtn").GetComponent<itemBtn>().InitBtn(TipYesClick, datas2);
    }

    /// <summary>
    /// 选择负责人按钮
    /// </summary>
    /// <param name="btn"></param>
    public void XZClick(itemBtn btn) {
        // The casts must match the List<object> built in ShowTipe, with index 3 holding the
        // teacher ident.
        List<object> datas = (List<object>)btn.nData;

        xzID = (int)datas[3];

        ShowTipe((ProjectItem)datas[0], (clickTipType)datas[1], (int)datas[2]);
    }

    /// <summary>
    /// 确定按钮
    /// </summary>
    public void TipYesClick(itemBtn btn) {
        // Confirming without a chosen teacher only shows the Tip1Desc message and leaves the tip
        // open.
        if (xzID == 0) {
            PanelAnima.nInstace.ShowText1(
                LanguageTool.Get(ConfManager.Instance.GetShowDesc("Tip1Desc"))
                );
            return;
        }

        List<int> datas = (List<int>)btn.nData;

        ProjectMgr mgr = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).ProjectMgr;

        int type = datas[0];
        int projectID = datas[1];

        if (type == 1) {
            // 申报 
            long projectFunds = mgr.GetApply(projectID);

            // Declaring first asks the manager for granted funds with GetApply, then starts the
            // project with that amount.
            ConfigType.ErrorCode err = mgr.Start(projectID, xzID, projectFunds);

            if (err == ConfigType.ErrorCode.正确) {
                // The success message depends on the funds. Above zero it names the granted
                // amount; zero or less uses the other text.
                if (projectFunds>0) {
                    TipsPanel.nInstace.ShowOnePanel(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc")),
                    LanguageTool.Get(ConfManager.Instance.GetShowDesc("DeclarationTipDesc")+ DescribeTool.ValueAddUnit(projectFunds)));
                } else {
                    TipsPanel.nInstace.ShowOnePanel(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc")),
                    LanguageTool.Get(ConfManager.Instance.GetShowDesc("DeclarationTip1Desc")));
                }

                TipCloseClick();
                InitUI(dicSchoolID);
            }
            else {
                // On failure the tip stays open and xzID is kept, so another teacher can be picked
                // or the tip closed.
                ConfigType.ShowErorrCode(err);

            }
        }
        else if (type == 2) {
            // 自导
            ConfigType.ErrorCode err = mgr.Start(projectID, xzID, 0);

            // Self-directed starts pass 0 funds to Start. Success shows the same Result3Desc
            // message used for pause and resume.
            if (err == ConfigType.ErrorCode.正确) {
                PanelAnima.nInstace.ShowText1(
                    LanguageTool.Get(ConfManager.Instance.GetShowDesc("Result3Desc"))
                );

                TipCloseClick();
                InitUI(dicSchoolID);
            }
            else {
                ConfigType.ShowErorrCode(err);
            }
        }
        else if (type == 3) {
            // 继续
            ProjectData nData = mgr.GetData(projectID);

            // Resuming hands the chosen teacher to the project's Conti. On success the tip closes
            // and the lists rebuild to show the new state.
            ConfigType.ErrorCode err = nData.Conti(xzID);

            if (err == ConfigType.ErrorCode.正确) {
                PanelAnima.nInstace.ShowText1(
                    LanguageTool.Get(ConfManager.Instance.GetShowDesc("Result3Desc"))
                );

                TipCloseClick();
                InitUI(dicSchoolID);
            }
            else {
                ConfigType.ShowErorrCode(err);
            }
        }
    }

    /// <summary>
    /// Only hides the panel. xzID stays set until the next SB, JF or JX click resets it.
    /// </summary>
    public void TipCloseClick() {
        tipPanel.gameObject.SetActive(false);
    }
}
