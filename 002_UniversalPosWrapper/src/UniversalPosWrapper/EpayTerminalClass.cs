/*
 * Holds the setup of one payment card terminal as master data. FillFromNode fills the public
 * fields from an XML node's attributes. GetKeyValue keys each terminal by ID, and
 * InitStringConstansts sets the tags it is listed under. ToAdyenTerminalConfig copies part of
 * those fields into an EPayModels.AdyenTerminalConfigurationClass. It adds a POS identifier and a
 * sub-payment mapping table, both read from the global engine's POS system. Fields never filled
 * from XML reach that configuration with their initializer values.
 */
using System.Collections.Generic;
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    /// <summary>
    /// Overrides FillFromNode, the two key methods and InitStringConstansts of StammdatumBaseClass.
    /// All state is in public fields, so callers can also set values directly before building the
    /// terminal configuration.
    /// </summary>
    public class EpayTerminalClass : StammdatumBaseClass
    {
        /// <summary>
        /// The integer values matter because FillFromNode reads the epaymanttype attribute as a
        /// number and converts it: 2 selects VrPayment and 3 selects WorldLine.
        /// </summary>
        public enum PossibleEpaymentType
        {
            None = 0,
            Adyen = 1,
            VrPayment = 2,
            WorldLine = 3
        }

        /// <summary>
        /// Both GetKeyValue and GetKeyValueBySortCriteria return this as text, so two terminals
        /// with the same ID produce the same key.
        /// </summary>
        public int ID = 1;
        public string Name = "";
        public string IpAdress = "";
        /// <summary>
        /// Port 8443 and TimeOut 5000 are only starting values. FillFromNode passes them as the
        /// fallbacks for the port and timeout attributes, and ToAdyenTerminalConfig copies both
        /// unchanged.
        /// </summary>
        public int Port = 8443;
        public int TimeOut = 5000;
        public string SpoolPath = "";
        public string DeviceIdentifier = "";
        public string MerchantIdentifier = "";
        public string MerchantAccount = "";
        public string StoreId = "";             // kann leer bleiben wenn egal
        public string Currency = "EUR";
        /// <summary>
        /// Copied to PrinterWidth in the terminal configuration; 38 is kept when the node has no
        /// printerlinewidth attribute.
        /// </summary>
        public int PrinterLineWidth = 38;

        /// <summary>
        /// Loaded from the merchantpassword attribute but not passed on by ToAdyenTerminalConfig.
        /// </summary>
        public string MerchantPassword = "";

        /// <summary>
        /// FillFromNode does not fall back to this field's current value: it hands ToEnum the fixed
        /// GmbH42 member as the fallback.
        /// </summary>
        public EPay.Models.AdyenTerminal.PossibleEpayProvider EpayProvider;
        public PossibleEpaymentType EPaymentType;

        public int SubPaymentId;

        public bool LiveMode;

        /// <summary>
        /// The copy counts and MerchantReceiptFirst are loaded from XML but are not part of the
        /// configuration that ToAdyenTerminalConfig builds.
        /// </summary>
        public int CustomerCopies;
        public int CustomerErrorCopies;
        public int MerchantCopies;
        public int MerchantErrorCopies;
        public bool MerchantReceiptFirst;

        public bool InternalPrinter;             // Drucker am Matrix
        public bool ReceiptIntegration;         // Effekt, dass der POS auch an die Bons vom Terminal für den Export denkt

        public bool CloudCommunication;                 // im Cloud-Mod arbeiten z.Zt. im DE-Mod und im Non-DE-Mod
        public bool RequestTip;                         // muss auf dem Terminal aktiviert sein

        public string HeaderText = "";
        public string FooterText = "";

        public string MerchantHeader = "";
        public string MerchantFooter = "";

        public bool SubPaymentMapping;

        public bool DirectNeoComm;                     // wenn Neo direkt mit den EPAY-Terminals kommunizieren soll

        public string ResidentPrinterId = "";

        /// <summary>
        /// Loaded from the keycryptoversion attribute and sent on as keyCryptoVersion.
        /// </summary>
        public int CryptoVersion;                          // Adyen

        public int KeyVersion;                             // wird mitgeschickt auf Terminal ggf. zum Entschlüsseln
        public string KeyPassPhrase = "";                      // gegen das man gesichertn KeyClient-Messages prüft bzw. mit dem Pakete entschlüsselt werden können
        public string KeyIdentifier = "";                      // gegen das man gesichertn KeyClient-Messages prüft bzw. mit dem Pakete entschlüsselt werden können
        
        /// <summary>
        /// Starts at 2 and is replaced by the protocol attribute; ToAdyenTerminalConfig does not
        /// pass it on.
        /// </summary>
        public int EPayProtocol = 2;

        public EpayTerminalClass()
            : base()
        {
        }

        public EpayTerminalClass(XmlNode Node)
            : base(Node)
        {
        }

        /// <summary>
        /// Each assignment passes the field's current value as the fallback for its attribute. A
        /// node without a port attribute therefore leaves Port at 8443, or at whatever an earlier
        /// call set. Several attribute names differ from the field names (merchantid, epaymanttype,
        /// keycryptoversion, protocol, customerreceiptcopies), so renaming a field does not change
        /// the XML it reads.
        /// </summary>
        public override void FillFromNode(XmlNode Node)
        {
            this.ID = XmlHelper.GetIntAttribute(Node, "id", this.ID);
            this.Name = XmlHelper.GetStringAttribute(Node, "name", this.Name);
            this.IpAdress = XmlHelper.GetStringAttribute(Node, "ipaddress", this.IpAdress);
            this.Port = XmlHelper.GetIntAttribute(Node, "port", this.Port);
            this.TimeOut = XmlHelper.GetIntAttribute(Node, "timeout", this.TimeOut);
            this.SpoolPath = XmlHelper.GetStringAttribute(Node, "spoolpath", this.SpoolPath);
            this.DeviceIdentifier = XmlHelper.GetStringAttribute(Node, "deviceidentifier", this.DeviceIdentifier);
            this.MerchantIdentifier = XmlHelper.GetStringAttribute(Node, "merchantid", this.MerchantIdentifier);
            this.MerchantAccount = XmlHelper.GetStringAttribute(Node, "merchantaccount", this.MerchantAccount);
            this.StoreId = XmlHelper.GetStringAttribute(Node, "storeid", this.StoreId);

            // The provider is read as a name string with an empty default, then converted.
            string ListType = XmlHelper.GetStringAttribute(Node, "epayprovider", "");
            this.EpayProvider = TConvertClass.ToEnum<EPay.Models.AdyenTerminal.PossibleEpayProvider>(ListType, EPay.Models.AdyenTerminal.PossibleEpayProvider.GmbH42);

            this.Currency = XmlHelper.GetStringAttribute(Node, "currency", this.Currency);
            this.PrinterLineWidth = XmlHelper.GetIntAttribute(Node, "printerlinewidth", this.PrinterLineWidth);

            // The payment type is read as its integer value: epaymanttype="1" gives Adyen. With no
            // attribute, the current EPaymentType is cast to int and back. None is the fallback
            // passed to ToEnum.
            int intPaymType =  XmlHelper.GetIntAttribute(Node, "epaymanttype", (int)this.EPaymentType);
            this.EPaymentType = TConvertClass.ToEnum<PossibleEpaymentType>(intPaymType, PossibleEpaymentType.None);

            this.DirectNeoComm = XmlHelper.GetBooleanAttribute(Node, "directneocomm", this.DirectNeoComm);

            this.LiveMode = XmlHelper.GetBooleanAttribute(Node, "livemode", this.LiveMode);
            this.InternalPrinter = XmlHelper.GetBooleanAttribute(Node, "internalprinter", this.InternalPrinter);
            this.ReceiptIntegration = XmlHelper.GetBooleanAttribute(Node, "receiptintegration", this.ReceiptIntegration);
            this.CloudCommunication = XmlHelper.GetBooleanAttribute(Node, "cloudcommunication", this.CloudCommunication);
            this.RequestTip = XmlHelper.GetBooleanAttribute(Node, "requesttip", this.RequestTip);

            this.SubPaymentId = XmlHelper.GetIntAttribute(Node, "subpaymentid", this.SubPaymentId);
            this.SubPaymentMapping = XmlHelper.GetBooleanAttribute(Node, "subpaymentmapping", this.SubPaymentMapping);
            this.CryptoVersion = XmlHelper.GetIntAttribute(Node, "keycryptoversion", this.CryptoVersion);
            this.KeyVersion = XmlHelper.GetIntAttribute(Node, "keyversion", this.KeyVersion);
            this.KeyPassPhrase = XmlHelper.GetStringAttribute(Node, "keypassphrase", this.KeyPassPhrase);
            this.KeyIdentifier = XmlHelper.GetStringAttribute(Node, "keyidentifier", this.KeyIdentifier);

            this.EPayProtocol = XmlHelper.GetIntAttribute(Node, "protocol", this.EPayProtocol);

            this.MerchantPassword = XmlHelper.GetStringAttribute(Node, "merchantpassword", this.MerchantPassword);

            this.CustomerCopies = XmlHelper.GetIntAttribute(Node, "customerreceiptcopies", this.CustomerCopies);
            this.CustomerErrorCopies = XmlHelper.GetIntAttribute(Node, "customererrcopies", this.CustomerErrorCopies);
            this.MerchantCopies = XmlHelper.GetIntAttribute(Node, "merchantreceiptcopies", this.MerchantCopies);
            this.MerchantErrorCopies = XmlHelper.GetIntAttribute(Node, "merchanterrcopies", this.MerchantErrorCopies);
            this.MerchantReceiptFirst = XmlHelper.GetBooleanAttribute(Node, "merchantreceiptfirst", this.MerchantReceiptFirst);

            this.HeaderText = XmlHelper.GetStringAttribute(Node, "headertext", this.HeaderText);
            this.FooterText = XmlHelper.GetStringAttribute(Node, "footertext", this.FooterText);

            this.MerchantHeader = XmlHelper.GetStringAttribute(Node, "merchantheader", this.MerchantHeader);
            this.MerchantFooter = XmlHelper.GetStringAttribute(Node, "merchantfooter", this.MerchantFooter);

            this.ResidentPrinterId = XmlHelper.GetStringAttribute(Node, "residentprinterid", this.ResidentPrinterId);

        }

        /// <summary>
        /// Sort key and identity key are the same ID string for terminals.
        /// </summary>
        public override string GetKeyValue()
        {
            return TConvertClass.IntToString(this.ID);
        }

        public override string GetKeyValueBySortCriteria()
        {
            return TConvertClass.IntToString(this.ID);
        }

        /// <summary>
        /// Sets the list request command and the XML tags terminals are read under: one
        /// epayterminal element per terminal inside an epayterminals element. No alternate child
        /// tag is set.
        /// </summary>
        public override void InitStringConstansts()
        {
            base.StringConstansts.GetListCommand = "getepayterminallist";
            base.StringConstansts.ParentNoteTag = "epayterminals";
            base.StringConstansts.ChildNoteTag = "epayterminal";
            base.StringConstansts.ChildAlternateNoteTag = "";
        }

        /// <summary>
        /// Builds a new configuration object on every call from these fields plus global engine
        /// state, so it reflects the POS system's mapping dictionary at the time of the call.
        /// Currency, the copy counts, the header and footer texts, SpoolPath and MerchantPassword
        /// are not transferred.
        /// </summary>
        public EPayModels.AdyenTerminalConfigurationClass ToAdyenTerminalConfig()
        {
            EPayModels.AdyenTerminalConfigurationClass atc = new EPayModels.AdyenTerminalConfigurationClass();

            string osInfo = $@"{OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine.GetVersionString()}";

            atc.EPayProvider = this.EpayProvider;

            // PosIdentifier is a fixed prefix followed by the POS terminal id; a terminal id of 4
            // gives the prefix followed by 4.
            osInfo = $@"Neo_{OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine.GetPosSystem().PosTerminalId}";
            atc.PosIdentifier = osInfo;
            atc.MerchantAccount = this.MerchantAccount;
            atc.DeviceIdentifier = this.DeviceIdentifier;
            atc.UseCloudApi = this.CloudCommunication;
            atc.Ip = this.IpAdress;
            atc.Port = this.Port;
            atc.Timeout = this.TimeOut;
            atc.LiveMode = this.LiveMode;

            atc.TerminalAskTip = this.RequestTip;
            atc.PrinterWidth = this.PrinterLineWidth;
            // The flag is inverted: InternalPrinter true sets NoInternalReceipt false.
            atc.NoInternalReceipt = !this.InternalPrinter;
            atc.ReceiptIntegration = this.ReceiptIntegration;
            atc.SubPaymentDetailMapping = this.SubPaymentMapping;

            // Tap-to-pay is switched on only when EPaymentType is Adyen; None, VrPayment and
            // WorldLine all leave it off.
            atc.UseTapToPay = this.EPaymentType == PossibleEpaymentType.Adyen;
            atc.MerchantId = this.MerchantIdentifier;
            atc.StoreId = this.StoreId;

            atc.keyIdentifier = this.KeyIdentifier;
            atc.keyPassphrase = this.KeyPassPhrase;
            atc.keyCryptoVersion = this.CryptoVersion;
            atc.keyVersion = this.KeyVersion;

            // The dictionary is created anew on each call, so an empty EpayMappingDict gives an
            // empty SubPaymentDict, not a null one.
            atc.SubPaymentDict = new Dictionary<string, EPayModels.SubPayMappingEntry>();
            foreach (EPaymentMappingEntry mapping in OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.EpayMappingDict.Values)
            {
                EPayModels.SubPayMappingEntry subpaymap = mapping.ToSubPayMappingEntry();
                // Entries are keyed by ExternalId. When two mappings share an ExternalId, the one
                // enumerated later replaces the earlier one instead of making Add throw on a
                // duplicate key.
                if (atc.SubPaymentDict.ContainsKey(mapping.ExternalId))
                    atc.SubPaymentDict[mapping.ExternalId] = subpaymap;
                else
                    atc.SubPaymentDict.Add(mapping.ExternalId, subpaymap);
            }
            

            return atc;
        }
    }
}
