/*
 * Drives the game's college features end to end through its own screens: building colleges,
 * hiring, firing, students, majors, electives, facilities, research, scores and a reload. Every
 * test starts from Built and then sends text commands through GameRun.Do. click presses an object,
 * send calls a named method on the object at a path with any arguments, set gives a slider a
 * value, wait lets time pass and show prints paths with their texts. Days advances game time, and
 * results are checked both on UI text and on the school data reached through
 * StageManager.Instance. Money is set directly before paid actions so that one unit short is
 * refused and the exact cost leaves zero.
 */
using System.Linq;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using Xunit;

namespace SchoolMaster.Tests
{
    /// <summary>
    /// Colleges through the player: a school past its tutorial with the first
    /// college built, the college screens opened with the `send` a button would make, worked with
    /// click/set/send, read back with show.
    /// </summary>
    public class CollegeTests
    {
        const string UI = GameRun.UI;
        const string Col = UI + "/collegePanel";
        /// <summary>
        /// Plot buttons on the stage; a plot name such as College11 is appended, and the trailing
        /// slash lets child paths follow directly.
        /// </summary>
        const string Plots = "GameControl/StagePanel/CollegeBtns/";
        const string Popup = "GameControl/StagePanel/PopupControl";
        const string Prompt = "PanelAnima/promptText";
        const string TipBody = "TipsPanel/onePanel/Scroll/Viewport/Body";

        /// <summary>
        /// These properties read StageManager.Instance on every access instead of holding a
        /// reference, so after the restart test boots again they point at the reloaded school.
        /// </summary>
        static SchoolData S { get { return StageManager.Instance.School; } }
        static long Money { get { return S.Attr.Money.Value; } }
        static CollegeData Arts { get { return S.CollegeMgr.GetData(1); } }

        /// <summary>
        /// The shortest way the game allows to a school with a college: name it, press the plot
        /// the tutorial points at, pick the first college (文学院, 300万), let the tutorial's bar
        /// fill (it completes the build and starts the clock), then look at the new college from
        /// its popup. The college screen is open on its overview.
        /// </summary>
        static GameRun Built()
        {
            var run = GameRun.Boot().NewSchool("明德");
            run.FirstCollege();
            // The build-finished popup must show before its item is clicked; clicking it opens the
            // college screen that the tests then work from.
            Assert.Equal("文学院建成了，首批17名教师已经到岗。", run.Text(Popup + "/ContentText"));
            run.Do("click " + Popup + "/ListControl/PopupItem(Clone)");
            Assert.Equal(3, S.Guide.Value);
            // Starting money minus the first college's cost: 20,000,000 − 3,000,000 leaves
            // 17,000,000.
            Assert.Equal(20000000 - 3000000, Money);
            return run;
        }

        /// <summary>
        /// Builds a second college on plot 11 from the list of colleges, checking its refusals, its
        /// charge and its day-by-day progress.
        /// </summary>
        [Fact]
        public void BuildCollege_ChargesCostAndCountsDownItsDays()
        {
            const string List = UI + "/collegeListPanel/itemParent/";
            var run = Built();
            // ShowCollegePanel with false and 1 opens the list of colleges, and clicking plot
            // College11 fills it for that plot; the first row is 理学院 and the second 工学院.
            run.Do("send " + UI + " ShowCollegePanel false 1", "click " + Plots + "College11");
            Assert.Equal("理学院", run.Text(List + "Item/nameT"));
            Assert.Equal("建造天数：20", run.Text(List + "Item/timeT"));
            Assert.Equal("花费：500万", run.Text(List + "Item/jfT"));
            Assert.Equal("工学院", run.Text(List + "Item(Clone)/nameT"));

            // 工学院 needs school level 2; 理学院 needs all of its 500万
            run.Do("send " + List + "Item(Clone)/openBtn btnClick");
            Assert.Equal("等级不够", run.Text(TipBody));
            // One unit under the 5,000,000 cost is refused and leaves no college 2, while the
            // exact sum is accepted and leaves 0.
            S.Attr.Money.Value = 4999999;
            run.Do("send " + List + "Item/openBtn btnClick");
            Assert.Equal("货币不够", run.Text(TipBody));
            Assert.Null(S.CollegeMgr.GetData(2));
            S.Attr.Money.Value = 5000000;
            run.Do("send " + List + "Item/openBtn btnClick");
            Assert.Equal("已开始建设", run.Text(Prompt));
            Assert.Equal(0, Money);
            // The map records college 2 on plot 11 before any build day has passed.
            Assert.Equal(2, S.CollegeMgr.Map.Datas[11]);
            Assert.Equal("进度：0%", run.Text(Plots + "College11/buildSlider/Text"));

            // 20 build days: 5% a day, then the college opens with its first teachers
            run.Days(1);
            run.Do("wait 0.3");
            Assert.Equal("进度：5%", run.Text(Plots + "College11/buildSlider/Text"));
            run.Days(18);
            Assert.Equal(BuildState.Build, S.CollegeMgr.GetData(2).Build.State);
            run.Days(1);
            Assert.Equal(BuildState.Normal, S.CollegeMgr.GetData(2).Build.State);
            Assert.Equal(17, S.CollegeMgr.GetData(2).TeacherMgr.GetCount());
            Assert.Equal("理学院", run.Text(Plots + "College11/jzName/Text"));
            run.AssertNoExceptions();
        }

