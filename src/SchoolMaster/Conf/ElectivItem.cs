/*
 * Extends ItemObject's id, name and desc with three integers, college, score and level_lmt, read
 * from the same Hashtable with 0 defaults.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ElectivItem : ItemObject{
        public int college;
        public int score;
        public int level_lmt;
    	public ElectivItem(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "college", out college, 0);
			DataParseTool.Parse(table, "score", out score, 0);
			DataParseTool.Parse(table, "level_lmt", out level_lmt, 0);
        }
    }
}
