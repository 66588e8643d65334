/*
 * Plays the stage's event popups end to end on a new school: the month settlement with its bill
 * sheet, the short-of-money branch with bankruptcy and refusal, random incidents and their
 * outcomes, patent sale offers, inspection warnings and fines, and the view buttons of build
 * notifications. Start sets the incident and patent countdowns high so that neither interferes,
 * and a test lowers one to 1 when it wants that popup. Reach advances time in half-second steps,
 * answering and clearing any other popup, until the wanted title shows. Amounts are checked
 * against the school's own income, expense and configuration values.
 */
using System;
using System.Collections.Generic;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using Xunit;

namespace SchoolMaster.Tests
{
    /// <summary>
    /// The event popups: monthly settlement, random incidents, patent sale, inspection warning and
    /// penalty, notification view buttons.
    /// </summary>
    public class PopupTests
    {
        /// <summary>
        /// Popup root; Prompt is the path of the prompt text where notify messages appear.
        /// </summary>
        const string Popup = "GameControl/StagePanel/PopupControl";
        const string Prompt = "PanelAnima/promptText";

        static string Button(int index)
        {
            // Clones after the first are addressed with a bracketed index, so 0 gives
            // "PopupItem(Clone)" and 2 gives "PopupItem(Clone)[2]".
            return Popup + "/ListControl/PopupItem(Clone)" + (index == 0 ? "" : "[" + index + "]");
        }

        static string Title(string key)
        {
            // The configured popup title for an event key, for comparison with the shown text.
            return ConfManager.Instance.FormInfos[key].title;
        }

        /// <summary>The button texts of the popup now shown.</summary>
        static List<string> Buttons(GameRun run)
        {
            var texts = new List<string>();
            // Reads button texts until the first index with no text, so the list stops at the
            // first gap.
            for (int i = 0; run.Text(Button(i) + "/Text") != null; i++) { texts.Add(run.Text(Button(i) + "/Text")); }
            return texts;
        }

        /// <summary>
        /// Lets days pass until a popup of the title shows; any other popup is answered with its
        /// first button and the panel that opens is closed again.
        /// </summary>
        static void Reach(GameRun run, string title, int days = 45)
        {
            // Half-second steps, two per game day at the clock's one day per second, so the
            // default of 45 allows 90 checks.
            for (int i = 0; i < days * 2; i++)
            {
                string shown = run.Text(Popup + "/TitleText");
                if (shown == title) { return; }
                if (shown != null)
                {
                    // Any other popup gets its first button, then every panel is hidden and the
                    // activity panel closed, so nothing blocks the next popup.
                    run.Do("click " + Button(0), "send " + GameRun.UI + " HidAllPanel", "send " + GameRun.UI + "/activityPanel Close");
                }
                run.Do("wait 0.5");
            }
            // Fails with the game date reached and the collected stderr, showing where the search
            // stopped.
            Assert.Fail("no popup " + title + " by " + StageManager.Instance.TimeMgr.CurrentTime + "\n" + run.Errors);
        }

        /// <summary>A new school whose random incidents and patent offers wait, its clock running.</summary>
        static GameRun Start(out SchoolData school)
        {
            var run = GameRun.Boot().NewSchool("明德");
            school = StageManager.Instance.School;
            // High countdowns hold back random incidents and patent offers; a test sets one to 1
            // to bring it due.
            school.Thing.Value = 1000;
            school.Patent.Value = 1000;
            return run;
        }

