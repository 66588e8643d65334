/*
 * Combines the effects and limits maps built by EffectObject with a float ratio_dw and ratio_up,
 * read from the same row with 0f defaults.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class DormtryCalc1 : EffectObject{
        public float ratio_dw;
        public float ratio_up;
    	public DormtryCalc1(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "ratio_dw", out ratio_dw, 0f);
			DataParseTool.Parse(table, "ratio_up", out ratio_up, 0f);
        }
    }
}
