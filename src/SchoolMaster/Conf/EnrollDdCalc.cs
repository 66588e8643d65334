/*
 * Keeps one row's level, a min_score and max_score pair, and an index-keyed map of the optional
 * weight0 to weight5 columns. The public weight field stays 0 until SetWeight selects an entry.
 */
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf
{
    public class EnrollDdCalc{
        public int level;
        public int min_score;
        public int max_score;
        public int weight;
        private Dictionary<int, int> weights;
    	public EnrollDdCalc(Hashtable table)
    	{
            weight = 0;
			DataParseTool.Parse(table, "level", out level, 0);
			DataParseTool.Parse(table, "min_score", out min_score, 0);
			DataParseTool.Parse(table, "max_score", out max_score, 0);
            weights = new Dictionary<int, int>();
            // The string weight in this loop is a local column name that hides the field. Columns
            // are checked one by one, so gaps are allowed.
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
        /// An index with no stored weight yields 0. Example: weight0=15 makes SetWeight(0) give 15,
        /// and SetWeight(3) give 0 if weight3 was absent.
        /// </summary>
        public void SetWeight(int key)
        {
            weight = (weights.ContainsKey(key) ? weights[key] : 0);
        }
    }
}
