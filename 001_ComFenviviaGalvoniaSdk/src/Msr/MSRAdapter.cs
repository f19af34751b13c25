/*
 * Binds the SDK's Java MSRAdapter class, the magnetic stripe reader: DefaultAdapter gives the device's
 * reader (null on a device without one), CreateSession opens a reading session whose events go to the
 * given callback.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Fenvivia.Galvonia.Sdk.Msr {
	[global::Android.Runtime.Register ("com/fenvivia/galvonia/sdk/msr/MSRAdapter", DoNotGenerateAcw=true)]
	public class MSRAdapter : global::Java.Lang.Object {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/fenvivia/galvonia/sdk/msr/MSRAdapter", typeof (MSRAdapter));

		public static unsafe global::Com.Fenvivia.Galvonia.Sdk.Msr.MSRAdapter DefaultAdapter {
			[Register ("getDefaultAdapter", "()Lcom/fenvivia/galvonia/sdk/msr/MSRAdapter;", "")]
			get {
				const string __id = "getDefaultAdapter.()Lcom/fenvivia/galvonia/sdk/msr/MSRAdapter;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Wraps the returned reference as an MSRAdapter peer; a null Java result gives
				// null here.
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Msr.MSRAdapter> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		protected MSRAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[Register ("createSession", "(Lcom/fenvivia/galvonia/sdk/msr/MSRSessionCallback;)Lcom/fenvivia/galvonia/sdk/msr/MSRSession;", "")]
		public virtual unsafe global::Com.Fenvivia.Galvonia.Sdk.Msr.IMSRSession CreateSession (global::Com.Fenvivia.Galvonia.Sdk.Msr.IMSRSessionCallback p0)
		{
			const string __id = "createSession.(Lcom/fenvivia/galvonia/sdk/msr/MSRSessionCallback;)Lcom/fenvivia/galvonia/sdk/msr/MSRSession;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The callback is cast to Java.Lang.Object to reach its Java handle, so an
				// IMSRSessionCallback implementation not derived from Java.Lang.Object throws
				// InvalidCastException here; null is passed as a Java null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The returned MSRSession reference is wrapped as an IMSRSession through the
				// invoker type registered for that interface.
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Msr.IMSRSession> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the callback's managed wrapper alive until createSession has returned.
				GC.KeepAlive (p0);
			}
		}
	}
}
