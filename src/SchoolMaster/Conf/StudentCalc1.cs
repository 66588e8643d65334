/*
 * Reads an integer pair, point_dw and point_up, with two floats, study_ratio and qualt_ratio, from
 * one Hashtable row, passing 0 and 0f as defaults.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class StudentCalc1{
        public int point_dw;
        public int point_up;
        public float study_ratio;
        public float qualt_ratio;
    	public StudentCalc1(Hashtable table)
    	{
			DataParseTool.Parse(table, "point_dw", out point_dw, 0);
			DataParseTool.Parse(table, "point_up", out point_up, 0);
			DataParseTool.Parse(table, "study_ratio", out study_ratio, 0f);
			DataParseTool.Parse(table, "qualt_ratio", out qualt_ratio, 0f);
        }
    }
}
