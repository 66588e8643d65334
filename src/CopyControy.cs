using UnityEngine;

/// <summary>
/// 复制文本: puts the text on the system clipboard.
/// </summary>
public static class CopyControy
{
    public static void OnClickCopyText(string text)
    {
        GUIUtility.systemCopyBuffer = text;
    }
}
