/*
 * Binds the SDK's Java Device class: static getters for the terminal's name, serial number, product id
 * and SDK API level, each one a static Java call through _members.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Fenvivia.Galvonia.Sdk {
	[global::Android.Runtime.Register ("com/fenvivia/galvonia/sdk/Device", DoNotGenerateAcw=true)]
	public class Device : global::Java.Lang.Object {

		/// <summary>
		/// Cache of method lookups for the static getters below, keyed on the Java class name; each
		/// id is the Java method name, a dot and its JNI signature.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/fenvivia/galvonia/sdk/Device", typeof (Device));

		public static unsafe string Name {
			[Register ("getName", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getName.()Ljava/lang/String;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// TransferLocalRef hands the local reference returned by getName to the
				// conversion, which reads it into a managed string and releases it; the other
				// string getters follow the same pattern.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public static unsafe string SerialNumber {
			[Register ("getSerialNumber", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getSerialNumber.()Ljava/lang/String;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public static unsafe string ProductId {
			[Register ("getProductId", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getProductId.()Ljava/lang/String;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public static unsafe int ApiLevel {
			[Register ("getApiLevel", "()I", "")]
			get {
				const string __id = "getApiLevel.()I";
				// An int comes back as a plain value, so unlike the string getters there is no
				// reference to convert or release.
				return _members.StaticMethods.InvokeInt32Method (__id, null);
			}
		}
	}
}
