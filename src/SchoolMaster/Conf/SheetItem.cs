/*
 * Declares no members and relies on ItemObject for the id, name and desc of the row.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class SheetItem : ItemObject{
    	public SheetItem(Hashtable table) : base(table)
    	{
        }
    }
}
