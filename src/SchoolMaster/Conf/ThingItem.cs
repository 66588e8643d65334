/*
 * Config record extending ItemObject with weight, count and a list of option strings gathered from
 * the keys opt1 to opt5.
 */
using System.Collections;
using System.Collections.Generic;
using ConfigData;

namespace SchoolMaster.Conf {
    public class ThingItem : ItemObject {
        public int weight;
        public int count;
        public List<string> opts;

        public ThingItem(Hashtable table) : base(table) {
            DataParseTool.Parse(table, "weight", out weight, 0);
            DataParseTool.Parse(table, "count", out count, 0);

            opts = new List<string>();
            string key,value;
            // Options keep key order but skip missing or empty entries. So opt1 "a", an empty opt3
            // and opt4 "b" give a two-item list in which an index no longer matches its key
            // number.
            for (int i = 1; i <= 5; ++i) {
                key = "opt" + i;
                if (table.ContainsKey(key)) {
                    value = table[key].ToString();
                    if (value != string.Empty) {
                        opts.Add(value);
                    }
                }
            }
        }
    }
}
