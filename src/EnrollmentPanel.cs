/*
 * Shows one row per college that can enroll the chosen student type, with two sliders for the head
 * count and the tuition fee, each capped by that college's limits. The sliders start from the
 * saved plan, or from the cap when no plan exists or the plan is over the cap. Confirming writes
 * every row's slider values back as that college's plan, plays a seal animation and sound, then
 * closes the panel.
 */
using DG.Tweening;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 招生设置页面
/// </summary>
public class EnrollmentPanel : FormControl
{
    public Transform itemParent;
    private StudentType dicType;
    private List<CollegeData> dicCollegeData;

    public Transform animaPanel;

    /// <summary>
    /// Every row is hidden first, and rows are then filled in the list's order, so row i always
    /// matches dicCollegeData[i], which QSClick depends on.
    /// </summary>
    public void InitUI(StudentType nType)
    {
        animaPanel.gameObject.SetActive(false);
        dicType = nType;
        dicCollegeData = StageManager.Instance.School.CollegeMgr.EnrollList((int)dicType);

        for (int i = 0; i < itemParent.childCount; i++)
        {
            itemParent.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < dicCollegeData.Count; i++)
        {
            Transform tfItem = null;
            if (i < itemParent.childCount)
            {
                tfItem = itemParent.GetChild(i);
            }
            else
            {
                tfItem = Instantiate(itemParent.GetChild(0).gameObject).transform;
                tfItem.SetParent(itemParent);
                tfItem.localScale = new Vector3(1, 1, 1);
            }
            tfItem.gameObject.SetActive(true);

            CollegeData nCollegeData = dicCollegeData[i];
            CollegeItem nCollegeCfg = ConfManager.Instance.CollegeItems[nCollegeData.Attr.Ident];
            tfItem.Find("nameT").GetComponent<Text>().text = nCollegeCfg.name;

            int maxLevel = nCollegeData.Attr.Level.Value;
            tfItem.Find("levelT").GetComponent<Text>().text = ConfManager.Instance.CollegeLevels[maxLevel].name;

            EnrollmentBackData nData = new EnrollmentBackData();
            nData.nItem = tfItem;
            nData.collegeID = nCollegeData.Attr.Ident;
            // The head-count cap comes from the college's teachers and the fee cap from its enroll
            // manager, both for this student type.
            nData.MaxCount = nCollegeData.TeacherMgr.MaxTeach((int)nType);
            nData.MaxTuition = nCollegeData.EnrollMgr.MaxFee((int)nType);
            int planCount = nCollegeData.EnrollMgr.GetData((int)nType).PlanCount;
            int planFee = nCollegeData.EnrollMgr.GetData((int)nType).PlanFee;
            tfItem.Find("rsSlider").GetComponent<Slider>().maxValue = nData.MaxCount;
            // A plan of 0 or one above the cap starts the slider at the cap: with MaxCount 50,
            // plans of 0 and 80 both give 50, while 30 gives 30.
            if (planCount == 0 || nData.MaxCount<planCount)
            {
                tfItem.Find("rsSlider").GetComponent<Slider>().value = nData.MaxCount;
            }
            else
            {
                tfItem.Find("rsSlider").GetComponent<Slider>().value = planCount;
            }
            tfItem.Find("xfSlider").GetComponent<Slider>().maxValue = nData.MaxTuition;
            if(planFee==0 || nData.MaxTuition < planFee)
            {
                tfItem.Find("xfSlider").GetComponent<Slider>().value = nData.MaxTuition;
            }
            else
            {
                tfItem.Find("xfSlider").GetComponent<Slider>().value = planFee;
            }

            tfItem.Find("rsSlider").GetComponent<ItemSlider>().InitSlider(DragBack_RS, nData);
            tfItem.Find("xfSlider").GetComponent<ItemSlider>().InitSlider(DragBack_XF, nData);

            // A new ItemSlider carries the row data so the drag callbacks can be called directly
            // and fill both value labels before any drag happens.
            ItemSlider nSlider = new ItemSlider();
            nSlider.nData = nData;
            DragBack_RS(nSlider);
            DragBack_XF(nSlider);
        }
    }

    /// <summary>
    /// Writes the head-count slider value as a whole number against its cap, e.g. "30/50".
    /// </summary>
    public void DragBack_RS(ItemSlider nData)
    {
        EnrollmentBackData nBackData= (EnrollmentBackData)nData.nData;
        float value=nBackData.nItem.Find("rsSlider").GetComponent<Slider>().value;
        nBackData.nItem.Find("rsSlider/nVluae").GetComponent<Text>().text = (int)value + "/" + nBackData.MaxCount;
    }

    public void DragBack_XF(ItemSlider nData)
    {
        EnrollmentBackData nBackData = (EnrollmentBackData)nData.nData;
        float value = nBackData.nItem.Find("xfSlider").GetComponent<Slider>().value;
        nBackData.nItem.Find("xfSlider/nVluae").GetComponent<Text>().text = (int)value + "/" + nBackData.MaxTuition;
    }

    /// <summary>
    /// Reads both sliders of each row by index and saves them as that college's plan for the
    /// current student type, truncating them to ints.
    /// </summary>
    public void QSClick()
    {
        for (int i = 0; i < dicCollegeData.Count; i++)
        {
            Transform tf = itemParent.GetChild(i);
            int rsNumber= (int)tf.Find("rsSlider").GetComponent<Slider>().value;
            int xfNumber = (int)tf.Find("xfSlider").GetComponent<Slider>().value;
            StageManager.Instance.School.CollegeMgr.GetData(dicCollegeData[i].Attr.Ident).EnrollMgr.GetData((int)dicType).SetPlan(rsNumber, xfNumber);
        }
        animaPanel.gameObject.SetActive(true);
        Transform ele = animaPanel.Find("Image");
        ele.localScale = new Vector2(1f, 1f);
        // The seal image shrinks from full size to half over 0.2 seconds as the sound plays.
        Tweener scaleForm = ele.DOScale(new Vector2(0.5f, 0.5f), 0.2f);
        SoundControl.nInstace.PlaySoundEffect("Seal");
        // A one-second delayed call after the tween keeps the seal visible before the panel
        // closes.
        scaleForm.onComplete = () => {
            DOVirtual.DelayedCall(1f, () => {
            Close();
            animaPanel.gameObject.SetActive(false);
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc1")));
            });
        };
    }

}

/// <summary>
/// Callback payload for one row: the row transform holding both sliders, the college id and the two
/// caps shown in the labels.
/// </summary>
public class EnrollmentBackData
{
    public Transform nItem;
    public int collegeID;
    public int MaxCount;
    public int MaxTuition;
}