        /// <summary>
        /// Reads the first college's overview, its next-level conditions, and the list of colleges
        /// including one still under construction.
        /// </summary>
        [Fact]
        public void ReviewCollege_OverviewLevelConditionsAndList()
        {
            var run = Built();
            Assert.Equal("文学院", run.Text(Col + "/title"));
            Assert.Equal("一级学院", run.Text(Col + "/LevelBtn/Text"));
            // The score text is matched against the live Arts.Score, not a fixed number.
            Assert.Equal("评分：" + Arts.Score, run.Text(Col + "/ScoreBtn/scoreT"));
            Assert.Equal("教师:17", run.Text(Col + "/xsItem/jsT"));
            Assert.Equal("工资:13.5万", run.Text(Col + "/xsItem/gzT"));

            // the next level's conditions, the unmet ones in red; 30 teachers meets the first
            run.Do("send " + Col + " LevelBtnClick");
            // Whole is used because the tip's rich text, with its color tags and new lines, must
            // match exactly; every condition is still in the red tag.
            Assert.Equal("<color=#E09749>升级为二级学院</color>\n<color=#F12D2D>1:教师达到30人\n</color>"
                + "<color=#F12D2D>2:开设1个专业\n</color><color=#F12D2D>3:完成1个科研项目\n</color>", Whole(TipBody));
            // RecruitStat(1, 13) adds 13 level-1 teachers through the data: 17 + 13 = 30, so
            // condition 1 loses its red tag and the list later shows 教师:30.
            Arts.RecruitMgr.RecruitStat(1, 13);
            run.Do("send " + Col + " LevelBtnClick");
            Assert.StartsWith("<color=#E09749>升级为二级学院</color>\n1:教师达到30人\n<color=#F12D2D>2:", Whole(TipBody));

            // the list of colleges; a college still being built shows 建设中 and its plot refuses
            run.Do("send " + UI + " ShowCollegePanel false 1", "click " + Plots + "College11",
                   "send " + UI + "/collegeListPanel/itemParent/Item/openBtn btnClick",
                   "send " + UI + " ShowCollegeXQPanel true");
            Assert.Equal("2024年6月30日 建成", run.Text(UI + "/collegeXQPanel/itemParent/Item/typeT"));
            Assert.Equal("教师:30", run.Text(UI + "/collegeXQPanel/itemParent/Item/lsT"));
            Assert.Equal("理学院", run.Text(UI + "/collegeXQPanel/itemParent/Item(Clone)/nameT"));
            Assert.Equal("建设中", run.Text(UI + "/collegeXQPanel/itemParent/Item(Clone)/typeT"));
            // Details on the building college are refused with a prompt, while the finished one
            // reopens the college screen.
            run.Do("send " + UI + "/collegeXQPanel/itemParent/Item(Clone)/XQBtn btnClick");
            Assert.Equal("学院正在建设中", run.Text(Prompt));
            run.Do("send " + UI + "/collegeXQPanel/itemParent/Item/XQBtn btnClick");
            Assert.Equal("文学院", run.Text(Col + "/title"));
            Assert.True(Engine.Resolve(Col).gameObject.activeSelf);
            // the overview tab with no teaching shortage hides only the shortage box
            run.Do("send " + Col + " XQClick");
            Assert.True(Engine.Resolve(Col).gameObject.activeSelf);
            run.AssertNoExceptions();
        }

