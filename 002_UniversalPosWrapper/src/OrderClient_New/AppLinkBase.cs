/*
 * Runs the deep-link exchange between this app and the Adyen payments app. It builds outgoing URIs
 * for the board, boarded and nexo commands, and it parses each URL that comes back through the
 * callback base into shared state. A returned query string is split into key/value pairs, and a
 * handler for its command updates InstallationId, BoardingToken, the boarding flags,
 * CurrentSaleToPOIResponse and the ReturnErrorCode/ReturnErrorMessage pair. A boarded reply
 * carrying a boardingRequestToken is exchanged with the backend for an installation id and a
 * boarding token. Nexo requests then carry that id as POIID and are encrypted with
 * encryptionCredentialDetails, which must be set before any nexo message is built or decoded.
 */
using System;
using Android.Content;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Net;
using EPay;
using UniversalPosWrapper;
using static System.Net.WebRequestMethods;
using TCoreLib;
using EPayModels;
using System.Text;
using System.Linq;
using Newtonsoft.Json;
using Android.Net;
using Java.Net;
using Adyen.Service;
using Adyen.Model.PaymentsApp;
using Adyen.Security;


namespace OrderClient_New
{
	public abstract class AppLinkBase
	{
		/// <summary>
		/// Query keys and command names used both when building outgoing links and when reading
		/// returned URLs. BoardString, BoardedString and NexoString are also the switch labels in
		/// EvalueDeepLinkAnswer.
		/// </summary>
		protected const string ErrorString = "error";
		protected const string BoardedString = "boarded";
		protected const string BoardString = "board";
		protected const string NexoString = "nexo";
		protected const string BoardingTokenString = "boardingToken";
		protected const string InstallationIdString = "installationId";
		protected const string BoardingRequestTokenString = "boardingRequestToken";
		protected const string RequestString = "request";
		protected const string ResponseString = "response";
		protected const string ReturnUrlString = "returnUrl";
        
		public string InstallationId { get; set; } = "";
		public AdyenTerminalConfigurationClass Configuration;
        public string BoardingToken { get; set; } = "";
        /// <summary>
        /// Holds -42 until a handler writes a result. 0 means a nexo response was decoded, -1 a
        /// reported or backend error, -4 an empty nexo response, and -97 an exception while
        /// decoding one.
        /// </summary>
        public int ReturnErrorCode { get; set; } = -42;
        public string ReturnErrorMessage { get; set; } = "Not initialized yet";

        /// <summary>
        /// Builders append '/' plus the command name to this value to form return URLs.
        /// EvalueDeepLinkAnswer strips the same prefix to find the command.
        /// </summary>
        public abstract string CalcCallBackBase();
		/// <summary>
		/// Returns the URI prefix for a command, to which a query starting with '?' is appended.
		/// </summary>
		protected abstract string BuildAdyenDeepLink(string command);
   

        /// <summary>
        /// Set from whether a boarded callback carried a non-empty boardingRequestToken, or set to
        /// true by the older backend call.
        /// </summary>
        public bool HaveValidBoardingToken { get; set; }

        public bool BoardingProcessCompleted { get; set; }

        public Adyen.Model.TerminalApi.SaleToPOIResponse CurrentSaleToPOIResponse { get; set; }

        /// <summary>
        /// Key material passed to the shared encryptor both for outgoing requests and for incoming
        /// responses.
        /// </summary>
        public Adyen.Security.EncryptionCredentialDetails encryptionCredentialDetails { get; set; }

        /// <summary>
        /// Splits on '&amp;'. For each pair, TConvertClass.VorKomma on '=' gives the key and
        /// TConvertClass.NachKomma gives the value. A repeated key keeps its last value, so
        /// "a=1&amp;a=2" yields a=2. This method applies no URL decoding.
        /// </summary>
        private Dictionary<string, string> EvalueParameters(string input)
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            foreach (string parameter in input.Split('&').ToList())
            {
                string key = TConvertClass.VorKomma(parameter, "=");
                string value = TConvertClass.NachKomma(parameter, "=");
                if (ret.ContainsKey(key))
                {
                    ret[key] = value;
                }
                else
                {
                    ret.Add(key, value);
                }
            }
            return ret;
        }


