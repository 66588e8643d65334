/*
 * Config record extending LevelObject with integer settings, age and point ranges, and weights
 * read from keys of the same names. It also gathers per-kind counts from the optional keys count1
 * to count3, which GetCount looks up.
 */
using ConfigData;
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf {
    public class TeacherLevel : LevelObject {
        public int score;
        public int wage;
        public int npc;
        public int fire_cost;
        public int fire_feel;
        public int min_age;
        public int max_age;
        public int min_point;
        public int max_point;
        public int up_weight;
        public int up_point;
        public int init_count;
        public Dictionary<int, int> counts;

        public TeacherLevel(Hashtable table) : base(table) {
            DataParseTool.Parse(table, "score", out score, 0);
            DataParseTool.Parse(table, "wage", out wage, 0);
            DataParseTool.Parse(table, "npc", out npc, 0);
            DataParseTool.Parse(table, "fire_cost", out fire_cost, 0);
            DataParseTool.Parse(table, "fire_feel", out fire_feel, 0);
            DataParseTool.Parse(table, "min_age", out min_age, 0);
            DataParseTool.Parse(table, "max_age", out max_age, 0);
            DataParseTool.Parse(table, "min_point", out min_point, 0);
            DataParseTool.Parse(table, "max_point", out max_point, 0);
            DataParseTool.Parse(table, "up_weight", out up_weight, 0);
            DataParseTool.Parse(table, "up_point", out up_point, 0);
            DataParseTool.Parse(table, "init_count", out init_count, 0);

            counts = new Dictionary<int, int>();
            string key;
            // Only kinds 1 to 3 are read, and a missing key leaves that kind out of counts.
            // int.Parse on the entry's text throws a FormatException if the text is not a whole
            // number.
            for (int i = 1; i <= 3; ++i) {
                key = "count" + i;
                if (table.ContainsKey(key)) {
                    counts[i] = int.Parse(table[key].ToString());
                }
            }
        }

        public int GetCount(int kind) {
            // Any kind with no entry, including kinds outside 1 to 3, counts as 0.
            if (!counts.ContainsKey(kind)) {
                return 0;
            }
            return counts[kind];
        }
    }
}
