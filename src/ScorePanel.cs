/*
 * Fills a list of name and value rows under zpParent with scores. With schoolID 0 it lists the
 * school-wide scores configured in conf.ScoreItem1s, reading each value from the school's own
 * fields or managers. Any other ID selects that college from CollegeMgr and lists its scores from
 * conf.ScoreItem2s. Rows are written in the order the configured items enumerate. GetParentObj
 * supplies row number nIndex, reusing an existing child or cloning the first one when the list is
 * too short. Each row needs child Text objects named nameT and coinT.
 */
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using UnityEngine.UI;

public class ScorePanel : FormControl
{
    /// <summary>
    /// Container of row objects. Its first child serves as the template for extra rows, so it must
    /// have at least one child.
    /// </summary>
    public Transform zpParent;

    /// <summary>
    /// schoolID 0 is reserved for the whole school; any other value is looked up as a college ID.
    /// </summary>
    public void InitUI(int schoolID)
    {
        if (schoolID == 0)
        {
            ConfManager conf = ConfManager.Instance;
            SchoolData school = StageManager.Instance.School;
            // nIndex is the next row to fill. It advances only when a row is written, so
            // configured items whose id matches no case leave no gap.
            int nIndex = 0;
            foreach (ScoreItem1 item in conf.ScoreItem1s.Values)
            {
                string strName = item.name;
                switch (item.id)
                {
                    case (int)Define.SCORE.Influence:
                        // Each single-score case writes one row labelled with the item's name and
                        // then advances nIndex. The cases differ only in which score feeds coinT.
                        Transform tf = GetParentObj(nIndex);
                        tf.Find("nameT").GetComponent<Text>().text = strName;
                        tf.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.ImpactScore);
                        nIndex++;
                        break;
                    case (int)Define.SCORE.Reputation:
                        Transform tf1 = GetParentObj(nIndex);
                        tf1.Find("nameT").GetComponent<Text>().text = strName;
                        tf1.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.ReputeScore);
                        nIndex++;
                        break;
                    case (int)Define.SCORE.ServeCanteen:
                        Transform tf2 = GetParentObj(nIndex);
                        tf2.Find("nameT").GetComponent<Text>().text = strName;
                        tf2.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.CanteenMgr.Score);
                        nIndex++;
                        break;
                    case (int)Define.SCORE.ServeDormitory:
                        Transform tf3 = GetParentObj(nIndex);
                        tf3.Find("nameT").GetComponent<Text>().text = strName;
                        tf3.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.DormtryMgr.Score);
                        nIndex++;
                        break;
                    case (int)Define.SCORE.ServeLogistc:
                        Transform tf4 = GetParentObj(nIndex);
                        tf4.Find("nameT").GetComponent<Text>().text = strName;
                        tf4.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.LogistcMgr.Score);
                        nIndex++;
                        break;
                    case (int)Define.SCORE.ServeLibrary:
                        Transform tf5 = GetParentObj(nIndex);
                        tf5.Find("nameT").GetComponent<Text>().text = strName;
                        tf5.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.LibraryMgr.Score);
                        nIndex++;
                        break;
                    case (int)Define.SCORE.ServeStadium:
                        Transform tf6 = GetParentObj(nIndex);
                        tf6.Find("nameT").GetComponent<Text>().text = strName;
                        tf6.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.StadiumMgr.Score);
                        nIndex++;
                        break;
                    case (int)Define.SCORE.ServeSanatary:
                        Transform tf7 = GetParentObj(nIndex);
                        tf7.Find("nameT").GetComponent<Text>().text = strName;
                        tf7.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.ServiceMgr.Score);
                        nIndex++;
                        break;
                    case (int)Define.SCORE.Association:
                        Transform tf8 = GetParentObj(nIndex);
                        tf8.Find("nameT").GetComponent<Text>().text = strName;
                        tf8.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.AssociaMgr.Score);
                        nIndex++;
                        break;
                    // OtherUnit does not produce a row of its own. Instead it adds one row per
                    // cooperation entry, labelled with the name from conf.CooperaKinds for that
                    // entry's Kind. With three entries, rows nIndex to nIndex+2 are filled and
                    // nIndex grows by three; with none, nothing is written.
                    case (int)Define.SCORE.OtherUnit:
                        foreach (CooperaData data in school.CooperaMgr.Datas.Values)
                        {
                            Transform tfq = GetParentObj(nIndex);
                            tfq.Find("nameT").GetComponent<Text>().text = conf.CooperaKinds[data.Kind].name;
                            tfq.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(data.Score);
                            nIndex++;
                        }
                        break;
                    // Cities likewise expands to one row per college in CollegeMgr, labelled from
                    // conf.CollegeItems by the college's Attr.Ident and showing that college's
                    // Score.
                    case (int)Define.SCORE.Cities:
                        foreach (CollegeData data in school.CollegeMgr.Datas.Values)
                        {
                            Transform tfw = GetParentObj(nIndex);
                            tfw.Find("nameT").GetComponent<Text>().text = conf.CollegeItems[data.Attr.Ident].name;
                            tfw.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(data.Score);
                            nIndex++;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            ConfManager conf = ConfManager.Instance;
            // data comes from CollegeMgr.GetData with the given ID and is read by every case
            // below.
            CollegeData data = StageManager.Instance.School.CollegeMgr.GetData(schoolID);
            int nIndex = 0;
            // College scores come from the second config table, with each case mapping a
            // COLLEGESCORE id to one of the college's managers or score fields.
            foreach (ScoreItem2 item in conf.ScoreItem2s.Values)
            {
                string strName = item.name;
                switch (item.id)
                {
                    case (int)Define.COLLEGESCORE.Construct:
                        Transform tf = GetParentObj(nIndex);
                        tf.Find("nameT").GetComponent<Text>().text = strName;
                        tf.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(data.CbuildMgr.Score);
                        nIndex++;
                        break;
                    case (int)Define.COLLEGESCORE.Article:
                        Transform tf1 = GetParentObj(nIndex);
                        tf1.Find("nameT").GetComponent<Text>().text = strName;
                        // Article and Award read score fields directly on the college, while the
                        // other cases read a Score from a manager.
                        tf1.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(data.ArticleScore);
                        nIndex++;
                        break;
                    case (int)Define.COLLEGESCORE.Patent:
                        Transform tf2 = GetParentObj(nIndex);
                        tf2.Find("nameT").GetComponent<Text>().text = strName;
                        tf2.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(data.PatentMgr.Score);
                        nIndex++;
                        break;
                    case (int)Define.COLLEGESCORE.Award:
                        Transform tf3 = GetParentObj(nIndex);
                        tf3.Find("nameT").GetComponent<Text>().text = strName;
                        tf3.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(data.AwardsScore);
                        nIndex++;
                        break;
                    case (int)Define.COLLEGESCORE.Project:
                        Transform tf4 = GetParentObj(nIndex);
                        tf4.Find("nameT").GetComponent<Text>().text = strName;
                        tf4.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(data.ProjectMgr.Score);
                        nIndex++;
                        break;
                    case (int)Define.COLLEGESCORE.Teacher:
                        Transform tf5 = GetParentObj(nIndex);
                        tf5.Find("nameT").GetComponent<Text>().text = strName;
                        tf5.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(data.TeacherMgr.Score);
                        nIndex++;
                        break;
                    case (int)Define.COLLEGESCORE.Elective:
                        Transform tf6 = GetParentObj(nIndex);
                        tf6.Find("nameT").GetComponent<Text>().text = strName;
                        tf6.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(data.ElectivMgr.Score);
                        nIndex++;
                        break;
                    case (int)Define.COLLEGESCORE.Special:
                        Transform tf7 = GetParentObj(nIndex);
                        tf7.Find("nameT").GetComponent<Text>().text = strName;
                        tf7.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(data.SubjectMgr.Score);
                        nIndex++;
                        break;

                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the row at position nIndex, creating it when zpParent has too few children. Example:
    /// with three children and five rows needed, indices 0 to 2 reuse existing children. Index 3
    /// clones child 0 and appends it, so childCount becomes 4, and index 4 then clones again.
    /// </summary>
    public Transform GetParentObj(int nIndex)
    {
        Transform tfrom = null;
        if (nIndex < zpParent.childCount)
        {
            tfrom = zpParent.GetChild(nIndex);
        }
        else
        {
            // The clone copies child 0 as it currently is, including any text already written to
            // it; the caller overwrites nameT and coinT afterwards.
            tfrom = GameObject.Instantiate(zpParent.GetChild(0).gameObject).transform;
            // SetParent keeps the world position and scale by default, so localScale is reset to
            // one to undo scaling from the parent change.
            tfrom.SetParent(zpParent);
            tfrom.localScale = Vector3.one;
        }
        // Rows are activated on every use, so a child deactivated elsewhere is shown again when
        // reused.
        tfrom.gameObject.SetActive(true);
        return tfrom;
    }
}
