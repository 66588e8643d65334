/*
 * Reads one row of seven integer settings from a Hashtable: clevel, skind and slevel, the weights
 * up_weight and work_weight, and the pair wage_up and wage_dw. Each gets 0 as its default, and the
 * values are stored as read.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class DepartCalc1{
        public int clevel;
        public int skind;
        public int slevel;
        public int up_weight;
        public int work_weight;
        public int wage_up;
        public int wage_dw;
    	public DepartCalc1(Hashtable table)
    	{
			DataParseTool.Parse(table, "clevel", out clevel, 0);
			DataParseTool.Parse(table, "skind", out skind, 0);
			DataParseTool.Parse(table, "slevel", out slevel, 0);
			DataParseTool.Parse(table, "up_weight", out up_weight, 0);
			DataParseTool.Parse(table, "work_weight", out work_weight, 0);
			DataParseTool.Parse(table, "wage_up", out wage_up, 0);
			DataParseTool.Parse(table, "wage_dw", out wage_dw, 0);
        }
    }
}
