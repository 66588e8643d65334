/*
 * Reads an integer pair, book_dw and book_up, and an integer popular_ratio from one row, each with
 * 0 passed as its default.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class LibraryCalc1{
        public int book_dw;
        public int book_up;
        public int popular_ratio;
    	public LibraryCalc1(Hashtable table)
    	{
			DataParseTool.Parse(table, "book_dw", out book_dw, 0);
			DataParseTool.Parse(table, "book_up", out book_up, 0);
			DataParseTool.Parse(table, "popular_ratio", out popular_ratio, 0);
        }
    }
}
