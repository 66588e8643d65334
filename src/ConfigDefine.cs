/// <summary>
/// 配置定义
/// </summary>
public static class ConfigDefine
{
    //本地数据密钥, the key DataHandler.Save encrypts with
    public const string PasswordKey = "YOUR_SECRET_KEY";
}
