/*
 * Describes one research centre level as an EffectObject row, so the base's effect fields come
 * with it. Beyond id, level and name, it stores the expansion score, the upkeep, and the level
 * reached next with that step's cost and days. It also stores a project type and a project win
 * rate.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 研究中心等级
    /// </summary>
    public class CbuildLevel : EffectObject
    {
        public int id;                   // 研究中心ID
        public int level;                // 研究中心等级
        public string name;              // 研究中心等级名称
        public int score;                // 扩建分值
        public int keep_cost;            // 维护费用
        public int next_level;           // 下一等级
        public int next_cost;            // 扩建花费
        public int next_days;            // 扩建时间 
        public int project_kind;         // 项目类型
        /// <summary>
        /// project_kind and project_rate are plain integers that each default to 0, so a row
        /// without them gives kind 0 with rate 0.
        /// </summary>
        public int project_rate;         // 项目中标率

        public CbuildLevel(Hashtable table)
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
            DataParseTool.Parse(table, "project_kind", out project_kind, 0);
            DataParseTool.Parse(table, "project_rate", out project_rate, 0);
        }
    }	
}
