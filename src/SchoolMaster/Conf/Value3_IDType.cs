namespace SchoolMaster.Conf
{
    /// <summary>
    /// 宿舍数据类型
    /// </summary>
    public enum Value3_IDType
    {
        /// <summary>
        /// Explicit values 1-2.
        /// </summary>
        等级 = 1,

        容量 = 2
    }
}
