/*
 * Reads integers point_dw and point_up and an integer wage_ratio from one row, with 0 as each
 * default.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class StudentCalc3{
        public int point_dw;
        public int point_up;
        public int wage_ratio;
    	public StudentCalc3(Hashtable table)
    	{
			DataParseTool.Parse(table, "point_dw", out point_dw, 0);
			DataParseTool.Parse(table, "point_up", out point_up, 0);
			DataParseTool.Parse(table, "wage_ratio", out wage_ratio, 0);
        }
    }
}
