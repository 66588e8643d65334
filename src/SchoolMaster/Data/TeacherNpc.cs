/*
 * Holds one named teacher's record: identity, level, knowledge points, birth year, wage and an
 * extra subject bonus. It converts that record to and from a Hashtable using matching keys. Age is
 * worked out on demand from the school's current year, so it changes as time passes with no stored
 * update.
 */
using System.Collections;
using SchoolMaster.Base;
using SchoolMaster.Conf;

namespace SchoolMaster.Data {
    public class TeacherNpc : NotifyData {
        private SchoolData root;
        private int ident;
        private string name;
        // 等级
        private int level;
        //学识度 //教师所拥有的学识
        private int point;
        // 出生年月
        private int birth;
        //决定每年教师的工资
        private int wage;
        //默认0 一个科目的额外学识加成
        private int skill;

        public int Ident { get { return ident; } set { ident = value; }}
        public string Name { get { return name; } set { name = value; }}
        public int Level { get { return level; } set { level = value; }}
        public int Point { get { return point; } set { point = value; }}
        public int Birth { get { return birth; } set { birth = value; }}
        public int Wage { get { return wage; } set { wage = value; }}
        public int Skill { get { return skill; } set { skill = value; }}

        /// <summary>
        /// Example: current year 20 and birth 5 give age 15. The constructor's birth of 0 gives the
        /// whole current year.
        /// </summary>
        public int Age { get { return root.TimeMgr.CurrentYear-birth; }}

        public TeacherNpc(SchoolData root) {
            this.root = root;
            ident = 0;
            birth = 0;
            point = 0;
            level = 0;
            wage = 0;
            skill = 0;
            name = string.Empty;
        }

        //设置数据
        public void Init(Hashtable table) {
            // Keys are read under the same names that Pack writes, so a packed table restores the
            // same values.
            DataParseTool.Parse(table, "ident", ref ident);
            DataParseTool.Parse(table, "name", ref name);
            DataParseTool.Parse(table, "point", ref point);
            DataParseTool.Parse(table, "level", ref level);
            DataParseTool.Parse(table, "birth", ref birth);
            DataParseTool.Parse(table, "wage", ref wage);
            DataParseTool.Parse(table, "skill", ref skill);
        }
        //打包数据
        public Hashtable Pack() {
            return new Hashtable {
                {"ident", ident},
                {"name", name},
                {"point", point},
                {"level", level},
                {"birth", birth},
                {"wage", wage},
                {"skill", skill},
            };
        }
    }
}
