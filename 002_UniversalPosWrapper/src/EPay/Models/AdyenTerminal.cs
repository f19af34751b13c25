/*
 * Implements I_LocalPayment for an Adyen terminal that is reached only through a function the
 * caller supplies. Pay, refund and void are built as Terminal API payment or reversal requests.
 * SendToTerminal wraps each request in a message header, logs it and passes it to that function.
 * EvalueResponse then checks the result before the trace, card and receipt data are copied into
 * the EPayPosAnswerClass. Diagnose, tip, turnover and UID reading are answered at once with a
 * not-available error. Static helpers serialize and deserialize messages with Newtonsoft.Json and
 * build the boarding token endpoint from the mode and the merchant and store ids.
 */
using System;
using System.Collections.Generic;
using Adyen.Model.TerminalApi;
using Adyen.Model.TerminalApi.Message;
using Adyen.Security;
using EPayModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TCoreLib;

namespace EPay.Models
{
    public class AdyenTerminal : EPayModels.I_LocalPayment
    {
        /// <summary>
        /// The only value CalculateXApiKeyFromProvider takes.
        /// </summary>
        public enum PossibleEpayProvider { GmbH42 }

        /// <summary>
        /// Error numbers passed to FillEpayError: -1 for an unsupported operation, -2 when
        /// LocalTapToPay returns nothing, -3 for a terminal result other than Success, -4 when the
        /// response or its payload is missing.
        /// </summary>
        private const int NotAvailableError = -1;
        private const string NotAvailableText = " is not available on the Adyen terminal";
        private const int NoAnswerError = -2;
        private const string NoAnswerText = "No answer from the Adyen terminal";
        private const int DeclinedError = -3;
        private const int MalformedAnswerError = -4;
        private const string MalformedAnswerText = "Unreadable answer from the Adyen terminal";

        /// <summary>
        /// Protocol version written into every request's MessageHeader.
        /// </summary>
        private const string ProtocolVersion = "3.0";
        /// <summary>
        /// DocumentQualifier values that FillReceipts sorts receipts by; a receipt with any other
        /// qualifier is dropped.
        /// </summary>
        private const string CustomerReceiptString = "CustomerReceipt";
        private const string CashierReceiptString = "CashierReceipt";

        /// <summary>
        /// Carries one request to the terminal and returns its response, or null when none came;
        /// SendToTerminal is its only caller, so every operation that reaches the terminal passes
        /// through here.
        /// </summary>
        private Func<SaleToPOIRequest, SaleToPOIResponse> LocalTapToPay;

        /// <summary>
        /// Must be set before any terminal operation or credential read: request headers, the
        /// reversal's SaleID, the credentials and the card-type mapping all read it.
        /// </summary>
        public EPayModels.AdyenTerminalConfigurationClass Configuration { get; set; }

        public EncryptionCredentialDetails EncryptionCredentialDetails
        {
            // A new object is built from the current Configuration on every read, so later
            // configuration changes show up here.
            get
            {
                return new EncryptionCredentialDetails
                {
                    KeyIdentifier = Configuration.keyIdentifier,
                    KeyVersion = Configuration.keyVersion,
                    AdyenCryptoVersion = Configuration.keyCryptoVersion,
                    Password = Configuration.keyPassphrase
                };
            }
        }

        public AdyenTerminal(Func<SaleToPOIRequest, SaleToPOIResponse> localTapToPay)
        {
            LocalTapToPay = localTapToPay;
        }

        /// <summary>
        /// Fills error -1 with, for example, "Diagnose is not available on the Adyen terminal" and
        /// returns false, the same failure result the other operations give.
        /// </summary>
        private bool NotAvailable(string Action, ref EPayPosAnswerClass Answer)
        {
            Answer.FillEpayError(NotAvailableError, Action + NotAvailableText);
            return false;
        }

        public bool InternalDiagnose(int TerminalNr, string Guid, int NumericGuid, ref EPayPosAnswerClass Answer) { return NotAvailable("Diagnose", ref Answer); }
        public bool InternalDoTip(int TerminalNr, string Guid, int NumericGuid, double Amount, string Currency, ref EPayPosAnswerClass Answer) { return NotAvailable("Tip", ref Answer); }
        public bool InternalDoTurnover(int TerminalNr, string Guid, int NumericGuid, ref EPayPosAnswerClass Answer) { return NotAvailable("Turnover", ref Answer); }
        public bool InternalReadUid(int TerminalNr, string Guid, int NumericGuid, string slotCommand, ref EPayPosAnswerClass Answer) { return NotAvailable("ReadUid", ref Answer); }

