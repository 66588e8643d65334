/*
 * Reads one row linking college, proj_id and awards_id with a rate; all four are integers passed 0
 * as their default.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ProjectPrize{
        public int college;
        public int proj_id;
        public int awards_id;
        public int rate;
    	public ProjectPrize(Hashtable table)
    	{
			DataParseTool.Parse(table, "college", out college, 0);
			DataParseTool.Parse(table, "proj_id", out proj_id, 0);
			DataParseTool.Parse(table, "awards_id", out awards_id, 0);
			DataParseTool.Parse(table, "rate", out rate, 0);
        }
    }
}
