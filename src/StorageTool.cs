using System.IO;
using UnityEngine;

/// <summary>
/// 存储工具: the writable data folder (ending with a separator) and PNG copies of textures.
/// </summary>
public static class StorageTool
{
    public static string DefaultPath()
    {
        string path = Application.persistentDataPath;
        Directory.CreateDirectory(path);
        return path.EndsWith("/") ? path : path + "/";
    }

    public static void SavePngCopy(string path, Texture2D tex)
    {
        File.WriteAllBytes(path, tex.EncodeToPNG());
    }
}
