namespace ByteDance.Union
{
    /// <summary>
    /// BUAdSlotType
    /// 广告单元类型
    /// </summary>
	public enum AdSlotType
	{
		/// <summary>
		/// The values mirror BUAdSlotType, so they must stay equal to it.
		/// </summary>
		Banner = 0, // = BUAdSlotType.BUAdSlotTypeBanner

		InteractionAd = 1, // = BUAdSlotType.BUAdSlotTypeInteractionAd 插屏

		Splash = 2, // = BUAdSlotType.BUAdSlotTypeSplash 开屏

		CachedSplash = 3, // = BUAdSlotType.BUAdSlotTypeCachedSplash 开屏缓存视频

		Feed = 4, //  = BUAdSlotType.BUAdSlotTypeFeed  原生、信息流

		RewardVideo = 5, // = BUAdSlotType.BUAdSlotTypeRewardVideo 激励视频

		FullScreenVideo = 6, // = BUAdSlotType.BUAdSlotTypeFullScreenVideo 全屏视频

		/// <summary>
		/// DrawFeed is 7, right after FullScreenVideo.
		/// </summary>
		DrawFeed=7
	}
}
