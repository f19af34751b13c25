/*
 * Event-argument holder for one scan result: the constructor stores the BarcodeResultData, and P0
 * returns it unchanged.
 */
namespace Com.Fenvivia.Galvonia.Sdk.Barcode
{
	public class ScanResultEventArgs : global::System.EventArgs
	{

		public ScanResultEventArgs (global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeResultData p0)
		{
			this.p0 = p0;
		}

		global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeResultData p0;
		public global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeResultData P0 {
			get { return p0; }
		}
	}
}
