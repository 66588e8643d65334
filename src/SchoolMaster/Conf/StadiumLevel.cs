/*
 * Holds one level row. EffectObject first builds effects and limits from the numbered effect
 * columns. The constructor then reads id, level, name, score, the keep and next costs, an integer
 * next_days, an associa_key with associa_add, an income_dw and income_up pair, a float
 * popular_point and colg_lmt. The columns match LibraryLevel except that income_dw and income_up
 * replace min_buy and max_buy. Each scalar gets 0, 0f or an empty string as its default.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class StadiumLevel : EffectObject{
        public int id;
        public int level;
        public string name;
        public int score;
        public int keep_cost;
        public int next_level;
        public int next_cost;
        public int next_days;
        public int associa_key;
        public int associa_add;
        public int income_dw;
        public int income_up;
        public float popular_point;
        public int colg_lmt;
    	public StadiumLevel(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "id", out id, 0);
			DataParseTool.Parse(table, "level", out level, 0);
			DataParseTool.Parse(table, "name", out name, "");
			DataParseTool.Parse(table, "score", out score, 0);
			DataParseTool.Parse(table, "keep_cost", out keep_cost, 0);
			DataParseTool.Parse(table, "next_level", out next_level, 0);
			DataParseTool.Parse(table, "next_cost", out next_cost, 0);
			DataParseTool.Parse(table, "next_days", out next_days, 0);
			DataParseTool.Parse(table, "associa_key", out associa_key, 0);
			DataParseTool.Parse(table, "associa_add", out associa_add, 0);
			DataParseTool.Parse(table, "income_dw", out income_dw, 0);
			DataParseTool.Parse(table, "income_up", out income_up, 0);
			DataParseTool.Parse(table, "popular_point", out popular_point, 0f);
			DataParseTool.Parse(table, "colg_lmt", out colg_lmt, 0);
        }
    }
}
