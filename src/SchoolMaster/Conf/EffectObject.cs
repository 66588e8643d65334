/*
 * Base for rows that carry numbered effect columns. The constructor folds effect_key1 to
 * effect_key7, each with its effect_num and optional effect_lmt, into two maps keyed by the effect
 * key. GetEffect reads them back and returns 0 for an absent key.
 */
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf
{
    public class EffectObject{
        public Dictionary<int, float> effects = null;
        public Dictionary<int, int> limits = null;

    	public EffectObject(Hashtable table)
    	{
            limits = new Dictionary<int, int>();
            effects = new Dictionary<int, float>();
            for (int i = 1; i <= 7; i++)
            {
                string effect_key = "effect_key" + i;
                string effect_lmt = "effect_lmt" + i;
                // The loop stops at the first missing effect_keyN, so a gap at 2 hides columns 3
                // to 7.
                if (!table.ContainsKey(effect_key)) break;

                int k = int.Parse(table[effect_key].ToString());
                // A key of 0 or below is skipped without ending the loop, and a repeated key
                // overwrites the earlier entry.
                if (k > 0)
                {
                    if(table.ContainsKey(effect_lmt))
                    {
                        limits[k] = int.Parse(table[effect_lmt].ToString());
                    }

                    string effect_num = "effect_num" + i;
                    // effect_numN must be present for a positive key; a missing one gives null,
                    // and ToString then throws. Example: effect_key1=3 with effect_num1=0.5 gives
                    // effects {3: 0.5}.
                    effects[k] = float.Parse(table[effect_num].ToString());
                }
            }
        }

        public float GetEffect(int key)
        {
            return effects.ContainsKey(key) ? effects[key] : 0;
        }
    }
}
