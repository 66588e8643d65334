/*
 * Adds one integer, score, parsed by key with default 0, to the fields that the LevelObject base
 * reads from the same row.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 文章栏目等级配置
    /// </summary>
    public class ArticleLevel : LevelObject
    {      
        public int score;                        // 增加积分
        public ArticleLevel(Hashtable table)
            :base(table)
        {
            DataParseTool.Parse(table, "score", out score, 0);
        }
    }	
}
