/*
 * Covers the data layer without scenes: DataParseTool reading typed cells from a decoded JSON row,
 * the MiniJson round trip and its rejection of bad text, the storage manager saving and reloading
 * a slot through PlayerPrefs, and TimeManager's day, month and year rollovers with their events.
 * The assembly attribute turns off parallel test runs, because the tests share static state such
 * as PlayerPrefs.FilePath and the engine.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SchoolMaster.Data;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SchoolMaster.Tests
{
    /// <summary>The model layer: table parsing, the JSON codec, the save and the calendar.</summary>
    public class ModelTests
    {
        [Fact]
        public void DataParseToolConvertsCellsAndKeepsDefaultsForAbsentColumns()
        {
            // One row with the cell kinds the tables use: a number, a number stored as a string, a
            // float, text, a list with a repeated value and an object keyed by strings.
            var row = MiniJson.jsonDecode("{\"n\":5,\"s\":\"7\",\"f\":0.5,\"name\":\"图书馆\",\"list\":[3,4,3],\"dict\":{\"1\":60,\"2\":100}}") as Hashtable;
            int n, s, absent;
            float f;
            string name;
            List<int> list;
            HashSet<int> set;
            Dictionary<int, int> dict;
            ArrayList none;
            // The out overloads take a default for an absent column: "s" holding "7" converts to
            // 7, and "missing" yields the 9 passed in.
            DataParseTool.Parse(row, "n", out n, 0);
            DataParseTool.Parse(row, "s", out s, 0);
            DataParseTool.Parse(row, "missing", out absent, 9);
            DataParseTool.Parse(row, "f", out f, 0f);
            DataParseTool.Parse(row, "name", out name, "");
            DataParseTool.Parse(row, "list", out list);
            // Read as a set, the list [3,4,3] collapses to two members.
            DataParseTool.Parse(row, "list", out set);
            // The string keys "1" and "2" become int keys, so dict[2] is 100.
            DataParseTool.Parse(row, "dict", out dict);
            // The ArrayList overload gives null for an absent column, not an empty list.
            DataParseTool.Parse(row, "missing", out none);
            Assert.Equal(new[] { 5, 7, 9 }, new[] { n, s, absent });
            Assert.Equal(0.5f, f);
            Assert.Equal("图书馆", name);
            Assert.Equal(new List<int> { 3, 4, 3 }, list);
            Assert.Equal(2, set.Count);
            Assert.Equal(100, dict[2]);
            Assert.Null(none);

            int kept = 4;
            long big = 1;
            // The ref overloads leave the variable untouched when the column is absent and accept
            // a long target for an integer cell.
            DataParseTool.Parse(row, "missing", ref kept);
            DataParseTool.Parse(row, "n", ref big);
            Assert.Equal(4, kept);
            Assert.Equal(5L, big);
            var filled = new Dictionary<int, int> { { 9, 9 } };
            // The dictionary overload adds into the given dictionary: the existing 9 stays and two
            // entries join it, giving three.
            DataParseTool.Parse(row, "dict", filled);
            Assert.Equal(3, filled.Count);
        }

        [Fact]
        public void MiniJsonRoundTripsNestedTablesAndRejectsMalformedText()
        {
            // Covers escaping of a quote and a newline, a value beyond int range, a double, a
            // bool, a null, and nesting down to an empty list.
            var table = new Hashtable
            {
                ["name"] = "一中\"\n",
                ["money"] = 1234567890123L,
                ["rate"] = 0.25,
                ["ok"] = true,
                ["none"] = null,
                ["rows"] = new ArrayList { 1, new Hashtable { ["k"] = new ArrayList() } },
            };
            var back = MiniJson.jsonDecode(MiniJson.jsonEncode(table)) as Hashtable;
            Assert.Equal("一中\"\n", back["name"]);
            // The decoder returns integers as long, so the long survives intact and the list's 1
            // comes back as 1L.
            Assert.Equal(1234567890123L, back["money"]);
            Assert.Equal(0.25, back["rate"]);
            Assert.Equal(true, back["ok"]);
            Assert.True(back.ContainsKey("none") && back["none"] == null);
            var rows = (ArrayList)back["rows"];
            Assert.Equal(1L, rows[0]);
            Assert.Empty((ArrayList)((Hashtable)rows[1])["k"]);
            // Each malformed input decodes to null: an unclosed object, a trailing comma, and text
            // after the value.
            Assert.Null(MiniJson.jsonDecode("{\"a\":1"));
            Assert.Null(MiniJson.jsonDecode("[1,]"));
            Assert.Null(MiniJson.jsonDecode("{} x"));
        }

        [Fact]
        public void SavedStorageReloadsIntoANewSchoolAndACreatedSlotIsWiped()
        {
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "sm-model-" + System.Guid.NewGuid() + ".prefs");
            var school = new SchoolData(new TimeManager());
            // Init with true creates slot 3 empty; the dictionary and the set are then filled
            // under their names.
            school.StorageMgr.Init(3, true);
            var dict = new StorageDict(school, "test_dict");
            var set = new StorageSetI(school, "test_set");
            dict.Update(4, 40);
            dict.Update(7, 70);
            set.Append(12);
            school.StorageMgr.SaveString("test_name", "实验");

            // a later run reads the file again
            PlayerPrefs.FilePath = PlayerPrefs.FilePath;
            var again = new SchoolData(new TimeManager());
            // Init with false opens the existing slot; each container needs its own Init to read
            // back what was saved.
            again.StorageMgr.Init(3, false);
            var dict2 = new StorageDict(again, "test_dict");
            var set2 = new StorageSetI(again, "test_set");
            dict2.Init();
            set2.Init();
            Assert.Equal(70, dict2.Get(7));
            Assert.Equal(40, dict2.Get(4));
            Assert.True(set2.Exist(12));
            Assert.True(again.StorageMgr.Contain("test_name"));
            Assert.Equal("实验", again.StorageMgr.LoadString("test_name"));

            // Creating slot 3 again wipes its keys: the slot-prefixed dictionary key is gone and
            // the string reads back empty.
            again.StorageMgr.Init(3, true);
            Assert.False(PlayerPrefs.HasKey("3_test_dict"));
            Assert.Equal(string.Empty, again.StorageMgr.LoadString("test_name"));
        }

        [Fact]
        public void CalendarRollsOverMonthsAndLeapYearsFiringEachEvent()
        {
            var time = new TimeManager();
            var fired = new List<string>();
            time.OnDayChange += () => fired.Add("d");
            time.OnMonthChange += () => fired.Add("m");
            time.OnYearChange += () => fired.Add("y");

            // 2024 is a leap year, so 2/28 is followed by 2/29 and then 3/1.
            time.Init(2024, 2, 28);
            time.Work();
            // CurrentTime packs the date as year*10000 + month*100 + day, so 2024-02-29 is
            // 20240229.
            Assert.Equal(20240229, time.CurrentTime);
            time.Work();
            Assert.Equal(3, time.CurrentMonth);
            Assert.Equal(1, time.CurrentDay);

            // At year end a single Work fires the year, month and day events together.
            time.Init(2023, 12, 31);
            fired.Clear();
            time.Work();
            Assert.Equal(20240101, time.CurrentTime);
            Assert.Contains("y", fired);
            Assert.Contains("m", fired);
            Assert.Contains("d", fired);

            // 2023 is not a leap year, so 2/28 goes straight to 3/1.
            time.Init(2023, 2, 28);
            time.Work();
            Assert.Equal(20230301, time.CurrentTime);
        }
    }
}
