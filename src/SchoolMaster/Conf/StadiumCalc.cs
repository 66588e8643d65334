/*
 * Reads an integer pair, popular_dw and popular_up, and a float ratio, the same columns that
 * LibraryCalc2 reads.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class StadiumCalc{
        public int popular_dw;
        public int popular_up;
        public float ratio;
    	public StadiumCalc(Hashtable table)
    	{
			DataParseTool.Parse(table, "popular_dw", out popular_dw, 0);
			DataParseTool.Parse(table, "popular_up", out popular_up, 0);
			DataParseTool.Parse(table, "ratio", out ratio, 0f);
        }
    }
}
