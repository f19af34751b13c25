/*
 * Parses the deep-link callback URL returned by the payment app into a VrPayOrVoidResultClass and
 * keeps it in vrPaymentResult. EvalueDeepLinkAnswer then tells OsIndependentMainEngine that the
 * answer is ready, or passes on the exception if parsing failed. InitSaveTableValues copies a
 * parsed result into a SaveTableValueBaseClass record. LocalVrPayment hands a request to
 * LocalEPayImplementation.HandleEPayRequest using the global engine's local payment object. While
 * parsing, the static VR_PaymentRealUserReference is overwritten, so it always holds the reference
 * from the most recently parsed answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPay.Models;
using EPayModels;
using TCoreLib;

namespace OsIndependentGuiLib;

public class VrPaymentImplementation
{
    
    /// <summary>
    /// Values 0 to 5 match the numeric status codes listed in the callback comment below;
    /// StatusNotSet equals the 98 passed to StringToInt when the status is parsed.
    /// </summary>
    public enum PossibleVrPayStatus
    {
        Undefined = -1,
        Success = 0,
        Failure = 1,
        InvalidInput = 2,
        VrPayAppNotAvailable = 3,
        TerminalNotConnected = 4,
        CouldNotSendMail = 5,
        StatusNotSet = 98,
    }

    /// <summary>
    /// Every string property starts as "", so a key that is absent from the callback leaves an
    /// empty string rather than null.
    /// </summary>
    public class VrPayOrVoidResultClass
    {
        public string Version { get; set; } = "";

        public PossibleVrPayStatus Status { get; set; } = PossibleVrPayStatus.Undefined;

        public string Amount { get; set; } = "";

        public string Identifier { get; set; } = "";

        public string MaskedPan { get; set; } = "";

        public string CardType { get; set; } = "";

        public string CardBrand { get; set; } = "";

        public string Tax { get; set; } = "";

        public string CustomerReceipt { get; set; } = "";

        public string Receipt { get; set; } = "";

        public string UserReference { get; set; } = "";

        public string ClearedIdentifiers { get; set; } = "";

        public string Id { get; set; } = "";

        public VrPayOrVoidResultClass(){}

        //version = 2.6.0&status=0&amount=0.22&identifier=0540B08E2F184EAAAA93B0ED52957E7E-1102&maskedPan=411111******1111&cardType=credit&cardBrand=Visa%20Europe&receipt=true&customerReceipt=true&kasse=false&authorized=false&userReference=StartadV2.4j&type=payment&id=YdO3IH9BJ0ubiTOZWdvBLA
        public VrPayOrVoidResultClass(string paramstring, string versionstr)
        {
            // versionstr is only a starting value; a "version" key in paramstring overwrites it.
            FillFromUrlString(paramstring, versionstr);
        }

        public static string UrlDecode(string value)
        {
            return System.Web.HttpUtility.UrlDecode(value);
        }

        /// <summary>
        /// Splits the query on '&amp;', cuts each entry at "=" into key and value, URL-decodes the
        /// value and stores it by key. Key matching is case-sensitive, unknown keys are ignored,
        /// and a repeated key keeps its last value. For example "status=0&amp;amount=0.22" sets
        /// Status to Success and Amount to "0.22".
        /// </summary>
        public void FillFromUrlString(string urlString, string versionstr)
        {
            // EvalueDeepLinkAnswer passes the command word here, so for a callback without a
            // version key Version ends up as e.g. "payment".
            Version = versionstr;
            List<string> ListOfSpareParts = urlString.Split('&').ToList();

            foreach (string entry in ListOfSpareParts)
            {
                string Command = TConvertClass.VorKomma(entry, "=");
                string Parameter = TConvertClass.NachKomma(entry, "=");
                // Decodes percent escapes, e.g. "Visa%20Europe" becomes "Visa Europe".
                Parameter = UrlDecode( Parameter );
                switch (Command)
                {
                    case "version":
                        Version = Parameter;
                        break;
                    case "status":
                        // The status text goes through StringToInt with 98 as its second argument,
                        // and the number goes through ToEnum with Undefined as its fallback.
                        int intstat = TConvertClass.StringToInt(Parameter, 98);
                        Status = TConvertClass.ToEnum<PossibleVrPayStatus>(intstat, PossibleVrPayStatus.Undefined);
                        break;
                    case "amount":
                        Amount = Parameter;
                        break;
                    case "identifier":
                        Identifier = Parameter;
                        // Both identifier and userReference write this static, so the one that
                        // comes later in the query wins; in the sample query, userReference
                        // follows identifier.
                        VR_PaymentRealUserReference = Parameter;
                        break;
                    case "maskedPan":
                        MaskedPan = Parameter;
                        break;
                    case "cardType":
                        CardType = Parameter;
                        break;
                    case "cardBrand":
                        CardBrand = Parameter;
                        break;
                    case "tax":
                        Tax = Parameter;
                        break;
                    case "receipt":
                        Receipt = Parameter;
                        break;
                    case "customerReceipt":
                        CustomerReceipt = Parameter;
                        break;

                    case  "userReference":
                        UserReference = Parameter;
                        VR_PaymentRealUserReference = Parameter;
                        break;

                    case "id":
                        Id = Parameter;
                        break;

                    case "clearedIdentifiers":
                        ClearedIdentifiers = Parameter;
                        break;
                }
            }
        }

    }

    /// <summary>
    /// Replaced for each recognized command; stays unchanged for an unknown command or when parsing
    /// throws before the assignment.
    /// </summary>
    public VrPayOrVoidResultClass? vrPaymentResult = null;



    private const string CallbackBase = "merchantscheme";
    private const string CancellationString = "cancellation";
    private const string ClearingString = "clearing";
    private const string PaymentString = "payment";
    private const string RefundString = "refund";

    /// <summary>
    /// Static, so the value is shared by every instance.
    /// </summary>
    public static string VR_PaymentExpectedUserReference = "not set yet";
    public static string VR_PaymentRealUserReference = "";




    /// <summary>
    /// Only the full URL is logged; the command and parameter arguments are not used here.
    /// </summary>
    void EvalueUnknownAnswer(string deepLinkUrl, string commandstr, string paramstr)
    {

        TLog.Error("EvalueUnknownAnswer: " + deepLinkUrl);
    }

    /// <summary>
    /// Splits the URL into a command word and a query, builds a result for the known commands, and
    /// then signals the engine. For the payment sample below, the command is "payment" and the
    /// query is the text after '?'.
    /// </summary>
    public void EvalueDeepLinkAnswer(string deepLinkUrl)
    {
        // merchantscheme://payment/?version=2.6.0&Status=0&Amount=0.22&Identifier=0540B08E2F184EAAAA93B0ED52957E7E-1102&Amount=0.22&Identifier=0540B08E2F184EAAAA93B0ED52957E7E-1102&MaskedPan=411111******1111&CardType=credit&cardBrand=Visa%20Europe&Receipt=true&CustomerReceipt=true&Kasse=false&Authorized=false&userReference=StartadV2.4j&type=payment&id=YdO3IH9BJ0ubiTOZWdvBLA
        /*
         * 
merchantscheme://clearing?version=2.6.0&status=0&identifiers=YdO3IH9BJ0ubiTOZWdvBLA&user_reference=StartadV2.4j


    
        Die Antwort beginnt st‰ndig mit "merchantscheme://payment/?version=2.9.2&status=0..."
        status=
        0, "SUCCESS"
        1, "FAILURE"
        2, "INVALID_INPUT"
        3, "VRPAY_APP_NOT_AVAILABLE"
        4, "TERMINAL_NOT_CONNECTED"
        5, "CAN_NOT_SEND_MAIL"
         *
    SUCCESS(0,"SUCCESS"),
    FAILURE(1,"FAILURE"),
    INVALID_INPUT(2,"INVALID_INPUT"),
    VRPAY_APP_NOT_AVAILABLE(3,"VRPAY_APP_NOT_AVAILABLE"),
    TERMINAL_NOT_CONNECTED(4,"TERMINAL_NOT_CONNECTED"),
    CAN_NOT_SEND_MAIL(5,"CAN_NOT_SEND_MAIL");
    
    amount=
    identifier=
    type=
        cancellation
        clearing
        payment
        refund
    
    
    z.B. bei Cancellation:


    maskedPan=
    
    
    cardType=

    cardBrand=

    
    tax=

    
    receipt=
    customerReceipt=
    userReference=
    id=
         */

        try
        {
            TLog.Info("Antwort vom Deep Link: " + deepLinkUrl);

            string remainingStr3 = TConvertClass.NachKomma(deepLinkUrl, CallbackBase + "://");
            // The part before '?' is the command with an optional trailing slash, e.g. "payment/";
            // the part after '?' is the query.
            string ParametersString = TConvertClass.VorKomma(remainingStr3, "?");
            string ParameterAfter = TConvertClass.NachKomma(remainingStr3, "?").Trim();

            // ParametersString ist die CommandQuery, also z.B. payment oder clearing
            string RemainingStr5 = TConvertClass.VorKomma(ParametersString, "/");
            
            // After cutting at "/", "payment/" becomes "payment", which the switch compares with
            // the command constants.
            ParametersString = RemainingStr5; // Vorkomma entspricht dem BefehslString

            //merchantscheme://payment/?version=2.6.0&status=0&amount=0.22&identifier=0540B08E2F184EAAAA93B0ED52957E7E...
            switch (ParametersString)
            {
                case RefundString:
                    vrPaymentResult = new VrPayOrVoidResultClass( ParameterAfter, RemainingStr5);
                    break;
                case PaymentString:
                    vrPaymentResult = new VrPayOrVoidResultClass(ParameterAfter, RemainingStr5);
                    break;
                case CancellationString:
                    vrPaymentResult = new VrPayOrVoidResultClass(ParameterAfter, RemainingStr5);
                    break;
                case ClearingString:
                    vrPaymentResult = new VrPayOrVoidResultClass(ParameterAfter, RemainingStr5);
                    break;
                // An unknown command is only logged, but because nothing throws,
                // EpayResponseIsReady below is still called.
                default:
                    EvalueUnknownAnswer(deepLinkUrl, ParametersString, ParameterAfter);
                    break;
            }
        }
        catch (Exception ex)
        {
            string ErrorStr = "EvalueDeepLinkAnswer: Exception while evaluating deep link answer: " + ex.Message;
            TLog.ErrorException("EvalueDeepLinkAnswer", ex);
            OsIndependentMainEngine.EpayResponseException(ErrorStr);
            return;
        }

        OsIndependentMainEngine.EpayResponseIsReady("VR Payment Answer received");
    }

    /// <summary>
    /// Copies a parsed result into a save record and overwrites the fields it sets. The transaction
    /// date and time come from the local clock when this runs, not from the payment answer. PanSeq,
    /// PrefName, PaymentVariant, PTID, AuthCode and Tender are set to "".
    /// </summary>
    public static void InitSaveTableValues(ref SaveTableValueBaseClass saveTableValue, VrPayOrVoidResultClass vrpayresult)
    {
            // TransactionDateString, TransactionTimeString, MaskedPan
            // Pan_Seq, PreferedName, CardType,
            // PaymentMethod, PaymentVariant
            // InputMode,
            // AID
            // MID TID
            // PTID
            // AuthCode
            // Tender
            // TransactionType
            // Reference
            // StateString

        saveTableValue.TransactionDateString = TConvertClass.DateToDisplayString(DateTime.Now);
        saveTableValue.TransactionTimeString = TConvertClass.TimeToDisplayString(DateTime.Now);
        saveTableValue.MaskedPan = vrpayresult.MaskedPan;

        saveTableValue.PanSeq = "";
        saveTableValue.PrefName = "";

        // CardBrand fills both CardType and PaymentMethod, while the result's CardType goes into
        // InputMode.
        saveTableValue.CardType = vrpayresult.CardBrand;
        saveTableValue.PaymentMethod = vrpayresult.CardBrand;
        saveTableValue.PaymentVariant = "";
        saveTableValue.InputMode = vrpayresult.CardType;

        // Identifier, Id and Version are stored in the AID, MID and TID fields.
        saveTableValue.AID = vrpayresult.Identifier;
        saveTableValue.MID = vrpayresult.Id;
        saveTableValue.TID = vrpayresult.Version;
        saveTableValue.PTID = "";

        saveTableValue.AuthCode = "";
        saveTableValue.Tender = "";

        saveTableValue.TransactionType = "pay";

        saveTableValue.Reference = vrpayresult.UserReference;
        // The enum is formatted by name, e.g. "Status:Success".
        saveTableValue.StateString = string.Format("Status:{0}", vrpayresult.Status) ;
    }

    /// <summary>
    /// Returns whatever HandleEPayRequest writes to its out parameter.
    /// </summary>
    public EPayPosAnswerClass LocalVrPayment(EPayPosRequestClass Request)
    {
        EPayPosAnswerClass retValue;

        LocalEPayImplementation.HandleEPayRequest(OsIndependentMainEngine.GlobEngine.GlobOsIndependentLocalPayment, Request, out retValue);


        return retValue;
    }
}
