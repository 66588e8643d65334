/*
 * Holds one level row on top of the effects and limits maps that EffectObject builds first from
 * the same Hashtable. The row adds id, level and name, integer costs and durations for keeping the
 * level and reaching next_level, a min_buy and max_buy pair, an associa_key with its associa_add,
 * a float popular_point and colg_lmt. Unlike DormtryLevel, next_days is an int here, so fractional
 * values are not kept.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class LibraryLevel : EffectObject{
        public int id;
        public int level;
        public string name;
        public int score;
        public int keep_cost;
        public int next_level;
        public int next_cost;
        public int next_days;
        public int min_buy;
        public int max_buy;
        public int associa_key;
        public int associa_add;
        public float popular_point;
        public int colg_lmt;
    	public LibraryLevel(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "id", out id, 0);
			DataParseTool.Parse(table, "level", out level, 0);
			DataParseTool.Parse(table, "name", out name, "");
			DataParseTool.Parse(table, "score", out score, 0);
			DataParseTool.Parse(table, "keep_cost", out keep_cost, 0);
			DataParseTool.Parse(table, "next_level", out next_level, 0);
			DataParseTool.Parse(table, "next_cost", out next_cost, 0);
			DataParseTool.Parse(table, "next_days", out next_days, 0);
			DataParseTool.Parse(table, "min_buy", out min_buy, 0);
			DataParseTool.Parse(table, "max_buy", out max_buy, 0);
			DataParseTool.Parse(table, "associa_key", out associa_key, 0);
			DataParseTool.Parse(table, "associa_add", out associa_add, 0);
			DataParseTool.Parse(table, "popular_point", out popular_point, 0f);
			DataParseTool.Parse(table, "colg_lmt", out colg_lmt, 0);
        }
    }
}
