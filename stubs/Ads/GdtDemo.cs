// Stand-in for the GDT SDK's Android demo helper AndroidDemoUtils that BannerExample and CallTxgdt
// use, global as in the demo; IOSDemoUtils (src) is its iOS counterpart.
using UnityEngine;

public static class AndroidDemoUtils
{
    /// <summary>Puts an ad's view on the screen (false takes it off); there is no screen here, so it is logged.</summary>
    public static void ShowView(AndroidJavaObject view, bool visible)
    {
        Debug.Log("AndroidDemoUtils.ShowView " + view + (visible ? " shown" : " hidden"));
    }
}
