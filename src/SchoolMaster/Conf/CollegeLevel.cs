/*
 * Extends a college level row with three tables keyed by subject kind 0 to 5: grade points from
 * the flag keys, fees from the fee keys, and graduation course counts from the sign keys. Each
 * table holds entries only for keys present in the row. GetFlag, GetFee and GetSign return 0 for a
 * kind with no entry.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace SchoolMaster.Conf
{
    public class CollegeLevel : LevelObject
    {
        public Dictionary<int, int> flags;  // 各学科绩点
        public Dictionary<int, int> fees;   // 各学科学费
        public Dictionary<int, int> signs;  // 各学科毕业课程个数

        public CollegeLevel(Hashtable table) : base(table)
        {
            flags = new Dictionary<int, int>();
            string key;
            // Kinds 0 through 5 inclusive are scanned, so six keys are checked for each table. For
            // example, a row with flag0 and flag2 fills flags with keys 0 and 2, and GetFlag(1)
            // then returns 0.
            for (int kind = 0; kind <= 5; ++kind)
            {
                key = "flag" + kind;
                if (table.ContainsKey(key))
                {
                    // Int32.Parse on the cell's text throws if a present cell does not hold
                    // integer text. The same applies to the fee and sign loops below.
                    flags[kind] = Int32.Parse(table[key].ToString());
                }                
            }

            fees = new Dictionary<int, int>();
            for (int kind = 0; kind <= 5; ++kind)
            {
                key = "fee" + kind;
                if (table.ContainsKey(key))
                {
                    fees[kind] = Int32.Parse(table[key].ToString());
                }
            }

            signs = new Dictionary<int, int>();
            for (int kind = 0; kind <= 5; ++kind)
            {
                key = "sign" + kind;
                if (table.ContainsKey(key))
                {
                    signs[kind] = Int32.Parse(table[key].ToString());
                }
            }
        }

        public int GetFlag(int kind)
        {
            if (!flags.ContainsKey(kind)) return 0;
            return flags[kind];
        }

        public int GetFee(int kind)
        {
            if (!fees.ContainsKey(kind)) return 0;
            return fees[kind];
        }

        public int GetSign(int kind)
        {
            if (!signs.ContainsKey(kind)) return 0;
            return signs[kind];
        }
    }
}
