using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

namespace SchoolMaster.Tests
{
    /// <summary>
    /// The game as the player starts it, in this process: the scenes built by the player's own
    /// builders, commands run as typed, their output and stderr collected.
    /// </summary>
    public sealed class GameRun
    {
        public const string Slots = "GameControl/StartPanel/ShowPanel/OnfileControl/ListControl/";
        public const string UI = "GameControl/StagePanel/UIManage";
        public const string Stage = "GameControl/StagePanel/StageManager";
        public const string Hud = "GameControl/StagePanel/LayoutControl";

        readonly StringWriter _out = new StringWriter();
        readonly StringWriter _err = new StringWriter();

        public string PrefsPath { get; private set; }

        /// <summary>Everything written to stderr so far (exceptions, errors of commands).</summary>
        public string Errors { get { return _err.ToString(); } }

        /// <summary>A new prefs file (a new device) unless one is given (the same device again).</summary>
        public static GameRun Boot(string prefs = null, string server = null)
        {
            var run = new GameRun();
            run.PrefsPath = prefs ?? Path.Combine(Path.GetTempPath(), "sm-test-" + Guid.NewGuid().ToString("N") + ".prefs");
            Environment.SetEnvironmentVariable("GAME_SERVER", server);
            PlayerPrefs.FilePath = run.PrefsPath;
            Engine.Reset();
            UnityEngine.Random.InitState(20240630);
            Console.SetError(run._err);
            Scenes.Boot();
            return run;
        }

        /// <summary>Runs command lines; gives what they printed.</summary>
        public string Do(params string[] lines)
        {
            var output = new StringWriter();
            foreach (string line in lines)
            {
                Commands.Execute(line, output, _err);
            }
            return output.ToString();
        }

        /// <summary>The text shown at a path (the first active Text under it).</summary>
        public string Text(string path)
        {
            foreach (string line in Do("show " + path).Split('\n'))
            {
                int colon = line.IndexOf(": ", StringComparison.Ordinal);
                if (colon > 0) { return line.Substring(colon + 2).TrimEnd('\r'); }
            }
            return null;
        }

        /// <summary>A new school in the slot (0-based), named and past its intro, still in the tutorial.</summary>
        public GameRun NewSchool(string name, int slot = 0)
        {
            string row = slot == 0 ? "OnfileItem(Clone)" : "OnfileItem(Clone)[" + slot + "]";
            Do("click " + Slots + row + "/Button3", "wait 1",
               "set " + UI + "/schoolNamePanel/nInputField " + name,
               "send " + UI + "/schoolNamePanel YesBtn", "wait 10");
            return this;
        }

        /// <summary>The tutorial's first college (文学院): the pointed plot, then the list's first college.</summary>
        public GameRun FirstCollege()
        {
            Do("click GameControl/StagePanel/CollegeBtns/College10", "wait 1",
               "send " + UI + "/collegeListPanel/itemParent/Item/openBtn btnClick", "wait 3");
            return this;
        }

        /// <summary>
        /// Runs the clock n game days as a player would: each event popup answered with its first
        /// button and the screen it opens closed again; with enroll, an enrolment plan is
        /// submitted at the sliders' maximum instead.
        /// </summary>
        public void Days(int n, bool enroll = false)
        {
            int passed = 0;
            SchoolMaster.Base.TimeEvent count = () => passed++;
            StageManager.Instance.TimeMgr.OnDayChange += count;
            Do("send " + Stage + " StartWork");
            for (int i = 0; i < n * 40 && passed < n; i++)
            {
                Do("wait 0.1");
                if (!Engine.Resolve("GameControl/StagePanel/PopupControl").gameObject.activeInHierarchy) { continue; }
                Do("click GameControl/StagePanel/PopupControl/ListControl/PopupItem(Clone)");
                Transform panels = Engine.Resolve(UI);
                for (int k = 0; k < panels.childCount; k++)
                {
                    GameObject panel = panels.GetChild(k).gameObject;
                    if (!panel.activeSelf || panel.GetComponents<FormControl>().Length == 0) { continue; }
                    bool plan = enroll && panel.name == "enrollmentPanel";
                    Do("send " + UI + "/" + panel.name + (plan ? " QSClick" : " Close"), "wait 0.3");
                }
            }
            StageManager.Instance.TimeMgr.OnDayChange -= count;
            Assert.Equal(n, passed);
        }

        /// <summary>Fails with the collected stderr if anything threw.</summary>
        public void AssertNoExceptions()
        {
            Assert.DoesNotContain("Exception", Errors);
        }
    }
}
