/*
 * Three college kinds coded 1 to 3; zero is not a defined value.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 学院类型
    /// </summary>
    public enum CollegeType
    {
        理工 = 1,

        文科 = 2,

        艺体 = 3
    }
}
