/*
 * Runs the game's network features end to end: the banned-word download and its encrypted cache,
 * the system panel's served contacts, version and recommended games, the rankings, and the offline
 * failure toast. Server starts the stub game server as a dotnet process and keeps every line it
 * prints, so tests can count the requests it answered. Play runs the player as a separate process
 * on its own prefs file, with or without a GAME_SERVER variable, and feeds it scripted commands.
 * Other tests drive an in-process GameRun booted against the server's address. Disposing a Server
 * kills its whole process tree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SchoolMaster.Conf;
using UnityEngine;
using Xunit;

namespace SchoolMaster.Tests
{
    /// <summary>
    /// The jobs that reach the game's server (banned words, system panel, rankings) and the offline toast,
    /// with the server stand-in started as a process on a free loopback port. The word cache is
    /// read once per process (WordManager), so its jobs run the player as a process too.
    /// </summary>
    public class NetworkTests
    {
        const string UI = GameRun.UI;
        const string NamePanel = UI + "/schoolNamePanel";
        /// <summary>
        /// Used both to decrypt the cache the player writes and to encrypt a hand-made one, so the
        /// cache assertions hold only if it matches the game's key.
        /// </summary>
        const string WordsKey = "WORDS_KEY_PLACEHOLDER"; // LoadControl's key of Word.txt

        /// <summary>The server stand-in on a free loopback port, its request log kept.</summary>
        sealed class Server : IDisposable
        {
            readonly Process _process;
            /// <summary>
            /// The output handler fills this on a reader thread while Requests reads it on the test
            /// thread, so both take the lock on it.
            /// </summary>
            readonly List<string> _log = new List<string>();
            public readonly string Address;

            public Server()
            {
                // Port 0 lets the OS pick a free port. The listener is stopped right after reading
                // it so that the server process can bind that same port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
                psi.ArgumentList.Add(ServerDll());
                // Only the port goes on the command line. For an address ending ":5123", the text
                // after the last colon is "5123".
                psi.ArgumentList.Add(Address.Substring(Address.LastIndexOf(':') + 1));
                _process = Process.Start(psi);
                var ready = new ManualResetEventSlim();
                _process.OutputDataReceived += (s, e) =>
                {
                    // A null line marks the end of the output stream and is skipped.
                    if (e.Data == null) { return; }
                    lock (_log) { _log.Add(e.Data); }
                    // The server's "listening" line releases the wait below. If it has not
                    // appeared within 30 seconds, the constructor fails the test.
                    if (e.Data.Contains("listening")) { ready.Set(); }
                };
                _process.BeginOutputReadLine();
                Assert.True(ready.Wait(30000), "the game server did not start");
            }

            /// <summary>The requests of the path it answered ("GET /path?query -> code").</summary>
            public string[] Requests(string path)
            {
                // Matching is by prefix. A query string can follow the path, and an argument such
                // as "/app/icon2.png -> 200" also pins the status code at the end of the line.
                lock (_log) { return _log.Where(l => l.StartsWith("GET " + path)).ToArray(); }
            }

            public void Dispose()
            {
                // Kill(true) also ends child processes. WaitForExit keeps Dispose from returning
                // before the port is released by the exit.
                _process.Kill(true);
                _process.WaitForExit();
            }

            /// <summary>stubs/GameServer's build (the test project builds it) in this test's configuration.</summary>
            static string ServerDll()
            {
                var bin = new DirectoryInfo(AppContext.BaseDirectory); // tests/SchoolMaster.Tests/bin/<config>/net10.0/
                DirectoryInfo root = bin;
                // Climbs from the output folder to the first folder holding SchoolMaster.csproj.
                // If no such folder exists, Parent eventually becomes null and the loop throws.
                while (!File.Exists(Path.Combine(root.FullName, "SchoolMaster.csproj"))) { root = root.Parent; }
                // Mirrors the test's own configuration and framework folder names. For example,
                // bin/Debug/net10.0 gives stubs/GameServer/bin/Debug/net10.0/GameServer.dll.
                return Path.Combine(root.FullName, "stubs", "GameServer", "bin", bin.Parent.Name, bin.Name, "GameServer.dll");
            }
        }

        /// <summary>The player as a process on the prefs file (a device), pointed at the server if any; its stdout and stderr.</summary>
        static string Play(string prefs, Server server, params string[] commands)
        {
            var psi = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8,
            };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
            // Each prefs path stands for a separate device with its own data folder and word
            // cache.
            psi.Environment["PLAYER_PREFS"] = prefs;
            // Dropping any inherited GAME_SERVER makes a null server mean the player really runs
            // offline.
            psi.Environment.Remove("GAME_SERVER");
            if (server != null) { psi.Environment["GAME_SERVER"] = server.Address; }
            using (Process p = Process.Start(psi))
            {
                // Both streams are drained asynchronously before any input is written. Otherwise a
                // full output pipe could stall the child while the test is still writing.
                var output = p.StandardOutput.ReadToEndAsync();
                var error = p.StandardError.ReadToEndAsync();
                // UTF8Encoding(false) writes no byte-order mark ahead of the first command.
                // Disposing the writer closes stdin, which ends the command list.
                using (var input = new StreamWriter(p.StandardInput.BaseStream, new UTF8Encoding(false)))
                {
                    foreach (string c in commands) { input.WriteLine(c); }
                }
                Assert.True(p.WaitForExit(120000), "the player did not end");
                // Any text containing "Exception" on stderr fails the test, even if stdout looks
                // right.
                Assert.DoesNotContain("Exception", error.Result);
                return output.Result;
            }
        }

        /// <summary>Boots and tries to name a new school in the slot; shows the naming panel's error.</summary>
        static string[] Name(int slot, string name)
        {
            // Rows after the first are addressed with an index suffix, so slot 2 gives
            // "OnfileItem(Clone)[2]".
            string row = slot == 0 ? "OnfileItem(Clone)" : "OnfileItem(Clone)[" + slot + "]";
            return new[]
            {
                "wait 3", "click " + GameRun.Slots + row + "/Button3", "wait 1",
                "set " + NamePanel + "/nInputField " + name, "send " + NamePanel + " YesBtn", "show " + NamePanel + "/erroTxt",
            };
        }

        /// <summary>
        /// A fresh GUID name gives each test a new device with no cache yet.
        /// </summary>
        static string NewPrefs() { return Path.Combine(Path.GetTempPath(), "sm-net-" + Guid.NewGuid().ToString("N") + ".prefs"); }

        /// <summary>WordManager's cache file of the device (the game's data folder of that prefs file).</summary>
        static string WordFile(string prefs)
        {
            // Points this test process's static prefs path at the device, so DefaultPath resolves
            // that device's data folder.
            PlayerPrefs.FilePath = prefs;
            return StorageTool.DefaultPath() + "Word.txt";
        }

        [Fact]
        public void TheBundledListServesAFirstRunOfflineAServedBannedWordIsRefusedAndCached()
        {
            string prefs = NewPrefs();
            string[] clean =
            {
                "set " + NamePanel + "/nInputField 红星", "send " + NamePanel + " YesBtn", "wait 5",
                "show " + GameRun.Hud + "/NameText",
            };
            // offline, no cache: Resources/word is read
            string output = Play(prefs, null, Name(0, "小笨蛋").Concat(clean).ToArray());
            // The refused name shows its matched word. The clean commands then name the school
            // with an accepted name, and the HUD shows it.
            Assert.Contains(NamePanel + "/erroTxt: 校名包含敏感词：笨蛋", output);
            Assert.Contains(GameRun.Hud + "/NameText: 红星大学", output);
            using (var server = new Server())
            {
                output = Play(prefs, server, Name(1, "垃圾学校").Concat(clean).ToArray());
                Assert.Contains(NamePanel + "/erroTxt: 校名包含敏感词：垃圾", output);
                Assert.Contains(GameRun.Hud + "/NameText: 红星大学", output);
                // With a server present, the online run downloads the list exactly once.
                Assert.Single(server.Requests("/channel/words.json"));
                // kept encrypted: the served words, base64 under SecretTool's cipher
                string[] cache = File.ReadAllText(WordFile(prefs)).Split(' ');
                // Decrypting yields base64, which decodes to the served words as UTF-8 joined by
                // "|".
                Assert.Equal("傻瓜|笨蛋|垃圾|badword", Encoding.UTF8.GetString(Convert.FromBase64String(SecretTool.RijndaelDecrypt(cache[1], WordsKey))));

                // the next start reads the cache: nothing is downloaded, a cached word is refused
                output = Play(prefs, server, Name(2, "笨蛋"));
                Assert.Contains(NamePanel + "/erroTxt: 校名包含敏感词：笨蛋", output);
                // The count is still one after the third start, which shows the words came from
                // the cache.
                Assert.Single(server.Requests("/channel/words.json"));
            }
        }

        [Fact]
        public void SecretToolRoundTripsThroughWordManagersCache()
        {
            string prefs = NewPrefs();
            string data = Convert.ToBase64String(Encoding.UTF8.GetBytes("测试|禁语"));
            // Checks that encryption changes the data and that decryption restores it, before
            // trusting the cipher in a cache file.
            string cipher = SecretTool.RijndaelEncrypt(data, WordsKey);
            Assert.NotEqual(data, cipher);
            Assert.Equal(data, SecretTool.RijndaelDecrypt(cipher, WordsKey));
            // Written in the same "date cipher" layout with today's date, so the offline player
            // loads these words instead of the bundled list.
            File.WriteAllText(WordFile(prefs), DateTime.Now.ToShortDateString() + " " + cipher);

            string output = Play(prefs, null, Name(0, "禁语"));
            Assert.Contains(NamePanel + "/erroTxt: 校名包含敏感词：禁语", output);
        }

        [Fact]
        public void SystemPanelShowsTheServedContactsVersionUpdateAndRecommendedGames()
        {
            using (var server = new Server())
            {
                // Runs in this process, so the GameObject and Text lookups below read the live
                // scene.
                GameRun run = GameRun.Boot(null, server.Address).NewSchool("红星").FirstCollege();
                run.Days(4);
                Assert.Null(GameObject.Find("ServerPanel/forceUpdate")); // minver 1.0.0: no forced update
                run.Do("send " + UI + " ShowSystemPanel true");
                Assert.Equal("QQ群：20000001", run.Text(UI + "/systemPanel/qqT"));
                Assert.Equal("微信公众号：学校公众号", run.Text(UI + "/systemPanel/wxT"));
                Assert.Equal("抖音号：20000002", run.Text(UI + "/systemPanel/dyT"));

                // The URL opening is only visible as console output, so stdout is captured around
                // the two clicks. It is restored in finally even if a click throws.
                TextWriter console = Console.Out;
                var log = new StringWriter();
                Console.SetOut(log);
                try { run.Do("send " + UI + "/systemPanel UpdateClick", "send ServerPanel/VersionPanel downBtn"); }
                finally { Console.SetOut(console); }
                Assert.Equal("当前版本:1.0.0", run.Text("ServerPanel/VersionPanel/vTxt1"));
                Assert.Equal("最新版本:1.2.0", run.Text("ServerPanel/VersionPanel/vTxt2"));
                Assert.Contains("OpenURL http://game.example/app/update.html", log.ToString());

                // by weight, 示例游戏二 (20) first; their icons are fetched
                run.Do("send " + UI + "/systemPanel RecommendClick", "wait 1");
                Assert.Equal("示例游戏二", run.Text("ServerPanel/GameListPanel/listParent/Item/NameT"));
                Assert.Equal("示例游戏", run.Text("ServerPanel/GameListPanel/listParent/Item[1]/NameT"));
                // The second game's icon was fetched exactly once and answered with status 200.
                Assert.Single(server.Requests("/app/icon2.png -> 200"));

                // back to the title: the school left stops; continued, its clock and popups go on
                run.Do("send " + UI + "/systemPanel ReturnClick", "wait 30");
                // After 30 waits on the title screen, the slot's date label shows where the
                // school's clock stopped.
                Assert.Equal("2024年7月5日", run.Text(GameRun.Slots + "OnfileItem(Clone)/Text2"));
                run.Do("click " + GameRun.Slots + "OnfileItem(Clone)/Button2", "wait 1");
                // Three more days after continuing check that the resumed school keeps running
                // without exceptions.
                run.Days(3);
                run.AssertNoExceptions();
            }
        }

        [Fact]
        public void RankingsShowTheSchoolsAndCollegesOfTwoSaveSlots()
        {
            using (var server = new Server())
            {
                GameRun run = GameRun.Boot(null, server.Address);
                string college = null;
                foreach (string name in new[] { "红星", "青山" })
                {
                    // The first school goes in slot 0 and the second in slot 1.
                    run.NewSchool(name, name == "红星" ? 0 : 1);
                    run.FirstCollege();
                    // Each pass overwrites this, so after the loop it holds the second school's
                    // college ranking.
                    college = run.Do("click GameControl/StagePanel/CollegeBtns/College10", "send " + UI + "/collegePanel ShowPHPanel",
                                     "wait 1", "show " + UI + "/collegePanel/phPanel");
                    run.Do("send " + UI + " ShowSystemPanel true", "send " + UI + "/systemPanel RankClick", "wait 1");
                    // Only the first school returns to the title. The second stays in the game
                    // with the ranking open for the assertions below.
                    if (name == "红星") { run.Do("send " + UI + "/systemPanel ReturnClick", "wait 2"); }
                }
                // same score: the school sent later ranks second
                Assert.Equal("当前排名：2", run.Text(UI + "/systemPanel/phPanel/Text"));
                string rows = UI + "/systemPanel/phPanel/phParent/";
                Assert.Equal(new[] { "红星大学", "青山大学" }, new[] { run.Text(rows + "Item/nameT"), run.Text(rows + "Item[1]/nameT") });
                Assert.Equal("2", run.Text(rows + "Item[1]/rankT"));
                Assert.Equal(ConfManager.Instance.SchoolLevels[1].name, run.Text(rows + "Item[1]/levelT"));
                Assert.Null(run.Text(rows + "Item[2]"));

                rows = UI + "/collegePanel/phPanel/";
                Assert.Contains(rows + "PHText: 当前排名：2", college);
                Assert.Contains(rows + "phParent/Item/nameT: 红星大学-文学院", college);
                Assert.Contains(rows + "phParent/Item[1]/nameT: 青山大学-文学院", college);
                // One college save with kind=1 per school, each answered 200.
                Assert.Equal(2, server.Requests("/app/save.php").Count(r => r.Contains("&kind=1&") && r.EndsWith("-> 200")));

                // another player's college sent at level 0 is shown at level 1, as the college's own panel shows it
                string sent = "plat_id=1&user_key=other-1&name=Baiyun&kind=1&time=0&level=0&score=999";
                // The token is the MD5 of the reversed query string. GetStringAsync throws on a
                // non-success status, so Wait fails the test if the server rejects it.
                string token = SecretTool.Md5Encrypt(new string(sent.Reverse().ToArray()));
                using (var web = new System.Net.Http.HttpClient()) { web.GetStringAsync(server.Address + "/app/save.php?" + sent + "&token=" + token).Wait(); }
                college = run.Do("send " + UI + " HidAllPanel", "click GameControl/StagePanel/CollegeBtns/College10", "send " + UI + "/collegePanel ShowPHPanel",
                                 "wait 1", "show " + UI + "/collegePanel/phPanel");
                // With score 999, the foreign college takes the first row.
                Assert.Contains(rows + "phParent/Item/levelT: " + ConfManager.Instance.CollegeLevels[1].name, college);
                // The foreign college pushes the second school's college from Item[1] to Item[2].
                Assert.Contains(rows + "phParent/Item[2]/nameT: 青山大学-文学院", college);
                run.AssertNoExceptions();
            }
        }

        [Fact]
        public void WithoutAServerTheBundledContactsShowAndTheRankingFailsWithItsToast()
        {
            // Booting with no server address leaves every request to fail.
            GameRun run = GameRun.Boot().NewSchool("红星");
            run.Do("send " + UI + " ShowSystemPanel true", "send " + UI + "/systemPanel RankClick", "wait 1");
            Assert.Equal("QQ群：10000001", run.Text(UI + "/systemPanel/qqT"));
            // The toast shows the localized TipsDesc16 text.
            Assert.Equal(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc16")), run.Text("PanelAnima/promptText"));
            // No ranking rows are built when the request fails.
            Assert.Null(run.Text(UI + "/systemPanel/phPanel/phParent"));
            run.AssertNoExceptions();
        }
    }
}
