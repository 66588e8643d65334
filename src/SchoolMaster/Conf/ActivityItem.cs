/*
 * Describes one activity as an ItemObject row. It holds the kind, the level limit and the opening
 * year, and caps on how often the activity is held per year, per month and per day. It also holds
 * one text for the held state and one for the not-held state. The ItemObject base constructor
 * receives the table before these fields are parsed, and each integer is given a default of 0.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 活动项目
    /// </summary>
    public class ActivityItem : ItemObject
    {
        public int kind;                 // 活动类型              
        public int level_limit;          // 建议举办所需文化馆等级
        public int start_year;           // 开放年份        
        public int times_year;           // 最多举办当年次数    
        public int add_year;             // 增加最多举办当年次数所需文化馆等级
        public int hold_month;           // 最多举办当月次数
        public int hold_day;             // 最多举办当日次数
        public string hold_desc;         // 活动举办描述
        public string nhold_desc;        // 活动未举办描述
        public ActivityItem(Hashtable table)
            :base(table)
        {
            DataParseTool.Parse(table, "kind", out kind, 0);
            DataParseTool.Parse(table, "level_limit", out level_limit, 0);
            DataParseTool.Parse(table, "start_year", out start_year, 0);
            DataParseTool.Parse(table, "times_year", out times_year, 0);
            DataParseTool.Parse(table, "add_year", out add_year, 0);
            DataParseTool.Parse(table, "hold_month", out hold_month, 0);
            DataParseTool.Parse(table, "hold_day", out hold_day, 0);
            // The two text fields pass an empty string as their default, while every integer field
            // here passes 0.
            DataParseTool.Parse(table, "hold_desc", out hold_desc, "");
            DataParseTool.Parse(table, "nhold_desc", out nhold_desc, "");
        }
    }	
}
