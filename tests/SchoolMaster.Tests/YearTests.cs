/*
 * Plays a new school through its calendar with xUnit tests that read both the scene and the game
 * data. Start boots a slot and builds the first college. Until then runs the clock, answering
 * every popup on the way with its first button and closing any open panel, and returns what it
 * saw. Each test reads popup titles, popup contents and HUD texts by their scene paths. It
 * compares them with the school's data, reached through StageManager.Instance. DueOn and Days
 * check dates: a popup may come up to two days after its due day, because popups queue one a day.
 */
using System.Collections.Generic;
using System.Linq;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using Xunit;

namespace SchoolMaster.Tests
{
    /// <summary>
    /// The school year as the player lives it: enrolment, admission, registration, graduation and the
    /// term reviews through their popups on their days, and the jobs that run by
    /// themselves.
    /// </summary>
    public class YearTests
    {
        /// <summary>
        /// Scene path of the popup; Button is its first list item, and ButtonText reaches later
        /// items by adding an index suffix to it.
        /// </summary>
        const string Popup = "GameControl/StagePanel/PopupControl";
        const string Button = Popup + "/ListControl/PopupItem(Clone)";
        /// <summary>
        /// Panel paths are built from this prefix and a UIManage field name, which is how Until
        /// finds each panel to close.
        /// </summary>
        const string Panel = GameRun.UI + "/";
        const string Toast = "PanelAnima/promptText";

        /// <summary>
        /// Both are read through StageManager.Instance on each use rather than stored, so after
        /// GameRun.Boot in the save test they reflect whatever school and clock the instance then
        /// holds.
        /// </summary>
        static SchoolData School { get { return StageManager.Instance.School; } }
        /// <summary>
        /// A yyyyMMdd integer such as 20240701, the same form that Days, DueOn and the due list
        /// below take.
        /// </summary>
        static int Today { get { return StageManager.Instance.TimeMgr.CurrentTime; } }

        /// <summary>
        /// A new school with its first college (文学院) built on the first plot as the guide leads,
        /// the clock running; chance events are held back so only the calendar's popups come.
        /// </summary>
        static GameRun Start()
        {
            var run = GameRun.Boot().NewSchool("明德");
            run.FirstCollege();
            School.Thing.Value = 100000;
            return run;
        }

        /// <summary>Days from one yyyyMMdd date to another.</summary>
        static int Days(int from, int to)
        {
            // Splits yyyyMMdd by integer arithmetic: 20240831 / 10000 = 2024, 20240831 / 100 % 100
            // = 8, 20240831 % 100 = 31.
            var f = new System.DateTime(from / 10000, from / 100 % 100, from % 100);
            // Both dates are at midnight, so TotalDays is whole. Months are crossed correctly:
            // 20240831 to 20240901 gives 1. The result is negative when the second date comes
            // before the first.
            return (int)(new System.DateTime(to / 10000, to / 100 % 100, to % 100) - f).TotalDays;
        }

        /// <summary>A popup due on the day shows then, or a day or two later behind others (one a day).</summary>
        static void DueOn(int day)
        {
            // Inclusive range: a popup due 20240701 passes on 20240701, 0702 or 0703, and fails if
            // it came early, since Days is then negative.
            Assert.InRange(Days(day, Today), 0, 2);
        }

        static string Title(GameRun run) { return run.Text(Popup + "/TitleText"); }

        static string Content(GameRun run) { return run.Text(Popup + "/ContentText"); }

        static string ButtonText(GameRun run, int i)
        {
            // Index 0 is the bare clone name and any other index gets a suffix, so i = 2 reads
            // PopupItem(Clone)[2]/Text. A button that is not there reads as null, which the
            // publicity test relies on.
            return run.Text(Button + (i == 0 ? "" : "[" + i + "]") + "/Text");
        }