        /// <summary>
        /// Hires teachers in bulk through the 社会招聘 and 校园招聘 sheets, checking the kind cost and how
        /// many land at each teacher level.
        /// </summary>
        [Fact]
        public void BulkHiring_ChargesTheKindCostAndHiresPerLevel()
        {
            const string Rows = Col + "/zpPanel/Scroll_ZP/Viewport/Content/";
            const string Tip = Col + "/recruitTipPanel/";
            var run = Built();
            // Item is 校园招聘, Item(Clone) 社会招聘 and Item(Clone)[1] the headhunting kind used in the
            // next test.
            run.Do("send " + Col + " ZPClick");
            Assert.Equal("社会招聘", run.Text(Rows + "Item(Clone)/nameT"));
            Assert.Equal("花费：5万", run.Text(Rows + "Item(Clone)/hfT"));

            // One unit under the 50,000 kind cost is refused and nothing is taken.
            S.Attr.Money.Value = 49999;
            run.Do("send " + Rows + "Item(Clone)/Btn btnClick");
            Assert.Equal("货币不够", run.Text(TipBody));
            Assert.Equal(49999, Money);

            // the kind cost is taken when the sheet opens; one slider per teacher level
            S.Attr.Money.Value = 1000000;
            run.Do("send " + Rows + "Item(Clone)/Btn btnClick");
            // 1,000,000 − 50,000 = 950,000 as soon as the sheet opens; confirming with every
            // slider at zero is then refused.
            Assert.Equal(950000, Money);
            Assert.Equal("助教", run.Text(Tip + "ItemPanel/Item/nameT"));
            Assert.Equal("讲师", run.Text(Tip + "ItemPanel/Item[1]/nameT"));
            run.Do("send " + Tip + "YesBtn btnClick");
            Assert.Equal("请至少选择一名教师", run.Text(TipBody));

            // Keeps the RecruitItem of the first two rows so their chosen count and visibility can
            // be read after later sheets open.
            var rows = Enumerable.Range(0, 2).Select(i => Engine.Resolve(Tip + "ItemPanel").GetChild(i).GetComponent<RecruitItem>()).ToArray();
            // The row text reads picked/max, so the part after the slash is the most that can be
            // hired at this level.
            int max = int.Parse(run.Text(Tip + "ItemPanel/Item/numberT").Split('/')[1]);
            Assert.InRange(max, 5, 11);
            // Slider 1 picks the full max of 助教 and 0.01 on the 讲师 row must come to exactly one;
            // RecruitSlider makes each row read its slider.
            run.Do("set " + Tip + "ItemPanel/Item/Slider 1", "send " + Tip + "ItemPanel/Item RecruitSlider",
                   "set " + Tip + "ItemPanel/Item[1]/Slider 0.01", "send " + Tip + "ItemPanel/Item[1] RecruitSlider");
            Assert.Equal(max + "/" + max, run.Text(Tip + "ItemPanel/Item/numberT"));
            Assert.Equal(1, rows[1].recruitXZ);
            run.Do("send " + Tip + "YesBtn btnClick");
            Assert.Equal("操作成功", run.Text(Prompt));
            // 助教 go from 10 to 10 + max, 讲师 gain one, and the HUD shows 17 + max + 1; money stays
            // 950,000, so confirming charges nothing more.
            Assert.Equal(10 + max, Arts.TeacherMgr.GetCount(1));
            Assert.Equal(6, Arts.TeacherMgr.GetCount(2));
            Assert.Equal("教师:" + (17 + max + 1), run.Text(GameRun.Hud + "/TeacherText"));
            Assert.Equal(950000, Money);

            // 校园招聘 (free) then 社会招聘 again: each sheet opens at 0 on its rows; moving a slider updates its row
            run.Do("send " + Rows + "Item/Btn btnClick");
            Assert.False(rows[1].gameObject.activeSelf);
            string[] campus = run.Text(Tip + "ItemPanel/Item/numberT").Split('/');
            Assert.Equal("0", campus[0]);
            run.Do("set " + Tip + "ItemPanel/Item/Slider 1", "send " + Tip + "YesBtn btnClick");
            Assert.Equal(10 + max + int.Parse(campus[1]), Arts.TeacherMgr.GetCount(1));
            Assert.Equal(6, Arts.TeacherMgr.GetCount(2)); // the hidden 讲师 row hires nobody
            // Reopening 社会招聘 resets both rows to 0 and takes another 50,000: 950,000 − 50,000 =
            // 900,000.
            run.Do("send " + Rows + "Item(Clone)/Btn btnClick");
            Assert.StartsWith("0/", run.Text(Tip + "ItemPanel/Item/numberT"));
            Assert.StartsWith("0/", run.Text(Tip + "ItemPanel/Item[1]/numberT"));
            Assert.Equal(900000, Money);
            run.AssertNoExceptions();
        }

        /// <summary>
        /// Hires one candidate from the headhunting pool for three times the wage and checks that
        /// the pool and its list shrink.
        /// </summary>
        [Fact]
        public void Headhunting_HiresACandidateForThreeTimesItsWage()
        {
            const string Rows = Col + "/recruitNPCPanel/Scroll View/Viewport/Content/";
            var run = Built();
            run.Do("send " + Col + " ZPClick", "send " + Col + "/zpPanel/Scroll_ZP/Viewport/Content/Item(Clone)[1]/Btn btnClick");
            var pool = Arts.RecruitMgr.Npcs.Datas;
            Assert.Equal(3, pool.Count);
            TeacherNpc npc = pool.First().Value;
            Assert.Equal(npc.Name, run.Text(Rows + "Item/nameT"));
            Assert.Equal("猎头费：" + DescribeTool.ValueAddUnit(npc.Wage * 3), run.Text(Rows + "Item/yxT"));

            S.Attr.Money.Value = npc.Wage * 3 - 1;
            // Paths holding a space, here Scroll View, are quoted so send takes the whole path as
            // one argument.
            run.Do("send \"" + Rows + "Item/Button\" btnClick");
            Assert.Equal("确定聘请这位教师吗？", run.Text("TipsPanel/twoPanel/Body"));
            // The hire goes through a confirm; one unit short is refused only after confirming,
            // and the pool keeps all three.
            run.Do("click TipsPanel/twoPanel/YesBtn");
            Assert.Equal("货币不够", run.Text(TipBody));
            Assert.Equal(3, pool.Count);

            S.Attr.Money.Value = npc.Wage * 3;
            run.Do("wait 0.5", "send \"" + Rows + "Item/Button\" btnClick", "click TipsPanel/twoPanel/YesBtn");
            Assert.Equal(0, Money);
            Assert.Equal(2, pool.Count);
            // Assert.Same checks that the very candidate object now sits among the college's
            // teachers; the level-3 count becomes 3.
            Assert.Same(npc, Arts.TeacherMgr.Npcs.GetData(npc.Ident));
            Assert.Equal(3, Arts.TeacherMgr.GetCount(3));
            // The list redraws from the smaller pool: its first row shows the new first candidate
            // and the third row is hidden.
            Assert.Equal(pool.First().Value.Name, run.Text(Rows + "Item/nameT"));
            Assert.False(Engine.Resolve(Rows + "Item(Clone)[1]").gameObject.activeSelf);
            run.AssertNoExceptions();
        }

