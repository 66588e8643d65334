namespace SchoolMaster.Data
{
    /// <summary>
    /// 引导进度: School.Guide, raised by one at each step: 0 school not named, 1 named (intro and
    /// guide "1"), 2 first college chosen (its guide); later the school runs.
    /// </summary>
    public enum BuildingState
    {
        NONE = 0,
        NAME = 1,
        COLLEGE = 2,
    }
}
