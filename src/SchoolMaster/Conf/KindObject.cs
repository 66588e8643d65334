/*
 * Base for kind rows; it reads the integer kind and string name before a derived constructor runs
 * its own reads.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class KindObject{
        public int kind;
        public string name;
    	public KindObject(Hashtable table)
    	{
			DataParseTool.Parse(table, "kind", out kind, 0);
			DataParseTool.Parse(table, "name", out name, "");
        }
    }
}
