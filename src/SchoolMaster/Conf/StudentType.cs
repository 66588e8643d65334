/*
 * Three student degree levels, rising from undergraduate, coded 1 to 3.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 学生类型
    /// </summary>
    public enum StudentType
    {
        本科 = 1,

        研究生 = 2,

        博士 = 3
    }
}
