/*
 * Declares the card-reader callbacks that Java code calls on a managed object; each Register
 * attribute ties a .NET method to its Java name, JNI signature and invoker handler.
 */
using System;
using System.Runtime.CompilerServices;

using Android.Runtime;
using Java.Interop;
using Java.Lang;


namespace Com.Fenvivia.Galvonia.Sdk.Msr
{
	[Register ("com/fenvivia/galvonia/sdk/msr/MSRCallback", "", "Com.Fenvivia.Galvonia.Sdk.Msr.IMSRCallbackInvoker")]
	public interface IMSRCallback : IJavaObject, IDisposable, IJavaPeerable
	{
		/// <summary>
		/// Signature (I[B[B[B)V means one int and three byte arrays; Om7Feature's implementation
		/// treats them as the direction and three track buffers.
		/// </summary>
		[Register ("onMSRData", "(I[B[B[B)V", "GetOnMSRData_IarrayBarrayBarrayBHandler:Com.Fenvivia.Galvonia.Sdk.Msr.IMSRCallbackInvoker, BindingOm7SDK")]
		void OnMSRData (int p0, byte[] p1, byte[] p2, byte[] p3);

		[Register ("onMSRError", "(Ljava/lang/String;IIII)V", "GetOnMSRError_Ljava_lang_String_IIIIHandler:Com.Fenvivia.Galvonia.Sdk.Msr.IMSRCallbackInvoker, BindingOm7SDK")]
		void OnMSRError (string p0, int p1, int p2, int p3, int p4);

		/// <summary>
		/// In Om7Feature, a status of 1 drops the cached session and adapter, so the next read
		/// creates new ones.
		/// </summary>
		[Register ("onReadStatus", "(I)V", "GetOnReadStatus_IHandler:Com.Fenvivia.Galvonia.Sdk.Msr.IMSRCallbackInvoker, BindingOm7SDK")]
		void OnReadStatus (int p0);

		[Register ("onSessionInvalidated", "()V", "GetOnSessionInvalidatedHandler:Com.Fenvivia.Galvonia.Sdk.Msr.IMSRCallbackInvoker, BindingOm7SDK")]
		void OnSessionInvalidated ();
	}
}
