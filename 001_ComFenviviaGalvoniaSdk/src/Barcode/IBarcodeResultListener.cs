using System;
using System.Runtime.CompilerServices;

using Android.Runtime;
using Java.Interop;
using Java.Lang;


namespace Com.Fenvivia.Galvonia.Sdk.Barcode
{
	[Register ("com/fenvivia/galvonia/sdk/barcode/BarcodeResultListener", "", "Com.Fenvivia.Galvonia.Sdk.Barcode.IBarcodeResultListenerInvoker")]
	public partial interface IBarcodeResultListener : IJavaObject, IDisposable, IJavaPeerable
	{
	}
}
