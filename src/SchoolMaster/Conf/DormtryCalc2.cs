/*
 * Has the same fields as DormtryCalc1: EffectObject's effects and limits first, then float
 * ratio_dw and ratio_up with 0f defaults.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class DormtryCalc2 : EffectObject{
        public float ratio_dw;
        public float ratio_up;
    	public DormtryCalc2(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "ratio_dw", out ratio_dw, 0f);
			DataParseTool.Parse(table, "ratio_up", out ratio_up, 0f);
        }
    }
}
