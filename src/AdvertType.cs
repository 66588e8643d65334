/// <summary>
/// 广告结果: nothing shown, an interstitial shown, a rewarded video watched to its reward.
/// </summary>
public enum AdvertType
{
    None,
    Insert,
    Reward,
}
