/*
 * Config record extending ItemObject with college, weight, project_kind and project_rate, each an
 * integer read from its key with default 0.
 */
using ConfigData;
using System.Collections;

namespace SchoolMaster.Conf {
    public class TeacherSkill : ItemObject {

        public int college;
        public int weight;
        public int project_kind;
        public int project_rate;

        public TeacherSkill(Hashtable table): base(table) {
            DataParseTool.Parse(table, "college", out college, 0);
            DataParseTool.Parse(table, "weight", out weight, 0);
            DataParseTool.Parse(table, "project_kind", out project_kind, 0);
            DataParseTool.Parse(table, "project_rate", out project_rate, 0);
        }
    }
}
