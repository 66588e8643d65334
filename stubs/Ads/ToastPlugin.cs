// Stand-in for the Android toast plugin (ToastPlugin) that BannerExample calls: a toast is a short
// line shown over the game; here it goes to the log.
using UnityEngine;

namespace ToastPlugin
{
    public static class ToastHelper
    {
        public static void ShowToast(string msg, bool longTime)
        {
            Debug.Log("Toast: " + msg);
        }
    }
}
