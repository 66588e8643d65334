namespace SchoolMaster.Conf
{
    /// <summary>
    /// 宿舍类型
    /// </summary>
    public enum DormtryIdent
    {
        /// <summary>
        /// Explicit values starting at 1.
        /// </summary>
        学生宿舍 = 1,

        教师宿舍 = 2
    }
}
