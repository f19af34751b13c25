/*
 * Binds the SDK's Java RFIDAdapter class as far as it is used: its nested TagType enum, the kind of tag
 * IRFIDListener.OnTagRead reports.
 */
using System;
using Android.Runtime;

namespace Com.Fenvivia.Galvonia.Sdk.Rfid {
	[global::Android.Runtime.Register ("com/fenvivia/galvonia/sdk/rfid/RFIDAdapter", DoNotGenerateAcw=true)]
	public class RFIDAdapter : global::Java.Lang.Object {

		[global::Android.Runtime.Register ("com/fenvivia/galvonia/sdk/rfid/RFIDAdapter$TagType", DoNotGenerateAcw=true)]
		public sealed class TagType : global::Java.Lang.Enum {

			internal TagType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}

		protected RFIDAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
