/*
 * Extends LevelObject's level and name with an integer score and a sell_dw and sell_up pair, each
 * read with 0 as its default.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class PatentLevel : LevelObject{
        public int score;
        public int sell_dw;
        public int sell_up;
    	public PatentLevel(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "score", out score, 0);
			DataParseTool.Parse(table, "sell_dw", out sell_dw, 0);
			DataParseTool.Parse(table, "sell_up", out sell_up, 0);
        }
    }
}
