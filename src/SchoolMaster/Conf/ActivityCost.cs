/*
 * Maps one cost row from a Hashtable into the integers level, id and cost, each parsed by its own
 * key with a default of 0.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ActivityCost
    {
        public int level;
        public int id;
        public int cost;

        public ActivityCost(Hashtable table)
        {
            DataParseTool.Parse(table, "level", out level, 0);
            DataParseTool.Parse(table, "id", out id, 0);
            DataParseTool.Parse(table, "cost", out cost, 0);
        }        
    }
}
