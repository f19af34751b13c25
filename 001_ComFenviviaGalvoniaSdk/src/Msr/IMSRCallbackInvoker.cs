/*
 * The invoker named in IMSRCallback's Register attributes, as far as it is used: the Java-to-managed entry of
 * onMSRData. When the SDK's Java side reports a card to a callback made in managed code (Om7Feature's
 * MyMsrCallBack), the handler's delegate finds the managed callback behind the Java reference, turns the three
 * Java byte arrays into byte[] and calls OnMSRData.
 */
using System;
using Android.Runtime;

namespace Com.Fenvivia.Galvonia.Sdk.Msr
{
	internal class IMSRCallbackInvoker
	{
		static Delegate cb_onMSRData_IarrayBarrayBarrayB;

		static Delegate GetOnMSRData_IarrayBarrayBarrayBHandler ()
		{
			if (cb_onMSRData_IarrayBarrayBarrayB == null)
				cb_onMSRData_IarrayBarrayBarrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILLL_V) n_OnMSRData_IarrayBarrayBarrayB);
			return cb_onMSRData_IarrayBarrayBarrayB;
		}

		static void n_OnMSRData_IarrayBarrayBarrayB (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Msr.IMSRCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p1 = (byte[]) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
			var p2 = (byte[]) JNIEnv.GetArray (native_p2, JniHandleOwnership.DoNotTransfer, typeof (byte));
			var p3 = (byte[]) JNIEnv.GetArray (native_p3, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.OnMSRData (p0, p1, p2, p3);
		}
	}
}
