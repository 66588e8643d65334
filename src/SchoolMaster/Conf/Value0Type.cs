/*
 * School-wide data categories coded 0 to 3; the default value is 时间.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 系统属性类型
    /// </summary>
    public enum Value0Type
    {
        时间 = 0,

        属性 = 1,

        招生 = 2,

        政策 = 3
    }
}
