/*
 * Passes NFC card read start, stop and availability checks on to the current MainActivity, which
 * does the NFC handling; a current activity must exist whenever these are called.
 */
namespace OrderClient_New
{
    using OsIndependentGuiLib;

    public class Android_NfcReader : OsIndependentNfcReader
    {
        public override void StartReadNfcCard()
        {
            MainActivity.GetCurrentActivity().EnableReadNfcMode();
        }

        public override void StopReadNfcCard()
        {
            MainActivity.GetCurrentActivity().DisableReadNfcMode();
        }

        public override bool NfcAvailable()
        {
            return MainActivity.GetCurrentActivity().NfcAvailable();
        }
    }

}
