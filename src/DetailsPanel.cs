/*
 * Shows enrolment figures for one student type. InitUI sets the title, then lists each college
 * from EnrollList with its GetReal and GetSign counts and its min and max score. xqClick opens a
 * detail panel with that college's student count per configured level. InitUI keeps its type in
 * dicType, so xqClick reports on the type from the last InitUI call.
 */
using System.Collections.Generic;
using UnityEngine;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine.UI;

public class DetailsPanel : FormControl 
{
    public Transform itemParent;
    public GameObject xqPanel;
    public Transform xqParent;
    StudentType dicType;
    List<CollegeData> dicCollegeData;
    public void InitUI(StudentType studentType)
    {
        dicType = studentType;
        // Only these three types set a title; any other type leaves the previous title text in
        // place.
        if(dicType == StudentType.本科)
        {
            transform.Find("title").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("enrollDesc1"));
        }else if(dicType == StudentType.研究生)
        {
            transform.Find("title").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("enrollDesc2"));
        }else if(dicType == StudentType.博士)
        {
            transform.Find("title").GetComponent<Text>().text = LanguageTool.Get( ConfManager.Instance.GetShowDesc("enrollDesc3"));
        }
        dicCollegeData = StageManager.Instance.School.CollegeMgr.EnrollList((int)studentType);
        // Every row is hidden first, so rows left over from a longer earlier list stay hidden.
        for(int i=0;i<itemParent.childCount;i++)
        {
            itemParent.GetChild(i).gameObject.SetActive(false);
        }
        for(int i=0;i<dicCollegeData.Count;i++)
        {
            Transform trans = null;
            if(i<itemParent.childCount)
            {
                trans = itemParent.GetChild(i);
            }else
            {
                // Rows beyond the existing children are clones of child 0, which must exist.
                trans = Instantiate(itemParent.GetChild(0).gameObject).transform;
                trans.SetParent(itemParent);
                trans.localScale = new Vector3(1f,1f,1f);
            }
            trans.gameObject.SetActive(true);
            var collegeData = dicCollegeData[i];
            var collItem = ConfManager.Instance.CollegeItems[collegeData.Attr.Ident];
            trans.Find("nameT").GetComponent<Text>().text = collItem.name;
            trans.Find("needT").GetComponent<Text>().text =LanguageTool.Get( ConfManager.Instance.GetShowDesc("enrollDesc")) + collegeData.EnrollMgr.GetReal((int)studentType);
            trans.Find("signUpT").GetComponent<Text>().text =LanguageTool.Get( ConfManager.Instance.GetShowDesc("entriesDesc")) + collegeData.EnrollMgr.GetSign((int)studentType);
            trans.Find("minT").GetComponent<Text>().text =LanguageTool.Get( ConfManager.Instance.GetShowDesc("minFraction")) + collegeData.EnrollMgr.GetData((int)studentType).MinScore;
            trans.Find("maxT").GetComponent<Text>().text =LanguageTool.Get( ConfManager.Instance.GetShowDesc("maxFraction")) + collegeData.EnrollMgr.GetData((int)studentType).MaxScore;
            trans.Find("xqBtn").GetComponent<itemBtn>().InitBtn(xqClick,collegeData);
        }
    }
    
    public void xqClick(itemBtn btnData)
    {
        xqPanel.gameObject.SetActive(true);
        var data = (CollegeData)btnData.nData;
        Dictionary<int,int> dicData = data.EnrollMgr.GetData((int)dicType).Students;
        int j = 0;
        foreach(var kv in ConfManager.Instance.StudentLevels)
        {
            // The j-th child of xqParent shows the j-th level in the order StudentLevels
            // enumerates. xqParent therefore needs at least as many children as StudentLevels has
            // entries, or GetChild throws.
            var trans = xqParent.GetChild(j).Find("valueT");
            // Levels absent from Students show 0. For example, Students holding {1: 5} with levels
            // 1 and 2 configured shows name:5 and name:0.
            if(dicData.ContainsKey(kv.Value.level))
            {
                trans.GetComponent<Text>().text = kv.Value.name+":"+dicData[kv.Value.level];
            }else
            {
                trans.GetComponent<Text>().text = kv.Value.name+":"+0;
            }
            
            j++;
        }
    }
    public void CloseXQ()
    {
        xqPanel.gameObject.SetActive(false);
    }
}
