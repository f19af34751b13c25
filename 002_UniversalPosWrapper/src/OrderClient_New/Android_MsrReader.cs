/*
 * Magnetic-stripe card reading through the BindingOm7SDK binding, active only where
 * IsGalvonia7Device and MsrAvailable both return true. Every public method first calls Init, which
 * subscribes to the SDK callbacks once, and then checks the device again before starting or
 * stopping a read. Card tracks arrive on the SDK callback and are passed to CallCardRead on the UI
 * thread.
 */
using BindingOm7SDK;
using Java.IO;
using Newtonsoft.Json;

namespace OrderClient_New
{
    public class Android_MsrReader:OsIndependentGuiLib.OsIndependentMsrReader
    {
        /// <summary>
        /// Set to true even when no reader is present, so Init never retries the subscription.
        /// </summary>
        private bool IsInitialized = false;

        private void Init()
        {
            if (!IsInitialized)
            {
                if (IsOm7WithMsr())
                {
                    BindingOm7SDK.Om7Feature.MsrCallback.CardRead += MsrCallback_CardRead;
                    BindingOm7SDK.Om7Feature.MsrCallback.MsrBusyChanged += MsrCallback_MsrBusyChanged;
                }
                IsInitialized = true;
            }
        }

        private void MsrCallback_MsrBusyChanged(bool IsBusy)
        {
        }

        

        private bool IsOm7WithMsr()
        {

            bool ret = false;
            if (Om7Feature.IsGalvonia7Device() && Om7Feature.MsrAvailable())
            {
                ret = true;
            }

            return ret;
        }

        

        private void MsrCallback_CardRead(string track1, string track2, string track3)
        {
            // The SDK callback may arrive off the UI thread, so it is posted to the current
            // activity.
            MainActivity.CurrentActivity.RunOnUiThread(() =>
            {
                CallCardRead(track1, track2, track3);
            });
        }

        public override void StartReadMsrCard()
        {
            Init();
            if (IsOm7WithMsr())
            {
                Om7Feature.MsrStartRead();
            }
        }

        public override void StopReadMsrCard()
        {
            Init();
            if (IsOm7WithMsr())
            {
                Om7Feature.MsrStopRead();
            }
        }

        public override bool MsrAvailable()
        {
            Init();

            return IsOm7WithMsr();
        }
    }
}