        /// <summary>
        /// Lets the days run until the popup titled so is open (at most the given days): every
        /// other popup is answered with its first button, a plan it opens is confirmed as offered,
        /// any other panel closed. Gives the popups passed on the way as "date title|content".
        /// </summary>
        static List<string> Until(GameRun run, string title, int days = 400)
        {
            var seen = new List<string>();
            // Each pass may only answer a popup or close panels without the clock moving, so the
            // cap is three passes a day: 1200 for the default 400. The title is checked before
            // each pass, so if the wanted popup is already open, nothing is done.
            for (int i = 0; i < days * 3 && Title(run) != title; i++)
            {
                // An open form stops the clock (the first test shows the day standing still under
                // a popup), so a day is waited only when no form is open.
                if (!FormManager.Instance.CheckOpen()) { run.Do("wait 1"); continue; }
                string shown = Title(run);
                // Title is null when some form other than a popup is open, and then only the panel
                // steps below run.
                if (shown != null)
                {
                    // Kept as "yyyyMMdd title|content". Callers split on '|', take Substring(0, 8)
                    // for the date and Substring(9) for the title.
                    seen.Add(Today + " " + shown + "|" + Content(run));
                    run.Do("click " + Button);
                }
                if (UIManage.nInstace.enrollmentPanel.gameObject.activeSelf)
                {
                    // The enrolment plan is confirmed with its sliders as they come, which leaves
                    // every plan at its maximum for the later steps (385 undergraduates).
                    run.Do("send " + Panel + "enrollmentPanel QSClick", "wait 1");
                }
                // 其余面板用它的关闭按钮
                foreach (var field in typeof(UIManage).GetFields())
                {
                    // Every public field of UIManage that holds a FormControl is checked, so a
                    // panel opened by a popup button gets its Close without Until having to know
                    // which one it was.
                    var form = field.GetValue(UIManage.nInstace) as FormControl;
                    if (form != null && form.gameObject.activeSelf) { run.Do("send " + Panel + field.Name + " Close"); }
                }
            }
            // When the cap runs out, this fails with the title that is showing, or null.
            Assert.Equal(title, Title(run));
            return seen;
        }

        [Fact]
        public void NewSlotRunsItsFirstMonthsWithThePopupsOnTheirDays()
        {
            var run = Start();
            // The college popup is the first thing open after Start, and the HUD already counts
            // the new college's 17 teachers.
            Assert.Equal("学院建成", Title(run));
            Assert.Equal("教师:17", run.Text(GameRun.Hud + "/TeacherText"));

            // 开着弹窗时钟停住: the settlement of July, due on its first day, waits behind the
            // college's popup
            Until(run, "月度结算");
            DueOn(20240701);
            int day = Today;
            var time = StageManager.Instance.TimeMgr;
            // The HUD date is built without zero padding, for example 2024年7月1日, followed by the
            // TimeLock description while a popup holds the clock.
            string date = time.CurrentYear + "年" + time.CurrentMonth + "月" + time.CurrentDay + "日";
            // Three seconds pass with the settlement open, and Today must not move.
            run.Do("wait 3");
            Assert.Equal(day, Today);
            Assert.Equal(date + " " + ConfManager.Instance.GetShowDesc("TimeLock"), run.Text(GameRun.Hud + "/TimeText"));
            long money = School.Attr.Money.Value;
            // Net profit can be negative; the money check after the click adds it either way.
            long profit = School.GetIncome() - School.GetExpend();
            // Only the text before the first backslash is compared with the MonthSettle template,
            // filled with income, expenses and profit in units.
            Assert.Equal(string.Format(ConfManager.Instance.FormInfos["MonthSettle"].content, DescribeTool.ValueAddUnit(School.GetIncome()),
                DescribeTool.ValueAddUnit(School.GetExpend()), DescribeTool.ValueAddUnit(profit)), Content(run).Split('\\')[0]);
            // Answering pays the profit into the school's money and lets the clock run again: one
            // day later the lock text is gone.
            run.Do("click " + Button, "wait 1");
            Assert.Equal(money + profit, School.Attr.Money.Value);
            Assert.Equal(DescribeTool.ValueAddUnit(money + profit), run.Text(GameRun.Hud + "/MoneyText"));
            Assert.Equal(1, Days(day, Today));
            Assert.DoesNotContain(ConfManager.Instance.GetShowDesc("TimeLock"), run.Text(GameRun.Hud + "/TimeText"));

            // 每个弹窗在它的日子: enrolment plans, publicity, the tests, admission, the next
            // settlement (once), registration, the term
            var seen = Until(run, "第一学期开学");
            DueOn(20240901);
            // Each entry is a due date and a title, split at character 9 like the records from
            // Until. A second settlement in July would make the title lists differ.
            var due = new[] { "20240705 本科招生", "20240706 硕士招生", "20240707 博士招生", "20240710 招生宣传",
                "20240715 硕士考试", "20240716 博士考试", "20240725 本科录取", "20240726 硕士录取", "20240727 博士录取",
                "20240801 月度结算", "20240830 新生报到" };
            // Popups ending in 新的合作 are not on the calendar, so they are dropped before the order
            // is compared.
            var shown = seen.Select(s => s.Split('|')[0]).Where(s => !s.EndsWith("新的合作")).ToArray();
            // Titles must match exactly and in order, so a popup that is missing, extra or out of
            // place fails here before any date is checked.
            Assert.Equal(due.Select(s => s.Substring(9)), shown.Select(s => s.Substring(9)));
            for (int i = 0; i < due.Length; i++)
            {
                // Each popup may come 0 to 2 days after its due date, as DueOn allows.
                Assert.InRange(Days(int.Parse(due[i].Substring(0, 8)), int.Parse(shown[i].Substring(0, 8))), 0, 2);
            }
            // Teach is 1 once the term has begun; the term test sees it back at 0 when the first
            // term ends.
            Assert.Equal(1, School.Attr.Teach);
            run.AssertNoExceptions();
        }

