/*
 * Config record that adds a float study_ratio, default 0, to what RatioObject parses from the same
 * table.
 */
using ConfigData;
using System.Collections;

namespace SchoolMaster.Conf {
    public class StudentGrow : RatioObject {
        public float study_ratio;
        
        public StudentGrow(Hashtable table): base(table) {
            DataParseTool.Parse(table, "study_ratio", out study_ratio, 0.0f);
        }
    }
}
