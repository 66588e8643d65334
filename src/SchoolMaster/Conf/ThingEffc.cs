/*
 * Config record for an effect that reads bid, type, operate and value, then splits type into three
 * digit groups the same way ThingCond does.
 */
using ConfigData;
using System.Collections;

namespace SchoolMaster.Conf {
    public class ThingEffc {
        public int bid;
        public int type;
        public int type1;
        public int type2;
        public int type3;
        public int operate;
        public int value;

        public ThingEffc(Hashtable table) {
            DataParseTool.Parse(table, "bid", out bid, 0);
            DataParseTool.Parse(table, "type", out type, 0);
            DataParseTool.Parse(table, "operate", out operate, 0);
            DataParseTool.Parse(table, "value", out value, 0);
            // Example: type 1002003 gives type1 1, type2 2 and type3 3.
            type1 = type / 1000000;
            type2 = type / 1000 % 1000;
            type3 = type % 1000;
        }
    }
}
