/*
 * Holds one requirement row: a level and id, a description, and a limit made of lmt_type, two
 * arguments and a value. Every field is parsed here with a default of 0 or an empty string, so a
 * subclass such as CollegeCond can add nothing.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 要求，学生参加活动/上课时的要求，如果不满足，对应的返回0（不给予buff）
    /// </summary>
    public class CondObject
    {
        public int level;
        public int id;
        public string desc;
        public int lmt_type;
        public int lmt_args1;
        public int lmt_args2;
        public int lmt_value;
        public CondObject(Hashtable table)
        {
            DataParseTool.Parse(table, "level", out level, 0);
            DataParseTool.Parse(table, "id", out id, 0);
            DataParseTool.Parse(table, "desc", out desc, "");
            DataParseTool.Parse(table, "lmt_type", out lmt_type, 0);
            DataParseTool.Parse(table, "lmt_args1", out lmt_args1, 0);
            DataParseTool.Parse(table, "lmt_args2", out lmt_args2, 0);
            DataParseTool.Parse(table, "lmt_value", out lmt_value, 0);
        }
    }
}
