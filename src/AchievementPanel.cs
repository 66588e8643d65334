/*
 * Shows one school's achievements in three scrollable lists: articles, patents and awards. InitUI
 * switches to the requested tab and then fills all three lists on every call, so changing tabs
 * later needs no refresh. Each list lives under "Viewport/Content" and first hides every row. It
 * then reuses rows in order and clones the first row when it runs out, so each Content needs at
 * least one row present. The three click handlers show exactly one panel and disable that panel's
 * own button.
 */
using SchoolMaster.Conf;
using SchoolMaster.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementPanel : FormControl
{
    /// <summary>
    /// Each value picks the tab that InitUI opens; a value outside these three leaves the panels as
    /// they were.
    /// </summary>
    public enum AchievenmentType
    {
        论文 = 1,
        专利 = 2,
        奖项 =3,
    }

    public GameObject wzPanel;
    public GameObject zlPanel;
    public GameObject jxPanel;

    public void InitUI(int nSchoolID, AchievenmentType nType)
    {
        if (nType == AchievenmentType.论文)
            WZClick();
        else if (nType == AchievenmentType.专利)
            ZLClick();
        else if (nType == AchievenmentType.奖项)
            JXClick();


        // The college data supplies the article counts, the patent rows and the award counts
        // below.
        CollegeData cd = StageManager.Instance.School.CollegeMgr.GetData(nSchoolID);

        int i = 0;
        // Article rows come from the configured levels, so every level gets a row even when the
        // college has none of it.
        Dictionary<int, ArticleLevel> articleLv = ConfManager.Instance.ArticleLevels;
        Transform parent = wzPanel.transform.Find("Viewport/Content");

        // Hiding everything first keeps surplus rows from an earlier, longer fill out of view.
        for (int j = 0; j < parent.childCount; j++)
        {
            parent.GetChild(j).gameObject.SetActive(false);
        }
        foreach (KeyValuePair<int, ArticleLevel> kv in articleLv)
        {
            Transform t = null;
            if (i < parent.childCount)
            {
                t = parent.GetChild(i);
            }
            else
            {
                // The first row is the template for clones; the scale is reset to 1 after
                // SetParent so the clone matches its siblings in the layout.
                t = GameObject.Instantiate(parent.GetChild(0).gameObject).transform;
                t.SetParent(parent);
                t.localScale = new Vector3(1f, 1f, 1f);
            }
            t.gameObject.SetActive(true);
            t.Find("LevelT").GetComponent<Text>().text = kv.Value.name;
            // A level the college has no entry for shows a count of 0.
            if (cd.Article.Datas.ContainsKey(kv.Key))
            {
                t.Find("NumberT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("NumberDesc")) + cd.Article.Datas[kv.Key];
            }
            else
            {
                t.Find("NumberT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("NumberDesc")) + 0;
            }
            i++;
        }

        // Patent rows come only from the college's own data, so only levels it holds appear; each
        // key is also used to look up the level name in PatentLevels.
        Dictionary<int, PatentData> Datas = cd.PatentMgr.Datas;
        int j2 = 0;
        Transform parent2 = zlPanel.transform.Find("Viewport/Content");
        for (int j = 0; j < parent2.childCount; j++)
        {
            parent2.GetChild(j).gameObject.SetActive(false);
        }
        foreach (KeyValuePair<int, PatentData> kv in Datas)
        {
            Transform t2 = null;
            if (j2 < parent2.childCount)
            {
                t2 = parent2.GetChild(j2);
            }
            else
            {
                t2 = GameObject.Instantiate(parent2.GetChild(0).gameObject).transform;
                t2.SetParent(parent2);
                t2.localScale = new Vector3(1f, 1f, 1f);
            }
            t2.gameObject.SetActive(true);
            t2.Find("LevelT").GetComponent<Text>().text = ConfManager.Instance.PatentLevels[kv.Key].name;
            t2.Find("NumberT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("NumberDesc")) + kv.Value.Count;
            t2.Find("PriceT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("SellDesc")) + kv.Value.Apply;
            t2.Find("ReapT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ReapDesc")) + kv.Value.Money;

            j2++;
        }

        int i3 = 0;
        // Award rows come from config keyed by school ID, so a school missing from AwardsItem2s
        // throws here. The level name takes two lookups: the award key gives a level in
        // AwardsItem1s, and that level gives the name in AwardsLevels.
        Dictionary<int, AwardsItem> awards = ConfManager.Instance.AwardsItem2s[nSchoolID];
        Transform parent3 = jxPanel.transform.Find("Viewport/Content");
        for (int j = 0; j < parent3.childCount; j++)
        {
            parent3.GetChild(j).gameObject.SetActive(false);
        }
        foreach (KeyValuePair<int, AwardsItem> kv in awards)
        {
            Transform t3 = null;
            if (i3 < parent3.childCount)
            {
                t3 = parent3.GetChild(i3);
            }
            else
            {
                t3 = GameObject.Instantiate(parent3.GetChild(0).gameObject).transform;
                t3.SetParent(parent3);
                t3.localScale = new Vector3(1f, 1f, 1f);
            }
            t3.gameObject.SetActive(true);
            t3.Find("NameT").GetComponent<Text>().text = kv.Value.name;
            int tlev = ConfManager.Instance.AwardsItem1s[kv.Key].level;
            t3.Find("LevelT").GetComponent<Text>().text = ConfManager.Instance.AwardsLevels[tlev].name;

            // Awards the college has not received show a count of 0.
            if (cd.Awards.Datas.ContainsKey(kv.Key))
            {
                t3.Find("NumberT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("NumberDesc")) + cd.Awards.Datas[kv.Key];
            }
            else
            {
                t3.Find("NumberT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("NumberDesc")) + 0;
            }
            i3++;
        }
    }
    public void WZClick()
    {
        wzPanel.SetActive(true);
        zlPanel.SetActive(false);
        jxPanel.SetActive(false);

        transform.Find("wzBtn").GetComponent<Button>().interactable = false;
        transform.Find("zlBtn").GetComponent<Button>().interactable = true;
        transform.Find("jxBtn").GetComponent<Button>().interactable = true;
    }

    public void ZLClick()
    {
        wzPanel.SetActive(false);
        zlPanel.SetActive(true);
        jxPanel.SetActive(false);

        transform.Find("wzBtn").GetComponent<Button>().interactable = true;
        transform.Find("zlBtn").GetComponent<Button>().interactable = false;
        transform.Find("jxBtn").GetComponent<Button>().interactable = true;
    }

    public void JXClick()
    {
        wzPanel.SetActive(false);
        zlPanel.SetActive(false);
        jxPanel.SetActive(true);

        transform.Find("wzBtn").GetComponent<Button>().interactable = true;
        transform.Find("zlBtn").GetComponent<Button>().interactable = true;
        transform.Find("jxBtn").GetComponent<Button>().interactable = false;
    }
}
