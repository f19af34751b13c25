/*
 * Abstract card reader reporting three track strings: platform subclasses detect the hardware,
 * start or stop reading, and pass the tracks to CallCardRead, which forwards them to CardRead
 * subscribers.
 */
namespace OsIndependentGuiLib
{
    public abstract class OsIndependentMsrReader
    {
        public delegate void ReadMsrCardEventHandler(string track1, string track2, string track3);
        public event ReadMsrCardEventHandler CardRead;

        /// <summary>
        /// The slot name, the active flag and the continuous-read flag are only stored here for
        /// callers and subclasses; this class does not read them.
        /// </summary>
        private string m_SlotToExecuteWithMsrData = "";
        public string SlotToExecuteWithMsrData { get { return m_SlotToExecuteWithMsrData; } set { m_SlotToExecuteWithMsrData = value; } }

        private bool m_MsrReaderIsActive;
        public bool MsrReaderIsActive { get { return m_MsrReaderIsActive; } set { m_MsrReaderIsActive = value; } }

        public bool ReadModeContinous = false;

        public void CallCardRead(string track1, string track2, string track3)
        {
            if (CardRead != null)
            {
                CardRead(track1, track2, track3);
            }
        }

        // Fragt ab ob ein MSR vorhanden ist
        public abstract bool MsrAvailable();

        // Direktes Starten des lesen einer Karte
        public abstract void StartReadMsrCard();
        public abstract void StopReadMsrCard();
    }
}
