/*
 * Shows one college's graduation figures year by year for a single student type, newest year
 * first, with the same further-study detail popup as the graduation list. InitData stores the
 * school id and opens the 本科 tab through bkBtn. Each tab method re-runs InitUI and disables the
 * button of the active tab. InitUI shows the TipsDesc6 tip and stops if the college has no data
 * for the type. Otherwise it steps back from School.Syear for at most HistoryWatchLimit years and
 * fills a reused row for each year whose data exists and has Depart above 0.
 */
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using UnityEngine.UI;

public class HistoryPanel : MonoBehaviour
{
    public Transform itemParent;
    public GameObject xqPanel;
    public Transform xqItemParent;

    /// <summary>
    /// Student type from the last InitUI call.
    /// </summary>
    StudentType dicType;
    /// <summary>
    /// School id kept so the tab methods can re-run InitUI for the same college.
    /// </summary>
    int dicSchoolID;
    public void InitUI(StudentType studentType,int nSchoolID)
    {
        dicType = studentType;
        dicSchoolID = nSchoolID;
        ConfManager confManager = SchoolMaster.Conf.ConfManager.Instance;
        CollegeData collegerData = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);
        // This return happens before the rows are hidden, so rows from the previous call stay as
        // they were.
        if (!collegerData.StudentMgr.Datas.ContainsKey((int)dicType))
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(confManager.GetShowDesc("TipsDesc6")));
            return;
        }
        int offect = 0;
        for (int i = 0; i < itemParent.childCount; i++)
        {
            itemParent.GetChild(i).gameObject.SetActive(false);
        }
        //最多显示的年数
        int incrr = confManager.GetConstInt("HistoryWatchLimit");
        for (int i = StageManager.Instance.School.Syear; i > 0 && incrr > 0; i--, incrr--)
        {
            StudentData studentData = collegerData.StudentMgr.GetData((int)dicType, i);
            // A year needs both a data entry and a Depart above 0 to get a row.
            if (studentData != null && studentData.Depart > 0)
            {
                Transform item1 = null;
                if (offect < itemParent.childCount)
                {
                    item1 = itemParent.GetChild(offect);
                }
                else
                {
                    item1 = Instantiate(itemParent.GetChild(0).gameObject).transform;
                    item1.SetParent(itemParent);
                    item1.localScale = new Vector3(1, 1, 1);
                }
                item1.gameObject.SetActive(true);
                //名称
                item1.Find("nameT").GetComponent<Text>().text = i+"";
                //总人数
                item1.Find("allNumberT").GetComponent<Text>().text = LanguageTool.Get(confManager.GetShowDesc("graduationDesc4")) + studentData.AllCount + "";
                //最低工资
                item1.Find("minT").GetComponent<Text>().text = LanguageTool.Get(confManager.GetShowDesc("MinWageDesc")) + studentData.MinWage;
                //最高工资
                item1.Find("maxT").GetComponent<Text>().text = LanguageTool.Get(confManager.GetShowDesc("MaxWageDesc")) + studentData.MaxWage+"";
                //就业率
                item1.Find("jyT").GetComponent<Text>().text = LanguageTool.Get(confManager.GetShowDesc("graduationDesc7")) + System.Convert.ToDouble(studentData.NfreeRate).ToString("0.00") + "%";
                //平均工资
                item1.Find("salaryT").GetComponent<Text>().text = LanguageTool.Get(confManager.GetShowDesc("graduationDesc8")) + studentData.AvgWage + "";
                //	sxBtn升学率详情
                item1.Find("xqBtn").gameObject.SetActive(true);
                if (studentType == StudentType.本科)
                {
                    this.transform.Find("title").GetComponent<Text>().text = LanguageTool.Get(confManager.GetShowDesc("graduationDesc1"));
                    //继续考研人数
                    item1.Find("yjsNumberT").GetComponent<Text>().text = LanguageTool.Get(confManager.GetShowDesc("graduationDesc5")) + studentData.UpCount;
                    //升学率
                    item1.Find("xqBtn").GetComponent<itemBtn>().InitBtn(XQBtn, studentData);
                    item1.Find("sxlT").GetComponent<Text>().text = LanguageTool.Get(confManager.GetShowDesc("EnrollmentRateDesc")) + System.Convert.ToDouble(studentData.UpRate).ToString("0.00") + "%";
                }
                else if (studentType == StudentType.研究生)
                {
                    this.transform.Find("title").GetComponent<Text>().text = LanguageTool.Get(confManager.GetShowDesc("graduationDesc2"));
                    //继续考研人数
                    item1.Find("yjsNumberT").GetComponent<Text>().text = LanguageTool.Get(confManager.GetShowDesc("graduationDesc6")) + studentData.UpCount;
                    //升学率
                    item1.Find("xqBtn").GetComponent<itemBtn>().InitBtn(XQBtn, studentData);
                    item1.Find("sxlT").GetComponent<Text>().text = LanguageTool.Get(confManager.GetShowDesc("EnrollmentRateDesc")) + System.Convert.ToDouble(studentData.UpRate).ToString("0.00") + "%";
                }
                else if (studentType == StudentType.博士)
                {
                    this.transform.Find("title").GetComponent<Text>().text = LanguageTool.Get(confManager.GetShowDesc("graduationDesc3"));
                    //继续考研人数
                    item1.Find("yjsNumberT").GetComponent<Text>().text = "";
                    //升学率
                    item1.Find("xqBtn").gameObject.SetActive(false);
                    item1.Find("sxlT").GetComponent<Text>().text = "";
                }
                offect++;
            }
        }
        // Every checked year was skipped, so the same tip as for missing data is shown.
        if (offect < 1)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(confManager.GetShowDesc("TipsDesc6")));
        }
        
    }
    public void XQBtn(itemBtn btn)
    {
        // StudentData bound to the button in InitUI for 本科 and 研究生 rows.
        StudentData studentData = (StudentData)btn.nData;
        xqPanel.SetActive(true);
        for (int j = 0; j < xqItemParent.childCount; j++)
        {
            xqItemParent.GetChild(j).gameObject.SetActive(false);
        }
        var offects = studentData.UpInfos;
        int offect = 0;
        // Walks SchoolLevels in config order and lists only levels present in UpInfos, each with
        // its stored value.
        foreach (var item in SchoolMaster.Conf.ConfManager.Instance.SchoolLevels.Values)
        {

            if (offects.ContainsKey(item.level))
            {
                Transform item1 = null;
                if (offect < xqItemParent.childCount)
                {
                    item1 = xqItemParent.GetChild(offect);
                }
                else
                {
                    item1 = Instantiate(xqItemParent.GetChild(0).gameObject).transform;
                    item1.SetParent(xqItemParent);
                    item1.localScale = new Vector3(1, 1, 1);
                }
                item1.gameObject.SetActive(true);
                item1.Find("nameT").GetComponent<Text>().text = SchoolMaster.Conf.ConfManager.Instance.SchoolLevels[item.level].name;
                item1.Find("coinT").GetComponent<Text>().text = offects[item.level] + "";

                offect++;
            }
        }
    }
    public void CloseXQPanel()
    {
        xqPanel.SetActive(false);
    }

    public void CloseSelf()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tab handler: it reloads the 本科 rows, then disables this tab's button and enables the other
    /// two, all found by child name.
    /// </summary>
    public void bkBtn()
    {
        InitUI(StudentType.本科,dicSchoolID);
        this.transform.Find("bkBtn").GetComponent<Button>().interactable = false;
        this.transform.Find("yjsBtn").GetComponent<Button>().interactable = true;
        this.transform.Find("bsBtn").GetComponent<Button>().interactable = true;
    }
    public void yjsBtn()
    {
        InitUI(StudentType.研究生, dicSchoolID);
        this.transform.Find("bkBtn").GetComponent<Button>().interactable = true;
        this.transform.Find("yjsBtn").GetComponent<Button>().interactable = false;
        this.transform.Find("bsBtn").GetComponent<Button>().interactable = true;
    }
    public void bsBtn()
    {
        InitUI(StudentType.博士,dicSchoolID);
        this.transform.Find("bkBtn").GetComponent<Button>().interactable = true;
        this.transform.Find("yjsBtn").GetComponent<Button>().interactable = true;
        this.transform.Find("bsBtn").GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Entry point: set the school first, because bkBtn passes dicSchoolID to InitUI.
    /// </summary>
    public void InitData(int nSchoolID)
    {
        dicSchoolID = nSchoolID;
        bkBtn();
    }


   
}
