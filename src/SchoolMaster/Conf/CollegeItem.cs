/*
 * Describes a college building: its kind, its teaching points, two course thresholds and a fee
 * table keyed 1 to 3. Fees come from the optional keys fee1 to fee3, and GetFee returns 0 for any
 * key that was absent.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 学院建筑
    /// </summary>
    public class CollegeItem : ItemObject
    {
        public int kind;               // 学院类型
        public int elct_point;         // 教学点
        public int elct_limit1;        // 课程1门槛
        public int elct_limit2;        // 课程2门槛
        public Dictionary<int, int> fees; // 课程学费

        public CollegeItem(Hashtable table)
            :base(table)
        {
            DataParseTool.Parse(table, "kind", out kind, 0);
            DataParseTool.Parse(table, "elct_point", out elct_point, 0);
            DataParseTool.Parse(table, "elct_limit1", out elct_limit1, 0);
            DataParseTool.Parse(table, "elct_limit2", out elct_limit2, 0);

            fees = new Dictionary<int, int>();
            string key;
            // Only 1, 2 and 3 are tried. For example, a row with fee1 and fee3 but no fee2 gives
            // two entries, and GetFee(2) then returns 0.
            for (int diff = 1; diff <= 3; ++diff)
            {
                key = "fee" + diff;
                if (table.ContainsKey(key))
                {
                    // Int32.Parse on the cell's text throws if a present cell does not hold
                    // integer text.
                    fees[diff] = Int32.Parse(table[key].ToString());
                }
            }
        }

        public int GetFee(int kind)
        {
            if (!fees.ContainsKey(kind)) return 0;
            return fees[kind];
        }
    }	
}
