/*
 * Has the same shape as CooperaCalc2: integer count_dw and count_up and a float ratio, each read
 * from the Hashtable with a zero default.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class CooperaCalc3{
        public int count_dw;
        public int count_up;
        public float ratio;
    	public CooperaCalc3(Hashtable table)
    	{
			DataParseTool.Parse(table, "count_dw", out count_dw, 0);
			DataParseTool.Parse(table, "count_up", out count_up, 0);
			DataParseTool.Parse(table, "ratio", out ratio, 0f);
        }
    }
}