        /// <summary>
        /// Returns defaultValue only when the key is absent. A key that is present with an empty
        /// value returns empty.
        /// </summary>
        private string GetValue(Dictionary<string,string> dict,string key,string defaultValue)
        {
            string ret = defaultValue;
            if (dict.ContainsKey(key)) 
            {
                ret = dict[key];
            }

            return ret;
        }

        /// <summary>
        /// A present value goes through TConvertClass.StringToBool, with defaultValue passed along
        /// as its fallback.
        /// </summary>
        private bool GetValue(Dictionary<string, string> dict, string key, bool defaultValue)
        {
            bool ret = defaultValue;
            if (dict.ContainsKey(key))
            {
                ret = TConvertClass.StringToBool(dict[key], defaultValue);
            }

            return ret;
        }

        /// <summary>
        /// Handles the 'board' callback. BoardingProcessCompleted becomes false when 'boarded' is
        /// absent, and InstallationId keeps its current value unless the callback supplies one. A
        /// non-empty 'error' sets code -1; otherwise the error fields stay as they were. Exceptions
        /// are logged and not rethrown.
        /// </summary>
        private void EvalueBoardAnswer(string paramstring)
        {
            try
            {
                Dictionary<string, string> dict = EvalueParameters(paramstring);
                bool boarded = GetValue(dict, BoardedString, false);
                string error = GetValue(dict, ErrorString, "");
                InstallationId = GetValue(dict, InstallationIdString, InstallationId);
                BoardingProcessCompleted = boarded;
                if (error != "")
                {
                    ReturnErrorCode = -1;
                    ReturnErrorMessage = error;
                }
            }
            catch (Exception ex)
            {
                TLog.ErrorException("EvalueBoardedAnswer", ex);
            }
        }


        /// <summary>
        /// A single static encryptor shared by all instances, used for both encryption and
        /// decryption.
        /// </summary>
        private static SaleToPoiMessageSecuredEncryptor saleToPoiMessageSecuredEncryptor = new SaleToPoiMessageSecuredEncryptor();


