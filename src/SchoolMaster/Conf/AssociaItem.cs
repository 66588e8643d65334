/*
 * Holds two configuration rows for one building family. AssociaItem is an ItemObject giving how
 * many can be held, an active value, the build cost, the build days and the starting level.
 * AssociaLevel is an EffectObject describing one level of such a building, including its upkeep
 * and the step to the next level. library_key and stadium_key name other buildings, each paired
 * with the points it adds. Both constructors pass the table to their base before parsing their own
 * keys, each with a default of 0 or an empty string.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 校友会建筑
    /// </summary>
    public class AssociaItem : ItemObject
    {
        public int have;
        public int active;
        public int build_cost;
        public int build_days;
        public int init_level;
        public AssociaItem(Hashtable table)
            :base(table)
        {
            DataParseTool.Parse(table, "have", out have, 0);
            DataParseTool.Parse(table, "active", out active, 0);
            DataParseTool.Parse(table, "build_cost", out build_cost, 0);
            DataParseTool.Parse(table, "build_days", out build_days, 0);
            DataParseTool.Parse(table, "init_level", out init_level, 0);
        }
    }	

    /// <summary>
    /// One level row. Because it derives from EffectObject, it carries the base's parsed effect
    /// fields together with the level data below.
    /// </summary>
    public class AssociaLevel : EffectObject
    {
        public int id;                    // 建筑ID
        public int level;                 // 建筑等级
        public string name;
        public int score;                 // 扩建分值
        public int keep_cost;             // 维护费用
        /// <summary>
        /// next_level names the level the next expansion reaches. next_cost, next_days and
        /// next_popular describe that same step, so all four are read together.
        /// </summary>
        public int next_level;            // 下一等级
        public int next_cost;             // 扩建花费
        public int next_days;             // 扩建时间
        public int next_popular;          // 后续声望加成
        public int library_key;           // 需要参观的图书馆id
        public int library_add;           // 图书馆增加的点数
        public int stadium_key;           // 需要参观的体育场id
        public int stadium_add;           // 体育场增加的点数
        public int colg_lmt;              // 年级人数要求
        public AssociaLevel(Hashtable table)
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
            DataParseTool.Parse(table, "next_popular", out next_popular, 0);
            DataParseTool.Parse(table, "library_key", out library_key, 0);
            DataParseTool.Parse(table, "library_add", out library_add, 0);
            DataParseTool.Parse(table, "stadium_key", out stadium_key, 0);
            DataParseTool.Parse(table, "stadium_add", out stadium_add, 0);
            DataParseTool.Parse(table, "colg_lmt", out colg_lmt, 0);
        }
    }	
}
