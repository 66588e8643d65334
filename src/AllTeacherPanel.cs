/*
 * Shows the school's teacher headcount and total wages, first overall and then per teacher level
 * from the level config. InitUI writes the two totals, then reuses or clones one row under
 * itemParent for each level and fills in its name, count and wages.
 */
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Conf;


public class AllTeacherPanel : FormControl
{
    /// <summary>
    /// The first child is the template cloned when there are more levels than rows, so at least one
    /// child must exist.
    /// </summary>
    public Transform itemParent;
    
public void InitUI()
    {
        // Called without a level, these two methods give school-wide totals. The loop below passes
        // data.level to get per-level figures.
        var cnt = StageManager.Instance.School.CollegeMgr.GetTchCount();
        var allgs = StageManager.Instance.School.CollegeMgr.GetTchWage();
        transform.Find("allText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) + DescribeTool.ValueAddUnit(cnt);
        transform.Find("wagesText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalWageDesc")) + DescribeTool.ValueAddUnit(allgs);
        var datas = ConfManager.Instance.TeacherLevels;
        int count = 0;
        foreach (var item in datas)
        {
            var data = item.Value;
            Transform itemObj = null;
            // Existing rows are reused in order and missing ones are cloned. Children beyond the
            // number of levels are not hidden here.
            if (count < itemParent.childCount)
            {
                itemObj = itemParent.GetChild(count);
            }
            else
            {
                itemObj = GameObject.Instantiate(itemParent.GetChild(0).gameObject).transform;
                itemObj.SetParent(itemParent);
                itemObj.localScale = new Vector3(1, 1, 1);
            }
            itemObj.gameObject.SetActive(true);

            var tchCnt = StageManager.Instance.School.CollegeMgr.GetTchCount(data.level);
            var wage = StageManager.Instance.School.CollegeMgr.GetTchWage(data.level);
            itemObj.Find("nameT").GetComponent<Text>().text = data.name;
            itemObj.Find("numberT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PeopleDesc")) + DescribeTool.ValueAddUnit(tchCnt);
            // A ":" is appended to the wages label here, but not to the people label above.
            itemObj.Find("wagesT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("WagesDesc")) + ":"+ DescribeTool.ValueAddUnit(wage);
            count++;
        }
    }
    void Update()
    {
        
    }
}
