/*
 * Holds one row's level and a min_score to max_score range, plus up to six optional weights stored
 * by index. A caller picks one with SetWeight, which copies it into the public weight field.
 */
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf
{
    public class EnrollBdCalc{
        public int level;
        public int min_score;
        public int max_score;
        public int weight;
        private Dictionary<int, int> weights;
    	public EnrollBdCalc(Hashtable table)
    	{
            weight = 0;
			DataParseTool.Parse(table, "level", out level, 0);
			DataParseTool.Parse(table, "min_score", out min_score, 0);
			DataParseTool.Parse(table, "max_score", out max_score, 0);
            weights = new Dictionary<int, int>();
            // Inside the loop, weight is a local key string that shadows the field. Each of
            // weight0 to weight5 is read on its own, and an absent column leaves no entry.
            for (int i = 0; i <= 5; i++)
            {
                string weight = "weight" + i;
                if(table.ContainsKey(weight))
                {
                    weights[i] = int.Parse(table[weight].ToString());
                }
            }
        }

        /// <summary>
        /// Example: with weight2=40, SetWeight(2) sets weight to 40, and SetWeight(7) sets it to 0.
        /// </summary>
        public void SetWeight(int key)
        {
            weight = (weights.ContainsKey(key) ? weights[key] : 0);
        }
    }
}
