/*
 * Holds one row identified by key, with two text columns, schinese and tchinese, each read from
 * the Hashtable with an empty default.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class LangInfo{
        public string key;
        public string schinese;
        public string tchinese;
    	public LangInfo(Hashtable table)
    	{
			DataParseTool.Parse(table, "key", out key, "");
			DataParseTool.Parse(table, "schinese", out schinese, "");
			DataParseTool.Parse(table, "tchinese", out tchinese, "");
        }
    }
}