        [Fact]
        public void EnrolmentPlanSavesItsSlidersCappedAtWhatTheTeachersCanTake()
        {
            var run = Start();
            Until(run, "本科招生");
            Assert.Equal("本科招生工作开始了，请制定各学院的招生计划。", Content(run));
            Assert.Equal("制定计划", ButtonText(run, 0));
            string row = Panel + "enrollmentPanel/itemParent/Item/";
            run.Do("click " + Button);
            Assert.Equal("文学院", run.Text(row + "nameT"));
            Assert.Equal("一级学院", run.Text(row + "levelT"));
            // The sliders open at their caps: 385 places and a fee of 5000.
            Assert.Equal("385/385", run.Text(row + "rsSlider/nVluae"));
            Assert.Equal("5000/5000", run.Text(row + "xfSlider/nVluae"));

            // 半价学费: the fee ratio 2.0 falls in the band that adds 15% sign-ups
            run.Do("set " + row + "rsSlider 200", "set " + row + "xfSlider 2500",
                   "send " + Panel + "enrollmentPanel QSClick", "wait 0.5");
            // the seal stays for a second, with the game running, before the panel closes
            Assert.True(UIManage.nInstace.enrollmentPanel.animaPanel.gameObject.activeSelf);
            // The wait lets the seal's second finish and the panel close before the plan is read.
            run.Do("wait 1");
            EnrollData plan = School.CollegeMgr.GetData(1).EnrollMgr.GetData(1);
            Assert.Equal(200, plan.PlanCount);
            Assert.Equal(2500, plan.PlanFee);
            // Fee ratio 5000 / 2500 = 2.0. The baseline of 800 sign-ups (seen in the publicity
            // test) plus 15% is 800 + 120 = 920.
            Assert.Equal(920, plan.SignCount);
            Assert.Equal("招生计划已提交", run.Text(Toast));
            Assert.False(FormManager.Instance.CheckOpen());

            // 超过教师能带的人数: the slider stops at the teachers' capacity
            Until(run, "硕士招生");
            // The slider is asked for 9999 and must stop at the masters' capacity. The 25 places
            // and 80 sign-ups also appear in the exam popup that the admission test reads.
            run.Do("click " + Button, "set " + row + "rsSlider 9999",
                   "send " + Panel + "enrollmentPanel QSClick", "wait 1");
            plan = School.CollegeMgr.GetData(1).EnrollMgr.GetData(2);
            Assert.Equal(School.CollegeMgr.GetData(1).TeacherMgr.MaxTeach(2), plan.PlanCount);
            Assert.Equal(25, plan.PlanCount);
            Assert.Equal(80, plan.SignCount);
            run.AssertNoExceptions();
        }

