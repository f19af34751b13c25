/*
 * Android implementation of the platform-independent main engine. It hands the base engine Android
 * device objects (printer, scanner, NFC, card reader, torch, keyboard, battery, local payment)
 * through factory overrides, and it wires start-up, theme loading and UI-thread dispatch.
 * StartProgram makes this instance GlobEngine and loads settings and scale factors before any
 * screen is built. BlueCode, Softpay and deep-link clients are created on first use and reused
 * afterwards, so their configuration comes from whatever action or terminal is current at that
 * moment. Tap-to-pay drives an external app through boarding and payment steps, each guarded by a
 * named request lock and a wait, and reports failures through the shared static answer object.
 */
using Adyen.Model.TerminalApi;
using Adyen.Model.TerminalApi.Message;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using BindingOm7SDK;
using EPay.Models;
using MessagePack;
using OsIndependentGuiLib;
using static OsIndependentGuiLib.Slots;
using System;
using System.Threading.Tasks;
using System.Xml;
using TCoreLib;
using UniversalPosWrapper;
using static OsIndependentGuiLib.OsIndependentMainEngine;

namespace OrderClient_New
{
    public class Android_MainEngine : OsIndependentMainEngine
    {

        /// <summary>
        /// Assigned in StartProgram from the container passed in; every screen and the theme are
        /// built into it, so it must be set before PrepareStartScreen or ThemeLoaded run.
        /// </summary>
        private Android_GroupBoxBase RootWindow;
        public Android_Theme Theme = new Android_Theme();

        private BlueCodeBaseClass m_BlueCode;
        private Android_SoftpayClass m_Softpay;
        private I_AppLink m_deepLink;
        /// <summary>
        /// Starts as true and is overwritten from the terminal configuration in ThemeLoaded;
        /// BuzzVibrate reads it through DoVibrate.
        /// </summary>
        private bool m_DoVibrate = true;

        public override string GetProgramPlattformString()
        {
            return "android";
        }

        public override double CalculatePlatformFontscale(float FontSize)
        {
            // Grows more slowly than the font size: with FontSize 16 and FontScaleFactor 1, 16^0.7
            // is about 6.96, and times 0.65 that gives about 4.52.
            return FontScaleFactor * 0.65 * Math.Pow(FontSize, 0.7f);
        }

        /// <summary>
        /// Wraps the task exception in an outer exception whose message names the hook, so the log
        /// shows which global handler caught it.
        /// </summary>
        private static void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {

            LogUnhandledException(new Exception("TaskSchedulerOnUnobservedTaskException", unobservedTaskExceptionEventArgs.Exception));
        }

        private static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            // ExceptionObject is typed as object; when it is not an Exception, the as-cast passes
            // null as the inner exception.
            LogUnhandledException(new Exception("CurrentDomainOnUnhandledException", (unhandledExceptionEventArgs.ExceptionObject as Exception)));
        }