        [Fact]
        public void MonthSettlementPaysTheBalanceAndItsSheetListsTheLines()
        {
            SchoolData school;
            var run = Start(out school);
            // The settlement popup is up after 1.5 seconds; income and expense are read while it
            // shows.
            run.Do("send " + GameRun.Stage + " StartWork", "wait 1.5");
            long income = school.GetIncome(), expense = school.GetExpend(), money = school.Attr.Money.Value;
            Assert.Equal(Title("MonthSettle"), run.Text(Popup + "/TitleText"));
            // The content opens with this month's income, expense and their difference, each
            // formatted with its unit.
            Assert.StartsWith(string.Format("本月收入{0}，支出{1}，结余{2}。", DescribeTool.ValueAddUnit(income),
                DescribeTool.ValueAddUnit(expense), DescribeTool.ValueAddUnit(income - expense)), run.Text(Popup + "/ContentText"));
            // Three options when the balance can be covered: settle, view bill, seek sponsor.
            Assert.Equal(new List<string> { "结算", "查看账单", "寻求赞助" }, Buttons(run));

            // 查看账单: the sheet opens over the popup, one line per cost or income
            run.Do("click " + Button(1));
            // The dump lists nameT and coinT fields per line; carriage returns are stripped before
            // matching the subsidy name.
            string sheet = run.Do("show " + GameRun.UI + "/payPanel");
            Assert.Contains("nameT: 政府补助\n", sheet.Replace("\r", ""));
            Assert.Contains("coinT: " + DescribeTool.ValueAddUnit(school.GovernMgr.GetSubsidy()), sheet);
            run.Do("send " + GameRun.UI + "/payPanel Close");
            // Closing the sheet returns to the same popup, still unanswered.
            Assert.Equal(Title("MonthSettle"), run.Text(Popup + "/TitleText"));

            run.Do("click " + Button(0), "wait 0.1");
            // Settling adds the balance to the money and records MonthSettle, so no further
            // settlement popup comes in the next three seconds.
            Assert.Equal(money + income - expense, school.Attr.Money.Value);
            Assert.Null(run.Text(Popup + "/TitleText"));
            Assert.True(school.Mtrigg.Exist("MonthSettle"));
            run.Do("wait 3");
            Assert.Null(run.Text(Popup + "/TitleText"));
            run.AssertNoExceptions();
        }

        [Fact]
        public void MonthSettlementShortOfMoneyOffersBankruptcyAndRefusesToSettle()
        {
            SchoolData school;
            var run = Start(out school);
            // Building college 1 queues its build notification, which is reached after the first
            // popup is answered.
            Assert.Equal(ConfigType.ErrorCode.正确, school.CollegeMgr.DoBuild(1, 1));
            run.Do("send " + GameRun.Stage + " StartWork", "wait 1.5", "click " + Button(0));
            Reach(run, Title("CollegeBuild"));
            // 200 assistants hired and every yuan spent: the month's wages exceed any sponsor
            school.CollegeMgr.GetData(1).TeacherMgr.Stat.Append(1, 200);
            school.Attr.Money.Change(-school.Attr.Money.Value);
            long result = school.GetIncome() - school.GetExpend();
            // The check uses the level-1 sponsor amount at index 1 of its list.
            Assert.True(result + ConfManager.Instance.SchoolLevels[1].sponsor_money[1] < 0);

            Reach(run, Title("MonthSettle"));
            // The content ends with the unable-to-settle text, and the options shrink to
            // bankruptcy and the bill.
            Assert.EndsWith(ConfManager.Instance.GetShowDesc("UnableSettleDesc"), run.Text(Popup + "/ContentText"));
            Assert.Equal(new List<string> { "宣布破产", "查看账单" }, Buttons(run));
            run.Do("click " + Button(1));
            // The bill's wage line equals the teacher wages, now raised by the added assistants.
            Assert.Contains("coinT: " + DescribeTool.ValueAddUnit(school.CollegeMgr.GetTchWage()), run.Do("show " + GameRun.UI + "/payPanel"));
            run.Do("send " + GameRun.UI + "/payPanel Close");

            // 宣布破产: the stage stops and the start screen comes back, the save kept
            run.Do("click " + Button(0), "wait 1");
            Assert.Equal("明德", run.Text(GameRun.Slots + "OnfileItem(Clone)/Text1"));
            Assert.Null(run.Text(GameRun.Hud + "/TimeText"));

            // continued with a sponsor already taken this month: settle is offered and refused
            run.Do("click " + GameRun.Slots + "OnfileItem(Clone)/Button2", "wait 1");
            // Continuing the save builds a new SchoolData, so the reference must be fetched again.
            school = StageManager.Instance.School;
            // A sponsor marked as taken this month removes the sponsor option.
            school.Sponsor.Value = 1;
            run.Do("send " + GameRun.Stage + " StartWork");
            Reach(run, Title("MonthSettle"), 5);
            Assert.Equal(new List<string> { "结算", "查看账单" }, Buttons(run));
            result = school.GetIncome() - school.GetExpend();
            run.Do("click " + Button(0));
            // The refusal fills the shortfall, the negated result, into SettleError; money stays
            // at zero, the popup stays up and MonthSettle is not recorded.
            Assert.Equal(string.Format(ConfManager.Instance.GetShowDesc("SettleError"), -result), run.Text(Prompt));
            Assert.Equal(0, school.Attr.Money.Value);
            Assert.Equal(Title("MonthSettle"), run.Text(Popup + "/TitleText"));
            Assert.False(school.Mtrigg.Exist("MonthSettle"));
            run.AssertNoExceptions();
        }

