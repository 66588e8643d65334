/*
 * Reads one row of four integers, colg_lv, proj_lv, min_rate and max_rate; all four default to 0
 * and are stored as read.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ProjectApply{
        public int colg_lv;
        public int proj_lv;
        public int min_rate;
        public int max_rate;
    	public ProjectApply(Hashtable table)
    	{
			DataParseTool.Parse(table, "colg_lv", out colg_lv, 0);
			DataParseTool.Parse(table, "proj_lv", out proj_lv, 0);
			DataParseTool.Parse(table, "min_rate", out min_rate, 0);
			DataParseTool.Parse(table, "max_rate", out max_rate, 0);
        }
    }
}
