/*
 * Holds one configuration row read from a Hashtable: an integer range feel_dw to feel_up and a
 * float qualt_ratio, each parsed by key with a zero default.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ActivityCalc1
    {
        public int feel_dw;
        public int feel_up;
        public float qualt_ratio;

        public ActivityCalc1(Hashtable table)
        {
            DataParseTool.Parse(table, "feel_dw", out feel_dw, 0);
            DataParseTool.Parse(table, "feel_up", out feel_up, 0);
            DataParseTool.Parse(table, "qualt_ratio", out qualt_ratio, 0.0f);
        }        
    }
}
