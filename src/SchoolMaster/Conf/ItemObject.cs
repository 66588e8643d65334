/*
 * Base for item rows; it reads the shared id, name and desc columns, and derived constructors get
 * these before reading their own.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ItemObject{
        public int id;
        public string name;
        public string desc;

    	public ItemObject(Hashtable table)
    	{
			DataParseTool.Parse(table, "id", out id, 0);
			DataParseTool.Parse(table, "name", out name, "");
			DataParseTool.Parse(table, "desc", out desc, "");
        }
    }
}
