/*
 * Shows student counts and averages in three tabs keyed 1, 2 and 3, each with a scroll view and a
 * parent of fixed rows. InitUI stores the college id, switches to the first tab, sets the title
 * and fills the rows of all three tabs from the StudentGrades config and the college's StudentMgr.
 * BKClick, YJSClick and BSClick then only swap the visible scroll view, rewrite the total for
 * their key and disable the active tab's button. The totals come from the whole school's
 * CollegeMgr when the stored id is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Conf;

public class StudentXQPanel : FormControl
{
    /// <summary>
    /// Each tab has a scroll root that the click handlers show or hide and a row parent whose
    /// children InitUI fills by position; the bk, yjs and bs pairs belong to keys 1, 2 and 3.
    /// </summary>
    public Transform Scroll_bk;
    public Transform bkParent;
    public Transform Scroll_yjs;
    public Transform yjsParent;
    public Transform Scroll_bs;
    public Transform bsParent;

    /// <summary>
    /// College id whose numbers the panel shows; 0 selects the school-wide total in the click
    /// handlers and the school-wide title in InitUI. Only InitUI sets it.
    /// </summary>
    int dicSchoolID;
    // Use this for initialization
    void Awake()
    {
        // Awake runs before InitUI has set dicSchoolID, so the first total uses the default 0, the
        // whole-school branch. InitUI rewrites the total once the id is set.
        BKClick();//默认打开本科信息
    }


    public void InitUI(int nSchoolID)
    {
        // The id must be stored before BKClick, since BKClick picks the school-wide or college
        // total from it; calling BKClick here also returns the panel to the first tab each time it
        // is opened.
        dicSchoolID = nSchoolID;
        BKClick();
        var nCollegeMgr = StageManager.Instance.School.CollegeMgr;
        SchoolMaster.Data.StudentMgr nMgr = null;
        // Id 0 gets the school-wide title; any other id looks the college up through
        // CollegeMgr.GetData and titles the panel with its configured name plus a student label.
        if (nSchoolID == 0)
        {
            transform.Find("title").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("schoolDesc1"));
        }
        else
        {
            nMgr = nCollegeMgr.GetData(dicSchoolID).StudentMgr;
            transform.Find("title").GetComponent<Text>().text = ConfManager.Instance.CollegeItems[nSchoolID].name + " " + LanguageTool.Get(ConfManager.Instance.GetShowDesc("StudentDesc"));
        }

        // The rows below index StudentLevels with 1 to 6, so the config needs an entry for each of
        // those keys.
        var nLevels = ConfManager.Instance.StudentLevels;

        //本科
        int nKey = 1;
        nKey = 1;
        // StudentGrades[nKey] lists the grades of one key; the loop writes entry n into child n of
        // bkParent, so the parent needs at least as many children as entries, or GetChild throws.
        var nGradeInfo = ConfManager.Instance.StudentGrades[nKey];

        int nIndex = 0;
        foreach (var item in nGradeInfo)
        {
            var nItem = bkParent.GetChild(nIndex);
            nItem.Find("nameT").GetComponent<Text>().text = item.Value.name;
            // The total counts every student of this key and grade; the six lines after it split
            // that count by level, level 6 in sT down to level 1 in eT, each labelled with that
            // level's configured name.
            nItem.Find("allT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc"))  + nMgr.GetCount(nKey, item.Value.grade);
            nItem.Find("sT").GetComponent<Text>().text = nLevels[6].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 6);
            nItem.Find("aT").GetComponent<Text>().text = nLevels[5].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 5);
            nItem.Find("bT").GetComponent<Text>().text = nLevels[4].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 4);
            nItem.Find("cT").GetComponent<Text>().text = nLevels[3].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 3);
            nItem.Find("dT").GetComponent<Text>().text = nLevels[2].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 2);
            nItem.Find("eT").GetComponent<Text>().text = nLevels[1].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 1);

            // When GetDataEx returns null, all five attribute lines show 0 instead of reading
            // Attr.
            var nStuData = nMgr.GetDataEx(nKey, item.Value.grade);
            if (nStuData == null)
            {
                nItem.Find("kfT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ViewDesc")) + 0;
                nItem.Find("ylT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PressureDesc")) + 0;
                nItem.Find("dlT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PowerDesc")) + 0;
                nItem.Find("szT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("QualityDesc")) + 0;
                nItem.Find("xxT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("StudyDesc")) + 0;
            }
            else
            {
                // Each attribute is cast to int before it is appended, so a fractional value would
                // be cut toward zero.
                nItem.Find("kfT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ViewDesc")) + (int)nStuData.Attr.Feel;
                nItem.Find("ylT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PressureDesc")) + (int)nStuData.Attr.Press;
                nItem.Find("dlT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PowerDesc")) + (int)nStuData.Attr.Power;
                nItem.Find("szT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("QualityDesc")) + (int)nStuData.Attr.Qualt;
                nItem.Find("xxT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("StudyDesc")) + (int)nStuData.Attr.Study;
            }
            nIndex++;
        }

        //研究生
        nKey = 2;
        // Same row layout as the first tab, written into yjsParent; nIndex is reset so filling
        // starts again at child 0.
        var nGradeInfo2 = ConfManager.Instance.StudentGrades[nKey];

        nIndex = 0;
        foreach (var item in nGradeInfo2)
        {
            var nItem = yjsParent.GetChild(nIndex);
            nItem.Find("nameT").GetComponent<Text>().text = item.Value.name;
            nItem.Find("allT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) +  nMgr.GetCount(nKey, item.Value.grade);
            nItem.Find("sT").GetComponent<Text>().text = nLevels[6].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 6);
            nItem.Find("aT").GetComponent<Text>().text = nLevels[5].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 5);
            nItem.Find("bT").GetComponent<Text>().text = nLevels[4].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 4);
            nItem.Find("cT").GetComponent<Text>().text = nLevels[3].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 3);
            nItem.Find("dT").GetComponent<Text>().text = nLevels[2].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 2);
            nItem.Find("eT").GetComponent<Text>().text = nLevels[1].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 1);

            // Same null fallback as the first tab: no data shows 0 in every attribute line.
            var nStuData = nMgr.GetDataEx(nKey, item.Value.grade);
            if (nStuData == null)
            {
                nItem.Find("kfT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ViewDesc")) + 0;
                nItem.Find("ylT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PressureDesc")) + 0;
                nItem.Find("dlT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PowerDesc")) + 0;
                nItem.Find("szT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("QualityDesc")) + 0;
                nItem.Find("xxT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("StudyDesc")) + 0;
            }
            else
            {
                nItem.Find("kfT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ViewDesc")) + (int)nStuData.Attr.Feel;
                nItem.Find("ylT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PressureDesc")) + (int)nStuData.Attr.Press;
                nItem.Find("dlT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PowerDesc")) + (int)nStuData.Attr.Power;
                nItem.Find("szT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("QualityDesc")) + (int)nStuData.Attr.Qualt;
                nItem.Find("xxT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("StudyDesc")) + (int)nStuData.Attr.Study;
            }
            nIndex++;
        }

        //博士
        nKey = 3;
        // Third tab with key 3, filled into bsParent under the same child-count rule.
        var nGradeInfo3 = ConfManager.Instance.StudentGrades[nKey];

        nIndex = 0;
        foreach (var item in nGradeInfo3)
        {
            var nItem = bsParent.GetChild(nIndex);
            nItem.Find("nameT").GetComponent<Text>().text = item.Value.name;
            nItem.Find("allT").GetComponent<Text>().text =  LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) + nMgr.GetCount(nKey, item.Value.grade);
            nItem.Find("sT").GetComponent<Text>().text = nLevels[6].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 6);
            nItem.Find("aT").GetComponent<Text>().text = nLevels[5].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 5);
            nItem.Find("bT").GetComponent<Text>().text = nLevels[4].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 4);
            nItem.Find("cT").GetComponent<Text>().text = nLevels[3].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 3);
            nItem.Find("dT").GetComponent<Text>().text = nLevels[2].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 2);
            nItem.Find("eT").GetComponent<Text>().text = nLevels[1].name + ":" + nMgr.GetCount(nKey, item.Value.grade, 1);

            var nStuData = nMgr.GetDataEx(nKey, item.Value.grade);
            if (nStuData == null)
            {
                nItem.Find("kfT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ViewDesc")) + 0;
                nItem.Find("ylT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PressureDesc")) + 0;
                nItem.Find("dlT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PowerDesc")) + 0;
                nItem.Find("szT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("QualityDesc")) + 0;
                nItem.Find("xxT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("StudyDesc")) + 0;
            }
            else
            {
                nItem.Find("kfT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ViewDesc")) + (int)nStuData.Attr.Feel;
                nItem.Find("ylT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PressureDesc")) + (int)nStuData.Attr.Press;
                nItem.Find("dlT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PowerDesc")) + (int)nStuData.Attr.Power;
                nItem.Find("szT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("QualityDesc")) + (int)nStuData.Attr.Qualt;
                nItem.Find("xxT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("StudyDesc")) + (int)nStuData.Attr.Study;
            }
            // nIndex advances once per grade entry, tying config order to child order.
            nIndex++;
        }
    }

    /// <summary>
    /// Shows the first tab's scroll view, hides the other two, then rewrites allText with the count
    /// for key 1: CollegeMgr.GetStuCount(1) for the whole school when dicSchoolID is 0, else that
    /// college's StudentMgr.GetCount(1). Only the total is refreshed; the rows keep what InitUI
    /// last wrote.
    /// </summary>
    public void BKClick()
    {
        Scroll_bk.gameObject.SetActive(true);
        Scroll_yjs.gameObject.SetActive(false);
        Scroll_bs.gameObject.SetActive(false);
        if (dicSchoolID == 0)
        {
            transform.Find("allText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) +  StageManager.Instance.School.CollegeMgr.GetStuCount(1);
        }
        else
        {
            transform.Find("allText").GetComponent<Text>().text =  LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) + StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).StudentMgr.GetCount(1);
        }
        // The active tab's button is made non-interactable and the other two are re-enabled, so
        // only tabs not on screen can be clicked.
        transform.Find("bkBtn").GetComponent<Button>().interactable = false;
        transform.Find("yjsBtn").GetComponent<Button>().interactable = true;
        transform.Find("bsBtn").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Same steps as BKClick for key 2, with the second scroll view and yjsBtn as the active pair.
    /// </summary>
    public void YJSClick()
    {
        Scroll_bk.gameObject.SetActive(false);
        Scroll_yjs.gameObject.SetActive(true);
        Scroll_bs.gameObject.SetActive(false);
        if (dicSchoolID == 0)
        {
            transform.Find("allText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) + StageManager.Instance.School.CollegeMgr.GetStuCount(2);
        }
        else
        {
            transform.Find("allText").GetComponent<Text>().text =  LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) + StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).StudentMgr.GetCount(2);
        }
        transform.Find("bkBtn").GetComponent<Button>().interactable = true;
        transform.Find("yjsBtn").GetComponent<Button>().interactable = false;
        transform.Find("bsBtn").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Same steps for key 3 and the third scroll view; each handler sets all three scroll views and
    /// all three buttons, so the result does not depend on which tab was open before.
    /// </summary>
    public void BSClick()
    {
        Scroll_bk.gameObject.SetActive(false);
        Scroll_yjs.gameObject.SetActive(false);
        Scroll_bs.gameObject.SetActive(true);
        if (dicSchoolID == 0)
        {
            transform.Find("allText").GetComponent<Text>().text =  LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) + StageManager.Instance.School.CollegeMgr.GetStuCount(3);
        }
        else
        {
            transform.Find("allText").GetComponent<Text>().text =  LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) + StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).StudentMgr.GetCount(3);
        }
        transform.Find("bkBtn").GetComponent<Button>().interactable = true;
        transform.Find("yjsBtn").GetComponent<Button>().interactable = true;
        transform.Find("bsBtn").GetComponent<Button>().interactable = false;
    }
}
