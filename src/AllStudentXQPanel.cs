/*
 * Shows student counts for three student types, split by grade and by level, with each type in its
 * own scroll view. InitUI fills the grade rows of types 1, 2 and 3 from the grade config, reading
 * counts from the college manager. Each click handler shows one scroll view and hides the other
 * two. It also writes that type's overall total and disables only its own tab button, so the
 * active tab cannot be pressed again. Awake selects type 1, so the panel opens on that tab.
 */
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Conf;
public class AllStudentXQPanel : FormControl
{

    /// <summary>
    /// Scroll view for type 1, toggled by the click handlers.
    /// </summary>
    public Transform Scroll_bk;
    /// <summary>
    /// Holds one existing row per grade of type 1. The rows are filled in place and never created.
    /// </summary>
    public Transform bkParent;
    public Transform Scroll_yjs;
    public Transform yjsParent;
    public Transform Scroll_bs;
    public Transform bsParent;

    /// <summary>
    /// BKClick reads the student count through StageManager, so the school must already exist when
    /// this panel awakes.
    /// </summary>
    void Awake()
    {
        BKClick();
    }

    public void InitUI()
    {
        var cm = StageManager.Instance.School.CollegeMgr;
        transform.Find("title").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("schoolDesc1"));
        //本科
        var levels = ConfManager.Instance.StudentLevels;
        // The type keys 1, 2 and 3 index StudentGrades and are passed as the first argument of
        // GetStuCount. The click handlers use the same keys.
        int _type = 1;
        _type = 1;//本科
        var grades_bk = ConfManager.Instance.StudentGrades[_type];
        int bkCount = 0;
        foreach (var item in grades_bk)
        {
            // GetChild needs bkParent to already hold at least as many children as this type has
            // grades, or it throws. Children beyond that count are left as they are. Rows follow
            // the dictionary's enumeration order.
            Transform itemObj = bkParent.GetChild(bkCount);
            itemObj.Find("nameT").GetComponent<Text>().text = item.Value.name;
            // With two arguments GetStuCount counts the whole grade. The third argument used below
            // narrows it to one level.
            itemObj.Find("allT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) + cm.GetStuCount(_type, item.Value.grade);
            // Level keys 6 down to 1 go to sT, aT, bT, cT, dT and eT, so the highest key lands on
            // the first label. The levels table must contain all six keys.
            itemObj.Find("sT").GetComponent<Text>().text = levels[6].name + ":" + cm.GetStuCount(_type, item.Value.grade,6);
            itemObj.Find("aT").GetComponent<Text>().text = levels[5].name + ":" + cm.GetStuCount(_type, item.Value.grade, 5);
            itemObj.Find("bT").GetComponent<Text>().text = levels[4].name + ":" + cm.GetStuCount(_type, item.Value.grade, 4);
            itemObj.Find("cT").GetComponent<Text>().text = levels[3].name + ":" + cm.GetStuCount(_type, item.Value.grade, 3);
            itemObj.Find("dT").GetComponent<Text>().text = levels[2].name + ":" + cm.GetStuCount(_type, item.Value.grade, 2);
            itemObj.Find("eT").GetComponent<Text>().text = levels[1].name + ":" + cm.GetStuCount(_type, item.Value.grade, 1);
            bkCount++;
        }

        //研究生
        _type = 2;
        // Same filling for type 2, with the same requirement that yjsParent already holds a row
        // for each grade.
        var grades_yjs = ConfManager.Instance.StudentGrades[_type];
        int yjsCount = 0;
        foreach (var item in grades_yjs)
        {
            Transform itemObj = yjsParent.GetChild(yjsCount);
            itemObj.Find("nameT").GetComponent<Text>().text = item.Value.name;
            itemObj.Find("allT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc"))+  cm.GetStuCount(_type, item.Value.grade);
            itemObj.Find("sT").GetComponent<Text>().text = levels[6].name + ":" + cm.GetStuCount(_type, item.Value.grade, 6);
            itemObj.Find("aT").GetComponent<Text>().text = levels[5].name + ":" + cm.GetStuCount(_type, item.Value.grade, 5);
            itemObj.Find("bT").GetComponent<Text>().text = levels[4].name + ":" + cm.GetStuCount(_type, item.Value.grade, 4);
            itemObj.Find("cT").GetComponent<Text>().text = levels[3].name + ":" + cm.GetStuCount(_type, item.Value.grade, 3);
            itemObj.Find("dT").GetComponent<Text>().text = levels[2].name + ":" + cm.GetStuCount(_type, item.Value.grade, 2);
            itemObj.Find("eT").GetComponent<Text>().text = levels[1].name + ":" + cm.GetStuCount(_type, item.Value.grade, 1);
            yjsCount++;
        }

