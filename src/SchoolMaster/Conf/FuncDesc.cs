/*
 * Reads one row identified by the string key: an integer limit with default 0 and two strings,
 * unlock_desc and limit_desc, with empty defaults.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class FuncDesc{
        public string key;
        public int limit;
        public string unlock_desc;
        public string limit_desc;
    	public FuncDesc(Hashtable table)
    	{
			DataParseTool.Parse(table, "key", out key, "");
			DataParseTool.Parse(table, "limit", out limit, 0);
			DataParseTool.Parse(table, "unlock_desc", out unlock_desc, "");
			DataParseTool.Parse(table, "limit_desc", out limit_desc, "");
        }
    }
}
