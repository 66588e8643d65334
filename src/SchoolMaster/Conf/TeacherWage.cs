/*
 * Config record linking tch_lv and colg_lv to a float min and max ratio, each read from its table
 * key with 0 as the default.
 */
using ConfigData;
using System.Collections;

namespace SchoolMaster.Conf {
    public class TeacherWage {
        public int tch_lv;
        public int colg_lv;
        public float min_ratio;
        public float max_ratio;

        public TeacherWage(Hashtable table) {
            DataParseTool.Parse(table, "tch_lv", out tch_lv, 0);
            DataParseTool.Parse(table, "colg_lv", out colg_lv, 0);
            DataParseTool.Parse(table, "min_ratio", out min_ratio, 0.0f);
            DataParseTool.Parse(table, "max_ratio", out max_ratio, 0.0f);
        }
    }
}
