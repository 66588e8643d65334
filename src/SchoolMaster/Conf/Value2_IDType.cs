/*
 * Canteen data codes; 4 is skipped, so merchant count is 5.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 食堂数据类型
    /// </summary>
    public enum Value2_IDType
    {
        等级 = 1,

        人气 = 2,

        餐标 = 3,

        商家数量 = 5
    }
}
