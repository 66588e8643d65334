/*
 * Adds one integer, score, parsed by key with default 0, to the fields that the LevelObject base
 * reads from the same row.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 表彰会建筑等级配置
    /// </summary>
    public class AwardsLevel : LevelObject
    {      
        public int score;             // 增加积分
        public AwardsLevel(Hashtable table)
            :base(table)
        {
            DataParseTool.Parse(table, "score", out score, 0);
        }
    }	
}
