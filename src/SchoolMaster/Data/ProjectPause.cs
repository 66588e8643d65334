/*
 * Pause-related project flags coded 1–3: Active, NoMoney and NoTeacher.
 */
namespace SchoolMaster.Data
{
    /// <summary>
    /// 项目暂停类型
    /// </summary>
    public enum ProjectPause
    {
        Active = 1,

        NoMoney = 2,

        NoTeacher = 3
    }
}
