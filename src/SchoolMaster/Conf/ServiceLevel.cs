/*
 * Holds one level row. EffectObject's constructor first fills effects and limits from the numbered
 * effect columns. Then id, level, name, score, the keep and next costs, next_level, an integer
 * next_days, per_point, colg_lmt and a float count_ratio are read, each with a zero or empty
 * default. It matches LogistcLevel except for count_ratio.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ServiceLevel : EffectObject{
        public int id;
        public int level;
        public string name;
        public int score;
        public int keep_cost;
        public int next_level;
        public int next_cost;
        public int next_days;
        public int per_point;
        public float count_ratio;
        public int colg_lmt;
    	public ServiceLevel(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "id", out id, 0);
			DataParseTool.Parse(table, "level", out level, 0);
			DataParseTool.Parse(table, "name", out name, "");
			DataParseTool.Parse(table, "score", out score, 0);
			DataParseTool.Parse(table, "keep_cost", out keep_cost, 0);
			DataParseTool.Parse(table, "next_level", out next_level, 0);
			DataParseTool.Parse(table, "next_cost", out next_cost, 0);
			DataParseTool.Parse(table, "next_days", out next_days, 0);
			DataParseTool.Parse(table, "per_point", out per_point, 0);
			DataParseTool.Parse(table, "count_ratio", out count_ratio, 0f);
			DataParseTool.Parse(table, "colg_lmt", out colg_lmt, 0);
        }
    }
}