        [Fact]
        public void PublicityCostsItsPriceAndRaisesTheSignUps()
        {
            var run = Start();
            Until(run, "招生宣传");
            Assert.Equal("是否为本科招生做宣传？宣传可以吸引更多考生报名。", Content(run));
            Assert.Equal(new[] { "不做宣传", "网络宣传", "电视广告" }, new[] { ButtonText(run, 0), ButtonText(run, 1), ButtonText(run, 2) });
            EnrollData plan = School.CollegeMgr.GetData(1).EnrollMgr.GetData(1);
            // 800 sign-ups before any publicity; this is the same baseline the enrolment test's
            // 920 starts from.
            Assert.Equal(800, plan.SignCount);
            long money = School.Attr.Money.Value;

            // The third button, television, costs 300000 and is recorded as PubID 3, one above its
            // button index.
            run.Do("click " + Button + "[2]");
            Assert.Equal(money - 300000, School.Attr.Money.Value);
            // 920 to 1040 is a rise of 15% to 30% over 800, so the gain varies from run to run
            // within that band.
            Assert.InRange(plan.SignCount, 920, 1040);
            Assert.Equal(3, plan.PubID);
            Assert.StartsWith("宣传见效，报名人数增加了", run.Text(Toast));
            Assert.Null(Title(run));

            // 钱不够时: only what the school can pay is offered, and with no paid choice no popup
            School.Attr.Money.Change(150000 - School.Attr.Money.Value);
            School.Enroll.Update(1, 1);
            // The trigger is run directly, so the popup comes again without waiting for next
            // year's due day.
            StageManager.Instance.EventPdr.GetEventTrigger("EnrollBdPub").Work();
            run.Do("wait 1");
            Assert.Equal("招生宣传", Title(run));
            // At 150000 the 300000 television choice is not offered, so the third button reads
            // null; online publicity is still affordable.
            Assert.Equal(new[] { "不做宣传", "网络宣传", null }, new[] { ButtonText(run, 0), ButtonText(run, 1), ButtonText(run, 2) });
            run.Do("click " + Button, "wait 1");
            // Declining publicity costs nothing.
            Assert.Equal(150000, School.Attr.Money.Value);
            Assert.Null(Title(run));

            // This leaves 50000, which the test expects to be too little for any paid choice. In
            // that case neither a popup nor a queued event should appear.
            School.Attr.Money.Change(-100000);
            StageManager.Instance.EventPdr.GetEventTrigger("EnrollBdPub").Work();
            run.Do("wait 2");
            Assert.Null(Title(run));
            Assert.Equal(0, StageManager.Instance.EventMgr.Count);
            run.AssertNoExceptions();
        }

        [Fact]
        public void AdmissionFillsThePlanAndRegistrationCollectsTheTuition()
        {
            var run = Start();
            var seen = Until(run, "本科录取");
            Assert.Contains(seen, s => s.EndsWith("硕士考试|硕士研究生考试结束，计划招生25人，报考80人。"));
            Assert.Contains(seen, s => s.EndsWith("博士考试|博士研究生考试结束，计划招生4人，报考15人。"));
            EnrollData plan = School.CollegeMgr.GetData(1).EnrollMgr.GetData(1);
            // RealCount is the smaller of places and sign-ups: min(385, 800) = 385.
            // Enroll.Value(1) stays 0 until registration.
            Assert.Equal(385, plan.RealCount);
            Assert.Equal(0, School.Enroll.Value(1));
            Assert.Equal("本科计划招生385人，报名800人，实际录取385人。", Content(run));

            // 录取详情: the admitted by score, and by student level
            string row = Panel + "detailsPanel/itemParent/Item/";
            run.Do("click " + Button);
            Assert.Equal("本科录取详情", run.Text(Panel + "detailsPanel/title"));
            Assert.Equal("录取人数：385", run.Text(row + "needT"));
            Assert.Equal("报名人数：800", run.Text(row + "signUpT"));
            Assert.Equal("最低分：" + plan.MinScore, run.Text(row + "minT"));
            Assert.Equal("最高分：" + plan.MaxScore, run.Text(row + "maxT"));
            Assert.True(plan.MinScore <= plan.MaxScore && plan.MinScore > 0);
            // The detail button lists the admitted by level; level keys 1 and 6 are shown as E and
            // S.
            run.Do("send " + row + "xqBtn btnClick");
            string levels = run.Do("show " + Panel + "detailsPanel/xqParent");
            Assert.Contains("E级:" + plan.Students[1], levels);
            Assert.Contains("S级:" + plan.Students[6], levels);
            // The level counts must add up to everyone admitted.
            Assert.Equal(385, plan.Students.Values.Sum());
            run.Do("send " + Panel + "detailsPanel Close");
            Assert.Null(Title(run));

            // 新生报到: the cohorts are made, the tuition collected on the button
            Until(run, "新生报到");
            // 216.5万 = 385 × 5000 + 25 × 8000 + 4 × 10000 = 1925000 + 200000 + 40000 = 2165000,
            // the sum the click below must add.
            Assert.Equal("新生报到完毕：本科生385人，硕士生25人，博士生4人，共收取学费216.5万。", Content(run));
            long money = School.Attr.Money.Value;
            run.Do("click " + Button);
            Assert.Equal(money + 385 * 5000 + 25 * 8000 + 4 * 10000, School.Attr.Money.Value);
            // 385 + 25 + 4 = 414 students.
            Assert.Equal("学生:414", run.Text(GameRun.Hud + "/StudentText"));
            Assert.Equal("本科生:385", run.Text(Panel + "reportPanel/itemParent/Item/bkT"));
            Assert.Equal("硕士生:25", run.Text(Panel + "reportPanel/itemParent/Item/yjsT"));
            // RealCount returns to 0 once the admitted have been registered into cohorts.
            Assert.Equal(0, plan.RealCount);
            run.AssertNoExceptions();
        }

