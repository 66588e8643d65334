/*
 * Config record pairing an integer sex value with a name, with defaults 0 and an empty string.
 */
using ConfigData;
using System.Collections;

namespace SchoolMaster.Conf {
    public class TeacherName {

        public int sex;
        public string name;

        public TeacherName(Hashtable table) {
            DataParseTool.Parse(table, "sex", out sex, 0);
            DataParseTool.Parse(table, "name", out name, "");
        }
    }
}
