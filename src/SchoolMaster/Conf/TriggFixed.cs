/*
 * Config record tying a string key to a year, month and day plus a must integer, each read from
 * its table key with an empty string or 0 as the default.
 */
using ConfigData;
using System.Collections;

namespace SchoolMaster.Conf {
    public class TriggFixed {
        public string key;
        public int year;
        public int month;
        public int day;
        public int must;

        public TriggFixed(Hashtable table) { 
            DataParseTool.Parse(table, "key", out key, "");
            DataParseTool.Parse(table, "year", out year, 0);
            DataParseTool.Parse(table, "month", out month, 0);
            DataParseTool.Parse(table, "day", out day, 0);
            DataParseTool.Parse(table, "must", out must, 0); 
        }
    }
}
