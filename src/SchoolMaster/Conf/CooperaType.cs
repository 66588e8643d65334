/*
 * Five cooperation partner kinds, numbered in sequence from 1 to 5.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 合作类型
    /// </summary>
    public enum CooperaType
    {
        Highsch = 1,

        Univsch = 2,

        Company = 3,

        Organiz = 4,

        Alumsoc = 5
    }
}
