/*
 * Binds the plain session callback that Om7Feature's MyMsrCallBack implements and passes to
 * CreateSession; it inherits the data, error and status callbacks from IMSRCallback.
 */
using System;
using System.Runtime.CompilerServices;

using Android.Runtime;
using Java.Interop;
using Java.Lang;


namespace Com.Fenvivia.Galvonia.Sdk.Msr
{
	/// <summary>
	/// Only OnSessionCreated is added here; the shown implementation names its int argument
	/// SessionId.
	/// </summary>
	[Register ("com/fenvivia/galvonia/sdk/msr/MSRSessionCallback", "", "Com.Fenvivia.Galvonia.Sdk.Msr.IMSRSessionCallbackInvoker")]
	public interface IMSRSessionCallback : IMSRCallback, IJavaObject, IDisposable, IJavaPeerable
	{
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.msr']/interface[@name='MSRSessionCallback']/method[@name='onSessionCreated' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("onSessionCreated", "(I)V", "GetOnSessionCreated_IHandler:Com.Fenvivia.Galvonia.Sdk.Msr.IMSRSessionCallbackInvoker, BindingOm7SDK")]
		void OnSessionCreated (int p0);
	}
}
