/*
 * Bridges a Java barcode listener to .NET events: when the native side calls OnScanResult or
 * OnScanFailed, the matching handler is raised with the sender stored at construction.
 */
using Com.Fenvivia.Galvonia.Sdk.Barcode;

namespace Com.Fenvivia.Galvonia.Sdk.Barcode;

[Android.Runtime.Register ("mono/com/fenvivia/galvonia/sdk/barcode/BarcodeResultListenerImplementor")]
internal sealed class IBarcodeResultListenerImplementor : Java.Lang.Object, IBarcodeResultListener {
	object sender;

	public System.EventHandler OnScanFailedHandler;
	public System.EventHandler<ScanResultEventArgs> OnScanResultHandler;
	
	/// <summary>
	/// The Java peer is started and then finished with a no-argument constructor signature before
	/// the sender is stored.
	/// </summary>
	public IBarcodeResultListenerImplementor (object sender)
		: base (Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/fenvivia/galvonia/sdk/barcode/BarcodeResultListenerImplementor", "()V", System.Array.Empty<Android.Runtime.JValue> ()), Android.Runtime.JniHandleOwnership.TransferLocalRef)
	{
		Android.Runtime.JNIEnv.FinishCreateInstance (base.Handle, "()V", System.Array.Empty<Android.Runtime.JValue> ());
		this.sender = sender;
	}

	public void OnScanFailed ()
	{
		// With no subscriber the null-conditional invoke does nothing.
		OnScanFailedHandler?.Invoke (sender, new System.EventArgs ());
	}

	public void OnScanResult (BarcodeResultData p0)
	{
		OnScanResultHandler?.Invoke (sender, new ScanResultEventArgs (p0));
	}

	/// <summary>
	/// True only when both handlers are null.
	/// </summary>
	internal static bool __IsEmpty (IBarcodeResultListenerImplementor value)
	{
		return value.OnScanFailedHandler == null && value.OnScanResultHandler == null;
	}
}
