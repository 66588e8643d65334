/*
 * Lists the colleges that can be built on a chosen map plot and starts a build when one is picked.
 * InitUI remembers the plot and shows each open, not yet built entry from BuildItem2s[1], giving
 * each row's button a CreateBtnData. CreateBtn asks CollegeMgr to build on that plot and refreshes
 * the map plots. On the school's first college it also advances the guide and starts the guided
 * build.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Conf;
using SchoolMaster.Data;

/// <summary>
/// Payload for a row's build button: the plot button that opened the panel and the college to
/// build.
/// </summary>
public class CreateBtnData
{
        public itemBtn itemBtn;
        public int collegeID;
}
public class CollegeListPanel : FormControl
{
    public Transform itemParent;

    /// <summary>
    /// Plot to build on, overwritten by every InitUI; CreateBtn uses the value from the last
    /// InitUI.
    /// </summary>
    int MapID = 10;
    public void InitUI(itemBtn collegeBtn)
    {
        // With no college yet the close button is hidden, so a first college must be chosen.
        if (StageManager.Instance.School.CollegeMgr.Datas.Count<=0)
        {
            transform.Find("closeBtn").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("closeBtn").gameObject.SetActive(true);
        }

        MapID = (int)collegeBtn.nData;
        //当前个数的内容
        for (int i = 0; i < itemParent.childCount; i++)
        {
            itemParent.GetChild(i).gameObject.SetActive(false);
        }
        var sxCollege = ConfManager.Instance.BuildItem2s[1];
        var num = 0;
        foreach (var item in sxCollege)
        {
            // Skips colleges already built and entries whose open flag is not 1.
            if (!StageManager.Instance.School.CollegeMgr.Datas.ContainsKey(item.Key) && item.Value.open==1)
            {
                Transform child = null;
                if (num < itemParent.childCount)
                {
                    child = itemParent.GetChild(num);
                }
                else
                {
                    var go = GameObject.Instantiate(itemParent.GetChild(0).gameObject);
                    child = go.transform;
                    child.SetParent(itemParent);
                    child.localScale = new Vector3(1, 1, 1);
                }
                child.gameObject.SetActive(true);
                child.Find("nameT").GetComponent<Text>().text = item.Value.name;
                var kind = ConfManager.Instance.CollegeItems[item.Value.id].kind;
                var kind2= ConfManager.Instance.CollegeKinds[kind];
                child.Find("smT").GetComponent<Text>().text = "(" + kind2.name + ")";
                child.Find("timeT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc1")) + item.Value.build_days;
                child.Find("jfT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("CostDesc")) + DescribeTool.ValueAddUnit(item.Value.build_cost);
                CreateBtnData nn = new CreateBtnData();
                nn.itemBtn = collegeBtn;
                nn.collegeID = item.Value.id;
                child.Find("openBtn").GetComponent<itemBtn>().InitBtn(CreateBtn, nn);
                num += 1;
            }
        }
            // TipText explains an empty list, for example when every open college is already
            // built.
            if (num == 0)
            {
                transform.Find("TipText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc9"));
            }
            else
            {
                transform.Find("TipText").GetComponent<Text>().text = "";
            }
    }
    public void CreateBtn(itemBtn btn)
    {
        CreateBtnData nn = (CreateBtnData)btn.nData;
        bool firstBuild = false;
        // Counted before DoBuild runs, so the flag reflects the state before this build.
        if (StageManager.Instance.School.CollegeMgr.Datas.Count <= 0)
        {
            firstBuild = true;
        }

        //扣费开始建造  费用不足 停止建造 
        var error = StageManager.Instance.School.CollegeMgr.DoBuild(MapID, nn.collegeID);
        if (error == ConfigType.ErrorCode.正确)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("Result1Desc")));
            Close();
            CollegeBtns.nInstace.InitBtn();
            if (firstBuild)
            {
                StageManager.Instance.School.Guide.Value += 1;

                // The guide runs on the plot of GuideControl.lastBtn rather than on MapID.
                var mapID = GuideControl.Instance.lastBtn.GetComponent<CollegeBtnData>().mapID;
                CollegeBtns.nInstace.StarGuid(mapID);
                // After the first build this panel's own raycaster and Canvas components are
                // removed.
                Destroy(gameObject.GetComponent<GraphicRaycaster>());
                Destroy(gameObject.GetComponent<Canvas>());
            }
        }
        else
        {
            ConfigType.ShowErorrCode(error);
        }
    }
}
