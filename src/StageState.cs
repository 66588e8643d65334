using UnityEngine;
/// <summary>
/// 当前舞台状态
/// </summary>
public enum StageState
{
    /// <summary>
    /// Values are implicit from 0, so inserting or reordering members shifts every later number.
    /// </summary>
    Init,
    Guide,
    Work,
    Pause,
    Popup,
    Special,
}
