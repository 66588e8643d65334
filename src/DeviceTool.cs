using UnityEngine;

/// <summary>
/// 设备工具
/// </summary>
public static class DeviceTool
{
    //设备唯一码, the same id StageManager puts in user_key
    public static string UniqueCode()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}
