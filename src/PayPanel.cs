/*
 * Builds the expense list in the pay panel, one row per cost figure of the current school. InitUI
 * walks the configured sheet items and uses each item's id to choose which school manager supplies
 * the figure. The name goes into the row's nameT text and the value, formatted by
 * DescribeTool.ValueAddUnit, into coinT. Rows come from GetParentObj, which reuses existing
 * children of zpParent by position and clones the first child when it runs out. A single counter,
 * nIndex, is shared by every case so rows are filled in order with no gaps.
 */
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Conf;
using DG.Tweening;
using SchoolMaster.Data;

/// <summary>
/// 支出面板程序
/// </summary>
public class PayPanel : FormControl
{
    /// <summary>
    /// Container of the expense rows. Its first child is the template that GetParentObj clones, so
    /// it must already hold at least one child before InitUI runs.
    /// </summary>
    public Transform zpParent;  //子项对象父级


    /// <summary>
    /// Rows follow the enumeration order of SheetItems.Values. An id with no matching case falls to
    /// default and uses no row. Id 8 can produce several rows, so the row count can differ from the
    /// item count.
    /// </summary>
    public void InitUI()
    {
        ConfManager confManager = ConfManager.Instance;
        SchoolData school = StageManager.Instance.School;

        // Row cursor for all cases. It advances only when a row is written. Example: if items
        // enumerate as 1, 8, 9 and the school has two colleges, id 1 fills row 0, the colleges
        // fill rows 1 and 2, and id 9 fills row 3.
        int nIndex = 0;
        foreach (SheetItem item in confManager.SheetItems.Values)
        {
            string name = item.name;
            int id = item.id;

            switch (id)
            {
                
                // Ids 1 to 7 and id 15 each show the KeepCost result of one manager on the current
                // school. The branches differ only in which manager is asked.
                case 1:  //食堂运转费用
                    Transform tsobj = GetParentObj(nIndex);
                    tsobj.Find("nameT").GetComponent<Text>().text = name;
                    tsobj.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.CanteenMgr.KeepCost());
                    nIndex++;
                    break;
                case 2:  //宿舍楼运转费用
                    Transform zsobj = GetParentObj(nIndex);
                    zsobj.Find("nameT").GetComponent<Text>().text = name;
                    zsobj.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.DormtryMgr.KeepCost());
                    nIndex++;
                    break;
                case 3:   //后勤
                    Transform hqobj = GetParentObj(nIndex);
                    hqobj.Find("nameT").GetComponent<Text>().text = name;
                    hqobj.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.LogistcMgr.KeepCost());
                    nIndex++;
                    break;
                case 4:  //图书馆
                    Transform tsgobj = GetParentObj(nIndex);
                    tsgobj.Find("nameT").GetComponent<Text>().text = name;
                    tsgobj.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.LibraryMgr.KeepCost());
                    nIndex++;
                    break;
                case 5:  //体育馆
                    Transform tyg = GetParentObj(nIndex);
                    tyg.Find("nameT").GetComponent<Text>().text = name;
                    tyg.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.StadiumMgr.KeepCost());
                    nIndex++;
                    
                    break;
                case 6:   //服务部
                    Transform fwbobj = GetParentObj(nIndex);
                    fwbobj.Find("nameT").GetComponent<Text>().text = name;
                    fwbobj.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.ServiceMgr.KeepCost());
                    nIndex++;
                    break;
                case 7:   //小卖部
                    Transform xmbobj = GetParentObj(nIndex);
                    xmbobj.Find("nameT").GetComponent<Text>().text = name;
                    xmbobj.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.AssociaMgr.KeepCost());
                    nIndex++;
                    break;
                case 15:  //校园企业
                    Transform xyqyobj = GetParentObj(nIndex);
                    xyqyobj.Find("nameT").GetComponent<Text>().text = name;
                    xyqyobj.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.BusinessMgr.KeepCost());
                    nIndex++;
                    break;


                // Ids 9 to 14 read other figures instead of KeepCost. Id 9 uses the college
                // manager's GetTchWage, id 10 the canteen's MonthRent, ids 11 to 13 the GetLastfit
                // results of the canteen, stadium and business managers, and id 14 the government
                // manager's GetSubsidy.
                case 9:   //教师工资
                    Transform sxsobj = GetParentObj(nIndex);
                    sxsobj.Find("nameT").GetComponent<Text>().text = name;
                    sxsobj.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.CollegeMgr.GetTchWage());
                    nIndex++;
                    break;
                case 10:   //饭堂租金
                    Transform fttobj = GetParentObj(nIndex);
                    fttobj.Find("nameT").GetComponent<Text>().text = name;
                    fttobj.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.CanteenMgr.MonthRent());
                    nIndex++;
                    break;
                case 11:   //饭堂装修费
                    Transform fttobj1 = GetParentObj(nIndex);
                    fttobj1.Find("nameT").GetComponent<Text>().text = name;
                    fttobj1.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.CanteenMgr.GetLastfit());
                    nIndex++;
                    break;
                case 12:   //体育馆装修费
                    Transform tyzxfobj = GetParentObj(nIndex);
                    tyzxfobj.Find("nameT").GetComponent<Text>().text = name;
                    tyzxfobj.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.StadiumMgr.GetLastfit());
                    nIndex++;
                    break;
                case 13:   //校园企业装修费
                    Transform stzxfobj = GetParentObj(nIndex);
                    stzxfobj.Find("nameT").GetComponent<Text>().text = name;
                    stzxfobj.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.BusinessMgr.GetLastfit());
                    nIndex++;
                    break;
                case 14: //政府补助
                    Transform zfbzobj = GetParentObj(nIndex);
                    zfbzobj.Find("nameT").GetComponent<Text>().text = name;
                    zfbzobj.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(school.GovernMgr.GetSubsidy());
                    nIndex++;

                    break;
                // Id 8 expands to one row per entry in CollegeMgr.Datas, whatever that college's
                // build state. With no colleges it writes nothing and nIndex stays put.
                case 8:   //学部运营
                    foreach(CollegeData item1 in school.CollegeMgr.Datas.Values)
                    {
                        Transform xboobj = GetParentObj(nIndex);


                        // The label is the college's config name, looked up by its Attr.Ident,
                        // followed directly by the sheet item's name, with no separator between
                        // them.
                        xboobj.Find("nameT").GetComponent<Text>().text = confManager.CollegeItems[item1.Attr.Ident].name+ item.name;
                        xboobj.Find("coinT").GetComponent<Text>().text = DescribeTool.ValueAddUnit(item1.KeepCost());
 
                        nIndex++;
                    }

                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Returns the row at nIndex. It reuses an existing child when the index is in range; otherwise
    /// it clones child 0 and appends the clone, so the list only grows and never removes rows.
    /// </summary>
    public Transform GetParentObj(int nIndex)
    {
        Transform nTransform = null;

        if (nIndex < zpParent.childCount)
        {
            nTransform = zpParent.GetChild(nIndex);
        }
        else
        {
            // The clone copies the template's current texts, which the caller overwrites right
            // after.
            nTransform = UnityEngine.GameObject.Instantiate(zpParent.GetChild(0).gameObject).transform;
            // SetParent without a second argument keeps the world transform, which can change
            // local scale under a scaled parent. The next line resets the clone to unit local
            // scale.
            nTransform.SetParent(zpParent);

            nTransform.localScale = new Vector3(1, 1, 1);
        }

        // Activation covers clones of an inactive template and rows that were hidden before.
        nTransform.gameObject.SetActive(true);
        return nTransform;
    }
}
