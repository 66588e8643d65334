/*
 * Static helpers that draw random numbers from Unity's generator and pack a year, month and day
 * into one integer that can be stored and compared.
 */
using UnityEngine;

namespace SchoolMaster.Base {
    public class CommonTool {
        public static int Random(int min, int max) {
            // Integer overload: min is inclusive and max is exclusive.
            return UnityEngine.Random.Range(min, max);
        }
        public static float Random(float min, float max) {
            // Float overload: both min and max are inclusive.
            return UnityEngine.Random.Range(min, max);
        }
        // 年 月 日 合成一个数用于存储和比较
        public static int TimeToInt(int year, int month, int day) {
            // Each part gets its own decimal digits, so packed values sort in date order. Year 12,
            // month 5, day 7 gives 120507. Day and month must stay below 100.
            return day + month * 100 + year * 10000; 
        }
        // 还原年月日
        public static void IntToTime(int time, out int year, out int month, out int day) {
            // Peels two digits at a time off the right: 120507 gives day 7, month 5 and year 12.
            // Only the last four digits of what remains are kept as the year.
            day = time % 100;
            time /= 100;
            month = time % 100;
            time /= 100;
            year = time % 10000;
        }
    }
}
