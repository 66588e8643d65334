namespace SchoolMaster.Conf
{
    /// <summary>
    /// 食堂类型
    /// </summary>
    public enum CanteenIdent
    {
        /// <summary>
        /// Explicit values starting at 1; 0 is not a member.
        /// </summary>
        自营食堂 = 1,

        招商食堂 = 2
    }
}
