using Umeng;

/// <summary>
/// 友盟统计: started with the channel name, then records counted or labelled custom events.
/// </summary>
public class CallUmeng
{
    private static CallUmeng _instance;
    public static CallUmeng Instance
    {
        get
        {
            if (_instance == null) { _instance = new CallUmeng(); }
            return _instance;
        }
    }

    //应用标识
    public const string AppKey = "schoolmaster";

    /// <summary>
    /// 初始化渠道
    /// </summary>
    public void Init(string channel)
    {
        GA.StartWithAppKeyAndChannelId(AppKey, channel);
    }

    /// <summary>
    /// 计数事件
    /// </summary>
    public void AppendStat(string key, int count)
    {
        GA.Event(key, count);
    }

    /// <summary>
    /// 标签事件
    /// </summary>
    public void AppendStat(string key, string label)
    {
        GA.Event(key, label);
    }
}
