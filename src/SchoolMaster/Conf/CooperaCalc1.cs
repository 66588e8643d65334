/*
 * Holds one row of three integers, count_dw, count_up and level, read from a Hashtable with 0
 * passed to DataParseTool.Parse as each default.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class CooperaCalc1{
        public int count_dw;
        public int count_up;
        public int level;
    	public CooperaCalc1(Hashtable table)
    	{
			DataParseTool.Parse(table, "count_dw", out count_dw, 0);
			DataParseTool.Parse(table, "count_up", out count_up, 0);
			DataParseTool.Parse(table, "level", out level, 0);
        }
    }
}
