/*
 * Three hiring channels, Campus, Society and Headhunt, coded 1 to 3.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 招聘类型
    /// </summary>
    public enum RecruitType
    {
        Campus = 1, 

        Society = 2, 

        Headhunt = 3
    }
}
