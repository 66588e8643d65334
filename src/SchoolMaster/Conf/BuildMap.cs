/*
 * Places a building on a map. map_id and build_id link a map slot to a building, open gives when
 * the slot opens, and two icon strings cover the disabled and enabled looks. It has no base class,
 * so every field is parsed here.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 建筑地图
    /// </summary>
    public class BuildMap
    {
        public int map_id;
        public int build_id;             // 建筑id
        public int open;                 // 开放时间
        public string unable_icon;          // 禁用时的图标
        public string able_icon;            // 启用时的图标
        public BuildMap(Hashtable table)
        {
            DataParseTool.Parse(table, "map_id", out map_id, 0);
            DataParseTool.Parse(table, "build_id", out build_id, 0);
            DataParseTool.Parse(table, "open", out open, 0);
            DataParseTool.Parse(table, "unable_icon", out unable_icon, "");
            DataParseTool.Parse(table, "able_icon", out able_icon, "");
        }
    }
}