        /// <summary>
        /// Deserializes the secured envelope and decrypts it with encryptionCredentialDetails. A
        /// failure is logged and rethrown, so EvalueNexoAnswer turns it into code -97.
        /// </summary>
        private string DecryptMessage(string saleToPoiMessageString)
        {
            string ret = "";
            try
            {
                TLog.Info("SaleToPoiMessageSecured  Input: " + saleToPoiMessageString);
                SaleToPoiMessageSecured saleToPoiMessageSecured;
                saleToPoiMessageSecured = EPay.Models.AdyenTerminal.DeSerializeSecured(saleToPoiMessageString);

                ret = saleToPoiMessageSecuredEncryptor.Decrypt(saleToPoiMessageSecured, encryptionCredentialDetails);
                TLog.Info("Decryptete SaleToPoiMessage: " + ret);
                return ret;
            }
            catch (Exception ex)
            {
                TLog.ErrorException("DeepLink/DecryptMessage:", ex);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Public wrappers over the shared encryptor that take credentials as an argument instead
        /// of reading the encryptionCredentialDetails property.
        /// </summary>
        public SaleToPoiMessageSecured CryptSecure(string message, Adyen.Model.TerminalApi.MessageHeader messageHeader, EncryptionCredentialDetails encryptionCredentialDetails)
        {
            return saleToPoiMessageSecuredEncryptor.Encrypt(message, messageHeader,encryptionCredentialDetails);

        }

        public string DecryptSecure(SaleToPoiMessageSecured message, EncryptionCredentialDetails encryptionCredentialDetails)
        {
            return saleToPoiMessageSecuredEncryptor.Decrypt(message, encryptionCredentialDetails);
        }



        /// <summary>
        /// Handles the 'nexo' callback. CurrentSaleToPOIResponse is cleared first, so a failed or
        /// empty answer leaves no earlier response behind. An 'error' parameter is checked before
        /// 'response' and returns early. Any exception, including a rethrown decryption failure,
        /// becomes code -97 with the message and stack trace.
        /// </summary>
        private void EvalueNexoAnswer(string paramString)
        {
            try
            {
               CurrentSaleToPOIResponse = null;
                var parameters = EvalueParameters(paramString);
                string responseString = GetValue(parameters, ResponseString, "");
                string error = GetValue(parameters, ErrorString, "");
                if (error != "")
                {
                    ReturnErrorCode = -1;
                    ReturnErrorMessage = error;
                    return;
                }
                if (responseString != "")
                {
                    // The response is Base64 of the UTF-8 text of the secured message. It goes
                    // through TConvertClass.Base64Repad, then FromBase64String, then UTF-8
                    // decoding, then decryption and deserialization, in that order.
                    responseString = TConvertClass.Base64Repad(responseString);
                    byte[] Data = Convert.FromBase64String(responseString);
                    responseString = Encoding.UTF8.GetString(Data);

                    string message = DecryptMessage(responseString);

                    CurrentSaleToPOIResponse = EPay.Models.AdyenTerminal.DeSerialize(message);
                    string jsonString2 = JsonConvert.SerializeObject(CurrentSaleToPOIResponse);
                    TLog.Info("CurrentSaleToPOIResponse: " + jsonString2);
                    ReturnErrorCode = 0;
                    ReturnErrorMessage = "ok";

                 }
                else
                {
                    ReturnErrorCode = -4;
                    ReturnErrorMessage = "emptry responseString from DeepLink";
                }
            }
            catch (Exception ex)
            {
                ReturnErrorCode = -97;
                ReturnErrorMessage = ex.Message + " " + ex.StackTrace;
            }
        }



        /// <summary>
        /// Built once on first access from Configuration and then reused, so later changes to
        /// Configuration do not reach this client. Configuration must be non-null on first access.
        /// </summary>
        private PaymentsAppService m_paymentsAppService;

        private PaymentsAppService paymentsAppService
        {
            get
            {
                if (m_paymentsAppService == null)
                {
                    // The endpoint depends on live mode, merchant and store. The API key depends
                    // on the provider, live mode and the tap-to-pay flag.
                    string boardingEndpoint = EPay.Models.AdyenTerminal.GetBoardingEndpoint(Configuration.LiveMode, Configuration.MerchantId, Configuration.StoreId);
                    TLog.Info("Boarding Endpunkt: " + boardingEndpoint);
                    string xApiKey = EPay.Models.AdyenTerminal.CalculateXApiKeyFromProvider(Configuration.EPayProvider, Configuration.LiveMode,
                        Configuration.UseTapToPay);
                    Adyen.Config config = new Adyen.Config
                    {
                        XApiKey = xApiKey,
                        Environment = EPay.Models.AdyenTerminal.GetLiveModeFlag(Configuration.LiveMode),
                        CloudApiEndPoint = boardingEndpoint,
                        Timeout = Configuration.Timeout,
                        ApplicationName = Configuration.ApplicationName,
                    };
                    Adyen.Client client = new Adyen.Client(config);
                    m_paymentsAppService = new PaymentsAppService(client);
                }
                return m_paymentsAppService;
            }
        }
        /// <summary>
        /// Newtonsoft serializes these property names as written, giving the JSON keys
        /// boardingRequestToken, installationId and boardingToken.
        /// </summary>
        private class BoardingRequestClass
        {
             public string boardingRequestToken { get; set; } = "";
        }

        private class BoardingRequestAnswerClass
        {
            public string installationId { get; set; } = "";
            public string boardingToken { get; set; } = "";
        }

        /// <summary>
        /// Exchanges a boardingRequestToken from the payments app for an installation id and
        /// boarding token through the PaymentsApp API. It uses the store-level call when
        /// Configuration.StoreId is non-empty and the merchant-level call otherwise. On success,
        /// InstallationId and BoardingToken are overwritten. A null response or an exception sets
        /// code -1 and logs the request that was sent. HaveValidBoardingToken is left untouched.
        /// </summary>
        public void SendBoardingRequestTokenToBackendNew(string token)
        {
            Adyen.Model.PaymentsApp.BoardingTokenRequest boardingTokenRequest = new BoardingTokenRequest(null);
            try
            {
                boardingTokenRequest.BoardingRequestToken = token;
                TLog.Info("SendBoardingRequestTokenToBackendNew MerchantId:"+Configuration.MerchantId + " StoreId:" + Configuration.StoreId);
                Adyen.Model.PaymentsApp.BoardingTokenResponse boardingTokenResponse;
                if (Configuration.StoreId != "")
                {
                    boardingTokenResponse = this.paymentsAppService.GeneratePaymentsAppBoardingTokenForStore(Configuration.MerchantId, Configuration.StoreId, boardingTokenRequest);
                }
                else
                {
                    boardingTokenResponse = this.paymentsAppService.GeneratePaymentsAppBoardingTokenForMerchant(Configuration.MerchantId, boardingTokenRequest);
                }
                if (boardingTokenResponse != null)
                {
                    TLog.Info("Antwort vom Backend: InstallationId:" + boardingTokenResponse.InstallationId);
                    InstallationId = boardingTokenResponse.InstallationId;
                    BoardingToken = boardingTokenResponse.BoardingToken;
                }
                else
                {
                    TLog.Error("boardingTokenResponse vom Backend is null");
                    ReturnErrorCode = -1;
                    ReturnErrorMessage = "boardingTokenResponse from backend is null";
                    string jsonString = JsonConvert.SerializeObject(boardingTokenRequest);
                    TLog.Info("boardingTokenRequest send to backend was " + jsonString);
                }
                
            }
            catch (Exception ex)
            {
                TLog.ErrorException("SendBoardingRequestTokenToBackendNew:", ex);
                ReturnErrorCode = -1;
                ReturnErrorMessage = ex.Message;
                string jsonString = JsonConvert.SerializeObject(boardingTokenRequest);
                TLog.Info("boardingTokenRequest send to backend was " + jsonString);
            }

        }

        /// <summary>
        /// Lazily built with the same configuration as paymentsAppService. If construction throws,
        /// the exception is logged and null is returned to the caller.
        /// </summary>
        private TerminalCloudApi m_BoardingService;

        private TerminalCloudApi BoardingService
        {
            get
            {
                try
                {
                    if (m_BoardingService == null) 
                    {
                        string boardingEndpoint = EPay.Models.AdyenTerminal.GetBoardingEndpoint(Configuration.LiveMode, Configuration.MerchantId, Configuration.StoreId);
                        string xApiKey = EPay.Models.AdyenTerminal.CalculateXApiKeyFromProvider(Configuration.EPayProvider, Configuration.LiveMode,
                            Configuration.UseTapToPay);
                        Adyen.Config config = new Adyen.Config
                        {
                            XApiKey = xApiKey,
                            Environment = EPay.Models.AdyenTerminal.GetLiveModeFlag(Configuration.LiveMode),
                            CloudApiEndPoint = boardingEndpoint,
                            Timeout = Configuration.Timeout,
                            ApplicationName = Configuration.ApplicationName
                        };
                        Adyen.Client client = new Adyen.Client(config);
                        m_BoardingService = new TerminalCloudApi(client);
                    }
                }
                catch (Exception ex) 
                {
                    TLog.ErrorException("BoardingService",ex);
                }
                return m_BoardingService;
            }
        }


        /// <summary>
        /// Posts {"boardingRequestToken":token} to the boarding endpoint through the client's HTTP
        /// client. It then sets HaveValidBoardingToken and copies installationId and boardingToken
        /// from the JSON reply. Exceptions are logged with the endpoint and payload and are not
        /// rethrown.
        /// </summary>
        public void SendBoardingRequestTokenToBackend(string token)
        {

            string jsonString = "";
            string boardingEndpoint = "";
            try
            {
                BoardingRequestClass boardingRequest = new BoardingRequestClass();
                boardingRequest.boardingRequestToken = token;
                jsonString = JsonConvert.SerializeObject(boardingRequest);
                boardingEndpoint = EPay.Models.AdyenTerminal.GetBoardingEndpoint(Configuration.LiveMode, Configuration.MerchantId, Configuration.StoreId);

                TLog.Info("Sende To Backend:Ziel Url: " + boardingEndpoint + " " + jsonString);

                string jsonAnswer = BoardingService.Client.HttpClient.Request(boardingEndpoint, jsonString);


                TLog.Info("Antwort vom Backend erhalten");
                BoardingRequestAnswerClass answer = JsonConvert.DeserializeObject<BoardingRequestAnswerClass>(jsonAnswer);
                HaveValidBoardingToken = true;
                InstallationId = answer.installationId;
                BoardingToken = answer.boardingToken;
                TLog.Info("Got BoardingToken from Backend");
            }
            catch (Exception ex)
            {
                TLog.ErrorException("SendBoardingRequestTokenToBackend: ZielUrl" + boardingEndpoint + " Json" + jsonString, ex);
            }
        }

        /// <summary>
        /// Serializes the plain message and encrypts it with the message's own header and
        /// encryptionCredentialDetails. It returns the serialized secured envelope, which
        /// BuildNexoRequest then Base64-encodes.
        /// </summary>
        protected string EncryptMessage(Adyen.Model.TerminalApi.SaleToPOIMessage saleToPOIMessage)
        {
            string ret;
            string unCryptedString = EPay.Models.AdyenTerminal.Serialize(saleToPOIMessage);
            TLog.Info(String.Format("Rohdaten der saleToPOIMessage: {0}",saleToPOIMessage));
            ret = EPay.Models.AdyenTerminal.SerializeSecured(saleToPoiMessageSecuredEncryptor.Encrypt(unCryptedString, saleToPOIMessage.MessageHeader, encryptionCredentialDetails));
            TLog.Info("Die gecryptete Antwort die wir base 64 codieren und dann als request senden: " + ret);
            return ret;


        }

 
        /// <summary>
        /// Handles the 'boarded' callback. Unlike the board handler, InstallationId is reset to
        /// empty when the callback omits it. For example,
        /// boarded=false&amp;boardingRequestToken=abc calls
        /// SendBoardingRequestTokenToBackendNew("abc"), while boarded=true or an empty token skips
        /// the backend call.
        /// </summary>
        private void EvalueBoardedAnswer(string paramstring)
        {
            try
            {
                Dictionary<string, string> dict = EvalueParameters(paramstring);
                BoardingProcessCompleted = GetValue(dict, BoardedString, false);
                InstallationId = GetValue(dict, InstallationIdString, "");
                string boardingRequestToken = GetValue(dict, BoardingRequestTokenString, "");
                HaveValidBoardingToken = (boardingRequestToken != "");
                TLog.Info(string.Format("EvalueBoardedAnswer HaveValidBoardingToken:{0} BoardingProcessCompleted:{1} boardingRequestToken:{2}",
                    HaveValidBoardingToken,BoardingProcessCompleted,boardingRequestToken));
                if (HaveValidBoardingToken)
                {
                    if (!BoardingProcessCompleted)
                    {
                        SendBoardingRequestTokenToBackendNew(boardingRequestToken);
                    }
        

                }
            }
            catch (Exception ex)
            {
                TLog.ErrorException("EvalueBoardedAnswer", ex);
            }

        }


        private void EvalueUnknownAnswer(string url, string commandString, string paramstring) 
        {
            TLog.Error("Unknown Answer in DeepLink: Url:" + url + " Command:" + commandString + " parameters:" + paramstring);
        }

        public void EvalueDeepLinkAnswer(string deepLinkUrl)
        {
            string logString = "EvalueDeepLinkAnswer ";
            try

            {

                TLog.Info("Antwort vom Deep Link: " + deepLinkUrl);
                string callbackBase = CalcCallBackBase();

                string actString = TConvertClass.NachKomma(deepLinkUrl, callbackBase + "/");
                
                string command = TConvertClass.VorKomma(actString, "?");
                string parameter = TConvertClass.NachKomma(actString, "?").Trim();
                logString = logString+command + " ";
                switch (command)
                {
                    case AppLinkBase.BoardString:
                        {
                            EvalueBoardAnswer(parameter);
                            break;
                        }
                    case AppLinkBase.BoardedString:
                        {
                            EvalueBoardedAnswer(parameter);
                            break;
                        }
                    case AppLinkBase.NexoString:
                        {
                            EvalueNexoAnswer(parameter);
                            break;
                        }
                    default:
                        {
                            EvalueUnknownAnswer(deepLinkUrl, command, parameter);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                logString = "AppLinkBase EvalueDeepLinkAnswer Exception "+ ex.Message+ " "+ex.StackTrace;
                TLog.ErrorException(logString,ex);
                OsIndependentGuiLib.OsIndependentMainEngine.EpayResponseException(logString);
                return;
            }
            OsIndependentGuiLib.OsIndependentMainEngine.EpayResponseIsReady(logString);
        }




        /// <summary>
        /// Escapes the value with Uri.EscapeDataString. The first pair is prefixed with '?' and
        /// later ones with '&amp;'. Starting from "", adding returnUrl and then boardingToken gives
        /// ?returnUrl=...&amp;boardingToken=..., which is concatenated after the link prefix.
        /// </summary>
        protected static void AppendParameterKeyValue(ref string paramstring, string key, string value)
        {
            if (paramstring != "")
            {
                paramstring = paramstring + "&";
            }
            else
            {
                paramstring = paramstring + "?";
            }
            paramstring = paramstring + key;
            paramstring = paramstring + "=";
            paramstring = paramstring + System.Uri.EscapeDataString(value);
        }

        /// <summary>
        /// Parses the finished string into an Android Uri and returns a builder over it; callers
        /// here only call Build on it.
        /// </summary>
        public static Android.Net.Uri.Builder CreateBuilder(string url)
        {
            var nurl = Android.Net.Uri.Parse(url);
            return nurl.BuildUpon();
        }

        /// <summary>
        /// Queries the payments app's boarding state. The return URL ends in '/boarded', so the
        /// reply reaches EvalueBoardedAnswer.
        /// </summary>
        protected Android.Net.Uri BuildBoardedCommand()
        {
            string ret = BuildAdyenDeepLink(AppLinkBase.BoardedString);
            string parameter = "";
            string callbackBase = CalcCallBackBase();
            AppendParameterKeyValue(ref parameter, ReturnUrlString, callbackBase + "/" + AppLinkBase.BoardedString);
            Android.Net.Uri.Builder nurl = CreateBuilder(ret + parameter);
            return nurl.Build();
        }


        /// <summary>
        /// The return URL ends in '/board', which routes the reply to EvalueBoardAnswer. The token
        /// is escaped like any other value.
        /// </summary>
        protected Android.Net.Uri BuildBoardCommand(string token)
        {
            string ret = BuildAdyenDeepLink(AppLinkBase.BoardString);
            string parameter = "";
            string callbackBase= CalcCallBackBase();
            AppendParameterKeyValue(ref parameter, ReturnUrlString, callbackBase +"/" + AppLinkBase.BoardString);
            AppendParameterKeyValue(ref parameter, AppLinkBase.BoardingTokenString, token);
            Android.Net.Uri.Builder nurl = CreateBuilder(ret + parameter);
            return nurl.Build();
        }










        /// <summary>
        /// Sets the header's POIID to InstallationId before encrypting. With a payload, the request
        /// is added as 'request' together with a '/nexo' return URL, and errorCode is 0. Without a
        /// payload, errorCode is -131 and the URI carries no query parameters.
        /// </summary>
        protected Android.Net.Uri BuildNexoRequest(Adyen.Model.TerminalApi.Message.SaleToPOIRequest saletopoimessage, out int errorCode, out string errorText)
        {
            if (saletopoimessage != null && saletopoimessage.MessageHeader != null) 
            {
                saletopoimessage.MessageHeader.POIID = InstallationId;
            }
            string ret = BuildAdyenDeepLink(AppLinkBase.NexoString);
            string parameter = "";
            string callbackBase = CalcCallBackBase() + "/" + AppLinkBase.NexoString;
            if (saletopoimessage.MessagePayload != null) 
            {
                //Force an empty tender option to get the full list of payment options.
                if (saletopoimessage.MessagePayload.GetType() == typeof(Adyen.Model.TerminalApi.PaymentRequest))
                {
                   ((Adyen.Model.TerminalApi.PaymentRequest)saletopoimessage.MessagePayload).SaleData.SaleToAcquirerData.TenderOption = "";
                }
                // Encryption comes after the POIID and tender-option changes above, so the
                // encrypted text already contains them.
                string cryptString = EncryptMessage(saletopoimessage);
                // The encrypted envelope text is Base64-encoded from UTF-8 bytes; EvalueNexoAnswer
                // reverses this for the response.
                string base64String = Convert.ToBase64String(Encoding.UTF8.GetBytes(cryptString));
                AppendParameterKeyValue(ref parameter, AppLinkBase.RequestString, base64String);
                AppendParameterKeyValue(ref parameter, AppLinkBase.ReturnUrlString, callbackBase);
                errorCode = 0;
                errorText = "ok";
            }
            else
            {
                errorCode = -131;
                errorText = "NexoRequest doesn't contain MessagePayload";
            }
            string url = ret + parameter;
            TLog.Info("Sende Nexo Command:" + url);
            Android.Net.Uri.Builder nurl = CreateBuilder(url);
            return nurl.Build();
        }





    }
}
