/*
 * Adds a float sign_ratio to the ratio_dw and ratio_up pair read by RatioObject.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class EnrollSchfee : RatioObject{
        public float sign_ratio;
    	public EnrollSchfee(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "sign_ratio", out sign_ratio, 0f);
        }
    }
}