        [Fact]
        public void MonthSettlementShowsOnceWhenAnotherPopupHeldItsDay()
        {
            SchoolData school;
            var run = Start(out school);
            // From 8/31 the next day is 9/1, when term start and settlement fall together; the
            // settlement must still show exactly once after term start is answered.
            StageManager.Instance.TimeMgr.Init(2024, 8, 31);
            run.Do("send " + GameRun.Stage + " StartWork");
            Reach(run, Title("Teach1Start"), 2);
            run.Do("click " + Button(0));
            Reach(run, Title("MonthSettle"), 3);
            long money = school.Attr.Money.Value, result = school.GetIncome() - school.GetExpend();
            // After settling, two more seconds bring no popup, and the money grew once by the
            // result.
            run.Do("click " + Button(0), "wait 2");
            Assert.Null(run.Text(Popup + "/TitleText"));
            Assert.Equal(money + result, school.Attr.Money.Value);
            run.AssertNoExceptions();
        }

        [Fact]
        public void RandomIncidentAppliesTheOutcomeOfTheChosenOption()
        {
            SchoolData school;
            var run = Start(out school);
            run.Do("send " + GameRun.Stage + " StartWork", "wait 1.5", "click " + Button(0));
            // the cooldown runs out: out of term and without a college only 校友捐赠 qualifies
            school.Thing.Value = 1;
            // The incident's table row supplies the expected title, text and options.
            ThingItem item = ConfManager.Instance.ThingItems[1];
            Reach(run, item.name, 3);
            Assert.Equal(item.desc, run.Text(Popup + "/ContentText"));
            Assert.Equal(item.opts, Buttons(run));
            long money = school.Attr.Money.Value;

            run.Do("click " + Button(0));
            // The outcome entry found by keys 1 and 1, first element; the first effect of its bid
            // holds the money change.
            ThingBack back = ConfManager.Instance.ThingBack2s[1][1][0];
            Assert.Equal(money + ConfManager.Instance.ThingEffcs[back.bid][0].value, school.Attr.Money.Value);
            Assert.Equal(back.desc, run.Text(Popup + "/ContentText"));
            // A second click closes the outcome and shows its notify text as a prompt.
            run.Do("click " + Button(0));
            Assert.Equal(back.notify, run.Text(Prompt));
            Assert.Null(run.Text(Popup + "/TitleText"));
            // After an incident, the countdown restarts between the configured minimum and
            // maximum.
            Assert.InRange(school.Thing.Value, ConfManager.Instance.GetConstInt("ThingCDTimeMin"), ConfManager.Instance.GetConstInt("ThingCDTimeMax"));
            run.AssertNoExceptions();
        }

