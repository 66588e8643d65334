/*
 * Two warning kinds coded 1 and 2, named Dormtry1NotEnough and TeacherNotEnough.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 提醒类型
    /// </summary>
    public enum WarningType
    {
        Dormtry1NotEnough = 1,

        TeacherNotEnough = 2
    }
}
