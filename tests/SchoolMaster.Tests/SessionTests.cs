/*
 * Tests that drive the game through text commands ("click", "send", "set", "wait", "show") and
 * check both the scene's texts and the school state held by the StageManager singleton. Expected
 * texts are built from ConfManager tables through Desc rather than written as literals. Opened
 * builds a school that is already past the tutorial. Rows and Amount turn "show" output into
 * name/amount pairs that can be summed. Several tests boot a second run with the first run's
 * PrefsPath and check what that run shows and loads. School re-reads the singleton on every
 * access, so it always refers to the school of the most recent step.
 */
using System;
using System.Collections.Generic;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using Xunit;

namespace SchoolMaster.Tests
{
    /// <summary>The session and the school overview, from the player's start.</summary>
    public class SessionTests
    {
        /// <summary>
        /// First save row under the slot list; the tests append "[1]" to reach the other slot's
        /// row.
        /// </summary>
        const string Row = GameRun.Slots + "OnfileItem(Clone)";
        const string NamePanel = GameRun.UI + "/schoolNamePanel";
        const string Plots = "GameControl/StagePanel/CollegeBtns/";
        const string Popup = "GameControl/StagePanel/PopupControl";
        const string DataPanel = GameRun.UI + "/nSchoolDataPanel";
        const string OneBody = "TipsPanel/onePanel/Scroll/Viewport/Body";

        /// <summary>
        /// Runs the key through the config's show-desc lookup and then LanguageTool, so an expected
        /// text changes together with the tables it comes from.
        /// </summary>
        static string Desc(string key)
        {
            return LanguageTool.Get(ConfManager.Instance.GetShowDesc(key));
        }

        /// <summary>
        /// Not cached: after a second Boot or a Continue it returns the school loaded at that
        /// moment, which the money check at the end of the restart test depends on.
        /// </summary>
        static SchoolData School { get { return StageManager.Instance.School; } }

        /// <summary>
        /// A path that resolves to nothing counts as inactive instead of throwing;
        /// activeInHierarchy is also false when any parent is inactive.
        /// </summary>
        static bool Active(string path)
        {
            Transform t = Engine.Resolve(path);
            return t != null && t.gameObject.activeInHierarchy;
        }

        /// <summary>A new school past the tutorial: 文学院 built on the pointed plot, its popup seen.</summary>
        static GameRun Opened()
        {
            var run = GameRun.Boot().NewSchool("明德");
            // Picks the first popup item and closes the college panel, so every caller starts with
            // no panel open.
            run.FirstCollege().Do("click " + Popup + "/ListControl/PopupItem(Clone)", "send " + GameRun.UI + "/collegePanel Close", "wait 0.2");
            return run;
        }

        /// <summary>An amount as DescribeTool.ValueAddUnit writes it ("9.13万", "5300").</summary>
        static long Amount(string text)
        {
            // LastIndexOf gives -1 when the text has no colon, so colon + 1 is 0 and the whole
            // text is kept; both the full-width and the ASCII colon are accepted.
            int colon = Math.Max(text.LastIndexOf('：'), text.LastIndexOf(':'));
            text = text.Substring(colon + 1);
            // decimal keeps "9.13" exact before scaling: 9.13 × 10000 = 91300. A text that is not
            // a number throws FormatException.
            if (text.EndsWith("万")) { return (long)Math.Round(decimal.Parse(text.TrimEnd('万')) * 10000); }
            return long.Parse(text);
        }

        /// <summary>The rows (nameT, coinT) listed under a parent, in order.</summary>
        static List<KeyValuePair<string, long>> Rows(GameRun run, string parent)
        {
            // Each "show" line has the form "path: value". A coinT line is paired with the last
            // nameT seen before it; a coinT that comes before any nameT gets a null key.
            var rows = new List<KeyValuePair<string, long>>();
            string name = null;
            foreach (string line in run.Do("show " + parent).Split('\n'))
            {
                int colon = line.IndexOf(": ", StringComparison.Ordinal);
                if (colon < 0) { continue; }
                // TrimEnd removes the '\r' left behind when the output uses CRLF line breaks,
                // because the split is on '\n' only.
                string value = line.Substring(colon + 2).TrimEnd('\r');
                if (line.Substring(0, colon).EndsWith("/nameT")) { name = value; }
                else if (line.Substring(0, colon).EndsWith("/coinT")) { rows.Add(new KeyValuePair<string, long>(name, Amount(value))); }
            }
            return rows;
        }

