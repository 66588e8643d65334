/*
 * Sets up the college plots on the map and routes their clicks. InitBtn runs at Start and again
 * after a college is built. Empty plots open the college list. Built plots take a building sprite
 * and name and open the college panel, or show a tip while still under construction. During the
 * first-build guide, StarGuid and GuideScorll animate the chosen plot's slider, then complete the
 * college builds and advance the guide step.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Conf;
using SchoolMaster.Data;

/// <summary>
/// College plots on the map. Each child is one plot and carries itemBtn and CollegeBtnData;
/// nInstace is set in Awake and used by other panels.
/// </summary>
public class CollegeBtns : MonoBehaviour
{
    public static CollegeBtns nInstace;
    public Image[] images;
    /// <summary>
    /// Slider animated by the guide; StarGuid sets it before GuideScorll reads it.
    /// </summary>
    Slider guideS;
    private void Awake()
    {
        // 在 Awake 中注册，继续引导中的存档时 UIManage.Start 会先用到它
        nInstace = this;
    }
    private void Start()
    {
        InitBtn();
    }
    public void InitBtn()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            var btn = child.GetComponent<itemBtn>();
            // The plot's mapID is the key into CollegeMgr.Map.Datas, whose value is the college
            // built there.
            var mapID = (int)btn.GetComponent<CollegeBtnData>().mapID;
            child.Find("buildSlider").gameObject.SetActive(false);
            if (!StageManager.Instance.School.CollegeMgr.Map.Datas.ContainsKey(mapID))
            {
                // Empty plot: the button carries mapID, which CollegeListPanel keeps as the plot
                // to build on.
                btn.InitBtn(ShowCollegeList, mapID);
                child.Find("img").gameObject.SetActive(true);
                child.Find("jzName").gameObject.SetActive(false);
            }
            else
            {
                var collegeIndex = StageManager.Instance.School.CollegeMgr.Map.Datas[mapID];
                var collegeItem = ConfManager.Instance.CollegeItems[collegeIndex];
                btn.InitBtn(ShowCollegeXQ, collegeIndex);
                child.Find("img").gameObject.SetActive(false);
                child.Find("jzName").gameObject.SetActive(true);
                // The icon string is a 1-based index into images: an icon of "3" takes the sprite,
                // size and name position from images[2].
                var index = int.Parse(ConfManager.Instance.BuildItem1s[collegeItem.id].icon);//jzindex
                child.GetComponent<Image>().sprite = images[index - 1].sprite;
                child.GetComponent<RectTransform>().sizeDelta = images[index - 1].GetComponent<RectTransform>().sizeDelta;
                child.Find("jzName").localPosition = images[index - 1].transform.Find("Image").localPosition;
                child.Find("jzName/Text").GetComponent<Text>().text = collegeItem.name;
                // Only plots still under construction start the progress slider.
                if (StageManager.Instance.School.CollegeMgr.GetData(collegeIndex).Build.State == BuildState.Build)
                {
                    child.GetComponent<CollegeBtnData>().InitBuildAnima(collegeIndex);
                }
            }
        }
    }
    public void ShowCollegeList(itemBtn btn)
    {
        UIManage.nInstace.ShowCollegeListPanel(true,btn);
    }


    public void ShowCollegeXQ(itemBtn btn)
    {
        var collegeIndex = (int)btn.nData;
        //判断是否在建造中,如果在建造中则提示 请等待建造完毕
        var buildInfo = StageManager.Instance.School.CollegeMgr.GetData(collegeIndex).Build;
        // A college under construction cannot be opened; a tip is shown instead.
        if (buildInfo.State == BuildState.Build)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc2")));
        }
        else
        {
            UIManage.nInstace.ShowCollegePanel(true, collegeIndex);
        }
    }
    public void StarGuid(ConfigType.BuildMapID mapID)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            if (child.GetComponent<CollegeBtnData>().mapID== mapID)
            {
                // Registers this plot as the target object of guide item 1.
                GuideControl.Instance.Items[1].objs[0].Objs[0] = child.gameObject;
                 guideS =child.Find("buildSlider").GetComponent<Slider>();
                guideS.gameObject.SetActive(true);
                // isGuide stops CollegeBtnData's own polling, so it does not overwrite the guide
                // animation.
                child.GetComponent<CollegeBtnData>().isGuide = true;
                guideS.value = 0;
                // GuideScorll then adds 0.05 every 0.1 seconds, filling the slider in about two
                // seconds.
                Invoke("GuideScorll",0.1f);
                GuideControl.Instance.StartGuide("2", () =>
                {
                });
                break;
            }
        }
    }
    public void GuideScorll()
    {
        guideS.value += 0.05f;
        guideS.transform.Find("Text").GetComponent<Text>().text = (int)(guideS.value * 100) + "%";
        if (guideS.value>=1)
        {
            guideS.gameObject.SetActive(false);
            GuideControl.Instance.NextObj(GuideControl.Instance.lastBtn);
            StageManager.Instance.StartWork();
            GuideControl.Instance.Items[1].objs[0].Objs[0].GetComponent<CollegeBtnData>().isGuide = false;
            // The build of every college is completed at once, not only the guided one.
            foreach (var item in StageManager.Instance.School.CollegeMgr.Datas.Values)
            {
                item.Build.Complete();
            }
            // Advances the saved guide step; CollegeListPanel.CreateBtn already advanced it once
            // before this guide began.
            StageManager.Instance.School.Guide.Value += 1;
        }
        else
        {
            Invoke("GuideScorll", 0.1f);
        }
    }
}
