namespace SchoolMaster.Conf
{
    /// <summary>
    /// 运动馆数据类型
    /// </summary>
    public enum Value5_0Type
    {
        /// <summary>
        /// Set to 101 so it does not overlap Value5_IDType, which uses 1-2.
        /// </summary>
        开放 = 101
    }
}
