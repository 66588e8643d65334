namespace SchoolMaster.Base
{
    /// <summary>
    /// 根管理器
    /// </summary>
    public interface IRootManager
    {
        /// <summary>
        /// The only manager exposed here; game code reaches time through this property.
        /// </summary>
        ITimeManager TimeMgr { get; }
    }
}
