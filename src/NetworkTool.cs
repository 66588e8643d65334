using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 网络工具: a GET run as a coroutine on the host, calling back with success and the body (or the
/// error text).
/// </summary>
public static class NetworkTool
{
    //超时秒数
    public const int Timeout = 10;

    public static void AsyncGet(MonoBehaviour host, string url, ToolEvent<string> callback)
    {
        host.StartCoroutine(Get(url, callback));
    }

    public static string UrlEncode(string text)
    {
        return Uri.EscapeDataString(text ?? string.Empty);
    }

    private static IEnumerator Get(string url, ToolEvent<string> callback)
    {
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            request.timeout = Timeout;
            yield return request.SendWebRequest();
            bool ok = request.result == UnityWebRequest.Result.Success;
            if (!ok)
            {
                // 离线是正常路径 (调用方自己提示), 同 CallServer 只记日志
                Debug.Log("GET " + url + " failed: " + request.error);
            }
            if (callback != null)
            {
                callback(ok, ok ? request.downloadHandler.text : request.error);
            }
        }
    }
}
