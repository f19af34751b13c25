// Stand-in for ZXing.Net.Mobile on the Android host: the scanner's camera screen. Scan waits until the host
// delivers what the camera read (Deliver) or the user cancels (Cancel, result null); Scanning is the scanner
// whose screen is open.
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public static MobileBarcodeScanningOptions Default
        {
            get { return new MobileBarcodeScanningOptions(); }
        }

        public bool AutoRotate { get; set; }
        public bool UseNativeScanning { get; set; }
        public bool TryHarder { get; set; }
        public bool TryInverted { get; set; }
        public bool UseFrontCameraIfAvailable { get; set; }
    }

    public class MobileBarcodeScanner
    {
        TaskCompletionSource<ZXing.Result> scan;

        public static Android.App.Application Application { get; private set; }
        public static MobileBarcodeScanner Scanning { get; private set; }

        public static void Initialize(Android.App.Application application)
        {
            Application = application;
        }

        public string TopText { get; set; }
        public string BottomText { get; set; }
        public string CancelButtonText { get; set; }
        public string FlashButtonText { get; set; }
        public bool UseCustomOverlay { get; set; }
        public MobileBarcodeScanningOptions ScanningOptions { get; private set; }

        public Task<ZXing.Result> Scan()
        {
            return Scan(MobileBarcodeScanningOptions.Default);
        }

        public Task<ZXing.Result> Scan(MobileBarcodeScanningOptions options)
        {
            ScanningOptions = options;
            scan = new TaskCompletionSource<ZXing.Result>(TaskCreationOptions.RunContinuationsAsynchronously);
            Scanning = this;
            return scan.Task;
        }

        public void Deliver(ZXing.Result result)
        {
            Finish(result);
        }

        public void Cancel()
        {
            Finish(null);
        }

        void Finish(ZXing.Result result)
        {
            if (Scanning == this) Scanning = null;
            scan?.TrySetResult(result);
        }
    }
}
