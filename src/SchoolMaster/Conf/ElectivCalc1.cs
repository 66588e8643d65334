/*
 * Reads one row of three integers, the count_dw and count_up pair and elct_ratio, from a Hashtable
 * with 0 as each default; elct_ratio is an int, not a float.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ElectivCalc1{
        public int count_dw;
        public int count_up;
        public int elct_ratio;
    	public ElectivCalc1(Hashtable table)
    	{
			DataParseTool.Parse(table, "count_dw", out count_dw, 0);
			DataParseTool.Parse(table, "count_up", out count_up, 0);
			DataParseTool.Parse(table, "elct_ratio", out elct_ratio, 0);
        }
    }
}