        /// <summary>
        /// Dismisses 助教 by count, with compensation and a drop in teacher feeling, then one named
        /// professor for three times the wage.
        /// </summary>
        [Fact]
        public void Dismissing_ByLevelAndByName()
        {
            const string T = Col + "/teacherXQPanel";
            var run = Built();
            run.Do("send " + Col + " JSClick");
            Assert.Equal("总数：17", run.Text(T + "/allText"));
            Assert.Equal("人数：10", run.Text(T + "/itemParent/Item/numberT"));

            // 助教: wage 6000, fire_cost 2, fire_feel 1
            run.Do("send " + T + "/itemParent/Item/jgBtn btnClick", "send " + T + "/tipPanel/YesBtn btnClick");
            Assert.Equal("请至少选择一名教师", run.Text(TipBody));
            // Slider 0.5 of 10 助教 gives 5; compensation is 5 × 6000 × 2 = 60,000, shown as 6万, and
            // feeling falls by 5 × 1 = 5.
            run.Do("set " + T + "/nSlider 0.5", "send " + T + " ChangeSlider");
            Assert.Equal("5/10", run.Text(T + "/tipPanel/Body"));
            Assert.Equal("需支付：6万  教师看法变化：-5", run.Text(T + "/tipPanel/jyText"));
            long money = Money;
            run.Do("send " + T + "/tipPanel/YesBtn btnClick");
            Assert.Equal("解聘成功", run.Text(Prompt));
            Assert.Equal(money - 60000, Money);
            Assert.Equal(5, Arts.TeacherMgr.GetCount(1));
            Assert.Equal(-5f, Arts.TeacherMgr.Attr.Feel);
            Assert.Equal("人数：5", run.Text(T + "/itemParent/Item/numberT"));

            // more than employed, and not enough money for the compensation
            Assert.Equal(ConfigType.ErrorCode.数量不够, Arts.TeacherMgr.FireStat(1, 6));
            // 6000 × 2 × 5 − 1 = 59,999, one short of firing all five left, so the slider at 1 is
            // refused and the count stays 5.
            S.Attr.Money.Value = 6000 * 2 * 5 - 1;
            run.Do("send " + T + "/itemParent/Item/jgBtn btnClick", "set " + T + "/nSlider 1", "send " + T + " ChangeSlider",
                   "send " + T + "/tipPanel/YesBtn btnClick");
            Assert.Equal("货币不够", run.Text(TipBody));
            Assert.Equal(5, Arts.TeacherMgr.GetCount(1));

            // a professor by name: wage × 3 after a confirm
            S.Attr.Money.Value = 1000000;
            // The first named teacher in the data is the first row of the named list, opened from
            // the third row of the levels list.
            TeacherNpc prof = Arts.TeacherMgr.Npcs.Datas.Values.First();
            run.Do("send " + T + "/itemParent/Item(Clone)[1]/jgBtn btnClick");
            Assert.Equal(prof.Name, run.Text(T + "/npcPanel/Scroll View/Viewport/Content/Item/nameT"));
            Assert.Equal("暂无科研任务", run.Text(T + "/npcPanel/Scroll View/Viewport/Content/Item/yxT"));
            run.Do("send \"" + T + "/npcPanel/Scroll View/Viewport/Content/Item/Button\" btnClick");
            Assert.Equal("解聘这位教师需要支付" + DescribeTool.ValueAddUnit(prof.Wage * 3) + "补偿金，确定吗？", run.Text("TipsPanel/twoPanel/Body"));
            run.Do("click TipsPanel/twoPanel/YesBtn");
            // The fee comes out of the 1,000,000 just set and the teacher leaves the data; 17 − 5
            // − 1 leaves the total at 11.
            Assert.Equal(1000000 - prof.Wage * 3, Money);
            Assert.Null(Arts.TeacherMgr.Npcs.GetData(prof.Ident));
            Assert.Equal("总数：11", run.Text(T + "/allText"));
            run.AssertNoExceptions();
        }

        /// <summary>
        /// Checks the student screens before and after the summer enrolment: counts by grade, the
        /// score bands and the study value.
        /// </summary>
        [Fact]
        public void Students_CountsByGradeAndLevelAfterEnrolment()
        {
            const string X = Col + "/studentXQPanel";
            var run = Built();
            run.Do("send " + Col + " XSClick");
            Assert.Equal("总数：0", run.Text(X + "/bkParent/Item/allT"));
            Assert.Equal("看法：0", run.Text(X + "/bkParent/Item/kfT"));

            // through the summer's enrolment (plans at their maximum) to the first term
            run.Days(62, true);
            Assert.Equal("2024年9月1日", run.Text(GameRun.Hud + "/TimeText"));
            run.Do("send " + UI + " ShowCollegePanel true 1", "send " + Col + " XSClick");
            // GetCount(1, 1) is the level-1 first-grade count; the second grade row is still
            // empty.
            int first = Arts.StudentMgr.GetCount(1, 1);
            Assert.True(first > 0);
            Assert.Equal("文学院 学生", run.Text(X + "/title"));
            Assert.Equal("总数：" + first, run.Text(X + "/bkParent/Item/allT"));
            Assert.Equal("总数：0", run.Text(X + "/bkParent/Item[1]/allT"));
            int banded = 0;
            // Each band text reads label:count; the six counts together must equal the first
            // grade's total, so no student falls outside a band.
            foreach (string band in new[] { "sT", "aT", "bT", "cT", "dT", "eT" })
            {
                banded += int.Parse(run.Text(X + "/bkParent/Item/" + band).Split(':')[1]);
            }
            Assert.Equal(first, banded);
            StudentData cohort = Arts.StudentMgr.GetDataEx(1, 1);
            // The shown study value is the cohort's Study attribute cut to an integer.
            Assert.Equal("学习：" + (int)cohort.Attr.Study, run.Text(X + "/bkParent/Item/xxT"));
            run.Do("send " + X + " YJSClick");
            // YJSClick switches to level 2; its total and the HUD student count are both matched
            // against data counts.
            Assert.Equal("总数：" + Arts.StudentMgr.GetCount(2), run.Text(X + "/allText"));
            Assert.Equal("学生:" + S.CollegeMgr.GetStuCount(), run.Text(GameRun.Hud + "/StudentText"));
            run.AssertNoExceptions();
        }

