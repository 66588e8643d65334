/*
 * Extends ItemObject, whose constructor runs first and reads id, name and desc, then adds the
 * integers kind, score and level_lmt from the same row.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class CooperaItem : ItemObject{
        public int kind;
        public int score;
        public int level_lmt;
    	public CooperaItem(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "kind", out kind, 0);
			DataParseTool.Parse(table, "score", out score, 0);
			DataParseTool.Parse(table, "level_lmt", out level_lmt, 0);
        }
    }
}
