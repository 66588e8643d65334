/*
 * Reads one row of five integers, kind, college_lv, teacher_lv, min and max, from a Hashtable;
 * each gets 0 as its default, and min and max are stored as read.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class RecruitCalc{
        public int kind;
        public int college_lv;
        public int teacher_lv;
        public int min;
        public int max;
    	public RecruitCalc(Hashtable table)
    	{
			DataParseTool.Parse(table, "kind", out kind, 0);
			DataParseTool.Parse(table, "college_lv", out college_lv, 0);
			DataParseTool.Parse(table, "teacher_lv", out teacher_lv, 0);
			DataParseTool.Parse(table, "min", out min, 0);
			DataParseTool.Parse(table, "max", out max, 0);
        }
    }
}
