/*
 * Holds one row of display text identified by key: a title, content, four strings from first to
 * fourth and a sound string, each with an empty default, plus an integer close with default 0. The
 * constructor reads each column once from the Hashtable and keeps no other state.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class FormInfo{
        public string key;
        public string title;
        public string content;
        public string first;
        public string second;
        public string third;
        public string fourth;
        public string sound;
        public int close;
    	public FormInfo(Hashtable table)
    	{
			DataParseTool.Parse(table, "key", out key, "");
			DataParseTool.Parse(table, "title", out title, "");
			DataParseTool.Parse(table, "content", out content, "");
			DataParseTool.Parse(table, "first", out first, "");
			DataParseTool.Parse(table, "second", out second, "");
			DataParseTool.Parse(table, "third", out third, "");
			DataParseTool.Parse(table, "fourth", out fourth, "");
			DataParseTool.Parse(table, "sound", out sound, "");
			DataParseTool.Parse(table, "close", out close, 0);
        }
    }
}