        [Fact]
        public void WithoutACollegeNoEnrolmentStepComes()
        {
            var run = GameRun.Boot().NewSchool("明德");
            School.Thing.Value = 100000;
            // Without FirstCollege the clock is started by sending StartWork to the stage. 70 days
            // is enough to reach registration on 20240830.
            run.Do("send " + GameRun.Stage + " StartWork");
            var seen = Until(run, "新生报到", 70);
            Assert.DoesNotContain(seen, s => s.Contains("招生") || s.Contains("录取") || s.Contains("考试"));
            Assert.Equal(0, School.Enroll.Value(1));
            // With no college, registration still comes and reports zeros.
            Assert.Equal("新生报到完毕：本科生0人，硕士生0人，博士生0人，共收取学费0。", Content(run));
            run.AssertNoExceptions();
        }

        [Fact]
        public void GraduatesLeaveOnTheirDayWithWhereTheyWent()
        {
            var run = Start();
            Until(run, "新生报到");
            // HidAllPanel shuts the report panel that the registration button opens.
            run.Do("click " + Button, "send " + GameRun.UI + " HidAllPanel");

            // 三年后: the masters and doctors of 2024 are in their last grade
            StageManager.Instance.TimeMgr.Init(2027, 6, 19);
            var seen = Until(run, "硕士毕业", 5);
            Assert.DoesNotContain(seen, s => s.Contains("本科毕业"));
            DueOn(20270621);
            Assert.Equal("2024级硕士生毕业了，共25人。", Content(run));
            StudentData masters = School.CollegeMgr.GetData(1).StudentMgr.GetDepart(2);
            Assert.Equal(1, masters.Depart);
            Assert.True(masters.WorkCount + masters.UpCount > 0);

            string row = Panel + "graduationPanel/itemParent/Item/";
            run.Do("click " + Button);
            // 414 − 25 masters = 389.
            Assert.Equal("学生:389", run.Text(GameRun.Hud + "/StudentText"));
            Assert.Equal("硕士毕业历史", run.Text(Panel + "graduationPanel/title"));
            Assert.Equal("累计毕业：25", run.Text(row + "allNumberT"));
            Assert.Equal("最低工资：" + masters.MinWage, run.Text(row + "minT"));
            Assert.Equal("最高工资：" + masters.MaxWage, run.Text(row + "maxT"));
            Assert.Equal("平均工资：" + masters.AvgWage, run.Text(row + "salaryT"));
            Assert.Equal("读博人数：" + masters.UpCount, run.Text(row + "yjsNumberT"));
            // Both rates are floats formatted to two places. For example, 20 employed plus 3 going
            // on gives 23 × 100 / 25 = 92.00%.
            Assert.Equal("就业率：" + ((masters.WorkCount + masters.UpCount) * 100f / 25).ToString("0.00") + "%", run.Text(row + "jyT"));
            Assert.Equal("升学率：" + (masters.UpCount * 100f / 25).ToString("0.00") + "%", run.Text(row + "sxlT"));
            Assert.True(masters.MinWage <= masters.AvgWage && masters.AvgWage <= masters.MaxWage);
            // 升学去向: one row a school level they went on to
            run.Do("send " + row + "xqBtn btnClick");
            string places = run.Do("show " + Panel + "graduationPanel/xqItemParent");
            foreach (var up in masters.UpInfos)
            {
                Assert.Contains("nameT: " + ConfManager.Instance.SchoolLevels[up.Key].name, places);
            }
            // Each row has one coinT, and splitting on it gives one more part than there are rows.
            Assert.Equal(masters.UpInfos.Count, places.Split("coinT").Length - 1);
            run.Do("send " + Panel + "graduationPanel Close");
            Assert.Null(Title(run));

            // 博士: no further study, so the row has no detail button
            Until(run, "博士毕业", 3);
            Assert.Equal("2024级博士生毕业了，共4人。", Content(run));
            run.Do("click " + Button);
            // 389 − 4 doctors = 385, which leaves only the undergraduates.
            Assert.Equal("学生:385", run.Text(GameRun.Hud + "/StudentText"));
            Assert.Equal("博士毕业历史", run.Text(Panel + "graduationPanel/title"));
            Assert.Equal("累计毕业：4", run.Text(row + "allNumberT"));
            Assert.False(UIManage.nInstace.graduationPanel.itemParent.GetChild(0).Find("xqBtn").gameObject.activeSelf);
            Assert.Equal(385, School.CollegeMgr.GetStuCount());
            run.AssertNoExceptions();
        }

