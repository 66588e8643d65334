/*
 * Config record extending EffectObject with college, id, name, desc and several integer amounts.
 * Each is read from the table key of the same name, with 0 or an empty string as the given
 * default.
 */
using ConfigData;
using System.Collections;

namespace SchoolMaster.Conf {
    public class SubjectItem : EffectObject {
        public int college;
        public int id;
        public string name;
        public string desc;
        public int score;
        public int time;
        public int limit;
        public int cost;
        public int days;

        public SubjectItem(Hashtable table) : base(table) {
            DataParseTool.Parse(table, "college", out college, 0);
            DataParseTool.Parse(table, "id", out id, 0);
            DataParseTool.Parse(table, "name", out name, "");
            DataParseTool.Parse(table, "desc", out desc, "");
            DataParseTool.Parse(table, "score", out score, 0);
            DataParseTool.Parse(table, "time", out time, 0);
            DataParseTool.Parse(table, "limit", out limit, 0);
            DataParseTool.Parse(table, "cost", out cost, 0);
            DataParseTool.Parse(table, "days", out days, 0);
        }
    }
}
