/*
 * Base class for local printers. Subclasses implement printing of text lines or raw bytes,
 * disconnecting and listing device names. The base holds DeviceName and a connection flag that
 * only subclasses can set. It also offers a helper that strips "<...>" command tags from text
 * lines, and the PrinterError event.
 */
using System.Collections.Generic;
using TCoreLib;

namespace OsIndependentGuiLib
{
    public abstract class LocalDevicePrinter
    {
        public abstract bool PrintText(List<string> TextListe);
        public abstract bool PrintByteArray(byte[] DruckDaten);
        public abstract void Disconnect();
        public abstract List<string> GetAllDeviceName();

        public delegate void PrinterErrorEventHandler(string ErrorText);

        private bool m_IsConnected = false;

        public bool IsConnected
        {
            get { return m_IsConnected; }
            protected set { m_IsConnected = value; }
        }

        private string m_DeviceName = "";

        public string DeviceName
        {
            get { return m_DeviceName; }
            set { m_DeviceName = value; }
        }

        /// <summary>
        /// Edits the list in place. Only lines whose first "&lt;" comes before their first "&gt;"
        /// are changed: the text VorKomma returns before "&lt;" is joined with what NachKomma
        /// returns after "&gt;". The i-- makes the loop recheck the same line until no such pair
        /// remains.
        /// </summary>
        protected void RemoveCommandSequences(ref List<string> PrintJob)
        {
            for (int i = 0; i < PrintJob.Count; i++)
            {
                string zeile = PrintJob[i];
                if (zeile.Contains("<") && zeile.Contains(">") && (zeile.IndexOf("<") < zeile.IndexOf(">")))
                {
                    zeile = TConvertClass.VorKomma(zeile, "<") + TConvertClass.NachKomma(zeile, ">");
                    PrintJob[i] = zeile; //nochmal "wie gehabt" prüfen // bei <XXX><YYYY> müssen alle raus...
                    i--;
                }
            }
        }

        public event PrinterErrorEventHandler PrinterError;

        /// <summary>
        /// The error is logged before PrinterError is raised, so it is recorded even when nobody
        /// has subscribed.
        /// </summary>
        protected void DoPrinterError(string ErrorText)
        {
            TLog.Info("BluetoothError:" + ErrorText);
            if (PrinterError != null)
                PrinterError(ErrorText);
        }
    }
}
