/*
 * Lists the electives of each college the school owns, with the college name, the elective name
 * and a date, and shows how many rows there are.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选修课界面；
/// </summary>
public class ElectivePanel : MonoBehaviour
{
    public Transform itemParent;
    /// <summary>
    /// Lists every elective of every college the school owns, in config order. Rows are reused by
    /// index and cloned from the first child, and extra rows from a previous, longer list are
    /// hidden.
    /// </summary>
    public void InitUI()
    {
        // Config buildings in group 1; only those whose key is also in the college manager's data
        // produce rows.
        Dictionary<int, BuildItem> dic1 = ConfManager.Instance.BuildItem2s[1];

        int index = 0;
        foreach (KeyValuePair<int,BuildItem> col in dic1)
        {
            if (StageManager.Instance.School.CollegeMgr.Datas.ContainsKey(col.Key))
            {
                BuildItem nBuildItem = col.Value;
                // Each entry maps an elective config id to a packed int that IntToTime splits into
                // day, month and year for the row.
                foreach (KeyValuePair<int, int> ele in StageManager.Instance.School.CollegeMgr.GetData(nBuildItem.id).ElectivMgr.Info.Datas)
                {
                    Transform tfItem = null;
                    if (index < itemParent.childCount)
                    {
                        tfItem = itemParent.GetChild(index);
                    }
                    else
                    {
                        tfItem = Instantiate(itemParent.GetChild(0).gameObject).transform;
                        tfItem.SetParent(itemParent);
                        tfItem.localScale = new Vector3(1, 1, 1);
                    }
                    tfItem.gameObject.SetActive(true);
                    ElectivItem nItem = ConfManager.Instance.ElectivItem1s[ele.Key];
                    tfItem.Find("collegeNameT").GetComponent<Text>().text = nBuildItem.name;
                    tfItem.Find("nameT").GetComponent<Text>().text = nItem.name;
                    int day = 0;
                    int monty = 0;
                    int year = 0;
                    CommonTool.IntToTime(ele.Value, out day,out monty,out year);
                    tfItem.Find("timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc4")), day, monty, year);
                    index++;
                }
            }
        }
        for (int i = index; i < itemParent.childCount; i++)
        {
            itemParent.GetChild(i).gameObject.SetActive(false);
        }
        // index has counted every shown row, so it is the total number of electives.
        transform.Find("allText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("NumberDesc")) + index;
    }
}
