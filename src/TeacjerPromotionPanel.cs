/*
 * Shows, for each college in the given dictionary, how many teachers it has at teacher levels 1, 2
 * and 3. The outer key picks the college name from CollegeItems, and the inner dictionary maps a
 * teacher level to a count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using SchoolMaster.Base;

public class TeacjerPromotionPanel : FormControl
{
    public Transform itemParent;
    public void InitUI(Dictionary<int,Dictionary<int,int>> dict=null)
    {
        // All rows are hidden first and one row per college is reactivated; extra rows are cloned
        // from the first child.
        for(int f = 0; f < itemParent.childCount; f++)
        {
            itemParent.GetChild(f).gameObject.SetActive(false);
        }

        int i = 0;
        foreach (var item in dict)
        {
            Transform itmeTransform = null;
            if (i < itemParent.childCount)
            {
                itmeTransform = itemParent.GetChild(i);
            }
            else
            {
                itmeTransform = GameObject.Instantiate(itemParent.GetChild(0).gameObject).transform;
                itmeTransform.SetParent(itemParent);
                itmeTransform.localScale = new Vector3(1, 1, 1);
            }
            itmeTransform.gameObject.SetActive(true);
            itmeTransform.Find("nameT").GetComponent<Text>().text = ConfManager.Instance.CollegeItems[item.Key].name;
            // A missing level shows 0, so {1: 4, 3: 2} gives a row reading level 1 name:4, level 2
            // name:0, level 3 name:2. Keys 1 to 3 must exist in TeacherLevels for the names.
            if (item.Value.ContainsKey(1))
                itmeTransform.Find("bkT").GetComponent<Text>().text = ConfManager.Instance.TeacherLevels[1].name +":"+ item.Value[1];
            else
                itmeTransform.Find("bkT").GetComponent<Text>().text = ConfManager.Instance.TeacherLevels[1].name + ":" + 0;

            if (item.Value.ContainsKey(2))
                itmeTransform.Find("yjsT").GetComponent<Text>().text = ConfManager.Instance.TeacherLevels[2].name + ":" + item.Value[2];
            else
                itmeTransform.Find("yjsT").GetComponent<Text>().text = ConfManager.Instance.TeacherLevels[2].name + ":" + 0;

            if (item.Value.ContainsKey(3))
                itmeTransform.Find("bsT").GetComponent<Text>().text = ConfManager.Instance.TeacherLevels[3].name + ":" + item.Value[3];
            else
                itmeTransform.Find("bsT").GetComponent<Text>().text = ConfManager.Instance.TeacherLevels[3].name + ":" + 0;

            i++;
        }
    }
}
