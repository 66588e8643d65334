/*
 * Config record linking a kind and level to a fine, each an integer read from its table key with
 * default 0.
 */
using ConfigData;
using System.Collections;

namespace SchoolMaster.Conf {
    public class WarningFine {
        public int kind;
        public int level;
        public int fine;

        public WarningFine(Hashtable table) {
            DataParseTool.Parse(table, "kind", out kind, 0);
            DataParseTool.Parse(table, "level", out level, 0);
            DataParseTool.Parse(table, "fine", out fine, 0);
        }
    }
}
