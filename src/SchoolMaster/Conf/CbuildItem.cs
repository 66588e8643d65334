/*
 * Describes a research centre building that is bound to one college. It gives how many may be
 * held, the build cost and days, and the starting level. The ItemObject base parses the shared
 * fields first, and every integer defaults to 0.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 研究中心建筑
    /// </summary>
    public class CbuildItem : ItemObject
    {
        public int college;                 // 绑定学院
        public int have;                    // 最多持有数量 
        public int build_cost;              // 建造花费
        public int build_days;              // 建造时间
        public int init_level;              // 初始化等级
        public CbuildItem(Hashtable table)
            :base(table)
        {
            DataParseTool.Parse(table, "college", out college, 0);
            DataParseTool.Parse(table, "have", out have, 0);
            DataParseTool.Parse(table, "build_cost", out build_cost, 0);
            DataParseTool.Parse(table, "build_days", out build_days, 0);
            DataParseTool.Parse(table, "init_level", out init_level, 0);
        }
    }	
}
