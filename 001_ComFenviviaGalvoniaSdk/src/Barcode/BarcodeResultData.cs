/*
 * Binds the SDK's Java BarcodeResultData class, the data of one decoded scan, handed to
 * IBarcodeResultListener.OnScanResult; only the constructor that wraps a Java reference is bound.
 */
using System;
using Android.Runtime;

namespace Com.Fenvivia.Galvonia.Sdk.Barcode {
	[global::Android.Runtime.Register ("com/fenvivia/galvonia/sdk/barcode/BarcodeResultData", DoNotGenerateAcw=true)]
	public class BarcodeResultData : global::Java.Lang.Object {

		protected BarcodeResultData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
