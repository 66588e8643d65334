/*
 * Builds the college list. For each configured college that the school has data for, it fills one
 * row with the name, student and teacher counts and a status line, and binds the row's detail
 * button. It then writes the summed upkeep of every listed college to UpkeepText. Rows are reused
 * by position and cloned from the first child when the list outgrows them.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine.UI;
public class CollegeXQPanel : FormControl
{
    public Transform itemParent;
    public void InitUI()
    {
        var colleDict = ConfManager.Instance.CollegeItems;
        int i = 0;
        int allCost = 0;
        foreach(var kv in colleDict)
        {
            var item = kv.Value;
            var colleData = StageManager.Instance.School.CollegeMgr.GetData(item.id);
            // Configured colleges with no school data get no row and do not advance i, so the rows
            // that are shown stay contiguous.
            if(colleData == null)
                continue;
            Transform trans = null;
            if(i<itemParent.childCount)
            {
                trans = itemParent.GetChild(i);
            }else
            {
                // Extra rows are copies of child 0, so itemParent must hold at least one template
                // row or GetChild(0) throws. The copy is reparented and its local scale reset to
                // 1.
                trans = Instantiate(itemParent.GetChild(0).gameObject).transform;
                trans.SetParent(itemParent);
                trans.localScale = new Vector3(1f,1f,1f);
            } 
            trans.gameObject.SetActive(true);
            trans.Find("nameT").GetComponent<Text>().text = item.name;
            allCost += colleData.KeepCost();
            trans.Find("xsT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("StudentDesc")) +":"+ DescribeTool.ValueAddUnit(colleData.StudentMgr.GetCount());
            trans.Find("lsT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TeacherDesc"))+":" + colleData.TeacherMgr.GetCount();
            // A college still in Build state shows the arrange text instead of a date. Otherwise
            // IntToTime splits Attr.Birth into year, month and day, which are formatted through
            // TimeDesc.
            if(colleData.Build.State == BuildState.Build)
            {
                trans.Find("typeT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("arrangeDesc"));
            }else
            {
                int year=0,month=0,day=0;
                CommonTool.IntToTime(colleData.Attr.Birth,out year,out month,out day);
                trans.Find("typeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc")),year,month,day)+" "+ LanguageTool.Get(ConfManager.Instance.GetShowDesc("establishDesc"));
            }
            trans.Find("XQBtn").GetComponent<itemBtn>().InitBtn(XQClick,item.id);
            i++;
        }
        transform.Find("UpkeepText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("mMaintainDesc")) + DescribeTool.ValueAddUnit(allCost);
    }
    public void XQClick(itemBtn nBtn)
    {
        int id = (int)nBtn.nData;
        // Passes the clicked button on to ShowCollegeXQ; its nData carries the college id that
        // InitUI bound.
        CollegeBtns.nInstace.ShowCollegeXQ(nBtn);
    }
}
