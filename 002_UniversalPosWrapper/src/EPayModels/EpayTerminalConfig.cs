/*
 * Describes one payment terminal's settings, covering protocol, currency, network address,
 * merchant and key data, printing and feature flags. It also defines a container that keeps such
 * entries keyed by an integer. The container creates its dictionary on first access through a
 * private property, so code that goes through that property never reads the field as null.
 */
using System.Collections.Generic;
using TCoreLib;

namespace EPayModels
{
    public class EPayTerminalConfigEntryClass
    {
        public enum PossibleEPayProtocol
        {
            /// <summary>
            /// Legacy has no explicit value and so is 0, which is also what EPayProtocol holds when
            /// never set, since that property has no initializer; Undefined must be assigned
            /// explicitly.
            /// </summary>
            Legacy,
            NewProtocol = 2,
            Undefined = -1
        }

        public void LoadFromDatRecord()
        {

        }

        public string Id { get; set; } = "";
        public string Name { get; set; } = "";

        public string EPayProvider { get; set; } = "";
        public PossibleEPayProtocol EPayProtocol { get; set; }
        public string Currency { get; set; } = "";
        public string IpAdress { get; set; } = "";
        public int Port { get; set; } = 0;
        public int TimeOut { get; set; } = 5000;
        public string MarchantId { get; set; } = "";
        public string StoreId { get; set; } = "";
        public string MerchantAccount { get; set; } = "";
        public string KeyIdentifier { get; set; } = "";
        public string KeyPassPhrase { get; set; } = "";
        public string KeyVersion { get; set; } = "";
        public string KeyCryptoVersion { get; set; } = "";
        public int PrinterLineWidth { get; set; } = 40;
        public string SppolPath { get; set; } = "";
        public bool CloudCommunication { get; set; } = false;
        public string InternalPrinter { get; set; } = "";
        public bool LiveMode { get; set; } = false;
        public string DeviceIndentifier { get; set; } = "";
        public bool ReceiptIntegration { get; set; } = false;
        public bool RequestTip { get; set; } = false;
        public int SubPaymentMapping { get; set; } = -1;
        public bool TapToPay  { get; set; } = false;
        public int SubPaymentId { get; set; } = -1;
    }

    public class EPayTerminalConfigClass
    {
        private Dictionary<int, EPayTerminalConfigEntryClass> m_ConfigDict;

        private Dictionary<int, EPayTerminalConfigEntryClass> ConfigDict
        {
            get
            {
                if (m_ConfigDict == null)
                {
                    m_ConfigDict = new Dictionary<int, EPayTerminalConfigEntryClass>();
                }
                return m_ConfigDict;
            }
            // Assigning null is allowed; the next get then replaces it with a new empty
            // dictionary.
            set => m_ConfigDict = value;
        }

        public void LoadFromDatFile()
        {
            LoadFromDatFile(@"c:\Matrix\MatrixData\Usr\data\epayterminal.dat");
        }

        public void LoadFromDatFile(string filename)
        {
        }
    }
}
