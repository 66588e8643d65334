using UnityEngine;
/// <summary>
/// 支付结果
/// </summary>
public enum PayResult : byte
{
    /// <summary>
    /// Stored as a byte; Success is 0, so it is also the default value.
    /// </summary>
    Success,
    CancelPay,
    NoRestore,
    PayError,
}
