/*
 * Config record with a string key, the day counts dw_days and up_days, and a set of action
 * numbers. Because action is a HashSet, an action repeated in the table is stored once.
 */
using ConfigData;
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf {
    public class TriggRand1 {
        public string key;
        public int dw_days;
        public int up_days;
        public HashSet<int> action;

        public TriggRand1(Hashtable table) {
            DataParseTool.Parse(table, "key", out key, "");
            DataParseTool.Parse(table, "dw_days", out dw_days, 0);
            DataParseTool.Parse(table, "up_days", out up_days, 0);
            DataParseTool.Parse(table, "action", out action);
        }
    }
}