        public bool InternalPay(double Amount, double tip_amount, string Currency, string Guid, ref EPayPosAnswerClass Answer)
        {
            return DoPayment(PaymentType.Normal, Amount, tip_amount, Currency, Guid, ref Answer);
        }

        /// <summary>
        /// Pay and refund differ only in the PaymentType handed to DoPayment.
        /// </summary>
        public bool InternalRefund(int TerminalNr, string Guid, int NumericGuid, double Amount, double tip_amount, string Currency, ref EPayPosAnswerClass Answer)
        {
            return DoPayment(PaymentType.Refund, Amount, tip_amount, Currency, Guid, ref Answer);
        }

        /// <summary>
        /// Trace is the terminal's transaction id of the payment to reverse.
        /// </summary>
        public bool InternalVoid(string Guid, double Amount, double tip_amount, string Currency, string Trace, ref EPayPosAnswerClass Answer)
        {
            // The original transaction is named by Trace and this POS's SaleID, with the current
            // time as its timestamp; the reason is always MerchantCancel.
            ReversalRequest Reversal = new ReversalRequest
            {
                OriginalPOITransaction = new OriginalPOITransaction
                {
                    SaleID = Configuration.PosIdentifier,
                    POITransactionID = new TransactionIdentification { TransactionID = Trace, TimeStamp = DateTime.Now }
                },
                ReversalReason = ReversalReasonType.MerchantCancel
            };

            // A null payload means SendToTerminal has already filled in the error.
            object Payload = SendToTerminal(MessageCategoryType.Reversal, Reversal, ref Answer);
            if (Payload == null)
            {
                return false;
            }
            // The as cast yields null for a payload of another type, which EvalueResponse then
            // reports as malformed (-4).
            ReversalResponse ReversalAnswer = Payload as ReversalResponse;
            if (!EvalueResponse(ReversalAnswer?.Response, ref Answer))
            {
                return false;
            }
            // On success the trace is the terminal's transaction id, or empty when absent, and the
            // receipt number is the caller's Guid.
            Answer.TraceNumber = ReversalAnswer.POIData?.POITransactionID?.TransactionID ?? "";
            Answer.ReceiptNumber = Guid;
            Answer.CardType = "";
            Answer.CardId = "";
            Answer.CardNumber = "";
            Answer.Tip = "";
            FillReceipts(ReversalAnswer.PaymentReceipt, ref Answer);
            return true;
        }

