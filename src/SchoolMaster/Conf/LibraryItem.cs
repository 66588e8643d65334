/*
 * Extends ItemObject with integer build and stock settings: have, build_cost, build_days,
 * init_level, init_books and book_price. The base constructor reads id, name and desc from the
 * same Hashtable first, and every field here defaults to 0.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class LibraryItem : ItemObject{
        public int have;
        public int build_cost;
        public int build_days;
        public int init_level;
        public int init_books;
        public int book_price;
    	public LibraryItem(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "have", out have, 0);
			DataParseTool.Parse(table, "build_cost", out build_cost, 0);
			DataParseTool.Parse(table, "build_days", out build_days, 0);
			DataParseTool.Parse(table, "init_level", out init_level, 0);
			DataParseTool.Parse(table, "init_books", out init_books, 0);
			DataParseTool.Parse(table, "book_price", out book_price, 0);
        }
    }
}
