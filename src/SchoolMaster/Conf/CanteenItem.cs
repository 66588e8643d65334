/*
 * Describes the canteen building as an ItemObject row: how many can be held, its build cost and
 * days, and the canteen level it starts at. All four keys default to 0, and the base constructor
 * parses the shared fields first.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 食堂建筑
    /// </summary>
    public class CanteenItem : ItemObject
    {                     
        public int have;                 // 最多持有数量 
        public int build_cost;           // 建造花费
        public int build_days;           // 建造时间
        public int init_level;           // 食堂初始等级
        public CanteenItem(Hashtable table)
            :base(table)
        {
            DataParseTool.Parse(table, "have", out have, 0);
            DataParseTool.Parse(table, "build_cost", out build_cost, 0);
            DataParseTool.Parse(table, "build_days", out build_days, 0);
            DataParseTool.Parse(table, "init_level", out init_level, 0);
        }
    }
}
