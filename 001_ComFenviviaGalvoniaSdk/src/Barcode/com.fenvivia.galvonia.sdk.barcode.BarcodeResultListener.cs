/*
 * Binds the library's Java BarcodeResultListener interface, which has one callback for a decoded
 * scan and one for a failed scan. Apps implement IBarcodeResultListener on a Java.Lang.Object
 * subclass to receive callbacks. IBarcodeResultListenerInvoker wraps a Java object that already
 * implements the interface so C# code can call it. The n_ methods are the Java-to-managed entry
 * points: they find the managed listener behind a Java reference and forward the call. The
 * invoker's On methods go the other way through cached JNI method IDs.
 */
using System;
using Android.Runtime;

namespace Com.Fenvivia.Galvonia.Sdk.Barcode
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/interface[@name='BarcodeResultListener']"
	[global::Android.Runtime.Register ("com/fenvivia/galvonia/sdk/barcode/BarcodeResultListener", "", "Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListenerInvoker")]
	public partial interface IBarcodeResultListener : global::Android.Runtime.IJavaObject
	{
		/// <summary>
		/// Takes no data, so a failed scan carries no reason to the listener.
		/// </summary>
		[Register ("onScanFailed", "()V", "GetOnScanFailedHandler:Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListenerInvoker, BindingOm7SDK")]
		void OnScanFailed();

		/// <summary>
		/// Receives the scan's BarcodeResultData; when the call comes from Java through
		/// n_OnScanResult, that object is wrapped without taking ownership.
		/// </summary>
		[Register ("onScanResult", "(Lcom/fenvivia/galvonia/sdk/barcode/BarcodeResultData;)V", "GetOnScanResult_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultData_Handler:Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListenerInvoker, BindingOm7SDK")]
		void OnScanResult(global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeResultData p0);
	}
	
	/// <summary>
	/// The runtime uses this class, named in the interface's Register attribute, when a Java
	/// listener object has no managed implementation of its own.
	/// </summary>
	[Register("com/fenvivia/galvonia/sdk/barcode/BarcodeResultListener", DoNotGenerateAcw=true)]
	internal class IBarcodeResultListenerInvoker : global::Java.Lang.Object, IBarcodeResultListener
	{
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/fenvivia/galvonia/sdk/barcode/BarcodeResultListener", typeof(IBarcodeResultListenerInvoker));

		/// <summary>
		/// Per-instance global reference to the wrapped object's actual Java class; it is created
		/// in the constructor, released in Dispose, and used to look up method IDs.
		/// </summary>
		global::System.IntPtr class_ref;
		
		/// <summary>
		/// The interface's own Java class, used by Validate to check handles; unlike class_ref it
		/// belongs to _members.
		/// </summary>
		static global::System.IntPtr java_class_ref
		{
			get
			{
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers
		{
			get
			{
				return _members;
			}
		}
		
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.IntPtr ThresholdClass
		{
			get
			{
				return class_ref;
			}
		}
		
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType
		{
			get
			{
				return _members.ManagedPeerType;
			}
		}
		
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListener GetObject(global::System.IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListener>(handle, transfer);
		}
		
		/// <summary>
		/// Runs before the base constructor because it is evaluated as the base-call argument, so a
		/// handle of the wrong Java type is rejected before any wrapper exists.
		/// </summary>
		static global::System.IntPtr Validate(global::System.IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf(handle, java_class_ref))
			{
				throw new global::System.InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.", global::Android.Runtime.JNIEnv.GetClassNameFromInstance(handle), "com.fenvivia.galvonia.sdk.barcode.BarcodeResultListener"));
			}
			return handle;
		}
		
		protected override void Dispose(bool disposing)
		{
			// Deletes the global class reference once and then zeroes it, so a second Dispose does
			// not delete it again.
			if (class_ref != global::System.IntPtr.Zero)
			{
				global::Android.Runtime.JNIEnv.DeleteGlobalRef(class_ref);
			}
			class_ref = global::System.IntPtr.Zero;
			base.Dispose(disposing);
		}
		
		public IBarcodeResultListenerInvoker(global::System.IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base(Validate(handle), transfer)
		{
			// GetObjectClass returns only a local reference; it is promoted to a global one so the
			// class stays usable for the wrapper's lifetime, and the local is then freed.
			global::System.IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass(Handle);
			class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef(local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef(local_ref);
		}
		
		static global::System.Delegate cb_onScanFailed;


		/// <summary>
		/// Builds the marshalling delegate once and keeps it in a static field, which also keeps it
		/// from being collected while Java may still call it.
		/// </summary>
		static global::System.Delegate GetOnScanFailedHandler() {
			if (cb_onScanFailed == null) {
				cb_onScanFailed =  global::Android.Runtime.JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_OnScanFailed);
			}
			return cb_onScanFailed;
		}

		/// <summary>
		/// Java passes a borrowed reference, so DoNotTransfer leaves ownership with JNI; the
		/// managed listener found for it then gets OnScanFailed.
		/// </summary>
		static void n_OnScanFailed(global::System.IntPtr jnienv, global::System.IntPtr native__this) {
			global::Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListener __this = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.OnScanFailed ();
		}
		
		global::System.IntPtr id_onScanFailed;
		public void OnScanFailed()
		{
			// The method ID is looked up on first use and kept per instance, because class_ref is
			// this object's own class.
			if (id_onScanFailed == IntPtr.Zero)
				id_onScanFailed = JNIEnv.GetMethodID (class_ref, "onScanFailed", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onScanFailed);
		}
		
		static global::System.Delegate cb_onScanResult_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultData_;


		static global::System.Delegate GetOnScanResult_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultData_Handler() {
			if (cb_onScanResult_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultData_ == null) {
				cb_onScanResult_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultData_ =  global::Android.Runtime.JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_OnScanResult_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultData_);
			}
			return cb_onScanResult_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultData_;
		}

		/// <summary>
		/// The listener and the result data both arrive as borrowed references, hence DoNotTransfer
		/// for each.
		/// </summary>
		static void n_OnScanResult_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultData_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0) {
			global::Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListener __this = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeResultData p0 = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeResultData> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.OnScanResult (p0);
		}
		
		global::System.IntPtr id_onScanResult_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultData_;
		public unsafe void OnScanResult(global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeResultData p0)
		{
			if (id_onScanResult_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultData_ == IntPtr.Zero)
				id_onScanResult_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultData_ = JNIEnv.GetMethodID (class_ref, "onScanResult", "(Lcom/fenvivia/galvonia/sdk/barcode/BarcodeResultData;)V");
			// A one-slot stack buffer holds the result object's reference for the Java call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_onScanResult_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultData_, __args);
		}
		
	}
}
