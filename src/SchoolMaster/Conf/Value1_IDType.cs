/*
 * College data codes banded by hundreds: 1–3 for general stats, 100–105 for students, 200–202 for
 * teachers, and 301–303 for enrollment per degree level.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 学院数据类型
    /// </summary>
    public enum Value1_IDType
    {
        等级 = 1,

        声望 = 2,

        名声 = 3,

        学生数量 = 100,

        学生看法 = 101,

        学生学习 = 102,

        学生素质 = 103,

        学生压力 = 104,

        学生动力 = 105,

        教师数量 = 200,

        教师看法 = 201,

        教师学习 = 202,

        本科招生 = 301,

        硕士招生 = 302,

        博士招生 = 303
    }
}
