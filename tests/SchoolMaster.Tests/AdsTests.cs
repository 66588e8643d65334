using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SchoolMaster.Tests
{
    /// <summary>The ads: AdsControl's provider order, and the two jobs paid with a rewarded video.</summary>
    public class AdsTests
    {
        const string Panel = "GameControl/StagePanel/UIManage/collegePanel";
        const string Popup = "GameControl/StagePanel/PopupControl";

        // ---- AdsControl: weighted order and fallback ----

        /// <summary>AdsControl as the load scene makes it: its settings assigned before it wakes.</summary>
        static GameObject LoadAds()
        {
            Engine.Reset();
            GameObject root = null;
            Engine.RegisterScene("load", () =>
            {
                root = new GameObject("LoadControl");
                root.AddComponent<AdsControl>()._data_config = Resources.Load<TextAsset>("ads");
            });
            Engine.LoadScene("load");
            return root;
        }

        /// <summary>One rewarded video once the providers have loaded: the provider that played it.</summary>
        static string ShowReward()
        {
            Engine.Run(0.3f);
            var got = new List<string>();
            Assert.True(AdsControl.Instance.ShowReward((name, type) => got.Add(name + ":" + type)));
            Assert.Empty(got);                      // the video plays on a later frame
            Engine.Run(0.3f);
            Assert.Single(got);                     // reward only: the close's None is dropped
            Assert.EndsWith(":" + AdvertType.Reward, got[0]);
            return got[0].Split(':')[0];
        }

        static Dictionary<string, int> Draw(int count)
        {
            var seen = new Dictionary<string, int>();
            for (int i = 0; i < count; i++)
            {
                string name = ShowReward();
                seen[name] = seen.TryGetValue(name, out int n) ? n + 1 : 1;
            }
            return seen;
        }

        [Fact]
        public void AdsControlOrdersProvidersByTheServedWeightsAndFallsBackToItsOwnOrderOffline()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER", null);
            var providers = (Hashtable)((Hashtable)JsonHelper.jsonDecode(Resources.Load<TextAsset>("ads").text))["adr"];
            GameObject root = LoadAds();
            CallAdvert[] added = root.GetComponents<CallAdvert>();
            Assert.Equal(new[] { "CallAdmob", "CallBdcsj", "CallTxgdt" }, added.Select(c => c.GetType().Name).OrderBy(n => n));
            // nothing has loaded on the frame AdsControl wakes: refused, and the callback says None at once
            Assert.False(AdsControl.Instance.CanReward());
            var none = new List<AdvertType>();
            Assert.False(AdsControl.Instance.ShowReward((name, type) => none.Add(type)));
            Assert.Equal(new[] { AdvertType.None }, none);

            // offline the order request fails: every show goes to the first provider added
            string first = providers.Keys.Cast<string>().Single(k => (string)((Hashtable)providers[k])["class"] == added[0].GetType().Name);
            Assert.Equal(new Dictionary<string, int> { { first, 20 } }, Draw(20));

            // the game server's order: shares follow the weights
            string order = File.ReadAllText(RepoFile("stubs/GameServer/www/ads/order.json"));
            var weights = (Hashtable)((Hashtable)((Hashtable)JsonHelper.jsonDecode(order))["adr"])["adsdict"];
            using (Serve(() => order))
            {
                LoadAds();
                Dictionary<string, int> seen = Draw(1000);
                double total = weights.Values.Cast<object>().Sum(w => Convert.ToDouble(w));
                foreach (DictionaryEntry w in weights)
                {
                    double share = seen.TryGetValue((string)w.Key, out int n) ? n / 1000.0 : 0;
                    Assert.InRange(share, Convert.ToDouble(w.Value) / total - 0.06, Convert.ToDouble(w.Value) / total + 0.06);
                }

                // a provider of weight 0 is never first
                order = "{\"adr\":{\"adsdict\":{\"gdt\":1,\"csj\":0,\"admob\":0}}}";
                LoadAds();
                Assert.Equal(new Dictionary<string, int> { { "gdt", 20 } }, Draw(20));
            }
        }

        static string RepoFile(string path)
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string file = Path.Combine(dir.FullName, path);
                if (File.Exists(file)) { return file; }
            }
            throw new FileNotFoundException(path);
        }

        /// <summary>A local stand-in for the game's host, serving the order; GAME_SERVER points at it until disposed.</summary>
        static IDisposable Serve(Func<string> order)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    bool found = ctx.Request.Url.AbsolutePath == "/ads/order.json";
                    byte[] body = Encoding.UTF8.GetBytes(found ? order() : "not found");
                    ctx.Response.StatusCode = found ? 200 : 404;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
            Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
            return new Stop(() => { Environment.SetEnvironmentVariable("GAME_SERVER", null); listener.Stop(); });
        }

        sealed class Stop : IDisposable
        {
            readonly Action _stop;
            public Stop(Action stop) { _stop = stop; }
            public void Dispose() { _stop(); }
        }

        // ---- the jobs, through the player ----

        static string Player(params string[] lines)
        {
            var output = new StringWriter();
            foreach (string line in lines) { global::Player.Commands.Execute(line, output, output); }
            return output.ToString();
        }

        /// <summary>
        /// The player started offline, and a new school made in slot 1 at the guide step given:
        /// 0 opens the naming panel (the days wait), 3 is past the guide (the days run).
        /// </summary>
        static SchoolData NewSchool(int guide)
        {
            Environment.SetEnvironmentVariable("GAME_SERVER", null);
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "sm-ads-" + Guid.NewGuid() + ".prefs");
            Engine.Reset();
            global::Player.Scenes.Boot();
            GameControl.Instance.ChangeView(GameView.Stage2, 1);
            StageManager.Instance.School.Guide.Value = guide;
            Engine.Step();
            return StageManager.Instance.School;
        }

        /// <summary>
        /// No provider ready: a new AdsControl, made as the load scene makes one, whose providers
        /// have not loaded yet (they will a few frames later).
        /// </summary>
        static void NoAdLoadedYet()
        {
            var go = new GameObject("AdsControl");
            go.SetActive(false);
            go.AddComponent<AdsControl>()._data_config = Resources.Load<TextAsset>("ads");
            go.SetActive(true);
        }

        static string Desc(string key) { return LanguageTool.Get(ConfManager.Instance.GetShowDesc(key)); }

        static string Candidates(RecruitMgr recruit)
        {
            return string.Join(";", recruit.Npcs.Datas.Values.Select(n => n.Name + "," + n.Wage + "," + n.Age + "," + n.Point));
        }

        [Fact]
        public void AfterTheFreeRefreshTheRefreshPlaysAnAdAndThenShowsNewCandidates()
        {
            SchoolData school = NewSchool(0);
            school.Attr.Money.Change(100000000);
            int id = ConfManager.Instance.CollegeItems.Keys.First();
            Assert.Equal(ConfigType.ErrorCode.正确, school.CollegeMgr.DoBuild((int)ConfigType.BuildMapID.学院建筑1, id));
            RecruitMgr recruit = school.CollegeMgr.GetData(id).RecruitMgr;
            Player("send GameControl/StagePanel/UIManage ShowCollegePanel true " + id, "wait 0.5");
            UIManage.nInstace.collegePanel.RecruitNpcClick(null);   // the headhunt list, as its kind's button opens it

            // the month's free refresh
            Assert.True(recruit.CanRefresh());
            string before = Candidates(recruit);
            Player("send " + Panel + " UpdateZP");
            Assert.False(recruit.CanRefresh());
            Assert.NotEqual(before, Candidates(recruit));
            Assert.Contains("recruitNPCPanel/sxBtn/Text: " + Desc("updateDesc2"), Player("show " + Panel));

            // no provider ready: the toast, and the list stays
            before = Candidates(recruit);
            NoAdLoadedYet();
            Player("send " + Panel + " UpdateZP");
            Assert.Equal(Desc("adsDesc1"), PanelAnima.nInstace.promptText.text);
            Assert.Equal(before, Candidates(recruit));

            // a moment later an ad is ready: it plays, and the new list is shown after it
            Player("wait 0.5", "send " + Panel + " UpdateZP");
            Assert.Equal(before, Candidates(recruit));
            Player("wait 0.3");
            Assert.NotEqual(before, Candidates(recruit));
            Assert.False(recruit.CanRefresh());
            string shown = Player("show " + Panel + "/recruitNPCPanel");
            foreach (TeacherNpc npc in recruit.Npcs.Datas.Values) { Assert.Contains("nameT: " + npc.Name, shown); }
        }

        static string PopupButton(string label)
        {
            foreach (Button b in StageManager.Instance.PopupControl.gameObject.GetComponentsInChildren<Button>(false))
            {
                if (b.transform.Find("Text").GetComponent<Text>().text == label) { return Engine.PathOf(b.transform); }
            }
            return null;
        }

        /// <summary>Runs the days until the month's settlement shows; other events are answered with their first button.</summary>
        static void WaitForSettlement()
        {
            PopupControl popup = StageManager.Instance.PopupControl;
            string title = ConfManager.Instance.FormInfos["MonthSettle"].title;
            for (int i = 0; i < 1000; i++)
            {
                if (popup.gameObject.activeInHierarchy)
                {
                    if (popup.TitleText.text == title) { return; }
                    Player("click " + Engine.PathOf(popup.gameObject.GetComponentsInChildren<Button>(false)[0].transform));
                }
                Engine.Step();
            }
            Assert.Fail("no monthly settlement within 100 s");
        }

        [Fact]
        public void TheSponsorPlaysAnAdAddsItsMoneyAndIsOfferedOnceAMonth()
        {
            SchoolData school = NewSchool(3);
            WaitForSettlement();
            FormInfo form = ConfManager.Instance.FormInfos["MonthSettle"];
            Assert.NotNull(PopupButton(form.third));

            // no provider ready: SponsorError1, and nothing is paid
            long money = school.Attr.Money.Value;
            NoAdLoadedYet();
            Player("click " + PopupButton(form.third));
            Assert.Equal(DescribeTool.GetShowDesc("SponsorError1"), PanelAnima.nInstace.promptText.text);
            Assert.Equal(money, school.Attr.Money.Value);

            // a moment later: the ad plays, then the sponsor pays within the level's range
            Player("wait 0.5", "click " + PopupButton(form.third));
            Assert.Equal(money, school.Attr.Money.Value);
            Player("wait 0.3");
            SchoolLevel level = ConfManager.Instance.SchoolLevels[school.Attr.Level.Value];
            Assert.InRange(school.Attr.Money.Value - money, level.sponsor_money[0], level.sponsor_money[1]);
            Assert.Equal(1, school.Sponsor.Value);
            Assert.Contains(DescribeTool.GetShowDesc("SponsorTitle"), Player("show TipsPanel"));
            // the redrawn settlement offers no second sponsor this month
            Assert.Null(PopupButton(form.third));
            Assert.NotNull(PopupButton(form.first));

            // next month the sponsor is offered again
            Player("click " + PopupButton(form.first));
            for (int i = 0; i < 50 && StageManager.Instance.PopupControl.gameObject.activeInHierarchy; i++) { Engine.Step(); }
            WaitForSettlement();
            Assert.Equal(0, school.Sponsor.Value);
            Assert.NotNull(PopupButton(form.third));
        }
    }
}
