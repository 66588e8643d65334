/*
 * Switches a school data screen between five sub-panels used as tabs. InitUI first runs InitUI on
 * every sub-panel, then opens the statistics panel as the starting tab. Each click method makes
 * its own button non-interactable and the other four interactable, so the pressed button marks the
 * open tab. It then activates exactly one of the five panels and deactivates the rest.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 学校数据面板
/// </summary>
public class SchoolDataPanel : FormControl
{
    /// <summary>
    /// Sub-panels assigned in the Inspector. All five must be set before InitUI, since InitUI and
    /// every click method dereference each of them.
    /// </summary>
    public AllStudentXQPanel allStudentXQPanel;
    public AllTeacherPanel allTeacherPanel;
    public AllResearchXQPanel allResearchXQPanel;
    public StatisticsPanel statisticsPanel;
    public ElectivePanel electivePanel;

    /// <summary>
    /// 初始化UI
    /// </summary>
    public void InitUI()
    {
        // Every sub-panel is initialized once here, including those that stay hidden, so switching
        // tabs later only toggles their activity.
        allStudentXQPanel.InitUI();
        allTeacherPanel.InitUI();
        allResearchXQPanel.InitUI();
        statisticsPanel.InitUI();
        electivePanel.InitUI();
        // TJClick makes statisticsPanel the tab shown first; calling it last means it runs after
        // all sub-panels are initialized.
        TJClick();
    }
    /// <summary>
    /// 各个按钮的点击
    /// </summary>
    #region 按钮点击
    public void LSClick()
    {
        // Transform.Find with a bare name searches only direct children, so lsBtn, xsBtn, kyBtn,
        // tjBtn and xxBtn must sit directly under this panel. Disabling the clicked button keeps
        // it from being pressed again and shows it as the current tab.
        transform.Find("lsBtn").GetComponent<Button>().interactable = false;
        transform.Find("xsBtn").GetComponent<Button>().interactable = true;
        transform.Find("kyBtn").GetComponent<Button>().interactable = true;
        transform.Find("tjBtn").GetComponent<Button>().interactable = true;
        transform.Find("xxBtn").GetComponent<Button>().interactable = true;
        // Exactly one panel is active after each click method; here it is only allTeacherPanel.
        allStudentXQPanel.gameObject.SetActive(false);
        allTeacherPanel.gameObject.SetActive(true);
        allResearchXQPanel.gameObject.SetActive(false);
        statisticsPanel.gameObject.SetActive(false);
        electivePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same pattern as LSClick, with xsBtn disabled and allStudentXQPanel shown. Adding a sixth tab
    /// means adding a line for it to all five methods.
    /// </summary>
    public void XSClick()
    {
        transform.Find("lsBtn").GetComponent<Button>().interactable = true;
        transform.Find("xsBtn").GetComponent<Button>().interactable = false;
        transform.Find("kyBtn").GetComponent<Button>().interactable = true;
        transform.Find("tjBtn").GetComponent<Button>().interactable = true;
        transform.Find("xxBtn").GetComponent<Button>().interactable = true;
        allStudentXQPanel.gameObject.SetActive(true);
        allTeacherPanel.gameObject.SetActive(false);
        allResearchXQPanel.gameObject.SetActive(false);
        statisticsPanel.gameObject.SetActive(false);
        electivePanel.gameObject.SetActive(false);
    }

    public void KYClick()
    {
        transform.Find("lsBtn").GetComponent<Button>().interactable = true;
        transform.Find("xsBtn").GetComponent<Button>().interactable = true;
        transform.Find("kyBtn").GetComponent<Button>().interactable = false;
        transform.Find("tjBtn").GetComponent<Button>().interactable = true;
        transform.Find("xxBtn").GetComponent<Button>().interactable = true;
        allStudentXQPanel.gameObject.SetActive(false);
        allTeacherPanel.gameObject.SetActive(false);
        allResearchXQPanel.gameObject.SetActive(true);
        statisticsPanel.gameObject.SetActive(false);
        electivePanel.gameObject.SetActive(false);
    }

    public void TJClick()
    {
        transform.Find("lsBtn").GetComponent<Button>().interactable = true;
        transform.Find("xsBtn").GetComponent<Button>().interactable = true;
        transform.Find("kyBtn").GetComponent<Button>().interactable = true;
        transform.Find("tjBtn").GetComponent<Button>().interactable = false;
        transform.Find("xxBtn").GetComponent<Button>().interactable = true;
        allStudentXQPanel.gameObject.SetActive(false);
        allTeacherPanel.gameObject.SetActive(false);
        allResearchXQPanel.gameObject.SetActive(false);
        statisticsPanel.gameObject.SetActive(true);
        electivePanel.gameObject.SetActive(false);
    }

    public void XXKClick()
    {
        transform.Find("lsBtn").GetComponent<Button>().interactable = true;
        transform.Find("xsBtn").GetComponent<Button>().interactable = true;
        transform.Find("kyBtn").GetComponent<Button>().interactable = true;
        transform.Find("tjBtn").GetComponent<Button>().interactable = true;
        transform.Find("xxBtn").GetComponent<Button>().interactable = false;
        allStudentXQPanel.gameObject.SetActive(false);
        allTeacherPanel.gameObject.SetActive(false);
        allResearchXQPanel.gameObject.SetActive(false);
        statisticsPanel.gameObject.SetActive(false);
        electivePanel.gameObject.SetActive(true);
    }
    #endregion
}
