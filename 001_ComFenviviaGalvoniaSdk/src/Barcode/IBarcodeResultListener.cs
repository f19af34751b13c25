using System;
using System.Runtime.CompilerServices;

using Android.Runtime;
using Java.Interop;
using Java.Lang;


namespace Com.Fenvivia.Galvonia.Sdk.Barcode
{
	[Register ("com/fenvivia/galvonia/sdk/barcode/BarcodeResultListener", "", "Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListenerInvoker")]
	public interface IBarcodeResultListener : IJavaObject, IDisposable, IJavaPeerable
	{
		[Register ("onScanFailed", "()V", "GetOnScanFailedHandler:Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListenerInvoker, BindingOm7SDK")]
		void OnScanFailed ();

		[Register ("onScanResult", "(Lcom/fenvivia/galvonia/sdk/barcode/BarcodeResultData;)V", "GetOnScanResult_Lcom_fenvivia_galvonia_sdk_barcode_BarcodeResultData_Handler:Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListenerInvoker, BindingOm7SDK")]
		void OnScanResult (BarcodeResultData p0);
	}
}
