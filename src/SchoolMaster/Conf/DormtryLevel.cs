/*
 * Holds one level row. EffectObject's constructor runs first and builds the effects and limits
 * maps from the numbered effect columns. The row's own id, level, name, score and costs are then
 * read as integers, while next_days and expend_days are floats. id is declared here because
 * EffectObject has no id.
 */
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf
{
    public class DormtryLevel : EffectObject{
        public int id;
        public int level;
        public string name;
        public int score;
        public int keep_cost;
        public int next_level;
        public int next_cost;
        public float next_days;
        public int expend_cost;
        public float expend_days;
        public int fee_add;
        public int colg_lmt;
        public List<int> infos;
    	public DormtryLevel(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "id", out id, 0);
			DataParseTool.Parse(table, "level", out level, 0);
			DataParseTool.Parse(table, "name", out name, "");
			DataParseTool.Parse(table, "score", out score, 0);
			DataParseTool.Parse(table, "keep_cost", out keep_cost, 0);
			DataParseTool.Parse(table, "next_level", out next_level, 0);
			DataParseTool.Parse(table, "next_cost", out next_cost, 0);
			DataParseTool.Parse(table, "next_days", out next_days, 0f);
			DataParseTool.Parse(table, "expend_cost", out expend_cost, 0);
			DataParseTool.Parse(table, "expend_days", out expend_days, 0f);
			DataParseTool.Parse(table, "fee_add", out fee_add, 0);
			DataParseTool.Parse(table, "colg_lmt", out colg_lmt, 0);
			// infos goes through the List<int> overload, which takes no default, so its value for
			// a missing key is set inside DataParseTool.
			DataParseTool.Parse(table, "infos", out infos);
        }
    }
}