        [Fact]
        public void ASavedSchoolContinuesWhereItStoppedAfterARestart()
        {
            var first = Opened();
            first.Do("wait 2");
            // These values are read before the restart so the continued school can be compared
            // against them.
            long money = School.Attr.Money.Value;
            // The TimeLock suffix is removed because the save row shows only the date.
            string date = first.Text(GameRun.Hud + "/TimeText").Replace(" " + Desc("TimeLock"), "");
            int colleges = School.CollegeMgr.Datas.Count;
            string teachers = first.Text(GameRun.Hud + "/TeacherText");

            var again = GameRun.Boot(first.PrefsPath);
            Assert.Equal("明德", again.Text(Row + "/Text1"));
            Assert.Equal(date, again.Text(Row + "/Text2"));
            Assert.Equal(Desc("ContiDesc"), again.Text(Row + "/Button2/Text"));
            // an empty slot offers only 新建
            Assert.Equal(Desc("NoneData"), again.Text(Row + "[1]/Text3"));
            // An empty slot hides Continue (Button2) and shows only Button3.
            Assert.False(Active(Row + "[1]/Button2"));
            Assert.True(Active(Row + "[1]/Button3"));

            again.Do("click " + Row + "/Button2", "wait 0.1");
            Assert.Equal("明德" + Desc("SchoolDesc"), again.Text(GameRun.Hud + "/NameText"));
            Assert.Equal(money, School.Attr.Money.Value);
            Assert.Equal(DescribeTool.ValueAddUnit(money), again.Text(GameRun.Hud + "/MoneyText"));
            // StartsWith, because the HUD text may carry more after the date.
            Assert.StartsWith(date, again.Text(GameRun.Hud + "/TimeText"));
            Assert.Equal(colleges, School.CollegeMgr.Datas.Count);
            Assert.Equal(teachers, again.Text(GameRun.Hud + "/TeacherText"));
            // A Guide value above COLLEGE means the tutorial was finished before the save.
            Assert.True(School.Guide.Value > (int)BuildingState.COLLEGE);
            again.AssertNoExceptions();
            first.AssertNoExceptions();
        }

        [Fact]
        public void RestartingAnOccupiedSlotAsksFirstAndThenStartsItAfresh()
        {
            var first = Opened();
            // A second school goes into slot 1 on the same prefs, and money1 is read while it is
            // the current school.
            var other = GameRun.Boot(first.PrefsPath).NewSchool("北大", 1);
            long money1 = School.Attr.Money.Value;

            var run = GameRun.Boot(first.PrefsPath);
            // Button1 on an occupied row opens a two-button confirmation instead of acting at
            // once.
            run.Do("click " + Row + "/Button1", "wait 0.5");
            Assert.Equal(Desc("TipsDesc"), run.Text("TipsPanel/twoPanel/Title"));
            Assert.Equal(Desc("TipsDesc10"), run.Text("TipsPanel/twoPanel/Body"));
            // declining keeps the school
            run.Do("send TipsPanel CloseTwoPanel", "wait 0.5");
            Assert.False(Active("TipsPanel/twoPanel"));
            Assert.Equal("明德", run.Text(Row + "/Text1"));

            // Confirming with YesBtn resets slot 0 to a blank school: empty name, SchoolInitMoney,
            // no colleges, Guide 0.
            run.Do("click " + Row + "/Button1", "wait 0.5", "send TipsPanel/twoPanel/YesBtn btnClick", "send TipsPanel CloseTwoPanel", "wait 0.5");
            Assert.True(Active(NamePanel));
            Assert.Equal(string.Empty, School.Attr.Name.Value);
            Assert.Equal(ConfManager.Instance.GetConstInt("SchoolInitMoney"), School.Attr.Money.Value);
            Assert.Empty(School.CollegeMgr.Datas);
            Assert.Equal(0, School.Guide.Value);
            run.NewSchool("清华");
            Assert.Equal("清华" + Desc("SchoolDesc"), run.Text(GameRun.Hud + "/NameText"));

            // the other slot is untouched
            var after = GameRun.Boot(first.PrefsPath);
            Assert.Equal("清华", after.Text(Row + "/Text1"));
            Assert.Equal("北大", after.Text(Row + "[1]/Text1"));
            after.Do("click " + Row + "[1]/Button2", "wait 0.1");
            // Continuing slot 1 restores money1, which shows that restarting slot 0 did not
            // overwrite it.
            Assert.Equal(money1, School.Attr.Money.Value);
            run.AssertNoExceptions();
            other.AssertNoExceptions();
        }

