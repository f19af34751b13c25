/*
 * Abstract barcode scanner: DoScan runs a platform scan with the chosen camera, and subclasses
 * report each code through CallScanItem to ScannedItem subscribers.
 */
namespace OsIndependentGuiLib
{
    public abstract class OsIndependentScanner
    {
        public enum PossibleScanningContext
        {
            Undefined,
            EanPlu,
            VoucherInfo,
            OnScanMsr,
            OnScanConvercusCard,
            BlueCode,
            ProgrammSettings
        }

        /// <summary>
        /// The context and its parameter are stored here for callers and subclasses; this class
        /// never reads them. The context starts as Undefined, the enum's first member.
        /// </summary>
        PossibleScanningContext m_CurrentContext;
        public PossibleScanningContext CurrentContext { get { return m_CurrentContext; } set { m_CurrentContext = value; } }

        private string m_CurrentContextParameter = "";
        public string CurrentContextParameter { get { return m_CurrentContextParameter; } set { m_CurrentContextParameter = value; } }

        private bool m_ScannerIsActive;
        public bool ScannerIsActive { get { return m_ScannerIsActive; } set { m_ScannerIsActive = value; } }

        public delegate void ScannedItemEventHandler(string ScanedCode);
        public event ScannedItemEventHandler ScannedItem;

        /// <summary>
        /// Protected, so only subclasses can raise ScannedItem; with no subscribers the code is
        /// dropped.
        /// </summary>
        protected void CallScanItem(string text)
        {
            if (ScannedItem != null)
            {
                ScannedItem(text);
            }
        }

        // Erfasst einen beliebigen Barcode und zieht bekannte Infos raus
        public abstract void DoScan(string selectedCameraId);
    }
}
