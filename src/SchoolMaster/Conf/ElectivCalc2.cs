/*
 * Adds the integers count_dw and count_up, default 0, to the effects and limits maps that
 * EffectObject builds from the same row.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ElectivCalc2 : EffectObject{
        public int count_dw;
        public int count_up;
    	public ElectivCalc2(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "count_dw", out count_dw, 0);
			DataParseTool.Parse(table, "count_up", out count_up, 0);
        }
    }
}
