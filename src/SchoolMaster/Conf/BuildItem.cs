/*
 * Describes one general building type read from a config row: its kind and icon, the maximum
 * number that can be held, and whether it is held at the start. It also stores the build cost and
 * days, the teaching-building level it requires and a year limit. The ItemObject base constructor
 * parses the shared fields first, and each integer defaults to 0.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 建筑
    /// </summary>
    public class BuildItem : ItemObject
    {
        public int kind;                 // 建筑类型
        public string icon;              // 建筑图标               
        public int have;                 // 最多持有数量      
        public int open;                 // 初始是否拥有        
        public int build_cost;           // 建造花费
        public int build_days;           // 建造时间
        public int level_limit;          // 建造要求解除教学楼等级
        public int year_limit;           // 建设时间段要求
        public BuildItem(Hashtable table)
            :base(table)
        {
            DataParseTool.Parse(table, "kind", out kind, 0);
            DataParseTool.Parse(table, "icon", out icon, "");
            DataParseTool.Parse(table, "have", out have, 0);
            DataParseTool.Parse(table, "open", out open, 0);
            DataParseTool.Parse(table, "build_cost", out build_cost, 0);
            DataParseTool.Parse(table, "build_days", out build_days, 0);
            DataParseTool.Parse(table, "level_limit", out level_limit, 0);
            DataParseTool.Parse(table, "year_limit", out year_limit, 0);
        }
    }
}
