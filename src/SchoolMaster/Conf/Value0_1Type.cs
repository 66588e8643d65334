/*
 * Seven school-wide numeric attributes, from money to two government opinion scores, coded 1–7.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 数值
    /// </summary>
    public enum Value0_1Type
    {
        货币 = 1,

        等级 = 2,

        声望 = 3,

        名声 = 4,

        教学 = 5,

        国内政府看法 = 6,

        西方政府看法 = 7
    }
}
