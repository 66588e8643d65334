/*
 * Maps one integer id to a name string from a config row, with defaults of 0 and an empty string.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 经营区名字
    /// </summary>
    public class BusinessName
    {
        public int id;
        public string name;
        public BusinessName(Hashtable table)
        {
            DataParseTool.Parse(table, "id", out id, 0);
            DataParseTool.Parse(table, "name", out name, "");
        }
    }
}
