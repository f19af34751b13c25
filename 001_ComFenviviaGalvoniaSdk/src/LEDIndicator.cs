/*
 * Binds the SDK's Java LEDIndicator class: GetIndicator gives the indicator of one diode, TurnOn lights it
 * in an RGB colour. The nested Diode enum lists the device's diodes through its static values().
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Fenvivia.Galvonia.Sdk {
	[global::Android.Runtime.Register ("com/fenvivia/galvonia/sdk/LEDIndicator", DoNotGenerateAcw=true)]
	public class LEDIndicator : global::Java.Lang.Object {

		/// <summary>
		/// Managed peer of the Java enum LEDIndicator$Diode; the binding creates instances from
		/// Java references through the internal constructor.
		/// </summary>
		[global::Android.Runtime.Register ("com/fenvivia/galvonia/sdk/LEDIndicator$Diode", DoNotGenerateAcw=true)]
		public sealed class Diode : global::Java.Lang.Enum {

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/fenvivia/galvonia/sdk/LEDIndicator$Diode", typeof (Diode));

			internal Diode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Ties this peer's method lookups to the Diode Java class instead of the
			/// Java.Lang.Enum base.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[Register ("values", "()[Lcom/fenvivia/galvonia/sdk/LEDIndicator$Diode;", "")]
			public static unsafe global::Com.Fenvivia.Galvonia.Sdk.LEDIndicator.Diode[] Values ()
			{
				const string __id = "values.()[Lcom/fenvivia/galvonia/sdk/LEDIndicator$Diode;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// JNIEnv.GetArray builds a managed Diode[] from the returned Java array and,
				// through TransferLocalRef, takes over the array's local reference.
				return (global::Com.Fenvivia.Galvonia.Sdk.LEDIndicator.Diode[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (Diode));
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/fenvivia/galvonia/sdk/LEDIndicator", typeof (LEDIndicator));

		protected LEDIndicator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Instance calls such as TurnOn look up their method ids in this cache for the
		/// LEDIndicator class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[Register ("getIndicator", "(Lcom/fenvivia/galvonia/sdk/LEDIndicator$Diode;)Lcom/fenvivia/galvonia/sdk/LEDIndicator;", "")]
		public static unsafe global::Com.Fenvivia.Galvonia.Sdk.LEDIndicator GetIndicator (global::Com.Fenvivia.Galvonia.Sdk.LEDIndicator.Diode p0)
		{
			const string __id = "getIndicator.(Lcom/fenvivia/galvonia/sdk/LEDIndicator$Diode;)Lcom/fenvivia/galvonia/sdk/LEDIndicator;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null diode is passed to Java as a null reference; what getIndicator does with
				// it is decided on the Java side.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.LEDIndicator> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the diode's managed wrapper reachable until the Java call has returned, so
				// its handle stays valid while in use.
				GC.KeepAlive (p0);
			}
		}

		[Register ("turnOn", "(I)V", "")]
		public virtual unsafe void TurnOn (int p0)
		{
			const string __id = "turnOn.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			// Dispatched virtually on this object's Java instance, so an overriding Java subclass
			// method runs; the colour int is passed on unchanged.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
	}
}
