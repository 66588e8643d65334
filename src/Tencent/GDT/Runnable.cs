/*
 * Exposes the C# Run override to Java as java.lang.Runnable.
 */
using UnityEngine;

namespace Tencent.GDT
{
	abstract class Runnable : AndroidJavaProxy
	{
		internal Runnable() : base("java.lang.Runnable") {}
		
		public void run() { this.Run (); }
		
		public abstract void Run();
	}
}
