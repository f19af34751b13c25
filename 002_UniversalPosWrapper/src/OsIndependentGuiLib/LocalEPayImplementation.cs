/*
 * Runs card payment requests against a locally driven terminal. The public entry first makes sure
 * the terminal object exists and carries a current configuration, then passes the request to
 * HandleEPayRequest. HandleEPayRequest turns negative amounts into the opposite action, pre-fills
 * an error answer and dispatches by action to the matching I_LocalPayment call. The configuration
 * comes from the engine's current EPay terminal, or from a built-in demo configuration when none
 * is set.
 */
using System;
using System.Collections.Generic;
using EPay;
using EPay.Models;
using TCoreLib;
using UniversalPosWrapper;

namespace OsIndependentGuiLib
{
    public class LocalEPayImplementation
    {
        /// <summary>
        /// Null until the first payment request; then created once and reused.
        /// </summary>
        public AdyenTerminal Terminal;
        private bool TerminalInitialized = false;

        /// <summary>
        /// Used only when the engine has no current EPay terminal. Its values are fixed and
        /// LiveMode is off.
        /// </summary>
        private EPayModels.AdyenTerminalConfigurationClass GetDemoCoonfiguration()
        {
            EPayModels.AdyenTerminalConfigurationClass DemoConfigClass =
                new EPayModels.AdyenTerminalConfigurationClass
            {
                ApplicationName = "NeoDemoTerminal",
                DeviceIdentifier = "DEVICE_ID_PLACEHOLDER",
                EPayProvider = AdyenTerminal.PossibleEpayProvider.GmbH42,
                Ip = "192.168.178.74",
                LiveMode = false,
                MerchantAccount = "MERCHANT_ACCOUNT_PLACEHOLDER",
                NoInternalReceipt = false,
                PosIdentifier = "EpayNeoAdyen1",
                PrinterWidth = 40,
                SubPaymentDetailMapping = true,
                SubPaymentDict = new Dictionary<string, EPayModels.SubPayMappingEntry>(),
                TerminalAskTip = true,
                Timeout = 60000,
                UseCloudApi = true,
                UseTapToPay = true,
                MerchantId = "MERCHANT_ACCOUNT_PLACEHOLDER",
                StoreId = ""
            };
            return DemoConfigClass;
        }

        private void InitTerminal()
        {
            if (TerminalInitialized == false)
            {
                // The terminal is built only once, with the engine's StartLocalTapToPay passed in.
                // The configuration below is reassigned on every call, so a change of the current
                // EPay terminal takes effect on the next request.
                Terminal = new AdyenTerminal(OsIndependentMainEngine.GlobEngine.StartLocalTapToPay);
                TerminalInitialized = true;
            }

            EpayTerminalClass ThisEpayTerminalClasss = OsIndependentMainEngine.GlobEngine.EPay.CurrentEPayTerminal;

            if (ThisEpayTerminalClasss != null)
            {
                Terminal.Configuration = ThisEpayTerminalClasss.ToAdyenTerminalConfig();
                return;
            }
            else
            {
                Terminal.Configuration = GetDemoCoonfiguration();
            }
        }

        public EPayPosAnswerClass LocalAdyenPayment(EPayPosRequestClass Request)
        {
            InitTerminal();

            EPayPosAnswerClass ret;

            // The bool returned by HandleEPayRequest is not used here; callers read the outcome
            // from the answer.
            HandleEPayRequest(Terminal, Request, out ret);
            return ret;
        }

        /// <summary>
        /// Only negative amounts are changed. PAY -12.50 becomes REFUND 12.50 and REFUND -5 becomes
        /// PAY 5. VOID keeps both its action and its negative amount. Any other action gets a
        /// positive amount but keeps its action, and a log line is written.
        /// </summary>
        public static void RemapNegativPaysToRefund(ref EPayPosRequestClass Request)
        {
            if (Request.Amount < 0)
            {
                TLog.Info("Negative Amount Remapping Action to make amount positive!");
                if (Request.Action != EPayPosRequestClass.PossibleAction.VOID) //Void darf amount in gleicher Habdlung nicht positiv umdrehen sonst macht Void ne Zahlung
                {
                    Request.Amount = -Request.Amount;
                }

                switch (Request.Action)
                {
                    case EPayPosRequestClass.PossibleAction.PAY:
                        Request.Action = EPayPosRequestClass.PossibleAction.REFUND;
                        TLog.Info("pay->Refund!");
                        break;
                    case EPayPosRequestClass.PossibleAction.REFUND:
                        Request.Action = EPayPosRequestClass.PossibleAction.PAY;
                        TLog.Info("refund->pay");
                        break;
                    default:
                        TLog.Info("Don't know what to do with negative amount of " + Request.Action);
                        break;
                }
            }
        }

        public static bool HandleEPayRequest(EPayModels.I_LocalPayment terminal, EPayPosRequestClass Request,
                                             out EPayPosAnswerClass Answer)
        {
            bool Result = false;

            RemapNegativPaysToRefund(ref Request);

            // The answer starts as an error, so ABORT and unknown actions return it unchanged. The
            // method returns true only when the terminal call itself returns true.
            Answer = new EPayPosAnswerClass();
            Answer.FillEpayError(-443, "LocalEpayRequest failed");
            try
            {
                switch (Request.Action)
                {
                    // The argument order differs between calls: pay starts with the amount, void
                    // with Guid and the rest with TerminalNummer, so each call must follow its own
                    // signature.
                    case EPayPosRequestClass.PossibleAction.PAY:
                        Result = terminal.InternalPay(Request.Amount, Request.Tip, Request.Currency, Request.Guid,
                                                      ref Answer);
                        break;
                    case EPayPosRequestClass.PossibleAction.VOID:
                        Result = terminal.InternalVoid(Request.Guid, Request.Amount, Request.Tip, Request.Currency,
                                                       Request.Trace, ref Answer);
                        break;
                    case EPayPosRequestClass.PossibleAction.REFUND:
                        Result = terminal.InternalRefund(Request.TerminalNummer, Request.Guid, Request.NumericUniqueID,
                                                         Request.Amount, Request.Tip, Request.Currency, ref Answer);
                        break;
                    case EPayPosRequestClass.PossibleAction.TIP:
                        Result = terminal.InternalDoTip(Request.TerminalNummer, Request.Guid, Request.NumericUniqueID,
                                                        Request.Tip, Request.Currency, ref Answer);
                        break;
                    case EPayPosRequestClass.PossibleAction.DIAGNOSE:
                        Result = terminal.InternalDiagnose(Request.TerminalNummer, Request.Guid,
                                                           Request.NumericUniqueID, ref Answer);
                        break;
                    case EPayPosRequestClass.PossibleAction.TURNOVER:
                        Result = terminal.InternalDoTurnover(Request.TerminalNummer, Request.Guid,
                                                             Request.NumericUniqueID, ref Answer);
                        break;
                    case EPayPosRequestClass.PossibleAction.READUID:
                        Result = terminal.InternalReadUid(Request.TerminalNummer, Request.Guid, Request.NumericUniqueID,
                                                          Request.Trace, ref Answer);
                        break;
                    // ABORT is never sent to the terminal; it ends in an error log and a false
                    // result.
                    case EPayPosRequestClass.PossibleAction.ABORT:
                    default:
                        TLog.Error("Unknown Action in HandleEPayRequest:" + Request.Action);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the terminal is logged and reported as false. The answer
                // keeps whatever state it had when the call failed.
                TLog.ErrorException("Exception in HandleEPayRequest.", ex);
                Result = false;
            }

            return Result;
        }
    }
}
