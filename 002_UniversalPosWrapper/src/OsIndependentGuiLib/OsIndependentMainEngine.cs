/*
 * Platform-neutral core of a touch point-of-sale client. A single static engine, registered with
 * SetEngine and read through GlobEngine, owns the POS connection returned by GetPosSystem, the GUI
 * variable store, the slot engine and a set of lazily created device services whose factories
 * platform subclasses implement. POS events subscribed in ConnectPossystemEvents become screen
 * changes through SetProgramState, which opens named screens by executing slot strings; clicks,
 * scans, swipes and NFC reads are likewise turned into slot strings. Card payments enter through
 * CallbackDoElpayBase or OsIndependentMainEngine_CallbackDoEPay, run on pool threads via
 * DoWorkInBackground, and come back through handlers that marshal with InvokeUI before calling
 * CallBackDoExternalDeviceData. A configuration change requests theme, slot mapping and bitmap
 * files, which are applied in the XmlLoaded and BinaryLoaded handlers.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using TCoreLib;
using UniversalPosReloaded;
using UniversalPosWrapper;
using System.Threading;
using EPay.Models;
using EPayModels;

namespace OsIndependentGuiLib
{
    /// <summary>
    /// Platform subclasses fill in every abstract member (UI marshalling, device factories, payment
    /// calls, theme hooks); the logic in this class reaches the UI and the devices only through
    /// those hooks.
    /// </summary>
    public abstract class OsIndependentMainEngine
    {

        /// <summary>
        /// Minimum age in milliseconds a screen must reach before ScreenLongEnoughOpenToTouch
        /// accepts touches; 0 or below turns the check off. InitAllDefaultValuesAfterThemeIsLoaded
        /// replaces the default with GetIgnoreScreenOpenDelay from the terminal configuration.
        /// </summary>
        public int IgnoreScreenOpenDelay { get; set; } = 500;
        /// <summary>
        /// Start of the touch-guard interval, set at construction; this class only reads it, in
        /// ScreenLongEnoughOpenToTouch.
        /// </summary>
        public DateTime LastScreenChangedTimeStamp = DateTime.Now;
        /// <summary>
        /// LastActiveCallbackName is a single saved slot, not a stack:
        /// RememberCurrentCallbackForLaterAndSwithToNewOne overwrites it, SwitchBackToLastCallback
        /// empties it, and the constraint handler sets it straight from its lastCallbackType
        /// argument.
        /// </summary>
        public string LastActiveCallbackName = "";
        /// <summary>
        /// Callback name the currently open ask screen answers to; the Ask*, signature, combi,
        /// hotel, client and constraint handlers each assign it after switching screens.
        /// </summary>
        public string ActiveCallbackName = "";

        /// <summary>
        /// Chooses how voids are sent: true books a negative amount through SoftpayDoPayOrTip,
        /// false calls SoftpayDoVoid with the trace number. It governs both the main void in
        /// CallbackDoElpayBase and the follow-up tip void in EvalueSoftpayResult.
        /// </summary>
        private bool SoftPayDoVoidAsRefund = true;

        public string CurrentSetTableTextVarName = "";

        /// <summary>
        /// Font names used by the start-screen templates built in InitDefaultTemplates; NeoFontName
        /// backs NeoTitleTemplate and ArrowsFontName the arrow templates, all others use the
        /// default font.
        /// </summary>
        private string DefaultFontName = "BrandonGrotesque-Black";

        private string NeoFontName = "matrixneo";
        private string ArrowsFontName = "Arrows";


        /// <summary>
        /// Colours of the generic fallback templates; DefaultColorPressed is passed in the
        /// bordercolorname position of CreateButtonTemplateAndAddToDict, DefaultColorBack as
        /// background and DefaultColorBorder as text colour.
        /// </summary>
        private string DefaultColorBack = "black";
        private string DefaultColorBorder = "white";
        private string DefaultColorPressed = "darkgray";
        /// <summary>
        /// Filled from a themeselection document in OsIndependentMainEngine_XmlLoaded, cleared
        /// before each refill; the AvailableThemesList is then filled through onfilllist.
        /// </summary>
        public List<ThemeSelectionEntryClass> AvailableThemes = new List<ThemeSelectionEntryClass>();

        /// <summary>
        /// Only read in this class: SetProgramState uses it to choose between the themed Error/Info
        /// screens and InternalErrorScreen, and OsIndependentMainEngine_DeviceWasResumed logs the
        /// terminal in again while it is false.
        /// </summary>
        public bool ThemeLoadedCorrectly = false;


        private FireBaseWrapperClass m_FirebaseWrapper = null;
        /// <summary>
        /// Created on first read through the platform's CreateFireBaseWrapperClass and reused
        /// afterwards.
        /// </summary>
        public FireBaseWrapperClass FirebaseWrapper
        {
            get
            {
                if (m_FirebaseWrapper == null)
                {
                    m_FirebaseWrapper = CreateFireBaseWrapperClass();
                }

                return m_FirebaseWrapper;
            }
        }

        /// <summary>
        /// Multipliers for fonts and borders, both 1.0 (no scaling) by default;
        /// CalculatePlatformFontscale applies the font factor.
        /// </summary>
        private double m_FontScaleFactor = 1.0;
        private double m_BorderScaleFactor = 1.0;

        /// <summary>
        /// True while the three TLog events are forwarded to NLog; lets InitNlogLog and ExitNLog be
        /// called repeatedly without subscribing or unsubscribing twice.
        /// </summary>
        public bool NLogConnected = false;

        /// <summary>
        /// Detaches the TLog forwarding handlers and clears the flag; the NLog configuration set by
        /// InitNlogLog stays installed, only the forwarding stops.
        /// </summary>
        public void ExitNLog()
        {
            if (NLogConnected)
            {
                TLog.LogReporter.DoError -= LogReporter_DoError;
                TLog.LogReporter.DoInfo -= LogReporter_DoInfo;
                TLog.LogReporter.DoException -= LogReporter_DoException;
                NLogConnected = false;
            }
        }

        /// <summary>
        /// Forwards every TLog error, info and exception message to the server over UDP. Server IP
        /// and device id are copied into the target when this runs, so after either setting changes
        /// the old values stay in use until ExitNLog followed by InitNlogLog rebuilds the
        /// configuration.
        /// </summary>
        public void InitNlogLog()
        {
            if (!NLogConnected)
            {
                // A fresh configuration object, so nothing from an earlier call is carried over.
                var config = new NLog.Config.LoggingConfiguration();



                // Target where to log to: Network
                var network = new NLog.Targets.NetworkTarget() { Name = "network", Address = "udp://" + GlobEngine.AppSettings.ServerIp + ":10043", Layout = $@"MatrixNeo###{GlobEngine.AppSettings.DeviceId}" + "###${level}###${message}###${onexception:inner=###${newline}###${exception:format=tostring}}" };

                // Rules for mapping loggers to targets            
                var rule2 = new NLog.Config.LoggingRule("*", NLog.LogLevel.Debug, network);
                // The '*' rule with minimum level Debug sends every logger's Debug and higher
                // messages to the network target; the handlers below emit only Info and Error, so
                // both pass.
                config.LoggingRules.Add(rule2);

                // Apply config           
                config.AddTarget(network);
                // Assigning LogManager.Configuration replaces whatever configuration NLog had
                // before, so targets configured elsewhere stop receiving messages.
                NLog.LogManager.Configuration = config;



                // Hooked only after the configuration is live, so the first forwarded message
                // already has a target. Without the NLogConnected guard a second call would add
                // the handlers again and each message would be sent twice.
                TLog.LogReporter.DoError += LogReporter_DoError;
                TLog.LogReporter.DoInfo += LogReporter_DoInfo;
                TLog.LogReporter.DoException += LogReporter_DoException;
                NLogConnected = true;


            }


        }
        /// <summary>
        /// Logger fetched on first use via GetCurrentClassLogger, which names it after this class.
        /// </summary>
        private NLog.Logger nLog
        {
            get
            {
                if (m_nLog == null)
                {
                    m_nLog = NLog.LogManager.GetCurrentClassLogger();
                }
                return m_nLog;
            }
        }
        /// <summary>
        /// The three handlers map one to one onto NLog levels: exceptions and plain errors go out
        /// as Error, the exception reaching the layout's onexception section, info text as Info.
        /// </summary>
        private void LogReporter_DoException(string errorText, Exception ex)
        {
            nLog.Error<Exception>(errorText, ex);
        }

        private void LogReporter_DoInfo(string infoText)
        {
            nLog.Info(infoText);
        }

        private void LogReporter_DoError(string errorText)
        {
            nLog.Error(errorText);
        }

        /// <summary>
        /// Scale for border widths; this class stores it for the platform code but does not apply
        /// it itself.
        /// </summary>
        public double BorderScaleFactor
        {
            get { return m_BorderScaleFactor; }
            set { m_BorderScaleFactor = value; }
        }


        private NLog.Logger m_nLog;

        private I_NeoBackGroundService m_NeoBackGroundService;
        /// <summary>
        /// Created through CreateNeoBackGroundService on first read.
        /// OsIndependentMainEngine_ConfigurationChanged starts it, and the waiter login and logoff
        /// handlers give it server address, polling delay and waiter id, all only while
        /// WaiterCallActivated is true.
        /// </summary>
        public I_NeoBackGroundService NeoBackGroundService
        {
            get
            {
                if (m_NeoBackGroundService == null)
                {
                    m_NeoBackGroundService = CreateNeoBackGroundService();
                }

                return m_NeoBackGroundService;
            }
        }
        /// <summary>
        /// Rejects touches on a screen that has existed IgnoreScreenOpenDelay milliseconds or less.
        /// With the default 500: 300 ms after the last change gives false, 600 ms gives true; a
        /// delay of 0 or below always gives true.
        /// </summary>
        public bool ScreenLongEnoughOpenToTouch()
        {
            TimeSpan x = DateTime.Now - LastScreenChangedTimeStamp;
            if (IgnoreScreenOpenDelay > 0)
            {
                // The comparison is strict, so exactly 500.0 ms elapsed still counts as too early.
                if (x.TotalMilliseconds > TConvertClass.IntToFloat(IgnoreScreenOpenDelay))
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            return true;
        }
        /// <summary>
        /// Upper bound for WaitForEpayResponse: 240 seconds, that is four minutes.
        /// </summary>
        const int EpayTimeoutSeconds = 240;
        /// <summary>
        /// Static and therefore shared by every engine instance: one request/response handshake per
        /// process. It starts unsignalled, so a wait before any Set runs into the timeout.
        /// </summary>
        static readonly ManualResetEventSlim s_epayResponseEvent = new ManualResetEventSlim(false);
        /// <summary>
        /// Empty means the theme file name has not been computed yet; the ThemeFileName getter
        /// fills it on first read.
        /// </summary>
        private string m_ThemeFileName = "";

        /// <summary>
        /// Arms the handshake by resetting the event. It has to run before the request goes out: if
        /// an earlier EpayResponseIsReady left the event set, the next WaitForEpayResponse would
        /// return at once without waiting for the new answer.
        /// </summary>
        public static void StartRequestLock(string context)
        {
            TLog.Info("  RequestLock / Starte Aktion " + context + "...");
            s_epayResponseEvent.Reset();

        }
        /// <summary>
        /// Signals the waiter exactly like EpayResponseIsReady; WaitForEpayResponse returns true in
        /// both cases, so a caller that must tell success from exception has to check other state.
        /// </summary>
        public static void EpayResponseException(string context)
        {
            TLog.Info("  RequestLock / EpayResponseException " + context + "...");
            s_epayResponseEvent.Set();
        }
        public static void EpayResponseIsReady(string context)
        {
            TLog.Info("  RequestLock / EpayResponseIsReady " + context + "...");
            s_epayResponseEvent.Set();
        }
        /// <summary>
        /// Blocks the calling thread until one of the two signalling methods runs or 240 seconds
        /// pass, returning true on a signal and false on timeout. Called on the UI thread it holds
        /// the interface for the whole wait.
        /// </summary>
        public static bool WaitForEpayResponse(string context)
        {
            TLog.Info("  RequestLock / Warte auf EPay Antwort " + context + "...");
            bool success = s_epayResponseEvent.Wait(TimeSpan.FromSeconds(EpayTimeoutSeconds));

            if (!success)
            {
                TLog.Error("  RequestLock / TIMEOUT ERROR - keine Antwort von der externen App " + context);
                return success;
            }
            TLog.Info("  RequestLock / Antwort von der externen App erhalten " + context);
            return success;
        }

        /// <summary>
        /// Keeps one level of history only: a second call before switching back loses the first
        /// saved name, so each call pairs with one SwitchBackToLastCallback.
        /// </summary>
        public void RememberCurrentCallbackForLaterAndSwithToNewOne(string newcallbackname)
        {
            LastActiveCallbackName = ActiveCallbackName;
            ActiveCallbackName = newcallbackname;
        }

        /// <summary>
        /// Restores the saved name and empties the slot; calling it twice in a row leaves
        /// ActiveCallbackName as the empty string.
        /// </summary>
        public void SwitchBackToLastCallback()
        {
            ActiveCallbackName = LastActiveCallbackName;
            LastActiveCallbackName = "";
        }
        /// <summary>
        /// Process-wide engine reference; static helpers and many instance methods reach settings,
        /// POS system and slots through it rather than through this.
        /// </summary>
        static OsIndependentMainEngine m_GlobEngine = null;
        /// <summary>
        /// Has to run before GetPosSystem or InitNlogLog, since both read settings through
        /// GlobEngine.AppSettings and would dereference a null engine.
        /// </summary>
        public static void SetEngine(OsIndependentMainEngine engine)
        {
            m_GlobEngine = engine;
        }
        /// <summary>
        /// Readable by everyone; derived classes may also assign through the protected setter,
        /// which does the same as SetEngine.
        /// </summary>
        public static OsIndependentMainEngine GlobEngine
        {
            get
            {
                return m_GlobEngine;
            }
            protected set
            {
                m_GlobEngine = value;
            }
        }
        /// <summary>
        /// Created on first read; InitCategoryStatesWithDefaultValues asks it which categories and
        /// states exist.
        /// </summary>
        private CategoryStateCacheClass m_CategoryStateCache;
        public CategoryStateCacheClass CategoryStateCache
        {
            get
            {
                if (m_CategoryStateCache == null)
                {
                    m_CategoryStateCache = new CategoryStateCacheClass();
                }
                return m_CategoryStateCache;
            }
        }
        private DrawAreaCacheClass m_DrawAreaCache;
        public DrawAreaCacheClass DrawAreaCache
        {
            get
            {
                if (m_DrawAreaCache == null)
                {
                    m_DrawAreaCache = new DrawAreaCacheClass();
                }
                return m_DrawAreaCache;
            }
        }

        /// <summary>
        /// Marks that the next result reaching EvalueSoftpayResult or EvalueBlueCodeResult belongs
        /// to the first leg of a two-step void; both handlers clear it on every result, so at most
        /// one tip void is chained per void.
        /// </summary>
        public bool DoingFirstVoidTrasaction = false;
        /// <summary>
        /// Outcome of the last card action as decided by the Evalue* methods and SendElpayAnswer;
        /// EvalueSoftpayResult combines it with FehlerCode1 to choose the first argument of
        /// CallBackDoExternalDeviceData.
        /// </summary>
        protected bool FunctionResult = false;

        /// <summary>
        /// Action in progress; CallbackDoElpayBase sets it after the credential check, and
        /// InitElpayAnswer reads PrinterId, Amount and Action from it, so it must be set before an
        /// Evalue* method runs.
        /// </summary>
        public ElpayActionClass CurrentElpayAction;
        private ElpayAnswerClass m_ElpayAnswer;

        /// <summary>
        /// One answer object created on first read and reused for every transaction;
        /// InitElpayAnswer and SendElpayAnswer overwrite its fields rather than creating a new one,
        /// so a held reference changes with the next transaction.
        /// </summary>
        public ElpayAnswerClass ElpayAnswer
        {
            get
            {
                if (m_ElpayAnswer == null)
                {
                    m_ElpayAnswer = new ElpayAnswerClass();
                }

                return m_ElpayAnswer;
            }
        }



        /// <summary>
        /// Each flag makes its Connect method idempotent; there is no EPay disconnect, so the EPay
        /// handlers stay attached once ConnectEPaySignals has run.
        /// </summary>
        private bool EPaySignalsConnected = false;
        private bool BatterySignalsConnected = false;

        /// <summary>
        /// Attaches the three EPay result handlers once; OsIndependentMainEngine_CallbackDoEPay
        /// calls it for every transaction, and without the flag each call would add another copy of
        /// every handler.
        /// </summary>
        private void ConnectEPaySignals()
        {
            if (!EPaySignalsConnected)
            {
                EPay.EPayFinished += EPay_EPayFinished;
                EPay.ShowDisplay += EPay_ShowDisplay;
                EPay.CalcSpoolerFinished += EPay_CalcSpoolerFinished;
                EPaySignalsConnected = true;
            }
        }
        /// <summary>
        /// Subscribes to battery changes once; DisconnectBatterySignals undoes it and allows a
        /// later reconnect.
        /// </summary>
        public void ConnectBatterySignals()
        {
            if (!BatterySignalsConnected)
            {
                GlobBatteryModule.BatteryStateChanged += GlobBatteryModule_BatteryStateChanged;
                BatterySignalsConnected = true;
            }
        }
        public void DisconnectBatterySignals()
        {
            if (BatterySignalsConnected)
            {
                GlobBatteryModule.BatteryStateChanged -= GlobBatteryModule_BatteryStateChanged;
                BatterySignalsConnected = false;
            }
        }
        /// <summary>
        /// Writes the state text and the percentage as a decimal string (87 becomes "87") into the
        /// GUI variables, on whatever thread the battery module raises the event.
        /// </summary>
        private void GlobBatteryModule_BatteryStateChanged(int percentage, string batteryState)
        {
            GuiVariables.SetBatteryState(batteryState);
            GuiVariables.SetBatteryPercentage(percentage.ToString());

        }

        /// <summary>
        /// Handles the spooler lookup started by CallEPay. Everything runs inside InvokeUI because
        /// the result comes from background work; the outcome is a direct payment call, a device
        /// selection list, or an error answer that ends the transaction.
        /// </summary>
        private void EPay_CalcSpoolerFinished(EPayImplementationClass.CalcSpoolerResultClass Result)
        {
            InvokeUI(() =>
            {

                if (Result.Ok == true)
                {
                    // Exactly one device: its terminal becomes current and the stored PosRequest
                    // is sent to it directly. Any other count, zero included, goes to the
                    // selection list below.
                    if (Result.EpaySpoolerDeviceList.Count == 1)
                    {


                        // Looked up by device id so CalcEpayParams sees the right terminal type in
                        // CallEPay; a null lookup leaves CurrentEPayTerminal null and CallEPay
                        // then uses HandleCallback with that id.
                        UniversalPosWrapper.EpayTerminalClass currentepayterminal = GetPosSystem().DataDicts.GetEpayTerminal(Result.EpaySpoolerDeviceList[0].Id);
                        GlobEngine.EPay.CurrentEPayTerminal = currentepayterminal;
                        CallEPay(Result.EpaySpoolerDeviceList[0].Id, Result.PosRequest);
                    }
                    else
                    {

                        // Offers every returned device in a cancellable list; the current
                        // ActiveCallbackName is handed over as the last callback so it can be
                        // restored after the selection.
                        ConstraintClass NewConstraint = new ConstraintClass();
                        NewConstraint.CancelAllowed = true;
                        NewConstraint.PossibleElements = new List<IListViewItem>();
                        foreach (EPaySpoolerDevicesClass device in Result.EpaySpoolerDeviceList)
                        {
                            NewConstraint.PossibleElements.Add(new EPaySpoolerDeviceClass(device));
                        }

                        OsIndependentMainEngine_CallbackRequestConstraint("EPay Device wählen", NewConstraint, "EPay_SelectEPayDevice", ActiveCallbackName);



                    }
                }
                else
                {
                    // Failure: an answer with error -1 and the spooler message is built so the POS
                    // side still receives the usual requestexternaldevicedata callback; the
                    // sub-screen closes first and the card module is marked inactive last, which
                    // also starts its 10-second grace window.
                    EPayPosAnswerClass tempanswer = new EPayPosAnswerClass();
                    tempanswer.FillEpayError(-1, Result.Message);
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenclose.ToString());
                    ElpayAnswerClass NewElpayAnswer = GenerateElpayAnswerFromEPayAnswer(tempanswer);
                    GetPosSystem().CallBackDoExternalDeviceData(true, tempanswer, NewElpayAnswer, "requestexternaldevicedata");
                    SetCreditCardModulActive(false, "EPay_CalcSpoolerFinished", PossibleActiveCreditCardTransaction.none);
                }




            });
        }

        /// <summary>
        /// Splits each receipt string at '\n' into its own list of lines and appends one list per
        /// receipt. Example: ["A\nB", "C"] adds [["A","B"],["C"]]; an empty source adds nothing, an
        /// empty string adds a list with one empty line.
        /// </summary>
        private static void AddListOfSourceReceiptsToTarget(ref List<List<string>> TargetReceiptList, List<string> SourceReceipt)
        {
            foreach (string item in SourceReceipt)
            {
                List<string> tempReceipt = new List<string>();
                foreach (string line in item.Split('\n'))
                {
                    tempReceipt.Add(line);
                }
                TargetReceiptList.Add(tempReceipt);
            }

        }


        /// <summary>
        /// Converts an EPay answer into the ElpayAnswerClass that CallBackDoExternalDeviceData
        /// expects, merging merchant and customer receipts in the configured order. Static, yet it
        /// reads the configuration through GlobEngine, so the engine has to be set.
        /// </summary>
        public static ElpayAnswerClass GenerateElpayAnswerFromEPayAnswer(EPayPosAnswerClass Result)
        {
            // The receipt number arrives as text and is converted here, while the trace number is
            // passed on as a string.
            int ReceiptNumber = TConvertClass.StringToInt(Result.ReceiptNumber);

            List<List<string>> Receiptlist = new List<List<string>>();
            // Merchant copies first puts every merchant receipt ahead of every customer receipt:
            // merchant [M] with customer [C1, C2] gives [M, C1, C2], otherwise [C1, C2, M].
            if (GlobEngine.GetPosSystem().TerminalConfiguration.GetMerchantCopiesFirst())
            {
                AddListOfSourceReceiptsToTarget(ref Receiptlist, Result.MerchantReceipts);
                AddListOfSourceReceiptsToTarget(ref Receiptlist, Result.Receipts);
            }
            else
            {
                AddListOfSourceReceiptsToTarget(ref Receiptlist, Result.Receipts);
                AddListOfSourceReceiptsToTarget(ref Receiptlist, Result.MerchantReceipts);
            }


            // The raw EPay answer is passed as the last argument, so later code still has the
            // unconverted result.
            ElpayAnswerClass NewElpayAnswer = new ElpayAnswerClass(Result.ErrorNumber, Result.ErrorDetailNumber, Result.ErrorText, Result.ErrorDetailText, Result.CardType, ReceiptNumber, Result.TraceNumber, Receiptlist, Result);

            return NewElpayAnswer;

        }
        /// <summary>
        /// Final answer of a terminal transaction. UI work is handed to InvokeUI because the answer
        /// comes from the background payment work; UID-read requests become slot calls instead of a
        /// payment callback.
        /// </summary>
        private void EPay_EPayFinished(EPayPosAnswerClass Result)
        {
            InvokeUI(() =>
            {

                // The card module is released and the sub-screen closed before the answer is
                // evaluated, so anything the answer triggers already sees the module as inactive
                // (apart from the 10-second grace window).
                SetCreditCardModulActive(false, "EPay_EPayFinished", PossibleActiveCreditCardTransaction.none);
                SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenclose.ToString());

                // A ReadUidCommand answer is no payment: its TraceNumber field carries a slot
                // template and its CardNumber the UID that was read.
                if (Result.CardType == EpayRequestClass.PossibleCardType.ReadUidCommand.ToString())
                {
                    if (Result.ErrorNumber == 0)
                    {
                        // UUID and REVERTID placeholders in the template receive the UID and its
                        // byte-reversed form, and the result runs as slot code.
                        string sourcestring = UUIDReplacer(Result.TraceNumber, Result.CardNumber);
                        GlobEngine.SlotEngine.ExecuteFunction(sourcestring);
                    }
                    else
                    {
                        // Error text layout: ErrorNumber 5, ErrorDetailNumber 12 and texts "Fail"
                        // and "Card" give onshowerror@5.(512)|Fail|Card; the two numbers are
                        // joined as text, not added.
                        string sourcestring = Slots.PossibleSlots.onshowerror.ToString() + $"@{Result.ErrorNumber}.({Result.ErrorNumber}{Result.ErrorDetailNumber})|{Result.ErrorText}|{Result.ErrorDetailText}";
                        GlobEngine.SlotEngine.ExecuteFunction(sourcestring);
                    }
                }
                else
                {
                    // Every other card type is a payment answer and goes back to the POS system as
                    // requestexternaldevicedata with true as first argument.
                    ElpayAnswerClass NewElpayAnswer = GenerateElpayAnswerFromEPayAnswer(Result);
                    GetPosSystem().CallBackDoExternalDeviceData(true, Result, NewElpayAnswer, "requestexternaldevicedata");
                }
            });
            // Holds the thread that raised EPayFinished for one second after the UI work was
            // handed to InvokeUI.
            Thread.Sleep(1000);


        }
        /// <summary>
        /// Copies terminal status text into the GUI; OsIndependentMainEngine_CallbackDoEPay also
        /// calls it directly with "Initialize" when a transaction starts.
        /// </summary>
        private void EPay_ShowDisplay(string MessageString)
        {
            InvokeUI(() =>
            {
                GuiVariables.SetEpayStatusTextValue(MessageString);

            });

        }
        public EPayImplementationClass m_EPay;
        /// <summary>
        /// Created on first read with server, port and protocol taken from the terminal
        /// configuration at that moment; later configuration changes do not rebuild it, so new
        /// endpoint values apply only after m_EPay is replaced.
        /// </summary>
        public EPayImplementationClass EPay
        {
            get
            {




                if (m_EPay == null)
                {
                    string Server = GetPosSystem().TerminalConfiguration.GetEPayServer();
                    int Port = GetPosSystem().TerminalConfiguration.GetEpayPort();
                    int Protocol = GetPosSystem().TerminalConfiguration.GetEPayProtocol();

                    m_EPay = new EPayImplementationClass(Server, Port, Protocol);

                }
                return m_EPay;
            }
        }

        /// <summary>
        /// Implementations CallEPay uses for terminals driven directly from this device rather than
        /// through a spooler; both exist from construction.
        /// </summary>
        public LocalEPayImplementation localEpay = new LocalEPayImplementation();
        public VrPaymentImplementation vrPay = new VrPaymentImplementation();

        /// <summary>
        /// Resets the shared answer to an empty result and copies printer, amount and action from
        /// CurrentElpayAction, which therefore must already be set.
        /// </summary>
        private void InitElpayAnswer()
        {
            ElpayAnswer.FehlerText1 = "";
            ElpayAnswer.FehlerText2 = "";
            ElpayAnswer.FehlerCode1 = 0;
            ElpayAnswer.FehlerCode2 = 0;
            ElpayAnswer.BelegNr = 0;
            ElpayAnswer.TraceNr = "";
            ElpayAnswer.Belegdaten.Clear();
            ElpayAnswer.KartenArt = "";
            ElpayAnswer.OriginalEpayAnswer = null;
            ElpayAnswer.PrinterId = CurrentElpayAction.PrinterId;
            ElpayAnswer.TransactionAmount = CurrentElpayAction.Amount;
            ElpayAnswer.BelegAction = CurrentElpayAction.Action;

        }



        // Ueberfuehrt den Sofpay Response in ein ElpayAnswer der fuers Hauptprogramm
        // alles vorbereitet um es zu senden.
        public void EvalueSoftpayResult(SoftpayAnswerResult Result)
        {
            // Resetting first keeps trace number, receipts and card type of the previous
            // transaction out of this answer.
            InitElpayAnswer();

            // die Felder sind nicht vorhanden auf IOS
            if (Result.transaction != null)
            {
                // Trace number and card scheme come from the transaction when there is one;
                // otherwise they stay empty from InitElpayAnswer.
                ElpayAnswer.TraceNr = Result.transaction?.RequestId;
                ElpayAnswer.KartenArt = Result.transaction?.Aid.Scheme;
            }


            // Copies every entry of PayformMappingDict into the answer through SetKartenSubTyp,
            // key and mapped number unchanged.
            foreach (string SubType in CurrentElpayAction.PayformMappingDict.Keys)
            {
                int SubTypeText = CurrentElpayAction.PayformMappingDict[SubType];
                ElpayAnswer.SetKartenSubTyp(SubType, SubTypeText);
            }


            // Error code 0 is the only success; it is reported as codes 0/0 with fixed OK texts.
            if (Result.errorcode == 0) // Keinen Fehler --> alles OK
            {
                ElpayAnswer.FehlerCode1 = 0;
                ElpayAnswer.FehlerCode2 = 0;
                ElpayAnswer.FehlerText1 = "OK";
                ElpayAnswer.FehlerText2 = "Transaction Approved";

                FunctionResult = true;
            }
            else
            {

                // Failures always carry FehlerCode1 = -1 and the provider code in FehlerCode2, so
                // errorcode 42 becomes -1/42. Texts come from the transaction's state and
                // description when present, otherwise both hold errortext.
                ElpayAnswer.FehlerCode1 = -1;
                ElpayAnswer.FehlerCode2 = Result.errorcode;

                // die Felder sind nicht vorhanden auf IOS
                if (Result.transaction != null)
                {

                    ElpayAnswer.FehlerText1 = Result.transaction.State.ToString();
                    ElpayAnswer.FehlerText2 = Result.transaction.ToString();

                }
                else
                {
                    ElpayAnswer.FehlerText1 = Result.errortext;
                    ElpayAnswer.FehlerText2 = Result.errortext;
                }
                FunctionResult = false;
            }

            // ReceiptString muss als List<<List<String>> zurueck gegeben werden



            ElpayAnswer.Belegdaten.Clear();
            // An empty receipt string leaves Belegdaten empty; otherwise the whole string becomes
            // one receipt split into lines, "A\nB" giving [["A","B"]].
            if (Result.receiptString != "")
            {
                List<string> receiptlines = Result.receiptString.Split("\n").ToList();
                ElpayAnswer.Belegdaten.Add(receiptlines);
            }




            // Nach dem ersten Storno wird der Storno des Trinkgelds gestartet
            if (CurrentElpayAction.Action == ElpayActionClass.PossibleAction.VOID && DoingFirstVoidTrasaction && CurrentElpayAction.TraceNr2.Length > 0 && ElpayAnswer.FehlerCode1 == 0)
            {

                // Second leg of a void: the main void succeeded and a tip trace number exists, so
                // the tip is voided as its own transaction whose result returns into this method.
                // Clearing the flag first sends that second result into the else branch, which
                // completes the operation.
                DoingFirstVoidTrasaction = false;
                CreditCardModulTipVoidIsActive = true;
                if (SoftPayDoVoidAsRefund)
                {
                    // Refund mode books the tip as a negative amount: TipAmount 250 is sent as
                    // -250.
                    SoftpayDoPayOrTip(-CurrentElpayAction.TipAmount, "RescueTip", "Retten Tip", CurrentElpayAction.PrinterWidth);
                }
                else
                {
                    SoftpayDoVoid(CurrentElpayAction.TraceNr2, "Storno Tip", CurrentElpayAction.PrinterWidth);

                }
            }
            else
            {
                // Final result (single transaction, failed first void, or the tip leg): the UI is
                // reactivated and the answer handed to the POS system.
                DoingFirstVoidTrasaction = false;
                TLog.Info("Antwort von Softpay angekommen. Aktiviere die UI wieder");
                ActivateUi();

                if (!FunctionResult && ElpayAnswer.FehlerCode1 == 0)
                {
                    GetPosSystem().CallBackDoExternalDeviceData(false, ElpayAnswer.OriginalEpayAnswer, ElpayAnswer, "requestexternaldevicedata");
                }
                else
                {
                    GetPosSystem().CallBackDoExternalDeviceData(true, ElpayAnswer.OriginalEpayAnswer, ElpayAnswer, "requestexternaldevicedata");
                }
                // Released last, so GetCreditCardModulActive reports busy until the answer has
                // been delivered, and for the 10-second grace window after that.
                SetCreditCardModulActive(false, "EvalueSoftpayResult", PossibleActiveCreditCardTransaction.none);
            }
        }
        /// <summary>
        /// Maps a barcode-payment result onto the shared answer in the same way as
        /// EvalueSoftpayResult, with its own success rule and a chained tip void through
        /// BlueCodeDoVoid.
        /// </summary>
        public void EvalueBlueCodeResult(BlueCodeBaseClass.BlueCodeAnswerResult Result)
        {
            InitElpayAnswer();

            if (Result.payment != null)
            {
                ElpayAnswer.TraceNr = Result.payment.acquirer_tx_id;
                ElpayAnswer.KartenArt = Result.payment.scheme;
            }


            foreach (string SubType in CurrentElpayAction.PayformMappingDict.Keys)
            {
                int SubTypeText = CurrentElpayAction.PayformMappingDict[SubType];
                ElpayAnswer.SetKartenSubTyp(SubType, SubTypeText);
            }

            // Success needs all three conditions: result "OK", a payment object, and a payment
            // state equal to the APPROVED status name; result "OK" with any other state is a
            // failure.
            if ((Result.result == "OK") && (Result.payment != null) && (Result.payment.state == BlueCodeDefintions.StatusCodes.APPROVED.ToString()))
            {
                ElpayAnswer.FehlerCode1 = 0;
                ElpayAnswer.FehlerCode2 = 0;
                ElpayAnswer.FehlerText1 = "OK";
                ElpayAnswer.FehlerText2 = "Transaction Approved";

                FunctionResult = true;
            }
            else
            {
                // Failures are reported as 1/1; texts come from payment state and slip note, or
                // from error_code and result when no payment object exists.
                ElpayAnswer.FehlerCode1 = 1;
                ElpayAnswer.FehlerCode2 = 1;
                if (Result.payment != null)
                {
                    ElpayAnswer.FehlerText1 = Result.payment.state;
                    ElpayAnswer.FehlerText2 = Result.payment.slip_note;
                }
                else
                {
                    ElpayAnswer.FehlerText1 = Result.error_code;
                    ElpayAnswer.FehlerText2 = Result.result;
                }
                FunctionResult = false;
            }

            // This result carries no receipt, so Belegdaten stays empty.
            ElpayAnswer.Belegdaten.Clear();


            // Nach dem ersten Storno wird der Storno des Trinkgelds gestartet
            if (CurrentElpayAction.Action == ElpayActionClass.PossibleAction.VOID && DoingFirstVoidTrasaction && CurrentElpayAction.TraceNr2.Length > 0 && ElpayAnswer.FehlerCode1 == 0)
            {
                // Same chaining as in EvalueSoftpayResult: the flag is cleared before the tip void
                // starts, so the tip's own result is treated as the last one.
                DoingFirstVoidTrasaction = false;
                CreditCardModulTipVoidIsActive = true;
                BlueCodeDoVoid(CurrentElpayAction.TraceNr2, "Storno Tip");
            }
            else
            {
                DoingFirstVoidTrasaction = false;
                throw new Exception("Bluecode isn't supported anymore");
            }

        }
        /// <summary>
        /// Reports a result that did not come from a terminal answer, such as validation errors and
        /// unsupported actions. A failure with code 0 becomes 999 so it cannot read as success:
        /// (false, 0, "x") reports 999/999, (true, 0, "x") reports 0/0.
        /// </summary>
        public void SendElpayAnswer(bool functionresult, int fehlercode, string fehlertext)
        {
            EPayPosAnswerClass tempanswer = new EPayPosAnswerClass();

            if (!functionresult && fehlercode == 0)
            {
                fehlercode = 999;
            }


            tempanswer.FillEpayError(fehlercode, fehlertext);
            ElpayAnswer.FehlerText1 = fehlertext;
            ElpayAnswer.FehlerText2 = fehlertext;
            ElpayAnswer.FehlerCode1 = fehlercode;
            ElpayAnswer.FehlerCode2 = fehlercode;
            ElpayAnswer.BelegNr = 0;
            ElpayAnswer.TraceNr = "";
            ElpayAnswer.Belegdaten.Clear();
            ElpayAnswer.KartenArt = "";
            ElpayAnswer.OriginalEpayAnswer = null;
            FunctionResult = functionresult;
            // Unlike InitElpayAnswer this accepts a missing action and fills neutral printer,
            // amount and action values.
            if (CurrentElpayAction != null)
            {
                ElpayAnswer.PrinterId = CurrentElpayAction.PrinterId;
                ElpayAnswer.TransactionAmount = CurrentElpayAction.Amount;
                ElpayAnswer.BelegAction = CurrentElpayAction.Action;
            }
            else
            {
                ElpayAnswer.PrinterId = "";
                ElpayAnswer.TransactionAmount = 0;
                ElpayAnswer.BelegAction = UniversalPosWrapper.ElpayActionClass.PossibleAction.undefined;
            }
            // The first argument is true whatever functionresult was; the outcome travels in the
            // error codes and in FunctionResult.
            GetPosSystem().CallBackDoExternalDeviceData(true, tempanswer, ElpayAnswer, "requestexternaldevicedata");
            SetCreditCardModulActive(false, "SendElpayAnswer", PossibleActiveCreditCardTransaction.none);
        }

        /// <summary>
        /// Platform factories; the lazy properties call them the first time they find their backing
        /// field empty.
        /// </summary>
        public abstract FireBaseWrapperClass CreateFireBaseWrapperClass();

        public abstract I_NeoBackGroundService CreateNeoBackGroundService();

        /// <summary>
        /// Trims and upper-cases before comparing with the BLUECODELIVE enum name, so "
        /// bluecodelive " also counts.
        /// </summary>
        protected bool IsBlueCodeReal(string ProviderMode)
        {
            return ProviderMode.Trim().ToUpper() == BlueCodeDefintions.ModemodesEnum.BLUECODELIVE.ToString();
        }

        /// <summary>
        /// Reason stored alongside the card-module busy flag; in this class only none and epay are
        /// ever set.
        /// </summary>
        public enum PossibleActiveCreditCardTransaction
        {
            none = 0, epay, worldline, softpay
        }
        /// <summary>
        /// One-shot request: the next TableArchived event closes all tables and clears the flag
        /// again.
        /// </summary>
        public bool CloseAllTablesWhenTableIsArchived = false;
        /// <summary>
        /// Busy flag for a running card transaction, read through GetCreditCardModulActive and
        /// written only through SetCreditCardModulActive.
        /// </summary>
        private bool m_CreditCardModulIsActive = false;
        /// <summary>
        /// Set by EvalueSoftpayResult and EvalueBlueCodeResult when they start the tip leg of a
        /// void.
        /// </summary>
        public bool CreditCardModulTipVoidIsActive = false;
        private PossibleActiveCreditCardTransaction m_ActiveCreditCardTransaction = PossibleActiveCreditCardTransaction.none;
        public abstract Adyen.Model.TerminalApi.SaleToPOIResponse StartLocalTapToPay(Adyen.Model.TerminalApi.Message.SaleToPOIRequest saletopoimessage);
        public abstract void ShowProgressBar();
        public abstract void RemoveProgressBar();
        /// <summary>
        /// Runs the action on the UI thread; the EPay handlers wrap their work in it because their
        /// events can come from the pool threads started by DoWorkInBackground.
        /// </summary>
        public abstract void InvokeUI(Action a);
        protected abstract void BlueCodeDoPayOrTip(int Amount, string Barcode);
        protected abstract void BlueCodeDoVoid(string TraceNr, string StornoKennzeichen);
        protected abstract void SoftpayDoPayOrTip(int Amount, string YourReference, string SubjectString, int PrinterWidth);
        protected abstract void SoftpayDoVoid(string TraceNr, string StornoKennzeichen, int PrinterWidth);
        public abstract void TerminateProgramNow();
        public abstract void ShowWifiSettings();
        public abstract void ShowBluetoothSettings();
        public abstract void StartProgram(I_OsIndependentGuiContainer rootwindow);
        /// <summary>
        /// Called with false by DeactivateUi and with true by ActivateUi.
        /// </summary>
        protected abstract void SetUiVisible(bool visible);
        protected abstract void OsIndependentMainEngine_CallbackDoElpay(ElpayActionClass ElpayAction);
        protected abstract void OsIndependentMainEngine_CallbackAskElpay(ElpayInfoClass ElpayInfo);
        public abstract void BuzzVibrate();
        public abstract void AlertDevice();
        public abstract void ThemeLoaded(XmlDocument Doc);
        public abstract string GetProgramPlattformString();
        public abstract OsIndependBaseTheme GetTheme();
        public abstract void UpdateApp();
        /// <summary>
        /// Dispatches an Elpay action to the payment method configured for its payform. Payforms
        /// recognised by IsBlueCodeAction or IsSoftpayAction need merchant credentials; a payform
        /// matched by neither only logs an error and returns.
        /// </summary>
        protected void CallbackDoElpayBase(UniversalPosWrapper.ElpayActionClass ElpayAction)
        {
            // An empty merchant identifier or secret ends the call with error -6 before any
            // payment method runs.
            if (GetPosSystem().TerminalConfiguration.IsBlueCodeAction(ElpayAction.PayformId) || GetPosSystem().TerminalConfiguration.IsSoftpayAction(ElpayAction.PayformId))
            {
                if (ElpayAction.MerchantIdentifier.Length == 0 || ElpayAction.MerchantSecret.Length == 0)
                {
                    SendElpayAnswer(false, -6, "Merchantidentifier or Merchantsecret is Empty!");
                    return;
                }
            }
            // Stored before dispatch because the Evalue* methods that receive the asynchronous
            // result read amount, printer and trace numbers from it.
            CurrentElpayAction = ElpayAction;
            switch (ElpayAction.Action)
            {
                case UniversalPosWrapper.ElpayActionClass.PossibleAction.PAY:
                    // For PAY and TIP the barcode method receives Track1 as the scanned code; TIP
                    // differs from PAY only in the reference and subject texts.
                    if (GetPosSystem().TerminalConfiguration.IsBlueCodeAction(ElpayAction.PayformId))
                    {
                        BlueCodeDoPayOrTip(ElpayAction.Amount, ElpayAction.Track1);
                    }
                    else if (GetPosSystem().TerminalConfiguration.IsSoftpayAction(ElpayAction.PayformId))
                    {
                        SoftpayDoPayOrTip(ElpayAction.Amount, "Pay", "Zahlung", ElpayAction.PrinterWidth);
                    }
                    else
                    {
                        // No answer goes back on this path, so the POS side receives no
                        // requestexternaldevicedata callback for the action.
                        TLog.Error("Payworks is depreceated and was removed");
                        return;
                    }
                    break;
                case UniversalPosWrapper.ElpayActionClass.PossibleAction.TIP:
                    if (GetPosSystem().TerminalConfiguration.IsBlueCodeAction(ElpayAction.PayformId))
                    {
                        BlueCodeDoPayOrTip(ElpayAction.Amount, ElpayAction.Track1);
                    }
                    else if (GetPosSystem().TerminalConfiguration.IsSoftpayAction(ElpayAction.PayformId))
                    {
                        SoftpayDoPayOrTip(ElpayAction.Amount, "Tip", "Tip", ElpayAction.PrinterWidth);
                    }
                    else
                    {
                        TLog.Error("Payworks is depreceated and was removed");
                        return;
                    }
                    break;
                case UniversalPosWrapper.ElpayActionClass.PossibleAction.VOID:
                    if (GetPosSystem().TerminalConfiguration.IsBlueCodeAction(ElpayAction.PayformId))
                    {
                        // The main void uses TraceNr; the tip's TraceNr2 is voided later from the
                        // result handler.
                        BlueCodeDoVoid(ElpayAction.TraceNr, "Storno");
                    }
                    else if (GetPosSystem().TerminalConfiguration.IsSoftpayAction(ElpayAction.PayformId))
                    {
                        if (SoftPayDoVoidAsRefund)
                        {
                            // Refund mode books the void as a negative payment: Amount 1200 is
                            // sent as -1200.
                            SoftpayDoPayOrTip(-ElpayAction.Amount, "Rescue", "Retten", ElpayAction.PrinterWidth);
                        }
                        else
                        {
                            SoftpayDoVoid(ElpayAction.TraceNr, "Storno", ElpayAction.PrinterWidth);

                        }
                    }
                    else
                    {
                        TLog.Error("Payworks is depreceated and was removed");
                        return;
                    }
                    break;
                case UniversalPosWrapper.ElpayActionClass.PossibleAction.TURNOVER:
                case UniversalPosWrapper.ElpayActionClass.PossibleAction.DIAGNOSE:
                    // Turnover and diagnose are acknowledged as successful without contacting any
                    // terminal, carrying the not-supported text.
                    SendElpayAnswer(true, 0, "Diagnose or Turnover not supported");
                    break;
                default:
                    // Unknown actions fail; because the code is 0, SendElpayAnswer reports them as
                    // 999.
                    SendElpayAnswer(false, 0, "unknown Action:" + ElpayAction.Action.ToString());
                    break;
            }

        }
        /// <summary>
        /// Returns a new list on each call holding StartScreen and Settings, so callers may modify
        /// it.
        /// </summary>
        public List<PossibleProgramState> NonWorkingStates()
        {
            List<PossibleProgramState> NonWorkingStates = new List<PossibleProgramState>();
            NonWorkingStates.Add(PossibleProgramState.StartScreen);
            NonWorkingStates.Add(PossibleProgramState.Settings);
            return NonWorkingStates;
        }

        protected abstract OsIndependentNfcReader CreateNfcReaderInstance();
        private OsIndependentNfcReader m_GlobNfcReader;
        /// <summary>
        /// Stays null while AppSettings.UseNfc is false and is created on the first read after it
        /// turns true; callers must handle null, as ConnectScannerSignals does.
        /// </summary>
        public OsIndependentNfcReader GlobNfcReader
        {
            get
            {
                if (m_GlobNfcReader == null && AppSettings.UseNfc)
                {
                    m_GlobNfcReader = CreateNfcReaderInstance();
                }

                return m_GlobNfcReader;
            }
        }

        protected abstract OsIndependentMsrReader CreateMsrReaderInstance();
        private OsIndependentMsrReader m_GlobMsrReader = null;

        /// <summary>
        /// Created on first read; ConnectScannerSignals attaches the swipe handler to it.
        /// </summary>
        public OsIndependentMsrReader GlobMsrReader
        {
            get
            {
                if (m_GlobMsrReader == null)
                {
                    m_GlobMsrReader = CreateMsrReaderInstance();
                }
                return m_GlobMsrReader;
            }
        }

        protected abstract OsIndependentBasePayment CreateOsIndependentLocalPayment();
        private OsIndependentBasePayment m_GlobOsIndependentLocalPayment = null;

        public OsIndependentBasePayment GlobOsIndependentLocalPayment
        {
            get
            {
                if (m_GlobOsIndependentLocalPayment == null)
                {
                    m_GlobOsIndependentLocalPayment = CreateOsIndependentLocalPayment();
                }
                return m_GlobOsIndependentLocalPayment;
            }
        }

        protected abstract OsIndependentBatteryModule CreateBatteryModule();
        private OsIndependentBatteryModule m_GlobBatteryModule = null;

        /// <summary>
        /// Created on first read; ConnectBatterySignals subscribes to its BatteryStateChanged
        /// event.
        /// </summary>
        public OsIndependentBatteryModule GlobBatteryModule
        {
            get
            {
                if (m_GlobBatteryModule == null)
                {
                    m_GlobBatteryModule = CreateBatteryModule();
                }
                return m_GlobBatteryModule;
            }
        }



        protected abstract OsIndependentNetworkStatusCheck CreateNetworkStatusCheckInstance();
        private OsIndependentNetworkStatusCheck m_GlobNetworkStatusCheck = null;
        /// <summary>
        /// Like GlobNfcReader, null while AppSettings.CheckNetworkConnectivity is false;
        /// ConnectConnectivitySignals then leaves its flag unset, so a later call can still attach
        /// once the check is enabled.
        /// </summary>
        public OsIndependentNetworkStatusCheck GlobNetworkStatusCheck
        {
            get
            {
                if ((m_GlobNetworkStatusCheck == null) && (AppSettings.CheckNetworkConnectivity))
                {
                    m_GlobNetworkStatusCheck = CreateNetworkStatusCheckInstance();
                }
                return m_GlobNetworkStatusCheck;
            }
        }

        protected abstract OsIndependentKeyboard CreateKeyboardInstance();
        private OsIndependentKeyboard m_GlobKeyboard = null;
        /// <summary>
        /// The setter allows replacing the keyboard; assigning null makes the next read build a new
        /// one through CreateKeyboardInstance.
        /// </summary>
        public OsIndependentKeyboard GlobKeyboard
        {
            get
            {
                if (m_GlobKeyboard == null)
                {
                    m_GlobKeyboard = CreateKeyboardInstance();
                }
                return m_GlobKeyboard;
            }
            set
            {
                m_GlobKeyboard = value;
            }
        }

        protected abstract OsIndependetTorch CreateTorchInstance();
        private OsIndependetTorch m_GlobTorch = null;
        /// <summary>
        /// Same replace-or-recreate behaviour as GlobKeyboard.
        /// </summary>
        public OsIndependetTorch GlobTorch
        {
            get
            {
                if (m_GlobTorch == null)
                {
                    m_GlobTorch = CreateTorchInstance();
                }
                return m_GlobTorch;
            }
            set
            {
                m_GlobTorch = value;
            }
        }


        protected abstract OsIndependentScanner CreateScannerInstance();
        private OsIndependentScanner m_GlobScanner;
        /// <summary>
        /// Created on first read; its CurrentContext decides what GlobScanner_ScannedItem does with
        /// a scan.
        /// </summary>
        public OsIndependentScanner GlobScanner
        {
            get
            {
                if (m_GlobScanner == null)
                {
                    m_GlobScanner = CreateScannerInstance();
                }
                return m_GlobScanner;
            }
        }

        protected abstract LocalDevicePrinter CreatePrinterInstance();
        private LocalDevicePrinter m_GlobPrinter;
        /// <summary>
        /// Created on first read; GetPosSystem copies AppSettings.PrinterName into its DeviceName
        /// when the POS connection is built, and InitPrinterScreen lists its device names.
        /// </summary>
        public LocalDevicePrinter GlobPrinter
        {
            get
            {
                if (m_GlobPrinter == null)
                {
                    m_GlobPrinter = CreatePrinterInstance();
                }
                return m_GlobPrinter;
            }
        }

        private CreateButtonFactory m_CreateButtons;
        /// <summary>
        /// Created on first read; the constraint handler calls UpdateAskItems on it after refilling
        /// RequestItemList.
        /// </summary>
        public CreateButtonFactory CreateButtons
        {
            get
            {
                if (m_CreateButtons == null)
                {
                    m_CreateButtons = new CreateButtonFactory();
                }
                return m_CreateButtons;
            }
        }

        /// <summary>
        /// For SetProgramState the states fall into full screens, which become the stored program
        /// state, and sub-screens (the Ask* states, ErrorString, InfoString, DrawAreaScreen), which
        /// open on top without changing GetProgramState.
        /// </summary>
        public enum PossibleProgramState { StartScreen, Settings, WaiterLoginScreen, OpenTableScreen, AskNumberScreen, AskTextScreen, AskListItemScreen, AskMultiListItemScreen, AskYesNoScreen, AskHotel, AskDatabaseClient, AskSignature, ErrorString, InfoString, SplitScreen, ReportScreen, DrawAreaScreen, TableRescueScreen, AskCombi, OrderScreen };
        private PossibleProgramState m_ProgramState = PossibleProgramState.StartScreen;
        public PossibleProgramState GetProgramState()
        {
            return m_ProgramState;
        }

        /// <summary>
        /// PLU whose help texts are currently published; 0 until SetCurrentInterestingPlu runs.
        /// </summary>
        private int m_CurrentInterestingPlu = 0;

        public int GetCurrentInterestingPlu()
        {
            return m_CurrentInterestingPlu;
        }

        /// <summary>
        /// Builds the help lines of an article and publishes them through the help-text handler.
        /// Per group: a blank line before every group but the first, the group name, an underline
        /// of '=' made by FillText at the name's length, then for each text not at Prio 99 its
        /// name, a '-' underline and the text split at '|'. Group "Wine" with text "Dry" = "a|b"
        /// gives Wine, its underline, Dry, its underline, a, b.
        /// </summary>
        public void SetCurrentInterestingPlu(int plunummer)
        {
            m_CurrentInterestingPlu = plunummer;
            List<string> helptexts = new List<string>();
            // An unknown PLU yields no article, so an empty list is published and HelpTextList
            // ends up empty.
            ArticleClass defaultarticle = GetPosSystem().DataDicts.GetArticle(plunummer);
            if (defaultarticle != null)
            {

                foreach (int HelpTextGroupId in defaultarticle.HelpTextGroups)
                {
                    // Group ids without a matching group are skipped without notice.
                    HelpTextGroupClass helptextgroup = GetPosSystem().DataDicts.GetHelpTextGroup(HelpTextGroupId);
                    if (helptextgroup != null)
                    {
                        if (helptexts.Count > 0)
                        {
                            helptexts.Add("");
                        }
                        helptexts.Add(helptextgroup.Name);
                        string Underline = TConvertClass.FillText("", helptextgroup.Name.Length, '=', TConvertClass.FillStyle.FillLeft);

                        helptexts.Add(Underline);
                        foreach (HelpTextClass helptext in helptextgroup.HelpTextList)
                        {
                            // Entries with Prio 99 are left out.
                            if (helptext.Prio != 99)
                            {
                                helptexts.Add(helptext.Name);
                                string Underline2 = TConvertClass.FillText("", helptext.Name.Length, '-', TConvertClass.FillStyle.FillLeft);

                                helptexts.Add(Underline2);
                                foreach (string line in helptext.Text.Split('|').ToList())
                                {
                                    helptexts.Add(line);
                                }
                            }
                        }
                    }
                }

            }
            OsIndependentMainEngine_HelpTextChanged(helptexts);
        }






        /// <summary>
        /// Activates the screen for a program state by executing slot strings. Only StartScreen,
        /// OpenTableScreen, WaiterLoginScreen, OrderScreen, SplitScreen, TableRescueScreen and
        /// ReportScreen are stored; the other states only open a sub-screen and Settings does
        /// nothing, so GetProgramState keeps reporting the screen underneath.
        /// </summary>
        public void SetProgramState(PossibleProgramState newvalue)
        {
            switch (newvalue)
            {
                case PossibleProgramState.StartScreen:
                    GuiVariables.SetLineEditIsKeyboard(true);
                    GuiVariables.ResetLineEdit();
                    m_ProgramState = newvalue;
                    break;
                case PossibleProgramState.OpenTableScreen:
                    GuiVariables.SetLineEditIsKeyboard(false);
                    m_ProgramState = PossibleProgramState.OpenTableScreen;
                    GuiVariables.ResetLineEdit();
                    // With numeric-block table selection there is no open-table list to refresh,
                    // so only the screen-open slot runs.
                    if (GlobEngine.GetPosSystem().TerminalConfiguration.TableSelection != ConfigurationClass.PossibleTableSelection.NumericBlockSelection)
                    {
                        SlotEngine.ExecuteFunction(Slots.PossibleSlots.onrefreshlist.ToString() + "@OpenTableList");
                    }
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onscreenopen.ToString() + "@OpenTable");
                    break;
                case PossibleProgramState.WaiterLoginScreen:
                    // Waiter and table selection styles are applied before the login screen opens,
                    // so it appears in the configured style.
                    EvalueListModeFeaturesFromTerminalConfiguration();
                    GuiVariables.SetLineEditIsKeyboard(false);

                    m_ProgramState = PossibleProgramState.WaiterLoginScreen;
                    GuiVariables.ResetLineEdit();
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onscreenopen.ToString() + "@SelectWaiter");
                    break;
                // Sub-screen: the stored state and the line edit are left alone;
                // OsIndependentMainEngine_CallbackAskNumberString writes the line edit right after
                // this call.
                case PossibleProgramState.AskNumberScreen:
                    GuiVariables.SetLineEditIsKeyboard(false);
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + "@AskNumber");
                    break;
                case PossibleProgramState.AskTextScreen:
                    GuiVariables.SetLineEditIsKeyboard(true);
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + "@AskText");
                    break;
                case PossibleProgramState.AskYesNoScreen:

                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + "@AskYesNo");
                    break;
                case PossibleProgramState.AskSignature:
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + "@DrawArea");
                    break;
                case PossibleProgramState.AskHotel:
                    GuiVariables.SetLineEditIsKeyboard(true);
                    GuiVariables.ResetLineEdit();
                    // The hotel sub-screen's own state is set back to Normal every time it opens.
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onactivatestate.ToString() + "@HotelState.Normal");
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + "@AskHotel");
                    break;
                // Needs CurrentCombiInfo, since its ArticleName is read;
                // OsIndependentMainEngine_CallbackRequestCombi assigns it before switching here.
                case PossibleProgramState.AskCombi:
                    GuiVariables.SetLineEditIsKeyboard(false);
                    GuiVariables.UpdateList(OrderListStateClass.PossibleList.AskCombiList);
                    GuiVariables.SetAskCombiTitleValue(CurrentCombiInfo.ArticleName);
                    GuiVariables.ResetLineEdit();
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + "@AskCombi");
                    break;
                case PossibleProgramState.AskDatabaseClient:
                    GuiVariables.SetLineEditIsKeyboard(true);
                    GuiVariables.ResetLineEdit();
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onactivatestate.ToString() + "@ClientState.Normal");
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + "@AskClient");
                    break;
                case PossibleProgramState.AskListItemScreen:
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + "@AskListItem");
                    break;
                case PossibleProgramState.AskMultiListItemScreen:
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + "@AskMultiListItem");
                    break;
                case PossibleProgramState.ErrorString:
                    // Without a correctly loaded theme the built-in InternalErrorScreen created by
                    // InitErrorScreen opens instead of the themed Error sub-screen.
                    if (ThemeLoadedCorrectly)
                    {
                        SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + "@Error");
                    }
                    else
                    {
                        SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + "@InternalErrorScreen");
                    }

                    break;
                case PossibleProgramState.InfoString:
                    // Info has no built-in fallback: without a correctly loaded theme nothing
                    // opens.
                    if (ThemeLoadedCorrectly)
                    {
                        SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + "@Info");
                    }

                    break;
                case PossibleProgramState.OrderScreen:

                    // Like the login screen, the order screen first re-applies the list-mode
                    // styles, then resets the shift state to Small.
                    EvalueListModeFeaturesFromTerminalConfiguration();

                    m_ProgramState = PossibleProgramState.OrderScreen;
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onactivatestate.ToString() + "@ShiftState.Small");
                    GuiVariables.SetLineEditIsKeyboard(false);
                    GuiVariables.ResetLineEdit();
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onscreenopen.ToString() + "@Order");
                    break;
                case PossibleProgramState.SplitScreen:
                    m_ProgramState = PossibleProgramState.SplitScreen;
                    GuiVariables.SetLineEditIsKeyboard(false);
                    GuiVariables.ResetLineEdit();
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onscreenopen.ToString() + "@Split");
                    break;
                case PossibleProgramState.TableRescueScreen:
                    m_ProgramState = PossibleProgramState.TableRescueScreen;
                    GuiVariables.SetLineEditIsKeyboard(false);
                    GuiVariables.ResetLineEdit();
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onscreenopen.ToString() + "@TableRescue");
                    break;
                case PossibleProgramState.ReportScreen:
                    m_ProgramState = PossibleProgramState.ReportScreen;
                    GuiVariables.SetLineEditIsKeyboard(false);
                    GuiVariables.ResetLineEdit();
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + "@Report");
                    break;

                case PossibleProgramState.DrawAreaScreen:
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + "@DrawArea");
                    break;
                // Settings is not handled here and the stored state stays as it was.
                case PossibleProgramState.Settings:
                    break;



            }
        }








        /// <summary>
        /// MapEngine turns clicks into slot strings and SlotEngine executes them; every UI event in
        /// this class passes through this pair.
        /// </summary>
        private SlotMapper MapEngine = new SlotMapper();
        public Slots SlotEngine = new Slots();

        private BitmapCacheClass m_BitmapCache;
        /// <summary>
        /// Holds decoded bitmap bytes under lower-case names, filled by
        /// OsIndependentMainEngine_BinaryLoaded.
        /// </summary>
        public BitmapCacheClass BitmapCache
        {
            get
            {
                if (m_BitmapCache == null)
                {
                    m_BitmapCache = new BitmapCacheClass();
                }
                return m_BitmapCache;
            }
        }
        private SlotMappingCache m_SearchSlot;
        /// <summary>
        /// Receives the button, list, macro and context-menu mappings read in SlotMappingLoaded.
        /// </summary>
        public SlotMappingCache SearchSlot
        {
            get
            {
                if (m_SearchSlot == null)
                {
                    m_SearchSlot = new SlotMappingCache();
                }
                return m_SearchSlot;
            }
        }
        /// <summary>
        /// Backing fields for the lazily created POS connection, settings and GUI variable store.
        /// </summary>
        private PossystemWrapperClass m_PosSystem;
        private AppSettingsClass m_AppSettings;
        private GuiStringCollectionClass m_GuiVariables = null;

        /// <summary>
        /// Builds the POS connection on first call from server address, port, device id and bridge
        /// mode in AppSettings, read through the static GlobEngine, so SetEngine must have run.
        /// </summary>
        public PossystemWrapperClass GetPosSystem()
        {
            if (m_PosSystem == null)
            {
                m_PosSystem = new PossystemWrapperClass(GlobEngine.AppSettings.ServerIp, GlobEngine.AppSettings.ServerPort, GlobEngine.AppSettings.DeviceId, GlobEngine.AppSettings.BridgeMode);
                // Only on first creation; a later change of AppSettings.PrinterName reaches the
                // printer only after ResetPossystem and a new GetPosSystem.
                if (GlobEngine.GlobPrinter != null)
                {
                    GlobEngine.GlobPrinter.DeviceName = GlobEngine.AppSettings.PrinterName;
                }
            }
            return m_PosSystem;
        }
        /// <summary>
        /// Drops the connection so the next GetPosSystem builds one with current settings.
        /// Subscriptions from ConnectPossystemEvents stay on the old object and a later
        /// DisConnectPossystemEvents would target the new one, so disconnect before resetting.
        /// </summary>
        public void ResetPossystem()
        {
            if (m_PosSystem != null)
            {
                m_PosSystem = null;
            }
        }



        /// <summary>
        /// Created on first read with the settings class's own initial values; GetPosSystem and
        /// InitNlogLog read it through GlobEngine.
        /// </summary>
        public AppSettingsClass AppSettings
        {
            get
            {
                if (m_AppSettings == null)
                {
                    m_AppSettings = new AppSettingsClass();
                }
                return m_AppSettings;
            }
        }
        /// <summary>
        /// Created on first read; the store nearly every handler in this class writes displayed
        /// values into.
        /// </summary>
        public GuiStringCollectionClass GuiVariables
        {
            get
            {
                if (m_GuiVariables == null)
                {
                    m_GuiVariables = new GuiStringCollectionClass();
                }
                return m_GuiVariables;
            }
        }
        private List<IMultiListViewItem> m_SelectMultiItemList = null;
        /// <summary>
        /// Items of the multi-select sub-screen, replaced by
        /// OsIndependentMainEngine_MultiSelectItemList.
        /// </summary>
        public List<IMultiListViewItem> SelectMultiItemList
        {
            get
            {
                if (m_SelectMultiItemList == null)
                {
                    m_SelectMultiItemList = new List<IMultiListViewItem>();
                }
                return m_SelectMultiItemList;
            }
        }
        private List<IListViewItem> m_RequestItemList = null;
        /// <summary>
        /// Items of the single-select sub-screen, cleared and refilled by each constraint request.
        /// </summary>
        public List<IListViewItem> RequestItemList
        {
            get
            {
                if (m_RequestItemList == null)
                {
                    m_RequestItemList = new List<IListViewItem>();
                }
                return m_RequestItemList;
            }
        }

        public int CurrentCombiEntryIndex = 0;
        private RequestCombiArticleClass m_CurrentCombiInfo = null;

        /// <summary>
        /// Recomputes count, total and validity for the combi sub-screen and publishes them. With
        /// limits 2 to 4, quantity 2 at "3.50" plus quantity 1 at "1.00" gives count 3, total 8.00
        /// and valid; without FreePrice the total published is 0. Without combi info everything is
        /// 0 and invalid.
        /// </summary>
        public void RecalcCombiArticles()
        {
            int sumnumber = 0;
            float sumprice = 0;
            bool isvalid = false;
            if (CurrentCombiInfo != null)
            {
                foreach (RequestCombiEntryClass item in CurrentCombiInfo.ArticleList)
                {
                    sumnumber += item.Quantity;
                    // Each price string is parsed and weighted by its quantity.
                    float tempprice = TConvertClass.StringToFloat(item.EnteredPriceString) * item.Quantity;
                    sumprice += tempprice;
                }
                if (!CurrentCombiInfo.FreePrice)
                {
                    sumprice = 0;
                }
                // Both limits are inclusive: with 2 and 4, counts 2, 3 and 4 are valid.
                if ((sumnumber >= CurrentCombiInfo.MinQuantity) && (sumnumber <= CurrentCombiInfo.MaxQuantity))
                {
                    isvalid = true;
                }
                GuiVariables.SetCurrentCombiMinCount(CurrentCombiInfo.MinQuantity);
                GuiVariables.SetCurrentCombiMaxCount(CurrentCombiInfo.MaxQuantity);

            }
            else
            {
                GuiVariables.SetCurrentCombiMinCount(0);
                GuiVariables.SetCurrentCombiMaxCount(0);
            }
            GuiVariables.SetAskCombiAmountValue(sumprice);
            GuiVariables.SetAskCombiNumberItemsValue(sumnumber);
            GuiVariables.SetAskCombiIsValidValue(isvalid);

            // Ends by raising the table-update event of the POS system.
            GetPosSystem().EmitUpdateTableEvent();
        }

        /// <summary>
        /// Assigned only through the private setter, by the combi request handler.
        /// </summary>
        public RequestCombiArticleClass CurrentCombiInfo
        {
            get { return m_CurrentCombiInfo; }
            private set { m_CurrentCombiInfo = value; }
        }


        /// <summary>
        /// Never assigned in this class, so it keeps the enum's default value, which the three
        /// generic button templates use.
        /// </summary>
        private ButtonTemplate.PossibleAlignement DefaultTextAlignement;

        /// <summary>
        /// Names under which InitDefaultTemplates registers the generic fallback templates.
        /// </summary>
        protected const string ButtonTemplateDefaultString = "ButtonTemplate";
        protected const string Button2TemplateDefaultString = "Button2Template";
        protected const string ButtonTemplateArrowDefaultString = "ButtonTemplateArrow";
        protected const string BlackDefaultString = "black";
        protected const string DefaultListTemplateDefaultString = "DefaultListTemplate";
        /// <summary>
        /// Registers a colour under a name in the POS colour dictionary; the text goes through
        /// StringToColor with ColorDefintionClass.Black() as second argument.
        /// </summary>
        private void CreateColorAndAddToDict(string colorname, string colorvaluestring)
        {
            TColor colorvalue = TConvertClass.StringToColor(colorvaluestring, ColorDefintionClass.Black());
            GetPosSystem().AddColorToColorDict(colorname, colorvalue);
        }
        /// <summary>
        /// Names of the built-in start-theme colours; templates refer to colours by these names,
        /// not by value.
        /// </summary>
        private const string StartThemeColor_1 = "startthemecolor_1";
        private const string StartThemeColor_1text = "startthemecolor_1text";
        private const string StartThemeColor_2 = "startthemecolor_2";
        private const string StartThemeColor_2text = "startthemecolor_2text";
        private const string StartThemeColor_3 = "startthemecolor_3";
        private const string StartThemeColor_3text = "startthemecolor_3text";
        private const string StartThemeColor_4 = "startthemecolor_4";
        private const string StartThemeColor_4text = "startthemecolor_4text";
        private const string StartThemeColor_5 = "startthemecolor_5";
        private const string StartThemeColor_5text = "startthemecolor_5text";
        private const string StartThemeColor_6 = "startthemecolor_6";
        private const string StartThemeColor_6text = "startthemecolor_6text";

        private const string StartThemeColor_border = "startthemecolor_border";
        private const string StartThemeColor_text = "startthemecolor_text";
        private const string StartThemeColor_border2 = "startthemecolor_border2";
        private const string StartThemeColor_text2 = "startthemecolor_text2";
        private const string StartThemeColor_border3 = "startthemecolor_border3";
        private const string StartThemeColor_text3 = "startthemecolor_text3";
        private const string StartThemeColor_back = "startthemecolor_back";
        /// <summary>
        /// Registers the fixed start-theme colours; colours 4 to 6 repeat the values of 1 to 3.
        /// </summary>
        private void InitDefaultColorDefintion()
        {
            CreateColorAndAddToDict(StartThemeColor_1, "162,197,22");
            CreateColorAndAddToDict(StartThemeColor_1text, "0,0,0");

            CreateColorAndAddToDict(StartThemeColor_2, "0,158,227");
            CreateColorAndAddToDict(StartThemeColor_2text, "255,255,255");

            CreateColorAndAddToDict(StartThemeColor_3, "229,0,125");
            CreateColorAndAddToDict(StartThemeColor_3text, "0,0,0");

            CreateColorAndAddToDict(StartThemeColor_4, "162,197,22");
            CreateColorAndAddToDict(StartThemeColor_4text, "0,0,0");

            CreateColorAndAddToDict(StartThemeColor_5, "0,158,227");
            CreateColorAndAddToDict(StartThemeColor_5text, "255,255,255");

            CreateColorAndAddToDict(StartThemeColor_6, "229,0,125");
            CreateColorAndAddToDict(StartThemeColor_6text, "0,0,0");

            CreateColorAndAddToDict(StartThemeColor_border, "200,200,200");


            CreateColorAndAddToDict(StartThemeColor_text, "255,255,255");
            CreateColorAndAddToDict(StartThemeColor_border2, "100,100,100");
            CreateColorAndAddToDict(StartThemeColor_text2, "255,255,255");
            CreateColorAndAddToDict(StartThemeColor_border3, "100,100,100");
            CreateColorAndAddToDict(StartThemeColor_text3, "255,255,255");
            CreateColorAndAddToDict(StartThemeColor_back, "0,0,0");
        }


        /// <summary>
        /// Builds a button template from the given values and stores it in ButtonTemplateCache
        /// under its name, where buttons and LoadAllBitmaps look it up.
        /// </summary>
        private void CreateButtonTemplateAndAddToDict(string name, float fontsize, string fontname, string bordercolorname, float borderwidth, float cornerradius, string backcolorname, string textcolorname, ButtonTemplate.PossibleAlignement alignement, string bitmapname, string bitmappressedname, bool gradient, bool toupper, bool round)
        {
            ButtonTemplate NewButtonTemplate = new ButtonTemplate(name, fontsize, fontname, bordercolorname, borderwidth, cornerradius, backcolorname, textcolorname, alignement, bitmapname, bitmappressedname, gradient, toupper, round);
            ButtonTemplateCache.SetItem(name, NewButtonTemplate);
        }
        /// <summary>
        /// Names of the start-theme templates used by the built-in screens below.
        /// </summary>
        private const string StartButtonMain = "StartButtonMain";
        private const string StartButton2Main = "StartButton2Main";
        private const string StartButton3Main = "StartButton3Main";
        private const string StartButton3MainSmall = "StartButton3MainSmall";
        private const string StartButton3MainRound = "StartButton3MainRound";
        private const string StartButton3Arrows = "StartButton3Arrows";
        private const string NeoTitleTemplate = "NeoTitleTemplate";
        private const string StartTitleTemplate = "StartTitleTemplate";
        private const string StartTitleTemplateLeft = "StartTitleTemplateLeft";
        private const string StartTitleTemplateRight = "StartTitleTemplateRight";
        private const string StartButtonTemplateLeft = "StartButtonTemplateLeft";
        private const string StartHugeLineEditTemplate = "StartHugeLineEditTemplate";
        /// <summary>
        /// Registers the colours and templates the built-in screens refer to by name, so it runs
        /// before InitMainScreen, InitSettingsScreen and the other Init*Screen methods. Sizes are
        /// multiples of FontSize; with 20: Neo title 80, huge line edit 50, round buttons 28, arrow
        /// buttons 40, default list 25.
        /// </summary>
        protected void InitDefaultTemplates(float FontSize)
        {
            InitDefaultColorDefintion();

            CreateButtonTemplateAndAddToDict(StartTitleTemplate, FontSize, DefaultFontName, StartThemeColor_back, 0, 0, StartThemeColor_back, StartThemeColor_border, ButtonTemplate.PossibleAlignement.center, "", "", false, true, false);
            CreateButtonTemplateAndAddToDict(NeoTitleTemplate, FontSize * 4, NeoFontName, StartThemeColor_back, 0, 0, StartThemeColor_back, StartThemeColor_border, ButtonTemplate.PossibleAlignement.center, "", "", false, true, false);
            // Following the parameter order of CreateButtonTemplateAndAddToDict, the number after
            // the border colour is the border width (0 or 10) and the next one the corner radius
            // (0).
            CreateButtonTemplateAndAddToDict(StartTitleTemplateRight, FontSize, DefaultFontName, StartThemeColor_back, 10, 0, StartThemeColor_back, StartThemeColor_border, ButtonTemplate.PossibleAlignement.right, "", "", false, true, false);
            CreateButtonTemplateAndAddToDict(StartTitleTemplateLeft, FontSize, DefaultFontName, StartThemeColor_back, 10, 0, StartThemeColor_back, StartThemeColor_border, ButtonTemplate.PossibleAlignement.left, "", "", false, true, false);
            CreateButtonTemplateAndAddToDict(StartButtonTemplateLeft, FontSize, DefaultFontName, StartThemeColor_back, 10, 0, StartThemeColor_border2, StartThemeColor_2text, ButtonTemplate.PossibleAlignement.left, "", "", false, true, false);
            CreateButtonTemplateAndAddToDict(StartHugeLineEditTemplate, FontSize * 2.5f, DefaultFontName, StartThemeColor_back, 0, 0, StartThemeColor_3, StartThemeColor_2text, ButtonTemplate.PossibleAlignement.right, "", "", false, true, false);

            CreateButtonTemplateAndAddToDict(StartButtonMain, FontSize, DefaultFontName, StartThemeColor_back, 10, 0, StartThemeColor_1, StartThemeColor_1text, ButtonTemplate.PossibleAlignement.center, "", "", false, true, false);
            CreateButtonTemplateAndAddToDict(StartButton2Main, FontSize, DefaultFontName, StartThemeColor_back, 10, 0, StartThemeColor_2, StartThemeColor_2text, ButtonTemplate.PossibleAlignement.center, "", "", false, true, false);
            CreateButtonTemplateAndAddToDict(StartButton3Main, FontSize, DefaultFontName, StartThemeColor_back, 10, 0, StartThemeColor_3, StartThemeColor_2text, ButtonTemplate.PossibleAlignement.center, "", "", false, true, false);
            CreateButtonTemplateAndAddToDict(StartButton3MainRound, FontSize * 1.4f, DefaultFontName, StartThemeColor_back, 10, 0, StartThemeColor_3, StartThemeColor_1text, ButtonTemplate.PossibleAlignement.center, "", "", false, true, false);
            CreateButtonTemplateAndAddToDict(StartButton3MainSmall, FontSize, DefaultFontName, StartThemeColor_back, 10, 0, StartThemeColor_3, StartThemeColor_1text, ButtonTemplate.PossibleAlignement.center, "", "", false, true, false);
            CreateButtonTemplateAndAddToDict(StartButton3Arrows, FontSize * 2, ArrowsFontName, StartThemeColor_back, 10, 0, StartThemeColor_3, StartThemeColor_1text, ButtonTemplate.PossibleAlignement.center, "", "", false, true, false);



            // Generic fallbacks with border width 1 and corner radius 3; Button2Template differs
            // only in passing false for toupper.
            CreateButtonTemplateAndAddToDict(ButtonTemplateDefaultString, FontSize, DefaultFontName, DefaultColorPressed, 1, 3, DefaultColorBack, DefaultColorBorder, DefaultTextAlignement, "", "", false, true, false);
            CreateButtonTemplateAndAddToDict(Button2TemplateDefaultString, FontSize, DefaultFontName, DefaultColorPressed, 1, 3, DefaultColorBack, DefaultColorBorder, DefaultTextAlignement, "", "", false, false, false);
            CreateButtonTemplateAndAddToDict(ButtonTemplateArrowDefaultString, FontSize * 2, ArrowsFontName, DefaultColorPressed, 1, 3, DefaultColorBack, DefaultColorBorder, DefaultTextAlignement, "", "", false, true, false);
            //  Einfache Gruppen
            GroupBoxTemplate BlackTemplate = new GroupBoxTemplate(BlackDefaultString, DefaultColorBack, 0, 0, DefaultColorBack, false);

            // The default list template and the black group-box template complete the fallbacks.
            ListViewTemplate DefaultListTemplate = new ListViewTemplate(DefaultListTemplateDefaultString, FontSize * 1.25f, DefaultFontName, DefaultColorBack, DefaultColorBorder, 1, 0);
            ListViewTemplateCache.SetItem(DefaultListTemplateDefaultString, DefaultListTemplate);
            GroupBoxTemplateCache.SetItem(BlackDefaultString, BlackTemplate);
        }

        /// <summary>
        /// Builds the start screen in two language variants inside one group: the outer group
        /// belongs to state StartScreen of category Screen, the inner ones to states ger and us of
        /// appsettingslanguage.
        /// </summary>
        protected void InitMainScreen(OsIndependBaseTheme Theme, object RootWindow, string HardwareIdentifier, string IdentifiedAs, string ProgrammVersion, bool WithQrCodeScanButton)
        {
            string LangName = "appsettingslanguage";


            OsIndependentGroupBox MainScreen = Theme.CreateNewGroupBox(RootWindow, "MainScreen", "Screen", "StartScreen", 0, 0, 1, 1, 12, 12, BlackDefaultString, true);

            OsIndependentGroupBox MainScreenDe = Theme.CreateNewGroupBox(MainScreen.GetLayout(), "MainScreen", LangName, Translation.PossibleLanguage.ger.ToString(), 0, 0, 12, 12, 12, 12, BlackDefaultString, false);


            OsIndependentGroupBox MainScreenUs = Theme.CreateNewGroupBox(MainScreen.GetLayout(), "MainScreen", LangName, Translation.PossibleLanguage.us.ToString(), 0, 0, 12, 12, 12, 12, BlackDefaultString, false);



            // Positions use a 12-column grid: 0,0,6,1 and 6,0,6,1 put the language button and the
            // title side by side in the top row, and 0,2,12,9 lets the info label span rows 2 to
            // 10.
            Theme.CreateNewButton(MainScreenUs.GetLayout(), "Hauptmenu_Btn_us", "", "", 0, 0, 6, 1, "Language|German", StartButtonMain, "l");
            Theme.CreateNewButton(MainScreenUs.GetLayout(), "MatrixNeo_Lbl", "", "", 6, 0, 6, 1, "R", NeoTitleTemplate);
            Theme.CreateNewButton(MainScreenUs.GetLayout(), "Main_Settings_Btn", "", "", 0, 1, 12, 1, "Settings", StartButton2Main, "s");

            // The info text combines the passed hardware and version strings with {appsettings...}
            // placeholders for device id, server address and port.
            Theme.CreateNewButton(MainScreenUs.GetLayout(), "Main_Info_Btn", "", "", 0, 2, 12, 9, "Matrix NEO!||Hardwareinfo:|" + HardwareIdentifier + "|" + IdentifiedAs +
                "|Programversion:|" + ProgrammVersion +
                "|BuildDate: " + GetCurrentBuildDate() + "||Device-ID:|{appsettingsdeviceid:n0}|{appsettingsserverip:s0} ({appsettingsserverport:n0})", StartTitleTemplate);
            Theme.CreateNewButton(MainScreenUs.GetLayout(), "Main_KasseStarten_Btn", "", "", 0, 11, 12, 1, "start order mode", StartButton3Main, "Return");


            Theme.CreateNewButton(MainScreenDe.GetLayout(), "Hauptmenu_Btn_ger", "", "", 0, 0, 6, 1, "Sprache|Englisch", StartButtonMain, "l");
            Theme.CreateNewButton(MainScreenDe.GetLayout(), "MatrixNeo_Lbl", "", "", 6, 0, 6, 1, "R", NeoTitleTemplate);
            Theme.CreateNewButton(MainScreenDe.GetLayout(), "Main_Settings_Btn", "", "", 0, 1, 12, 1, "Einstellungen", StartButton2Main, "s");

            Theme.CreateNewButton(MainScreenDe.GetLayout(), "Main_Info_Btn", "", "", 0, 2, 12, 9, "Matrix NEO!||Hardwareinfo:|" + HardwareIdentifier + "|" + IdentifiedAs +
                "|Programmversion:|" + ProgrammVersion +
                "|BuildDate: " + GetCurrentBuildDate() + "||Device-ID:|{appsettingsdeviceid:n0}|{appsettingsserverip:s0} ({appsettingsserverport:n0})", StartTitleTemplate);
            Theme.CreateNewButton(MainScreenDe.GetLayout(), "Main_KasseStarten_Btn", "", "", 0, 11, 12, 1, "Kasse starten", StartButton3Main, "Return");
        }


        /// <summary>
        /// Builds the settings screen in both languages: a header, five sub-screens chosen by the
        /// SettingSubScreen state (Normal, WithPassword, LogFiles, DemoServer, Size), a numeric pad
        /// and a function column per sub-screen. WithSizeKoors, WithWifiSettings and
        /// WithQrCodeScanButton add buttons or leave empty placeholders in their cells.
        /// </summary>
        protected void InitSettingsScreen(OsIndependBaseTheme Theme, object RootWindow, bool WithSizeKoors, bool WithWifiSettings, bool WithQrCodeScanButton, string ProgramVersion)
        {
            string LangName = "appsettingslanguage";

            OsIndependentGroupBox SettingsScreenMain = Theme.CreateNewGroupBox(RootWindow, "SettingScreen", "Screen", "SettingsScreen", 0, 0, 1, 1, 12, 12, BlackDefaultString, true);

            OsIndependentGroupBox SettingsScreenUs = Theme.CreateNewGroupBox(SettingsScreenMain.GetLayout(), "SettingScreen", LangName, Translation.PossibleLanguage.us.ToString(), 0, 0, 12, 12, 12, 12, BlackDefaultString, false);
            OsIndependentGroupBox SettingsScreenDe = Theme.CreateNewGroupBox(SettingsScreenMain.GetLayout(), "SettingScreen", LangName, Translation.PossibleLanguage.ger.ToString(), 0, 0, 12, 12, 12, 12, BlackDefaultString, false);

            Theme.CreateNewButton(SettingsScreenUs.GetLayout(), "Setting_Zurueck_Btn", "", "", 0, 0, 6, 1, "Back", StartButtonMain, "Backspace");
            Theme.CreateNewButton(SettingsScreenUs.GetLayout(), "Setting_Einstellungen_Lbl", "", "", 6, 0, 6, 1, "Settings", StartTitleTemplate);

            Theme.CreateNewButton(SettingsScreenDe.GetLayout(), "Setting_Zurueck_Btn", "", "", 0, 0, 6, 1, "Zurück", StartButtonMain, "Backspace");
            Theme.CreateNewButton(SettingsScreenDe.GetLayout(), "Setting_Einstellungen_Lbl", "", "", 6, 0, 6, 1, "Einstellungen", StartTitleTemplate);

            // Normal is the sub-screen before the password entry; it offers log saving, optional
            // settings scan and the password button.
            OsIndependentGroupBox SettingsGroupNormalUs = Theme.CreateNewGroupBox(SettingsScreenUs.GetLayout(), "SettingMainGroupNormal", "SettingSubScreen", "Normal", 0, 1, 12, 6, 12, 6, BlackDefaultString, false);
            OsIndependentGroupBox SettingsGroupNormalDe = Theme.CreateNewGroupBox(SettingsScreenDe.GetLayout(), "SettingMainGroupNormal", "SettingSubScreen", "Normal", 0, 1, 12, 6, 12, 6, BlackDefaultString, false);


            Theme.CreateNewButton(SettingsGroupNormalUs.GetLayout(), "Setting_SaveLogFiles_Btn", "", "", 0, 0, 12, 1, "save logfiles", StartButton2Main, "l");
            if (WithQrCodeScanButton)
            {
                Theme.CreateNewButton(SettingsGroupNormalUs.GetLayout(), "Main_QR_Settings_Btn", "", "", 0, 1, 12, 1, "scan settings", StartButton2Main);
            }

            Theme.CreateNewButton(SettingsGroupNormalUs.GetLayout(), "Setting_Password_Lbl", "", "", 0, 5, 12, 1, "enter password", StartButton3Main, "Return");

            Theme.CreateNewButton(SettingsGroupNormalDe.GetLayout(), "Setting_SaveLogFiles_Btn", "", "", 0, 0, 12, 1, "LogFiles speichern", StartButton2Main, "l");
            if (WithQrCodeScanButton)
            {
                Theme.CreateNewButton(SettingsGroupNormalDe.GetLayout(), "Main_QR_Settings_Btn", "", "", 0, 1, 12, 1, "Einstellungen Scannen", StartButton2Main);
            }
            Theme.CreateNewButton(SettingsGroupNormalDe.GetLayout(), "Setting_Password_Lbl", "", "", 0, 5, 12, 1, "Passwort eingeben", StartButton3Main, "Return");

            // WithPassword shows the connection and device settings, each row a left label and a
            // right value bound to an appsettings variable.
            OsIndependentGroupBox SettingsGroupWithPasswordUs = Theme.CreateNewGroupBox(SettingsScreenUs.GetLayout(), "SettingMainGroupWithPassword", "SettingSubScreen", "WithPassword", 0, 1, 12, 6, 12, 8, BlackDefaultString, false);
            OsIndependentGroupBox SettingsGroupWithPasswordDe = Theme.CreateNewGroupBox(SettingsScreenDe.GetLayout(), "SettingMainGroupWithPassword", "SettingSubScreen", "WithPassword", 0, 1, 12, 6, 12, 8, BlackDefaultString, false);


            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_Device_Lbl", "", "", 0, 0, 6, 1, "Device-ID:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_Device_Lbl2", "", "", 6, 0, 6, 1, "{appsettingsdeviceid:n0}", StartTitleTemplateRight);
     
            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_BridgeMode_Lbl", "", "", 0, 1, 6, 1, "HttP Mode:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_BridgeMode_Lbl2", "", "", 6, 1, 6, 1, "{appsettingsbridgemode:s0}", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_ServerIp_Lbl", "", "", 0, 2, 6, 1, "Server IP:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_ServerIp_Lbl2", "", "", 6, 2, 6, 1, "{appsettingsserverip:s0}", StartTitleTemplateRight);


            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_ServerPort_Lbl", "", "", 0, 3, 6, 1, "Server-Port:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_ServerPort_Lbl2", "", "", 6, 3, 6, 1, "{appsettingsserverport:n0}", StartTitleTemplateRight);












            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_Bluetooth_Btn", "", "", 0, 4, 6, 1, "Printer:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_Bluetooth_Btn2", "", "", 6, 4, 6, 1, "{appsettingsprintername:s0}", StartTitleTemplateRight);



            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_SetPassword_Lbl", "", "", 0, 5, 6, 1, "Password:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_SetPassword_Lbl2", "", "", 6, 5, 6, 1, "{appsettingsmasterpasswort:n0}", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_UseNfc_Lbl", "", "", 0, 6, 6, 1, "Use Nfc:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_UseNfc_Lbl2", "", "", 6, 6, 6, 1, "{appsettingsusenfc:s0}", StartTitleTemplateRight);
            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_CheckNetworkConnectivity_Lbl", "", "", 0, 7, 6, 1, "CheckNetwork:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordUs.GetLayout(), "Setting_CheckNetworkConnectivity_Lbl2", "", "", 6, 7, 6, 1, "{appsettingschecknetworkconnectivity:s0}", StartTitleTemplateRight);


            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_Device_Lbl", "", "", 0, 0, 6, 1, "Device-ID:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_Device_Lbl2", "", "", 6, 0, 6, 1, "{appsettingsdeviceid:n0}", StartTitleTemplateRight);
         
            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_BridgeMode_Lbl", "", "", 0, 1, 6, 1, "HttP Mode:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_BridgeMode_Lbl2", "", "", 6, 1, 6, 1, "{appsettingsbridgemode:s0}", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_ServerIp_Lbl", "", "", 0, 2, 6, 1, "Server IP:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_ServerIp_Lbl2", "", "", 6, 2, 6, 1, "{appsettingsserverip:s0}", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_ServerPort_Lbl", "", "", 0, 3, 6, 1, "Server-Port:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_ServerPort_Lbl2", "", "", 6, 3, 6, 1, "{appsettingsserverport:n0}", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_Bluetooth_Btn", "", "", 0, 4, 6, 1, "Drucker:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_Bluetooth_Btn2", "", "", 6, 4, 6, 1, "{appsettingsprintername:s0}", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_SetPassword_Lbl", "", "", 0, 5, 6, 1, "Password:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_SetPassword_Lbl2", "", "", 6, 5, 6, 1, "{appsettingsmasterpasswort:n0}", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_UseNfc_Lbl", "", "", 0, 6, 6, 1, "Nfc:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_UseNfc_Lbl2", "", "", 6, 6, 6, 1, "{appsettingsusenfc:s0}", StartTitleTemplateRight);
            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_CheckNetworkConnectivity_Lbl", "", "", 0, 7, 6, 1, "Netz Check:", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupWithPasswordDe.GetLayout(), "Setting_CheckNetworkConnectivity_Lbl2", "", "", 6, 7, 6, 1, "{appsettingschecknetworkconnectivity:s0}", StartTitleTemplateRight);

            OsIndependentGroupBox SettingsGroupLogFilesUs = Theme.CreateNewGroupBox(SettingsScreenUs.GetLayout(), "SettingMainGroupLogFiles", "SettingSubScreen", "LogFiles", 0, 1, 12, 6, 12, 6, BlackDefaultString, false);
            OsIndependentGroupBox SettingsGroupLogFilesDe = Theme.CreateNewGroupBox(SettingsScreenDe.GetLayout(), "SettingMainGroupLogFiles", "SettingSubScreen", "LogFiles", 0, 1, 12, 6, 12, 6, BlackDefaultString, false);


            Theme.CreateNewButton(SettingsGroupLogFilesUs.GetLayout(), "Setting_SaveLogFiles_Btn2", "", "", 0, 0, 12, 1, "Save LogFiles", StartButton2Main);

            Theme.CreateNewButton(SettingsGroupLogFilesUs.GetLayout(), "Setting_DeleteLogFiles_Btn", "", "", 0, 1, 12, 1, "Delete LogFiles", StartButton3Main);
            Theme.CreateNewButton(SettingsGroupLogFilesDe.GetLayout(), "Setting_SaveLogFiles_Btn2", "", "", 0, 0, 12, 1, "LogFiles speichern", StartButton2Main);
            Theme.CreateNewButton(SettingsGroupLogFilesDe.GetLayout(), "Setting_DeleteLogFiles_Btn", "", "", 0, 1, 12, 1, "LogFiles löschen", StartButton3Main);


            // The demo sub-screen lists three preset server entries with their device id on fixed
            // rows.
            OsIndependentGroupBox SettingsGroupDemoServerUs = Theme.CreateNewGroupBox(SettingsScreenUs.GetLayout(), "SettingMainGroupDemoServer", "SettingSubScreen", "DemoServer", 0, 1, 12, 11, 12, 11, BlackDefaultString, false);
            OsIndependentGroupBox SettingsGroupDemoServerDe = Theme.CreateNewGroupBox(SettingsScreenDe.GetLayout(), "SettingMainGroupDemoServer", "SettingSubScreen", "DemoServer", 0, 1, 12, 11, 12, 11, BlackDefaultString, false);



            Theme.CreateNewButton(SettingsGroupDemoServerUs.GetLayout(), "Setting_DemoServer1_Btn", "", "", 0, 0, 6, 1, "Server 1", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupDemoServerUs.GetLayout(), "Setting_DemoServer1_Btn2", "", "", 6, 0, 6, 1, "Dev. 4242|203.0.113.10(1313)", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupDemoServerUs.GetLayout(), "Setting_DemoServer2_Btn", "", "", 0, 1, 6, 1, "Server 2", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupDemoServerUs.GetLayout(), "Setting_DemoServer2_Btn2", "", "", 6, 1, 6, 1, "Dev. 1235|demo-server.example(1303)", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupDemoServerUs.GetLayout(), "Setting_DemoServer3_Btn", "", "", 0, 2, 6, 1, "Server 3", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupDemoServerUs.GetLayout(), "Setting_DemoServer3_Btn2", "", "", 6, 2, 6, 1, "Dev. 4242|203.0.113.10(1314)", StartTitleTemplateRight);



            Theme.CreateNewButton(SettingsGroupDemoServerDe.GetLayout(), "Setting_DemoServer1_Btn", "", "", 0, 0, 6, 1, "Server 1", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupDemoServerDe.GetLayout(), "Setting_DemoServer1_Btn2", "", "", 6, 0, 6, 1, "Dev. 4242|203.0.113.10(1313)", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupDemoServerDe.GetLayout(), "Setting_DemoServer2_Btn", "", "", 0, 1, 6, 1, "Server 2", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupDemoServerDe.GetLayout(), "Setting_DemoServer2_Btn2", "", "", 6, 1, 6, 1, "Dev. 1235|demo-server.example(1303)", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupDemoServerDe.GetLayout(), "Setting_DemoServer3_Btn", "", "", 0, 2, 6, 1, "Server 3", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupDemoServerDe.GetLayout(), "Setting_DemoServer3_Btn2", "", "", 6, 2, 6, 1, "Dev. 4242|203.0.113.10(1314)", StartTitleTemplateRight);

            // Reached through Setting_ToSizeSubScreen, which is created only when WithSizeKoors is
            // true.
            OsIndependentGroupBox SettingsGroupSizeUs = Theme.CreateNewGroupBox(SettingsScreenUs.GetLayout(), "SettingMainSize", "SettingSubScreen", "Size", 0, 1, 12, 6, 12, 6, BlackDefaultString, false);
            OsIndependentGroupBox SettingsGroupSizeDe = Theme.CreateNewGroupBox(SettingsScreenDe.GetLayout(), "SettingMainSize", "SettingSubScreen", "Size", 0, 1, 12, 6, 12, 6, BlackDefaultString, false);

            Theme.CreateNewButton(SettingsGroupSizeUs.GetLayout(), "Setting_PosX_Btn", "", "", 0, 0, 6, 1, "X-Pos", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupSizeUs.GetLayout(), "Setting_PosX_Btn2", "", "", 6, 0, 6, 1, "{appsettingsposx:n0}", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupSizeUs.GetLayout(), "Setting_PosY_Btn", "", "", 0, 1, 6, 1, "Y-Pos", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupSizeUs.GetLayout(), "Setting_PosY_Btn2", "", "", 6, 1, 6, 1, "{appsettingsposy:n0}", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupSizeUs.GetLayout(), "Setting_PosWidth_Btn", "", "", 0, 2, 6, 1, "Width", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupSizeUs.GetLayout(), "Setting_PosWidth_Btn2", "", "", 6, 2, 6, 1, "{appsettingsposwidth:n0}", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupSizeUs.GetLayout(), "Setting_PosHeight_Btn", "", "", 0, 3, 6, 1, "Height", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupSizeUs.GetLayout(), "Setting_PosHeight_Btn2", "", "", 6, 3, 6, 1, "{appsettingsposheight:n0}", StartTitleTemplateRight);


            Theme.CreateNewButton(SettingsGroupSizeDe.GetLayout(), "Setting_PosX_Btn", "", "", 0, 0, 6, 1, "X-Position", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupSizeDe.GetLayout(), "Setting_PosX_Btn2", "", "", 6, 0, 6, 1, "{appsettingsposx:n0}", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupSizeDe.GetLayout(), "Setting_PosY_Btn", "", "", 0, 1, 6, 1, "Y-Position", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupSizeDe.GetLayout(), "Setting_PosY_Btn2", "", "", 6, 1, 6, 1, "{appsettingsposy:n0}", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupSizeDe.GetLayout(), "Setting_PosWidth_Btn", "", "", 0, 2, 6, 1, "Breite", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupSizeDe.GetLayout(), "Setting_PosWidth_Btn2", "", "", 6, 2, 6, 1, "{appsettingsposwidth:n0}", StartTitleTemplateRight);

            Theme.CreateNewButton(SettingsGroupSizeDe.GetLayout(), "Setting_PosHeight_Btn", "", "", 0, 3, 6, 1, "Höhe", StartButtonTemplateLeft);
            Theme.CreateNewButton(SettingsGroupSizeDe.GetLayout(), "Setting_PosHeight_Btn2", "", "", 6, 3, 6, 1, "{appsettingsposheight:n0}", StartTitleTemplateRight);


            // Numeric pad used by every sub-screen: a line edit showing lineeditdisplay on top and
            // digit, point, clear and backspace keys below; each digit key passes its digit again
            // as last argument.
            OsIndependentGroupBox SettingsGroup10erUs = Theme.CreateNewGroupBox(SettingsScreenUs.GetLayout(), "SettingGroup10er", "", "", 0, 7, 9, 5, 4, 5, BlackDefaultString, false);
            OsIndependentGroupBox SettingsGroup10erDe = Theme.CreateNewGroupBox(SettingsScreenDe.GetLayout(), "SettingGroup10er", "", "", 0, 7, 9, 5, 4, 5, BlackDefaultString, false);


            Theme.CreateNewButton(SettingsGroup10erUs.GetLayout(), "Setting10er_LineEdit_Lbl", "", "", 0, 0, 4, 1, "{lineeditdisplay:s0}", StartHugeLineEditTemplate);

            Theme.CreateNewButton(SettingsGroup10erUs.GetLayout(), "Setting10er_7_Btn", "", "", 0, 1, 1, 1, "7", StartButton3MainRound, "7");
            Theme.CreateNewButton(SettingsGroup10erUs.GetLayout(), "Setting10er_8_Btn", "", "", 1, 1, 1, 1, "8", StartButton3MainRound, "8");
            Theme.CreateNewButton(SettingsGroup10erUs.GetLayout(), "Setting10er_9_Btn", "", "", 2, 1, 1, 1, "9", StartButton3MainRound, "9");

            Theme.CreateNewButton(SettingsGroup10erUs.GetLayout(), "Setting10er_4_Btn", "", "", 0, 2, 1, 1, "4", StartButton3MainRound, "4");
            Theme.CreateNewButton(SettingsGroup10erUs.GetLayout(), "Setting10er_5_Btn", "", "", 1, 2, 1, 1, "5", StartButton3MainRound, "5");
            Theme.CreateNewButton(SettingsGroup10erUs.GetLayout(), "Setting10er_6_Btn", "", "", 2, 2, 1, 1, "6", StartButton3MainRound, "6");

            Theme.CreateNewButton(SettingsGroup10erUs.GetLayout(), "Setting10er_1_Btn", "", "", 0, 3, 1, 1, "1", StartButton3MainRound, "1");
            Theme.CreateNewButton(SettingsGroup10erUs.GetLayout(), "Setting10er_2_Btn", "", "", 1, 3, 1, 1, "2", StartButton3MainRound, "2");
            Theme.CreateNewButton(SettingsGroup10erUs.GetLayout(), "Setting10er_3_Btn", "", "", 2, 3, 1, 1, "3", StartButton3MainRound, "3");

            Theme.CreateNewButton(SettingsGroup10erUs.GetLayout(), "Setting10er_0_Btn", "", "", 0, 4, 2, 1, "0", StartButton3MainRound, "0");
            Theme.CreateNewButton(SettingsGroup10erUs.GetLayout(), "Setting10er_Punkt_Btn", "", "", 2, 4, 1, 1, ".", StartButton3MainRound, ".");
            // Clear passes a single space as last argument and backspace the text Backspace,
            // unlike the digit keys.
            Theme.CreateNewButton(SettingsGroup10erUs.GetLayout(), "Setting10er_Clear_Btn", "", "", 3, 1, 1, 2, "Clr", StartButton3MainSmall, " ");
            Theme.CreateNewButton(SettingsGroup10erUs.GetLayout(), "Setting10er_BackSpace_Btn", "", "", 3, 3, 1, 2, "R", StartButton3Arrows, "Backspace");

            Theme.CreateNewButton(SettingsGroup10erDe.GetLayout(), "Setting10er_LineEdit_Lbl", "", "", 0, 0, 4, 1, "{lineeditdisplay:s0}", StartHugeLineEditTemplate);

            Theme.CreateNewButton(SettingsGroup10erDe.GetLayout(), "Setting10er_7_Btn", "", "", 0, 1, 1, 1, "7", StartButton3MainRound, "7");
            Theme.CreateNewButton(SettingsGroup10erDe.GetLayout(), "Setting10er_8_Btn", "", "", 1, 1, 1, 1, "8", StartButton3MainRound, "8");
            Theme.CreateNewButton(SettingsGroup10erDe.GetLayout(), "Setting10er_9_Btn", "", "", 2, 1, 1, 1, "9", StartButton3MainRound, "9");

            Theme.CreateNewButton(SettingsGroup10erDe.GetLayout(), "Setting10er_4_Btn", "", "", 0, 2, 1, 1, "4", StartButton3MainRound, "4");
            Theme.CreateNewButton(SettingsGroup10erDe.GetLayout(), "Setting10er_5_Btn", "", "", 1, 2, 1, 1, "5", StartButton3MainRound, "5");
            Theme.CreateNewButton(SettingsGroup10erDe.GetLayout(), "Setting10er_6_Btn", "", "", 2, 2, 1, 1, "6", StartButton3MainRound, "6");

            Theme.CreateNewButton(SettingsGroup10erDe.GetLayout(), "Setting10er_1_Btn", "", "", 0, 3, 1, 1, "1", StartButton3MainRound, "1");
            Theme.CreateNewButton(SettingsGroup10erDe.GetLayout(), "Setting10er_2_Btn", "", "", 1, 3, 1, 1, "2", StartButton3MainRound, "2");
            Theme.CreateNewButton(SettingsGroup10erDe.GetLayout(), "Setting10er_3_Btn", "", "", 2, 3, 1, 1, "3", StartButton3MainRound, "3");

            Theme.CreateNewButton(SettingsGroup10erDe.GetLayout(), "Setting10er_0_Btn", "", "", 0, 4, 2, 1, "0", StartButton3MainRound, "0");
            Theme.CreateNewButton(SettingsGroup10erDe.GetLayout(), "Setting10er_Punkt_Btn", "", "", 2, 4, 1, 1, ".", StartButton3MainRound, ".");
            Theme.CreateNewButton(SettingsGroup10erDe.GetLayout(), "Setting10er_Clear_Btn", "", "", 3, 1, 1, 2, "Clr", StartButton3MainSmall, " ");
            Theme.CreateNewButton(SettingsGroup10erDe.GetLayout(), "Setting10er_BackSpace_Btn", "", "", 3, 3, 1, 2, "R", StartButton3Arrows, "Backspace");






            // The function column exists once per sub-screen state; in the Normal state all five
            // cells are empty placeholder buttons.
            OsIndependentGroupBox SettingsGroup10erFuncNormalUs = Theme.CreateNewGroupBox(SettingsScreenUs.GetLayout(), "SettingGroup10erFuncNormal", "SettingSubScreen", "Normal", 9, 7, 3, 5, 1, 5, BlackDefaultString, false);
            OsIndependentGroupBox SettingsGroup10erFuncNormalDe = Theme.CreateNewGroupBox(SettingsScreenDe.GetLayout(), "SettingGroup10erFuncNormal", "SettingSubScreen", "Normal", 9, 7, 3, 5, 1, 5, BlackDefaultString, false);
            Theme.CreateNewButton(SettingsGroup10erFuncNormalUs.GetLayout(), "SettingGroup10erFuncNormal_Fun1", "", "", 0, 0, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncNormalUs.GetLayout(), "SettingGroup10erFuncNormal_Fun2", "", "", 0, 1, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncNormalUs.GetLayout(), "SettingGroup10erFuncNormal_Fun3", "", "", 0, 2, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncNormalUs.GetLayout(), "SettingGroup10erFuncNormal_Fun4", "", "", 0, 3, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncNormalUs.GetLayout(), "SettingGroup10erFuncNormal_Fun5", "", "", 0, 4, 1, 1, "", StartButton2Main);

            Theme.CreateNewButton(SettingsGroup10erFuncNormalDe.GetLayout(), "SettingGroup10erFuncNormal_Fun1", "", "", 0, 0, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncNormalDe.GetLayout(), "SettingGroup10erFuncNormal_Fun2", "", "", 0, 1, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncNormalDe.GetLayout(), "SettingGroup10erFuncNormal_Fun3", "", "", 0, 2, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncNormalDe.GetLayout(), "SettingGroup10erFuncNormal_Fun4", "", "", 0, 3, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncNormalDe.GetLayout(), "SettingGroup10erFuncNormal_Fun5", "", "", 0, 4, 1, 1, "", StartButton2Main);




            OsIndependentGroupBox SettingsGroup10erFuncWithPasswordUs = Theme.CreateNewGroupBox(SettingsScreenUs.GetLayout(), "SettingGroup10erFuncWithPassword", "SettingSubScreen", "WithPassword", 9, 7, 3, 5, 1, 5, BlackDefaultString, false);

            OsIndependentGroupBox SettingsGroup10erFuncWithPasswordDe = Theme.CreateNewGroupBox(SettingsScreenDe.GetLayout(), "SettingGroup10erFuncWithPassword", "SettingSubScreen", "WithPassword", 9, 7, 3, 5, 1, 5, BlackDefaultString, false);

            Theme.CreateNewButton(SettingsGroup10erFuncWithPasswordUs.GetLayout(), "Setting_ToLogFileSubScreen", "", "", 0, 0, 1, 1, "Log-|Files", StartButton2Main, "l");
            Theme.CreateNewButton(SettingsGroup10erFuncWithPasswordUs.GetLayout(), "Setting_ToDemoServerSubScreen", "", "", 0, 1, 1, 1, "Demo", StartButton2Main, "d");
            // Without the option the cell still receives an empty placeholder, so the column
            // always has five entries.
            if (WithSizeKoors)
            {
                Theme.CreateNewButton(SettingsGroup10erFuncWithPasswordUs.GetLayout(), "Setting_ToSizeSubScreen", "", "", 0, 2, 1, 1, "Size", StartButton2Main, "s");
            }
            else
            {
                Theme.CreateNewButton(SettingsGroup10erFuncWithPasswordUs.GetLayout(), "SettingGroup10erFuncNormal_Fun3", "", "", 0, 2, 1, 1, "", StartButton2Main);
            }
            if (WithWifiSettings)
            {
                Theme.CreateNewButton(SettingsGroup10erFuncWithPasswordUs.GetLayout(), "Setting_UpdateApp_Btn", "", "", 0, 3, 1, 1, "Update|App", StartButton2Main, "u");
            }
            else
            {
                Theme.CreateNewButton(SettingsGroup10erFuncWithPasswordUs.GetLayout(), "SettingGroup10erFuncNormal_Fun4", "", "", 0, 3, 1, 1, "", StartButton2Main);
            }
            Theme.CreateNewButton(SettingsGroup10erFuncWithPasswordUs.GetLayout(), "Setting_ProgrammEnde_Btn", "", "", 0, 4, 1, 1, "Exit|Program", StartButton2Main, "x");


            Theme.CreateNewButton(SettingsGroup10erFuncWithPasswordDe.GetLayout(), "Setting_ToLogFileSubScreen", "", "", 0, 0, 1, 1, "Log-|Files", StartButton2Main, "l");
            Theme.CreateNewButton(SettingsGroup10erFuncWithPasswordDe.GetLayout(), "Setting_ToDemoServerSubScreen", "", "", 0, 1, 1, 1, "Demo", StartButton2Main, "d");
            if (WithSizeKoors)
            {
                Theme.CreateNewButton(SettingsGroup10erFuncWithPasswordDe.GetLayout(), "Setting_ToSizeSubScreen", "", "", 0, 2, 1, 1, "Grösse", StartButton2Main, "g");
            }
            else
            {
                Theme.CreateNewButton(SettingsGroup10erFuncWithPasswordDe.GetLayout(), "SettingGroup10erFuncNormal_Fun3", "", "", 0, 2, 1, 1, "", StartButton2Main);
            }

            Theme.CreateNewButton(SettingsGroup10erFuncWithPasswordDe.GetLayout(), "SettingGroup10erFuncNormal_Fun4", "", "", 0, 3, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncWithPasswordDe.GetLayout(), "Setting_ProgrammEnde_Btn", "", "", 0, 4, 1, 1, "Programm|Ende", StartButton2Main, "p");



            // The LogFiles column holds system Wi-Fi and Bluetooth buttons only with
            // WithWifiSettings; otherwise every cell is a placeholder.
            OsIndependentGroupBox SettingsGroup10erFuncLogFilesUs = Theme.CreateNewGroupBox(SettingsScreenUs.GetLayout(), "SettingGroup10erFuncLogFiles", "SettingSubScreen", "LogFiles", 9, 7, 3, 5, 1, 5, BlackDefaultString, false);
            OsIndependentGroupBox SettingsGroup10erFuncLogFilesDe = Theme.CreateNewGroupBox(SettingsScreenDe.GetLayout(), "SettingGroup10erFuncLogFiles", "SettingSubScreen", "LogFiles", 9, 7, 3, 5, 1, 5, BlackDefaultString, false);
            if (WithWifiSettings)
            {
                Theme.CreateNewButton(SettingsGroup10erFuncLogFilesUs.GetLayout(), "Setting_WifiSystem_Btn", "", "", 0, 0, 1, 1, "System|Wifi", StartButton2Main, "w");
                Theme.CreateNewButton(SettingsGroup10erFuncLogFilesUs.GetLayout(), "Setting_BluetoothSystem_Btn", "", "", 0, 1, 1, 1, "System|Bluetooth", StartButton2Main, "b");
            }
            else
            {
                Theme.CreateNewButton(SettingsGroup10erFuncLogFilesUs.GetLayout(), "SettingGroup10erFuncLogFiles_Fun1", "", "", 0, 0, 1, 1, "", StartButton2Main);
                Theme.CreateNewButton(SettingsGroup10erFuncLogFilesUs.GetLayout(), "SettingGroup10erFuncLogFiles_Fun2", "", "", 0, 1, 1, 1, "", StartButton2Main);
            }

            Theme.CreateNewButton(SettingsGroup10erFuncLogFilesUs.GetLayout(), "SettingGroup10erFuncLogFiles_Fun3", "", "", 0, 2, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncLogFilesUs.GetLayout(), "SettingGroup10erFuncLogFiles_Fun4", "", "", 0, 3, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncLogFilesUs.GetLayout(), "SettingGroup10erFuncLogFiles_Fun5", "", "", 0, 4, 1, 1, "", StartButton2Main);



            if (WithWifiSettings)
            {
                Theme.CreateNewButton(SettingsGroup10erFuncLogFilesDe.GetLayout(), "Setting_WifiSystem_Btn", "", "", 0, 0, 1, 1, "System|Wifi", StartButton2Main, "w");
                Theme.CreateNewButton(SettingsGroup10erFuncLogFilesDe.GetLayout(), "Setting_BluetoothSystem_Btn", "", "", 0, 1, 1, 1, "System|Bluetooth", StartButton2Main, "b");
            }
            else
            {
                Theme.CreateNewButton(SettingsGroup10erFuncLogFilesDe.GetLayout(), "SettingGroup10erFuncLogFiles_Fun1", "", "", 0, 0, 1, 1, "", StartButton2Main);
                Theme.CreateNewButton(SettingsGroup10erFuncLogFilesDe.GetLayout(), "SettingGroup10erFuncLogFiles_Fun2", "", "", 0, 1, 1, 1, "", StartButton2Main);
            }

            Theme.CreateNewButton(SettingsGroup10erFuncLogFilesDe.GetLayout(), "SettingGroup10erFuncLogFiles_Fun3", "", "", 0, 2, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncLogFilesDe.GetLayout(), "SettingGroup10erFuncLogFiles_Fun4", "", "", 0, 3, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncLogFilesDe.GetLayout(), "SettingGroup10erFuncLogFiles_Fun5", "", "", 0, 4, 1, 1, "", StartButton2Main);




            OsIndependentGroupBox SettingsGroup10erFuncSizeUs = Theme.CreateNewGroupBox(SettingsScreenUs.GetLayout(), "SettingGroup10erFuncSize", "SettingSubScreen", "Size", 9, 7, 3, 5, 1, 5, BlackDefaultString, false);
            OsIndependentGroupBox SettingsGroup10erFuncSizeDe = Theme.CreateNewGroupBox(SettingsScreenDe.GetLayout(), "SettingGroup10erFuncSize", "SettingSubScreen", "Size", 9, 7, 3, 5, 1, 5, BlackDefaultString, false);

            Theme.CreateNewButton(SettingsGroup10erFuncSizeUs.GetLayout(), "SettingGroup10erFuncSize_Fun1", "", "", 0, 0, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncSizeUs.GetLayout(), "SettingGroup10erFuncSize_Fun2", "", "", 0, 1, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncSizeUs.GetLayout(), "SettingGroup10erFuncSize_Fun3", "", "", 0, 2, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncSizeUs.GetLayout(), "SettingGroup10erFuncSize_Fun4", "", "", 0, 3, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncSizeUs.GetLayout(), "SettingGroup10erFuncSize_Fun5", "", "", 0, 4, 1, 1, "", StartButton2Main);

            Theme.CreateNewButton(SettingsGroup10erFuncSizeDe.GetLayout(), "SettingGroup10erFuncSize_Fun1", "", "", 0, 0, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncSizeDe.GetLayout(), "SettingGroup10erFuncSize_Fun2", "", "", 0, 1, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncSizeDe.GetLayout(), "SettingGroup10erFuncSize_Fun3", "", "", 0, 2, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncSizeDe.GetLayout(), "SettingGroup10erFuncSize_Fun4", "", "", 0, 3, 1, 1, "", StartButton2Main);
            Theme.CreateNewButton(SettingsGroup10erFuncSizeDe.GetLayout(), "SettingGroup10erFuncSize_Fun5", "", "", 0, 4, 1, 1, "", StartButton2Main);



        }
        /// <summary>
        /// Two groups on the showpleasewait state: True shows a full-screen waiting message in both
        /// languages, False a zero-sized empty group.
        /// </summary>
        protected void InitPleaseWaitScreen(OsIndependBaseTheme Theme, object RootWindow)
        {
            OsIndependentGroupBox PleaseWaitScreen = Theme.CreateNewGroupBox(RootWindow, "PleaseWaitScreen ", "showpleasewait", "True", 0, 0, 1, 1, 12, 12, BlackDefaultString);
            Theme.CreateNewButton(PleaseWaitScreen.GetLayout(), "PleaseWaitScreen_Btn", "", "", 2, 4, 8, 4, "Bitte Warten ...|please wait ...", StartButton2Main);

            Theme.CreateNewGroupBox(RootWindow, "PleaseWaitScreenNone", "showpleasewait", "False", 0, 0, 0, 0, 12, 12, BlackDefaultString);
        }
        /// <summary>
        /// Fallback error screen that SetProgramState opens while ThemeLoadedCorrectly is false; it
        /// shows errortext and an OK button.
        /// </summary>
        protected void InitErrorScreen(OsIndependBaseTheme Theme, object RootWindow)
        {
            OsIndependentGroupBox ErrorScreen = Theme.CreateNewGroupBox(RootWindow, "ErrorScreen", "Screen", "InternalErrorScreen", 0, 0, 1, 1, 2, 12, BlackDefaultString);

            Theme.CreateNewButton(ErrorScreen.GetLayout(), "Error_Zurueck_Btn", "", "", 0, 0, 2, 11, "{errortext:s0}", StartTitleTemplate);
            Theme.CreateNewButton(ErrorScreen.GetLayout(), "Error_Zurueck_Btn", "", "", 0, 11, 2, 1, "OK", StartButton2Main);
        }
        /// <summary>
        /// Theme picker whose list starts empty and is filled through
        /// onfilllist@AvailableThemesList once a theme selection document arrives.
        /// </summary>
        protected void InitThemeSelectScreen(OsIndependBaseTheme Theme, object RootWindow)
        {
            string LangName = "appsettingslanguage";

            OsIndependentGroupBox SelecThemeScreen = Theme.CreateNewGroupBox(RootWindow, "SelectThemeScreen", "Screen", "SelectThemeScreen", 0, 0, 1, 1, 2, 12, BlackDefaultString);
            OsIndependentGroupBox SelecThemeScreenUs = Theme.CreateNewGroupBox(SelecThemeScreen.GetLayout(), "SelectThemeScreen", LangName, Translation.PossibleLanguage.us.ToString(), 0, 0, 2, 1, 2, 1, BlackDefaultString, false);
            OsIndependentGroupBox SelecThemeScreenDe = Theme.CreateNewGroupBox(SelecThemeScreen.GetLayout(), "SelectThemeScreen", LangName, Translation.PossibleLanguage.ger.ToString(), 0, 0, 2, 1, 2, 1, BlackDefaultString, false);
            Theme.CreateNewButton(SelecThemeScreenUs.GetLayout(), "SelectTheme_Zurueck_Btn", "", "", 0, 0, 1, 1, "Back", StartButtonMain);
            OsIndependentButton SelecThemeScreen_Title_Lbl_Us = Theme.CreateNewButton(SelecThemeScreenUs.GetLayout(), "SelectTheme_Title_Lbl", "", "", 1, 0, 1, 1, "select Theme", StartTitleTemplate);
            Theme.CreateNewButton(SelecThemeScreenDe.GetLayout(), "SelectTheme_Zurueck_Btn", "", "", 0, 0, 1, 1, "Zurück", StartButtonMain);
            OsIndependentButton SelecThemeScreen_Title_Lbl_De = Theme.CreateNewButton(SelecThemeScreenDe.GetLayout(), "SelectTheme_Title_Lbl", "", "", 1, 0, 1, 1, "Theme wählen", StartTitleTemplate);
            SelecThemeScreen_Title_Lbl_Us.Text = "Select Theme";
            SelecThemeScreen_Title_Lbl_De.Text = "Theme wählen";
            Theme.CreateNewList(SelecThemeScreen.GetLayout(), "AvailableThemesList", "", "", 0, 1, 2, 11, DefaultListTemplateDefaultString, new List<ListViewItemClass>(), false, false, ListViewItemClass.PossibleSelectable.Normal);
        }

        /// <summary>
        /// Printer picker listing every device name GlobPrinter reports; GlobPrinter is read
        /// directly here and must not be null.
        /// </summary>
        protected void InitPrinterScreen(OsIndependBaseTheme Theme, object RootWindow)
        {
            string LangName = "appsettingslanguage";

            OsIndependentGroupBox PrinterScreen = Theme.CreateNewGroupBox(RootWindow, "PrinterScreen", "Screen", "PrinterScreen", 0, 0, 1, 1, 2, 12, BlackDefaultString);
            OsIndependentGroupBox PrinterScreenUs = Theme.CreateNewGroupBox(PrinterScreen.GetLayout(), "PrinterScreen", LangName, Translation.PossibleLanguage.us.ToString(), 0, 0, 2, 1, 2, 1, BlackDefaultString, false);
            OsIndependentGroupBox PrinterScreenDe = Theme.CreateNewGroupBox(PrinterScreen.GetLayout(), "PrinterScreen", LangName, Translation.PossibleLanguage.ger.ToString(), 0, 0, 2, 1, 2, 1, BlackDefaultString, false);
            Theme.CreateNewButton(PrinterScreenUs.GetLayout(), "Printer_Zurueck_Btn", "", "", 0, 0, 1, 1, "Back", StartButtonMain);
            OsIndependentButton PrinterScreen_Title_Lbl_Us = Theme.CreateNewButton(PrinterScreenUs.GetLayout(), "Printer_Title_Lbl", "", "", 1, 0, 1, 1, "select printer", StartTitleTemplate);
            Theme.CreateNewButton(PrinterScreenDe.GetLayout(), "Printer_Zurueck_Btn", "", "", 0, 0, 1, 1, "Zurück", StartButtonMain);
            OsIndependentButton PrinterScreen_Title_Lbl_De = Theme.CreateNewButton(PrinterScreenDe.GetLayout(), "Printer_Title_Lbl", "", "", 1, 0, 1, 1, "Drucker wählen", StartTitleTemplate);

            List<ListViewItemClass> Hotkeys = new List<ListViewItemClass>();

            int i = 0;
            foreach (string item in GlobEngine.GlobPrinter.GetAllDeviceName())
            {

                // Ids count up from 0; the text is shown upper-case while the slot keeps the
                // original name, so "pr1" appears as PR1 and runs internalselectprinterdevice@pr1.
                ListViewItemClass Item = new ListViewItemClass(new ContextMenuItem(i++, item.ToUpper(), Slots.PossibleSlots.internalselectprinterdevice.ToString() + "@" + item, "printer", "", false));
                Hotkeys.Add(Item);

            }
            PrinterScreen_Title_Lbl_Us.Text = "select printer";
            PrinterScreen_Title_Lbl_De.Text = "Drucker wählen";
            Theme.CreateNewList(PrinterScreen.GetLayout(), "Printer_PrinterList", "", "", 0, 1, 2, 11, DefaultListTemplateDefaultString, Hotkeys, false, false, ListViewItemClass.PossibleSelectable.Normal);
        }


        /// <summary>
        /// Platforms may override it; the default multiplies, so FontSize 14 with FontScaleFactor
        /// 1.5 gives 21.
        /// </summary>
        public virtual double CalculatePlatformFontscale(float FontSize)
        {
            return FontScaleFactor * FontSize;
        }

        public double FontScaleFactor
        {
            get { return m_FontScaleFactor; }
            set { m_FontScaleFactor = value; }
        }

        /// <summary>
        /// Screen margins set by the platform; this class only stores them.
        /// </summary>
        private int m_ScreenXOffset = 0;
        private int m_ScreenYOffset = 0;

        private int m_ScreenXRightOffset = 0;
        private int m_ScreenYTopOffset = 0;
        public int ScreenXOffset { get => m_ScreenXOffset; set => m_ScreenXOffset = value; }
        public int ScreenYOffset { get => m_ScreenYOffset; set => m_ScreenYOffset = value; }
        public int ScreenXRightOffset { get => m_ScreenXRightOffset; set => m_ScreenXRightOffset = value; }
        public int ScreenYTopOffset { get => m_ScreenYTopOffset; set => m_ScreenYTopOffset = value; }


        /// <summary>
        /// Keys looked up by Translate; each name is used unchanged inside tr(...).
        /// </summary>
        public enum PossibleTranlateProg
        {
            prg_articlesearch,
            prg_deletelevel,
            prg_splitamount,
            prg_numberofparties,
            prg_entertipamount,
            prg_enterseatnumber,
            prg_enterseatnumberfororder,
            prg_entergivenamount,
            prg_enterguestcount,
            prg_enterdestinationtable,
            prg_componentprice,
            prg_tablediscount,
            prg_articlediscount,
            prg_setcostcenter,
            prg_articlelevel,
            prg_tablelevel,
            prg_reportwaiter,
            prg_bonmemo,
            prg_parktable,
            prg_tablename,
            prg_cashinamount,
            prg_cashoutamount,
            prg_cashioreason,
            prg_noguestfound,
            prg_entervalue,
            prg_deletecostcenter,
            prg_deletemenucard,
            prg_deletediscount

        }
        /// <summary>
        /// Looks up tr(key) through the theme. When the theme returns the bare key, for example
        /// "prg_splitamount", the given default is used; any other result is returned as the
        /// translation.
        /// </summary>
        public string Translate(PossibleTranlateProg trans, string DefaultValue)
        {
            string ReturnValue;
            string valstring = trans.ToString();
            ReturnValue = GetTheme().ReplaceTranslationVariables("tr(" + valstring + ")");
            if (ReturnValue == valstring)
            {
                ReturnValue = DefaultValue;
            }
            return ReturnValue;

        }
        /// <summary>
        /// The template and definition caches are each created empty on first read and filled while
        /// themes and slot mappings load.
        /// </summary>
        private TCache<GroupBoxTemplate> m_GroupBoxTemplateCache;
        public TCache<GroupBoxTemplate> GroupBoxTemplateCache
        {
            get
            {
                if (m_GroupBoxTemplateCache == null)
                {
                    m_GroupBoxTemplateCache = new TCache<GroupBoxTemplate>();
                }
                return m_GroupBoxTemplateCache;
            }
        }
        private TCache<TemplateDefinition> m_TemplateDefinitionCache;
        public TCache<TemplateDefinition> TemplateDefinitionCache
        {
            get
            {
                if (m_TemplateDefinitionCache == null)
                {
                    m_TemplateDefinitionCache = new TCache<TemplateDefinition>();
                }
                return m_TemplateDefinitionCache;
            }
        }
        private TCache<ListViewTemplate> m_ListViewTemplateCache;
        public TCache<ListViewTemplate> ListViewTemplateCache
        {
            get
            {
                if (m_ListViewTemplateCache == null)
                {
                    m_ListViewTemplateCache = new TCache<ListViewTemplate>();
                }
                return m_ListViewTemplateCache;
            }
        }

        private TCache<LanguageEntry> m_LanguageEntryCache;
        public TCache<LanguageEntry> LanguageEntryCache
        {
            get
            {
                if (m_LanguageEntryCache == null)
                {
                    m_LanguageEntryCache = new TCache<LanguageEntry>();
                }
                return m_LanguageEntryCache;
            }
        }
        private TCache<MsrDefinitionEntry> m_MsrDefinitionEntryCache;
        public TCache<MsrDefinitionEntry> MsrDefinitionEntryCache
        {
            get
            {
                if (m_MsrDefinitionEntryCache == null)
                {
                    m_MsrDefinitionEntryCache = new TCache<MsrDefinitionEntry>();
                }
                return m_MsrDefinitionEntryCache;
            }
        }

        /// <summary>
        /// LoadAllBitmaps also walks this cache to collect the bitmap names to download.
        /// </summary>
        private TCache<ButtonTemplate> m_ButtonTemplateCache;
        public TCache<ButtonTemplate> ButtonTemplateCache
        {
            get
            {
                if (m_ButtonTemplateCache == null)
                {
                    m_ButtonTemplateCache = new TCache<ButtonTemplate>();
                }
                return m_ButtonTemplateCache;
            }
        }

        /// <summary>
        /// Maps a list click to a slot name, lets the slot engine build the final command from the
        /// clicked item, vibrates, then executes it on the calling thread.
        /// </summary>
        public void ListClickedHandler(OsIndependentListView sender, ListViewItemClass item, OsIndependentListView.PossibleClickType ClickType)
        {
            TLog.Info("Started List Click:>" + sender.Name + "< Direction: >" + ClickType.ToString() + "<");
            string message, MappedName;

             MappedName = MapEngine.MapListClickToSlot(sender, item, ClickType);

            message = SlotEngine.ExecuteBuilder(item, MappedName);

            GlobEngine.BuzzVibrate();
            SlotEngine.ExecuteFunction(message);
            TLog.Info("Finished List Click:>" + sender.Name + "< Direction: >" + ClickType.ToString() + "<");
        }

        /// <summary>
        /// Only the mapping step; nothing is executed.
        /// </summary>
        public string CalcButtonSlot(OsIndependentButton sender, OsIndependentButton.PossibleClickType ClickType)
        {
            return MapEngine.MapButtonClickToSlot(sender, ClickType);
        }

        /// <summary>
        /// Runs the click handling as a thread-pool task, so the slot executes off the UI thread.
        /// </summary>
        public Task GetAsyncButtonClickedTask(OsIndependentButton sender, OsIndependentButton.PossibleClickType ClickType)
        {
            return Task.Run(() => SyncButtonClickedHandler(sender, ClickType));
        }


        /// <summary>
        /// Shared body of both button paths: map, vibrate, execute, with start and end logged.
        /// </summary>
        private void SyncButtonClickedHandler(OsIndependentButton sender, OsIndependentButton.PossibleClickType ClickType)
        {
            TLog.Info("Started Button Click:>" + sender.Name + "< Direction: >" + ClickType.ToString() + "<");

            string message;

            message = CalcButtonSlot(sender, ClickType);
            GlobEngine.BuzzVibrate();
            SlotEngine.ExecuteFunction(message);
            TLog.Info("Finished Button Click:>" + sender.Name + "< Direction: >" + ClickType.ToString() + "<");
        }
        /// <summary>
        /// Synchronous variant; the slot runs on the caller's thread.
        /// </summary>
        public void ButtonClickedHandler(OsIndependentButton sender, OsIndependentButton.PossibleClickType ClickType)
        {
            SyncButtonClickedHandler(sender, ClickType);

        }
        /// <summary>
        /// Set once ConnectScannerSignals has run, even if no NFC reader existed then, so enabling
        /// NFC afterwards does not attach the NFC handler.
        /// </summary>
        private bool EngineSignalsAlreadyConnected = false;
        public void ConnectScannerSignals()
        {
            if (!EngineSignalsAlreadyConnected)
            {
                GlobScanner.ScannedItem += GlobScanner_ScannedItem;
                if (GlobNfcReader != null)
                {
                    GlobNfcReader.CardRead += GlobNfcReader_CardRead;
                }
                GlobMsrReader.CardRead += GlobMsrReader_CardRead;
                EngineSignalsAlreadyConnected = true;

            }

        }
        public bool ConnectivitySignalsAlreadyConnected = false;
        /// <summary>
        /// Attaches only when a network check object exists; otherwise the flag stays false and a
        /// later call may still attach.
        /// </summary>
        public void ConnectConnectivitySignals()
        {
            if (!ConnectivitySignalsAlreadyConnected)
            {
                if (GlobNetworkStatusCheck != null)
                {
                    GlobNetworkStatusCheck.NetworkConnectionStateChanged += GlobNetworkStatusCheck_NetworkConnectionStateChanged;
                    ConnectivitySignalsAlreadyConnected = true;
                }

            }

        }
        /// <summary>
        /// The flag is true only after the handler was attached to a non-null check object, and the
        /// property has no setter that could clear it.
        /// </summary>
        public void DisconnectConnectivitySignals()
        {
            if (ConnectivitySignalsAlreadyConnected)
            {
                GlobNetworkStatusCheck.NetworkConnectionStateChanged -= GlobNetworkStatusCheck_NetworkConnectionStateChanged;
                ConnectivitySignalsAlreadyConnected = false;

            }

        }
        /// <summary>
        /// Last reported state, used to log each change once; the GUI variable is written on every
        /// event.
        /// </summary>
        private OsIndependentNetworkStatusCheck.NetworkConnection LastConnectionState = OsIndependentNetworkStatusCheck.NetworkConnection.Undefined;
        private void GlobNetworkStatusCheck_NetworkConnectionStateChanged(OsIndependentNetworkStatusCheck.NetworkConnection connectionState)
        {
            if (LastConnectionState != connectionState)
            {
                TLog.Info($"NetworkConnectionStateChanged {connectionState}");
                LastConnectionState = connectionState;
            }

            GuiVariables.SetConnectionState(connectionState.ToString());
        }

        /// <summary>
        /// The reader's SlotToExecuteWithMsrData names the MSR definition to apply.
        /// </summary>
        private void GlobMsrReader_CardRead(string track1, string track2, string track3)
        {
            string MsrIndex = GlobMsrReader.SlotToExecuteWithMsrData;
            InternalGlobMsrReader_CardRead(MsrIndex, track1, track2, track3);
        }

        /// <summary>
        /// Extracts a value from a swipe with a named MSR definition and runs its slot function
        /// with it. Order: choose track, cut with start and end sequences, skip StartPosition
        /// characters, cap at MaxLength, pad to FillLen. Unknown definition names and empty tracks
        /// only log an error.
        /// </summary>
        private void InternalGlobMsrReader_CardRead(string MsrIndex, string track1, string track2, string track3)
        {
            TLog.Info("Msr Card Swipe Detected Track1:>" + track1 + "< Track2:>" + track2 + "< Track3:>" + track3 + "<");
            MsrDefinitionEntry SearchMsrDefinition = GlobEngine.MsrDefinitionEntryCache.GetItem(MsrIndex);
            if (SearchMsrDefinition != null)
            {
                string tempmsrvalue = "";
                // UseTrack outside 1 to 3 logs an error and leaves the value empty, which then
                // also logs Used Track is Empty.
                switch (SearchMsrDefinition.UseTrack)
                {
                    case 1:
                        tempmsrvalue = track1;
                        break;
                    case 2:
                        tempmsrvalue = track2;
                        break;
                    case 3:
                        tempmsrvalue = track3;
                        break;
                    default:
                        TLog.Error($"usetrack in MsrDefintion must be 1,2 or 3 and not:" + TConvertClass.IntToString(SearchMsrDefinition.UseTrack));
                        break;
                }
                if (tempmsrvalue.Length > 0)
                {
                    if (SearchMsrDefinition.StartSequence.Length > 0)
                    {
                        tempmsrvalue = TConvertClass.NachKomma(tempmsrvalue, SearchMsrDefinition.StartSequence);
                    }

                    if (SearchMsrDefinition.EndSequence.Length > 0)
                    {
                        tempmsrvalue = TConvertClass.VorKomma(tempmsrvalue, SearchMsrDefinition.EndSequence);
                    }

                    if (SearchMsrDefinition.StartPosition > 0)
                    {
                        // Skips leading characters, clamped to the length: StartPosition 2 on
                        // "123456" gives "3456", StartPosition 10 gives an empty string.
                        tempmsrvalue = tempmsrvalue.Substring(Math.Min(SearchMsrDefinition.StartPosition, tempmsrvalue.Length));

                    }
                    if ((SearchMsrDefinition.MaxLength > 0) && (tempmsrvalue.Length > SearchMsrDefinition.MaxLength))
                    {
                        // MaxLength 4 turns "3456789" into "3456"; 0 means no limit.
                        tempmsrvalue = tempmsrvalue.Substring(0, SearchMsrDefinition.MaxLength);

                    }
                    // Shorter values are padded to FillLen with FillChar; FillMode "left" in any
                    // case uses FillLeft, every other mode FillRight.
                    if ((SearchMsrDefinition.FillLen > 0) && (tempmsrvalue.Length < SearchMsrDefinition.FillLen))
                    {
                        if (SearchMsrDefinition.FillMode.ToLower() == "left")
                        {
                            tempmsrvalue = TConvertClass.FillText(tempmsrvalue, SearchMsrDefinition.FillLen, SearchMsrDefinition.FillChar, TConvertClass.FillStyle.FillLeft);
                        }
                        else
                        {
                            tempmsrvalue = TConvertClass.FillText(tempmsrvalue, SearchMsrDefinition.FillLen, SearchMsrDefinition.FillChar, TConvertClass.FillStyle.FillRight);
                        }

                    }
                    // '|' in the stored slot function stands for a line break and every MSRDATA
                    // receives the value: "a@MSRDATA|b" with value 42 becomes "a@42", a newline,
                    // "b".
                    string ExecuteString = SearchMsrDefinition.SlotFunction.Replace("|", "\n").Replace("MSRDATA", tempmsrvalue);
                    SlotEngine.ExecuteFunction(ExecuteString);
                }
                else
                {
                    TLog.Error("Used Track is Empty");
                }
            }
            else
            {
                TLog.Error("No Msr Definition With Name:" + MsrIndex + " found");

            }




        }
        /// <summary>
        /// Reverses the byte order of the number and returns it as upper-case hex. Below 2^32 four
        /// bytes are swapped: 0x11223344 becomes 0x44332211, returned as "44332211". Larger values
        /// are swapped as eight bytes: 0x0102030405060708 becomes 0x0807060504030201.
        /// </summary>
        private string Calc32BitCaddyNumString(UInt64 CaddyNum)
        {
            if (CaddyNum < 0x100000000) // nur da in ueber 1/2 Mio Faellen mehr als 4 Byte vorhanden sein muessen
            {
                UInt64 byte1 = CaddyNum & 0xff;
                UInt64 byte2 = (CaddyNum >> 8) & 0xff;
                UInt64 byte3 = (CaddyNum >> 16) & 0xff;
                UInt64 byte4 = (CaddyNum >> 24) & 0xff;
                CaddyNum = (byte1 << 24) + (byte2 << 16) + (byte3 << 8) + byte4;
            }
            else
            {
                UInt64 byte1 = CaddyNum & 0xff;
                UInt64 byte2 = (CaddyNum >> 8) & 0xff;
                UInt64 byte3 = (CaddyNum >> 16) & 0xff;
                UInt64 byte4 = (CaddyNum >> 24) & 0xff;
                UInt64 byte5 = (CaddyNum >> 32) & 0xff;
                UInt64 byte6 = (CaddyNum >> 40) & 0xff;
                UInt64 byte7 = (CaddyNum >> 48) & 0xff;
                UInt64 byte8 = (CaddyNum >> 56) & 0xff;
                CaddyNum = (byte1 << 56) + (byte2 << 48) + (byte3 << 40) + (byte4 << 32) + (byte5 << 24) + (byte6 << 16) + (byte7 << 8) + byte8;

            }
            // The X format adds no padding, so leading zero bytes disappear: 0x11223300 reverses
            // to 0x00332211 and returns "332211".
            return $"{CaddyNum:X}"; //in HEX zurueckgeben
        }
        /// <summary>
        /// Fills UID placeholders in a slot template: UUID gets the UID as read, uuid its
        /// lower-case form, REVERTID and revertid the byte-reversed hex from
        /// Calc32BitCaddyNumString. UID "04A1B2C3" turns REVERTID into "C3B2A104".
        /// </summary>
        private string UUIDReplacer(string SourceString, string readuuid)
        {
            string ExecuteString = SourceString.Replace("UUID", readuuid).Replace("uuid", readuuid.ToLower());
            try
            {
                // Parsing fails on non-hex text or more than 16 hex digits; the exception is
                // discarded and the REVERTID placeholders stay as they are.
                UInt64 ResultNumber = Convert.ToUInt64(readuuid, 16);
                string Reverted = Calc32BitCaddyNumString(ResultNumber);
                ExecuteString = ExecuteString.Replace("REVERTID", Reverted).Replace("revertid", Reverted.ToLower());
            }
            catch (Exception)
            {

            }
            return ExecuteString;

        }
        /// <summary>
        /// The reader's SlotToExecuteWithUUID is the template; the filled result runs as slot code.
        /// </summary>
        private void GlobNfcReader_CardRead(string readuuid)
        {
            string SourceString = GlobNfcReader.SlotToExecuteWithUUID;
            string ExecuteString = UUIDReplacer(SourceString, readuuid);


            GlobEngine.SlotEngine.ExecuteFunction(ExecuteString);
        }
        /// <summary>
        /// End of the grace window during which GetCreditCardModulActive still reports busy after
        /// deactivation; MinValue means no window has started.
        /// </summary>
        DateTime IgnorePowerOnUntil = DateTime.MinValue;
        /// <summary>
        /// Returns the busy flag with a grace period: for 10 seconds after
        /// SetCreditCardModulActive(false, ...) it still answers true. Deactivated at time t, a
        /// query at t+4 s returns true, at t+11 s false. The reason is returned as last stored, so
        /// within the window it already shows the value from the deactivating call.
        /// </summary>
        public bool GetCreditCardModulActive(string caller, out PossibleActiveCreditCardTransaction reason)
        {
            reason = m_ActiveCreditCardTransaction;
            TLog.Info($"Returning CreditCardModulActive current state is {m_CreditCardModulIsActive} for {caller}");
            if (m_CreditCardModulIsActive)
            {
                return m_CreditCardModulIsActive;
            }
            else
            {
                if (DateTime.Now < IgnorePowerOnUntil)
                {
                    TLog.Info($"Ignore state=false in GetCreditCardModulActive because there ale less than 5 seconds since becoming deactive");
                    return true;
                }
                else
                {
                    return m_CreditCardModulIsActive;
                }

            }
        }

        /// <summary>
        /// Stores flag and reason; each deactivation moves the grace window's end to now plus 10
        /// seconds, while activation leaves it untouched.
        /// </summary>
        public void SetCreditCardModulActive(bool state, string caller, PossibleActiveCreditCardTransaction reason)
        {
            if (!state)
            {
                IgnorePowerOnUntil = DateTime.Now.AddSeconds(10);
            }
            m_ActiveCreditCardTransaction = reason;

            TLog.Info($"Set CreditCardModulActive to {state} from {caller} With Reason {reason}");
            m_CreditCardModulIsActive = state;
        }
        /// <summary>
        /// SetUiVisible receives the flag's value before it flips: deactivating passes false to
        /// hide, activating passes true to show. Repeated calls in the same direction do nothing.
        /// </summary>
        private bool m_UiDeactivated = false;
        public void DeactivateUi()
        {
            if (m_UiDeactivated == false)
            {
                SetUiVisible(m_UiDeactivated);
                m_UiDeactivated = true;
                TLog.Info("die UI ist jetzt deaktiviert");
            }
        }

        public void ActivateUi()
        {
            if (m_UiDeactivated == true)
            {
                SetUiVisible(m_UiDeactivated);
                m_UiDeactivated = false;
                TLog.Info("die UI ist jetzt wieder aktiv");
            }
        }
        private bool SignalsAlreadyConnected = false;
        /// <summary>
        /// Subscribes every POS system and table-content event handled below, once. The handlers
        /// bind to the connection GetPosSystem returns at this moment, and
        /// DisConnectPossystemEvents has to list exactly the same handlers or the missing ones stay
        /// attached.
        /// </summary>
        public void ConnectPossystemEvents()
        {
            if (!SignalsAlreadyConnected)
            {
                GetPosSystem().UniversalPosRestarted += OsIndependentMainEngine_UniversalPosRestarted;
                GetPosSystem().XmlLoaded += OsIndependentMainEngine_XmlLoaded;
                GetPosSystem().BinaryLoaded += OsIndependentMainEngine_BinaryLoaded;
                GetPosSystem().DeviceWasResumed += OsIndependentMainEngine_DeviceWasResumed;
                GetPosSystem().TerminalLoggedIn += OsIndependentMainEngine_TerminalLoggedIn;
                GetPosSystem().ConfigurationChanged += OsIndependentMainEngine_ConfigurationChanged;
                GetPosSystem().GotVoucherInfo += OsIndependentMainEngine_GotVoucherInfo;
                GetPosSystem().WaiterLoggedIn += OsIndependentMainEngine_WaiterLoggedIn;
                GetPosSystem().TerminalCostCenterChanged += OsIndependentMainEngine_TerminalCostCenterChanged;
                GetPosSystem().WaiterLoggedOff += OsIndependentMainEngine_WaiterLoggedOff;
                GetPosSystem().SetSeatForNextOrderChanged += OsIndependentMainEngine_SetSeatForNextOrderChanged;
                GetPosSystem().GuestCountForNextPayChanged += OsIndependentMainEngine_GuestCountForNextPayChanged;
                GetPosSystem().TableOpened += OsIndependentMainEngine_TableOpened;
                GetPosSystem().PaidTableOpened += OsIndependentMainEngine_PaidTableOpened;
                GetPosSystem().TableRestored += OsIndependentMainEngine_TableRestored;
                GetPosSystem().ArticleOrdered += OsIndependentMainEngine_ArticleOrdered;
                GetPosSystem().ReportCompleted += OsIndependentMainEngine_ReportCompleted;
                GetPosSystem().ParkedTableRegained += OsIndependentMainEngine_ParkedTableRegained;
                GetPosSystem().TableParked += OsIndependentMainEngine_TableParked;
                GetPosSystem().SelectedWaiterMessageChanged += OsIndependentMainEngine_SelectedWaiterMessageChanged;
                GetPosSystem().HelpTextChanged += OsIndependentMainEngine_HelpTextChanged;
                GetPosSystem().CallbackAskYesNo += OsIndependentMainEngine_CallbackAskYesNo;
                GetPosSystem().CallbackAskNumberString += OsIndependentMainEngine_CallbackAskNumberString;
                GetPosSystem().CallbackAskTextString += OsIndependentMainEngine_CallbackAskTextString;
                GetPosSystem().CallbackAskSignature += OsIndependentMainEngine_CallbackAskSignature;
                GetPosSystem().CallbackRequestConstraint += OsIndependentMainEngine_CallbackRequestConstraint;
                GetPosSystem().CallbackAskHotel += OsIndependentMainEngine_CallbackAskHotel;
                GetPosSystem().CallbackAskDatabaseClient += OsIndependentMainEngine_CallbackAskDatabaseClient;
                GetPosSystem().AllTablesClosed += OsIndependentMainEngine_AllTablesClosed;
                GetPosSystem().TischInhalt.TableAmountChanged += TischInhalt_TableAmountChanged;
                GetPosSystem().TischInhalt.TableSplittedAmountChanged += TischInhalt_TableSplittedAmountChanged;
                GetPosSystem().TischInhalt.TableUnSplittedAmountChanged += TischInhalt_TableUnSplittedAmountChanged;
                GetPosSystem().ProgramError += OsIndependentMainEngine_ProgramError;
                GetPosSystem().FunctionError += OsIndependentMainEngine_FunctionError;
                GetPosSystem().CallbackAskElpay += OsIndependentMainEngine_CallbackAskElpay;
                GetPosSystem().CallbackDoElpay += OsIndependentMainEngine_CallbackDoElpay;
                GetPosSystem().CallbackDoEPay += OsIndependentMainEngine_CallbackDoEPay;
                GetPosSystem().CallbackRequestCombi += OsIndependentMainEngine_CallbackRequestCombi;
                GetPosSystem().MultiSelectItemList += OsIndependentMainEngine_MultiSelectItemList;
                GetPosSystem().PrintJob += OsIndependentMainEngine_PrintJob;
                GetPosSystem().TableArchived += OsIndependentMainEngine_TableArchived;
                SignalsAlreadyConnected = true;
            }

        }

        /// <summary>
        /// Shows the selected waiter message title, or an empty title when none is selected.
        /// </summary>
        private void OsIndependentMainEngine_SelectedWaiterMessageChanged()
        {
            string message = "";
            if (GetPosSystem().CurrentSelectedWaiterMessage != null)
            {
                message = GetPosSystem().CurrentSelectedWaiterMessage.Title;
            }

            GuiVariables.SetWaiterMessageTitle(message);
        }

        /// <summary>
        /// Parking a table and regaining a parked one both close all open tables; regaining also
        /// runs onreject.
        /// </summary>
        private void OsIndependentMainEngine_TableParked()
        {
            GetPosSystem().CloseAllTables();
        }

        private void OsIndependentMainEngine_ParkedTableRegained()
        {
            GetPosSystem().CloseAllTables();
            SlotEngine.ExecuteFunction(Slots.PossibleSlots.onreject.ToString());

        }

        private void OsIndependentMainEngine_GuestCountForNextPayChanged(int guestcount)
        {
            GuiVariables.SetGuestCount(guestcount);
        }
        /// <summary>
        /// Entry for a device picked from the spooler list: SpoolerSelected runs on the thread pool
        /// and its answer goes to EPayPayDone.
        /// </summary>
        public void OsIndependentMainEngine_CallbackDoEPayDeviceSelected(int id)
        {
            DoWorkInBackground<int, EPayPosAnswerClass>(this.EPay.SpoolerSelected, id, this.EPay.EPayPayDone);

        }


        /// <summary>
        /// Derives the payment route from the current terminal. VrPayment and WorldLine types force
        /// a local call and set their own flag, the Adyen type forces only the local flag, None and
        /// other types keep DirectNeoComm as the local flag. Without a current terminal all three
        /// stay false.
        /// </summary>
        private void CalcEpayParams(out bool doVrPayment, out bool doWorldLinePayment, out bool doLocalRequest)
        {
            doVrPayment = false;
            doWorldLinePayment = false;
            doLocalRequest = false;
            if (this.EPay.CurrentEPayTerminal != null)
            {
                // DirectNeoComm is the starting value; the type switch can only raise it to true.
                doLocalRequest = EPay.CurrentEPayTerminal.DirectNeoComm;
                switch (EPay.CurrentEPayTerminal.EPaymentType)
                {

                    case EpayTerminalClass.PossibleEpaymentType.None:
                        break;
                    case EpayTerminalClass.PossibleEpaymentType.VrPayment:
                        doVrPayment = true;
                        doLocalRequest = true;
                        break;
                    case EpayTerminalClass.PossibleEpaymentType.WorldLine:
                        doWorldLinePayment = true;
                        doLocalRequest = true;
                        break;
                    case EpayTerminalClass.PossibleEpaymentType.Adyen:
                        doLocalRequest = true;
                        break;
                    default:
                        break;
                }

            }
        }
        /// <summary>
        /// Starts the payment on the thread pool along one of four routes, checked in this order:
        /// VrPayment or WorldLine terminals through vrPay.LocalVrPayment, other direct terminals
        /// through localEpay.LocalAdyenPayment, spooler id 0 through CalcSpooler with
        /// CalcSpoolerDone as callback, any other id through HandleCallback. All routes except
        /// CalcSpooler report to EPayPayDone.
        /// </summary>
        public void CallEPay(int fixedSpoolerId, EPayPosRequestClass Request)
        {
            CalcEpayParams(out bool doVrPayment, out bool doWorldLinePayment, out bool doLocalRequest);
            TLog.Info($"CallEPay doVrPayment:{doVrPayment} doLocalRequest:{doLocalRequest} fixedSpoolerId: {fixedSpoolerId} EPayPosRequestClass:{Request}");
            // WorldLine terminals also take vrPay.LocalVrPayment; there is no separate call for
            // them here.
            if (doVrPayment || doWorldLinePayment)
            {
                DoWorkInBackground<EPayPosRequestClass, EPayPosAnswerClass>(vrPay.LocalVrPayment, Request, this.EPay.EPayPayDone);
            }
            else
           if (doLocalRequest)
            {
                DoWorkInBackground<EPayPosRequestClass, EPayPosAnswerClass>(localEpay.LocalAdyenPayment, Request, this.EPay.EPayPayDone);
            }
            else
            {
                if (fixedSpoolerId == 0)
                {
                    DoWorkInBackground<EPayPosRequestClass, EPayImplementationClass.CalcSpoolerResultClass>(EPay.CalcSpooler, Request, EPay.CalcSpoolerDone);
                }
                else
                {
                    EPayImplementationClass.EpayCallbackRequestClass tempcbr = new EPayImplementationClass.EpayCallbackRequestClass();
                    tempcbr.SpoolerId = fixedSpoolerId;
                    tempcbr.Request = Request;
                    DoWorkInBackground<EPayImplementationClass.EpayCallbackRequestClass, EPayPosAnswerClass>(EPay.HandleCallback, tempcbr, this.EPay.EPayPayDone);

                }
            }


        }

        /// <summary>
        /// Resolves configured terminal ids into selectable devices and skips ids without a
        /// terminal entry, so ids [3, 7] where only 7 exists give one device.
        /// </summary>
        private List<EPaySpoolerDeviceClass> GetEpaySpoolerDevicesFromOffice(List<int> epayTerminalIds)
        {
            List<EPaySpoolerDeviceClass> ReturnDevices = new List<EPaySpoolerDeviceClass>();
            foreach (var terminalId in epayTerminalIds)
            {
                UniversalPosWrapper.EpayTerminalClass tempvalue = GetPosSystem().DataDicts.GetEpayTerminal(terminalId);
                if (tempvalue != null)
                {
                    EPaySpoolerDeviceClass newentry = new EPaySpoolerDeviceClass(tempvalue);
                    ReturnDevices.Add(newentry);
                }
            }
            return ReturnDevices;
        }
        private EPayTransactionCacheClass m_epayTransactionCache = null;
        /// <summary>
        /// Loaded on first read from resultcache.json in the settings location; if Load returns
        /// null an empty cache is created and saved at once, so the file exists afterwards.
        /// </summary>
        public EPayTransactionCacheClass EpayTransactionCache
        {
            get
            {
                if (m_epayTransactionCache == null)
                {

                    string Filename = "resultcache.json";
                    Filename = TLog.BuildFileName(Filename, TLog.ApplicationName, TFile.PossibleFileType.Settings);
                    m_epayTransactionCache = EPayTransactionCacheClass.Load(Filename);
                    if (m_epayTransactionCache == null)
                    {
                        m_epayTransactionCache = new EPayTransactionCacheClass();
                        m_epayTransactionCache.Save(Filename);


                    }








                }

                return m_epayTransactionCache;
            }
        }

        /// <summary>
        /// Returns the stored answer for the request's Guid, or null when the request is null, its
        /// Guid is empty or nothing is stored under it.
        /// </summary>
        private EPayPosAnswerClass SearchEpayPosAnswerInResultCache(EPayPosRequestClass Request)
        {
            EPayPosAnswerClass ReturnValue = null;
            if (Request == null)
            {
                return ReturnValue;
            }
            if (Request.Guid == "")
            {
                return ReturnValue;
            }

            EpayTransaactionCacheEntryClass SearchCacheEntry = EpayTransactionCache.FindGuid(Request.Guid);

            if (SearchCacheEntry != null)
            {
                TLog.Info("Found GUID: " + Request.Guid + " in Cache returning " + SearchCacheEntry.EPayPosAnswer.ErrorText);
                ReturnValue = SearchCacheEntry.EPayPosAnswer;
            }



            return ReturnValue;
        }

        /// <summary>
        /// Request being processed, overwritten by each new EPay request.
        /// </summary>
        public EPayPosRequestClass currentRunningEpayRequest = null;
        /// <summary>
        /// Entry point of an EPay payment. It marks the card module busy, shows the EPay sub-screen
        /// and attaches the result handlers, then either replays a cached answer for the same Guid
        /// or picks a terminal: none configured leads to a spooler lookup, one to a direct call,
        /// several to a selection list.
        /// </summary>
        public void OsIndependentMainEngine_CallbackDoEPay(EPayPosRequestClass Request)
        {

            SetCreditCardModulActive(true, "OsIndependentMainEngine_CallbackDoEPay", PossibleActiveCreditCardTransaction.epay);

            GuiVariables.SetEpayTitleTextValue("EPay Transaction");


            EPay_ShowDisplay("Initialize");
            SwitchToEPayScreen();
            ConnectEPaySignals();
            currentRunningEpayRequest = Request;

            EPayPosAnswerClass ResultCacheEPayPosAnswer = SearchEpayPosAnswerInResultCache(Request);
            if (ResultCacheEPayPosAnswer != null)
            {//Wenn in Cache gefunden
                // A request whose Guid already has a stored answer is answered from the cache
                // without contacting any terminal.
                EPay.EPayPayDone(ResultCacheEPayPosAnswer, false);
            }
            else
            {
                //Antwort wurde nicht im ResultCache gefunden.
                List<int> epayTerminalIds = GetPosSystem().TerminalConfiguration.GetEpayTerminalIdList();

                List<EPaySpoolerDeviceClass> epayDevices = GetEpaySpoolerDevicesFromOffice(epayTerminalIds);
                if (epayDevices.Count == 0)
                {//Es gibt keine Spooler devices mit EPay

                    // No configured terminal: the current terminal is cleared so CalcEpayParams
                    // yields no local route and CallEPay with id 0 asks the spooler.
                    GlobEngine.EPay.CurrentEPayTerminal = null;
                    CallEPay(0, Request);


                }
                else
                {
                    // One terminal: it becomes current so CalcEpayParams can pick its route, then
                    // CallEPay uses its id.
                    if (epayDevices.Count == 1)
                    {//Es gibt  nur ein Spooler Device mit EPay
                        int fixedSpoolerId = epayDevices[0].GetId();
                        UniversalPosWrapper.EpayTerminalClass currentepayterminal = GetPosSystem().DataDicts.GetEpayTerminal(fixedSpoolerId);
                        GlobEngine.EPay.CurrentEPayTerminal = currentepayterminal;
                        CallEPay(fixedSpoolerId, Request);
                    }
                    else
                    {//Es gibt mehrere Spooler Devices mit EPay

                        ConstraintClass NewConstraint = new ConstraintClass();
                        NewConstraint.CancelAllowed = true;
                        NewConstraint.PossibleElements = new List<IListViewItem>();
                        foreach (EPaySpoolerDevicesClass device in epayDevices)
                        {
                            NewConstraint.PossibleElements.Add(new EPaySpoolerDeviceClass(device));
                        }
                        // Several terminals: the request is parked in LastEPayPosRequest for the
                        // selection callback EPay_SelectEPayDeviceDirect, which has no previous
                        // callback to return to.
                        EPayImplementationClass.LastEPayPosRequest = Request;
                        OsIndependentMainEngine_CallbackRequestConstraint("EPay Device wählen", NewConstraint, "EPay_SelectEPayDeviceDirect", "");
                    }

                }


            }


        }


        /// <summary>
        /// Has to run while GetPosSystem still returns the connection ConnectPossystemEvents
        /// subscribed to, that is before ResetPossystem, and must mirror its handler list.
        /// </summary>
        public void DisConnectPossystemEvents()
        {
            if (SignalsAlreadyConnected)
            {
                GetPosSystem().UniversalPosRestarted -= OsIndependentMainEngine_UniversalPosRestarted;
                GetPosSystem().XmlLoaded -= OsIndependentMainEngine_XmlLoaded;
                GetPosSystem().BinaryLoaded -= OsIndependentMainEngine_BinaryLoaded;
                GetPosSystem().DeviceWasResumed -= OsIndependentMainEngine_DeviceWasResumed;
                GetPosSystem().TerminalLoggedIn -= OsIndependentMainEngine_TerminalLoggedIn;
                GetPosSystem().ConfigurationChanged -= OsIndependentMainEngine_ConfigurationChanged;
                GetPosSystem().GotVoucherInfo -= OsIndependentMainEngine_GotVoucherInfo;
                GetPosSystem().WaiterLoggedIn -= OsIndependentMainEngine_WaiterLoggedIn;
                GetPosSystem().TerminalCostCenterChanged -= OsIndependentMainEngine_TerminalCostCenterChanged;
                GetPosSystem().WaiterLoggedOff -= OsIndependentMainEngine_WaiterLoggedOff;
                GetPosSystem().SetSeatForNextOrderChanged -= OsIndependentMainEngine_SetSeatForNextOrderChanged;
                GetPosSystem().GuestCountForNextPayChanged -= OsIndependentMainEngine_GuestCountForNextPayChanged;
                GetPosSystem().TableOpened -= OsIndependentMainEngine_TableOpened;
                GetPosSystem().PaidTableOpened -= OsIndependentMainEngine_PaidTableOpened;
                GetPosSystem().TableRestored -= OsIndependentMainEngine_TableRestored;
                GetPosSystem().ArticleOrdered -= OsIndependentMainEngine_ArticleOrdered;
                GetPosSystem().ReportCompleted -= OsIndependentMainEngine_ReportCompleted;
                GetPosSystem().ParkedTableRegained -= OsIndependentMainEngine_ParkedTableRegained;
                GetPosSystem().TableParked -= OsIndependentMainEngine_TableParked;
                GetPosSystem().SelectedWaiterMessageChanged -= OsIndependentMainEngine_SelectedWaiterMessageChanged;
                GetPosSystem().HelpTextChanged -= OsIndependentMainEngine_HelpTextChanged;
                GetPosSystem().CallbackAskYesNo -= OsIndependentMainEngine_CallbackAskYesNo;
                GetPosSystem().CallbackAskNumberString -= OsIndependentMainEngine_CallbackAskNumberString;
                GetPosSystem().CallbackAskTextString -= OsIndependentMainEngine_CallbackAskTextString;
                GetPosSystem().CallbackAskSignature -= OsIndependentMainEngine_CallbackAskSignature;
                GetPosSystem().CallbackRequestConstraint -= OsIndependentMainEngine_CallbackRequestConstraint;
                GetPosSystem().CallbackAskHotel -= OsIndependentMainEngine_CallbackAskHotel;
                GetPosSystem().CallbackAskDatabaseClient -= OsIndependentMainEngine_CallbackAskDatabaseClient;
                GetPosSystem().AllTablesClosed -= OsIndependentMainEngine_AllTablesClosed;
                GetPosSystem().TischInhalt.TableAmountChanged -= TischInhalt_TableAmountChanged;
                GetPosSystem().TischInhalt.TableSplittedAmountChanged -= TischInhalt_TableSplittedAmountChanged;
                GetPosSystem().TischInhalt.TableUnSplittedAmountChanged -= TischInhalt_TableUnSplittedAmountChanged;
                GetPosSystem().ProgramError -= OsIndependentMainEngine_ProgramError;
                GetPosSystem().FunctionError -= OsIndependentMainEngine_FunctionError;
                GetPosSystem().CallbackAskElpay -= OsIndependentMainEngine_CallbackAskElpay;
                GetPosSystem().CallbackDoElpay -= OsIndependentMainEngine_CallbackDoElpay;
                GetPosSystem().CallbackDoEPay -= OsIndependentMainEngine_CallbackDoEPay;
                GetPosSystem().CallbackRequestCombi -= OsIndependentMainEngine_CallbackRequestCombi;
                GetPosSystem().MultiSelectItemList -= OsIndependentMainEngine_MultiSelectItemList;
                GetPosSystem().PrintJob -= OsIndependentMainEngine_PrintJob;
                GetPosSystem().TableArchived -= OsIndependentMainEngine_TableArchived;
                SignalsAlreadyConnected = false;
            }

        }


        /// <summary>
        /// A null cost centre is shown as an empty name.
        /// </summary>
        private void OsIndependentMainEngine_TerminalCostCenterChanged(CostCenterClass center)
        {
            if (center == null)
            {
                GuiVariables.SetTerminalCostCenter("");
            }
            else
            {
                GuiVariables.SetTerminalCostCenter(center.Name);

            }
        }
        /// <summary>
        /// Reads optional pay amounts from the node's attributes; each absent attribute keeps the
        /// current GUI value. A node with only payamount="12.50" changes the pay amount and leaves
        /// given, tip and table maximum amounts as they were.
        /// </summary>
        private void EvalueLastPayParamsInNode(XmlNode node)
        {
            string LastGivenAmount = GuiVariables.GetLastGivenAmount();
            string LastPayAmount = GuiVariables.GetLastPayAmount();
            string LastTipAmount = GuiVariables.GetLastTipAmount();
            string LastTableMaxAmount = GuiVariables.GetLastTableMaxAmount();
            LastGivenAmount = XmlHelper.GetStringAttribute(node, "givenamount", LastGivenAmount);
            LastPayAmount = XmlHelper.GetStringAttribute(node, "payamount", LastPayAmount);
            LastTipAmount = XmlHelper.GetStringAttribute(node, "tipamount", LastTipAmount);
            LastTableMaxAmount = XmlHelper.GetStringAttribute(node, "tablemaxamount", LastTableMaxAmount);
            GuiVariables.SetLastGivenAmount(LastGivenAmount);
            GuiVariables.SetLastPayAmount(LastPayAmount);
            GuiVariables.SetLastTipAmount(LastTipAmount);
            GuiVariables.SetLastTableMaxAmount(LastTableMaxAmount);



        }
        /// <summary>
        /// Takes over the pay amounts from the node before opening the signature sub-screen.
        /// </summary>
        private void OsIndependentMainEngine_CallbackAskSignature(string AskText, string CallBackName, XmlNode node)
        {
            EvalueLastPayParamsInNode(node);
            SetProgramState(PossibleProgramState.AskSignature);
            ActiveCallbackName = CallBackName;
        }

        /// <summary>
        /// Switches the table-rescue screen to page 2 and refreshes the archived detail list in one
        /// slot call, the two commands separated by a newline.
        /// </summary>
        private void OsIndependentMainEngine_PaidTableOpened()
        {
            string mergedtext = Slots.PossibleSlots.onactivatestate.ToString() + $"@TableRescueState.Page2";
            mergedtext += "\n" + Slots.PossibleSlots.onrefreshlist.ToString() + "@ArchivedTableDetailList";
            GlobEngine.SlotEngine.ExecuteFunction(mergedtext);
        }

        private void OsIndependentMainEngine_SetSeatForNextOrderChanged(int SeatNumber)
        {
            GuiVariables.SetSeatForNextOrder(SeatNumber);
        }
        /// <summary>
        /// Report and help lines are wrapped with running ids that restart at 1 each time the list
        /// is rebuilt.
        /// </summary>
        private List<WalkReportTextClass> m_ReportTextList = null;
        public List<WalkReportTextClass> ReportTextList
        {
            get
            {
                if (m_ReportTextList == null)
                {
                    m_ReportTextList = new List<WalkReportTextClass>();
                }
                return m_ReportTextList;
            }
        }
        private List<HelpTextTextClass> m_HelpTextList = null;
        public List<HelpTextTextClass> HelpTextList
        {
            get
            {
                if (m_HelpTextList == null)
                {
                    m_HelpTextList = new List<HelpTextTextClass>();
                }
                return m_HelpTextList;
            }
        }
        /// <summary>
        /// Replaces the report lines, so ["A","B"] become ids 1 and 2, refreshes the list and
        /// switches the report screen to ShowReport.
        /// </summary>
        private void OsIndependentMainEngine_ReportCompleted(List<string> content)
        {
            int id = 0;
            ReportTextList.Clear();
            foreach (string item in content)
            {
                ReportTextList.Add(new WalkReportTextClass(++id, item));
            }
            GuiVariables.UpdateList(OrderListStateClass.PossibleList.WalkReportTextList);
            SlotEngine.ExecuteFunction(Slots.PossibleSlots.onactivatestate.ToString() + $"@ReportScreenState.ShowReport");

        }
        /// <summary>
        /// Replaces the help lines with new ids from 1 and refreshes the help list; an empty
        /// content list empties it.
        /// </summary>
        private void OsIndependentMainEngine_HelpTextChanged(List<string> content)
        {
            int id = 0;
            HelpTextList.Clear();
            foreach (string item in content)
            {
                HelpTextList.Add(new HelpTextTextClass(++id, item));
            }
            GuiVariables.UpdateList(OrderListStateClass.PossibleList.HelpTextList);

        }
        /// <summary>
        /// Voucher info reuses the error text variable and opens the Info sub-screen.
        /// </summary>
        private void OsIndependentMainEngine_GotVoucherInfo(VoucherInfoClass VoucherInfo)
        {
            GuiVariables.SetErrorTextValue(VoucherInfo.DisplayText);
            SetProgramState(PossibleProgramState.InfoString);

        }

        /// <summary>
        /// Takes over the pay amounts of the archived table; only if
        /// CloseAllTablesWhenTableIsArchived was set are all tables closed and the flag cleared.
        /// </summary>
        private void OsIndependentMainEngine_TableArchived(XmlNode node)
        {
            EvalueLastPayParamsInNode(node);

            if (CloseAllTablesWhenTableIsArchived)
            {
                GetPosSystem().CloseAllTables();
                CloseAllTablesWhenTableIsArchived = false;
            }
        }

        /// <summary>
        /// Orders the scanned code with the quantity typed in the line edit, which is read and
        /// reset; a quantity of 0 falls back to the current count. Line edit "3" orders 3, an entry
        /// that converts to 0 orders GetCount().
        /// </summary>
        private void Order_ScannedEan(string ScanedCode)
        {
            if (ScanedCode != "")
            {
                float abmenge = TConvertClass.StringToFloat(GuiVariables.GetAndResetLineEdit());
                if (abmenge == 0)
                {
                    abmenge = GuiVariables.GetCount();
                }
                GetPosSystem().OrderArticle(abmenge, ScanedCode);
            }
        }
        /// <summary>
        /// Applies connection settings from a scanned XML code: each setting element overwrites
        /// device id, ip, port and printer name and saves at once, so with several elements the
        /// last one wins. Absent attributes become 0 or empty; text that does not parse as XML is
        /// ignored.
        /// </summary>
        private void Settings_ScannedItem(string ScanedCode)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver the parser does not fetch external resources named in the scanned
            // document.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(ScanedCode);
                foreach (XmlNode settingnode in XmlHelper.SearchNodeListByTagName(xmlDoc, "setting"))
                {
                    GlobEngine.AppSettings.DeviceId = XmlHelper.GetIntAttribute(settingnode, "deviceid", 0);
                    GlobEngine.AppSettings.ServerIp = XmlHelper.GetStringAttribute(settingnode, "ip", "");
                    GlobEngine.AppSettings.ServerPort = XmlHelper.GetIntAttribute(settingnode, "port", 0);
                    GlobEngine.AppSettings.PrinterName = XmlHelper.GetStringAttribute(settingnode, "bluetoothprinter", "");
                    GlobEngine.AppSettings.SaveSettings();
                }
            }
            catch (Exception)
            {
                return;

            }




        }

        /// <summary>
        /// Routes a scan by the scanner's current context, then resets context and parameter, so
        /// each context applies to one scan only; an empty code is routed nowhere but still resets
        /// the context.
        /// </summary>
        private void GlobScanner_ScannedItem(string ScanedCode)
        {

            if (ScanedCode != "")
            {
                switch (GlobEngine.GlobScanner.CurrentContext)
                {
                    case OsIndependentScanner.PossibleScanningContext.Undefined:

                        break;
                    case OsIndependentScanner.PossibleScanningContext.EanPlu:
                        Order_ScannedEan(ScanedCode);
                        break;
                    case OsIndependentScanner.PossibleScanningContext.VoucherInfo:
                        GetPosSystem().GetVoucherState(ScanedCode);
                        break;
                    case OsIndependentScanner.PossibleScanningContext.ProgrammSettings:
                        Settings_ScannedItem(ScanedCode);
                        break;
                    case OsIndependentScanner.PossibleScanningContext.OnScanConvercusCard:
                        if (ScanedCode != "")
                        {
                            GetPosSystem().SetConvercusCard(ScanedCode);
                        }
                        break;
                    case OsIndependentScanner.PossibleScanningContext.OnScanMsr:
                        if (ScanedCode != "")
                        {
                            // The scanned text is used as track 1 and CurrentContextParameter as
                            // the MSR definition name.
                            InternalGlobMsrReader_CardRead(GlobEngine.GlobScanner.CurrentContextParameter, ScanedCode, "", "");
                        }
                        break;
                    case OsIndependentScanner.PossibleScanningContext.BlueCode:
                        // The code is wrapped in an ElpayInfoClass and sent as the answer to the
                        // pending Elpay question; its success flag is the non-empty check.
                        ElpayInfoClass NewElpayInfo = new ElpayInfoClass(1, false, "", "", 2199, 1, ScanedCode, "", "", -1);
                        GetPosSystem().SendCallbackElpayAnswer(NewElpayInfo, ScanedCode != "");
                        break;
                    default:
                        break;
                }
            }
            GlobEngine.GlobScanner.CurrentContext = OsIndependentScanner.PossibleScanningContext.Undefined;
            GlobEngine.GlobScanner.CurrentContextParameter = "";

        }

        /// <summary>
        /// Prints the lines through GlobPrinter, which is created on demand.
        /// </summary>
        private void OsIndependentMainEngine_PrintJob(List<string> PrintTextList)
        {
            GlobEngine.GlobPrinter.PrintText(PrintTextList);
        }
        /// <summary>
        /// Fills and opens the multi-select sub-screen with the list's elements, cancel option and
        /// title.
        /// </summary>
        private void OsIndependentMainEngine_MultiSelectItemList(string AskText, MultiSelectItemListClass ItemList, string CallBackName)
        {
            SelectMultiItemList.Clear();
            SelectMultiItemList.AddRange(ItemList.PossibleElements);
            GuiVariables.SetCancelAllowed(ItemList.CancelAllowed);
            GuiVariables.UpdateList(OrderListStateClass.PossibleList.AskMultiItemList);
            GuiVariables.SetAskListItemTitleValue(AskText);
            SetProgramState(PossibleProgramState.AskMultiListItemScreen);
        }

        /// <summary>
        /// Stores the combi article, computes its first sums, opens the combi sub-screen that reads
        /// the article name, and then records the callback.
        /// </summary>
        private void OsIndependentMainEngine_CallbackRequestCombi(RequestCombiArticleClass CombiArticle, string CallBackName)
        {
            CurrentCombiInfo = CombiArticle;
            RecalcCombiArticles();
            SetProgramState(PossibleProgramState.AskCombi);
            ActiveCallbackName = CallBackName;
        }

        /// <summary>
        /// Reopens the table and party recorded in the table content's restore info.
        /// </summary>
        private void OsIndependentMainEngine_TableRestored()
        {
            GetPosSystem().OpenTable(GetPosSystem().TischInhalt.RestoreInfo.RestoreTable, GetPosSystem().TischInhalt.RestoreInfo.RestoreParty);
        }

        /// <summary>
        /// Handles downloaded binaries: files under the bitmap folder are decoded and cached,
        /// testfile.txt is decoded and printed, anything else is ignored.
        /// </summary>
        private void OsIndependentMainEngine_BinaryLoaded(string Filename, string content)
        {
            string BitmapPath = TFile.CombinePaths(EtcDirectoryFileName, BitmapDirectoryName);
            if (Filename.StartsWith(BitmapPath))
            {
                // The cache key drops every ".png" and the folder prefix and is lower-cased; if
                // the combined folder is etc/bitmaps, "etc/bitmaps/Logo.png" is stored as "logo",
                // matching the lower-case names LoadAllBitmaps requests.
                string imagename = Filename.Replace(".png", "");
                imagename = imagename.Replace(BitmapPath + "/", "").ToLower();
                byte[] newbinary = GetPosSystem().DecodeBinaryFileString(content);
                BitmapCache.Cache.SetItem(imagename, newbinary);
            }
            else
            {
                if (Filename == "testfile.txt")
                {
                    byte[] newbinary = GetPosSystem().DecodeBinaryFileString(content);
                    GlobPrinter.PrintByteArray(newbinary);
                }

            }


        }
        /// <summary>
        /// File and folder names requested from the server; theme, slot mapping and bitmap paths
        /// are built under etc.
        /// </summary>
        private const string SlotMappingFileName = "slotmapping.xml";
        private const string EtcDirectoryFileName = "etc";
        private const string BitmapDirectoryName = "bitmaps";

        /// <summary>
        /// Maps the configured waiter-login and table-selection modes onto style states: numeric
        /// block means Button for waiters and DigitPad for tables, Buttons means Button for tables,
        /// every other mode ListView.
        /// </summary>
        private void EvalueListModeFeaturesFromTerminalConfiguration()
        {

            switch (GlobEngine.GetPosSystem().TerminalConfiguration.WaiterLoginSelection)
            {
                case UniversalPosReloaded.ConfigurationClass.PossibleWaiterLoginSelection.ListSelection:
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onactivatestate.ToString() + $"@SelectWaiterScreenStyle.ListView");
                    break;
                case UniversalPosReloaded.ConfigurationClass.PossibleWaiterLoginSelection.NumericBlockSelection:
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onactivatestate.ToString() + $"@SelectWaiterScreenStyle.Button");
                    break;
                case UniversalPosReloaded.ConfigurationClass.PossibleWaiterLoginSelection.TransponderSelection:
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onactivatestate.ToString() + $"@SelectWaiterScreenStyle.ListView");
                    break;
                default:
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onactivatestate.ToString() + $"@SelectWaiterScreenStyle.ListView");
                    break;
            }

            switch (GlobEngine.GetPosSystem().TerminalConfiguration.TableSelection)
            {
                case UniversalPosReloaded.ConfigurationClass.PossibleTableSelection.ListSelection:
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onactivatestate.ToString() + $"@SelectTableScreenStyle.ListView");
                    break;
                case UniversalPosReloaded.ConfigurationClass.PossibleTableSelection.NumericBlockSelection:
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onactivatestate.ToString() + $"@SelectTableScreenStyle.DigitPad");
                    break;
                case UniversalPosReloaded.ConfigurationClass.PossibleTableSelection.TransponderSelection:
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onactivatestate.ToString() + $"@SelectTableScreenStyle.ListView");
                    break;
                case UniversalPosReloaded.ConfigurationClass.PossibleTableSelection.Buttons:
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onactivatestate.ToString() + $"@SelectTableScreenStyle.Button");
                    break;
                default:
                    SlotEngine.ExecuteFunction(Slots.PossibleSlots.onactivatestate.ToString() + $"@SelectTableScreenStyle.ListView");
                    break;
            }


        }
        /// <summary>
        /// For every category whose current state is not among its known states, activates the
        /// state loaded last for that category, so no category stays on an unknown state.
        /// </summary>
        private void InitCategoryStatesWithDefaultValues()
        {
            string currentState;
            foreach (string category in CategoryStateCache.PossibleCategories())
            {
                currentState = GuiVariables.GetCurrentStateValue(category);
                if (CategoryStateCache.HasState(category, currentState) == false)
                {
                    string laststate = CategoryStateCache.LastLoadedState(category);
                    GuiVariables.ActivateState(category, laststate);
                }
            }


        }
        /// <summary>
        /// Runs after a theme has been applied and after each configuration change: fixes category
        /// states, takes over the touch delay, refreshes the standard lists, then shows waiter
        /// login or logs in the fixed waiter.
        /// </summary>
        private void InitAllDefaultValuesAfterThemeIsLoaded()
        {
            InitCategoryStatesWithDefaultValues();
            GlobEngine.IgnoreScreenOpenDelay = GetPosSystem().TerminalConfiguration.GetIgnoreScreenOpenDelay();
            // One slot call refreshes all these lists, their names joined by '.'.
            SlotEngine.ExecuteFunction(Slots.PossibleSlots.onrefreshlist.ToString() + "@WaiterList.FamGroupList.FamilyList.ArticleList.DepartmentList.HotkeyList.ControlList.PayformList.TextModuleList");
            // A fixed waiter id of 0 or below means none is configured.
            if (GetPosSystem().TerminalConfiguration.GetFixedWaiterId() <= 0)
            {
                GlobEngine.SetProgramState(OsIndependentMainEngine.PossibleProgramState.WaiterLoginScreen);
            }
            else
            {
                GetPosSystem().SetWaiter(GetPosSystem().TerminalConfiguration.GetFixedWaiterId());
            }

        }
        /// <summary>
        /// Reacts to a new terminal configuration by updating dependent data, requesting theme,
        /// slot mapping and bitmaps, and resetting the screens. LoadTheme fetches only once until
        /// ThemeFileName is reassigned, while bitmaps are requested on every change and the slot
        /// mapping on every change in load-new-theme mode.
        /// </summary>
        private void OsIndependentMainEngine_ConfigurationChanged()
        {


            // The background service is started only when waiter calls are enabled.
            if (GetPosSystem().TerminalConfiguration.WaiterCallActivated())
            {
                GlobEngine.NeoBackGroundService.Start();
            }


            GuiVariables.SetTerminalId(GlobEngine.GetPosSystem().PosTerminalId);
            GlobEngine.GetPosSystem().UpdateSortIdList();

            if (GlobEngine.GetPosSystem().TerminalConfiguration.GetSaveLogsWhenApplicationStarts())
            {
                GlobEngine.GetPosSystem().WriteAllLogs();
            }

            GlobEngine.GetPosSystem().UpdateRoomLayoutList();
            GlobEngine.GetPosSystem().UpdateMenuCardList();
            GlobEngine.GetPosSystem().UpdateMenuCardRestricionList();
            GlobEngine.GetPosSystem().UpdateHelpTextList();
            GlobEngine.GetPosSystem().UpdateEPaymentMapping();
            GlobEngine.GetPosSystem().UpdateEPaymentTerminals();
            GlobEngine.LoadTheme();
            if (GlobEngine.GetPosSystem().TerminalConfiguration.GetLoadNewTheme())
            {
                GlobEngine.LoadSlotMapping();
            }
            // Bitmap names come from the button templates cached at this moment.
            GlobEngine.LoadAllBitmaps();

            GetPosSystem().SendAllSupportedCallbacks();

            EvalueListModeFeaturesFromTerminalConfiguration();
            InitAllDefaultValuesAfterThemeIsLoaded();
        }



        private void TischInhalt_TableUnSplittedAmountChanged(long TableAmount)
        {
            GuiVariables.SetUnSplittedAmount(TableAmount);
        }

        private void TischInhalt_TableSplittedAmountChanged(long TableAmount)
        {
            GuiVariables.SetSplittedAmount(TableAmount);
        }

        /// <summary>
        /// A new table total also recomputes the split amount and refreshes the tax list.
        /// </summary>
        private void TischInhalt_TableAmountChanged(long TableAmount)
        {
            GuiVariables.SetAmount(TableAmount);
            GlobEngine.GetPosSystem().TischInhalt.ReCalcSplittedAmount();
            GuiVariables.UpdateList(OrderListStateClass.PossibleList.TaxList);
        }

        /// <summary>
        /// When the POS system reports a restart, the app is ended through onappexit@now.
        /// </summary>
        private void OsIndependentMainEngine_UniversalPosRestarted()
        {
            GlobEngine.SlotEngine.ExecuteFunction(Slots.PossibleSlots.onappexit.ToString() + "@now");
        }

        /// <summary>
        /// After a resume without a correctly loaded theme the terminal logs in again with platform
        /// and version strings; otherwise waiter id 0 leads to the login screen and any other id to
        /// table selection.
        /// </summary>
        private void OsIndependentMainEngine_DeviceWasResumed(int waiterid)
        {
            if (!ThemeLoadedCorrectly)
            {
                GlobEngine.GetPosSystem().TerminalLogin(GlobEngine.GetProgramPlattformString(), GlobEngine.GetVersionString());
                return;
            }

            if (waiterid == 0)
            {
                SetProgramState(PossibleProgramState.WaiterLoginScreen);
            }
            else
            {
                SetProgramState(PossibleProgramState.OpenTableScreen);
            }
        }
        /// <summary>
        /// Both open their sub-screen first and then store the callback name the answer belongs to.
        /// </summary>
        public void OsIndependentMainEngine_CallbackAskDatabaseClient(string CallBackName)
        {
            SetProgramState(PossibleProgramState.AskDatabaseClient);
            ActiveCallbackName = CallBackName;
        }

        public void OsIndependentMainEngine_CallbackAskHotel(string CallBackName)
        {
            SetProgramState(PossibleProgramState.AskHotel);
            ActiveCallbackName = CallBackName;
        }

        /// <summary>
        /// The count returns to 1 after each order, so a count set for an order applies to that
        /// order only.
        /// </summary>
        private void OsIndependentMainEngine_ArticleOrdered()
        {
            GuiVariables.SetCount(1);
        }

        /// <summary>
        /// Fills title and cancel option before opening the yes/no sub-screen.
        /// </summary>
        private void OsIndependentMainEngine_CallbackAskYesNo(string AskText, bool CancelAllowed, string CallBackName)
        {
            GuiVariables.SetAskYesNoTitleValue(AskText);
            GuiVariables.SetCancelAllowed(CancelAllowed);
            SetProgramState(PossibleProgramState.AskYesNoScreen);
            ActiveCallbackName = CallBackName;
        }
        /// <summary>
        /// Overload without a previous callback; LastActiveCallbackName becomes empty.
        /// </summary>
        private void OsIndependentMainEngine_CallbackRequestConstraint(string AskText, ConstraintClass Constraint, string CallbackType)
        {
            OsIndependentMainEngine_CallbackRequestConstraint(AskText, Constraint, CallbackType, "");
        }

        /// <summary>
        /// Opens the single-select sub-screen with the constraint's elements. Every callback type
        /// except requestarticle clears the title info text, while requestarticle keeps the
        /// previous one. Both callback names are overwritten at the end.
        /// </summary>
        private void OsIndependentMainEngine_CallbackRequestConstraint(string AskText, ConstraintClass Constraint, string CallbackType, string lastCallbackType)
        {
            RequestItemList.Clear();
            switch (CallbackType)
            {
                case nameof(Slots.PossibleSlots.requestcurrency):
                    GuiVariables.SetAskListItemTitleInfoText("");
                    break;
                case nameof(Slots.PossibleSlots.requestdrawbackcurrency):
                    GuiVariables.SetAskListItemTitleInfoText("");
                    break;
                case nameof(Slots.PossibleSlots.requesttare):
                    GuiVariables.SetAskListItemTitleInfoText("");
                    break;
                case nameof(Slots.PossibleSlots.requestbillprinter):
                    GuiVariables.SetAskListItemTitleInfoText("");
                    break;
                case nameof(Slots.PossibleSlots.requestwaiter):
                    GuiVariables.SetAskListItemTitleInfoText("");
                    break;
                case nameof(Slots.PossibleSlots.requestselection):
                    GuiVariables.SetAskListItemTitleInfoText("");
                    break;
                case nameof(Slots.PossibleSlots.requestarticle):
                    break;

                default:
                    GuiVariables.SetAskListItemTitleInfoText("");
                    break;
            }



            // The list was cleared above, so old and new elements never mix.
            RequestItemList.AddRange(Constraint.PossibleElements);
            GuiVariables.SetCancelAllowed(Constraint.CancelAllowed);
            GuiVariables.UpdateList(OrderListStateClass.PossibleList.AskItemList);
            CreateButtons.UpdateAskItems();
            GuiVariables.SetAskListItemTitleValue(AskText);
            SetProgramState(PossibleProgramState.AskListItemScreen);
            ActiveCallbackName = CallbackType;
            LastActiveCallbackName = lastCallbackType;
        }
        /// <summary>
        /// Program errors appear as "[code]|text", function errors as "(code)|text": code 7 with
        /// "Timeout" gives [7]|Timeout or (7)|Timeout. Both open the error screen chosen by
        /// ThemeLoadedCorrectly.
        /// </summary>
        private void OsIndependentMainEngine_ProgramError(int Code, string ErrorText)
        {
            GuiVariables.SetErrorTextValue("[" + TConvertClass.IntToString(Code) + "]|" + ErrorText);
            SetProgramState(PossibleProgramState.ErrorString);
        }
        public void OsIndependentMainEngine_FunctionError(int Code, string ErrorText)
        {
            GuiVariables.SetErrorTextValue("(" + TConvertClass.IntToString(Code) + ")|" + ErrorText);
            SetProgramState(PossibleProgramState.ErrorString);
        }

        /// <summary>
        /// Goes back to table selection only from the order or split screen, resetting the pay
        /// settings first; in any other state nothing happens.
        /// </summary>
        private void OsIndependentMainEngine_AllTablesClosed()
        {
            if ((GlobEngine.GetProgramState() == OsIndependentMainEngine.PossibleProgramState.OrderScreen) || (GlobEngine.GetProgramState() == OsIndependentMainEngine.PossibleProgramState.SplitScreen))
            {
                GuiVariables.PaySettings.ResetToDefault();
                GlobEngine.SetProgramState(OsIndependentMainEngine.PossibleProgramState.OpenTableScreen);
            }

        }

        /// <summary>
        /// Opens the text sub-screen; for the waiter password the input is hidden and leading zeros
        /// are kept. The default value is written after the state change and flagged to be replaced
        /// by the first input.
        /// </summary>
        private void OsIndependentMainEngine_CallbackAskTextString(string AskText, string DefaultValue, bool CancelAllowed, string CallBackName)
        {
            GuiVariables.SetCancelAllowed(CancelAllowed);
            if (CallBackName == Slots.PossibleSlots.getwaiterpassword.ToString())
            {
                GuiVariables.SetLineEditIsSecret(true);
                GuiVariables.SetLineEditAcceptsLeadingZeros(true);
            }
            SetProgramState(PossibleProgramState.AskTextScreen);
            GuiVariables.SetAskTextTitleValue(AskText);
            GuiVariables.SetLineEdit(DefaultValue);
            GuiVariables.SetInternalDeleteOnNextInput(true);
            // Fills the text-module source for this callback before the callback name is stored.
            SlotEngine.FillTextModulDataSource(CallBackName);
            ActiveCallbackName = CallBackName;





        }
        /// <summary>
        /// Opens the number sub-screen and sets up the line edit per callback: tip area only for
        /// gettipamount and ontip, hidden input for the waiter password, leading zeros for
        /// password, bluecode and requestuuid, keyboard input for requestuuid.
        /// </summary>
        public void OsIndependentMainEngine_CallbackAskNumberString(string AskText, string DefaultValue, bool CancelAllowed, string CallBackName)
        {
            if ((CallBackName == Slots.PossibleSlots.gettipamount.ToString()) || (CallBackName == Slots.PossibleSlots.ontip.ToString()))
            {
                GuiVariables.SetShowTipArea(true);
            }
            else
            {
                GuiVariables.SetShowTipArea(false);
            }
            GuiVariables.SetCancelAllowed(CancelAllowed);
            if (CallBackName == Slots.PossibleSlots.getwaiterpassword.ToString())
            {
                GuiVariables.SetLineEditIsSecret(true);
                GuiVariables.SetLineEditAcceptsLeadingZeros(true);
            }
            if (CallBackName == Slots.PossibleSlots.bluecode.ToString())
            {
                GuiVariables.SetLineEditAcceptsLeadingZeros(true);
            }
            if (CallBackName == Slots.PossibleSlots.requestuuid.ToString())
            {
                GuiVariables.SetLineEditIsKeyboard(true);
                GuiVariables.SetLineEditAcceptsLeadingZeros(true);
            }


            // The state change comes before SetLineEdit, so the default value is the last thing
            // written into the line edit.
            SetProgramState(PossibleProgramState.AskNumberScreen);
            GuiVariables.SetAskNumberTitleValue(AskText);
            GuiVariables.SetLineEdit(DefaultValue);
            GuiVariables.SetInternalDeleteOnNextInput(true);
            ActiveCallbackName = CallBackName;

        }

        /// <summary>
        /// Publishes the opened table and party and refreshes its lists; only from table selection,
        /// table rescue, start or waiter login does it move to the order screen, so opening a table
        /// while ordering or splitting keeps the current screen.
        /// </summary>
        private void OsIndependentMainEngine_TableOpened()
        {
            GlobEngine.GuiVariables.SetCount(1);
            GlobEngine.GuiVariables.SetTable(GlobEngine.GetPosSystem().TischInhalt.Table);
            GlobEngine.GuiVariables.SetParty(GlobEngine.GetPosSystem().TischInhalt.Party);
            SlotEngine.ExecuteFunction(Slots.PossibleSlots.onrefreshlist.ToString() + "@TableList");
            SlotEngine.ExecuteFunction(Slots.PossibleSlots.onrefreshlist.ToString() + "@TaxList");
            if (GlobEngine.GetProgramState() == OsIndependentMainEngine.PossibleProgramState.OpenTableScreen || GlobEngine.GetProgramState() == OsIndependentMainEngine.PossibleProgramState.TableRescueScreen || GlobEngine.GetProgramState() == OsIndependentMainEngine.PossibleProgramState.StartScreen || GlobEngine.GetProgramState() == OsIndependentMainEngine.PossibleProgramState.WaiterLoginScreen)
            {
                GlobEngine.SetProgramState(OsIndependentMainEngine.PossibleProgramState.OrderScreen);
            }
        }

        /// <summary>
        /// With waiter calls active the background service gets waiter id 0; then the login screen
        /// opens and whatever waiter the POS system now reports is displayed.
        /// </summary>
        private void OsIndependentMainEngine_WaiterLoggedOff()
        {


            if (GetPosSystem().TerminalConfiguration.WaiterCallActivated())
            {
                GlobEngine.NeoBackGroundService.SetCurrentServerAdress(GlobEngine.GetPosSystem().TerminalConfiguration.GetWaiterCallServer(), GlobEngine.GetPosSystem().TerminalConfiguration.GetWaiterCallPollingDelay());

                GlobEngine.NeoBackGroundService.SetCurrentWaiterId(0);
            }

            GlobEngine.SetProgramState(OsIndependentMainEngine.PossibleProgramState.WaiterLoginScreen);
            GuiVariables.SetWaiterId(GetPosSystem().ActualWaiter.Id);
            GuiVariables.SetWaiterName(GetPosSystem().ActualWaiter.Name);
        }

        /// <summary>
        /// After login the pay settings are reloaded and reset, the waiter shown and passed to the
        /// background service, favourites refreshed, and a table opened: the configured fixed table
        /// first, else the waiter's default table with party 1, else the table selection screen.
        /// </summary>
        private void OsIndependentMainEngine_WaiterLoggedIn()
        {



            int currentTable = 0;
            int currentParty = 0;
            GuiVariables.PaySettingsLoad();
            GuiVariables.PaySettings.ResetToDefault();
            GuiVariables.SetWaiterId(GetPosSystem().ActualWaiter.Id);
            GuiVariables.SetWaiterName(GetPosSystem().ActualWaiter.Name);


            if (GetPosSystem().TerminalConfiguration.WaiterCallActivated())
            {
                GlobEngine.NeoBackGroundService.SetCurrentServerAdress(GlobEngine.GetPosSystem().TerminalConfiguration.GetWaiterCallServer(), GlobEngine.GetPosSystem().TerminalConfiguration.GetWaiterCallPollingDelay());

                GlobEngine.NeoBackGroundService.SetCurrentWaiterId(GetPosSystem().ActualWaiter.Id);
            }
            SlotEngine.ExecuteFunction(Slots.PossibleSlots.onrefreshlist.ToString() + "@FavoriteList");
            // GetFixedTableNum fills table and party through the ref arguments when it returns
            // true.
            if (GetPosSystem().TerminalConfiguration.GetFixedTableNum(ref currentTable, ref currentParty))
            {
                GetPosSystem().OpenTable(currentTable, currentParty);
            }
            else
            {
                if (GetPosSystem().ActualWaiter.DefaultTable != 0)
                {
                    GetPosSystem().OpenTable(GetPosSystem().ActualWaiter.DefaultTable, 1);
                }
                else
                {
                    GlobEngine.SetProgramState(OsIndependentMainEngine.PossibleProgramState.OpenTableScreen);
                }
            }
        }

        /// <summary>
        /// Terminal login clears any leftover card-module busy state, which starts its grace
        /// window, and requests the configuration.
        /// </summary>
        private void OsIndependentMainEngine_TerminalLoggedIn()
        {
            SetCreditCardModulActive(false, "OsIndependentMainEngine_TerminalLoggedIn", PossibleActiveCreditCardTransaction.none);
            GlobEngine.GetConfiguration();
        }

        /// <summary>
        /// Computed once while empty: "newtheme.xml", or "theme_&lt;name&gt;.xml" when the
        /// configuration names a theme, so name "dark" gives "theme_dark.xml". The first read needs
        /// the POS configuration.
        /// </summary>
        public string ThemeFileName
        {
            get
            {
                if (m_ThemeFileName == "")
                {
                    m_ThemeFileName = "newtheme.xml";
                    if (GetPosSystem().TerminalConfiguration.ThemeNameSpecified())
                    {
                        m_ThemeFileName = "theme_" + GetPosSystem().TerminalConfiguration.GetThemeName() + ".xml";
                    }

                }
                return m_ThemeFileName;
            }
            // Assigning a name also clears ThemeAlreadyLoaded, so the next LoadTheme requests the
            // new file.
            set
            {
                m_ThemeFileName = value;
                ThemeAlreadyLoaded = false;

            }
        }
        /// <summary>
        /// Set by LoadTheme when it requests the theme and cleared by the ThemeFileName setter.
        /// </summary>
        public bool ThemeAlreadyLoaded = false;
        /// <summary>
        /// Dispatches loaded XML by bare file name: the theme file holds either a list of
        /// selectable themes or a real theme, and slotmapping.xml is translated and read as slot
        /// mappings.
        /// </summary>
        private void OsIndependentMainEngine_XmlLoaded(string Filename, XmlDocument Xml)
        {
            // Compared without the folder, so etc/newtheme.xml matches newtheme.xml.
            string Endung = TFile.FileNameWithoutDirectory(Filename);
            if (Endung == ThemeFileName)
            {
                // A themeselection element means the file offers a choice: the themes are listed
                // and the selection screen opened, and nothing is applied.
                XmlNode ThemeSelectionNode = XmlHelper.SearchSingleNodeByTagName(Xml, ThemeSelectionEntryClass.TagNameString);
                if (ThemeSelectionNode != null)
                {
                    AvailableThemes.Clear();
                    //Wenn es ein themeselection ist
                    foreach (XmlNode ThemeNode in ThemeSelectionNode.ChildNodes)
                    {
                        ThemeSelectionEntryClass ThemeEntry = new ThemeSelectionEntryClass(ThemeNode);
                        AvailableThemes.Add(ThemeEntry);
                    }
                    string ExecStr = Slots.PossibleSlots.onfilllist.ToString() + $"@AvailableThemesList";
                    GlobEngine.SlotEngine.ExecuteFunction(ExecStr);
                    ExecStr = Slots.PossibleSlots.onactivatestate.ToString() + $"@Screen.SelectThemeScreen";
                    GlobEngine.SlotEngine.ExecuteFunction(ExecStr);

                }
                else
                {
                    ThemeLoaded(Xml);
                    if (!GetPosSystem().TerminalConfiguration.GetLoadNewTheme())// mann das neue Theme schon enthaelt sollt vorher geladen sein
                    //Wird die slotmapping.xml aus dem Server gelesen. muss man sie abziehen falls anwesend
                    {
                        SlotMappingLoaded(Xml);
                    }

                    // After the theme is applied, list item colours are updated and the default
                    // values and first screen are set.
                    ListViewItemClass.UpdateSourceAndDestColorWhenThemeIsLoaded();
                    InitAllDefaultValuesAfterThemeIsLoaded();
                }



            }
            if (Endung == SlotMappingFileName)
            {
                // Translation variables in the whole document are replaced and the document is
                // reparsed from the result before its mappings are read.
                Xml.LoadXml(GetTheme().ReplaceTranslationVariables(Xml.OuterXml, true));
                SlotMappingLoaded(Xml);
            }
        }
        /// <summary>
        /// Inserts mapping definitions from a document into SearchSlot; list mappings, macros and
        /// context menus are read from every document passed in.
        /// </summary>
        private void SlotMappingLoaded(XmlDocument Doc)
        {
            if (GetPosSystem().TerminalConfiguration.GetLoadNewTheme())//Die Slotmapping nur beim ersten Theme initialisieren
            {
                foreach (XmlNode node in XmlHelper.SearchNodeListByTagName(Doc, ButtonSlotMappingDefintion.ButtonSlotMappingString))
                {
                    GlobEngine.SearchSlot.InsertButtonSlotCache(Doc, node);
                }
            }
            foreach (XmlNode node in XmlHelper.SearchNodeListByTagName(Doc, ListSlotMappingDefinition.ListSlotMappingString))
            {
                GlobEngine.SearchSlot.InsertListSlotCache(Doc, node);
            }



            foreach (XmlNode node in XmlHelper.SearchNodeListByTagName(Doc, MacroDefintion.TagName))
            {
                GlobEngine.SearchSlot.InsertMacroCache(Doc, node);
            }
            foreach (XmlNode node in XmlHelper.SearchNodeListByTagName(Doc, ContextMenuDefinition.TagName))
            {
                GlobEngine.SearchSlot.InsertContextMenuCache(Doc, node);
            }
        }

        /// <summary>
        /// Requests the terminal configuration from the POS system through
        /// UpdateTerminalConfiguration.
        /// </summary>
        public void GetConfiguration()
        {
            GlobEngine.GetPosSystem().UpdateTerminalConfiguration();
        }

        /// <summary>
        /// Theme path under etc, built from ThemeFileName.
        /// </summary>
        public string GetThemeFileNameWithPath()
        {
            return TFile.CombinePaths(EtcDirectoryFileName, ThemeFileName);
        }
        /// <summary>
        /// Requests the theme file from the POS system at most once until ThemeFileName is
        /// reassigned.
        /// </summary>
        public void LoadTheme()
        {
            if (!ThemeAlreadyLoaded)
            {
                ThemeAlreadyLoaded = true;
                GlobEngine.GetPosSystem().GetXmlFile(GetThemeFileNameWithPath());
            }

        }
        /// <summary>
        /// Requests etc/slotmapping.xml on every call; there is no once-only guard.
        /// </summary>
        public void LoadSlotMapping()
        {
            string Filename = TFile.CombinePaths(EtcDirectoryFileName, SlotMappingFileName);
            GlobEngine.GetPosSystem().GetXmlFile(Filename);
        }

        /// <summary>
        /// Adds a lower-cased name unless it is null, empty or already present, so "Logo" and
        /// "LOGO" are collected once as "logo".
        /// </summary>
        private void AddCheckBitnapName(string newname, ref List<string> Liste)
        {
            if ((newname == null) || (newname == ""))
            {
                return;
            }
            newname = newname.ToLower();
            if (!Liste.Contains(newname))
            {
                Liste.Add(newname);
            }
        }
        /// <summary>
        /// Requests one png per distinct bitmap name referenced by any cached button template,
        /// normal or pressed.
        /// </summary>
        public void LoadAllBitmaps()
        {
            List<string> BitmapNames = new List<string>();
            string Folder = TFile.CombinePaths(EtcDirectoryFileName, BitmapDirectoryName);
            foreach (string key in GlobEngine.ButtonTemplateCache.GetCacheKeys())
            {
                ButtonTemplate tmpTemplate = GlobEngine.ButtonTemplateCache.GetItem(key);
                if (tmpTemplate != null)
                {
                    AddCheckBitnapName(tmpTemplate.BitmapName, ref BitmapNames);
                    AddCheckBitnapName(tmpTemplate.BitmapPressedName, ref BitmapNames);
                }
            }
            foreach (string BitmapName in BitmapNames)
            {
                string BitmapFilename = TFile.CombinePaths(Folder, BitmapName + ".png");
                GlobEngine.GetPosSystem().GetBinaryFile(BitmapFilename);

            }



        }





        /// <summary>
        /// Returns a fixed build date string, shown in the start screen's info text.
        /// </summary>
        public string GetCurrentBuildDate()
        {
            return "10.04.2026";
        }

        /// <summary>
        /// Returns a fixed version string, passed to TerminalLogin on resume.
        /// </summary>
        public string GetVersionString()
        {
            return "2.47A";

        }
        /// <summary>
        /// Opens the EPay sub-screen through the slot engine.
        /// </summary>
        protected void SwitchToEPayScreen()
        {
            SlotEngine.ExecuteFunction(Slots.PossibleSlots.onsubscreenopen.ToString() + $"@Epay");
        }
        /// <summary>
        /// Runs func(Param) on the thread pool and hands its result to callback on the same pool
        /// thread; nothing marshals to the UI thread, so callbacks that touch the UI must do it
        /// themselves, as the EPay handlers do through InvokeUI. The first work item only queues
        /// the second.
        /// </summary>
        public static void DoWorkInBackground<InputT, OutputT>(Func<InputT, OutputT> func, InputT Param, Action<OutputT> callback)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(o => CallAsyncAndNotifyWhenDone(func, Param, callback));
        }

        /// <summary>
        /// Runs func and then callback in one pool work item; callback runs only if func returns
        /// normally.
        /// </summary>
        static void CallAsyncAndNotifyWhenDone<InputT, OutputT>(Func<InputT, OutputT> func, InputT Param, Action<OutputT> callback)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(obj =>
            {
                OutputT tmpvalue = func.Invoke(Param);
                callback.Invoke(tmpvalue);
            });
        }



    }
}
