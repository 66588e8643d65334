/*
 * School is 0, and areas 1–9 match the hundreds digit of CondType codes.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 系统数据类型
    /// </summary>
    public enum ValueType
    {
        学校 = 0,

        学院 = 1,

        食堂 = 2,

        宿舍 = 3,

        图书馆 = 4,

        体育馆 = 5,

        服务 = 6,

        社团 = 7,

        后勤 = 8,

        合作 = 9
    }
}