        /// <summary>
        /// Queues a ThingCalc event directly, with an incident id and the object its condition
        /// picked, without waiting for the countdown.
        /// </summary>
        static void QueueThing(int id, object obj)
        {
            EventInfo evt = StageManager.Instance.EventMgr.AllocEvent();
            evt.args["id"] = id;
            evt.args["obj"] = obj;
            evt.name = "ThingCalc";
            StageManager.Instance.EventMgr.AppendEvent(evt);
        }

        [Fact]
        public void RandomIncidentRechecksItsConditionsAndActsOnTheCollegeItPicked()
        {
            SchoolData school;
            var run = Start(out school);
            run.Do("send " + GameRun.Stage + " StartWork", "wait 1.5", "click " + Button(0));
            school.Thing.Value = 1000;

            // 食堂投诉 needs term time: out of term it is dropped, nothing shown or counted
            QueueThing(2, new object());
            run.Do("wait 1.5");
            Assert.Null(run.Text(Popup + "/TitleText"));
            Assert.Equal(0, school.RecordMgr.Thing.Get(2));

            // 学术会议 on the college its condition picked: money −10万, that college's impact +10
            Assert.Equal(ConfigType.ErrorCode.正确, school.CollegeMgr.DoBuild(1, 1));
            CollegeData college = school.CollegeMgr.GetData(1);
            // Incident 3 is given this college, so its effects land on it.
            QueueThing(3, college);
            Reach(run, ConfManager.Instance.ThingItems[3].name, 2);
            int impact = college.Attr.Impact.Value;
            long money = school.Attr.Money.Value;
            // The first click picks the option, the second closes the outcome.
            run.Do("click " + Button(0), "click " + Button(0));
            Assert.Equal(money - 100000, school.Attr.Money.Value);
            Assert.Equal(impact + 10, college.Attr.Impact.Value);
            // The record counts this incident once.
            Assert.Equal(1, school.RecordMgr.Thing.Get(3));
            Assert.InRange(school.Thing.Value, ConfManager.Instance.GetConstInt("ThingCDTimeMin"), ConfManager.Instance.GetConstInt("ThingCDTimeMax"));
            run.AssertNoExceptions();
        }

        [Fact]
        public void PatentOfferADeclineKeepsThePatentAndASaleIsMadeOnce()
        {
            SchoolData school;
            var run = Start(out school);
            StageManager stage = StageManager.Instance;
            Assert.Equal(ConfigType.ErrorCode.正确, school.CollegeMgr.DoBuild(1, 1));
            PatentData patent = school.CollegeMgr.GetData(1).PatentMgr.GetData(1);
            PatentLevel level = ConfManager.Instance.PatentLevels[1];
            patent.Append(1);                           // a patent from a finished project
            run.Do("send " + GameRun.Stage + " StartWork", "wait 1.5", "click " + Button(0));

            // A patent countdown of 1 brings the offer due within a few days.
            school.Patent.Value = 1;
            Reach(run, Title("PatentSell"), 3);
            Assert.StartsWith("有企业希望购买文学院的一项" + level.name + "，出价", run.Text(Popup + "/ContentText"));
            Assert.Equal(new List<string> { "转让", "拒绝" }, Buttons(run));
            long money = school.Attr.Money.Value;
            // Declining keeps the money, leaves the patent unsold (Apply 0) and restarts the
            // countdown.
            run.Do("click " + Button(1));
            Assert.Equal(money, school.Attr.Money.Value);
            Assert.Equal(0, patent.Apply);
            Assert.InRange(school.Patent.Value, ConfManager.Instance.GetConstInt("PatentCDTimeMin"), ConfManager.Instance.GetConstInt("PatentCDTimeMax"));

            // the next offer waits two days behind another popup: it is still made once
            school.Patent.Value = 1;
            // With events stopped, two Work calls advance the clock while the due offer waits in
            // the queue until Start.
            stage.EventMgr.Stop();
            stage.TimeMgr.Work();
            stage.TimeMgr.Work();
            stage.EventMgr.Start();
            Reach(run, Title("PatentSell"), 1);
            string offer = run.Text(Popup + "/ContentText");
            run.Do("click " + Button(0));
            // The price is the money gained; it lies within the level's bounds, is a multiple of
            // 10000 and matches the figure quoted in the offer.
            long price = school.Attr.Money.Value - money;
            Assert.InRange(price, level.sell_dw, level.sell_up);
            Assert.Equal(0, price % 10000);
            Assert.Contains("出价" + DescribeTool.ValueAddUnit(price) + "，", offer);
            // The sale is stored on the patent: Apply becomes 1 and Money holds the price.
            Assert.Equal(1, patent.Apply);
            Assert.Equal(price, patent.Money);
            run.Do("wait 3");
            Assert.Null(run.Text(Popup + "/TitleText"));

            // nothing left unsold: no offer
            school.Patent.Value = 1;
            run.Do("wait 3");
            Assert.Null(run.Text(Popup + "/TitleText"));
            Assert.Equal(1, patent.Apply);
            run.AssertNoExceptions();
        }

