/*
 * Shows build progress on one college plot. InitBuildAnima records the college and, while it is
 * being built, shows the slider and starts InitUI, which reschedules itself every updateTime
 * seconds until the build is no longer in progress and then hides the slider.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Conf;
using SchoolMaster.Data;

public class CollegeBtnData : MonoBehaviour
{
    public ConfigType.BuildMapID mapID = ConfigType.BuildMapID.学院建筑1;
    [SerializeField]
    private int dicSchoolID;
    float updateTime = 0.3f;
    public bool isGuide;
    public void InitBuildAnima(int schoolID)
    {
        // Stored so the self-rescheduling InitUI can look the college up again.
        dicSchoolID = schoolID;
        var buildInfo = StageManager.Instance.School.CollegeMgr.GetData(schoolID).Build;
        if (buildInfo.State == BuildState.Build)
        {
            transform.Find("buildSlider").gameObject.SetActive(true);
            InitUI();
        }
    }
    void InitUI()
    {
        // While a guide drives the slider, InitUI returns without rescheduling, so its polling
        // ends.
        if (isGuide)
        {
            return;
        }
        var buildInfo = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);
        if (buildInfo.Build.State == BuildState.Build)
        {
            var day = ConfManager.Instance.BuildItem1s[dicSchoolID].build_days;
            // Fraction of build days already passed: with build_days 10 and Days 4 remaining,
            // progress is 0.6, shown as 60%.
            var progress = (float)(day - buildInfo.Build.Days)/(float)day;
            transform.Find("buildSlider/Text").GetComponent<Text>().text =LanguageTool.Get(ConfManager.Instance.GetShowDesc("progressDesc1"))+(int)(progress * 100)+ "%";
            transform.Find("buildSlider").GetComponent<Slider>().value = progress;
            Invoke("InitUI", updateTime);
        }
        else
        {
            transform.Find("buildSlider").gameObject.SetActive(false);
        }
    }

}
