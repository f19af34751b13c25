/*
 * Wraps a Java MSRSession object (as CreateSession returns it) so C# code can call it: the invoker named
 * in IMSRSession's Register attribute. StartReading and CancelReading call the Java methods through
 * method IDs looked up on the object's own class.
 */
using System;
using Android.Runtime;

namespace Com.Fenvivia.Galvonia.Sdk.Msr
{
	[Register("com/fenvivia/galvonia/sdk/msr/MSRSession", DoNotGenerateAcw=true)]
	internal class IMSRSessionInvoker : global::Java.Lang.Object, IMSRSession
	{
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/fenvivia/galvonia/sdk/msr/MSRSession", typeof(IMSRSessionInvoker));

		global::System.IntPtr class_ref;

		public override global::Java.Interop.JniPeerMembers JniPeerMembers
		{
			get
			{
				return _members;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (class_ref != global::System.IntPtr.Zero)
			{
				global::Android.Runtime.JNIEnv.DeleteGlobalRef(class_ref);
			}
			class_ref = global::System.IntPtr.Zero;
			base.Dispose(disposing);
		}

		public IMSRSessionInvoker(global::System.IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
		{
			global::System.IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass(Handle);
			class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef(local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef(local_ref);
		}

		global::System.IntPtr id_cancelReading;
		public void CancelReading()
		{
			if (id_cancelReading == IntPtr.Zero)
				id_cancelReading = JNIEnv.GetMethodID (class_ref, "cancelReading", "()V");
			JNIEnv.CallVoidMethod (Handle, id_cancelReading);
		}

		global::System.IntPtr id_startReading;
		public void StartReading()
		{
			if (id_startReading == IntPtr.Zero)
				id_startReading = JNIEnv.GetMethodID (class_ref, "startReading", "()V");
			JNIEnv.CallVoidMethod (Handle, id_startReading);
		}
	}
}
