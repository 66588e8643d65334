namespace SchoolMaster.Base
{
    /// <summary>
    /// 变化事件
    /// </summary>
    public delegate void ChangeEvent<T>(T old, T now);
}
