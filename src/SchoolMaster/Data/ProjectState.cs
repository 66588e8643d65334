/*
 * Project lifecycle, Going, then Pause, then Over, coded 1 to 3.
 */
namespace SchoolMaster.Data
{
    /// <summary>
    /// 项目状态
    /// </summary>
    public enum ProjectState
    {
        Going = 1,

        Pause = 2,

        Over = 3
    }
}
