/*
 * Holds one level row on top of LevelObject's level and name, with tuning values of three kinds.
 * The integers include organ_point, sponsor_weight, sponsor_relat and business_find. The floats
 * include the associa, feel and add values. Two columns are List<int>. Scalar fields default to 0,
 * 0f or an empty string, and organ is the only string besides the inherited name.
 */
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf
{
    public class SchoolLevel : LevelObject{
        public string organ;
        public int organ_point;
        public float associa_point;
        public float associa_popular;
        public List<int> practice_count;
        public float sfeel_point;
        public float tfeel_point;
        public float sfeel_balance;
        public float tfeel_balance;
        public List<int> sponsor_money;
        public int sponsor_weight;
        public int sponsor_relat;
        public float canteen_add;
        public float stadium_add;
        public int business_find;
        public float business_add;
    	public SchoolLevel(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "organ", out organ, "");
			DataParseTool.Parse(table, "organ_point", out organ_point, 0);
			DataParseTool.Parse(table, "associa_point", out associa_point, 0f);
			DataParseTool.Parse(table, "associa_popular", out associa_popular, 0f);
			// practice_count is a list read through the overload with no default, so its value for
			// a missing key is set inside DataParseTool.
			DataParseTool.Parse(table, "practice_count", out practice_count);
			DataParseTool.Parse(table, "sfeel_point", out sfeel_point, 0f);
			DataParseTool.Parse(table, "tfeel_point", out tfeel_point, 0f);
			DataParseTool.Parse(table, "sfeel_balance", out sfeel_balance, 0f);
			DataParseTool.Parse(table, "tfeel_balance", out tfeel_balance, 0f);
			// sponsor_money is another List<int> read the same way, with no default argument
			// passed.
			DataParseTool.Parse(table, "sponsor_money", out sponsor_money);
			DataParseTool.Parse(table, "sponsor_weight", out sponsor_weight, 0);
			DataParseTool.Parse(table, "sponsor_relat", out sponsor_relat, 0);
			DataParseTool.Parse(table, "canteen_add", out canteen_add, 0f);
			DataParseTool.Parse(table, "stadium_add", out stadium_add, 0f);
			DataParseTool.Parse(table, "business_find", out business_find, 0);
			DataParseTool.Parse(table, "business_add", out business_add, 0f);
        }
    }
}
