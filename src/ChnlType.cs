/// <summary>
/// 渠道类型: the channel name analytics is started with.
/// </summary>
public enum ChnlType
{
    TapTap,
}
