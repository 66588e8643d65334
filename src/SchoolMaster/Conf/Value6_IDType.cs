namespace SchoolMaster.Conf
{
    /// <summary>
    /// 服务数据类型
    /// </summary>
    public enum Value6_IDType
    {
        /// <summary>
        /// Explicit values 1-2.
        /// </summary>
        等级 = 1,

        数量 = 2
    }
}
