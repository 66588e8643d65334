/*
 * Enrollment row: InitData rolls a cap from the config range and resets the slider, and
 * RecruitSlider turns the slider fraction into a chosen count.
 */
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Conf;

public class RecruitItem : MonoBehaviour
{
    int recruitMax = 0;//最大招生量
    public int recruitXZ = 0;//选择招生量
    public Slider nSlider;
    public RecruitCalc dicRecruitCalc;
    public void InitData(RecruitCalc nRecruitCalc)
    {
        dicRecruitCalc = nRecruitCalc;
        // The integer Random.Range excludes max, so the cap lies in min to max-1.
        recruitMax = Random.Range(nRecruitCalc.min, nRecruitCalc.max);
        transform.Find("nameT").GetComponent<Text>().text = ConfManager.Instance.TeacherLevels[nRecruitCalc.teacher_lv].name;
        nSlider.value = 0;
        RecruitSlider();
    }
    public void RecruitSlider()
    {
        float value = transform.Find("Slider").GetComponent<Slider>().value;
        // Ceil makes any nonzero fraction count at least 1, so a cap of 30 at 0.5 gives 15.
        recruitXZ = (int)Mathf.Ceil(recruitMax * value);
        transform.Find("numberT").GetComponent<Text>().text = recruitXZ + "/" + recruitMax;
    }
}