        [Fact]
        public void TermReviewsAndRetirementsShowWhoChanged()
        {
            var run = Start();
            CollegeData college = School.CollegeMgr.GetData(1);
            TeacherNpc old = college.TeacherMgr.Npcs.Datas.Values.First();
            // A birth year of 1954 makes this teacher 70 in 2024, old enough to be in the
            // retirement popup.
            old.Birth = 2024 - 70;
            int teachers = School.CollegeMgr.GetTchCount();

            // 8月31日: the professors of retirement age leave, named in the popup
            Until(run, "教师退休");
            DueOn(20240831);
            // The content holds a literal backslash and n rather than a newline, and each name is
            // followed by a space.
            Assert.Equal("今年共有1位教授光荣退休。\\n文学院:" + old.Name + " ", Content(run));
            Assert.DoesNotContain(old, college.TeacherMgr.Npcs.Datas.Values);
            Assert.Equal(teachers - 1, School.CollegeMgr.GetTchCount());
            Assert.Equal("教师:" + (teachers - 1), run.Text(GameRun.Hud + "/TeacherText"));
            run.Do("click " + Button);
            Assert.Null(Title(run));

            // 第一学期后: the demoted students per college and kind, then the promoted teachers
            Until(run, "学生降级");
            DueOn(20250117);
            // The args map college id to student kind to count; only college 1 exists here.
            var down = (Dictionary<int, Dictionary<int, int>>)StageManager.Instance.EventMgr.Current.args["datas"];
            Assert.Equal(new[] { 1 }, down.Keys);
            string row = Panel + "studentPromotionPanel/itemParent/Item/";
            run.Do("click " + Button);
            Assert.Equal("学生降级", run.Text(Panel + "studentPromotionPanel/title"));
            Assert.Equal("文学院", run.Text(row + "nameT"));
            Assert.Equal("本科生：" + down[1][1], run.Text(row + "bkT"));
            // A kind with no entry is shown as 0.
            Assert.Equal("硕士生：" + (down[1].ContainsKey(2) ? down[1][2] : 0), run.Text(row + "yjsT"));
            int levels = college.StudentMgr.GetDataEx(1, 1).Levels.Values.Sum();
            // Demotion moves students between levels but does not change how many there are.
            Assert.Equal(385, levels);
            run.Do("send " + Panel + "studentPromotionPanel Close");
            Assert.Null(Title(run));

            Until(run, "教师晋升", 3);
            var up = (Dictionary<int, Dictionary<int, int>>)StageManager.Instance.EventMgr.Current.args["datas"];
            row = Panel + "teacjerPromotionPanel/itemParent/Item/";
            run.Do("click " + Button);
            Assert.Equal("文学院", run.Text(row + "nameT"));
            // Kinds 1 and 2 of the promotion args fill the 助教 and 讲师 texts; a missing kind is
            // shown as 0.
            Assert.Equal("助教:" + (up[1].ContainsKey(1) ? up[1][1] : 0), run.Text(row + "bkT"));
            Assert.Equal("讲师:" + (up[1].ContainsKey(2) ? up[1][2] : 0), run.Text(row + "yjsT"));
            // Promotion leaves the teacher count at its value after the retirement.
            Assert.Equal(teachers - 1, School.CollegeMgr.GetTchCount());
            run.AssertNoExceptions();
        }

