/*
 * Adds an integer score, default 0, to LevelObject's level and name.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ProjectLevel : LevelObject{
        public int score;
    	public ProjectLevel(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "score", out score, 0);
        }
    }
}
