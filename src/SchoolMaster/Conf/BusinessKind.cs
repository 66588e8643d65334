/*
 * Extends KindObject with four integers: base_dw, level_dw, base_up and level_up. They are parsed
 * after the base fields, and each defaults to 0.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 经营商家类型
    /// </summary>
    public class BusinessKind : KindObject
    {
        public int base_dw;
        public int level_dw;
        public int base_up;
        public int level_up;
        public BusinessKind(Hashtable table)
            :base(table)
        {
            DataParseTool.Parse(table, "base_dw", out base_dw, 0);
            DataParseTool.Parse(table, "level_dw", out level_dw, 0);
            DataParseTool.Parse(table, "base_up", out base_up, 0);
            DataParseTool.Parse(table, "level_up", out level_up, 0);
        }
    }
}
