/*
 * Shows teacher statistics for one college and handles dismissing teachers. InitUI stores the
 * college id and builds one row per configured teacher level; each row's button either opens a
 * list of individual NPC teachers or starts a bulk firing. Bulk firing runs FireClick, then
 * ShowTipPanel, then ChangeSlider as the count is picked, then YesClick. These steps share the
 * level in slidereLevel, that level's head count in maxNumber and the chosen count in jcNumber.
 * Firing an NPC runs NPCFire, which checks money and asks for confirmation, then YesNPCFire. After
 * a successful firing the views are rebuilt from the college data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SchoolMaster.Conf;
using SchoolMaster.Data;
using SchoolMaster.Base;

public class TeacherXQPanel : FormControl
{
    public Transform itemParent;

    public GameObject tipPanel;
    public GameObject npcPanel;

    public Slider nSlider;

    /// <summary>
    /// Set by InitUI; every later handler looks the college up again by this id, so InitUI must run
    /// first.
    /// </summary>
    int dicSchoolID;
    int maxNumber;
    int jcNumber;

    int slidereLevel;
    
    public void InitUI(int nSchoolID)
    {
        dicSchoolID = nSchoolID;
        CollegeData data = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);
        transform.Find("allText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalDesc")) + data.TeacherMgr.GetCount();
        transform.Find("wagesText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TotalWageDesc")) + DescribeTool.ValueAddUnit(data.TeacherMgr.GetWage());
        transform.Find("kfText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ViewDesc"))+(int)data.TeacherMgr.Attr.Feel;
        transform.Find("czdText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("GrowDesc"))+(int)data.TeacherMgr.Attr.Study;

        Dictionary<int, TeacherLevel> dict = ConfManager.Instance.TeacherLevels;

        // Rows follow the dictionary's iteration order; i counts rows so existing children are
        // reused before new ones are made.
        int i = 0;
        foreach(var item in dict)
        {
            Transform itmeTransform = null;
            if (i < itemParent.childCount)
            {
                itmeTransform = itemParent.GetChild(i);
            }
            else
            {
                // Extra rows are cloned from the first child, so itemParent needs at least one
                // child as a template; the scale is reset because SetParent keeps world scale by
                // default.
                itmeTransform = GameObject.Instantiate(itemParent.GetChild(0).gameObject).transform;
                itmeTransform.SetParent(itemParent);
                itmeTransform.localScale = new Vector3(1, 1, 1);
            }
            itmeTransform.gameObject.SetActive(true);
            itmeTransform.Find("nameT").GetComponent<Text>().text = item.Value.name;
            itmeTransform.Find("numberT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PeopleDesc"))+data.TeacherMgr.GetCount(item.Value.level);
            itmeTransform.Find("wagesT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("WagesDesc"))+":"+ DescribeTool.ValueAddUnit(data.TeacherMgr.GetWage(item.Value.level));
            i++;

            // An npc value of 1 gives the row a details button, and any other value gives it a
            // fire button. Either way the level is stored in the button and comes back through
            // nData.
            if (item.Value.npc == 1)
            {
                itmeTransform.Find("jgBtn").GetComponent<itemBtn>().InitBtn(NpcXQClick, item.Value.level);
                itmeTransform.Find("jgBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("DetailsDesc"));
            }
            else
            {
                itmeTransform.Find("jgBtn").GetComponent<itemBtn>().InitBtn(FireClick, item.Value.level);
                itmeTransform.Find("jgBtn/Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("FireDesc"));
            }
        }
    }

    public void FireClick(itemBtn btn)
    {
        int nLevel = (int)btn.nData;
        
        ShowTipPanel(nLevel);

        // The confirm button carries the level, so YesClick reads it from the button rather than
        // from slidereLevel.
        tipPanel.transform.Find("YesBtn").GetComponent<itemBtn>().InitBtn(YesClick, nLevel);
    }

    public void ShowTipPanel(int nLevel)
    {
        slidereLevel = nLevel;
        CollegeData data = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);
        maxNumber = data.TeacherMgr.GetCount(slidereLevel);

        // The slider starts at 0 and ChangeSlider is called directly, so jcNumber and the labels
        // match the reset before the panel opens.
        nSlider.value = 0;
        ChangeSlider();

        tipPanel.SetActive(true);
    }
    public void YesClick(itemBtn nBtn)
    {
        int level = (int)nBtn.nData;
        // With a count of 0, nothing is sent to FireStat and an error panel is shown instead.
        if (jcNumber > 0)
        {
            CollegeData data = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);
            ConfigType.ErrorCode result = data.TeacherMgr.FireStat(level, jcNumber);
            if (result == ConfigType.ErrorCode.正确)
            {
                // On the success code, InitUI reruns to refresh counts and wages and the tip panel
                // closes; other codes go to ShowErorrCode and the panel stays open.
                InitUI(dicSchoolID);
                PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc3")));
                tipPanel.SetActive(false);
            }
            else
            {
                ConfigType.ShowErorrCode(result);
            }
        }
        else
        {
            TipsPanel.nInstace.ShowOnePanel(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc")), LanguageTool.Get(ConfManager.Instance.GetShowDesc("Error1Desc")));
        }
    }
    public void ChangeSlider()
    {
        ConfManager conf = ConfManager.Instance;
        // The count rounds up, so any slider value above 0 fires at least one teacher: with 5
        // teachers at 0.3, 1.5 becomes 2, and at 1.0 it is all 5.
        jcNumber = (int)Mathf.Ceil(maxNumber * nSlider.value);

        tipPanel.transform.Find("Body").GetComponent<Text>().text = jcNumber + "/" + maxNumber;

        TeacherLevel itemData = conf.TeacherLevels[slidereLevel];
        // Cost is wage × fire_cost × count. For example, wage 100, fire_cost 2 and 3 teachers
        // gives 600.
        int nNeedMoney = itemData.wage * itemData.fire_cost * jcNumber;
        // The feel change is shown negated, so fire_feel 4 with 2 teachers displays -8.
        int nNeedFeel = -itemData.fire_feel * jcNumber;

        tipPanel.transform.Find("jyText").GetComponent<Text>().text = LanguageTool.Get(conf.GetShowDesc("payforDesc")) + DescribeTool.ValueAddUnit(nNeedMoney) + "  " + LanguageTool.Get(conf.GetShowDesc("TeacherFeelDesc")) + nNeedFeel;
    }

    public void CloseTipPanel()
    {
        tipPanel.SetActive(false);
    }

    public void NpcXQClick(itemBtn btn)
    {
        npcPanel.SetActive(true);

        CollegeData data = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);
        Dictionary<int, TeacherNpc> nDatas = data.TeacherMgr.Npcs.Datas;
        int i = 0;
        Transform nParent = npcPanel.transform.Find("Scroll View/Viewport/Content");
        // Every existing row is hidden first, so rows left over from a longer earlier list don't
        // stay visible.
        for (int f = 0; f < nParent.childCount; f++)
        {
            nParent.GetChild(f).gameObject.SetActive(false);
        }
        foreach (var item in nDatas)
        {
            Transform itmeTransform = null;
            if (i < nParent.childCount)
            {
                itmeTransform = nParent.GetChild(i);
            }
            else
            {
                itmeTransform = GameObject.Instantiate(nParent.GetChild(0).gameObject).transform;
                itmeTransform.SetParent(nParent);
                itmeTransform.localScale = new Vector3(1, 1, 1);
            }
            itmeTransform.gameObject.SetActive(true);

            itmeTransform.Find("nameT").GetComponent<Text>().text = item.Value.Name;
            itmeTransform.Find("cionT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("WagesDesc")) + DescribeTool.ValueAddUnit(item.Value.Wage);
            itmeTransform.Find("ageT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ageDesc")) + item.Value.Age;
            itmeTransform.Find("abilityT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("AbilityDesc")) + item.Value.Point;
            // A Skill of 0 or less shows the nothing text; otherwise Skill is the key into
            // TeacherSkill1s.
            if (item.Value.Skill > 0)
            {
                itmeTransform.Find("beGoodAtT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("beGoodAtDesc")) + ConfManager.Instance.TeacherSkill1s[item.Value.Skill].name;
            }
            else
            {
                itmeTransform.Find("beGoodAtT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("beGoodAtDesc")) + LanguageTool.Get(ConfManager.Instance.GetShowDesc("NothingDesc"));
            }
            // A teacher with no project gets the TipsDesc4 text; otherwise the project's Ident is
            // the key into ProjectItem1s for its name.
            if (data.TeacherMgr.GetProj(item.Value) == null)
            {
                itmeTransform.Find("yxT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc4"));
            }
            else
            {
                itmeTransform.Find("yxT").GetComponent<Text>().text = ConfManager.Instance.ProjectItem1s[data.TeacherMgr.GetProj(item.Value).Ident].name;
            }

            // The button carries the NPC's dictionary key, which NPCFire and YesNPCFire use to
            // find it again.
            itmeTransform.Find("Button").GetComponent<itemBtn>().InitBtn(NPCFire, item.Key);
            i++;
        }
    }
    public void CloseNPC()
    {
        npcPanel.SetActive(false);
    }

    public void NPCFire(itemBtn btn)
    {
        int dicItem = (int)btn.nData;
        print("点击了npc解决!");

        ConfManager conf = ConfManager.Instance;

        long nHasMoney = StageManager.Instance.School.Attr.Money.Value;

        CollegeData data = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID);
        TeacherNpc nData = data.TeacherMgr.Npcs.GetData(dicItem);
        TeacherLevel nItem = conf.TeacherLevels[nData.Level];
        // The cost is the NPC's own wage times the level's fire_cost, so wage 200 with fire_cost 3
        // gives 600. With at least 600 money, a confirm panel bound to YesNPCFire opens; otherwise
        // a panel shows the needed amount.
        int nNeedMoney = nData.Wage * nItem.fire_cost;
        if (nNeedMoney <= nHasMoney)
        {
            string nBody = string.Format(LanguageTool.Get(conf.GetShowDesc("Error2Desc")), DescribeTool.ValueAddUnit(nNeedMoney));
            TipsPanel.nInstace.ShowTwoPanel(LanguageTool.Get(conf.GetShowDesc("TipsDesc")), nBody, YesNPCFire, dicItem);
        }
        else
        {
            string nBody = string.Format(LanguageTool.Get(conf.GetShowDesc("Result1Desc")), nNeedMoney);
            TipsPanel.nInstace.ShowOnePanel(LanguageTool.Get(conf.GetShowDesc("TipsDesc")), nBody);
        }
    }

    public void YesNPCFire(itemBtn btn)
    {
        int dicItem = (int)btn.nData;
        // The money check in NPCFire only decides which panel opens; FireNpc returns its own
        // result code.
        ConfigType.ErrorCode result = StageManager.Instance.School.CollegeMgr.GetData(dicSchoolID).TeacherMgr.FireNpc(dicItem);
        if (result == ConfigType.ErrorCode.正确)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("Result3Desc")));
            // NpcXQClick doesn't read its argument, so null is passed to rebuild the NPC list, and
            // InitUI then refreshes the level rows.
            NpcXQClick(null);
            InitUI(dicSchoolID);
        }
        else
        {
            ConfigType.ShowErorrCode(result);
        }
    }
}