        /// <summary>
        /// Amount is what the card is charged, the tip included; the terminal gets the amount without the tip as
        /// RequestedAmount and the tip as TipAmount, both in major units.
        /// </summary>
        private bool DoPayment(PaymentType Type, double Amount, double tip_amount, string Currency, string Guid, ref EPayPosAnswerClass Answer)
        {
            // Worked example: Amount 12.50 with tip_amount 2.00 sends RequestedAmount 10.50 and
            // TipAmount 2.00. A tip of 0 or less leaves TipAmount null, and an empty Currency
            // becomes EUR. Values are converted to decimal, then rounded to two places with
            // Math.Round's default round-half-to-even rule.
            PaymentRequest Payment = new PaymentRequest
            {
                SaleData = new SaleData
                {
                    SaleTransactionID = new TransactionIdentification { TransactionID = Guid, TimeStamp = DateTime.Now },
                    SaleToAcquirerData = new SaleToAcquirerData()
                },
                PaymentTransaction = new PaymentTransaction
                {
                    AmountsReq = new AmountsReq
                    {
                        Currency = Currency == "" ? "EUR" : Currency,
                        RequestedAmount = Math.Round((decimal)(Amount - tip_amount), 2),
                        TipAmount = tip_amount > 0 ? Math.Round((decimal)tip_amount, 2) : (decimal?)null
                    }
                },
                PaymentData = new PaymentData { PaymentType = Type }
            };

            object Payload = SendToTerminal(MessageCategoryType.Payment, Payment, ref Answer);
            if (Payload == null)
            {
                return false;
            }
            PaymentResponse PaymentAnswer = Payload as PaymentResponse;
            if (!EvalueResponse(PaymentAnswer?.Response, ref Answer))
            {
                return false;
            }

            // Card and tip are read through null-conditional chains, so a response without result
            // data leaves them null and the fields below fall back to empty strings.
            CardData Card = PaymentAnswer.PaymentResult?.PaymentInstrumentData?.CardData;
            decimal? Tip = PaymentAnswer.PaymentResult?.AmountsResp?.TipAmount;
            Answer.TraceNumber = PaymentAnswer.POIData?.POITransactionID?.TransactionID ?? "";
            // The sale transaction id echoed by the terminal is preferred; the caller's Guid is
            // used only when it is missing.
            Answer.ReceiptNumber = PaymentAnswer.SaleData?.SaleTransactionID?.TransactionID ?? Guid;
            Answer.CardNumber = Card?.MaskedPan ?? "";
            Answer.CardType = Card?.PaymentBrand ?? "";
            Answer.CardId = "";
            // A null tip compares as not greater than zero and gives an empty string; a tip of
            // 2.00 becomes 200, in hundredths, before IntToString.
            Answer.Tip = Tip > 0 ? TConvertClass.IntToString((int)Math.Round(Tip.Value * 100)) : "";
            FillReceipts(PaymentAnswer.PaymentReceipt, ref Answer);

            // Record of the finished transaction, stamped with the local date and time. It is only
            // reached after EvalueResponse succeeded, so StateString always reads Status:Success.
            SaveTableValueBaseClass SaveTableValue = new SaveTableValueBaseClass();
            SaveTableValue.TransactionDateString = TConvertClass.DateToDisplayString(DateTime.Now);
            SaveTableValue.TransactionTimeString = TConvertClass.TimeToDisplayString(DateTime.Now);
            SaveTableValue.MaskedPan = Answer.CardNumber;
            SaveTableValue.CardType = Answer.CardType;
            SaveTableValue.PaymentMethod = Answer.CardType;
            SaveTableValue.TransactionType = Type == PaymentType.Refund ? "refund" : "pay";
            SaveTableValue.Reference = Answer.TraceNumber;
            SaveTableValue.StateString = "Status:" + PaymentAnswer.Response.Result;

            // The mapping runs after SaveTableValue took the card type, so the record keeps the
            // terminal's brand. Answer gets the mapped sub-payment index and, when one is set, the
            // mapped payform name before FillEpayPosAnswer is called.
            if (Configuration.SubPaymentDetailMapping)
            {
                SubPayMappingEntry SubPayMapEntry = SubPayMappingEntry.MapCardTypeToCardId(Configuration.SubPaymentDict, Answer.CardType);
                Answer.CardId = SubPayMapEntry.SubPayIndex;
                if (SubPayMapEntry.PayformName != "")
                {
                    Answer.CardType = SubPayMapEntry.PayformName;
                }
            }
            EPayPosAnswerClass.FillEpayPosAnswer(SaveTableValue, ref Answer);
            return true;
        }

        /// <summary>
        /// Runs the request through the tap-to-pay function; null (with the error in Answer) when nothing came back.
        /// </summary>
        private object SendToTerminal(MessageCategoryType Category, object Payload, ref EPayPosAnswerClass Answer)
        {
            SaleToPOIRequest Request = new SaleToPOIRequest
            {
                MessageHeader = new MessageHeader
                {
                    ProtocolVersion = ProtocolVersion,
                    MessageClass = MessageClassType.Service,
                    MessageCategory = Category,
                    MessageType = MessageType.Request,
                    ServiceID = DateTime.Now.ToString("ddHHmmssff"),
                    SaleID = Configuration.PosIdentifier,
                    POIID = Configuration.DeviceIdentifier
                },
                MessagePayload = Payload
            };
            // The whole request is logged as JSON before it is sent.
            TLog.Info("AdyenTerminal " + Category + " request: " + Serialize(Request));

            // Blocks on the tap-to-pay function; a null response is reported as -2 and a response
            // without payload as -4.
            SaleToPOIResponse Response = LocalTapToPay(Request);
            if (Response == null)
            {
                Answer.FillEpayError(NoAnswerError, NoAnswerText);
                return null;
            }
            if (Response.MessagePayload == null)
            {
                Answer.FillEpayError(MalformedAnswerError, MalformedAnswerText);
                return null;
            }
            return Response.MessagePayload;
        }

