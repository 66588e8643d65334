/*
 * Reads slevel, the integers study_dw and study_up, and an up_school map of int to int from one
 * Hashtable row; the map overload takes no default argument.
 */
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf
{
    public class DepartCalc2{
        public int slevel;
        public int study_dw;
        public int study_up;
        public Dictionary<int, int> up_school;
    	public DepartCalc2(Hashtable table)
    	{
			DataParseTool.Parse(table, "slevel", out slevel, 0);
			DataParseTool.Parse(table, "study_dw", out study_dw, 0);
			DataParseTool.Parse(table, "study_up", out study_up, 0);
			DataParseTool.Parse(table, "up_school", out up_school);
        }
    }
}