        internal static void LogUnhandledException(Exception exception)
        {
            // Failures while logging are swallowed so that the global exception hooks cannot throw
            // themselves.
            try
            {
                TLog.ErrorException("LogUnhandledException", exception);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the default templates and core screens from FontSize and the current scale
        /// factors, so StartProgram calls it only after those factors are final.
        /// </summary>
        private void PrepareStartScreen(float FontSize)
        {
            // Registered before any screen is built, so exceptions raised during initialisation
            // are logged as well.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;

            string s_DeviceVersion = Android_DeviceHardware.Version;
            string p_DeviceType = Android_DeviceHardware.CalcHardwarePlatForm().ToString();
            string s_Version = GlobEngine.GetVersionString();
            TLog.Info("Matrix NEO! Android-App Started HardwareIdentifier:" + s_DeviceVersion + " IdentifiedAs:" + p_DeviceType + " ProgrammVersion:" + s_Version);

            //Default-Templates-Initialisieren,
            //die unabhängig vom Theme benutzt wereden können (Palette, Buttons, Checkbox etc.)
            InitDefaultTemplates(FontSize);

            //Wichtige Screens initialisieren um damit einwandfrei arbeiten zu können
            InitMainScreen(Theme, RootWindow, s_DeviceVersion, p_DeviceType, s_Version, true);
            InitSettingsScreen(Theme, RootWindow, false, true, true, s_Version);
            InitPrinterScreen(Theme, RootWindow);
            InitThemeSelectScreen(Theme, RootWindow);
            InitErrorScreen(Theme, RootWindow);
            InitPleaseWaitScreen(Theme, RootWindow);

            SlotEngine.ExecuteFunction(PossibleSlots.onactivatestate.ToString() + "@showpleasewait.False");
            SlotEngine.ExecuteFunction(PossibleSlots.onactivatestate.ToString() + "@appsettingslanguage." + AppSettings.Language);

        }

        public override void StartProgram(I_OsIndependentGuiContainer rootwindow)
        {
            // The cast requires the Android root container; any other I_OsIndependentGuiContainer
            // implementation throws InvalidCastException here.
            RootWindow = (Android_GroupBoxBase)rootwindow;


            // Makes this instance the shared engine before anything below reads GlobEngine.
            GlobEngine = this;

            SetProgramState(PossibleProgramState.StartScreen);

            // Loaded first because the scaling block, the screens and the log lines below all read
            // AppSettings.
            GlobEngine.AppSettings.LoadSettings();
            float FontSize = Android_DeviceHardware.GetDefaultFontSize();
            GlobEngine.FontScaleFactor = Android_DeviceHardware.GetFontScaleFactor();
            GlobEngine.BorderScaleFactor = Android_DeviceHardware.GetBorderScaleFactor();

            // When LoadScalingFactors reports stored values, they replace the hardware-derived
            // font and border factors and also set the four screen offsets.
            if (GlobEngine.AppSettings.LoadScalingFactors())
            {
                GlobEngine.FontScaleFactor = GlobEngine.AppSettings.ScaleFont;
                GlobEngine.BorderScaleFactor = GlobEngine.AppSettings.ScaleBorder;
                GlobEngine.ScreenXOffset = GlobEngine.AppSettings.ScreenXOffset;
                GlobEngine.ScreenYOffset = GlobEngine.AppSettings.ScreenYOffset;
                GlobEngine.ScreenXRightOffset = GlobEngine.AppSettings.ScreenXRightOffset;
                GlobEngine.ScreenYTopOffset = GlobEngine.AppSettings.ScreenYTopOffset;
            }


            // Runs after the scaling override so templates and screens are sized with the final
            // factors.
            PrepareStartScreen(FontSize);


            GlobEngine.InitNlogLog();

            string s_DeviceVersion = Android_DeviceHardware.Version;
            string p_DeviceType = Android_DeviceHardware.CalcHardwarePlatForm().ToString();
            string s_Version = this.GetVersionString();

            string s_builddate = GetCurrentBuildDate();

            TLog.Info("Android Matrix NEO APK started!");
            TLog.Info("Programversion: " + s_Version + " BuildDate: " + s_builddate + " ");
            TLog.Info("Hardwareinfo: " + s_DeviceVersion + " Identified as " + p_DeviceType + " ");
            TLog.Info(string.Format("ServerIP: {0} Port: {1} DeviceID: {2}", AppSettings.ServerIp, AppSettings.ServerPort, AppSettings.DeviceId));

            // The screen-change timestamp is set at the moment the start screen state is
            // activated.
            GlobEngine.LastScreenChangedTimeStamp = DateTime.Now;

            GlobEngine.GuiVariables.ActivateState("Screen", "StartScreen");

            // Scanner signals are connected last, after the start screen state is active.
            GlobEngine.ConnectScannerSignals();
        }

        public bool DoVibrate
        {
            get
            {
                return m_DoVibrate;
            }
        }


        /// <summary>
        /// Chooses the theme variant from the terminal's DeviceDict entry under the key Theme,
        /// falling back to default when the key is absent. It also takes the vibration flag from
        /// the same configuration before loading the theme into RootWindow.
        /// </summary>
        public override void ThemeLoaded(XmlDocument Doc)
        {
            string s_DeviceType = "default";


            string s_Key = "Theme";
            if (GetPosSystem().TerminalConfiguration.DeviceDict.ContainsKey(s_Key))
            {
                s_DeviceType = GetPosSystem().TerminalConfiguration.DeviceDict[s_Key];
            }

            m_DoVibrate = GetPosSystem().TerminalConfiguration.DoVibrate;

            Theme.LoadTheme(RootWindow, Doc, s_DeviceType);
        }

        /// <summary>
        /// Created on first access and shared by every engine instance because it is static.
        /// </summary>
        private static TCache<Android_Font> FontCache
        {
            get
            {
                if (m_FontCache == null)
                {
                    m_FontCache = new TCache<Android_Font>();
                }
                return m_FontCache;
            }
        }

        private static TCache<Android_Font> m_FontCache = null;


        /// <summary>
        /// Keeps one font per name. The first request creates a font whose FixedFontName is the
        /// name and stores it, and later requests for that name return the same stored object.
        /// </summary>
        public static Android_Font GetFont(string name, OsIndependentGuiLib.TFont.PossibleFonts Fallback)
        {
            if (FontCache.GetItem(name) == null)
            {
                Android_Font NewFont = new Android_Font();
                NewFont.FixedFontName = name;
                FontCache.SetItem(name, NewFont);
            }
            return FontCache.GetItem(name);
        }

        public override void BuzzVibrate()
        {

            // Skipped when the terminal configuration disabled vibration in ThemeLoaded.
            if (DoVibrate)
            {

                MainActivity.BuzzVibrate();
            }
        }

        public override void AlertDevice()
        {
            // Runs on a thread-pool task, so the caller returns without waiting for the alert.
            Task.Run(() => {
                MainActivity.AlertDevice();
            });

        }

        public override void TerminateProgramNow()
        {
            System.Threading.Thread.CurrentThread.Abort();
        }

        private string CalcElpaySubjectString(string SubjectString)
        {
            string Ret = "";
            Ret = SubjectString + " Kellner:" + TConvertClass.IntToString(GetPosSystem().ActualWaiter.GetId());
            Ret = Ret + " Tisch:" + TConvertClass.IntToString(GetPosSystem().TischInhalt.Table) + "/" + TConvertClass.IntToString(GetPosSystem().TischInhalt.Party);
            return Ret;
        }

        protected override void OsIndependentMainEngine_CallbackDoElpay(ElpayActionClass ElpayAction)
        {
            CallbackDoElpayBase(ElpayAction);
        }

        protected override void OsIndependentMainEngine_CallbackAskElpay(ElpayInfoClass ElpayInfo)
        {
            // BlueCode pay forms are handled on the device unless the program is on the table
            // rescue screen; every other case is answered immediately.
            if (GetPosSystem().TerminalConfiguration.IsBlueCodeAction(ElpayInfo.PayformId) && GetProgramState() != PossibleProgramState.TableRescueScreen)
            {
                // Manual BlueCode forms open a number-entry dialog starting at 0 and tagged
                // bluecode; the others start a camera scan.
                if (GetPosSystem().TerminalConfiguration.IsManualBlueCodAction(ElpayInfo.PayformId))
                {
                    OsIndependentMainEngine_CallbackAskNumberString("BlueCode eingeben", "0", true, "bluecode");
                }
                else
                {
                    // The scanning context must be set before DoScan so the scanned code is routed
                    // to BlueCode handling.
                    GlobScanner.CurrentContext = OsIndependentScanner.PossibleScanningContext.BlueCode;
                    GlobScanner.DoScan(GetPosSystem().TerminalConfiguration.GetCameraId());
                }
            }
            else
            {

                // Non-BlueCode forms, or any form on the table rescue screen, get this fixed
                // answer sent straight back.
                ElpayInfoClass ElpayInfoAnswer = new ElpayInfoClass(1, false, "", "", 2199, 1, "", "", "", -1);
                GetPosSystem().SendCallbackElpayAnswer(ElpayInfoAnswer, true);

            }
        }

        /// <summary>
        /// Factory overrides that the base engine calls to obtain the Android implementation of
        /// each device module.
        /// </summary>
        protected override OsIndependentGuiLib.LocalDevicePrinter CreatePrinterInstance()
        {
            return new Android_LocalPrinter();
        }

        protected override OsIndependentGuiLib.OsIndependentScanner CreateScannerInstance()
        {
            return new Android_Scanner();
        }

        protected override OsIndependentGuiLib.OsIndependentNfcReader CreateNfcReaderInstance()
        {

            return new Android_NfcReader();
        }

        protected override OsIndependentMsrReader CreateMsrReaderInstance()
        {

            return new Android_MsrReader();
        }

        protected override OsIndependentGuiLib.OsIndependentNetworkStatusCheck CreateNetworkStatusCheckInstance()
        {

            return new Android_NetworkStatusCheck();
        }

        protected override OsIndependentGuiLib.OsIndependetTorch CreateTorchInstance()
        {
            return new Android_Torch();
        }

        /// <summary>
        /// Created on first use from CurrentElpayAction's merchant identifier, secret and branch.
        /// The last constructor argument is false when IsBlueCodeReal accepts the provider mode and
        /// true otherwise. Later calls reuse this instance even if CurrentElpayAction has changed.
        /// </summary>
        private BlueCodeBaseClass BlueCode
        {
            get
            {

                if (m_BlueCode == null)
                {
                    if (IsBlueCodeReal(CurrentElpayAction.ProviderMode))
                    {
                        m_BlueCode = new BlueCodeBaseClass(CurrentElpayAction.MerchantIdentifier, CurrentElpayAction.MerchantSecret, CurrentElpayAction.MerchantBranch, false);
                    }
                    else
                    {
                        m_BlueCode = new BlueCodeBaseClass(CurrentElpayAction.MerchantIdentifier, CurrentElpayAction.MerchantSecret, CurrentElpayAction.MerchantBranch, true);
                    }
                }
                return m_BlueCode;
            }
        }

        /// <summary>
        /// Created on first use. Live mode is chosen when MerchantSecret equals live in any letter
        /// case, for example LIVE or Live, and any other value gives non-live mode. MerchantSecret
        /// must be non-null here because ToLower is called on it. Setting null through the setter
        /// makes the next read build a new client from the then-current action.
        /// </summary>
        private Android_SoftpayClass SoftPay
        {
            get
            {

                if (m_Softpay == null)
                {
                    bool LiveMode = false;
                    if (CurrentElpayAction.MerchantSecret.ToLower() == "live")
                    {
                        LiveMode = true;
                    }

                    m_Softpay = new Android_SoftpayClass(CurrentElpayAction.MerchantIdentifier, LiveMode);
                }
                return m_Softpay;
            }
            set
            {
                m_Softpay = value;
            }
        }

        /// <summary>
        /// Built once from the local epay terminal's configuration and encryption credentials; the
        /// single instance keeps the boarding state between StartLocalTapToPay calls.
        /// </summary>
        public I_AppLink deepLink
        {
            get
            {

                if (m_deepLink == null)
                {
                    m_deepLink = new AppLink(localEpay.Terminal.Configuration);
                    m_deepLink.encryptionCredentialDetails = localEpay.Terminal.EncryptionCredentialDetails;
                }

                return m_deepLink;
            }

        }





        /// <summary>
        /// Both settings shortcuts start the system settings screen from the current activity, so
        /// MainActivity.CurrentActivity must be set.
        /// </summary>
        public override void ShowWifiSettings()
        {
            Intent intent = new Intent();
            intent.SetAction(Android.Provider.Settings.ActionWifiSettings);
            MainActivity.CurrentActivity.StartActivity(intent);
        }

        public override void ShowBluetoothSettings()
        {
            Intent intent = new Intent();
            intent.SetAction(Android.Provider.Settings.ActionBluetoothSettings);
            MainActivity.CurrentActivity.StartActivity(intent);
        }

        public override OsIndependentGuiLib.OsIndependBaseTheme GetTheme()
        {
            return Theme;
        }

        public override void UpdateApp()
        {
            string ErrorString = "";

            // Only failures are logged; the error text comes back through the out parameter.
            if (!Android_Updater.Update("matrixneo.apk", out ErrorString))
            {
                TLog.Error("UpdateApp: " + ErrorString);
            }


        }

        protected override OsIndependentGuiLib.OsIndependentKeyboard CreateKeyboardInstance()
        {
            return new Android_Keyboard();
        }

        protected override void BlueCodeDoPayOrTip(int Amount, string Barcode)
        {
            // Pay and void both run synchronously on the lazily created BlueCode client and pass
            // its answer to EvalueBlueCodeResult.
            OsIndependentGuiLib.BlueCodeBaseClass.BlueCodeAnswerResult Answer = BlueCode.DoBlueCodePay(Barcode, Amount);

            GlobEngine.EvalueBlueCodeResult(Answer);
        }

        protected override void BlueCodeDoVoid(string TraceNr, string StornoKennzeichen)
        {
            OsIndependentGuiLib.BlueCodeBaseClass.BlueCodeAnswerResult Answer = BlueCode.DoBlueCodeVoid(TraceNr, StornoKennzeichen);

            GlobEngine.EvalueBlueCodeResult(Answer);
        }

        public override void ShowProgressBar()
        {
            // Marshalled to the UI thread because the please-wait flag drives visible controls.
            InvokeUI(() =>
            {
                GuiVariables.SetShowPleaseWait(true);
            });
        }

        public override void RemoveProgressBar()
        {
            InvokeUI(() =>
            {
                GuiVariables.SetShowPleaseWait(false);
            });
        }

        /// <summary>
        /// When no activity is current the action is dropped, not queued.
        /// </summary>
        public static void StaticInvokeUI(Action a)
        {
            if (MainActivity.CurrentActivity != null)
            {
                MainActivity.CurrentActivity.RunOnUiThread(a);
            }
        }

        public override void InvokeUI(Action a)
        {
            // Precondition: MainActivity.CurrentActivity is non-null when this is called.
            MainActivity.CurrentActivity.RunOnUiThread(a);
        }

        protected override void SoftpayDoPayOrTip(int Amount, string YourReference, string SubjectString, int PrinterWidth)
        {
            // Both Softpay calls are forwarded to the lazily created client and return nothing
            // here.
            SoftPay.SoftpayDoPay(Amount, YourReference, SubjectString, PrinterWidth);
        }

        protected override void SoftpayDoVoid(string TraceNr, string StornoKennzeichen, int PrinterWidth)
        {
            SoftPay.SoftpayDoVoid(TraceNr, StornoKennzeichen, PrinterWidth);
        }

        protected override void SetUiVisible(bool visible)
        {
            // Shows or hides the whole screen tree by toggling the root container.
            RootWindow.Visible = visible;
        }

        /// <summary>
        /// Subscribes to ServiceStarted so the broadcast receiver is registered again each time the
        /// service starts.
        /// </summary>
        public override I_NeoBackGroundService CreateNeoBackGroundService()
        {
            Android_NeoBackgroundService ret = new Android_NeoBackgroundService();
            ret.ServiceStarted += Ret_ServiceStarted;
            return ret;
        }

        /// <summary>
        /// The receiver currently registered with the local broadcast manager; it is kept so it can
        /// be unregistered before a replacement is registered.
        /// </summary>
        Android_BroadcastReceiver _broadcastReceiver;


        private void Ret_ServiceStarted(I_NeoBackGroundService sender)
        {
            // Unregistering the previous receiver first keeps a service restart from leaving two
            // receivers that each handle every broadcast.
            if (_broadcastReceiver != null)
            {
                LocalBroadcastManager.GetInstance(MainActivity.CurrentActivity).UnregisterReceiver(_broadcastReceiver);

            }
            _broadcastReceiver = new Android_BroadcastReceiver();
            _broadcastReceiver.TimerElpased += Receiver_TimerElpased;
            _broadcastReceiver.WaiterCallMessageReceived += Receiver_WaiterCallMessageReceived;

            // Listens on the same action string that Android_Messages.SendMessage broadcasts.
            LocalBroadcastManager.GetInstance(MainActivity.CurrentActivity).RegisterReceiver(_broadcastReceiver, new IntentFilter("MatrixNeo.BackGroundService.Notification.Message"));

        }

        /// <summary>
        /// Appends the new messages, refreshes both message lists, and only then activates the
        /// message display state.
        /// </summary>
        private void Receiver_WaiterCallMessageReceived(WaiterCallMessageAnswerClass waiterCallMessage)
        {
            GetPosSystem().AppendWaiterMessages(waiterCallMessage.MessageList);
            GlobEngine.SlotEngine.ExecuteFunction(PossibleSlots.onrefreshlist.ToString() + "@WaiterCallMessageList");
            GlobEngine.SlotEngine.ExecuteFunction(PossibleSlots.onrefreshlist.ToString() + "@WaiterCallMessageDetailsList");
            GlobEngine.SlotEngine.ExecuteFunction(PossibleSlots.onactivatestate.ToString() + "@messagedisplay.True");
        }

        private void Receiver_TimerElpased()
        {
            GlobEngine.GuiVariables.SetWaiterName("4711");
        }

        public override FireBaseWrapperClass CreateFireBaseWrapperClass()
        {
            return new Android_FirebaseWrapperClass();
        }

        protected override OsIndependentGuiLib.OsIndependentBatteryModule CreateBatteryModule()
        {
            return new Android_BatteryModule();
        }

        /// <summary>
        /// Static result holder shared by all calls. StartLocalTapToPay sets it to -123 at the
        /// start and overwrites it on each failure. When the payment succeeds, that initial entry
        /// stays in place.
        /// </summary>
        public static EPayPosAnswerClass answer = new EPayPosAnswerClass();

        /// <summary>
        /// Runs up to three blocking steps against the deep-link app. If the app is neither boarded
        /// nor holding a valid token, it first fetches a boarding token; if the app is not yet
        /// boarded, it sends the token; then it sends the nexo request. Each step sets a named
        /// request lock before sending and waits on it. A timeout stores -99 with the step name and
        /// returns null. The response is returned only when ReturnErrorCode is 0; in every other
        /// case, answer describes the error and the method returns null.
        /// </summary>
        public override SaleToPOIResponse StartLocalTapToPay(SaleToPOIRequest saletopoimessage)
        {
            SaleToPOIResponse saleToPOIResponse = null;
            answer.FillEpayError(-123, "StartLocalAppToPay initialized");


            try
            {
                if (!deepLink.BoardingProcessCompleted && !deepLink.HaveValidBoardingToken)
                {
                    // The lock is set before the request is sent, so the wait below also covers a
                    // reply that arrives at once.
                    OsIndependentMainEngine.StartRequestLock("TapToPay Boarding");
                    deepLink.GetBoardingRequestToken();
                    if (!OsIndependentMainEngine.WaitForEpayResponse("TapToPay Boarding"))
                    {
                        answer.FillEpayError(-99, "TapToPay Boarding timeout");
                        return saleToPOIResponse;
                    }
                }

                // Checked again because the boarding request may not have produced a token;
                // without a token or completed boarding, error 126 is reported.
                if (deepLink.HaveValidBoardingToken || deepLink.BoardingProcessCompleted)
                {
                    if (!deepLink.BoardingProcessCompleted)
                    {
                        TLog.Info("Sende Boarding Token to App.");
                        OsIndependentMainEngine.StartRequestLock("TapToPay SendBoarding");
                        deepLink.SendBoardingTokenToApp(deepLink.BoardingToken);
                        if (!OsIndependentMainEngine.WaitForEpayResponse("TapToPay SendBoarding"))
                        {
                            answer.FillEpayError(-99, "TapToPay SendBoarding timeout");
                            return saleToPOIResponse;
                        }
                    }

                    TLog.Info("Check App is boarded.");

                    OsIndependentMainEngine.StartRequestLock("TapToPay Payment");
                    deepLink.SendNexoRequestViaDeepLink(saletopoimessage);
                    if (!OsIndependentMainEngine.WaitForEpayResponse("TapToPay Payment"))
                    {
                        answer.FillEpayError(-99, "TapToPay Payment timeout");
                        return saleToPOIResponse;
                    }
                    // A non-zero code from the app is copied into answer, and the response is not
                    // returned.
                    if (deepLink.ReturnErrorCode != 0)
                    {
                        answer.FillEpayError(deepLink.ReturnErrorCode, deepLink.ReturnErrorMessage);
                    }
                    else
                    {
                        saleToPOIResponse = deepLink.CurrentSaleToPOIResponse;
                    }
                }
                else
                {
                    answer.FillEpayError(126, "Could not initialize TapToPay App");
                }


            }
            catch (Exception ex)
            {
                // Any exception ends the attempt with -124 and its message, and null is returned.
                answer.FillEpayError(-124, ex.Message);
            }
            return saleToPOIResponse;
        }

        /// <summary>
        /// False when no epay terminal is current; true only when its payment type is WorldLine.
        /// </summary>
        private bool useWorldLineInterface()
        {
            bool ret = false;
            if (OsIndependentMainEngine.GlobEngine.EPay.CurrentEPayTerminal != null)
            {
                ret = OsIndependentMainEngine.GlobEngine.EPay.CurrentEPayTerminal.EPaymentType ==
                   UniversalPosWrapper.EpayTerminalClass.PossibleEpaymentType.WorldLine;
            }
            return ret;
        }

        protected override OsIndependentBasePayment CreateOsIndependentLocalPayment()
        {
            // Any other payment type, or no current terminal, uses Android_VrPayment.
            if (useWorldLineInterface())
            {
                return new Android_WorldLinePayment();
            }
            return new Android_VrPayment();
        }
    }
}
