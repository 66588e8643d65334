/*
 * Gives canteen figures for one food type, keyed by id: the share of student spending, the profit,
 * the popularity change, a float mood-effect ratio and an integer popularity ratio. It has no base
 * class, and each key defaults to 0.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class CanteenRate
    {
        public int id;             // 食品类型
        public int percent;        // 学生消费比例
        public int profit;         // 利润回报
        public int popular;        // 声望改变点数
        public float effect_ratio; // 学生心情影响比例
        public int popular_point;  // 声望影响比例

        public CanteenRate(Hashtable table)
        {
            DataParseTool.Parse(table, "id", out id, 0);
            DataParseTool.Parse(table, "percent", out percent, 0);
            DataParseTool.Parse(table, "profit", out profit, 0);
            DataParseTool.Parse(table, "popular", out popular, 0);
            DataParseTool.Parse(table, "effect_ratio", out effect_ratio, 0.0f);
            DataParseTool.Parse(table, "popular_point", out popular_point, 0);
        }
    }
}
