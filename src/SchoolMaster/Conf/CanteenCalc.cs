/*
 * Holds one canteen calculation row: an integer popularity range from popular_dw to popular_up and
 * a float ratio. Each is read by key with a zero default.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 食堂计算
    /// </summary>
    public class CanteenCalc
    {
        public int popular_dw;
        public int popular_up;
        public float ratio;
        public CanteenCalc(Hashtable table)
        {
            DataParseTool.Parse(table, "popular_dw", out popular_dw, 0);
            DataParseTool.Parse(table, "popular_up", out popular_up, 0);
            DataParseTool.Parse(table, "ratio", out ratio, 0.0f);
        }
    }
}
