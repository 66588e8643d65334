/*
 * Holds one configuration row read from a Hashtable: an integer range qualt_dw to qualt_up and a
 * float donate_ratio, each parsed by key with a zero default.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ActivityCalc2
    {
        public int qualt_dw;
        public int qualt_up;
        public float donate_ratio;

        public ActivityCalc2(Hashtable table)
        {
            DataParseTool.Parse(table, "qualt_dw", out qualt_dw, 0);
            DataParseTool.Parse(table, "qualt_up", out qualt_up, 0);
            DataParseTool.Parse(table, "donate_ratio", out donate_ratio, 0.0f);
        }        
    }
}
