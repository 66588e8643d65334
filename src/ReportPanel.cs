/*
 * Lists each of the school's colleges whose building is in the Normal state, one row per college
 * under itemParent. Each row shows the college's config name and the counts for student kinds 1, 2
 * and 3 from the college's StudentMgr. Rows are reused by position, and extra rows are cloned from
 * the first child.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Conf;
using SchoolMaster.Data;

/// <summary>
/// 报告面板
/// </summary>
public class ReportPanel : FormControl
{
    /// <summary>
    /// Must hold at least one child, which serves as the template cloned when there are more
    /// qualifying colleges than rows.
    /// </summary>
    public Transform itemParent;  //子项对象父级

    public void InitUI()
    {
        Dictionary<int, CollegeData> collegeDics = StageManager.Instance.School.CollegeMgr.Datas;
        int nIndex = 0;
        foreach (KeyValuePair<int, CollegeData> kv in collegeDics)
        {
            CollegeData collegeData = kv.Value;

            // Colleges in any other build state are skipped without taking a row, so nIndex counts
            // only the colleges that are listed.
            if (collegeData.Build.State == BuildState.Normal)
            {
                Transform itemObj = null;

                if (nIndex < itemParent.childCount)
                {
                    itemObj = itemParent.GetChild(nIndex);
                }
                else
                {
                    itemObj = UnityEngine.GameObject.Instantiate(itemParent.GetChild(0).gameObject).transform;
                    itemObj.SetParent(itemParent);

                    itemObj.localScale = new Vector3(1, 1, 1);
                }

                itemObj.gameObject.SetActive(true);


                CollegeItem college = ConfManager.Instance.CollegeItems[collegeData.Attr.Ident];

                itemObj.Find("nameT").GetComponent<Text>().text = college.name;
                // Each label is the student kind's config name, a colon, then GetCount(kind, 1).
                // For example, a count of 120 reads "name:120".
                itemObj.Find("bkT").GetComponent<Text>().text = ConfManager.Instance.StudentKinds[1].name+":"+ collegeData.StudentMgr.GetCount(1,1);
                itemObj.Find("yjsT").GetComponent<Text>().text = ConfManager.Instance.StudentKinds[2].name + ":" + collegeData.StudentMgr.GetCount(2,1);
                itemObj.Find("bsT").GetComponent<Text>().text = ConfManager.Instance.StudentKinds[3].name + ":" + collegeData.StudentMgr.GetCount(3,1);

                nIndex++;
            }

            
        }
    }
}
