/*
 * Talks to the payment service's merchant API. A payment or a refund is turned into a JSON body,
 * posted with basic authentication, and the answer is parsed into BlueCodeAnswerResult.
 * DoBlueCodePay and DoBlueCodeVoid build the body once and hand it to DoBlueCodeAction.
 * DoBlueCodeAction tries the post up to three times, then keeps posting the same body to the
 * status endpoint while the answer says PROCESSING. MakeWebRequest also accepts a readable error
 * response as an answer, and BlueCodeDefintions turns status and error codes into display texts.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using TCoreLib;
using static OsIndependentGuiLib.BlueCodeDefintions;

namespace OsIndependentGuiLib
{
    public class BlueCodeBaseClass
    {
        /// <summary>
        /// Public constants that this class never reads itself; when passed in, they are sent like
        /// any other barcode.
        /// </summary>
        public const string MagicBarcodeApproved = "98802222100100123456";
        public const string MagicBarcodeDeclined = "98804444000000402006";
        public const string MagicBarcodeProcessingDelay = "98802222999900315000";

        const string UrlTestAccount = "https://merchant-api.bluecode.biz";
        const string UrlRealAccount = "https://merchant-api.bluecode.com";

        const string UrlPayTransaction = "/v4/payment";
        const string UrlVoidTransaction = "/v4/refund";
        const string UrlStatusTransaction = "/v4/status";
        /// <summary>
        /// Read at request time, so changing these public fields affects the next request built or
        /// sent.
        /// </summary>
        public string BranchId = "";
        public string AccessId = "";
        public string AccessSecretKey = "";
        public bool TestAccount = true;
        public BlueCodeBaseClass(string accessid, string accesssecretkey, string branchid, bool testaccount)
        {
            AccessId = accessid;
            AccessSecretKey = accesssecretkey;
            BranchId = branchid;
            TestAccount = testaccount;
        }
        /// <summary>
        /// TestAccount picks the test host, otherwise the production host; both the action path and
        /// the status path are appended to this base.
        /// </summary>
        string GetApiUrl()
        {
            string ret;
            if (TestAccount == true)
            {
                ret = UrlTestAccount;
            }
            else
            {
                ret = UrlRealAccount;
            }
            return ret;
        }
        /// <summary>
        /// Each call creates a fresh GUID as merchant transaction id; because DoBlueCodePay builds
        /// the body only once, all retries and status polls of one payment carry the same id.
        /// </summary>
        private string BuildPayTelegramm(string Barcode, int Amount)
        {
            BlueCodePayRequest Req = new BlueCodePayRequest(BranchId);
            Req.InitPayTelegramm(Barcode, Amount);

            return Newtonsoft.Json.JsonConvert.SerializeObject(Req);

        }
        /// <summary>
        /// The trace number becomes the acquirer transaction id to refund, and the second argument
        /// becomes its reason.
        /// </summary>
        private string BuildVoidTelegramm(string TraceNr, string StornoKennzeichen)
        {
            BlueCodeVoidRequest Req = new BlueCodeVoidRequest();
            Req.InitVoidTelegramm(TraceNr, StornoKennzeichen);

            return Newtonsoft.Json.JsonConvert.SerializeObject(Req);
        }
        public BlueCodeAnswerResult DoBlueCodePay(string Barcode, int Amount)
        {
            string SendRequest = BuildPayTelegramm(Barcode, Amount);
            string ActionUri = GetApiUrl() + UrlPayTransaction;
            string statusuri = GetApiUrl() + UrlStatusTransaction;
            return DoBlueCodeAction(ActionUri, statusuri, SendRequest);
        }
        public BlueCodeAnswerResult DoBlueCodeVoid(string TraceNr, string StornoKennzeichen)
        {
            string SendRequest = BuildVoidTelegramm(TraceNr, StornoKennzeichen);
            string ActionUri = GetApiUrl() + UrlVoidTransaction;
            string statusuri = GetApiUrl() + UrlStatusTransaction;
            return DoBlueCodeAction(ActionUri, statusuri, SendRequest);
        }
        private static System.Net.Http.Headers.AuthenticationHeaderValue CreateBasicHeader(string username, string password)
        {

            var byteArray = Encoding.UTF8.GetBytes(username + ":" + password);
            return new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
        }
        /// <summary>
        /// Returns true whenever an answer body was read, including the body of an HTTP error
        /// response, so a rejected request is still parsed by the caller. It returns false with an
        /// empty answer only when no body could be read at all.
        /// </summary>
        private bool MakeWebRequest(string uri, string SendRequestTelegramm, out string HostAnswer)
        {
            bool RetVal;
            try
            {
                TLog.Info("Bluecode send Request to Host:" + uri);
                TLog.Info("RequestContent:" + SendRequestTelegramm);
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
                httpWebRequest.ContentType = "application/json";
                // Credentials go into an HTTP Basic header: AccessId and AccessSecretKey joined by
                // a colon and Base64-encoded.
                httpWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(AccessId + ":" + AccessSecretKey)); ;
                httpWebRequest.Method = "POST";
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(SendRequestTelegramm);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    HostAnswer = streamReader.ReadToEnd();
                }
                RetVal = true;
                TLog.Info("BlueCode Web Answer:" + HostAnswer);
            }
            catch (WebException E)
            {
                TLog.ErrorException("BlueCode WebException", E);
                try
                {
                    // A WebException also covers non-success HTTP statuses, and their response
                    // body is returned as the answer; if there is no response, or it cannot be
                    // read, the inner catch reports failure.
                    using (var stream = E.Response.GetResponseStream())
                    using (var streamReader = new StreamReader(stream))
                    {
                        HostAnswer = streamReader.ReadToEnd();
                        RetVal = true;
                    }
                }
                catch (Exception E2)
                {
                    TLog.ErrorException("BlueCode 2 RequestException", E2);
                    RetVal = false;
                    HostAnswer = "";
                }
            }
            catch (Exception E)
            {
                TLog.ErrorException("BlueCode RequestException", E);
                RetVal = false;
                HostAnswer = "";
            }
            return RetVal;
        }
        /// <summary>
        /// Always returns a result object: on any exception, result starts with "Exception" and
        /// payment is null, so callers check result instead of catching.
        /// </summary>
        private BlueCodeAnswerResult DoBlueCodeAction(string ActionUri, string statusuri, string SendRequestTelgramm)
        {
            string HostAnswer = "";
            BlueCodeAnswerResult Result;
            try
            {
                // Up to three posts: after each failure it waits 2 seconds, even after the third,
                // then continues with an empty answer.
                int mycnt = 0;
                int failedPolls = 0;
                bool Success;
                do
                {
                    Success = MakeWebRequest(ActionUri, SendRequestTelgramm, out HostAnswer);
                    if (Success == false)
                    {
                        System.Threading.Thread.Sleep(2000);
                    }
                } while (Success == false && ++mycnt < 3);

                // The answer is parsed even when every attempt failed, and any exception from
                // parsing lands in the catch below.
                Result = BlueCodeAnswerResult.CreateBlueCodeAnswerResult(HostAnswer);
                if (Success)
                {
                    // Polls while the service reports PROCESSING by posting the original body to
                    // the status endpoint; the loop ends only when the result changes or an
                    // exception is thrown.
                    while (Result.result == StatusCodes.PROCESSING.ToString())
                    {
                        TLog.Info("Transaction still in Progress ...");
                        TLog.Info(HostAnswer);
                        if (Result.status != null)
                        {
                            // check_status_in is treated as hundredths of a second: a value of 150
                            // is logged as 1.5 seconds and sleeps 1500 ms.
                            TLog.Info("Waiting " + TConvertClass.FloatToString((float)(Result.status.check_status_in / 100d)) + " Seconds");
                            System.Threading.Thread.Sleep(Result.status.check_status_in * 10);
                        }
                        Success = MakeWebRequest(statusuri, SendRequestTelgramm, out HostAnswer);
                        // A failed poll waits 2 seconds without touching Result. On the third
                        // failure in a row, the counter resets and the empty answer is handed to
                        // the parser, whose outcome decides whether the loop goes on.
                        if (Success || ++failedPolls >= 3)
                        {
                            failedPolls = 0;
                            Result = BlueCodeAnswerResult.CreateBlueCodeAnswerResult(HostAnswer);
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(2000);
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                TLog.ErrorException("Error in DoBlueCodeAction", ex);
                Result = new BlueCodeAnswerResult();
                Result.result = "Exception " + ex.StackTrace;
                Result.payment = null;
            }
            return Result;
        }
        /// <summary>
        /// Serialized as the payment body; the field names are the JSON keys sent, and the currency
        /// is fixed at EUR.
        /// </summary>
        private class BlueCodePayRequest
        {
            public string merchant_tx_id = "";
            public string branch_ext_id = "";
            public string barcode = "";
            public int requested_amount;
            public string currency = "EUR";

            public BlueCodePayRequest(string BranchId)
            {
                branch_ext_id = BranchId;
            }
            public static string GenerateGUID()
            {
                return System.Guid.NewGuid().ToString();
            }
            public void InitPayTelegramm(string Barcode, int Amount)
            {
                merchant_tx_id = GenerateGUID();
                barcode = Barcode;
                requested_amount = Amount;
            }
        }
        private class BlueCodeVoidRequest
        {
            public string acquirer_tx_id = "";
            public int amount;
            public string reason = "";
            public void InitVoidTelegramm(string TraceNr, string StornoKennzeichen)
            {
                acquirer_tx_id = TraceNr;
                reason = StornoKennzeichen;
            }
        }
        /// <summary>
        /// Shape of every answer: result is compared against StatusCodes names, status carries the
        /// polling wait, and payment holds the transaction details; fields are filled from JSON
        /// keys of the same name.
        /// </summary>
        public class BlueCodeAnswerResult
        {
            public BlueCodeStatusAnswerResult status;
            public string result = "";
            public string error_code = "";
            public string OriginalJsonString = "";
            public BlueCodePayAnswerResult payment;
            /// <summary>
            /// Keeps the raw JSON next to the parsed values; any deserialization exception is
            /// rethrown, so DoBlueCodeAction's catch produces the final result.
            /// </summary>
            public static BlueCodeAnswerResult CreateBlueCodeAnswerResult(string json)
            {
                TLog.Info("Got Bluecode AnswerString from Server: " + json);
                BlueCodeAnswerResult Ret;
                try
                {
                    Ret = Newtonsoft.Json.JsonConvert.DeserializeObject<BlueCodeAnswerResult>(json);
                    Ret.OriginalJsonString = json;
                }
                catch (Exception ex)
                {
                    Ret = new BlueCodeAnswerResult();
                    Ret.result = ex.StackTrace;
                    Ret.OriginalJsonString = json;
                    Ret.payment = null;
                    throw;
                }
                TLog.Info("Returning Bluecode AnswerResult: " + Newtonsoft.Json.JsonConvert.SerializeObject(Ret));
                return Ret;

            }

        }
        public class BlueCodePayAnswerResult
        {
            public int total_amount;
            public int requested_amount;
            public int consumer_tip_amount;
            public string state = "";
            public string merchant_tx_id = "";
            public string acquirer_tx_id = "";
            public string scheme = "";
            public string currency = "";
            public string end_to_end_id = "";
            public string slip_note = "";
        }
        public class BlueCodeStatusAnswerResult
        {
            public int check_status_in;
            public string ttl = "";
            public string merchant_tx_id = "";
        }
    }
    public class BlueCodeDefintions
    {
        /// <summary>
        /// Matches on the enum's name; codes without a case fall to the default, which appends the
        /// name without a space, e.g. "Unknown StatusDECLINED".
        /// </summary>
        public static string GetStatusMessage(StatusCodes Statuscode)
        {
            string RetStr;
            switch (Statuscode.ToString())
            {
                case nameof(StatusCodes.CONNECTING): RetStr = "Connecting..."; break;
                case nameof(StatusCodes.PROCESSING): RetStr = "Processing..."; break;
                case nameof(StatusCodes.APPROVED): RetStr = "Payment successful."; break;
                case nameof(StatusCodes.CANCELED): RetStr = "Transaction cancelled."; break;
                case nameof(StatusCodes.REFUNDED): RetStr = "Refund succesful."; break;
                default: RetStr = "Unknown Status" + Statuscode.ToString(); break;
            }
            return RetStr;
        }
        /// <summary>
        /// Four decline reasons share one text, and LOYALTY_NOT_CONFIGURED has no case, so it
        /// yields "Unknown ErrorLOYALTY_NOT_CONFIGURED".
        /// </summary>
        public static string GetErrorMessage(ErrorCodes Errorcode)
        {
            string RetStr;
            switch (Errorcode.ToString())
            {
                case nameof(ErrorCodes.TIMEOUT): RetStr = "Could not reach server. Internet connection might not work. Please try again."; break;
                case nameof(ErrorCodes.NON_CANCELED_TIMEOUTS): RetStr = "Blue Code is currently unable to process transactions. Please try again later."; break;
                case nameof(ErrorCodes.SERVICE_UNAVAILABLE): RetStr = "Blue Code is currently unable to process transactions. Please try again."; break;
                case nameof(ErrorCodes.CANCELLED): RetStr = "Transaction cancelled."; break;
                case nameof(ErrorCodes.SYSTEM_FAILURE): RetStr = "Unexpected technical error. Please try again. Contact support if the problem persists."; break;
                case nameof(ErrorCodes.ERROR_INVALID_PARAMETER): RetStr = "Fatal technical error ('invalid parameter'). Please contact support."; break;
                case nameof(ErrorCodes.MERCHANT_TX_ID_NOT_UNIQUE): RetStr = "Internal error ('transaction ID not unique'). Please try again. Contact support if the problem persists."; break;
                case nameof(ErrorCodes.ISSUER_NOT_SUPPORTED): RetStr = "The customer\"s Blue Code account is not supported."; break;
                case nameof(ErrorCodes.INVALID_BARCODE): RetStr = "Invalid barcode. Ask the customer to generate a new code and try again."; break;
                case nameof(ErrorCodes.BRANCH_NOT_FOUND): RetStr = "Wrong configuration (invalid branch ID). Please contact an administrator."; break;
                case nameof(ErrorCodes.FRAUD_DETECTED): RetStr = "Payment was declined. Use a different form of payment."; break;
                case nameof(ErrorCodes.INSUFFICIENT_FUNDS): RetStr = "Payment was declined. Use a different form of payment."; break;
                case nameof(ErrorCodes.INVALID_STATE): RetStr = "Payment was declined. Use a different form of payment."; break;
                case nameof(ErrorCodes.LIMIT_EXCEEDED): RetStr = "Payment was declined. Use a different form of payment."; break;
                case nameof(ErrorCodes.CANCELLED_BY_USER): RetStr = "The customer canceled the payment in the app."; break;
                case nameof(ErrorCodes.TRANSACTION_NOT_FOUND): RetStr = "Unknown transaction. Could not refund."; break;
                case nameof(ErrorCodes.AMOUNT_TOO_HIGH): RetStr = "The transaction has either already been refunded or the amount to refund is too high."; break;
                case nameof(ErrorCodes.UNAUTHORIZED): RetStr = "Wrong configuration (username or password is invalid). Please contact an administrator."; break;
                default: RetStr = "Unknown Error" + Errorcode.ToString(); break;
            }

            return RetStr;
        }
        public enum ErrorCodes
        {
            TIMEOUT, CANCELLED, NON_CANCELED_TIMEOUTS, SYSTEM_FAILURE, SERVICE_UNAVAILABLE, ISSUER_NOT_SUPPORTED, INVALID_BARCODE, BRANCH_NOT_FOUND,
            ERROR_INVALID_PARAMETER, FRAUD_DETECTED, INSUFFICIENT_FUNDS, INVALID_STATE, LIMIT_EXCEEDED, CANCELLED_BY_USER, TRANSACTION_NOT_FOUND, AMOUNT_TOO_HIGH,
            UNAUTHORIZED, MERCHANT_TX_ID_NOT_UNIQUE, LOYALTY_NOT_CONFIGURED
        }
        public enum StatusCodes
        {
            CONNECTING, PROCESSING, ERROR, APPROVED, CANCELED, REFUNDED, DECLINED, FAILURE, REGISTERED
        }
        public enum ModemodesEnum
        {
            BLUECODELIVE
        }
    }
}