        [Fact]
        public void ANameIsRefusedWhenEmptyWithAnEmojiOrLongerThanFourCharacters()
        {
            var run = GameRun.Boot();
            run.Do("click " + Row + "/Button3", "wait 1");
            Assert.True(Active(NamePanel));

            // Each refusal has its own error text: empty gives CreateError1, an emoji gives
            // CreateError2, five characters give CreateError3.
            run.Do("send " + NamePanel + " YesBtn");
            Assert.Equal(Desc("CreateError1"), run.Text(NamePanel + "/erroTxt"));
            run.Do("set " + NamePanel + "/nInputField 明😀", "send " + NamePanel + " YesBtn");
            Assert.Equal(Desc("CreateError2"), run.Text(NamePanel + "/erroTxt"));
            run.Do("set " + NamePanel + "/nInputField 北京理工大", "send " + NamePanel + " YesBtn");
            Assert.Equal(Desc("CreateError3"), run.Text(NamePanel + "/erroTxt"));
            Assert.True(Active(NamePanel));
            // After the refusals nothing is stored: the name stays empty and Guide stays 0.
            Assert.Equal(string.Empty, School.Attr.Name.Value);
            Assert.Equal(0, School.Guide.Value);

            // Four characters are accepted: the panel closes and Guide moves to NAME.
            run.Do("set " + NamePanel + "/nInputField 北京理工", "send " + NamePanel + " YesBtn", "wait 1");
            Assert.False(Active(NamePanel));
            Assert.Equal("北京理工", School.Attr.Name.Value);
            Assert.Equal((int)BuildingState.NAME, School.Guide.Value);
            Assert.Equal("北京理工" + Desc("SchoolDesc"), run.Text(GameRun.Hud + "/NameText"));
            run.AssertNoExceptions();
        }

        [Fact]
        public void TheTutorialLeadsToTheFirstCollegeAndThenStartsTheClock()
        {
            var run = GameRun.Boot().NewSchool("明德");
            long init = School.Attr.Money.Value;
            Assert.True(Active("GuideControl/BgImg"));
            // The clock stays on the start date while the tutorial runs.
            Assert.Equal("2024年6月30日", run.Text(GameRun.Hud + "/TimeText"));

            run.Do("click " + Plots + "College10", "wait 1");
            string list = GameRun.UI + "/collegeListPanel";
            Assert.True(Active(list));
            // no way out of the list before the first college
            Assert.False(Active(list + "/closeBtn"));
            Assert.Equal("文学院", run.Text(list + "/itemParent/Item/nameT"));
            Assert.Equal(Desc("CostDesc") + "300万", run.Text(list + "/itemParent/Item/jfT"));

            run.Do("send " + list + "/itemParent/Item/openBtn btnClick", "wait 0.5");
            // Opening deducts exactly BuildItem1s[1].build_cost, and Guide moves to COLLEGE.
            Assert.Equal(init - ConfManager.Instance.BuildItem1s[1].build_cost, School.Attr.Money.Value);
            Assert.Equal((int)BuildingState.COLLEGE, School.Guide.Value);
            Assert.True(Active(Plots + "College10/buildSlider"));
            // The date has not moved while the build bar fills.
            Assert.Equal("2024年6月30日", run.Text(GameRun.Hud + "/TimeText"));

            // After 2.5 s the build is Normal, Guide is one step past COLLEGE, the overlay is gone
            // and the clock has passed 20240630.
            run.Do("wait 2.5");
            CollegeData college = School.CollegeMgr.GetData(School.CollegeMgr.Map.Datas[(int)ConfigType.BuildMapID.学院建筑1]);
            Assert.Equal(BuildState.Normal, college.Build.State);
            Assert.Equal((int)BuildingState.COLLEGE + 1, School.Guide.Value);
            Assert.False(Active("GuideControl/BgImg"));
            Assert.False(Active(Plots + "College10/buildSlider"));
            Assert.Equal("文学院", run.Text(Plots + "College10/jzName/Text"));
            Assert.Equal(Desc("TeacherDesc") + ":" + School.CollegeMgr.GetTchCount(), run.Text(GameRun.Hud + "/TeacherText"));
            Assert.True(School.CollegeMgr.GetTchCount() > 0);
            Assert.True(School.TimeMgr.CurrentTime > 20240630);
            run.AssertNoExceptions();
        }

