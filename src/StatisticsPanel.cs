/*
 * Fills a set of UI text fields with the current school's figures, each line a localized label
 * from the show-desc config followed by a value read from StageManager's school data. InitUI reads
 * every value once per call, so the texts keep their old values until it is called again.
 * ShowScorePanel opens the linked score panel.
 */
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class StatisticsPanel : MonoBehaviour
{
    public Text mMaintainT;
    public Text wagesT;
    public Text profitT;
    public Text graduationT;
    public Text researchT;
    public Text articleT;
    public Text competitionT;
    public Text reputationT;
    public Text prestigeT;
    public Text homeViewT;
    public Text abroadT;
    public Text scoreT;
    public ScorePanel nScorePanel;

    public void InitUI()
    {
        SchoolData nSchool = StageManager.Instance.School;
        int nTchWage = nSchool.CollegeMgr.GetTchWage();
        // The maintenance figure is total expense with the teacher wage taken out, so the two
        // lines split one total: for an expense of 5000 and wages of 1200 this shows 3800 beside
        // wages of 1200. Money values go through DescribeTool.ValueAddUnit, while the counts below
        // are printed as plain integers.
        mMaintainT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("mMaintainDesc")) + DescribeTool.ValueAddUnit(nSchool.GetExpend() - nTchWage);
        wagesT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("WagesDesc")) + ":" + DescribeTool.ValueAddUnit(nTchWage);
        profitT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ProfitDesc")) + DescribeTool.ValueAddUnit(nSchool.GetIncome());
        graduationT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("graduationDesc4")) + DescribeTool.ValueAddUnit(nSchool.CollegeMgr.GetStuDcount());
        researchT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PatentDesc")) + ":" + nSchool.CollegeMgr.TotalPatent().ToString();
        articleT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ArticleDesc")) + ":" + nSchool.CollegeMgr.TotalArticle().ToString();
        competitionT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PrizeDesc")) + ":" + nSchool.CollegeMgr.TotalAwards().ToString();
        // Reputation and the three attribute lines after it append the Intv member directly, with
        // no colon or unit.
        reputationT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ReputationDesc")) + nSchool.Attr.Repute.Intv;
        prestigeT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("PrestigeDesc")) + nSchool.Attr.Impact.Intv;
        homeViewT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("homeViewDesc")) + nSchool.Attr.Cfeel.Intv;
        abroadT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("abroadViewDesc")) + nSchool.Attr.Wfeel.Intv;
        scoreT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("scoreDesc")) + nSchool.Score;
    }

    public void ShowScorePanel()
    {
        // The score panel is activated before its InitUI(0) runs, so it is already shown when it
        // is filled.
        nScorePanel.gameObject.SetActive(true);
        nScorePanel.InitUI(0);
    }
}
