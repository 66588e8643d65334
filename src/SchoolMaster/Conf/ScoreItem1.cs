/*
 * Declares no members; the row's id, name and desc come from ItemObject.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ScoreItem1 : ItemObject{
    	public ScoreItem1(Hashtable table) : base(table)
    	{
        }
    }
}
