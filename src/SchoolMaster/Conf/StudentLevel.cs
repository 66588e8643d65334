/*
 * Config record extending LevelObject with integer and float thresholds and two integer lists.
 * Each value is read from the table key of the same name, with 0 or 0.0f as the default for
 * scalars.
 */
using ConfigData;
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf {
    public class StudentLevel : LevelObject {
        public int score_dw;
        public int score_up;
        public int dw_next;
        public int up_next;
        public float study_rate;
        public float study_balance;
        public float dw_limit;
        public float up_limit;
        public List<int> init_power;
        public List<int> init_press;

        public StudentLevel(Hashtable table) : base(table) {
            DataParseTool.Parse(table, "score_dw", out score_dw, 0);
            DataParseTool.Parse(table, "score_up", out score_up, 0);
            DataParseTool.Parse(table, "dw_next", out dw_next, 0);
            DataParseTool.Parse(table, "up_next", out up_next, 0);
            DataParseTool.Parse(table, "study_rate", out study_rate, 0.0f);
            DataParseTool.Parse(table, "study_balance", out study_balance, 0.0f);
            DataParseTool.Parse(table, "dw_limit", out dw_limit, 0.0f);
            DataParseTool.Parse(table, "up_limit", out up_limit, 0.0f);
            // The lists use the overload without a default value, so DataParseTool decides what
            // they hold when a key is missing.
            DataParseTool.Parse(table, "init_power", out init_power);
            DataParseTool.Parse(table, "init_press",out init_press); 
        }
    }
}
