/*
 * Lists the current graduation figures for one student type across all colleges, one reused row
 * per college that has data for that type, plus a popup with further-study details. InitUI walks
 * CollegeMgr.Datas and asks each college's StudentMgr for that type. Colleges that return null are
 * skipped. For 本科 and 研究生, rows show the further-study count and rate and bind the detail button
 * to the row's StudentData. For 博士, those fields are blanked and the button is hidden. XQBtn reads
 * that StudentData back and lists its UpInfos values by school level.
 */
using System.Collections.Generic;
using UnityEngine;
using SchoolMaster.Data;
using UnityEngine.UI;
using SchoolMaster.Conf;

public class GraduationPanel : FormControl
{
    public Transform itemParent;
    public GameObject xqPanel;
    public Transform xqItemParent;

    /// <summary>
    /// Student type from the last InitUI call.
    /// </summary>
    StudentType dicType ;

    List<CollegeData> dicCollegeData;
    public void InitUI(StudentType studentType)
    {
        dicType = studentType;

        var collegeDatests = StageManager.Instance.School.CollegeMgr.Datas;
        int offect = 0;
        for (int i = 0; i < itemParent.childCount; i++)
        {
            itemParent.GetChild(i).gameObject.SetActive(false);
        }
        foreach (var item in collegeDatests)
        {
            CollegeData collegeData = item.Value;
            // The enum is passed as an int; null means this college has no data for the type, and
            // no row is used for it.
            StudentData studentData = collegeData.StudentMgr.GetDepart((int)studentType);
            if(studentData != null)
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
                //学校
                CollegeItem collegeItem = ConfManager.Instance.CollegeItems[collegeData.Attr.Ident];
                //名称
                item1.Find("nameT").GetComponent<Text>().text = collegeItem.name;
                //总人数
                item1.Find("allNumberT").GetComponent<Text>().text =LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc4"))+ studentData.AllCount+"";
                //最低工资
                item1.Find("minT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MinWageDesc")) + studentData.MinWage;
                //最高工资
                item1.Find("maxT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MaxWageDesc")) + studentData.MaxWage;
                //就业率
                item1.Find("jyT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc7")) + System.Convert.ToDouble(studentData.NfreeRate).ToString("0.00") + "%";
                //平均工资
                item1.Find("salaryT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc8")) + studentData.AvgWage;
                //	sxBtn升学率详情
                item1.Find("xqBtn").gameObject.SetActive(true);
                if (studentType== StudentType.本科)
                {
                    // The panel title is set inside the loop, once per matching college, always
                    // with the same text for a given type.
                    this.transform.Find("title").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc1"));
                    //继续考研人数
                    item1.Find("yjsNumberT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc5")) + studentData.UpCount;
                    //升学率
                    item1.Find("xqBtn").GetComponent<itemBtn>().InitBtn(XQBtn, studentData);
                    item1.Find("sxlT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("EnrollmentRateDesc"))+System.Convert.ToDouble(studentData.UpRate).ToString("0.00")+"%";
                }
                else if (studentType == StudentType.研究生)
                {
                    this.transform.Find("title").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc2"));
                    //继续考研人数
                    item1.Find("yjsNumberT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc6")) + studentData.UpCount;
                    //升学率
                    item1.Find("xqBtn").GetComponent<itemBtn>().InitBtn(XQBtn, studentData);
                    item1.Find("sxlT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("EnrollmentRateDesc")) + System.Convert.ToDouble(studentData.UpRate).ToString("0.00") + "%";
                }
                else if (studentType == StudentType.博士)
                {
                    this.transform.Find("title").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc3"));
                    //继续考研人数
                    item1.Find("yjsNumberT").GetComponent<Text>().text = "";
                    //升学率
                    item1.Find("xqBtn").gameObject.SetActive(false);
                    item1.Find("sxlT").GetComponent<Text>().text = "";
                }

                offect++;
            }
          
        }

    }
    public void XQBtn(itemBtn btn)
    {
        // Payload bound in InitUI; only 本科 and 研究生 rows bind this handler.
        StudentData studentData = (StudentData)btn.nData;
        xqPanel.SetActive(true);
        for (int j = 0; j < xqItemParent.childCount; j++)
        {
            xqItemParent.GetChild(j).gameObject.SetActive(false);
        }
        var offects = studentData.UpInfos;
        int offect = 0;
        // Walks SchoolLevels in config order and makes a row only for levels present in UpInfos,
        // showing that level's name and its UpInfos value.
        foreach (var item in SchoolMaster.Conf.ConfManager.Instance.SchoolLevels.Values) {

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

}
