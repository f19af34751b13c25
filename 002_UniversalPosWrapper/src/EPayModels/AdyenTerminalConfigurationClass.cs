/*
 * Gathers the settings an Adyen terminal connection uses as public fields with defaults: provider,
 * cloud or local endpoint, merchant and store ids, key data, receipt and tip options, and
 * card-type mappings.
 */
using EPay.Models;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EPayModels
{
    public class AdyenTerminalConfigurationClass
    {
        public AdyenTerminal.PossibleEpayProvider EPayProvider;
        public bool UseCloudApi = false;
        public bool LiveMode = false;
        public string MerchantAccount = "";
        public string DeviceIdentifier = "";
        public string Ip = "";
        public int Port = 8443;
        public int Timeout = 160;
        public bool TerminalAskTip = false;
        public bool NoInternalReceipt = false;
        public int PrinterWidth = 40;
        public bool ReceiptIntegration = false;
        public bool SubPaymentDetailMapping = false;
        public bool UseTapToPay = false;

        public const string defaultkeyIdentifier = "adyen42encrypt";
        public const string defaultkeyPassphrase = "<KEY_PASSPHRASE>";

        public string MerchantId = "";
        public string StoreId = "";

        /// <summary>
        /// These start empty; nothing here copies the default key constants into them.
        /// </summary>
        public string keyIdentifier = "";
        public string keyPassphrase = "";
        public int keyVersion = 1;
        public int keyCryptoVersion = 1;
        /// <summary>
        /// Has the shape MapCardTypeToCardId takes, where a "notmapped" key serves as the fallback
        /// entry.
        /// </summary>
        public Dictionary<string, SubPayMappingEntry> SubPaymentDict = new Dictionary<string, SubPayMappingEntry>();

        public string ApplicationName = "AdyenWrapper";

        public string PosIdentifier = "";
    }
}
