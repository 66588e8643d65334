/*
 * Config record built from one table row, with each field read from the key of the same name and 0
 * or an empty string as the given default.
 */
using ConfigData;
using System.Collections;

namespace SchoolMaster.Conf {
    public class StudentGrade {

        public int kind;
        public int grade;
        public string name;
        public int year;

        public StudentGrade(Hashtable table) {
            DataParseTool.Parse(table, "kind", out kind, 0);
            DataParseTool.Parse(table, "grade", out grade, 0);
            DataParseTool.Parse(table, "name", out name, "");
            DataParseTool.Parse(table, "year", out year, 0);
        }
    }
}