        /// <summary>
        /// Opens the college's first major: its charge, ten days of opening and the score it adds.
        /// </summary>
        [Fact]
        public void OpenMajor_PaysAndOpensAfterItsDays()
        {
            const string Row = Col + "/majorPanel/Scroll View/Viewport/Content/Item/";
            var run = Built();
            run.Do("send " + Col + " ShowMajor");
            Assert.Equal("汉语言文学", run.Text(Row + "nameT"));
            Assert.Equal("花费：30万", run.Text(Row + "cionT"));
            Assert.Equal("开设", run.Text(Row + "Button/Text"));

            // One unit under the 300,000 cost is refused; the exact cost leaves 0 and puts major
            // 11 into Opening with 10 days left.
            S.Attr.Money.Value = 299999;
            run.Do("send \"" + Row + "Button\" btnClick");
            Assert.Equal("货币不够", run.Text(TipBody));
            S.Attr.Money.Value = 300000;
            run.Do("send \"" + Row + "Button\" btnClick");
            Assert.Equal(0, Money);
            Assert.Equal(SubjectState.Opening, Arts.SubjectMgr.GetData(11).State);
            Assert.Equal("剩余10天", run.Text(Row + "Button/Text"));
            run.Do("send \"" + Row + "Button\" btnClick");
            Assert.Equal("不能开设", run.Text(TipBody));

            // After 9 days it is still opening and the 10th opens it; the reopened list shows 已开设
            // and the majors' score is 20.
            run.Days(9);
            Assert.Equal(SubjectState.Opening, Arts.SubjectMgr.GetData(11).State);
            run.Days(1);
            Assert.Equal(SubjectState.Opened, Arts.SubjectMgr.GetData(11).State);
            run.Do("send " + UI + " ShowCollegePanel true 1", "send " + Col + " ShowMajor");
            Assert.Equal("已开设", run.Text(Row + "Button/Text"));
            Assert.Equal(20, Arts.SubjectMgr.Score);
            run.AssertNoExceptions();
        }

        /// <summary>
        /// Follows elective progress from the summer into the first term until one elective
        /// unlocks.
        /// </summary>
        [Fact]
        public void Electives_UnlockDuringTeaching()
        {
            const string Rows = Col + "/xxkPanel/Scroll View/Viewport/Content/";
            var run = Built();
            run.Do("send " + Col + " ShowXXKPanel");
            Assert.Equal("下一门选修课进度：0%", run.Text(Rows + "Item(Clone)/nameT"));

            // progress only while teaching: nothing over the summer, then 10 points a day
            run.Days(61);
            Assert.Equal(0, Arts.ElectivMgr.Progress);
            run.Days(5);
            Assert.InRange(Arts.ElectivMgr.Progress, 1, 25);
            // Days pass one at a time, at most 40, until an elective appears, and exactly one must
            // have appeared.
            for (int i = 0; i < 40 && Arts.ElectivMgr.Info.Datas.Count == 0; i++) { run.Days(1); }
            var unlocked = Arts.ElectivMgr.Info.Datas.Single();
            Assert.Contains(unlocked.Key, new[] { 11, 12 });
            run.Do("send " + UI + " ShowCollegePanel true 1", "send " + Col + " ShowXXKPanel");
            Assert.Equal(ConfManager.Instance.ElectivItem1s[unlocked.Key].name, run.Text(Rows + "Item/nameT"));
            // The stored value splits into three fields: value / 10000, value / 100 % 100 and
            // value % 100, without zero padding; 123456 reads 12/34/56 and 120305 reads 12/3/5.
            Assert.Equal(unlocked.Value / 10000 + "/" + unlocked.Value / 100 % 100 + "/" + unlocked.Value % 100, run.Text(Rows + "Item/timeT"));
            Assert.StartsWith("下一门选修课进度：", run.Text(Rows + "Item(Clone)[1]/nameT"));
            run.AssertNoExceptions();
        }

