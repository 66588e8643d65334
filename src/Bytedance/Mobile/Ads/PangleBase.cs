namespace Bytedance.Mobile.Ads {
public abstract class PangleBase {
    /// <summary>
    /// Pangle sdk version.
    /// </summary>
    public const string PangleSdkVersion = "3.5.0.0";

    /// <summary>
    /// Pangle initialization Delegate.
    /// </summary>
    /// <param name="callback">call back with the receiving messages.</param>
    public delegate void InitializeSDK(PangleInitializeCallBack callback);

    /// <summary>
    /// Pangle initialization call back.
    /// </summary>
    /// <param name="success">success or fail.</param>
    /// <param name="message">error message.</param>
    public delegate void PangleInitializeCallBack(bool success, string message);
} // close class
} // close namespace