        [Fact]
        public void DaysMonthsAndYearsRunTheirJobsAndTheSchoolIsSavedAsItGoes()
        {
            var run = Start();
            CollegeData college = School.CollegeMgr.GetData(1);
            Until(run, "月度结算");
            // 30万 is July's income; the term test expects October's to be different.
            Assert.Contains("本月收入30万", Content(run));
            run.Do("click " + Button);
            // A settled month leaves its MonthSettle mark, and the next month's start must clear
            // it.
            Assert.Contains("MonthSettle", School.Mtrigg.Datas);

            // 每天存日期; each month the month's marks, the sponsor count and the recruit refresh
            // start again
            School.Sponsor.Value = 2;
            college.RecruitMgr.Flag.Value = 0;
            Until(run, "本科招生");
            // The day is saved under the slot's index with the key suffix _time.
            Assert.Equal(Today, PlayerPrefs.GetInt(School.Index + "_time"));
            run.Do("click " + Button, "send " + Panel + "enrollmentPanel QSClick", "wait 1");
            Until(run, "月度结算");
            Assert.Equal(8, StageManager.Instance.TimeMgr.CurrentMonth);
            Assert.Equal(0, School.Sponsor.Value);
            Assert.Equal(1, college.RecruitMgr.Flag.Value);
            Assert.DoesNotContain("MonthSettle", School.Mtrigg.Datas);
            run.Do("click " + Button);

            // 新年: the year's marks are cleared
            School.Ytrigg.Append("ActivityPlan");
            StageManager.Instance.TimeMgr.Init(2024, 12, 31);
            Until(run, "月度结算", 3);
            Assert.Equal(2025, StageManager.Instance.TimeMgr.CurrentYear);
            Assert.Empty(School.Ytrigg.Datas);
            run.Do("click " + Button, "wait 1");

            // 重开游戏: the slot goes on from the saved day with its money, plan and students
            long money = School.Attr.Money.Value;
            int today = Today;
            // A fresh boot on the same prefs path, then loading the slot with its second button,
            // should bring back the same day, money, plan and teachers.
            run = GameRun.Boot(run.PrefsPath);
            run.Do("click " + GameRun.Slots + "OnfileItem(Clone)/Button2", "wait 0.5");
            Assert.Equal("明德大学", run.Text(GameRun.Hud + "/NameText"));
            Assert.Equal(today, Today);
            Assert.Equal(money, School.Attr.Money.Value);
            Assert.Equal(385, School.CollegeMgr.GetData(1).EnrollMgr.GetData(1).PlanCount);
            Assert.Equal(17, School.CollegeMgr.GetTchCount());
            run.Do("wait 1");
            // Once loaded, the clock runs on again from the saved day.
            Assert.Equal(1, Days(today, Today));
            run.AssertNoExceptions();
        }

        [Fact]
        public void TermTimeGrowsThePeopleAndUnlocksClubsAndElectives()
        {
            var run = Start();
            CollegeData college = School.CollegeMgr.GetData(1);
            Until(run, "新生报到");
            run.Do("click " + Button);
            StudentData freshmen = college.StudentMgr.GetDataEx(1, 1);
            // Values are taken just after registration. During the holiday they must stay the
            // same, and by the end of term they must have changed.
            float study = freshmen.Attr.Study, press = freshmen.Attr.Press;
            float teachers = college.TeacherMgr.Attr.Study;

            // 假期里不长: nothing grows on 8/31; the term starts on 9/1
            run.Do("send " + GameRun.UI + " HidAllPanel", "wait 1");
            DueOn(20240831);
            Assert.Equal(study, freshmen.Attr.Study);
            Assert.Equal(press, freshmen.Attr.Press);
            Assert.Equal(teachers, college.TeacherMgr.Attr.Study);
            var seen = Until(run, "第一学期结束");
            DueOn(20250115);
            Assert.Equal(0, School.Attr.Teach);
            Assert.NotEqual(study, freshmen.Attr.Study);
            Assert.NotEqual(press, freshmen.Attr.Press);
            Assert.NotEqual(teachers, college.TeacherMgr.Attr.Study);

            // 学期中: clubs and electives open by themselves, and the canteen earns from the students
            Assert.Contains(seen, s => s.Contains("新社团|学生们自发成立了"));
            Assert.Contains(seen, s => s.Contains("新选修课|文学院开出了新的选修课"));
            // An October settlement whose income is not 30万 shows that term time adds to the
            // month's income.
            Assert.Contains(seen, s => s.StartsWith("202410") && s.Contains("月度结算|本月收入") && !s.Contains("本月收入30万，"));
            run.AssertNoExceptions();
        }

