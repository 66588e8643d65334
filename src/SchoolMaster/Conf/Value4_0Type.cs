namespace SchoolMaster.Conf
{
    /// <summary>
    /// 图书馆数据类型
    /// </summary>
    public enum Value4_0Type
    {
        /// <summary>
        /// Set to 101 so it does not overlap Value4_IDType, which uses 1-3.
        /// </summary>
        购书 = 101
    }
}
