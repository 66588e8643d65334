namespace SchoolMaster.Data
{
    /// <summary>
    /// 建筑状态
    /// </summary>
    public enum BuildState
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,
        /// <summary>
        /// 正常
        /// </summary>
        Normal = 1,
        /// <summary>
        /// 建造中
        /// </summary>
        Build = 2,
        /// <summary>
        /// 升级中
        /// </summary>
        Upgrade = 3,
        /// <summary>
        /// 扩容中
        /// </summary>
        Expend = 4
    }
}
