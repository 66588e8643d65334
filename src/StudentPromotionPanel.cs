/*
 * Lists per-college counts from a dictionary keyed by college id, whose inner dictionary maps keys
 * 1, 2 and 3 to the numbers in one row's bkT, yjsT and bsT texts. The title switches on ShowType.
 * Rows are children of itemParent that are first all hidden and then reused in order, with extra
 * rows cloned from the first child.
 */
using SchoolMaster.Conf;
using SchoolMaster.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StudentPromotionPanel : FormControl
{
    public Transform itemParent;
    public enum ShowType
    {
        学生晋级=1,
        学生降级=2
    }

    /// <param name="dict">key专业kgrade值</param>
    public void InitUI(Dictionary<int, Dictionary<int, int>> dict = null,ShowType nType = ShowType.学生晋级)
    {
        if (nType == ShowType.学生晋级)
        {
            transform.Find("title").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PromotionDesc1"));
        }
        else
        {
            transform.Find("title").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PromotionDesc2"));
        }
        int nIndex = 0;
        for (int i = 0; i < itemParent.childCount; i++)
        {
            itemParent.GetChild(i).gameObject.SetActive(false);
        }
        // A null dict iterates an empty dictionary, so every row stays hidden and only the title
        // changes. Rows follow the dictionary's enumeration order.
        foreach (var item in dict ?? new Dictionary<int, Dictionary<int, int>>())
        {
            Transform nItem = null;
            if (nIndex < itemParent.childCount)
            {
                nItem = itemParent.GetChild(nIndex);
            }
            else
            {
                // When entries outnumber children the first child is the template, so itemParent
                // needs at least one child; the clone is appended last, which keeps child index
                // equal to nIndex.
                nItem = Instantiate(itemParent.GetChild(0).gameObject).transform;
                nItem.SetParent(itemParent);
                // SetParent keeps the world transform by default, which can change the clone's
                // local scale; resetting it to 1 matches the other rows.
                nItem.localScale = new Vector3(1, 1, 1);
            }

            nItem.gameObject.SetActive(true);

            nItem.Find("nameT").GetComponent<Text>().text = ConfManager.Instance.CollegeItems[item.Key].name;
            // A missing inner key shows 0: for an inner dictionary {1: 12, 3: 2} the row reads 12,
            // 0 and 2.
            if (item.Value.ContainsKey(1))
            {
                nItem.Find("bkT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc10")) + item.Value[1];
            }
            else
            {
                nItem.Find("bkT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc10")) + 0;
            }
            if (item.Value.ContainsKey(2))
            {
                nItem.Find("yjsT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc11")) + item.Value[2];
            }
            else
            {
                nItem.Find("yjsT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc11")) +0;
            }
            if (item.Value.ContainsKey(3))
            {
                nItem.Find("bsT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc12")) + item.Value[3];
            }
            else
            {
                nItem.Find("bsT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc12")) + 0;
            }
            nIndex++;
        }
    }
}
