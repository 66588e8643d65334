/*
 * Declares no members of its own and keeps only the id, name and desc that ItemObject reads.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class DormtryInfo : ItemObject{
    	public DormtryInfo(Hashtable table) : base(table)
    	{
        }
    }
}
