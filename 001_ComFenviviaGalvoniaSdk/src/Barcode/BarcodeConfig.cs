/*
 * Binds the SDK's Java BarcodeConfig class, the reading settings that
 * BarcodeScannerAdapter.StartReading takes; only the constructor that wraps a Java reference is bound.
 */
using System;
using Android.Runtime;

namespace Com.Fenvivia.Galvonia.Sdk.Barcode {
	[global::Android.Runtime.Register ("com/fenvivia/galvonia/sdk/barcode/BarcodeConfig", DoNotGenerateAcw=true)]
	public class BarcodeConfig : global::Java.Lang.Object {

		protected BarcodeConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
