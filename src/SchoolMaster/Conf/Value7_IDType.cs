namespace SchoolMaster.Conf
{
    /// <summary>
    /// 社团数据类型
    /// </summary>
    public enum Value7_IDType
    {
        /// <summary>
        /// Explicit values 1-2.
        /// </summary>
        等级 = 1,

        人气 = 2
    }
}
