/*
 * Library data codes 1 to 3: level, popularity and book collection.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 图书馆数据类型
    /// </summary>
    public enum Value4_IDType
    {
        等级 = 1,

        人气 = 2,

        藏书 = 3
    }
}