        //博士
        _type = 3;
        // Same filling for type 3 into bsParent.
        var grades_bs = ConfManager.Instance.StudentGrades[_type];
        int bsCount = 0;
        foreach (var item in grades_bs)
        {
            Transform itemObj = bsParent.GetChild(bsCount);
            itemObj.Find("nameT").GetComponent<Text>().text = item.Value.name;
            itemObj.Find("allT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) + cm.GetStuCount(_type, item.Value.grade);
            itemObj.Find("sT").GetComponent<Text>().text = levels[6].name + ":" + cm.GetStuCount(_type, item.Value.grade, 6);
            itemObj.Find("aT").GetComponent<Text>().text = levels[5].name + ":" + cm.GetStuCount(_type, item.Value.grade, 5);
            itemObj.Find("bT").GetComponent<Text>().text = levels[4].name + ":" + cm.GetStuCount(_type, item.Value.grade, 4);
            itemObj.Find("cT").GetComponent<Text>().text = levels[3].name + ":" + cm.GetStuCount(_type, item.Value.grade, 3);
            itemObj.Find("dT").GetComponent<Text>().text = levels[2].name + ":" + cm.GetStuCount(_type, item.Value.grade, 2);
            itemObj.Find("eT").GetComponent<Text>().text = levels[1].name + ":" + cm.GetStuCount(_type, item.Value.grade, 1);
            bsCount++;
        }
    }
    /// <summary>
    /// Tab for type 1. The three handlers differ only in the type key, which scroll view is visible
    /// and which button is disabled.
    /// </summary>
    public void BKClick()
    {
        Scroll_bk.gameObject.SetActive(true);
        Scroll_yjs.gameObject.SetActive(false);
        Scroll_bs.gameObject.SetActive(false);
        // The overall total goes through ValueAddUnit, whereas the per-grade totals in InitUI are
        // printed as raw numbers.
        transform.Find("allText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) + DescribeTool.ValueAddUnit(StageManager.Instance.School.CollegeMgr.GetStuCount(1));
        transform.Find("bkBtn").GetComponent<Button>().interactable = false;
        transform.Find("yjsBtn").GetComponent<Button>().interactable = true;
        transform.Find("bsBtn").GetComponent<Button>().interactable = true;
    }

    public void YJSClick()
    {
        Scroll_bk.gameObject.SetActive(false);
        Scroll_yjs.gameObject.SetActive(true);
        Scroll_bs.gameObject.SetActive(false);
        // Same as BKClick, but for type 2.
        transform.Find("allText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) + DescribeTool.ValueAddUnit(StageManager.Instance.School.CollegeMgr.GetStuCount(2));
        transform.Find("bkBtn").GetComponent<Button>().interactable = true;
        transform.Find("yjsBtn").GetComponent<Button>().interactable = false;
        transform.Find("bsBtn").GetComponent<Button>().interactable = true;
    }
    public void BSClick()
    {
        Scroll_bk.gameObject.SetActive(false);
        Scroll_yjs.gameObject.SetActive(false);
        Scroll_bs.gameObject.SetActive(true);
        // Same as BKClick, but for type 3.
        transform.Find("allText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) + DescribeTool.ValueAddUnit(StageManager.Instance.School.CollegeMgr.GetStuCount(3));
        transform.Find("bkBtn").GetComponent<Button>().interactable = true;
        transform.Find("yjsBtn").GetComponent<Button>().interactable = true;
        transform.Find("bsBtn").GetComponent<Button>().interactable = false;
    }
}
