/*
 * Adds an integer init_id and a desc string to the kind and name read by KindObject.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class PolicyKind : KindObject{
        public int init_id;
        public string desc;
    	public PolicyKind(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "init_id", out init_id, 0);
			DataParseTool.Parse(table, "desc", out desc, "");
        }
    }
}
