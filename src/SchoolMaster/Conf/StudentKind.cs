/*
 * Config record extending KindObject with two integers and two integer lists read from the same
 * table. The lists use the overload without a default, so DataParseTool decides their value when a
 * key is missing.
 */
using ConfigData;
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf {
    public class StudentKind : KindObject {
        public int grade;
        public int sign_key;
        public List<int> init_study; 
        public List<int> init_qualt;

        public StudentKind(Hashtable table): base(table) {
            DataParseTool.Parse(table, "grade", out grade, 0);
            DataParseTool.Parse(table, "sign_key", out sign_key, 0);
            DataParseTool.Parse(table, "init_study", out init_study);
            DataParseTool.Parse(table, "init_qualt", out init_qualt);
        }
    }
}
