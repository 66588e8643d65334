/*
 * Base for rows with a float pair, ratio_dw and ratio_up, each read with 0f as its default.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class RatioObject{
        public float ratio_dw;
        public float ratio_up;
    	public RatioObject(Hashtable table)
    	{
			DataParseTool.Parse(table, "ratio_dw", out ratio_dw, 0f);
			DataParseTool.Parse(table, "ratio_up", out ratio_up, 0f);
        }
    }
}
