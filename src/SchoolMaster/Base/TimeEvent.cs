namespace SchoolMaster.Base
{
    /// <summary>
    /// 时间事件
    /// </summary>
    public delegate void TimeEvent();
}
