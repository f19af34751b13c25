/*
 * Binds the Java reader session that starts and cancels card reading; Om7Feature gets one from its
 * adapter and caches it.
 */
using System;
using System.Runtime.CompilerServices;

using Android.Runtime;
using Java.Interop;
using Java.Lang;


namespace Com.Fenvivia.Galvonia.Sdk.Msr
{
	[Register ("com/fenvivia/galvonia/sdk/msr/MSRSession", "", "Com.Fenvivia.Galvonia.Sdk.Msr.IMSRSessionInvoker")]
	public interface IMSRSession : IJavaObject, IDisposable, IJavaPeerable
	{
		[Register ("cancelReading", "()V", "GetCancelReadingHandler:Com.Fenvivia.Galvonia.Sdk.Msr.IMSRSessionInvoker, BindingOm7SDK")]
		void CancelReading ();

		/// <summary>
		/// Om7Feature sets MsrBusy to true right after this call, and sets it to false after
		/// CancelReading.
		/// </summary>
		[Register ("startReading", "()V", "GetStartReadingHandler:Com.Fenvivia.Galvonia.Sdk.Msr.IMSRSessionInvoker, BindingOm7SDK")]
		void StartReading ();
	}
}
