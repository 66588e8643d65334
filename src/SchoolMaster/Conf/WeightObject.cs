/*
 * Config base that reads a list of weights and caches their sum in total_weight.
 */
using ConfigData;
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf {
    public class WeightObject {
        public List<int> weights;
        public int total_weight;

        public WeightObject(Hashtable table) {
            total_weight = 0;
            DataParseTool.Parse(table, "weight", out weights);
            // Example: weights 10, 30 and 60 give total_weight 100.
            foreach (var weight in weights) {
                total_weight += weight;
            }        
        }
    }
}
