/*
 * Adds an integer college, default 0, to the kind and name that KindObject reads.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ProjectKind : KindObject{
        public int college;
    	public ProjectKind(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "college", out college, 0);
        }
    }
}
