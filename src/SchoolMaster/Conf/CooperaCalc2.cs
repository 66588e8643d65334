/*
 * Reads one row holding an integer pair, count_dw and count_up, and a float ratio from a
 * Hashtable, passing 0 or 0f as the defaults.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class CooperaCalc2{
        public int count_dw;
        public int count_up;
        public float ratio;
    	public CooperaCalc2(Hashtable table)
    	{
			DataParseTool.Parse(table, "count_dw", out count_dw, 0);
			DataParseTool.Parse(table, "count_up", out count_up, 0);
			DataParseTool.Parse(table, "ratio", out ratio, 0f);
        }
    }
}
