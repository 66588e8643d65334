/*
 * Fills the school status bar with name, money, level, teacher and student counts, and the current
 * date, plus the translated labels of the four menu buttons. OnInit caches description keys from
 * ConfManager, and each display call translates them through LanguageTool. InitData and OnRefresh
 * both go through ShowData, and only the refresh path adds the lock text after the date.
 * LevelBtnClick builds the next level's requirement list for the tips panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Data;
using SchoolMaster;
using SchoolMaster.Conf;
using SchoolMaster.Base;
using SchoolMaster.Logic;

public class LayoutControl : ViewControl {
    public Text NameText;
    public Text MoneyText;
    public Text LevelText;
    public Text TeacherText;
    public Text StudentText;
    public Text TimeText;
    public Button CollegeBtn;
    public Button TeacherBtn;
    public Button StudentBtn;
    public Button SystemBtn;

    /// <summary>
    /// These hold config keys, not finished text, so LanguageTool.Get runs on them at each use.
    /// </summary>
    private string _time_desc;
    private string _lock_desc;
    private string _school_desc;
    private string _teacher_desc;
    private string _student_desc;

    protected override void OnInit() {
        ConfManager show = ConfManager.Instance;
        _time_desc = show.GetShowDesc("TimeDesc");
        _lock_desc = show.GetShowDesc("TimeLock");
        _school_desc = show.GetShowDesc("SchoolDesc");
        _teacher_desc = show.GetShowDesc("TeacherDesc");
        _student_desc = show.GetShowDesc("StudentDesc");
        ShowDesc();
    }

    protected override void OnRefresh() {
        ShowDesc();
        // When StageManager has no instance, only the button labels are refreshed.
        if (null != StageManager.Instance) {
            ShowData(StageManager.Instance.School, true);
        }
    }

    public void OnCollegeClick() {
    }

    public void OnTeacherClick() {
    }

    public void OnStudentClick() {
    }

    public void OnSystemClick() {
    }

    public void InitData(SchoolData school) {
        ShowData(school, false);
    }

    public void RefreshName(string name) {
        NameText.text = name + LanguageTool.Get(_school_desc);
    }

    public void RefreshMoney(long money) {
        MoneyText.text = DescribeTool.ValueAddUnit(money);
    }

    public void RefreshLevel(int level) {
        // The level is used directly as an index into SchoolLevels, so it must exist there.
        LevelText.text = ConfManager.Instance.SchoolLevels[level].name;
    }

    public void RefreshTeacher(int count) {
        TeacherText.text = LanguageTool.Get(_teacher_desc) + ":" + count;
    }

    public void RefreshStudent(int count) {
        StudentText.text = LanguageTool.Get(_student_desc) + ":" + count;
    }

    public void RefreshTime(ITimeManager mgr, bool flag) {
        ConfManager show = ConfManager.Instance;
        // The translated description acts as a format string with year, month and day as arguments
        // 0, 1 and 2.
        TimeText.text = string.Format(LanguageTool.Get(_time_desc)
            , mgr.CurrentYear
            , mgr.CurrentMonth
            , mgr.CurrentDay);
        // flag is the refresh argument from ShowData, which is true only when called from
        // OnRefresh.
        if (flag) {
            TimeText.text += " " + LanguageTool.Get(_lock_desc);
        }
    }

    private void ShowData(SchoolData school, bool refresh) {
        RefreshName(school.Attr.Name.Value);
        RefreshMoney(school.Attr.Money.Value);
        RefreshLevel(school.Attr.Level.Value);
        RefreshStudent(school.CollegeMgr.GetStuCount());
        RefreshTeacher(school.CollegeMgr.GetTchCount());
        RefreshTime(school.TimeMgr, refresh);
    }

    private void ShowDesc() {
        ConfManager show = ConfManager.Instance;
        // Each button's label is its child named "Text".
        CollegeBtn.transform.Find("Text").GetComponent<Text>().text = LanguageTool.Get(show.GetShowDesc("CollegeDesc"));
        TeacherBtn.transform.Find("Text").GetComponent<Text>().text = LanguageTool.Get(show.GetShowDesc("TeacherDesc"));
        StudentBtn.transform.Find("Text").GetComponent<Text>().text = LanguageTool.Get(show.GetShowDesc("StudentDesc"));
        SystemBtn.transform.Find("Text").GetComponent<Text>().text = LanguageTool.Get(show.GetShowDesc("SystemDesc"));
    }

    public void LevelBtnClick() {
        string title = LanguageTool.Get(ConfManager.Instance.GetShowDesc("GradeDesc"));
        string content = LanguageTool.Get(ConfManager.Instance.GetShowDesc("GradeBodyDesc1"));
        SchoolData school = StageManager.Instance.School;
        int level_next = school.Attr.Level.Value + 1;
        // SchoolConds maps a level to its conditions, and a missing entry for the next level means
        // the school is already at the top level.
        if (ConfManager.Instance.SchoolConds.ContainsKey(level_next)) {
            Dictionary<int, SchoolCond> conds = ConfManager.Instance.SchoolConds[level_next];
            content = "<color=#E09749>" + content + ConfManager.Instance.SchoolLevels[level_next].name + "</color>";
            content += "\n";
            int idx = 1;
            // Conditions are numbered from 1 in dictionary order. Any condition whose current
            // value from CondValue is below lmt_value is wrapped in red: 40 against a limit of 50
            // turns red, and 50 does not.
            foreach (KeyValuePair<int, SchoolCond> p in conds) {
                string temp = idx + ":" + p.Value.desc + "\n";
                long value = school.CondValue(p.Value);
                if (value < p.Value.lmt_value) {
                    temp = "<color=#F12D2D>" + temp + "</color>";
                }
                content += temp;
                idx += 1;
            }
        }
        else {
            content = LanguageTool.Get(ConfManager.Instance.GetShowDesc("maxLevelDesc"));
        }
        TipsPanel.nInstace.ShowOnePanel(title, content);
    } 
}
