/*
 * Adds an integer cost and npc, a desc string and a level list to KindObject's kind and name;
 * level is a List<int> read through the overload without a default.
 */
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf
{
    public class RecruitKind : KindObject{
        public int cost;
        public int npc;
        public List<int> level;
        public string desc;
    	public RecruitKind(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "cost", out cost, 0);
			DataParseTool.Parse(table, "npc", out npc, 0);
			DataParseTool.Parse(table, "level", out level);
			DataParseTool.Parse(table, "desc", out desc, "");
        }
    }
}
