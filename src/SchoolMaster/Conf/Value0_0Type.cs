/*
 * Calendar units year, month and day, coded 1 to 3.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 系统时间类型
    /// </summary>
    public enum Value0_0Type
    {
        年 = 1, 

        月 = 2, 

        日 = 3
    }
}
