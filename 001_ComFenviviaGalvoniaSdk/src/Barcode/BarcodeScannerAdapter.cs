/*
 * Exposes a Java barcode scanner class to .NET code by relaying each member to the Java object
 * through the shared _members lookup table. Every managed member finds its Java method by a
 * name-plus-JNI-signature key, passes object arguments as JNI handles (IntPtr.Zero for null), and
 * turns returned local references into managed objects or strings. Calls can also arrive from Java
 * when a managed subclass overrides a member. For each such member, a static handler getter lazily
 * builds and caches a delegate to a static n_ method. That method rebuilds the managed peer and
 * its arguments, then calls the virtual member.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;
namespace Com.Fenvivia.Galvonia.Sdk.Barcode {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeScannerAdapter']"
	[global::Android.Runtime.Register ("com/fenvivia/galvonia/sdk/barcode/BarcodeScannerAdapter", DoNotGenerateAcw=true)]
	public class BarcodeScannerAdapter : global::Java.Lang.Object {


		/// <summary>
		/// The class path string must match the one in the Register attribute above, since every
		/// static call, instance call, ThresholdClass, ThresholdType and JniPeerMembers all read
		/// from this single table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/fenvivia/galvonia/sdk/barcode/BarcodeScannerAdapter", typeof (BarcodeScannerAdapter));

		/// <summary>
		/// Returns the same class handle as ThresholdClass, taken from _members rather than looked
		/// up again.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Static entry point and the only public way to obtain an instance, since the constructor
		/// is protected.
		/// </summary>
		public static unsafe global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeScannerAdapter? DefaultAdapter {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeScannerAdapter']/method[@name='getDefaultAdapter' and count(parameter)=0]"
			[Register ("getDefaultAdapter", "()Lcom/fenvivia/galvonia/sdk/barcode/BarcodeScannerAdapter;", "")]
			get {
				// The key joins the Java method name with its exact JNI signature; changing either
				// part makes the lookup miss the Java method.
				const string __id = "getDefaultAdapter.()Lcom/fenvivia/galvonia/sdk/barcode/BarcodeScannerAdapter;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// TransferLocalRef hands the returned local reference to the wrapper, so the
				// caller must not release it; a null Java result gives null.
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeScannerAdapter>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Dispatched virtually, so a Java-side or managed override of getAdapterName is what runs.
		/// </summary>
		public virtual unsafe string? AdapterName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeScannerAdapter']/method[@name='getAdapterName' and count(parameter)=0]"
			[Register ("getAdapterName", "()Ljava/lang/String;", "GetGetAdapterNameHandler")]
			get {
				const string __id = "getAdapterName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The local reference is given up to the string conversion, so no handle remains
				// for the caller to free.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Caches the delegate so it is built at most once per process in the usual case, not once
		/// per call from Java.
		/// </summary>
		static Delegate? cb_getAdapterName;
		/// <summary>
		/// This method is found by the name written as the third argument of the Register attribute
		/// on AdapterName, so the two names must stay in step.
		/// </summary>
		static Delegate GetGetAdapterNameHandler ()
		{
			if (cb_getAdapterName == null)
				cb_getAdapterName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAdapterName);
			return cb_getAdapterName;
		}

		/// <summary>
		/// Runs when Java calls getAdapterName on a managed subclass. DoNotTransfer is used because
		/// the JNI reference belongs to the Java caller. The virtual AdapterName then runs the
		/// override, and its result returns as a new Java string handle.
		/// </summary>
		static IntPtr n_GetAdapterName (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeScannerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.AdapterName);
		}

		/// <summary>
		/// A boolean result passes straight through, so unlike the object-returning members there
		/// is no reference to take over or release.
		/// </summary>
		public virtual unsafe bool IsScanning {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeScannerAdapter']/method[@name='isScanning' and count(parameter)=0]"
			[Register ("isScanning", "()Z", "GetIsScanningHandler")]
			get {
				const string __id = "isScanning.()Z";
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_isScanning;
		static Delegate GetIsScanningHandler ()
		{
			if (cb_isScanning == null)
				cb_isScanning = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsScanning);
			return cb_isScanning;
		}

		/// <summary>
		/// Java-to-managed path for isScanning: it finds the existing peer without taking ownership
		/// of native__this and returns the virtual IsScanning value.
		/// </summary>
		static bool n_IsScanning (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeScannerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsScanning;
		}

		/// <summary>
		/// Used when a Java reference is wrapped, for example by GetObject in DefaultAdapter;
		/// transfer says whether this wrapper becomes the owner of javaReference.
		/// </summary>
		protected BarcodeScannerAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		[Register ("cancelReading", "(Lcom/fenvivia/galvonia/sdk/barcode/BarcodeResultListener;)V", "GetCancelReading_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_Handler")]
		public virtual unsafe void CancelReading (global::Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListener? p0)
		{
			const string __id = "cancelReading.(Lcom/fenvivia/galvonia/sdk/barcode/BarcodeResultListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast requires p0 to derive from Java.Lang.Object; an IBarcodeResultListener
				// implemented on a plain .NET class throws InvalidCastException here before any
				// Java call.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Warning 0169 is suppressed around these members because they are reached by name from
		/// the Register attribute, never from C# code.
		/// </summary>
		static Delegate? cb_cancelReading_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_;
#pragma warning disable 0169
		static Delegate GetCancelReading_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_Handler ()
		{
			if (cb_cancelReading_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_ == null)
				cb_cancelReading_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_CancelReading_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_);
			return cb_cancelReading_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_;
		}

		/// <summary>
		/// A null native_p0 resolves to a null p0, which is then passed on to the virtual
		/// CancelReading unchanged.
		/// </summary>
		static void n_CancelReading_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeScannerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.CancelReading (p0);
		}
#pragma warning restore 0169

		[Register ("deregisterResourceObserver", "(Lcom/fenvivia/galvonia/sdk/ResourceObserver;)V", "GetDeregisterResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_Handler")]
		public virtual unsafe void DeregisterResourceObserver (global::Com.Fenvivia.Galvonia.Sdk.IResourceObserver? p0)
		{
			const string __id = "deregisterResourceObserver.(Lcom/fenvivia/galvonia/sdk/ResourceObserver;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_deregisterResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_;
#pragma warning disable 0169
		static Delegate GetDeregisterResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_Handler ()
		{
			if (cb_deregisterResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_ == null)
				cb_deregisterResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DeregisterResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_);
			return cb_deregisterResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_;
		}

		/// <summary>
		/// Resolves both the adapter and the observer with DoNotTransfer, so the Java caller keeps
		/// ownership of both references.
		/// </summary>
		static void n_DeregisterResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeScannerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.IResourceObserver> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DeregisterResourceObserver (p0);
		}
#pragma warning restore 0169

		[Register ("registerResourceObserver", "(Lcom/fenvivia/galvonia/sdk/ResourceObserver;)V", "GetRegisterResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_Handler")]
		public virtual unsafe void RegisterResourceObserver (global::Com.Fenvivia.Galvonia.Sdk.IResourceObserver? p0)
		{
			const string __id = "registerResourceObserver.(Lcom/fenvivia/galvonia/sdk/ResourceObserver;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_registerResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_;
#pragma warning disable 0169
		static Delegate GetRegisterResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_Handler ()
		{
			if (cb_registerResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_ == null)
				cb_registerResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RegisterResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_);
			return cb_registerResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_;
		}

		/// <summary>
		/// Java-to-managed path for registerResourceObserver, mirroring the deregister trampoline
		/// above.
		/// </summary>
		static void n_RegisterResourceObserver_Lcom_fenvivia_galvonia_sdk_ResourceObserver_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeScannerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.IResourceObserver> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterResourceObserver (p0);
		}
#pragma warning restore 0169

		[Register ("startReading", "(ILcom/fenvivia/galvonia/sdk/barcode/BarcodeConfig;Lcom/fenvivia/galvonia/sdk/barcode/BarcodeResultListener;)Z", "GetStartReading_ILcom_fenvivia_galvonia_sdk_barcode_BarcodeConfig_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_Handler")]
		public virtual unsafe bool StartReading (int p0, global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeConfig? p1, global::Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListener? p2)
		{
			const string __id = "startReading.(ILcom/fenvivia/galvonia/sdk/barcode/BarcodeConfig;Lcom/fenvivia/galvonia/sdk/barcode/BarcodeResultListener;)Z";
			try {
				// Slots must follow the order in the signature string: the int first, then the
				// BarcodeConfig handle, then the listener handle.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				// With p1 null this sends IntPtr.Zero, and the cast throws for a non-Java object,
				// as in the other methods.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				GC.KeepAlive (p1);
				GC.KeepAlive (p2);
			}
		}

		static Delegate? cb_startReading_ILcom_fenvivia_galvonia_sdk_barcode_BarcodeConfig_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_;
#pragma warning disable 0169
		static Delegate GetStartReading_ILcom_fenvivia_galvonia_sdk_barcode_BarcodeConfig_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_Handler ()
		{
			if (cb_startReading_ILcom_fenvivia_galvonia_sdk_barcode_BarcodeConfig_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_ == null)
				cb_startReading_ILcom_fenvivia_galvonia_sdk_barcode_BarcodeConfig_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILL_Z) n_StartReading_ILcom_fenvivia_galvonia_sdk_barcode_BarcodeConfig_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_);
			return cb_startReading_ILcom_fenvivia_galvonia_sdk_barcode_BarcodeConfig_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_;
		}

		/// <summary>
		/// The int arrives as a plain value, while both object arguments are resolved with
		/// DoNotTransfer. Either may come back null before the virtual StartReading runs.
		/// </summary>
		static bool n_StartReading_ILcom_fenvivia_galvonia_sdk_barcode_BarcodeConfig_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultListener_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, IntPtr native_p2)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeScannerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p1 = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeConfig> (native_p1, JniHandleOwnership.DoNotTransfer);
			var p2 = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListener> (native_p2, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.StartReading (p0, p1, p2);
			return __ret;
		}
#pragma warning restore 0169

	}
}
