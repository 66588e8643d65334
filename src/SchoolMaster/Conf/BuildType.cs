/*
 * Numbered from 1, so a default-initialised value of 0 matches no member.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 建筑类型
    /// </summary>
    public enum BuildType
    {
        College = 1,

        General = 2,

        Special = 3
    }
}
