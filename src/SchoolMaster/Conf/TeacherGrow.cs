/*
 * Config record that adds a float study_point, default 0, to what RatioObject parses from the same
 * table.
 */
using ConfigData;
using System.Collections;

namespace SchoolMaster.Conf {
    public class TeacherGrow : RatioObject {
        public float study_point;

        public TeacherGrow(Hashtable table) : base(table) {
            DataParseTool.Parse(table, "study_point", out study_point, 0.0f);
        }
    }
}
