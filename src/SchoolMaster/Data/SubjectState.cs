/*
 * Major status, from Notopen through Opening to Opened, coded 1–3.
 */
namespace SchoolMaster.Data
{
    /// <summary>
    /// 专业状态
    /// </summary>
    public enum SubjectState
    {
        Notopen = 1,

        Opening = 2,

        Opened = 3
    }
}
