/*
 * Adds nothing to ItemObject, so only id, name and desc are read from the row.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ScoreItem2 : ItemObject{
    	public ScoreItem2(Hashtable table) : base(table)
    	{
        }
    }
}
