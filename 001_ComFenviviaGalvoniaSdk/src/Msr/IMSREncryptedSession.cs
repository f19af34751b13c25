/*
 * Extends the reader session with two authentication calls, so an encrypted session also offers
 * StartReading and CancelReading.
 */
using System;
using System.Runtime.CompilerServices;

using Android.Runtime;
using Java.Interop;
using Java.Lang;


namespace Com.Fenvivia.Galvonia.Sdk.Msr
{
	[Register ("com/fenvivia/galvonia/sdk/msr/MSREncryptedSession", "", "Com.Fenvivia.Galvonia.Sdk.Msr.IMSREncryptedSessionInvoker")]
	public interface IMSREncryptedSession : IMSRSession, IJavaObject, IDisposable, IJavaPeerable
	{
		/// <summary>
		/// Signature ([B[B)Z means two byte arrays in and a boolean out.
		/// </summary>
		[Register ("hostAuth", "([B[B)Z", "GetHostAuth_arrayBarrayBHandler:Com.Fenvivia.Galvonia.Sdk.Msr.IMSREncryptedSessionInvoker, BindingOm7SDK")]
		bool HostAuth (byte[] p0, byte[] p1);

		/// <summary>
		/// Takes one byte array and returns a boolean.
		/// </summary>
		[Register ("startAuth", "([B)Z", "GetStartAuth_arrayBHandler:Com.Fenvivia.Galvonia.Sdk.Msr.IMSREncryptedSessionInvoker, BindingOm7SDK")]
		bool StartAuth (byte[] p0);
	}
}
