/*
 * Six comparison operators coded 1 to 6, running from greater-than to less-or-equal.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 比较符
    /// </summary>
    public enum CompareType
    {
        大于 = 1,

        大于等于 = 2,

        等于 = 3,

        不等于 = 4,

        小于 = 5,

        小于等于 = 6
    }
}
