/*
 * Internal contract for a native express ad view: render, close, report an eCPM level string, and
 * expose the Android native view.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace Tencent.GDT
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
    internal interface INativeExpressAdView
    {
       void Render();

       void CloseAd();

       string GetECPMLevel();

	   AndroidJavaObject GetAndroidNativeView();
    }
}
