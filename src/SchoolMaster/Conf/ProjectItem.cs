/*
 * Extends ItemObject with one row's integers college, level, kind, point and rate, two more
 * integers need_subject and need_project, a long fund and an int-to-int award map.
 */
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf
{
    public class ProjectItem : ItemObject{
        public int college;
        public int level;
        public int kind;
        public int point;
        public long fund;
        public int rate;
        public Dictionary<int, int> award;
        public int need_subject;
        public int need_project;
    	public ProjectItem(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "college", out college, 0);
			DataParseTool.Parse(table, "level", out level, 0);
			DataParseTool.Parse(table, "kind", out kind, 0);
			DataParseTool.Parse(table, "point", out point, 0);
			// fund is a long read with 0L as its default, so it can hold values beyond the int
			// range.
			DataParseTool.Parse(table, "fund", out fund, 0L);
			DataParseTool.Parse(table, "rate", out rate, 0);
			// award uses the Dictionary overload, which has no default argument.
			DataParseTool.Parse(table, "award", out award);
			DataParseTool.Parse(table, "need_subject", out need_subject, 0);
			DataParseTool.Parse(table, "need_project", out need_project, 0);
        }
    }
}
