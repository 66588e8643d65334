/*
 * Declares no members and only forwards the table to the CondObject constructor.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class SchoolCond : CondObject{
    	public SchoolCond(Hashtable table) : base(table)
    	{
        }
    }
}
