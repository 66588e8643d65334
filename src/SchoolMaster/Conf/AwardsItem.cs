/*
 * Describes one awards building as an ItemObject row. It binds the building to a college id and
 * college level, and stores the award count and how long a ranking lasts. All four fields default
 * to 0.
 */
using System.Collections;

namespace SchoolMaster.Conf
{	
    /// <summary>
    /// 表彰建筑
    /// </summary>
    public class AwardsItem : ItemObject
    {
        public int college;           // 绑定学院ID
        public int level;             // 绑定学院等级
        public int times;             // 表彰次数
        public int time;              // 排名持续时间
        public AwardsItem(Hashtable table)
            :base(table)
        {
            DataParseTool.Parse(table, "college", out college, 0);
            DataParseTool.Parse(table, "level", out level, 0);
            DataParseTool.Parse(table, "times", out times, 0);
            DataParseTool.Parse(table, "time", out time, 0);
        }
    }	
}
