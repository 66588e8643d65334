/*
 * Config record extending KindObject with correct_days, discover_month, a discover_day list and
 * three description strings, all read from keys of the same names. The list uses the overload
 * without a default.
 */
using ConfigData;
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf {
    public class WarningKind : KindObject {
        public int correct_days;
        public int discover_month;
        public List<int> discover_day;
        public string warning_desc;
        public string correct_desc;
        public string ncorrect_desc;

        public WarningKind(Hashtable table) : base(table) {
            DataParseTool.Parse(table, "correct_days", out correct_days, 0);
            DataParseTool.Parse(table, "discover_month", out discover_month, 0);
            DataParseTool.Parse(table, "discover_day", out discover_day);
            DataParseTool.Parse(table, "warning_desc", out warning_desc, "");
            DataParseTool.Parse(table, "correct_desc", out correct_desc, "");
            DataParseTool.Parse(table, "ncorrect_desc", out ncorrect_desc, "");
        }
    }
}