        // A school stopped while its first college's bar fills ends the tutorial when continued
        [Fact]
        public void ASchoolStoppedDuringTheFirstBuildFinishesTheTutorialWhenContinued()
        {
            var first = GameRun.Boot().NewSchool("明德");
            first.Do("click " + Plots + "College10", "wait 0.5",
                     "send " + GameRun.UI + "/collegeListPanel/itemParent/Item/openBtn btnClick", "wait 0.5");
            // The run is stopped with Guide still on COLLEGE, that is, while the bar is still
            // filling.
            Assert.Equal((int)BuildingState.COLLEGE, School.Guide.Value);

            var run = GameRun.Boot(first.PrefsPath);
            // After Continue and 4 s of waiting the tutorial step completes and the CollegeBuild
            // popup title is shown.
            run.Do("click " + Row + "/Button2", "wait 4");
            Assert.Equal((int)BuildingState.COLLEGE + 1, School.Guide.Value);
            Assert.Equal("文学院", run.Text(Plots + "College10/jzName/Text"));
            Assert.Equal(ConfManager.Instance.FormInfos["CollegeBuild"].title, run.Text(Popup + "/TitleText"));
            // Checks that no logged error contains "Exception", instead of calling
            // AssertNoExceptions.
            Assert.DoesNotContain("Exception", run.Errors);
        }

        [Fact]
        public void TheDebugOverlayTogglesAndPrintsOnlyWhileOpen()
        {
            var run = GameRun.Boot();
            Assert.False(Active("DebugControl/PrintPanel"));
            // Printed while the panel is closed; the later check that the text is exactly "调试"
            // shows this line was dropped.
            DebugControl.Instance.Print("隐藏");
            run.Do("send GameControl/StartPanel OnDebugClick");
            Assert.True(Active("DebugControl/PrintPanel"));
            DebugControl.Instance.Print("调试");
            Assert.Equal("调试", run.Text("DebugControl/PrintPanel/PrintText"));
            // A second OnDebugClick closes the panel again.
            run.Do("send GameControl/StartPanel OnDebugClick");
            Assert.False(Active("DebugControl/PrintPanel"));
            run.AssertNoExceptions();
        }

        [Fact]
        public void TheTopBarShowsTheSchoolAndTheNextLevelsConditions()
        {
            var run = Opened();
            Assert.Equal(ConfManager.Instance.SchoolLevels[1].name, run.Text(GameRun.Hud + "/LevelText"));
            Assert.Equal(Desc("CollegeDesc"), run.Text(GameRun.Hud + "/CollegeBtn/Text"));

            run.Do("send " + GameRun.Hud + " LevelBtnClick");
            Assert.Equal(Desc("GradeDesc"), run.Text("TipsPanel/onePanel/Title"));
            string body = run.Text(OneBody);
            Assert.Contains(Desc("GradeBodyDesc1") + ConfManager.Instance.SchoolLevels[2].name, body);
            // one college of two: unmet, in red
            Assert.Contains("<color=#F12D2D>1:" + ConfManager.Instance.SchoolConds[2][1].desc, body);

            // a second college (building) meets the first condition
            run.Do("click " + Plots + "College11", "wait 0.2",
                   "send " + GameRun.UI + "/collegeListPanel/itemParent/Item/openBtn btnClick", "send " + GameRun.Hud + " LevelBtnClick");
            // A college that is still being built already counts toward condition 1, so only
            // condition 2 stays red.
            Assert.Equal(2, School.CollegeMgr.Datas.Count);
            body = run.Text(OneBody);
            Assert.DoesNotContain("<color=#F12D2D>1:", body);
            Assert.Contains("<color=#F12D2D>2:" + ConfManager.Instance.SchoolConds[2][2].desc, body);

            run.Do("send " + GameRun.UI + " ShowMuseumPanel true");
            Assert.Equal(Desc("TipsDesc5"), run.Text("PanelAnima/promptText"));

            // With Level forced to 3, the level dialog shows maxLevelDesc instead of conditions.
            School.Attr.Level.Value = 3;
            run.Do("send " + GameRun.Hud + " LevelBtnClick");
            Assert.Equal(Desc("maxLevelDesc"), run.Text(OneBody));
            run.AssertNoExceptions();
        }

