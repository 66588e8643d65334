/*
 * Has the same columns as LogistcItem: after ItemObject reads id, name and desc, five integers
 * have, coopera, build_cost, build_days and init_level are read with 0 defaults.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ServiceItem : ItemObject{
        public int have;
        public int coopera;
        public int build_cost;
        public int build_days;
        public int init_level;
    	public ServiceItem(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "have", out have, 0);
			DataParseTool.Parse(table, "coopera", out coopera, 0);
			DataParseTool.Parse(table, "build_cost", out build_cost, 0);
			DataParseTool.Parse(table, "build_days", out build_days, 0);
			DataParseTool.Parse(table, "init_level", out init_level, 0);
        }
    }
}
