/*
 * On wake, caps the frame rate to the inspector-set FrameRate (30 by default), stops the screen
 * from sleeping, and switches off Unity Analytics and performance reporting.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class UnityControl : MonoBehaviour
{
    public int FrameRate = 30;

    void Awake()
    {
        // 帧率控制
        Application.targetFrameRate = FrameRate;

        // 禁止休眠
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // 关闭统计功能
        Analytics.enabled = false;
        Analytics.deviceStatsEnabled = false;
        Analytics.initializeOnStartup = false;
        Analytics.limitUserTracking = false;

        // 关闭性能数据
        UnityEngine.Analytics.PerformanceReporting.enabled = false;
    }
}
