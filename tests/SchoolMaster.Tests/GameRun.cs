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

        /// <summary>Fails with the collected stderr if anything threw.</summary>
        public void AssertNoExceptions()
        {
            Assert.DoesNotContain("Exception", Errors);
        }
    }
}