        [Fact]
        public void BuildingsCountDownAndTheLevelUpOpensTheServiceCentre()
        {
            var run = Start();
            Until(run, "月度结算");
            run.Do("click " + Button);
            long money = School.Attr.Money.Value;
            // While locked, CheckFunc returns false and gives the reason through its out argument.
            Assert.False(School.CheckFunc("service", out string locked));
            Assert.Equal("学校升格为重点大学后才能使用服务中心。", locked);

            // 第二所学院和食堂升级: each counts its days down
            run.Do("click GameControl/StagePanel/CollegeBtns/College11",
                   "send " + Panel + "collegeListPanel/itemParent/Item/openBtn btnClick",
                   "send " + GameRun.UI + " ShowCanteenPanel true",
                   "send " + Panel + "canteenPanel/selfSupport/sjBtn btnClick",
                   "send " + Panel + "canteenPanel Close");
            int start = Today;
            CollegeData science = School.CollegeMgr.GetData(2);
            Assert.Equal(BuildState.Build, science.Build.State);
            Assert.Equal(20, science.Build.Days);
            // The second college costs 5000000 and the canteen upgrade 500000, both taken at once.
            Assert.Equal(money - 5000000 - 500000, School.Attr.Money.Value);
            Assert.Equal("普通大学", run.Text(GameRun.Hud + "/LevelText"));

            Until(run, "食堂升级");
            // The upgrade takes 10 days, with up to two more allowed for popups queued ahead of
            // it.
            Assert.InRange(Days(start, Today), 10, 12);
            Assert.Equal("第一食堂升级完成了。", Content(run));
            Assert.Equal(2, School.CanteenMgr.Datas[1].Level);
            Assert.Equal(BuildState.Build, science.Build.State);

            // 两所学院（一所在建）和二级食堂: the school rises a level, which opens the service centre
            run.Do("click " + Button);
            // Each level-up popup needs its own day, so each Until allows 3.
            Until(run, "功能开放", 3);
            Assert.Equal(2, School.Attr.Level.Value);
            Assert.Equal("重点大学", run.Text(GameRun.Hud + "/LevelText"));
            Assert.Equal("学校升格为重点大学，服务中心开放了，可以建设各类服务部门。", Content(run));
            Assert.True(School.CheckFunc("service", out locked));
            run.Do("click " + Button);
            Until(run, "功能开放", 3);
            Assert.Equal("学校升格为重点大学，合作与引援开放了，可以与中学和企业建立合作关系。", Content(run));
            run.Do("click " + Button);
            Until(run, "学校升格", 3);
            Assert.Equal("经省教育厅批准，学校升格为重点大学！", Content(run));
            run.Do("click " + Button);

            Until(run, "学院建成");
            Assert.InRange(Days(start, Today), 20, 22);
            Assert.Equal(BuildState.Normal, science.Build.State);
            Assert.StartsWith("理学院建成了，首批", Content(run));
            // The school's teachers are the first college's 17 plus the new college's first hires.
            Assert.Equal(17 + science.TeacherMgr.GetCount(), School.CollegeMgr.GetTchCount());
            run.Do("click " + Button, "send " + Panel + "collegePanel Close");

            // 钱不够下一年的开支: the warning button shows, and goes when money comes back
            var warning = UIManage.nInstace.nWarningBtn.gameObject;
            Assert.False(warning.activeSelf);
            money = School.Attr.Money.Value;
            // This sets the money one below ExpectFee, which shows the warning; adding 1 brings it
            // to exactly ExpectFee, which hides it again.
            School.Attr.Money.Change(School.ExpectFee() - money - 1);
            Assert.True(warning.activeSelf);
            School.Attr.Money.Change(1);
            Assert.False(warning.activeSelf);
            run.AssertNoExceptions();
        }
    }
}
