/*
 * Four student service kinds coded 1 to 4, with no zero value.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 服务类型
    /// </summary>
    public enum ServiceIdent
    {
        志愿咨询 = 1,

        社会实践 = 2,

        留学计划 = 3,

        就业指导 = 4
    }
}