        /// <summary>
        /// Builds the college's lab, upgrades it to the top level, then builds its other facility
        /// until nothing is left to build.
        /// </summary>
        [Fact]
        public void Facilities_BuildThenUpgrade()
        {
            const string F = Col + "/facilitiesPanel";
            var run = Built();
            // SSXQClick opens facilities and CreatBtn lists what can be built, first 实验室 at
            // 500,000.
            run.Do("send " + Col + " SSXQClick", "send " + F + " CreatBtn");
            Assert.Equal("实验室", run.Text(F + "/creatParent/Item/nameT"));
            Assert.Equal("花费：50万", run.Text(F + "/creatParent/Item/cionT"));
            long money = Money;
            run.Do("send " + F + "/creatParent/Item/Button btnClick");
            Assert.Equal("已开始建设", run.Text(Prompt));
            Assert.Equal(money - 500000, Money);
            Assert.Equal("建造", run.Text(F + "/itemParent/Item/SJBtn/Text"));
            Assert.Equal("剩余10天", run.Text(F + "/itemParent/Item/SJBtn/timeT"));

            // Ten days finish the build at level 1 with a monthly upkeep of 5000, shown on the
            // facilities panel and the overview.
            run.Days(10);
            CbuildData lab = Arts.CbuildMgr.GetData(11);
            Assert.Equal(1, lab.Level);
            run.Do("send " + UI + " ShowCollegePanel true 1", "send " + Col + " SSXQClick");
            Assert.Equal("等级：1", run.Text(F + "/itemParent/Item/djT"));
            Assert.Equal("月维护费：5000", run.Text(F + "/UpkeepText"));
            Assert.Equal("维护费：5000", run.Text(Col + "/ssItem/whT"));

            // The upgrade to level 2 costs 400,000: one unit under is refused, the exact sum
            // leaves 0, and ten days later the level is 2.
            S.Attr.Money.Value = 399999;
            run.Do("send " + F + "/itemParent/Item/SJBtn btnClick");
            Assert.Equal("货币不够", run.Text(TipBody));
            S.Attr.Money.Value = 400000;
            run.Do("send " + F + "/itemParent/Item/SJBtn btnClick");
            Assert.Equal(0, Money);
            Assert.Equal("升级中", run.Text(F + "/itemParent/Item/SJBtn/Text"));
            run.Days(10);
            Assert.Equal(2, lab.Level);

            // level 3 is the top: its upgrade cost shows 0 and the button is off
            S.Attr.Money.Value = 800000;
            run.Do("send " + UI + " ShowCollegePanel true 1", "send " + Col + " SSXQClick", "send " + F + "/itemParent/Item/SJBtn btnClick");
            Assert.Equal(0, Money);
            run.Days(20);
            Assert.Equal(3, lab.Level);
            run.Do("send " + UI + " ShowCollegePanel true 1", "send " + Col + " SSXQClick");
            Assert.Equal("已满级", run.Text(F + "/itemParent/Item/SJBtn/Text"));
            Assert.Equal("升级费用：0", run.Text(F + "/itemParent/Item/levelT"));
            Assert.False(Engine.Resolve(F + "/itemParent/Item/SJBtn").GetComponent<UnityEngine.UI.Button>().interactable);
            Assert.Equal(ConfigType.ErrorCode.已最高等级, lab.CanUpgrade());

            // with both of its facilities built nothing is left to build
            S.Attr.Money.Value = 800000;
            // 教学楼 takes the 800,000 set, leaving 0; opening the build list again gives the prompt
            // that nothing is left.
            run.Do("send " + UI + " ShowCollegePanel true 1", "send " + Col + " SSXQClick", "send " + F + " CreatBtn");
            Assert.Equal("教学楼", run.Text(F + "/creatParent/Item/nameT"));
            run.Do("send " + F + "/creatParent/Item/Button btnClick", "send " + F + " CreatBtn");
            Assert.Equal(0, Money);
            Assert.Equal("没有可以建设的项目了", run.Text(Prompt));
            run.AssertNoExceptions();
        }

        /// <summary>
        /// Runs a self-funded project, pauses it for a refund of what is left and resumes it at the
        /// cost of the remaining points.
        /// </summary>
        [Fact]
        public void Research_SelfFundedPauseRefundsAndResumeChargesTheRest()
        {
            const string R = Col + "/researchpanel";
            const string Tip = R + "/tipPanel";
            var run = Built();
            run.Do("send " + Col + " KYClick");
            Assert.Equal("古籍整理研究", run.Text(R + "/wwcParent/Item/nameT"));
            Assert.Equal("经费：20万", run.Text(R + "/wwcParent/Item/fundsT"));

            // a lead teacher must be picked first; only the college's professors are offered
            run.Do("send " + R + "/wwcParent/Item/jfBtn btnClick", "send " + Tip + "/YesBtn btnClick");
            Assert.Equal("请先选择项目负责人", run.Text(Prompt));
            // The first of GetFreeNpcs is the first row offered; choosing him fills the lead box
            // before confirming.
            TeacherNpc lead = Arts.TeacherMgr.GetFreeNpcs()[0];
            Assert.Equal(lead.Name, run.Text(Tip + "/Scroll/Viewport/Content/Item/nameT"));
            run.Do("send " + Tip + "/Scroll/Viewport/Content/Item/Button btnClick");
            Assert.Equal(lead.Name, run.Text(Tip + "/fzrPanel/nameT"));
            long money = Money;
            // Confirming takes the 200,000 fund and records the lead on project 11; CanStart then
            // reports it already started.
            run.Do("send " + Tip + "/YesBtn btnClick");
            Assert.Equal(money - 200000, Money);
            ProjectData project = Arts.ProjectMgr.GetData(11);
            Assert.Equal(lead.Ident, project.Master);
            Assert.Equal("负责人：" + lead.Name, run.Text(R + "/yksParent/Item/responsiT"));
            Assert.Equal("暂停", run.Text(R + "/yksParent/Item/zzBtn/Text"));
            Assert.Equal(ConfigType.ErrorCode.已经开始了, Arts.ProjectMgr.CanStart(11));

            // each day the lead adds his points at 100 a point from the project's money (a skill
            // bonus on top is free)
            run.Days(3);
            Assert.True(project.Point >= 3 * lead.Point);
            // Three days use 3 × lead.Point × 100 of the fund; a Point of 50 uses 15,000, leaving
            // 185,000, while the points may run higher.
            Assert.Equal(200000 - 3 * lead.Point * 100, project.Rest);

            // paused: the rest comes back; resumed: what the remaining points need is charged
            run.Do("send " + UI + " ShowCollegePanel true 1", "send " + Col + " KYClick");
            // Rest and money are read just before pausing, so the refund can be matched as money +
            // rest, with the lead cleared.
            long rest = project.Rest;
            money = Money;
            run.Do("send " + R + "/yksParent/Item/zzBtn btnClick");
            Assert.Equal(ProjectState.Pause, project.State);
            Assert.Equal(money + rest, Money);
            Assert.Equal("继续", run.Text(R + "/yksParent/Item/zzBtn/Text"));
            Assert.Equal("负责人：无", run.Text(R + "/yksParent/Item/responsiT"));

            // The project needs 2000 points at 100 a point, rounded up; a Point of 150.5 gives
            // ceil(184,950) = 184,950.
            long need = (long)System.Math.Ceiling(100 * (2000 - project.Point));
            run.Do("send " + R + "/yksParent/Item/zzBtn btnClick");
            // Resuming shows the amount still needed; picking the lead again and confirming
            // charges it, and Rest becomes exactly that amount.
            Assert.Equal("还需经费：" + DescribeTool.ValueAddUnit(need), run.Text(Tip + "/allText"));
            run.Do("send " + Tip + "/Scroll/Viewport/Content/Item/Button btnClick", "send " + Tip + "/YesBtn btnClick");
            Assert.Equal(ProjectState.Going, project.State);
            Assert.Equal(money + rest - need, Money);
            Assert.Equal(need, project.Rest);
            run.AssertNoExceptions();
        }

