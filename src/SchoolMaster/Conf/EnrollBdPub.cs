/*
 * Extends ItemObject with an integer cost and a float min and max, each read independently from
 * the row with a zero default.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class EnrollBdPub : ItemObject{
        public int cost;
        public float min;
        public float max;
    	public EnrollBdPub(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "cost", out cost, 0);
			DataParseTool.Parse(table, "min", out min, 0f);
			DataParseTool.Parse(table, "max", out max, 0f);
        }
    }
}
