/*
 * Adds authentication and encryption notifications to the reader callbacks, so an implementer must
 * also supply every IMSRCallback method. OnSessionCreated is declared here rather than inherited,
 * the same as in IMSRSessionCallback.
 */
using System;
using System.Runtime.CompilerServices;

using Android.Runtime;
using Java.Interop;
using Java.Lang;


namespace Com.Fenvivia.Galvonia.Sdk.Msr
{
	[Register ("com/fenvivia/galvonia/sdk/msr/MSREncryptedSessionCallback", "", "Com.Fenvivia.Galvonia.Sdk.Msr.IMSREncryptedSessionCallbackInvoker")]
	public interface IMSREncryptedSessionCallback : IMSRCallback, IJavaObject, IDisposable, IJavaPeerable
	{
		/// <summary>
		/// Signature ()V means no arguments and no result.
		/// </summary>
		[Register ("onAuthDone", "()V", "GetOnAuthDoneHandler:Com.Fenvivia.Galvonia.Sdk.Msr.IMSREncryptedSessionCallbackInvoker, BindingOm7SDK")]
		void OnAuthDone ();

		/// <summary>
		/// Receives four byte arrays, as its ([B[B[B[B)V signature shows, and returns nothing.
		/// </summary>
		[Register ("onEncryptionParams", "([B[B[B[B)V", "GetOnEncryptionParams_arrayBarrayBarrayBarrayBHandler:Com.Fenvivia.Galvonia.Sdk.Msr.IMSREncryptedSessionCallbackInvoker, BindingOm7SDK")]
		void OnEncryptionParams (byte[] p0, byte[] p1, byte[] p2, byte[] p3);

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.msr']/interface[@name='MSREncryptedSessionCallback']/method[@name='onSessionCreated' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("onSessionCreated", "(I)V", "GetOnSessionCreated_IHandler:Com.Fenvivia.Galvonia.Sdk.Msr.IMSREncryptedSessionCallbackInvoker, BindingOm7SDK")]
		void OnSessionCreated (int p0);
	}
}
