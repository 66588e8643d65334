/*
 * Scene-wide panel switcher reached through a static instance. Each Show method, when passed true,
 * closes the panels listed in HidAllPanel, initializes its own panel and opens it; when passed
 * false, it only closes it. Overloads that take close_event forward it to the panel's Open. At
 * Start, the school's guide state picks what happens first: the naming panel, an intro animation
 * followed by guide "1", a college guide, or regular work.
 */
using System.Collections.Generic;
using UnityEngine;
using SchoolMaster;
using Conf = SchoolMaster.Conf;

public class UIManage : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake; it is null until this component's Awake has run.
    /// </summary>
    public static UIManage nInstace;

    //场馆管理面板
    public VenuePanel venuePanel;
    public SportVenuePanel sportVenuePanel;//体育场馆
    //食堂面板
    public CanteenPanel canteenPanel;
    //宿舍面板
    public DormitoryPanel dormitoryPanel;
    //行政部门
    public AdminPanel adminPanel;
    //后勤部门
    public ServicePanel servicePanel;
    //集团对接
    public CorporationPanel corporationPanel;
    //学院管理
    public CollegePanel collegePanel;
    public CollegeXQPanel collegeXQPanel;
    public CollegeListPanel collegeListPanel;
    public AchievementPanel achievementPanel;
    public EnrollmentPanel enrollmentPanel;
    public DetailsPanel detailsPanel;
    public ReportPanel reportPanel;
    public GraduationPanel graduationPanel;

    //活动面板
    public ActivityPanel activityPanel;
    //学校名称
    public SchoolNamePanel schoolNamePanel;
    //资金
    public PayPanel payPanel;
    //系统
    public SystemPanel systemPanel;
    public TeacjerPromotionPanel teacjerPromotionPanel;
    public StudentPromotionPanel studentPromotionPanel;
    public SchoolDataPanel nSchoolDataPanel;
    public BusinessPanel nBusinessPanel;
    //警告条
    public WarningBtn nWarningBtn;
    /// <summary>
    /// Closes the listed panels before publishing the instance, so the scene starts with those
    /// panels shut.
    /// </summary>
    private void Awake()
    {
        HidAllPanel();
        nInstace = this;
    }

    /// <summary>
    /// Unity runs Start after this object's Awake, so InitPanel runs with nInstace already set and
    /// the panels already closed.
    /// </summary>
    private void Start()
    {
        InitPanel();

    }

    /// <summary>
    /// Branches on the school's guide progress and starts the matching first step; only one branch
    /// runs per load.
    /// </summary>
    void InitPanel()
    {
        var school = StageManager.Instance.School;
        // Guide.Value is an int, so each case casts a BuildingState member to int to compare.
        var building_state = school.Guide.Value;
        switch (building_state)
        {
            case (int)SchoolMaster.Data.BuildingState.NONE:
                ShowSchoolNamePanel(true);
                break;
            case (int)SchoolMaster.Data.BuildingState.NAME:
                // The localized intro format gets three arguments in order: school name, initial
                // money and subsidy, with both money values passed through ValueAddUnit; the
                // lambda runs once typing finishes.
                PanelAnima.nInstace.TypingAnima(string.Format(LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("IntroductionDesc")), school.Attr.Name.Value, DescribeTool.ValueAddUnit(Conf.ConfManager.Instance.GetConstInt("SchoolInitMoney")), DescribeTool.ValueAddUnit(Conf.ConfManager.Instance.GetConstInt("SubsidyMoney"))), () => {
                    // Guide "1" starts two seconds later, without blocking the main thread.
                    DG.Tweening.DOVirtual.DelayedCall(2f, () => GuideControl.Instance.StartGuide("1", null));
                });
                break;
            case (int)SchoolMaster.Data.BuildingState.COLLEGE:
                // The break inside the loop stops after the first college entry, so at most one
                // guide starts; with no colleges nothing starts here.
                foreach (var item in school.CollegeMgr.Datas)
                {
                    Debug.LogError("B  " + item.Value.Build.State);
                    CollegeBtns.nInstace.StarGuid((ConfigType.BuildMapID)item.Value.GetMap());
                    break;
                }
                break;
            default:
                // Any guide value other than the three listed ones goes straight to regular work.
                StageManager.Instance.StartWork();
                break;
        }

    }
    #region 窗口管理
    //隐藏所有窗口
    public void HidAllPanel()
    {
        // Every call here passes false, which reaches only the Close branch; passing true would
        // call HidAllPanel again without end. The college id, null button and StudentType.本科 are
        // ignored when hiding. The achievement, graduation, activity, school-name, promotion and
        // business panels are not closed here.
        ShowVenuePanel(false);
        ShowCanteenPanel(false);
        ShowDormitoryPanel(false);
        ShowSportVenuePanel(false);
        ShowAdminPanel(false);
        ShowServicePanel(false);
        ShowCorporationPanel(false);
        ShowCollegePanel(false, 1);
        ShowCollegeListPanel(false, null);
        ShowCollegeXQPanel(false);
        ShowSchoolDataPanel(false);
        ShowEnrollmentPanel(false, SchoolMaster.Conf.StudentType.本科);
        ShowDetailsPanel(false, SchoolMaster.Conf.StudentType.本科);
        ShowReportPanel(false);
        ShowPayPanel(false);
        ShowSystemPanel(false);
    }
    /// <summary>
    /// 展示图书馆
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowVenuePanel(bool isShow)
    {
        // HidAllPanel includes venuePanel, so InitUI and Open follow a Close of this same panel.
        if (isShow)
        {
            HidAllPanel();
            venuePanel.InitUI();
            venuePanel.Open();
        }
        else
        {
            venuePanel.Close();
        }
    }

    /// <summary>
    /// Same steps as the one-argument form, but Open receives null and close_event as its two
    /// arguments.
    /// </summary>
    public void ShowVenuePanel(bool isShow, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            venuePanel.InitUI();
            venuePanel.Open(null, close_event);
        }
        else
        {
            venuePanel.Close();
        }
    }
    /// <summary>
    /// 展示体育场馆
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowSportVenuePanel(bool isShow)
    {
        // Same hide, initialize, open order as the venue panel, for the sports venue.
        if (isShow)
        {
            HidAllPanel();
            sportVenuePanel.InitUI();
            sportVenuePanel.Open();
        }
        else
        {
            sportVenuePanel.Close();
        }
    }

    /// <summary>
    /// The close_event overload passes null and close_event to Open.
    /// </summary>
    public void ShowSportVenuePanel(bool isShow, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            sportVenuePanel.InitUI();
            sportVenuePanel.Open(null, close_event);
        }
        else
        {
            sportVenuePanel.Close();
        }
    }


    /// <summary>
    /// 展示食堂
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowCanteenPanel(bool isShow)
    {
        // Hides the listed panels, then refreshes and opens the canteen panel.
        if (isShow)
        {
            HidAllPanel();
            canteenPanel.InitUI();
            canteenPanel.Open();
        }
        else
        {
            canteenPanel.Close();
        }
    }

    /// <summary>
    /// Same as above, with close_event forwarded to Open.
    /// </summary>
    public void ShowCanteenPanel(bool isShow, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            canteenPanel.InitUI();
            canteenPanel.Open(null, close_event);
        }
        else
        {
            canteenPanel.Close();
        }
    }

    /// <summary>
    /// 展示宿舍
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowDormitoryPanel(bool isShow)
    {
        // Hides the listed panels, then refreshes and opens the dormitory panel.
        if (isShow)
        {
            HidAllPanel();
            dormitoryPanel.InitUI();
            dormitoryPanel.Open();
        }
        else
        {
            dormitoryPanel.Close();
        }
    }

    /// <summary>
    /// Same as above, with close_event forwarded to Open.
    /// </summary>
    public void ShowDormitoryPanel(bool isShow, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            dormitoryPanel.InitUI();
            dormitoryPanel.Open(null, close_event);
        }
        else
        {
            dormitoryPanel.Close();
        }
    }

    /// <summary>
    /// 展示行政后勤
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowAdminPanel(bool isShow)
    {
        // Hides the listed panels, then refreshes and opens the admin panel.
        if (isShow)
        {
            HidAllPanel();
            adminPanel.InitUI();
            adminPanel.Open();
        }
        else
        {
            adminPanel.Close();
        }
    }

    /// <summary>
    /// Same as above, with close_event forwarded to Open.
    /// </summary>
    public void ShowAdminPanel(bool isShow, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            adminPanel.InitUI();
            adminPanel.Open(null, close_event);
        }
        else
        {
            adminPanel.Close();
        }
    }

    /// <summary>
    /// 展示后勤
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowServicePanel(bool isShow)
    {
        // Opening is gated by CheckFunc("service"). On failure the returned message is shown as a
        // tip, and no panel is hidden or opened.
        if (isShow)
        {
            string sError;
            if (!StageManager.Instance.School.CheckFunc("service", out sError))
            {
                PanelAnima.nInstace.ShowText1(sError);
                return;
            }
            HidAllPanel();
            servicePanel.InitUI();
            servicePanel.Open();
        }
        else
        {
            servicePanel.Close();
        }
    }

    /// <summary>
    /// This overload has no CheckFunc gate and opens the service panel directly.
    /// </summary>
    public void ShowServicePanel(bool isShow, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            servicePanel.InitUI();
            servicePanel.Open(null, close_event);
        }
        else
        {
            servicePanel.Close();
        }
    }

    /// <summary>
    /// 展示集团
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowCorporationPanel(bool isShow)
    {
        // Hides the listed panels, then refreshes and opens the corporation panel.
        if (isShow)
        {
            HidAllPanel();
            corporationPanel.InitUI();
            corporationPanel.Open();
        }
        else
        {
            corporationPanel.Close();
        }
    }

    /// <summary>
    /// Same as above, with close_event forwarded to Open.
    /// </summary>
    public void ShowCorporationPanel(bool isShow, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            corporationPanel.InitUI();
            corporationPanel.Open(null, close_event);
        }
        else
        {
            corporationPanel.Close();
        }
    }

    /// <summary>
    /// 学院管理
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowCollegePanel(bool isShow, int colgID)
    {
        // colgID is used only when showing and is handed to InitUI.
        if (isShow)
        {
            HidAllPanel();
            collegePanel.InitUI(colgID);
            collegePanel.Open();
        }
        else
        {
            collegePanel.Close();
        }
    }

    /// <summary>
    /// Same as above, with close_event forwarded to Open.
    /// </summary>
    public void ShowCollegePanel(bool isShow, int colgID, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            collegePanel.InitUI(colgID);
            collegePanel.Open(null, close_event);
        }
        else
        {
            collegePanel.Close();
        }
    }

    /// <summary>
    /// 显示学院详情
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowCollegeXQPanel(bool isShow)
    {
        // Here Open runs before InitUI, the reverse of the other Show methods.
        if (isShow)
        {
            HidAllPanel();
            collegeXQPanel.Open();
            collegeXQPanel.InitUI();
        }
        else
        {
            collegeXQPanel.Close();
        }
    }

    /// <summary>
    /// Same Open-then-InitUI order, with close_event forwarded.
    /// </summary>
    public void ShowCollegeXQPanel(bool isShow, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            collegeXQPanel.Open(null, close_event);
            collegeXQPanel.InitUI();
        }
        else
        {
            collegeXQPanel.Close();
        }
    }

    public void ShowStudentXQPanel()
    {
       
       
    }


    /// <summary>
    /// 招生列表
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowCollegeListPanel(bool isShow, itemBtn btn)
    {
        // The button is handed to InitUI so the list can be built from it; it is ignored when
        // hiding.
        if (isShow)
        {
            HidAllPanel();
            collegeListPanel.InitUI(btn);
            collegeListPanel.Open();
        }
        else
        {
            collegeListPanel.Close();
        }
    }

    /// <summary>
    /// Same as above, with close_event forwarded to Open.
    /// </summary>
    public void ShowCollegeListPanel(bool isShow, itemBtn btn, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            collegeListPanel.InitUI(btn);
            collegeListPanel.Open(null, close_event);
        }
        else
        {
            collegeListPanel.Close();
        }
    }

    /// <summary>
    /// 成就&记录
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowAchievement(bool isShow, int nSchoolID, AchievementPanel.AchievenmentType nType)
    {
        // Unlike most Show methods this does not call HidAllPanel, so the achievement panel opens
        // over whatever is visible, and HidAllPanel never closes it.
        if (isShow)
        {
            achievementPanel.InitUI(nSchoolID, nType);
            achievementPanel.Open();
        }
        else
        {
            achievementPanel.Close();
        }
    }

    /// <summary>
    /// Same as above, with close_event forwarded and still no HidAllPanel.
    /// </summary>
    public void ShowAchievement(bool isShow, int nSchoolID, AchievementPanel.AchievenmentType nType, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            achievementPanel.InitUI(nSchoolID, nType);
            achievementPanel.Open(null, close_event);
        }
        else
        {
            achievementPanel.Close();
        }
    }

    /// <summary>
    /// 招生中心面板
    /// </summary>
    public void ShowEnrollmentPanel(bool isShow, SchoolMaster.Conf.StudentType nType)
    {
        // The student type chooses what the enrollment panel shows; it is ignored when hiding.
        if (isShow)
        {
            HidAllPanel();
            enrollmentPanel.InitUI(nType);
            enrollmentPanel.Open();
        }
        else
        {
            enrollmentPanel.Close();
        }
    }

    /// <summary>
    /// Same as above, with close_event forwarded to Open.
    /// </summary>
    public void ShowEnrollmentPanel(bool isShow, SchoolMaster.Conf.StudentType nType, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            enrollmentPanel.InitUI(nType);
            enrollmentPanel.Open(null, close_event);
        }
        else
        {
            enrollmentPanel.Close();
        }
    }

    /// <summary>
    /// 统计详情面板
    /// </summary>
    public void ShowDetailsPanel(bool isShow, SchoolMaster.Conf.StudentType studentType)
    {
        // The student type is handed to InitUI for the details panel.
        if (isShow)
        {
            HidAllPanel();
            detailsPanel.InitUI(studentType);
            detailsPanel.Open();
        }
        else
        {
            detailsPanel.Close();
        }
    }

    /// <summary>
    /// Same as above, with close_event forwarded to Open.
    /// </summary>
    public void ShowDetailsPanel(bool isShow, SchoolMaster.Conf.StudentType studentType, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            detailsPanel.InitUI(studentType);
            detailsPanel.Open(null, close_event);
        }
        else
        {
            detailsPanel.Close();
        }
    }

    /// <summary>
    /// 显示统计面板
    /// </summary>
    public void ShowReportPanel(bool isShow)
    {
        // Hides the listed panels, then refreshes and opens the report panel.
        if (isShow)
        {
            HidAllPanel();
            reportPanel.InitUI();
            reportPanel.Open();
        }
        else
        {
            reportPanel.Close();
        }
    }

    /// <summary>
    /// Same as above, with close_event forwarded to Open.
    /// </summary>
    public void ShowReportPanel(bool isShow, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            reportPanel.InitUI();
            reportPanel.Open(null, close_event);
        }
        else
        {
            reportPanel.Close();
        }
    }


    /// <summary>
    /// 显示毕业生面板
    /// </summary>
    public void ShowGraduationPanel(bool isShow, SchoolMaster.Conf.StudentType studentType)
    {
        // Hides the listed panels before opening; graduationPanel is not in HidAllPanel, so
        // showing another panel leaves it open.
        if (isShow)
        {
            HidAllPanel();
            graduationPanel.InitUI(studentType);
            graduationPanel.Open();
        }
        else
        {
            graduationPanel.Close();
        }
    }

    /// <summary>
    /// Same as above, with close_event forwarded to Open.
    /// </summary>
    public void ShowGraduationPanel(bool isShow, SchoolMaster.Conf.StudentType studentType, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            graduationPanel.InitUI(studentType);
            graduationPanel.Open(null, close_event);
        }
        else
        {
            graduationPanel.Close();
        }
    }

    /// <summary>
    /// 显示活动面板
    /// </summary>
    public void ShowActivityPanel(bool isShow)
    {
        // This form does not call HidAllPanel, so the activity panel opens over the current one.
        if (isShow)
        {
            activityPanel.InitUI();
            activityPanel.Open();
        }
        else
        {
            activityPanel.Close();
        }
    }

    /// <summary>
    /// Unlike the one-argument form, this overload hides the listed panels first.
    /// </summary>
    public void ShowActivityPanel(bool isShow, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            activityPanel.InitUI();
            activityPanel.Open(null, close_event);
        }
        else
        {
            activityPanel.Close();
        }
    }
    /// <summary>
    /// 显示学校名字界面
    /// </summary>
    public void ShowSchoolNamePanel(bool isShow)
    {
        // schoolNamePanel is not in HidAllPanel, so showing another panel does not close it.
        if (isShow)
        {
            HidAllPanel();
            schoolNamePanel.InitUI();
            schoolNamePanel.Open();
        }
        else
        {
            schoolNamePanel.Close();
        }
    }

    /// <summary>
    /// Same as above, with close_event forwarded to Open.
    /// </summary>
    public void ShowSchoolNamePanel(bool isShow, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            schoolNamePanel.InitUI();
            schoolNamePanel.Open(null, close_event);
        }
        else
        {
            schoolNamePanel.Close();
        }
    }

    /// <summary>
    /// 显示收支界面
    /// </summary>
    public void ShowPayPanel(bool isShow)
    {
        // Hides the listed panels, then refreshes and opens the pay panel.
        if (isShow)
        {
            HidAllPanel();
            payPanel.InitUI();
            payPanel.Open();
        }
        else
        {
            payPanel.Close();
        }
    }

    /// <summary>
    /// Same as above, with close_event forwarded to Open.
    /// </summary>
    public void ShowPayPanel(bool isShow, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            payPanel.InitUI();
            payPanel.Open(null, close_event);
        }
        else
        {
            payPanel.Close();
        }
    }

    /// <summary>
    /// 显示系统界面
    /// </summary>
    public void ShowSystemPanel(bool isShow)
    {
        // Hides the listed panels, then refreshes and opens the system panel; there is no
        // close_event overload.
        if (isShow)
        {
            HidAllPanel();
            systemPanel.InitUI();
            systemPanel.Open();
        }
        else
        {
            systemPanel.Close();
        }
    }
    /// <summary>
    /// 学生升级调动界面
    /// </summary>
    public void ShowStudentPromotionPanel(bool isShow, Dictionary<int, Dictionary<int, int>> dict, UnityEngine.Events.UnityAction close_event, StudentPromotionPanel.ShowType nType)
    {
        // This is the only form for the student promotion panel, so callers must supply the
        // dictionary, a close_event and a ShowType.
        if (isShow)
        {
            HidAllPanel();
            studentPromotionPanel.InitUI(dict, nType);
            studentPromotionPanel.Open(null, close_event);
        }
        else
        {
            studentPromotionPanel.Close();
        }
    }
    /// <summary>
    /// 教师升级调动界面
    /// </summary>
    public void ShowTeacherPromotionPanel(bool isShow)
    {
        if (isShow)
        {
            // With no dictionary available, InitUI receives null.
            HidAllPanel();
            teacjerPromotionPanel.InitUI(null);
            teacjerPromotionPanel.Open();
        }
        else
        {
            teacjerPromotionPanel.Close();
        }
    }

    public void ShowTeacherPromotionPanel(bool isShow, Dictionary<int, Dictionary<int, int>> dict, UnityEngine.Events.UnityAction close_event)
    {
        if (isShow)
        {
            HidAllPanel();
            // The dictionary is passed through to InitUI, and close_event goes to Open.
            teacjerPromotionPanel.InitUI(dict);
            teacjerPromotionPanel.Open(null, close_event);
        }
        else
        {
            teacjerPromotionPanel.Close();
        }
    }

    /// <summary>
    /// 展示博物馆
    /// </summary>
    public void ShowMuseumPanel(bool isShow)
    {
        // No panel is opened; a TipsDesc5 tip is shown instead, and passing false does nothing.
        if (isShow)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("TipsDesc5")));
        }
    }


    /// <summary>
    /// 显示校务数据
    /// </summary>
    /// <param name="isShow"></param>
     public void ShowSchoolDataPanel(bool isShow)
    {
        // Hides the listed panels, which include this one, then refreshes and opens the school
        // data panel.
        if (isShow)
        {
            HidAllPanel();
            nSchoolDataPanel.InitUI();
            nSchoolDataPanel.Open();
        }
        else
        {
            nSchoolDataPanel.Close();
        }
    }
    /// <summary>
    /// 展示大礼堂
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowPrincipalPanel(bool isShow)
    {
        // Shows the same TipsDesc5 tip as the museum method; passing false does nothing.
        if (isShow)
        {
            PanelAnima.nInstace.ShowText1(LanguageTool.Get(Conf.ConfManager.Instance.GetShowDesc("TipsDesc5")));
        }
    }
    /// <summary>
    /// 财务管理面板
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowBusinessPanel(bool isShow)
    {
        // nBusinessPanel is not in HidAllPanel, so showing another panel leaves it open.
        if (isShow)
        {
            HidAllPanel();
            nBusinessPanel.InitUI();
            nBusinessPanel.Open();
        }
        else
        {
            nBusinessPanel.Close();
        }
    }

    /// <summary>
    /// 显示警告面板
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowWarningBtn(bool isShow)
    {
        // Drives the warning button, not a panel: true calls InitBtn, false calls EndAnima, and
        // other panels are not touched.
        if (isShow)
        {
            nWarningBtn.InitBtn();
        }
        else
        {
            nWarningBtn.EndAnima();
        }
    }
    #endregion
}
