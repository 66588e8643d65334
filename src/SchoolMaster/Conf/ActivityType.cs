namespace SchoolMaster.Conf
{
    /// <summary>
    /// 活动类型
    /// </summary>
    public enum ActivityType
    {
        /// <summary>
        /// Values are explicit, so stored or configured numbers keep their meaning only if these
        /// stay fixed.
        /// </summary>
        校庆 = 1,

        普通 = 2
    }
}
