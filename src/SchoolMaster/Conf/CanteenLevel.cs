/*
 * Describes one canteen level as an EffectObject row, so each level also carries the effects that
 * the base parses. Besides id, level and name, it stores the expansion score and the upkeep. It
 * also stores the level reached next, with that step's cost and days, a ratio for later shops'
 * popularity, and a per-grade student count requirement.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 食堂等级
    /// </summary>
    public class CanteenLevel : EffectObject
    {
        public int id;                   // 食堂ID
        public int level;                // 食堂等级
        public string name;              // 食堂等级名称
        public int score;                // 扩建分值
        public int keep_cost;            // 维护费用
        /// <summary>
        /// next_level holds another level value. Rows can therefore be linked by matching a row's
        /// next_level to the level of another row with the same id.
        /// </summary>
        public int next_level;           // 下一等级
        public int next_cost;            // 扩建花费
        public int next_days;            // 扩建时间 
        public int popular_ratio;        // 后续商家声望比例
        public int colg_lmt;             // 年级人数要求        
        public CanteenLevel(Hashtable table)
            :base(table)
        {
            DataParseTool.Parse(table, "id", out id, 0);
            DataParseTool.Parse(table, "level", out level, 0);
            DataParseTool.Parse(table, "name", out name, "");
            DataParseTool.Parse(table, "score", out score, 0);
            DataParseTool.Parse(table, "keep_cost", out keep_cost, 0);
            DataParseTool.Parse(table, "next_level", out next_level, 0);
            DataParseTool.Parse(table, "next_cost", out next_cost, 0);
            DataParseTool.Parse(table, "next_days", out next_days, 0);
            DataParseTool.Parse(table, "popular_ratio", out popular_ratio, 0);
            DataParseTool.Parse(table, "colg_lmt", out colg_lmt, 0);
        }
    }
}
