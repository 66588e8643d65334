/*
 * Codes 1–4 are arithmetic operators; 5–7 cover equals, upgrade and expansion.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 操作类型
    /// </summary>
    public enum OperateType
    {
        加 = 1,

        减 = 2,

        乘 = 3,

        除 = 4,

        等于 = 5,

        升级 = 6,

        扩容 = 7
    }
}
