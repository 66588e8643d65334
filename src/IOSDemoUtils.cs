/*
 * Provides an iOS ShowView whose body is empty.
 */
using System;

#pragma warning disable 1591

/// <summary>
/// IOS平台下优量汇SDK封装
/// </summary>
public class IOSDemoUtils {
    public static void ShowView(IntPtr view) {}
}
#pragma warning restore 1591