        /// <summary>
        /// Declares a project for a grant, runs it to its end and reads its papers on the
        /// achievements screens.
        /// </summary>
        [Fact]
        public void Achievements_PapersOfADeclaredProject()
        {
            const string R = Col + "/researchpanel";
            const string A = UI + "/achievementPanel";
            var run = Built();
            // Before any research both achievement buttons answer with a prompt instead of a
            // panel.
            run.Do("send " + Col + " CJWZClick");
            Assert.Equal("还没有任何成果", run.Text(Prompt));
            run.Do("send " + Col + " CJJXClick");
            Assert.Equal("还没有获得任何奖项", run.Text(Prompt));

            // declared: the grant (20-40% of the fund at school level 1) offsets the fund
            run.Do("send " + Col + " KYClick", "send " + R + "/wwcParent/Item/sbBtn btnClick",
                   "send " + R + "/tipPanel/Scroll/Viewport/Content/Item/Button btnClick");
            long money = Money;
            run.Do("send " + R + "/tipPanel/YesBtn btnClick");
            ProjectData project = Arts.ProjectMgr.GetData(11);
            // At school level 1 the grant is 20–40% of 200,000, so 40,000 to 80,000, and the net
            // charge is 200,000 less the grant.
            Assert.InRange(project.Apply, 40000, 80000);
            Assert.Equal(money - 200000 + project.Apply, Money);
            Assert.Equal("申报成功可获得资助：" + DescribeTool.ValueAddUnit(project.Apply), run.Text(TipBody));

            // Days pass one at a time, at most 110, until the project is Over; it then gives 2
            // papers at level 1 and a projects score of 20.
            for (int i = 0; i < 110 && project.State != ProjectState.Over; i++) { run.Days(1); }
            Assert.Equal(ProjectState.Over, project.State);
            Assert.Equal(2, Arts.Article.Value(1));
            Assert.Equal(20, Arts.ProjectMgr.Score);

            run.Do("send " + UI + " ShowCollegePanel true 1");
            Assert.Equal("文章:2", run.Text(Col + "/cjItem/wzBtn/Text"));
            run.Do("send " + Col + " CJWZClick");
            // The papers list takes level 1's name from ArticleLevels and counts 2, while the next
            // level's row counts 0.
            Assert.Equal(ConfManager.Instance.ArticleLevels[1].name, run.Text(A + "/wzPanel/Viewport/Content/Item/LevelT"));
            Assert.Equal("数量：2", run.Text(A + "/wzPanel/Viewport/Content/Item/NumberT"));
            Assert.Equal("数量：0", run.Text(A + "/wzPanel/Viewport/Content/Item(Clone)/NumberT"));
            run.Do("send " + Col + " CJZLClick");
            Assert.Equal("还没有任何成果", run.Text(Prompt));
            run.AssertNoExceptions();
        }

