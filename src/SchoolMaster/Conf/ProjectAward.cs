namespace SchoolMaster.Conf
{
    /// <summary>
    /// 项目奖励类型
    /// </summary>
    public enum ProjectAward
    {
        /// <summary>
        /// Explicit values starting at 1.
        /// </summary>
        文章 = 1,

        专利 = 2
    }
}