        // The forecast and what it rests on: months left until ExpectCalcMonth times the monthly expense
        [Fact]
        public void TheMoneyWarningShowsWhileMoneyIsBelowTheForecastToTheNewYear()
        {
            var run = Opened();
            string button = GameRun.UI + "/nWarningBtn";
            long expend = School.GetExpend();
            Assert.True(expend > 0);
            Assert.False(Active(button));

            // The asserted multiples fit a count that runs up to August: July gives 1, August
            // gives 0, September gives 11 and March gives 5 months of expense.
            StageManager.Instance.TimeMgr.Init(2024, 7, 20);
            Assert.Equal(expend, School.ExpectFee());
            StageManager.Instance.TimeMgr.Init(2024, 8, 20);
            Assert.Equal(0, School.ExpectFee());
            StageManager.Instance.TimeMgr.Init(2024, 9, 20);
            Assert.Equal(11 * expend, School.ExpectFee());
            StageManager.Instance.TimeMgr.Init(2025, 3, 20);
            long fee = 5 * expend;
            Assert.Equal(fee, School.ExpectFee());

            // The warning hides when money equals the forecast and shows at fee − 1, so it appears
            // only when money is strictly below the forecast.
            School.Attr.Money.Update(fee);
            Assert.False(Active(button));
            School.Attr.Money.Update(fee - 1);
            Assert.True(Active(button));
            run.Do("send " + button + " ClickBtn");
            Assert.Equal(Desc("MoneyWarnTitle"), run.Text("TipsPanel/onePanel/Title"));
            // The body formats MoneyWarnDesc with the forecast written by ValueAddUnit.
            Assert.Equal(string.Format(Desc("MoneyWarnDesc"), DescribeTool.ValueAddUnit(fee)), run.Text(OneBody));
            School.Attr.Money.Update(fee);
            Assert.False(Active(button));
            run.AssertNoExceptions();
        }

        // The sums it shows: upkeep without wages, the score as the sum of its parts
        [Fact]
        public void TheDataCentreShowsEachTabAndTheScoreAddsUpFromItsParts()
        {
            var run = Opened();
            int teachers = School.CollegeMgr.GetTchCount();
            int wage = School.CollegeMgr.GetTchWage();
            run.Do("send " + GameRun.UI + " ShowSchoolDataPanel true", "wait 0.2");
            string stats = DataPanel + "/statisticsPanel";
            Assert.True(Active(stats));
            // The maintenance figure is GetExpend minus the teacher wages, which are shown apart
            // in wagesT.
            Assert.Equal(School.GetExpend() - wage, Amount(run.Text(stats + "/mMaintainT")));
            Assert.Equal(wage, Amount(run.Text(stats + "/wagesT")));
            Assert.Equal(School.GetIncome(), Amount(run.Text(stats + "/profitT")));

            run.Do("send " + stats + " ShowScorePanel");
            long parts = 0;
            // The score rows of the colleges must add up to School.Score exactly.
            foreach (var row in Rows(run, stats + "/nScorePanel/zpParent")) { parts += row.Value; }
            // Rows runs "show" again, so this checks a fresh read of the same list.
            Assert.Contains(Rows(run, stats + "/nScorePanel/zpParent"), r => r.Key == "文学院");
            Assert.Equal(School.Score, parts);
            Assert.Equal(Desc("scoreDesc") + School.Score, run.Text(stats + "/scoreT"));

            run.Do("send " + DataPanel + " LSClick");
            Assert.False(Active(stats));
            Assert.Equal(Desc("TotalDesc") + teachers, run.Text(DataPanel + "/allTeacherPanel/allText"));
            long byLevel = 0;
            foreach (string line in run.Do("show " + DataPanel + "/allTeacherPanel/itemParent").Split('\n'))
            {
                // Amount cuts at the last colon, so a line such as ".../numberT: 5" adds 5.
                if (line.Contains("/numberT: ")) { byLevel += Amount(line); }
            }
            Assert.Equal(teachers, byLevel);

            run.Do("send " + DataPanel + " XSClick");
            // A new school has no students, no research and no electives, so every tab shows 0.
            Assert.Equal(Desc("TotalDesc") + "0", run.Text(DataPanel + "/allStudentXQPanel/allText"));
            run.Do("send " + DataPanel + " KYClick");
            Assert.Equal(Desc("ConductDesc") + ":0", run.Text(DataPanel + "/allResearchXQPanel/jxText"));
            run.Do("send " + DataPanel + " XXKClick");
            Assert.Equal(Desc("NumberDesc") + "0", run.Text(DataPanel + "/electivePanel/allText"));
            run.AssertNoExceptions();
        }

