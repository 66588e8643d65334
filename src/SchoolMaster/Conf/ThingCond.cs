/*
 * Config record for a condition with compare, value and random integers, whose type code is split
 * into three parts once it has been read.
 */
using ConfigData;
using System.Collections;

namespace SchoolMaster.Conf {
    public class ThingCond {
        public int id;
        public int type;
        public int type1;
        public int type2;
        public int type3;
        public int compare;
        public int value;
        public int random;

        public ThingCond(Hashtable table) {
            DataParseTool.Parse(table, "id", out id, 0);
            DataParseTool.Parse(table, "type", out type, 0);
            DataParseTool.Parse(table, "compare", out compare, 0);
            DataParseTool.Parse(table, "value", out value, 0);
            DataParseTool.Parse(table, "random", out random, 0);
            // type must be parsed before this split. The split takes the millions and above, then
            // the thousands group, then the last three digits: 2003004 gives 2, 3 and 4.
            type1 = type / 1000000;
            type2 = type / 1000 % 1000;
            type3 = type % 1000;
        }
    }
}
