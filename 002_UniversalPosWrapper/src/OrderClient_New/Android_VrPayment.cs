/*
 * Runs card payments, cancellations, refunds and daily clearing on a VR payment app by opening
 * vrpayme deep links and blocking until the app's answer comes back. Each public Internal method
 * builds a link, passes it to LoopCallDeepLink and turns the outcome, or any exception, into error
 * data on the EPayPosAnswerClass; every one returns true. The link builders store the reference
 * they expect in the shared VR_PaymentExpectedUserReference. LoopCallDeepLink compares it with the
 * VR_PaymentRealUserReference of each response and keeps waiting until the two match or no
 * reference is reported.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using EPay.Models;
using EPayModels;

using OsIndependentGuiLib;
using TCoreLib;

using UniversalPosWrapper;
using static OsIndependentGuiLib.AppSettingsClass;

namespace OrderClient_New
{
    public class Android_VrPayment : OsIndependentBasePayment
    {
        Dictionary<string, SubPayMappingEntry> m_SubPaymentDict;

        /// <summary>
        /// Sent as apiKey in every link; apiversion forms the host part of the payment,
        /// cancellation and refund links.
        /// </summary>
        private const string apiKey = "YOUR_API_KEY";
        private const string apiversion = "2.4.0";

        private string BuildReturnUrl()
        {
            return "merchantscheme";
        }
        /// <summary>
        /// Amounts are sent as whole cents, so 12.50 becomes 1250 and a tip of 2.00 becomes 200.
        /// Braces are stripped from guid, and the result is sent as both userReference and id and
        /// remembered as the expected reference.
        /// </summary>
        private Android.Net.Uri BuildPaymentDeepLink(double amount, double tipAmount, string guid)
        {
            long VrAmount = TConvertClass.FloatToInt((float)(amount * 100));
            string returnUrl = BuildReturnUrl();
            string cashier = "42";

            long VrTip = TConvertClass.FloatToInt((float)(tipAmount * 100));



            var reference = guid;
            reference = reference.Replace("{", "");
            reference = reference.Replace("}", "");
            
            OsIndependentGuiLib.VrPaymentImplementation.VR_PaymentExpectedUserReference = reference;

            var uriStr =  $"vrpayme://{apiversion}/payment?" +
                $"apiKey={apiKey}&" +
                $"callbackScheme={returnUrl}&" +
                $"amount={VrAmount}&" +
                $"cashier={cashier}&" +
                $"userReference={reference}&" +
                $"id={reference}"
                ;

            // The tip parameter is added only for a positive tip, so a zero tip leaves it out of
            // the link.
            if (VrTip > 0)
            {
                uriStr += $"&tip={VrTip}";
            }

            Android.Net.Uri uri = DeepLink.CreateBuilder(uriStr).Build();
            return uri;
        }
        /// <summary>
        /// The cancellation identifies the earlier transaction by originalguid, with braces
        /// stripped and URL-decoded. That value also becomes the expected reference, so the loop
        /// accepts the answer that carries the original reference. No cashier is sent.
        /// </summary>
        private Android.Net.Uri BuildVoidDeepLink(double amount, string guid,string originalguid)
        {
            long VrAmount = TConvertClass.FloatToInt((float)(amount * 100));
            string returnUrl = BuildReturnUrl();
            var referenceBase = OsIndependentGuiLib.VrPaymentImplementation.VrPayOrVoidResultClass.UrlDecode(guid.Replace("{", "").Replace("}", ""));

            var orignalguidBase = OsIndependentGuiLib.VrPaymentImplementation.VrPayOrVoidResultClass.UrlDecode(originalguid.Replace("{","").Replace("}",""));

            var orignalguid = orignalguidBase;

            OsIndependentGuiLib.VrPaymentImplementation.VR_PaymentExpectedUserReference = orignalguid;

            var uriStr =  $"vrpayme://{apiversion}/cancellation?" +
                $"apiKey={apiKey}&" +
                $"callbackScheme={returnUrl}&" +
                $"amount={VrAmount}&" +
                $"identifier={orignalguid}";


            var uri = DeepLink.CreateBuilder(uriStr).Build();
            return uri;
        }

        /// <summary>
        /// The refund uses one URL-decoded, brace-free guid as both userReference and id, and
        /// stores it as the expected reference.
        /// </summary>
        private Android.Net.Uri BuildRefundDeepLink(double amount, string guid)
        {
            long VrAmount = TConvertClass.FloatToInt((float)(amount * 100));
            string returnUrl = BuildReturnUrl();
            string cashier = "42";
            var referenceBase = OsIndependentGuiLib.VrPaymentImplementation.VrPayOrVoidResultClass.UrlDecode( guid.Replace("{", "").Replace("}", ""));
            var reference = referenceBase;
            
            var id = referenceBase;

            OsIndependentGuiLib.VrPaymentImplementation.VR_PaymentExpectedUserReference = reference;

            var uriStr =  $"vrpayme://{apiversion}/refund?" +
                $"apiKey={apiKey}&" +
                $"callbackScheme={returnUrl}&" +
                $"amount={VrAmount}&" +
                $"cashier={cashier}&" +
                $"userReference={reference}&" +
                $"id={id}";


            var uri = DeepLink.CreateBuilder(uriStr).Build();
            return uri;
        }
        /// <summary>
        /// The clearing link carries only the key and the callback scheme, with no amount or
        /// reference.
        /// </summary>
        private Android.Net.Uri BuildTurnOverDeepLink()
        {
            string returnUrl = BuildReturnUrl();

            var uriStr =  "vrpayme://2.4.0/clearing?apiKey=YOUR_API_KEY&callbackScheme=" + returnUrl;


            var uri = DeepLink.CreateBuilder(uriStr).Build();
            Android.Net.Uri url = uri;
            return url;
        }
        /// <summary>
        /// Not supported here: a fresh answer with error -43 replaces whatever the caller passed
        /// in, and true is still returned.
        /// </summary>
        public override bool InternalDiagnose(int TerminalNr, string Guid, int NumericGuid, ref EPayPosAnswerClass Answer)
        {
            Answer = new EPayPosAnswerClass();
            Answer.FillEpayError(-43, "InternalDiagnose not implemented for VrPayment on Android");
            return true;
        }

        public override bool InternalDoTip(int TerminalNr, string Guid, int NumericGuid, double Amount, string Currency, ref EPayPosAnswerClass Answer)
        {
            Answer = new EPayPosAnswerClass();
            Answer.FillEpayError(-43, "InternalDoTip not implemented for VrPayment on Android");
            return true;
        }

        /// <summary>
        /// The log line-length setting is switched on for the call and restored afterwards. The
        /// catch takes every exception, so the restore line is always reached. Exceptions become
        /// error -126.
        /// </summary>
        public override bool InternalDoTurnover(int TerminalNr, string Guid, int NumericGuid, ref EPayPosAnswerClass Answer)
        {
            bool IgnoreLogLines = TLog.IgnoreLogLineLength;
            TLog.IgnoreLogLineLength = true;
            try
            {

                TLog.Info(string.Format("InternalDoTurnover Guid{0} NumericGuid{1}", Guid, NumericGuid));

                Android.Net.Uri uri = BuildTurnOverDeepLink();
                LoopCallDeepLink(uri, "InternalDoTurnover", ref Answer);





            }
            catch (Exception e)
            {
                TLog.Error(string.Format("Error in InternalDoTurnover: {0}", e));
                Answer.FillEpayError(-126, e.Message);



            }

            TLog.IgnoreLogLineLength = IgnoreLogLines;
            return true;
        }

        

       
        /// <summary>
        /// Built once, on first use, from the global engine's EpayMappingDict and keyed by
        /// ExternalId. When two entries share an ExternalId, the later one wins. Later changes to
        /// the mapping are not picked up.
        /// </summary>
        Dictionary<string, SubPayMappingEntry> SubPaymentDict
        {
            get
            {
                if (m_SubPaymentDict == null)
                {
                    m_SubPaymentDict = new Dictionary<string, SubPayMappingEntry>();
                    foreach (EPaymentMappingEntry entry in OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.EpayMappingDict.Values)
                    {
                        SubPayMappingEntry SubIndex = entry.ToSubPayMappingEntry();
                        if (m_SubPaymentDict.ContainsKey(entry.ExternalId))
                        {
                            m_SubPaymentDict[entry.ExternalId] = SubIndex;
                        }
                        else
                        {
                            m_SubPaymentDict.Add(entry.ExternalId, SubIndex);
                        }

                    }
                }

                return m_SubPaymentDict;
            }
        }
        /// <summary>
        /// Sets CardId from the mapping for the current CardType. CardType is replaced by the
        /// mapped PayformName only when that name is not empty.
        /// </summary>
        void MapCardTypeAndName(ref EPayPosAnswerClass Answer)
        {

            var SubPayMapEntry = EPayModels.SubPayMappingEntry.MapCardTypeToCardId(SubPaymentDict, Answer.CardType);
            Answer.CardId = SubPayMapEntry.SubPayIndex;
            if (SubPayMapEntry.PayformName != "")
            {

                Answer.CardType = SubPayMapEntry.PayformName;

            }


        }
        /// <summary>
        /// Turns the payment app's result into the answer. A null result gives error -11. A NoError
        /// status fills receipts, card and trace data. Any other status gives its negated numeric
        /// value as the error number and the status name as the text, so a status with value 5
        /// becomes error -5.
        /// </summary>
        private void EvaluePayOrVoidResult(ref EPayPosAnswerClass Answer, OsIndependentGuiLib.VrPaymentImplementation.VrPayOrVoidResultClass  vrPayResult)
        {

            if (vrPayResult == null)
            {
                Answer.FillEpayError(-11, "EvaluePayResult vrpayresult is null");
                return;
            }
            string Text;
            Text = "";

            if (vrPayResult.Status == OsIndependentGuiLib.VrPaymentImplementation.PossibleVrPayStatus.Success)
            {

                Answer.ErrorText = "ok";
                Answer.ErrorNumber = 0;
                Answer.ErrorDetailNumber = 0;
                Answer.Tip = "";
               

                // Receipt lists are cleared first and only non-empty receipts are added, so an
                // answer reused from an earlier call carries no old receipts.
                Answer.Receipts.Clear();
                if (vrPayResult.CustomerReceipt != "")
                {
                    Answer.Receipts.Add(vrPayResult.CustomerReceipt);

                }


                Answer.MerchantReceipts.Clear();
                if (vrPayResult.Receipt != "")
                {
                    Answer.MerchantReceipts.Add(vrPayResult.Receipt);
                }

                Answer.CardNumber = vrPayResult.MaskedPan;
                Answer.TraceNumber = vrPayResult.Identifier;

                // The raw card brand is set before mapping because MapCardTypeAndName looks it up
                // to find the card id and payform name.
                Answer.CardType = vrPayResult.CardBrand;
                MapCardTypeAndName(ref Answer);

                // Save-table values built from the result are copied into the answer.
                // ReceiptNumber is set afterwards to the user reference, so that value is the one
                // left in Answer.
                SaveTableValueBaseClass Result = new SaveTableValueBaseClass();
                OsIndependentGuiLib.VrPaymentImplementation.InitSaveTableValues(ref Result, vrPayResult);

                EPayPosAnswerClass.FillEpayPosAnswer(Result, ref Answer);
                Answer.ReceiptNumber = vrPayResult.UserReference;
                return;



            }
            else
            {
                Text = string.Format("{0}", vrPayResult.Status); 

                Answer.FillEpayError(-(int)vrPayResult.Status, Text);
                return;
            }


        }


        /// <summary>
        /// Blocks the calling thread. It opens the link once, then waits for a payment-app response
        /// under a request lock and evaluates it into Answer. It repeats the wait when the response
        /// carries a reference other than the expected one.
        /// </summary>
        private void LoopCallDeepLink(Android.Net.Uri url, string prgContext, ref EPayPosAnswerClass Answer)
        {

            // Keeps the link from being opened again; later iterations only wait for another
            // response.
            bool callFirstTim = true;
            bool cont = true;
            do
            {
                // Cleared before every wait, so the check below sees only the reference of the
                // response received in this iteration.
                OsIndependentGuiLib.VrPaymentImplementation.VR_PaymentRealUserReference = "";
                OsIndependentMainEngine.StartRequestLock("LoopCallDeepLink " + prgContext);
                if (callFirstTim)
                {
                    DeepLink.CallDeepLink(url);
                    callFirstTim = false;

                }

                // A false result from the wait ends the call with error -99 and a timeout text
                // naming prgContext.
                if (OsIndependentMainEngine.WaitForEpayResponse(prgContext) == false)
                {
                    Answer.FillEpayError(-99, "VrPayment "+prgContext+" timeout");
                    return;

                }

                // Each response overwrites Answer, so the answer from a mismatched response is
                // replaced when the next response is evaluated.
                EvaluePayOrVoidResult(ref Answer, OsIndependentMainEngine.GlobEngine.vrPay.vrPaymentResult);

                // An empty real reference, or one equal to the expected reference, ends the loop.
                // Any other reference means the response belongs to another transaction, and the
                // loop waits again.
                if (OsIndependentGuiLib.VrPaymentImplementation.VR_PaymentRealUserReference == "")
                {
                    cont = false;
                }
                else
                {
                    if (OsIndependentGuiLib.VrPaymentImplementation.VR_PaymentExpectedUserReference == OsIndependentGuiLib.VrPaymentImplementation.VR_PaymentRealUserReference)
                    {
                        cont = false;
                    }
                    else
                    {
                        cont = true;
                    }
                }
            } while (cont);




        }
        /// <summary>
        /// Logs the request, runs the payment through LoopCallDeepLink and reports exceptions as
        /// error -146, restoring the log setting afterwards.
        /// </summary>
        public override bool InternalPay( double Amount, double tipAmount, string Currency, string Guid, ref EPayPosAnswerClass Answer)
        {
            bool IgnoreLogLines = TLog.IgnoreLogLineLength;
            TLog.IgnoreLogLineLength = true;
            try
            {

                Android.Net.Uri url = this.BuildPaymentDeepLink(Amount, tipAmount, Guid);
                TLog.Info(string.Format("VrPayment InternalPay Anount{0} TipAmount{1} Currency{2} Guid{3}", Amount, tipAmount, Currency, Guid));

                LoopCallDeepLink(url, "InternalPay", ref Answer);

            }
            catch (Exception e)
            {
                TLog.Error(string.Format("Error in InternalPay: {0}", e));
                Answer.FillEpayError(-146, e.Message);


            }
            TLog.IgnoreLogLineLength = IgnoreLogLines;
            return true;


        }

        public override bool InternalReadUid(int TerminalNr, string Guid, int NumericGuid, string slotCommand, ref EPayPosAnswerClass Answer)
        {
            Answer = new EPayPosAnswerClass();
            Answer.FillEpayError(-43, "InternalReadUid not implemented for VrPayment on Android");
            return true;
        }

        /// <summary>
        /// Trace is passed as the original guid of the payment to cancel; exceptions become error
        /// -156.
        /// </summary>
        public override bool InternalVoid(string Guid, double Amount, double tipAmount, string Currency, string Trace, ref EPayPosAnswerClass Answer)
        {
            bool IgnoreLogLines = TLog.IgnoreLogLineLength;
            TLog.IgnoreLogLineLength = true;
            try
            {

                Android.Net.Uri url = this.BuildVoidDeepLink(Amount, Guid, Trace);
                TLog.Info(string.Format("VrPayment InternalVoid Anount{0} TipAmount{1} Currency{2} Guid{3} Trace{4}", Amount, tipAmount, Currency, Guid, Trace));

                LoopCallDeepLink(url, "InternalVoid", ref Answer);

            }
            catch (Exception e)
            {
                TLog.Error(string.Format("Error in InternalVoid: {0}", e));
                Answer.FillEpayError(-156, e.Message);


            }
            TLog.IgnoreLogLineLength = IgnoreLogLines;
            return true;
        }

        /// <summary>
        /// TerminalNr, NumericGuid, tipAmount and Currency appear only in the log line; exceptions
        /// become error -166.
        /// </summary>
        public override bool InternalRefund(int TerminalNr, string Guid, int NumericGuid, double Amount, double tipAmount, string Currency, ref EPayPosAnswerClass Answer)
        {
            bool IgnoreLogLines = TLog.IgnoreLogLineLength;
            TLog.IgnoreLogLineLength = true;
            try
            {

                Android.Net.Uri url = this.BuildRefundDeepLink(Amount, Guid);
                TLog.Info(string.Format("VrPayment InternalRefund Anount{0} TipAmount{1} Currency{2} Guid{3} NumericGuid{4} Terminal{5}", Amount, tipAmount, Currency, Guid, NumericGuid, TerminalNr));

                LoopCallDeepLink(url, "InternalRefund", ref Answer);

            }
            catch (Exception e)
            {
                TLog.Error(string.Format("Error in InternalRefund: {0}", e));
                Answer.FillEpayError(-166, e.Message);


            }
            TLog.IgnoreLogLineLength = IgnoreLogLines;
            return true;

        }

    }
}
