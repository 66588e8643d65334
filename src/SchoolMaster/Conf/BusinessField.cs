/*
 * Configures one business area type: the opening cost, the upkeep, the initial shop count and
 * popularity, and a float range from change_dw to change_up. open_cost is stored as a long, unlike
 * the other integers, and its default is 0L. Each key is parsed with a zero default of the
 * matching type.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 经营场所类型
    /// </summary>
    public class BusinessField
    {
        public int field;
        public long open_cost;
        public int keep_cost;
        public int init_shop;
        public int init_popular;
        public float change_dw;
        public float change_up;
        public BusinessField(Hashtable table)
        {
            DataParseTool.Parse(table, "field", out field, 0);
            DataParseTool.Parse(table, "open_cost", out open_cost, 0L);
            DataParseTool.Parse(table, "keep_cost", out keep_cost, 0);
            DataParseTool.Parse(table, "init_shop", out init_shop, 0);
            DataParseTool.Parse(table, "init_popular", out init_popular, 0);
            DataParseTool.Parse(table, "change_dw", out change_dw, 0.0f);
            DataParseTool.Parse(table, "change_up", out change_up, 0.0f);
        }
    }
}
