namespace SchoolMaster.Conf
{
    /// <summary>
    /// 运动馆数据类型
    /// </summary>
    public enum Value5_IDType
    {
        /// <summary>
        /// Explicit values 1-2.
        /// </summary>
        等级 = 1,

        人气 = 2
    }
}
