/*
 * Binds a Java listener for an RFID adapter, so managed code receives tag reads and notice that
 * the adapter was lost.
 */
using System;
using System.Runtime.CompilerServices;

using Android.Runtime;
using Java.Interop;
using Java.Lang;


namespace Com.Fenvivia.Galvonia.Sdk.Rfid
{
	[Register ("com/fenvivia/galvonia/sdk/rfid/RFIDListener", "", "Com.Fenvivia.Galvonia.Sdk.Rfid.IRFIDListenerInvoker")]
	public interface IRFIDListener : IJavaObject, IDisposable, IJavaPeerable
	{
		[Register ("onAdapterLost", "()V", "GetOnAdapterLostHandler:Com.Fenvivia.Galvonia.Sdk.Rfid.IRFIDListenerInvoker, BindingOm7SDK")]
		void OnAdapterLost ();

		/// <summary>
		/// Receives the tag type as RFIDAdapter.TagType and the tag's bytes; the JNI signature
		/// names TagType as a nested Java class.
		/// </summary>
		[Register ("onTagRead", "(Lcom/fenvivia/galvonia/sdk/rfid/RFIDAdapter$TagType;[B)V", "GetOnTagRead_Lcom_fenvivia_galvonia_sdk_rfid_RFIDAdapter_TagType_arrayBHandler:Com.Fenvivia.Galvonia.Sdk.Rfid.IRFIDListenerInvoker, BindingOm7SDK")]
		void OnTagRead (RFIDAdapter.TagType p0, byte[] p1);
	}
}
