/*
 * Scans a barcode with the camera through ZXing.Net.Mobile and hands the text to CallScanItem. The
 * scanner is created on first use with German overlay texts. Each DoScan waits for the scan screen
 * to close before reporting its result.
 */
namespace OrderClient_New
{
    using System;
    using Android.Media;
    using ZXing;
    using ZXing.Mobile;
    using OsIndependentGuiLib;


    public class Android_Scanner : OsIndependentScanner
    {
        private MobileBarcodeScanner m_Scanner;

        /// <summary>
        /// The scanner is initialized on first access and reused afterwards.
        /// </summary>
        private MobileBarcodeScanner Scanner
        {
            get
            {
                if (m_Scanner == null)
                {
                    InitScanner();
                }

                return m_Scanner;
            }
        }

        private void InitScanner()
        {
            MobileBarcodeScanner.Initialize (MainActivity.GetCurrentApplication());
            m_Scanner = new MobileBarcodeScanner();
            m_Scanner.TopText = "Bitte Scannen";
            m_Scanner.BottomText = "oder Abbruch-Taste";
            m_Scanner.CancelButtonText = "Abbruch";
            m_Scanner.FlashButtonText = "Flash";
            m_Scanner.UseCustomOverlay = false;
        }

        /// <summary>
        /// Because this is async void, callers cannot await it and get the result only through
        /// CallScanItem.
        /// </summary>
        public override async void DoScan(string selectedScannerId)
        {
            ScannerIsActive = true;

            Result result;

            // Any id other than the empty string, null included, selects the tuned options that
            // prefer the front camera; the id's value is not used otherwise. The empty string uses
            // the library defaults.
            if (selectedScannerId != "")
            {
                var options = new MobileBarcodeScanningOptions
                {
                    AutoRotate = true,
                    UseNativeScanning = true,
                    TryHarder = true,
                    TryInverted = true,
                     UseFrontCameraIfAvailable = true,
                };
                result = await Scanner.Scan (options);
            }
            else
            {
                result = await Scanner.Scan();
            }

            HandleScanResult(result);
        }

        void HandleScanResult(Result result)
        {
            // A cancelled scan (null result) and an empty text are both reported as "", so
            // receivers must treat "" as no scan.
            if (result != null && !string.IsNullOrEmpty(result.Text))
            {
                CallScanItem(result.Text);
                return;
            }
            else
            {
                CallScanItem ("");
            }
        }
    }

}
