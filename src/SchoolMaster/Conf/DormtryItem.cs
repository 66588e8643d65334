/*
 * Extends ItemObject with six integer settings for one row: have, the build cost and days, the
 * initial level and capacity, and expend_limit. Each is read with 0 as its default after the base
 * constructor has read id, name and desc.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class DormtryItem : ItemObject{
        public int have;
        public int build_cost;
        public int build_days;
        public int init_level;
        public int init_capacity;
        public int expend_limit;
    	public DormtryItem(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "have", out have, 0);
			DataParseTool.Parse(table, "build_cost", out build_cost, 0);
			DataParseTool.Parse(table, "build_days", out build_days, 0);
			DataParseTool.Parse(table, "init_level", out init_level, 0);
			DataParseTool.Parse(table, "init_capacity", out init_capacity, 0);
			DataParseTool.Parse(table, "expend_limit", out expend_limit, 0);
        }
    }
}
