/*
 * Abstract card reader that reports a single UID string: subclasses check for hardware, start and
 * stop reading, and hand each result to CallCardRead for the CardRead subscribers.
 */
namespace OsIndependentGuiLib
{
    public abstract class OsIndependentNfcReader
    {
        public delegate void ReadNfcCardEventHandler(string readuuid);
        public event ReadNfcCardEventHandler CardRead;

        /// <summary>
        /// The slot name and the two flags are plain state kept for callers and subclasses; nothing
        /// in this class acts on them.
        /// </summary>
        private string m_SlotToExecuteWithUUID = "";
        public string SlotToExecuteWithUUID { get { return m_SlotToExecuteWithUUID; } set { m_SlotToExecuteWithUUID = value; } }

        private bool m_NfcReaderIsActive;
        public bool NfcReaderIsActive { get { return m_NfcReaderIsActive; } set { m_NfcReaderIsActive = value; } }

        public bool ReadModeContinous = false;

        public void CallCardRead(string text)
        {
            if (CardRead != null)
            {
                CardRead(text);
            }
        }

        // Fragt ab ob ein NFC Reader vorhanden ist
        public abstract bool NfcAvailable();

        // Direktes Starten des lesen einer Karte
        public abstract void StartReadNfcCard();
        public abstract void StopReadNfcCard();
    }
}
