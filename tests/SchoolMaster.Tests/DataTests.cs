/*
 * Loads the design tables on a throwaway host through the engine's frame loop, checks that they
 * hold the rows later tests rely on, then creates school slot 1 from them and compares its
 * starting state with the tables. The engine reset and a fresh prefs file come first, so the load
 * and the save start from nothing. The load has to finish before Create reads the tables.
 */
using System.IO;
using System.Linq;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using Xunit;

namespace SchoolMaster.Tests
{
    /// <summary>The design tables: loaded as the load scene loads them, and a new school made from them.</summary>
    public class DataTests
    {
        /// <summary>
        /// An empty component whose only role is to give AsyncLoad a MonoBehaviour on a GameObject
        /// to run on.
        /// </summary>
        public class Loader : MonoBehaviour { }

        [Fact]
        public void TablesLoadOnePerFrameAndANewSchoolStartsAsTheyDescribe()
        {
            Engine.Reset();
            // A unique prefs path per run, so that keys left by earlier runs (such as "1_keys")
            // cannot satisfy the final assertion.
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "sm-data-" + System.Guid.NewGuid() + ".prefs");
            var host = new GameObject("loader").AddComponent<Loader>();
            bool done = false;
            ConfManager conf = ConfManager.Instance;
            conf.AsyncLoad(host, () => done = true);
            // After one frame the callback must not have fired yet, which shows the load is spread
            // over frames rather than done at once.
            Engine.Step();
            Assert.False(done);
            // Fifteen seconds of engine time is the budget for the remaining tables; done turns
            // true only if the callback ran.
            Engine.Run(15f);
            Assert.True(done);

            Assert.True(conf.GetConstInt("OnfileMaxCount") >= 2);
            Assert.True(conf.FormInfos.ContainsKey("MonthSettle"));
            Assert.NotEqual(string.Empty, conf.GetShowDesc("TipsDesc"));
            Assert.NotEmpty(conf.BuildItem2s[1]);
            foreach (int id in new[] { 201, 202, 203, 204, 241, 242 }) { Assert.True(conf.BuildItem1s.ContainsKey(id)); }
            foreach (int kind in new[] { 1, 2, 3 }) { Assert.True(conf.StudentGrades.ContainsKey(kind)); }
            Assert.True(conf.RecruitKinds.ContainsKey(3));
            Assert.True(conf.SchoolLevels.ContainsKey(1));

            var school = new SchoolData(new TimeManager());
            school.Create(1);
            Assert.Equal(conf.GetConstInt("SchoolInitMoney"), school.Attr.Money.Value);
            Assert.Equal(conf.GetConstInt("GameStartTime"), school.TimeMgr.CurrentTime);
            Assert.Equal(0, school.Guide.Value);
            // Only items whose have count is above zero are given to a new school, so each manager
            // holds exactly that many entries.
            Assert.Equal(conf.LibraryItems.Values.Count(i => i.have > 0), school.LibraryMgr.Datas.Count);
            Assert.Equal(conf.DormtryItems.Values.Count(i => i.have > 0), school.DormtryMgr.Datas.Count);
            Assert.Equal(conf.LogistcItems.Values.Count(i => i.have > 0), school.LogistcMgr.Datas.Count);
            // Warnings and policies differ: every configured kind gets an entry.
            Assert.Equal(conf.WarningKinds.Count, school.WarningMgr.Datas.Count);
            Assert.Equal(conf.PolicyKinds.Count, school.GovernMgr.Policy.Datas.Count);
            // Create writes the slot's key index under the slot-number prefix, here "1_keys".
            Assert.True(PlayerPrefs.HasKey("1_keys"));
        }
    }
}