        private bool EvalueResponse(Response Response, ref EPayPosAnswerClass Answer)
        {
            if (Response == null)
            {
                Answer.FillEpayError(MalformedAnswerError, MalformedAnswerText);
                return false;
            }
            if (Response.Result != ResultType.Success)
            {
                // The text joins ErrorCondition and AdditionalResponse; Trim drops the joining
                // space when AdditionalResponse is null, leaving only the condition.
                Answer.FillEpayError(DeclinedError, (Response.ErrorCondition + " " + Response.AdditionalResponse).Trim());
                return false;
            }
            // Success resets the error fields, so an Answer reused from an earlier failure does
            // not keep that error.
            Answer.ErrorNumber = 0;
            Answer.ErrorDetailNumber = 0;
            Answer.ErrorText = "ok";
            Answer.ErrorDetailText = Response.Result.ToString();
            return true;
        }

        private static void FillReceipts(PaymentReceipt[] PaymentReceipts, ref EPayPosAnswerClass Answer)
        {
            // Both lists are cleared first, so a null receipt array leaves them empty instead of
            // holding an earlier transaction's receipts.
            Answer.Receipts.Clear();
            Answer.MerchantReceipts.Clear();
            if (PaymentReceipts == null)
            {
                return;
            }
            foreach (PaymentReceipt Receipt in PaymentReceipts)
            {
                List<string> Lines = new List<string>();
                if (Receipt.OutputContent?.OutputText != null)
                {
                    foreach (OutputText Line in Receipt.OutputContent.OutputText)
                    {
                        Lines.Add(Line.Text);
                    }
                }
                if (Receipt.DocumentQualifier == CustomerReceiptString)
                {
                    // Each receipt becomes one string with its lines joined by newlines; a receipt
                    // without output content adds an empty string.
                    Answer.Receipts.Add(string.Join("\n", Lines));
                }
                else if (Receipt.DocumentQualifier == CashierReceiptString)
                {
                    Answer.MerchantReceipts.Add(string.Join("\n", Lines));
                }
            }
        }

        public static string Serialize(SaleToPOIMessage saleToPOIMessage)
        {
            return JsonConvert.SerializeObject(saleToPOIMessage);
        }

        /// <summary>
        /// The payload comes back as the response of the message's category: a ReversalResponse for a reversal,
        /// otherwise a PaymentResponse.
        /// </summary>
        public static SaleToPOIResponse DeSerialize(string message)
        {
            SaleToPOIResponse Response = JsonConvert.DeserializeObject<SaleToPOIResponse>(message);
            // Newtonsoft leaves the object-typed payload as a JObject, which is turned into the
            // typed response by the header's category; a payload that is not a JObject, such as
            // null, is left as it is.
            JObject Payload = Response.MessagePayload as JObject;
            if (Payload != null)
            {
                if (Response.MessageHeader.MessageCategory == MessageCategoryType.Reversal)
                {
                    Response.MessagePayload = Payload.ToObject<ReversalResponse>();
                }
                else
                {
                    Response.MessagePayload = Payload.ToObject<PaymentResponse>();
                }
            }
            return Response;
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

        /// <summary>
        /// The Payments App API's boarding token endpoint, of the store when one is given, else of the merchant.
        /// </summary>
        public static string GetBoardingEndpoint(bool LiveMode, string MerchantId, string StoreId)
        {
            // The live or test management host is chosen by LiveMode, and the path continues with
            // /merchants/ and the MerchantId.
            string Endpoint = (LiveMode ? "https://management-live.adyen.com/v1" : "https://management-test.adyen.com/v1") + "/merchants/" + MerchantId;
            // Only an empty StoreId gives the merchant-level endpoint; otherwise /stores/ and the
            // id come before the final segment.
            if (StoreId != "")
            {
                Endpoint = Endpoint + "/stores/" + StoreId;
            }
            return Endpoint + "/generatePaymentsAppBoardingToken";
        }

        /// <summary>
        /// The API key of the provider's Adyen account is a credential the product owner supplies; none is held here.
        /// </summary>
        public static string CalculateXApiKeyFromProvider(PossibleEpayProvider EPayProvider, bool LiveMode, bool UseTapToPay)
        {
            return "";
        }
    }
}
