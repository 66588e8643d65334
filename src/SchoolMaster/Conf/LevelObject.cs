/*
 * Base for level rows; it reads an integer level and a string name before derived constructors add
 * their columns.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class LevelObject{
        public int level;
        public string name;
    	public LevelObject(Hashtable table)
    	{
			DataParseTool.Parse(table, "level", out level, 0);
			DataParseTool.Parse(table, "name", out name, "");
        }
    }
}