        // The monthly sums: the sheet's cost rows add up to GetExpend, its income rows to GetIncome
        [Fact]
        public void TheIncomeAndExpenseSheetAddsUpToTheMonthlySums()
        {
            var run = Opened();
            run.Do("send " + GameRun.UI + " ShowPayPanel true", "wait 0.2");
            var rows = Rows(run, GameRun.UI + "/payPanel/zpParent");
            var income = new HashSet<string>();
            foreach (SheetItem item in ConfManager.Instance.SheetItems.Values)
            {
                // Sheet items with ids 10 to 14 are treated as income; every other row counts as a
                // cost.
                if (item.id >= 10 && item.id <= 14) { income.Add(item.name); }
            }
            long costs = 0, gains = 0;
            foreach (var row in rows)
            {
                if (income.Contains(row.Key)) { gains += row.Value; } else { costs += row.Value; }
            }
            // The college's cost row is named with the college name followed by
            // SheetItems[8].name.
            Assert.Contains(rows, r => r.Key == "文学院" + ConfManager.Instance.SheetItems[8].name);
            // The sheet has one row for each sheet item.
            Assert.Equal(ConfManager.Instance.SheetItems.Count, rows.Count);
            // The costs may fall short of GetExpend by up to 100 per row, the step of a
            // two-decimal 万 amount such as 9.13万; with 20 rows the gap may be up to 2000. Income
            // must match exactly.
            Assert.InRange(School.GetExpend() - costs, 0, 100 * rows.Count);
            Assert.Equal(School.GetIncome(), gains);
            run.AssertNoExceptions();
        }

        [Fact]
        public void SoundSwitchesAreKeptForTheNextRun()
        {
            var run = GameRun.Boot();
            // At the start the mute buttons are shown and PlayerMusicBtnObj is hidden; clicking
            // both mute buttons swaps them.
            Assert.False(Active("SoundControl/PlayerMusicBtnObj"));
            run.Do("click SoundControl/CleanMusicBtnObj", "click SoundControl/CleanSoundBtnObj");
            Assert.True(Active("SoundControl/PlayerMusicBtnObj"));

            var again = GameRun.Boot(run.PrefsPath);
            Assert.True(Active("SoundControl/PlayerMusicBtnObj"));
            Assert.False(Active("SoundControl/CleanSoundBtnObj"));
            AudioSource[] sources = SoundControl.nInstace.gameObject.GetComponents<AudioSource>();
            // The new run loads both switches as off, so every AudioSource on SoundControl starts
            // at volume 0.
            Assert.All(sources, s => Assert.Equal(0f, s.volume));

            again.Do("click SoundControl/PlayerMusicBtnObj");
            // Turning music back on stores Music = 1 and leaves Sound at 0.
            Assert.Equal(1, PlayerPrefs.GetInt("Music"));
            Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
            // The volumes are compared in GetComponents order: the first source stays muted and
            // the second plays at full volume.
            Assert.Equal(new[] { 0f, 1f }, Array.ConvertAll(sources, s => s.volume));
            again.AssertNoExceptions();
        }
    }
}
