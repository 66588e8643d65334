/*
 * Reads an integer pair, count_dw and count_up, and a float ratio from one row, the same shape as
 * CooperaCalc2.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ServiceCalc1{
        public int count_dw;
        public int count_up;
        public float ratio;
    	public ServiceCalc1(Hashtable table)
    	{
			DataParseTool.Parse(table, "count_dw", out count_dw, 0);
			DataParseTool.Parse(table, "count_up", out count_up, 0);
			DataParseTool.Parse(table, "ratio", out ratio, 0f);
        }
    }
}
