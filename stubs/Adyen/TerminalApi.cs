// Stand-in for the Adyen .NET API library (not served by any registry here): the Terminal API
// (nexo) message model as plain data classes, named as the Terminal API JSON names them.
using System;

namespace Adyen.Model.TerminalApi
{
    public enum MessageClassType
    {
        Service,
        Device,
        Event
    }

    /// <summary>
    /// Only four categories are declared. The library's enum also has others, such as Admin,
    /// CardAcquisition and Display.
    /// </summary>
    public enum MessageCategoryType
    {
        Abort,
        Payment,
        Reversal,
        TransactionStatus
    }

    public enum MessageType
    {
        Request,
        Response,
        Notification
    }

    public enum ResultType
    {
        Success,
        Failure,
        Partial
    }

    /// <summary>
    /// There are fewer conditions than in the library, which also has, for example, InProgress,
    /// WrongPIN and UnavailableDevice.
    /// </summary>
    public enum ErrorConditionType
    {
        Aborted,
        Busy,
        Cancel,
        NotAllowed,
        NotFound,
        Refusal,
        UnavailableService,
        UnreachableHost
    }

    public enum ReversalReasonType
    {
        CustCancel,
        MerchantCancel,
        Malfunction,
        Unable2Compl
    }

    public class MessageHeader
    {
        public string ProtocolVersion { get; set; }
        public MessageClassType MessageClass { get; set; }
        public MessageCategoryType MessageCategory { get; set; }
        public MessageType MessageType { get; set; }
        public string ServiceID { get; set; }
        public string SaleID { get; set; }
        public string POIID { get; set; }
    }

    public class SaleToPOIMessage
    {
        public MessageHeader MessageHeader { get; set; }
        public object MessagePayload { get; set; }
    }

    public class SaleToPOIResponse : SaleToPOIMessage
    {
    }

    public class TransactionIdentification
    {
        public string TransactionID { get; set; }
        public DateTime TimeStamp { get; set; }
    }

    public class SaleToAcquirerData
    {
        public string TenderOption { get; set; }
    }

    public class SaleData
    {
        public TransactionIdentification SaleTransactionID { get; set; }
        public SaleToAcquirerData SaleToAcquirerData { get; set; }
    }

    public class AmountsReq
    {
        public string Currency { get; set; }
        public decimal RequestedAmount { get; set; }
        public decimal? TipAmount { get; set; }
    }

    public class PaymentTransaction
    {
        public AmountsReq AmountsReq { get; set; }
    }

    /// <summary>
    /// Only Normal and Refund are declared. The library's PaymentType also has reservation, cash
    /// and instalment kinds.
    /// </summary>
    public enum PaymentType
    {
        Normal,
        Refund
    }

    public class PaymentData
    {
        public PaymentType PaymentType { get; set; }
    }

    public class PaymentRequest
    {
        public SaleData SaleData { get; set; }
        public PaymentTransaction PaymentTransaction { get; set; }
        public PaymentData PaymentData { get; set; }
    }

    public class Response
    {
        public ResultType Result { get; set; }
        public ErrorConditionType? ErrorCondition { get; set; }
        public string AdditionalResponse { get; set; }
    }

    public class POIData
    {
        public TransactionIdentification POITransactionID { get; set; }
    }

    public class CardData
    {
        public string MaskedPan { get; set; }
        public string PaymentBrand { get; set; }
    }

    public class PaymentInstrumentData
    {
        public CardData CardData { get; set; }
    }

    public class AmountsResp
    {
        public string Currency { get; set; }
        public decimal AuthorizedAmount { get; set; }
        public decimal? TipAmount { get; set; }
    }

    public class PaymentResult
    {
        public PaymentInstrumentData PaymentInstrumentData { get; set; }
        public AmountsResp AmountsResp { get; set; }
    }

    public class OutputText
    {
        public string Text { get; set; }
    }

    public class OutputContent
    {
        public OutputText[] OutputText { get; set; }
    }

    public class PaymentReceipt
    {
        public string DocumentQualifier { get; set; }
        public OutputContent OutputContent { get; set; }
    }

    public class PaymentResponse
    {
        public Response Response { get; set; }
        public SaleData SaleData { get; set; }
        public POIData POIData { get; set; }
        public PaymentResult PaymentResult { get; set; }
        public PaymentReceipt[] PaymentReceipt { get; set; }
    }

    public class OriginalPOITransaction
    {
        public string SaleID { get; set; }
        public TransactionIdentification POITransactionID { get; set; }
    }

    public class ReversalRequest
    {
        public OriginalPOITransaction OriginalPOITransaction { get; set; }
        public ReversalReasonType ReversalReason { get; set; }
    }

    public class ReversalResponse
    {
        public Response Response { get; set; }
        public POIData POIData { get; set; }
        public decimal? ReversedAmount { get; set; }
        public PaymentReceipt[] PaymentReceipt { get; set; }
    }
}

namespace Adyen.Model.TerminalApi.Message
{
    public class SaleToPOIRequest : SaleToPOIMessage
    {
    }
}
