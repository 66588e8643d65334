/*
 * Config record holding the integers bid, id, opt and weight and four text fields: desc, button,
 * notify and sound. Each is read from the table key of the same name with 0 or an empty string as
 * the default.
 */
using System.Collections;
using ConfigData;

namespace SchoolMaster.Conf {
    public class ThingBack {
        public int bid;
        public int id;
        public int opt;
        public int weight;
        public string desc;
        public string button;
        public string notify;
        public string sound;

        public ThingBack(Hashtable table) {
            DataParseTool.Parse(table, "bid", out bid, 0);
            DataParseTool.Parse(table, "id", out id, 0);
            DataParseTool.Parse(table, "opt", out opt, 0);
            DataParseTool.Parse(table, "weight", out weight, 0);
            DataParseTool.Parse(table, "desc", out desc, "");
            DataParseTool.Parse(table, "button", out button, "");
            DataParseTool.Parse(table, "notify", out notify, "");
            DataParseTool.Parse(table, "sound", out sound, "");
        }
    }
}
