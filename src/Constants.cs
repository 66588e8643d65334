/// <summary>
/// Public static string settings: an app ID, position IDs for banner, interstitial, reward video,
/// native express and splash slots, and the log tag that BannerExample passes to Unity's logger.
/// They are mutable statics, so code can assign them before an ad is created.
/// </summary>
public class Constants  {
    public static string appid               = "YOUR_APP_ID";
    public static string bannerPosId         = "YOUR_BANNER_POS_ID";
    public static string intersititialNoVideoPosId = "YOUR_INTERSTITIAL_NO_VIDEO_POS_ID";
    public static string intersititialVideoPosId = "YOUR_INTERSTITIAL_VIDEO_POS_ID";
    public static string intersititialFullScreenVideoPosId = "YOUR_INTERSTITIAL_VIDEO_POS_ID";
    public static string rewardVideoPosId    = "YOUR_REWARD_VIDEO_POS_ID";
    public static string nativeExpressPosId  = "YOUR_NATIVE_EXPRESS_POS_ID";
    public static string nativeExpressVideoPosId  = "YOUR_NATIVE_EXPRESS_VIDEO_POS_ID";
    public static string splashPosId         =  "YOUR_SPLASH_POS_ID";
    public static string splashVideoPosId    = "YOUR_SPLASH_VIDEO_POS_ID"; 
    public static string tagForLog           = "GDT_UNITY_LOG";
    
}