        /// <summary>
        /// Checks that the score panel's parts add up to the college's score and that the history
        /// has nothing yet.
        /// </summary>
        [Fact]
        public void Score_PartsAddUpAndNoGraduatesYet()
        {
            var run = Built();
            run.Do("send " + Col + " ShowScorePanel");
            // show prints one line per object as path: text, so the lines can be searched and
            // parsed.
            string[] rows = run.Do("show " + Col + "/nScorePanel/zpParent").Split('\n');
            Assert.Contains(Col + "/nScorePanel/zpParent/Item(Clone)[4]/nameT: 师资力量", rows);
            Assert.Contains(Col + "/nScorePanel/zpParent/Item(Clone)[4]/coinT: 45", rows);
            // Each coinT line is parsed after ": "; there must be 8 parts summing to Arts.Score,
            // 45 here, all of it from 师资力量.
            var parts = rows.Where(r => r.Contains("/coinT: ")).Select(r => int.Parse(r.Substring(r.IndexOf(": ") + 2))).ToArray();
            Assert.Equal(8, parts.Length);
            Assert.Equal(Arts.Score, parts.Sum());
            Assert.Equal("评分：45", run.Text(Col + "/ScoreBtn/scoreT"));

            run.Do("send " + Col + " HistoryPanel");
            Assert.Equal("暂无记录", run.Text(Prompt));
            run.AssertNoExceptions();
        }

        /// <summary>
        /// Runs the first masters' cohort to graduation and reads its row in the graduate history.
        /// </summary>
        [Fact]
        public void GraduateHistory_AfterTheFirstMastersGraduate()
        {
            const string H = Col + "/nHistoryPanel";
            var run = Built();
            // the first year's enrolment, then three years on to the masters' graduation (6/21)
            run.Days(62, true);
            run.Days(1022);
            Assert.Equal(20270620, S.TimeMgr.CurrentTime);
            run.Days(1);
            // The level-2 cohort keyed by the first enrolment year must have departures and a
            // graduate count.
            StudentData masters = Arts.StudentMgr.GetData(2, 2024);
            Assert.True(masters.Depart > 0 && masters.AllCount > 0);

            run.Do("send " + UI + " ShowCollegePanel true 1", "send " + Col + " HistoryPanel");
            Assert.Equal("暂无记录", run.Text(Prompt));
            run.Do("send " + H + " yjsBtn");
            Assert.Equal("硕士毕业历史", run.Text(H + "/title"));
            Assert.Equal("2024", run.Text(H + "/itemParent/Item/nameT"));
            Assert.Equal("累计毕业：" + masters.AllCount, run.Text(H + "/itemParent/Item/allNumberT"));
            // The employment rate is NfreeRate as a double with two decimals, so 87.5 shows as
            // 87.50%.
            Assert.Equal("就业率：" + System.Convert.ToDouble(masters.NfreeRate).ToString("0.00") + "%", run.Text(H + "/itemParent/Item/jyT"));
            Assert.Equal("平均工资：" + masters.AvgWage, run.Text(H + "/itemParent/Item/salaryT"));
            // Resolve gives null for a second row, so only one graduated year is listed.
            Assert.Null(Engine.Resolve(H + "/itemParent/Item(Clone)"));
            run.AssertNoExceptions();
        }

        /// <summary>
        /// Checks that a second college being built, a major opening and a research project all
        /// continue on the reloaded slot.
        /// </summary>
        [Fact]
        public void Restart_CarriesOnTheCollegesWorkInProgress()
        {
            var run = Built();
            run.Do("send " + UI + " ShowCollegePanel false 1", "click " + Plots + "College11",
                   "send " + UI + "/collegeListPanel/itemParent/Item/openBtn btnClick",
                   "send " + UI + " ShowCollegePanel true 1", "send " + Col + " ShowMajor");
            run.Do("send \"" + Col + "/majorPanel/Scroll View/Viewport/Content/Item/Button\" btnClick");
            run.Do("send " + Col + " KYClick", "send " + Col + "/researchpanel/wwcParent/Item/jfBtn btnClick",
                   "send " + Col + "/researchpanel/tipPanel/Scroll/Viewport/Content/Item/Button btnClick",
                   "send " + Col + "/researchpanel/tipPanel/YesBtn btnClick");
            run.Days(2);
            // Money, the lead and the points are read after two days as the values the reload must
            // give back.
            long money = Money;
            int lead = Arts.ProjectMgr.GetData(11).Master;
            float point = Arts.ProjectMgr.GetData(11).Point;

            // the same device again, continuing the slot
            run = GameRun.Boot(run.PrefsPath);
            run.Do("click " + GameRun.Slots + "OnfileItem(Clone)/Button2", "wait 0.5");
            Assert.Equal(money, Money);
            Assert.Equal(3, S.Guide.Value);
            // Two of 20 build days are gone, so 18 remain and 10% shows; the major has 8 of its 10
            // days left.
            Assert.Equal(18, S.CollegeMgr.GetData(2).Build.Days);
            Assert.Equal("理学院", run.Text(Plots + "College11/jzName/Text"));
            Assert.Equal("进度：10%", run.Text(Plots + "College11/buildSlider/Text"));
            Assert.Equal(8, Arts.SubjectMgr.GetData(11).Days);
            Assert.Equal(lead, Arts.ProjectMgr.GetData(11).Master);
            Assert.Equal(point, Arts.ProjectMgr.GetData(11).Point);
            // One more day moves the build to 17 days and adds project points, so time runs on
            // from the saved state.
            run.Days(1);
            Assert.Equal(17, S.CollegeMgr.GetData(2).Build.Days);
            Assert.True(Arts.ProjectMgr.GetData(11).Point > point);
            run.AssertNoExceptions();
        }

        /// <summary>The whole text at a path, new lines as they are (show prints them as \n).</summary>
        static string Whole(string path) { return Engine.Resolve(path).GetComponent<UnityEngine.UI.Text>().text; }
    }
}