        /// <summary>A college with 500 undergraduates its 17 first teachers cannot teach, in term time.</summary>
        static CollegeData ShortOfTeachers(GameRun run, SchoolData school)
        {
            // Builds college 1, answers the first popup and waits for the build notification.
            Assert.Equal(ConfigType.ErrorCode.正确, school.CollegeMgr.DoBuild(1, 1));
            run.Do("send " + GameRun.Stage + " StartWork", "wait 1.5", "click " + Button(0));
            Reach(run, Title("CollegeBuild"));
            CollegeData college = school.CollegeMgr.GetData(1);
            // 500 students in a new first grade, and Teach set to 1 for term time, make the
            // teacher check fail.
            college.StudentMgr.NewGrade(1).SetInfos(new Dictionary<int, int> { { 1, 500 } }, 5000);
            school.Attr.Teach = 1;
            Assert.False(school.CollegeMgr.TeacherEnough());
            return college;
        }

        [Fact]
        public void InspectionWarnsAndFinesAShortageNotCorrectedInTime()
        {
            SchoolData school;
            var run = Start(out school);
            ShortOfTeachers(run, school);
            WarningData warning = school.WarningMgr.GetData(2);
            WarningKind kind = ConfManager.Instance.WarningKinds[2];

            // The kind-2 warning may take up to 60 days to appear.
            Reach(run, Title("WarnAppear"), 60);
            Assert.Equal(kind.warning_desc, run.Text(Popup + "/ContentText"));
            run.Do("click " + Button(0));
            // Acknowledging starts the correction period with the configured number of days.
            Assert.Equal(kind.correct_days, warning.CorrectDay);

            Reach(run, Title("WarnPunish"));
            // The first fine entry for kind 2 is filled into the uncorrected text.
            int fine = ConfManager.Instance.WarningFines[2][1].fine;
            Assert.Equal(string.Format(kind.ncorrect_desc, DescribeTool.ValueAddUnit(fine)), run.Text(Popup + "/ContentText"));
            Assert.Equal(new List<string> { "缴纳罚款" }, Buttons(run));
            long money = school.Attr.Money.Value;
            run.Do("click " + Button(0));
            Assert.Null(run.Text(Popup + "/TitleText"));
            Assert.Equal(money - fine, school.Attr.Money.Value);
            // Paying subtracts the fine and resets CorrectDay to -1.
            Assert.Equal(-1, warning.CorrectDay);
            run.AssertNoExceptions();
        }

