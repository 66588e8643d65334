using UnityEngine;

/// <summary>
/// Fixed identifiers and server endpoints. ChnlID is sent together with InfoUrl when the load scene
/// fetches channel settings.
/// </summary>
public class GameConfig : MonoBehaviour
{
    /// <summary>
    /// 游戏ID
    /// </summary>
    public const int GameID = 10004;

    /// <summary>
    /// 平台ID
    /// </summary>
    public const int PlatID = 1;

    /// <summary>
    /// 渠道ID
    /// </summary>
    public const int ChnlID = 10001;

    /// <summary>
    /// 游戏版本信息地址
    /// </summary>
    public const string InfoUrl = "http://game.example/app/info.txt";

    /// <summary>
    /// 游戏登录服务器地址
    /// </summary>
    public const string LoginUrl = "http://game.example/login.php";

    /// <summary>
    /// 日志服务器地址
    /// </summary>
    public const string DebugUrl = "http://game.example/debug.php";
}
