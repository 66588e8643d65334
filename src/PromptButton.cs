using UnityEngine;
/// <summary>
/// 提示框按钮
/// </summary>
public enum PromptButton
{
    /// <summary>
    /// Implicit values 0-2; the order sets the numbers.
    /// </summary>
    Left, Right, Middle,
}
