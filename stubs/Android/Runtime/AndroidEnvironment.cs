// Stand-in for the Android platform (host): Android.Runtime.AndroidEnvironment, where the app subscribes to
// exceptions that reach the Java side unhandled.
using System;

namespace Android.Runtime
{
	public static class AndroidEnvironment
	{
		public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;
	}

	public class RaiseThrowableEventArgs : EventArgs
	{
		public RaiseThrowableEventArgs (Exception ex)
		{
			Exception = ex;
		}

		public Exception Exception { get; }
		public bool Handled { get; set; }
	}
}
