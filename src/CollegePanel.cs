/*
 * Drives the per-college screen: InitUI stores the college id in dicSchoolID, and every later tab,
 * list, recruit, ranking and upgrade handler reads that id to look up the college's data from
 * StageManager and its tables from ConfManager. The tab handlers switch which sub-panel is visible
 * and leave only the current tab's button non-interactable. The list builders reuse existing child
 * rows, clone the first row when they run short, and hide leftovers first where they clear.
 * Recruiting goes RecruitClick, then RecruitYes; NPC hiring goes RecruitNpcClick, NPCRecruitYes,
 * then NPCRecruitBack. Refreshing the NPC list is free when RecruitMgr allows it and otherwise
 * needs a rewarded ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using SchoolMaster.Base;

//校园界面
public class CollegePanel : FormControl
{
    public GameObject xqPanel;
    public GameObject zpPanel;
    public GameObject kyPanel;
    public GameObject facilitiesPanel;
    public GameObject majorPanel;
    public GameObject xxkPanel;
    public GameObject recruitTipPanel;
    public GameObject recruitNPCPanel;

    public TeacherXQPanel teacherXQPanel;
    public StudentXQPanel studentXQPanel;

    public ResearchPanel researchpanel;

    public Transform ssItem;
    public Transform xsItem;
    public Transform cjItem;
    public Text nTeachingTxt;

    public Transform phPanel;
    public Transform phParent;
    public ScorePanel nScorePanel;

    public HistoryPanel nHistoryPanel;

    /// <summary>
    /// College id for the open screen. It stays 0 until InitUI runs, so every handler here assumes
    /// InitUI has already been called.
    /// </summary>
    int dicSchoolID = 0;

    void Awake()
    {
        // Fills the elective panel's help text once, when the component wakes, rather than each
        // time the panel opens.
        Transform t = xxkPanel.transform.Find("desc");
        t.GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ElectivHelpDesc"));
    }

    public void InitUI(int nSchoolID)
    {
        // Must be assigned before XQClick, because XQClick and every later lookup fetch the
        // college data through this id.
        dicSchoolID = nSchoolID;
        XQClick();
        CollegeItem item = ConfManager.Instance.CollegeItems[dicSchoolID];
        transform.Find("title").GetComponent<Text>().text = item.name;
        
        CollegeData collegeData = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);

        phPanel.Find("title").GetComponent<Text>().text = item.name;

        // Level 0 is shown as level 1. For example, a new college with Level 0 shows the name of
        // CollegeLevels[1], which keeps the lookup on an existing key.
        int level = collegeData.Attr.Level.Value;
        if (level==0)
        {
            level = 1;
        }
        transform.Find("LevelBtn/Text").GetComponent<Text>().text = ConfManager.Instance.CollegeLevels[level].name;

        int year = 0; int month = 0; int day = 0;
        // Birth is a packed integer that CommonTool splits into year, month and day, which then
        // fill the TimeDesc format.
        CommonTool.IntToTime(collegeData.Attr.Birth, out year, out month, out day);
        transform.Find("TimeText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("BuildDesc1")) + string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc")), year,month,day);

        transform.Find("ScoreBtn/scoreT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("scoreDesc")) + collegeData.Score;

        InitXQPanel(collegeData);

        // Rows are reused in RecruitKinds order. Child 0 serves as the template, so the Content
        // object needs at least one row before the first clone.
        Transform recruitTran = zpPanel.transform.Find("Scroll_ZP/Viewport/Content");

        Dictionary<int, RecruitKind> kinds = ConfManager.Instance.RecruitKinds;

        int i = 0;
        foreach (KeyValuePair<int,RecruitKind> pair in kinds)
        {
            Transform recruitItemTran = null;
            if (i < recruitTran.childCount)
            {
                recruitItemTran = recruitTran.GetChild(i);
            }
            else
            {
                recruitItemTran = GameObject.Instantiate(recruitTran.GetChild(0).gameObject).transform;
                recruitItemTran.SetParent(recruitTran);
                // Resets the scale after parenting so the clone shows at its template size inside
                // the scroll content.
                recruitItemTran.localScale = new Vector3(1, 1, 1);
            }
            recruitItemTran.gameObject.SetActive(true);
            recruitItemTran.Find("nameT").GetComponent<Text>().text = pair.Value.name;
            recruitItemTran.Find("descT").GetComponent<Text>().text = "(" + pair.Value.desc + ")";
            // Costs of 0 or below show a literal 0. A cost of -5, for example, shows "0" instead
            // of going through ValueAddUnit.
            if (pair.Value.cost>0)
            {
                recruitItemTran.Find("hfT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("SpendDesc")) + DescribeTool.ValueAddUnit(pair.Value.cost);
            }
            else
            {
                recruitItemTran.Find("hfT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("SpendDesc")) + 0; 
            }
            
            // Kinds with npc 0 open the roll-based recruit popup, and the rest open the named-NPC
            // list. Either way the button carries the recruit kind as its data.
            if (pair.Value.npc == 0)
            {
                recruitItemTran.Find("Btn").GetComponent<itemBtn>().InitBtn(RecruitClick, pair.Value.kind);
                recruitItemTran.Find("Btn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("RecruitDesc"));
            }
            else
            {
                recruitItemTran.Find("Btn").GetComponent<itemBtn>().InitBtn(RecruitNpcClick, pair.Value.kind);
                recruitItemTran.Find("Btn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("DetailsDesc"));
            }
            i++;
        }

        //重置刷新按钮状态
        if (collegeData.RecruitMgr.CanRefresh())
        {
            recruitNPCPanel.transform.Find("sxBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("updateDesc1"));
        }
        else
        {
            recruitNPCPanel.transform.Find("sxBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("updateDesc2"));
        }
    }

    public void ClosePHPanel()
    {
        phPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the ranking panel at once with its rows hidden, then fills them when the asynchronous
    /// request for this college returns.
    /// </summary>
    public void ShowPHPanel()
    {
        for (int i = 0; i < phParent.childCount; i++)
        {
            phParent.GetChild(i).gameObject.SetActive(false);
        }

        // The callback runs later. Until then the panel is open with no rows, and on failure it
        // stays empty with a tip text.
        NetworkTool.AsyncGet(this, StageManager.Instance.SaveUrl(dicSchoolID), (flag,data) =>{
            if (!flag)
            {
                PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc16")));
                return;
            }

            // The reply is read as a JSON object holding "rank" (this player's rank) and "ranks"
            // (entries with name, time, score and level).
            Hashtable dic = MiniJson.jsonDecode(data) as Hashtable;
            string rank = dic["rank"].ToString();
            ArrayList ranks = dic["ranks"] as ArrayList;

            string schoolname = ConfManager.Instance.CollegeItems[dicSchoolID].name;

            phPanel.Find("PHText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("rankDesc")) + rank;

            for (int i = 0; i < ranks.Count; i++)
            {
                // Entries beyond the number of prebuilt rows are dropped. No rows are cloned here.
                if (i>= phParent.childCount)
                {
                    break;
                }
                var temp = ranks[i] as Hashtable;
                Transform t = phParent.GetChild(i);
                t.gameObject.SetActive(true);
                t.Find("nameT").GetComponent<Text>().text = temp["name"].ToString() + LanguageTool.Get(ConfManager.Instance.GetShowDesc("SchoolDesc")) + "-" + schoolname;
                // Ranks are numbered from list position, so the first entry shows 1.
                t.Find("rankT").GetComponent<Text>().text = (i + 1).ToString();
                int year = 0; int month = 0; int day = 0;
                CommonTool.IntToTime(int.Parse(temp["time"].ToString()), out year, out month, out day);
                t.Find("timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc")), year, month, day);
                t.Find("scoreT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("scoreDesc")) + temp["score"].ToString();
                // As in InitUI, level 0 is shown as level 1, the lowest key in CollegeLevels.
                int lv = int.Parse(temp["level"].ToString());
                if (lv == 0)
                {
                    lv = 1;
                }
                t.Find("levelT").GetComponent<Text>().text = ConfManager.Instance.CollegeLevels[lv].name;
            }

        });

        phPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills the overview tab with three summary cards, facilities, staff and achievements, plus a
    /// text listing the grades that lack teachers.
    /// </summary>
    public void InitXQPanel(CollegeData nCollegeData)
    {
        //设施
        var dic = nCollegeData.CbuildMgr.Datas;
        int sshc = 0;
        foreach (var d in dic)
        {
            // Only built facilities, those above level 0, add upkeep. For example, facilities at
            // levels 0, 1 and 2 add the keep_cost of the last two. The count on the next card
            // still includes all three.
            if (d.Value.Level > 0)//达到一定等级了
            {
                CbuildLevel lvData = ConfManager.Instance.CbuildLevels[d.Key][d.Value.Level];
               
                sshc += lvData.keep_cost;
            } 
        }
        // Upkeep is the sum of keep_cost looked up by facility key and its current level in
        // CbuildLevels.
        ssItem.Find("whT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MaintainDesc")) + DescribeTool.ValueAddUnit(sshc);
        ssItem.Find("numberT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("NumberDesc")) + dic.Count;

        //学生
        xsItem.Find("gzT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("WagesDesc")) +":"+ DescribeTool.ValueAddUnit(nCollegeData.TeacherMgr.GetWage());
        xsItem.Find("jsT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TeacherDesc")) +  ":" + nCollegeData.TeacherMgr.GetCount();
        xsItem.Find("xsT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("StudentDesc")) + ":"+ nCollegeData.StudentMgr.GetCount();

        //成就
        cjItem.Find("wzBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ArticleDesc")) +":" + nCollegeData.TotalArticle();
        cjItem.Find("zlBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PatentDesc")) +  ":" + nCollegeData.TotalPatent();
        cjItem.Find("jxBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PrizeDesc")) +  ":" + nCollegeData.TotalAwards();

        //学生教学数量不足

        string des = "";
        // TeacherEnough returns the grade keys of this student kind that lack teachers. Each kind
        // with a shortage adds one line: a prefix for kinds 1 to 3, then each grade name followed
        // by ";".
        foreach (var stu in ConfManager.Instance.StudentKinds.Values)
        {
            var lackList = nCollegeData.TeacherEnough(stu.kind);
            if (lackList.Count>0)
            {
                Debug.Log("学校类型:" + stu.kind);
                if (stu.kind==1)//小学
                {
                    des+= LanguageTool.Get(ConfManager.Instance.GetShowDesc("lackDesc1"));
                }
                else if (stu.kind == 2)//初中
                {
                    des += LanguageTool.Get(ConfManager.Instance.GetShowDesc("lackDesc2"));
                }
                else if (stu.kind == 3)//高中
                {
                    des += LanguageTool.Get(ConfManager.Instance.GetShowDesc("lackDesc3"));
                }
              
                // Kinds other than 1, 2 and 3 get no prefix, so only their grade names are
                // appended.
                foreach (var k in lackList)
                {
                    string name = ConfManager.Instance.StudentGrades[stu.kind][k].name;
                    des += name + ";";
                }
                //换行
                des += "\n";
            }    
        }
        nTeachingTxt.text = des;
        // The whole notice container is hidden when no kind has a shortage, so an empty text box
        // never shows.
        if (nTeachingTxt.text == "")
        {
            nTeachingTxt.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            nTeachingTxt.transform.parent.gameObject.SetActive(true);
        }


    }

    /// <summary>
    /// Overview tab: hides the other sub-panels, refreshes the overview cards from current data,
    /// and disables only the overview button.
    /// </summary>
    public void XQClick()
    {
        studentXQPanel.gameObject.SetActive(false);
        teacherXQPanel.gameObject.SetActive(false);
        researchpanel.gameObject.SetActive(false);
        this.xqPanel.SetActive(true);

        CollegeData collegeData = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);
        InitXQPanel(collegeData);
        this.kyPanel.SetActive(false);
        this.zpPanel.SetActive(false);

        transform.Find("kyBtn").GetComponent<Button>().interactable = true;
        transform.Find("zpBtn").GetComponent<Button>().interactable = true;
        transform.Find("xsBtn").GetComponent<Button>().interactable = true;
        transform.Find("jsBtn").GetComponent<Button>().interactable = true;

        transform.Find("xqBtn").GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Research tab: the research view is researchpanel, set up with the college id before it is
    /// shown. kyPanel stays hidden.
    /// </summary>
    public void KYClick()
    {
        //研究面板打开
        researchpanel.InitUI(dicSchoolID);
        researchpanel.gameObject.SetActive(true);

        studentXQPanel.gameObject.SetActive(false);
        teacherXQPanel.gameObject.SetActive(false);
        researchpanel.gameObject.SetActive(true);

        this.xqPanel.SetActive(false);
        this.kyPanel.SetActive(false);
        this.zpPanel.SetActive(false);

        transform.Find("kyBtn").GetComponent<Button>().interactable = false;
        transform.Find("zpBtn").GetComponent<Button>().interactable = true;
        transform.Find("xsBtn").GetComponent<Button>().interactable = true;
        transform.Find("jsBtn").GetComponent<Button>().interactable = true;

        transform.Find("xqBtn").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Teacher tab: builds the teacher panel for this college before showing it.
    /// </summary>
    public void JSClick()
    {
        teacherXQPanel.InitUI(dicSchoolID);
        studentXQPanel.gameObject.SetActive(false);
        teacherXQPanel.gameObject.SetActive(true);
        researchpanel.gameObject.SetActive(false);

        this.xqPanel.SetActive(false);

        this.kyPanel.SetActive(false);
        this.zpPanel.SetActive(false);

        transform.Find("kyBtn").GetComponent<Button>().interactable = true;
        transform.Find("zpBtn").GetComponent<Button>().interactable = true;
        transform.Find("xsBtn").GetComponent<Button>().interactable = true;
        transform.Find("jsBtn").GetComponent<Button>().interactable = false;

        transform.Find("xqBtn").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Recruit tab: shows zpPanel, whose rows InitUI has already built, so nothing is rebuilt here.
    /// </summary>
    public void ZPClick()
    {
        studentXQPanel.gameObject.SetActive(false);
        teacherXQPanel.gameObject.SetActive(false);
        researchpanel.gameObject.SetActive(false);
        this.xqPanel.SetActive(false);
        this.kyPanel.SetActive(false);
        this.zpPanel.SetActive(true);

        transform.Find("kyBtn").GetComponent<Button>().interactable = true;
        transform.Find("zpBtn").GetComponent<Button>().interactable = false;
        transform.Find("xsBtn").GetComponent<Button>().interactable = true;
        transform.Find("jsBtn").GetComponent<Button>().interactable = true;

        transform.Find("xqBtn").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Student tab: builds the student panel for this college before showing it.
    /// </summary>
    public void XSClick()
    {
        studentXQPanel.InitUI(dicSchoolID);
        studentXQPanel.gameObject.SetActive(true);
        teacherXQPanel.gameObject.SetActive(false);
        researchpanel.gameObject.SetActive(false);
        this.xqPanel.SetActive(false);
        this.kyPanel.SetActive(false);
        this.zpPanel.SetActive(false);

        transform.Find("kyBtn").GetComponent<Button>().interactable = true;
        transform.Find("zpBtn").GetComponent<Button>().interactable = true;
        transform.Find("xsBtn").GetComponent<Button>().interactable = false;
        transform.Find("jsBtn").GetComponent<Button>().interactable = true;

        transform.Find("xqBtn").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Opens the facility detail panel through its FacilitiesPanel component, set up for the
    /// current college.
    /// </summary>
    public void SSXQClick()
    {
        UnityEngine.Debug.Log("设施详情点击");
        facilitiesPanel.GetComponent<FacilitiesPanel>().InitUI(dicSchoolID);
        facilitiesPanel.gameObject.SetActive(true);
    }


    /// <summary>
    /// Each of the three achievement handlers shows a tip when its total is 0 and opens the
    /// achievement panel filtered by type otherwise. Articles and patents share the same tip text.
    /// </summary>
    public void CJWZClick()
    {
        CollegeData collegeData = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);
        if (collegeData.TotalArticle() == 0)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc11")));
            return;
        }
        UIManage.nInstace.ShowAchievement(true, dicSchoolID, AchievementPanel.AchievenmentType.论文);
    }
    public void CJZLClick()
    {
        CollegeData collegeData = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);
        if (collegeData.TotalPatent() == 0)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc11")));
            return;
        }
        UIManage.nInstace.ShowAchievement(true, dicSchoolID, AchievementPanel.AchievenmentType.专利);
    }
    public void CJJXClick()
    {
        CollegeData collegeData = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);
        if (collegeData.TotalAwards() == 0)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc12")));
            return;
        }
        UIManage.nInstace.ShowAchievement(true, dicSchoolID, AchievementPanel.AchievenmentType.奖项);
    }


    /// <summary>
    /// Lists the college's subjects with their open state. One extra row, with no button, appears
    /// while the config lists more subjects for this college than it has.
    /// </summary>
    public void ShowMajor()
    {
        majorPanel.SetActive(true);

        Transform t = majorPanel.transform.Find("Scroll View/Viewport/Content");

        Dictionary<int,SubjectData> list = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).SubjectMgr.Datas;


        int i = 0;
        //先清空
        for (int j = 0; j < t.childCount; j++)
        {
            t.GetChild(j).gameObject.SetActive(false);
        }
        foreach (var data in list)
        {
            Transform itemTran = null;
            if (i < t.childCount)
            {
                itemTran = t.GetChild(i);
            }
            else
            {
                itemTran = GameObject.Instantiate(t.GetChild(0).gameObject).transform;
                itemTran.SetParent(t);
                itemTran.localScale = new Vector3(1, 1, 1);
            }
      
            itemTran.gameObject.SetActive(true);

            // Name, duration and cost come from the SubjectItem1s config entry selected by the
            // subject's Ident, not from the runtime data.
            SubjectItem item = ConfManager.Instance.SubjectItem1s[data.Value.Ident];
            itemTran.Find("nameT").GetComponent<Text>().text = item.name ;
            itemTran.Find("timeT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc2")) +  item.days;
            itemTran.Find("cionT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("CostDesc")) + DescribeTool.ValueAddUnit(item.cost);

            // Needed because the extra placeholder row hides its button. Once cloned, that row
            // stays a child and can be reused here on a later call.
            itemTran.Find("Button").gameObject.SetActive(true);
            // Only Notopen rows get a click action, which is Build with the dictionary key.
            // Opening rows show their remaining Days in the TimeDesc3 format.
            if (data.Value.State == SubjectState.Notopen)
            {
                itemTran.Find("Button").GetComponent<itemBtn>().InitBtn(Build, data.Key);
                itemTran.Find("Button").GetComponent<Button>().interactable = true;
                itemTran.Find("Button/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("Open1Desc"));
            }
            else if (data.Value.State == SubjectState.Opened)
            {
                itemTran.Find("Button").GetComponent<Button>().interactable = false;
                itemTran.Find("Button/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("Open2Desc"));
            }
            else if (data.Value.State == SubjectState.Opening)
            {
                itemTran.Find("Button").GetComponent<Button>().interactable = false;
                itemTran.Find("Button/Text").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc3")), data.Value.Days);
            }
            i++;
        }
            
        // This extra row is a fresh clone on every call, added after the reused rows. It is hidden
        // again by the clearing loop the next time the list is built.
        if (ConfManager.Instance.SubjectItem2s[dicSchoolID].Count >list.Count)
        {
            Transform itemTran = GameObject.Instantiate(t.GetChild(0).gameObject).transform;
            itemTran.SetParent(t);
            itemTran.localScale = new Vector3(1, 1, 1);
            itemTran.gameObject.SetActive(true);

            itemTran.Find("nameT").GetComponent<Text>().text =LanguageTool.Get(ConfManager.Instance.GetShowDesc("attractDesc1"));
            itemTran.Find("timeT").GetComponent<Text>().text = "";
            itemTran.Find("cionT").GetComponent<Text>().text = "";
            itemTran.Find("Button").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// nData holds the subject's dictionary key. Open runs only when CanOpen returns 正确, and the
    /// list is then rebuilt to show the new state.
    /// </summary>
    public void Build(itemBtn btn)
    {
        // The key is read back from the button data that ShowMajor bound to the row.
        int key = (int)btn.nData;

        CollegeData data = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);
        ConfigType.ErrorCode code = data.SubjectMgr.Datas[key].CanOpen();
        if (code == ConfigType.ErrorCode.正确)
        {
            //校园数据开始开启，预约
            data.SubjectMgr.Datas[key].Open();
            // Rebuilds the list so the row shows its new state and button.
            ShowMajor();
        }
        else
        {
            ConfigType.ShowErorrCode(code);
        }
    }

    public void MajorClose()
    {
        majorPanel.SetActive(false);
    }



    /// <summary>
    /// Lists the electives the college has gained, each with the time it was gained, plus a
    /// progress row while the config holds more electives for this college.
    /// </summary>
    public void ShowXXKPanel()
    {
        
        xxkPanel.SetActive(true);
        // The map goes from elective key to a packed time value, which IntToTime splits into year,
        // month and day.
        Dictionary<int, int> electiveLst = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).ElectivMgr.Info.Datas;
        int i = 0;

        Transform contentTran = xxkPanel.transform.Find("Scroll View/Viewport/Content");
        for (int j = 0; j < contentTran.childCount; j++)
        {
            contentTran.GetChild(j).gameObject.SetActive(false);
        }
        foreach (var data in electiveLst)
        {
            Transform itemTran = null;
            if (i < contentTran.childCount)
            {
                itemTran = contentTran.GetChild(i);
            }
            else
            {
                itemTran = GameObject.Instantiate(contentTran.GetChild(0).gameObject).transform;
                itemTran.SetParent(contentTran);
                itemTran.localScale = new Vector3(1, 1, 1);
            }

            itemTran.gameObject.SetActive(true);

            ElectivItem item = ConfManager.Instance.ElectivItem1s[data.Key];
            itemTran.Find("nameT").GetComponent<Text>().text = item.name;

            int year = 0; int month = 0; int day = 0;
            CommonTool.IntToTime(data.Value, out year, out month, out day);
            itemTran.Find("timeT").GetComponent<Text>().text= string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc4")), year, month, day);

            i++;
        }

        // The progress row shows attractDesc2 with ElectivMgr.Progress and a percent sign. For
        // example, a Progress of 40 ends in "40%".
        if (ConfManager.Instance.ElectivItem2s[dicSchoolID].Count > electiveLst.Count)
        {
            Transform itemTran = GameObject.Instantiate(contentTran.GetChild(0).gameObject).transform;
            itemTran.SetParent(contentTran);
            itemTran.localScale = new Vector3(1, 1, 1);
            itemTran.gameObject.SetActive(true);

            itemTran.Find("nameT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("attractDesc2")) +   StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).ElectivMgr.Progress + "%";
            itemTran.Find("timeT").GetComponent<Text>().text = "";
        }
    }

    public void CloseXXKPanel()
    {
        xxkPanel.SetActive(false);
    }

    #region ==================第一个页面=================

    //面板展开
    public void RecruitClick(itemBtn btn)
    {
        // The recruit kind stored on the row button by InitUI.
        int kind = (int)btn.nData;
        //判断是否可以招聘
        CollegeData collegeData = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);

        // DoRecruit runs before the popup and decides whether it opens. Any code other than 正确
        // only shows its error.
        ConfigType.ErrorCode code = collegeData.RecruitMgr.DoRecruit(kind);
        if (code == ConfigType.ErrorCode.正确)
        {  
            //弹窗显示窗口

          int level = collegeData.Attr.Level.Value;

          // Reads the table by kind and the raw level, with no 0-to-1 remap as in InitUI.
          // ItemPanel must already hold at least as many rows as the list has entries, because
          // rows are fetched by index and never cloned.
          List<RecruitCalc> calcLst = ConfManager.Instance.RecruitCalcs[kind][level];
          Transform itemPanel = recruitTipPanel.transform.Find("ItemPanel");  

            for (int j = 0; j < itemPanel.childCount; j++)
            {
                itemPanel.GetChild(j).gameObject.SetActive(false);
            }
      
            for (int i = 0; i < calcLst.Count; i++)
            {
                RecruitItem titem = itemPanel.GetChild(i).gameObject.GetComponent<RecruitItem>();
                titem.gameObject.SetActive(true);
                titem.GetComponent<RecruitItem>().InitData(calcLst[i]);
            }

            recruitTipPanel.gameObject.SetActive(true);

            // The confirm button carries the same kind on to RecruitYes.
            recruitTipPanel.transform.Find("YesBtn").GetComponent<itemBtn>().InitBtn(RecruitYes, kind);
        }
        else
        {
            ConfigType.ShowErorrCode(code);
        }

    }
    /// <summary>
    /// Every shown row with recruitXZ above 0 is recruited through RecruitStat. If no row qualifies, an
    /// error dialog opens and the tip panel stays open.
    /// </summary>
    public void RecruitYes(itemBtn btn)
    {
        int kind = (int)btn.nData;

        Transform itemPanel = recruitTipPanel.transform.Find("ItemPanel");

        bool sucess = false;

        for (int i = 0; i < itemPanel.childCount; i++)
        {
            RecruitItem titem = itemPanel.GetChild(i).gameObject.GetComponent<RecruitItem>();
            // Rows hidden in RecruitClick are skipped, so only this popup's entries are counted.
            // Each qualifying row calls RecruitStat once with its teacher level and its chosen
            // count.
            if (titem.gameObject.activeSelf && titem.recruitXZ>0)
            {
                sucess = true;
                StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).RecruitMgr.RecruitStat(titem.dicRecruitCalc.teacher_lv, titem.recruitXZ);
            }
        }
        if (sucess)
        {
            recruitTipPanel.gameObject.SetActive(false);
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("Result3Desc")));
        }
        else
        {
            TipsPanel.nInstace.ShowOnePanel(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc")), LanguageTool.Get(ConfManager.Instance.GetShowDesc("Error1Desc")));
            return;
        }

    }
    //面板展开
    public void RecruitNpcClick(itemBtn btn)
    {
        // The btn argument is never read, which lets NPCRecruitBack and YesBackUpdate rebuild the
        // list by passing null.
        recruitNPCPanel.SetActive(true);
        Dictionary<int, TeacherNpc> datas = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).RecruitMgr.Npcs.Datas;

        Transform t = recruitNPCPanel.transform.Find("Scroll View/Viewport/Content");

        int i = 0;

        //先清空
        for (int j = 0; j < t.childCount; j++)
        {
            t.GetChild(j).gameObject.SetActive(false);
        }

        // The fee rate always comes from recruit kind 3, whichever kind's button opened the list.
        RecruitKind recruitKind = ConfManager.Instance.RecruitKinds[3];
        foreach (var d in datas)
        {
            Transform itemTran = null;
            if (i < t.childCount)
            {
                itemTran = t.GetChild(i);
            }
            else
            {
                itemTran = GameObject.Instantiate(t.GetChild(0).gameObject).transform;
                itemTran.SetParent(t);
                itemTran.localScale = new Vector3(1, 1, 1);
            }

            itemTran.gameObject.SetActive(true);

            itemTran.Find("nameT").GetComponent<Text>().text = d.Value.Name;
            itemTran.Find("cionT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("WagesDesc")) + DescribeTool.ValueAddUnit(d.Value.Wage);
            itemTran.Find("ageT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ageDesc")) + d.Value.Age;
            itemTran.Find("abilityT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("AbilityDesc")) + d.Value.Point;

            // A Skill of 0 or below means no specialty and shows NothingDesc. Otherwise the name
            // comes from TeacherSkill1s.
            if (d.Value.Skill > 0)
            {
                itemTran.Find("beGoodAtT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("beGoodAtDesc")) + ConfManager.Instance.TeacherSkill1s[d.Value.Skill].name;
            }
            else
            {
                itemTran.Find("beGoodAtT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("beGoodAtDesc")) + LanguageTool.Get(ConfManager.Instance.GetShowDesc("NothingDesc"));
            }
           
            // Fee is Wage times the kind's cost times -1. For example, a wage of 1000 with a cost
            // of 2 passes -2000 to ValueAddUnit.
            itemTran.Find("yxT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("HeadhuntingFeeDesc")) + DescribeTool.ValueAddUnit(d.Value.Wage * recruitKind.cost * -1);

            // The button carries the NPC's dictionary key through the confirmation to
            // NPCRecruitBack.
            itemTran.Find("Button").GetComponent<itemBtn>().InitBtn(NPCRecruitYes, d.Key);
            i++;
        }
    }

    public void NPCRecruitYes(itemBtn btn)
    {
        int key = (int)btn.nData;
        // Opens a two-button confirmation and passes NPCRecruitBack and the key to it. Nothing is
        // hired at this step.
        TipsPanel.nInstace.ShowTwoPanel(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc")), LanguageTool.Get(ConfManager.Instance.GetShowDesc("Error4Desc")), NPCRecruitBack,key);
    }

    public void NPCRecruitBack(itemBtn btn)
    {
        int id = (int)btn.nData;

        // On success the list is rebuilt. On failure the error code's message is shown and the
        // list stays unchanged.
        ConfigType.ErrorCode code = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).RecruitMgr.RecruitNpc(id);
        if (code == ConfigType.ErrorCode.正确)
        {
            RecruitNpcClick(null);
        }
        else
        {
            ConfigType.ShowErorrCode(code);
        }
    }
 
    public void CloseRecruitNpc()
    {
        recruitNPCPanel.SetActive(false);
    }
    public void CloseRecruitTip()
    {
        // Hides the TipPanel found under zpPanel.
        zpPanel.transform.Find("TipPanel").gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows what the next level needs. If the current level is 2, for example, it lists
    /// CollegeConds[3] with the name of level 3, or maxLevelDesc when no entry for 3 exists.
    /// </summary>
    public void LevelBtnClick()
    {
        string title = LanguageTool.Get(ConfManager.Instance.GetShowDesc("GradeDesc"));
        string body = LanguageTool.Get(ConfManager.Instance.GetShowDesc("GradeBodyDesc2"));

        CollegeData collegeData = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);

        int level = collegeData.Attr.Level.Value+1;
        //初中，小学没有等级的概念
        if (ConfManager.Instance.CollegeConds.ContainsKey(level))
        {
            Dictionary<int, CollegeCond> conds = ConfManager.Instance.CollegeConds[level];
            // The body uses rich-text color tags, so the Text it is shown in must support rich
            // text for the colors to render.
            body = "<color=#E09749>" + body + ConfManager.Instance.CollegeLevels[level].name + "</color>";
            body += "\n";
            // Conditions are numbered from 1, one per line.
            int i = 1;
            foreach (var pair in conds)
            {
                string temp = i + ":" + pair.Value.desc +"\n";
                // A condition is unmet while the college's current value is below lmt_value and is
                // shown in red. For example, a value of 4 against a limit of 5 is red, and a value
                // of 5 is not.
                if (collegeData.CondValue(pair.Value)<pair.Value.lmt_value)
                {
                    temp = "<color=#F12D2D>" + temp + "</color>";
                }
                body += temp;
                i++;
            }
        }
        else
        {
            body = LanguageTool.Get(ConfManager.Instance.GetShowDesc("maxLevelDesc"));
        }
        TipsPanel.nInstace.ShowOnePanel(title, body);
    }

    #endregion

    #region========================刷新按钮处理===================

    /// <summary>
    /// 检测是否可以刷新，否则观看激励广告刷新
    /// </summary>
    public void UpdateZP()
    {
        // The free path spends the refresh, then switches the label to updateDesc2, the label
        // InitUI uses when no free refresh is left.
        if ( StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).RecruitMgr.CanRefresh())
        {
            YesBackUpdate();
            recruitNPCPanel.transform.Find("sxBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("updateDesc2"));
        }
        else
        {

            // Counts the ad click before checking availability, so clicks are counted even when no
            // reward ad can be shown.
            CallUmeng.Instance.AppendStat("clickAD1", 1);
            if (!AdsControl.Instance.CanReward())
            {
                PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("adsDesc1")));
                return;
            }
            // The refresh happens later in OnAdsCallback, and only when that callback reports a
            // Reward.
            AdsControl.Instance.ShowReward(OnAdsCallback);
        }
    }

    /// <summary>
    /// Regenerates the NPC candidates and then rebuilds the visible list from the new data.
    /// </summary>
    public void YesBackUpdate()
    {
        StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).RecruitMgr.DoRefresh();
        RecruitNpcClick(null);

    }


    /// <summary>
    /// Only a Reward result grants the refresh. Any other type shows adsDesc2 and records a close
    /// stat.
    /// </summary>
    void OnAdsCallback(string name, AdvertType type)
    {
        if (type == AdvertType.Reward)
        {
            YesBackUpdate();
            CallUmeng.Instance.AppendStat("showAD1", 1);
        }
        else
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("adsDesc2")));
            CallUmeng.Instance.AppendStat("closeAD1", 1);
        }
    }
    

    #endregion

    #region =========================================声望=========================
    /// <summary>
    /// The panel is activated before InitUI. Both here and in HistoryPanel, the sub-panel is set up
    /// with the current college id.
    /// </summary>
    public void ShowScorePanel()
    {
        nScorePanel.gameObject.SetActive(true);
        nScorePanel.InitUI(dicSchoolID);
    }

    public void HistoryPanel()
    {
        nHistoryPanel.gameObject.SetActive(true);
        nHistoryPanel.InitData(dicSchoolID);
    }
    #endregion





}
