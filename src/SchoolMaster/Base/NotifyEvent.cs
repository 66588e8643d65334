namespace SchoolMaster.Base
{
    /// <summary>
    /// 通知事件
    /// </summary>
    public delegate void NotifyEvent<T>(T info);

    /// <summary>
    /// 通知事件
    /// </summary>
    public delegate void NotifyEvent<T1, T2>(T1 info1, T2 info2);

    /// <summary>
    /// 通知事件
    /// </summary>
    public delegate void NotifyEvent<T1, T2, T3>(T1 info1, T2 info2, T3 info3);
}
