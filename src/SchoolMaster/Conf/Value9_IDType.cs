namespace SchoolMaster.Conf
{
    /// <summary>
    /// 合作数据类型
    /// </summary>
    public enum Value9_IDType
    {
        /// <summary>
        /// Explicit values 1-2.
        /// </summary>
        数量 = 1,

        点数 = 2
    }
}
