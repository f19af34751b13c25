using System;
using Adyen.Model.TerminalApi;
using Adyen.Model.TerminalApi.Message;
using Adyen.Security;
using Newtonsoft.Json;

namespace EPay.Models
{
    public class AdyenTerminal : EPayModels.I_LocalPayment
    {
        public enum PossibleEpayProvider { GmbH42 }

        private const int NotAvailableError = -1;
        private const string NotAvailableText = "Adyen terminal payment is not available";

        private Func<SaleToPOIRequest, SaleToPOIResponse> LocalTapToPay;

        public EPayModels.AdyenTerminalConfigurationClass Configuration { get; set; }

        public EncryptionCredentialDetails EncryptionCredentialDetails
        {
            get
            {
                return new EncryptionCredentialDetails
                {
                    KeyIdentifier = Configuration.keyIdentifier,
                    KeyVersion = Configuration.keyVersion,
                    Password = Configuration.keyPassphrase
                };
            }
        }

        public AdyenTerminal(Func<SaleToPOIRequest, SaleToPOIResponse> localTapToPay)
        {
            LocalTapToPay = localTapToPay;
        }

        private bool NotAvailable(ref EPayPosAnswerClass Answer)
        {
            Answer.FillEpayError(NotAvailableError, NotAvailableText);
            return false;
        }

        public bool InternalDiagnose(int TerminalNr, string Guid, int NumericGuid, ref EPayPosAnswerClass Answer) { return NotAvailable(ref Answer); }
        public bool InternalDoTip(int TerminalNr, string Guid, int NumericGuid, double Amount, string Currency, ref EPayPosAnswerClass Answer) { return NotAvailable(ref Answer); }
        public bool InternalDoTurnover(int TerminalNr, string Guid, int NumericGuid, ref EPayPosAnswerClass Answer) { return NotAvailable(ref Answer); }
        public bool InternalPay(double Amount, double tip_amount, string Currency, string Guid, ref EPayPosAnswerClass Answer) { return NotAvailable(ref Answer); }
        public bool InternalReadUid(int TerminalNr, string Guid, int NumericGuid, string slotCommand, ref EPayPosAnswerClass Answer) { return NotAvailable(ref Answer); }
        public bool InternalRefund(int TerminalNr, string Guid, int NumericGuid, double Amount, double tip_amount, string Currency, ref EPayPosAnswerClass Answer) { return NotAvailable(ref Answer); }
        public bool InternalVoid(string Guid, double Amount, double tip_amount, string Currency, string Trace, ref EPayPosAnswerClass Answer) { return NotAvailable(ref Answer); }

        public static string Serialize(SaleToPOIMessage saleToPOIMessage)
        {
            return JsonConvert.SerializeObject(saleToPOIMessage);
        }

        public static SaleToPOIResponse DeSerialize(string message)
        {
            return JsonConvert.DeserializeObject<SaleToPOIResponse>(message);
        }

        public static string SerializeSecured(SaleToPoiMessageSecured saleToPoiMessageSecured)
        {
            return JsonConvert.SerializeObject(saleToPoiMessageSecured);
        }

        public static SaleToPoiMessageSecured DeSerializeSecured(string message)
        {
            return JsonConvert.DeserializeObject<SaleToPoiMessageSecured>(message);
        }

        public static Adyen.Model.Environment GetLiveModeFlag(bool LiveMode)
        {
            return LiveMode ? Adyen.Model.Environment.Live : Adyen.Model.Environment.Test;
        }

        public static string GetBoardingEndpoint(bool LiveMode, string MerchantId, string StoreId)
        {
            return "";
        }

        public static string CalculateXApiKeyFromProvider(PossibleEpayProvider EPayProvider, bool LiveMode, bool UseTapToPay)
        {
            return "";
        }
    }
}