        [Fact]
        public void InspectionRecheckPassesACorrectionAndOffersOnlyBankruptcyForAnUnpaidFine()
        {
            SchoolData school;
            var run = Start(out school);
            ShortOfTeachers(run, school);
            // both corrections started together: the dormitory holds everyone, the teachers stay short
            school.WarningMgr.GetData(1).StartCorrect();
            school.WarningMgr.GetData(2).StartCorrect();
            // Money zeroed, so the kind-2 fine cannot be paid.
            school.Attr.Money.Change(-school.Attr.Money.Value);

            Reach(run, Title("WarnPunish"));
            // The passed recheck shows kind 1's correct text with a single acknowledgement, then
            // clears its CorrectDay.
            Assert.Equal(ConfManager.Instance.WarningKinds[1].correct_desc, run.Text(Popup + "/ContentText"));
            Assert.Equal(new List<string> { "好的" }, Buttons(run));
            run.Do("click " + Button(0));
            Assert.Equal(-1, school.WarningMgr.GetData(1).CorrectDay);

            Reach(run, Title("WarnPunish"), 2);
            // An unpaid fine offers only bankruptcy, which returns to the start screen with the
            // save kept.
            Assert.Equal(new List<string> { "宣布破产" }, Buttons(run));
            run.Do("click " + Button(0), "wait 1");
            Assert.Equal("明德", run.Text(GameRun.Slots + "OnfileItem(Clone)/Text1"));
            run.AssertNoExceptions();
        }

        [Fact]
        public void NotificationViewButtonsOpenTheMatchingPanel()
        {
            SchoolData school;
            var run = Start(out school);
            UIManage ui = UIManage.nInstace;
            // Maps each build or upgrade notification title to the panel its view button should
            // open.
            var panels = new Dictionary<string, FormControl>
            {
                { Title("CollegeBuild"), ui.collegePanel }, { Title("LibraryBuild"), ui.venuePanel },
                { Title("StadiumBuild"), ui.sportVenuePanel }, { Title("ServiceBuild"), ui.servicePanel },
                { Title("LogistcBuild"), ui.adminPanel }, { Title("AssociaBuild"), ui.corporationPanel },
                { Title("CanteenUpgrade"), ui.canteenPanel }, { Title("DormtryUpgrade"), ui.dormitoryPanel },
            };
            // One build per kind, plus one upgrade each for the first canteen and dormitory
            // enumerated, so every mapped notification gets queued.
            Assert.Equal(ConfigType.ErrorCode.正确, school.CollegeMgr.DoBuild(1, 1));
            Assert.Equal(ConfigType.ErrorCode.正确, school.LibraryMgr.DoBuild(1));
            Assert.Equal(ConfigType.ErrorCode.正确, school.StadiumMgr.DoBuild(2));
            Assert.Equal(ConfigType.ErrorCode.正确, school.ServiceMgr.DoBuild(3));
            Assert.Equal(ConfigType.ErrorCode.正确, school.LogistcMgr.DoBuild(2));
            Assert.Equal(ConfigType.ErrorCode.正确, school.AssociaMgr.DoBuild(2));
            foreach (CanteenData canteen in school.CanteenMgr.Datas.Values) { canteen.Upgrade(); break; }
            foreach (DormtryData dorm in school.DormtryMgr.Datas.Values) { dorm.Upgrade(); break; }

            run.Do("send " + GameRun.Stage + " StartWork");
            var seen = new List<string>();
            // Up to 30 seconds; popups not in the map are answered with their first button.
            for (int i = 0; i < 60 && seen.Count < panels.Count; i++)
            {
                run.Do("wait 0.5");
                string title = run.Text(Popup + "/TitleText");
                FormControl panel;
                if (title == null) { continue; }
                if (!panels.TryGetValue(title, out panel))
                {
                    run.Do("click " + Button(0));
                    continue;
                }
                List<string> buttons = Buttons(run);
                // Finds the view button by its text's position; opening the panel leaves the popup
                // shown.
                run.Do("click " + Button(buttons.IndexOf("去看看")));
                Assert.True(panel.gameObject.activeSelf, title);
                Assert.Equal(title, run.Text(Popup + "/TitleText"));
                // Closing the panel also ends the popup and leaves no current event.
                run.Do("send " + GameRun.UI + "/" + panel.name + " Close");
                Assert.Null(run.Text(Popup + "/TitleText"));
                Assert.Null(StageManager.Instance.EventMgr.Current);
                seen.Add(title);
            }
            Assert.Equal(panels.Count, seen.Count);
            run.AssertNoExceptions();
        }
    }
}
