/*
 * Effect codes fall in three bands: single digits for school-wide values, 1xx for students and 2xx
 * for teachers. Every student and teacher code has an R twin equal to 10000 plus that code, e.g.
 * StudentFeel 101 and StudentFeelR 10101.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 效果类型
    /// </summary>
    public enum EffectType
    {
        SchoolImpact = 3,

        SchoolRepute = 4,

        SchoolCfeel = 6,

        SchoolWfeel = 7,

        StudentFeel = 101,

        StudentStudy = 102,

        StudentQualt = 103,

        StudentPress = 104,

        StudentPower = 105,

        StudentSign1 = 106,

        StudentSign2 = 107,

        StudentSign3 = 108,

        TeacherFeel = 201,

        TeacherStudy = 202,

        StudentFeelR = 10101,

        StudentStudyR = 10102,

        StudentQualtR = 10103,

        StudentPressR = 10104,

        StudentPowerR = 10105,

        StudentSign1R = 10106,

        StudentSign2R = 10107,

        StudentSign3R = 10108,

        TeacherFeelR = 10201,

        TeacherStudyR = 10202
    }
}
