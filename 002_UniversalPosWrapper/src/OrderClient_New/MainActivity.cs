/*
 * Hosts the cross-platform engine as the single-task launcher activity. OnCreate registers global
 * exception logging once per process, builds the root view from the usable screen size (display
 * size minus configured offsets), stores itself as the static current activity and starts the
 * engine in that view. The lifecycle callbacks report foreground and background changes to the
 * engine as power-on and power-off slot functions, except while a scanner or card payment module
 * is active. Resume and pause connect and disconnect NFC foreground dispatch, connectivity and
 * battery signals. NFC tags reach the engine's reader through OnNewIntent, and key-up events go to
 * the engine keyboard. Much state is static and shared across instances, so StartEngine and
 * GetCurrentActivity depend on OnCreate having set CurrentActivity.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.OS;
using Android.Nfc;
using Android.Nfc.Tech;
using Android.Runtime;
using Android.Views;
using Android.Media;
using Android.Graphics.Drawables;



namespace OrderClient_New
{
[Activity(  Label = "OrderClient_New",
            LaunchMode = Android.Content.PM.LaunchMode.SingleTask,
            ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation,
            MainLauncher = true,
            Theme = "@android:style/Theme.NoTitleBar" )]
public class MainActivity : Activity
{
    /// <summary>
    /// Empty until ActivityId is first read; it then holds a GUID so that log lines of one instance
    /// can be told apart from those of another.
    /// </summary>
    private string m_activityId = "";


    private bool DoTests = true;


    private bool TalroVioAndroid_TestDevice;
    private bool AppHasNoTitleBar;
    public static Android.App.Activity CurrentActivity = null;

    /// <summary>
    /// Shared cache of the usable screen size, where -1 means not yet computed; filled lazily by
    /// ScreenXres or ScreenYres.
    /// </summary>
    private static int m_ScreenXres = -1;
    private static int m_ScreenYres = -1;


    private static Android.Content.Res.Orientation m_StartOrientation;
    private static Android.Content.Res.Orientation StartOrientation
    {
        get { return m_StartOrientation; }
        set { m_StartOrientation = value; }
    }

    private string ActivityId
    {
        get
        {
            // Generated on first read, so one instance logs the same ID in every lifecycle
            // callback, from OnCreate to OnStop.
            if (m_activityId == "" )
            {
                m_activityId = Guid.NewGuid().ToString();
            }
            return m_activityId;
        }
    }

    private void LogLifeCycleChange(string change)
    {
        TCoreLib.TLog.Info("LifecycleChange ID:" + ActivityId + " Type: MainActivity " + change );
    }

    protected override void OnRestart()   
    {
        LogLifeCycleChange("OnRestart");
        base.OnRestart();
    }

    private void SetOrientation(Android.Content.Res.Orientation Orientation)
    {
        // Any orientation other than Landscape, such as Square or Undefined, locks the activity to
        // portrait.
        if (Orientation == Android.Content.Res.Orientation.Landscape)
        {
            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
        }
        else
        {
            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
        }
    }

    private Android_MainEngine m_Engine;
    private Android_MainEngine _StartEngine
    {
        get
        {
            // Runs only when this instance builds its engine: the requested orientation is locked
            // to the orientation the device has right now, before the engine is constructed.
            if (m_Engine == null)
            {
                StartOrientation = this.Resources.Configuration.Orientation;
                SetOrientation(StartOrientation); // only set for the first generated engine

                m_Engine = new Android_MainEngine();
            }

            return m_Engine;
        }
    }

    public Android_MainEngine StartEngine
    {
        // Resolves through the static current activity rather than this instance, so all callers
        // reach the engine of the instance set in OnCreate; it requires CurrentActivity to be set
        // first.
        get { return MainActivity.GetCurrentActivity()._StartEngine; }
    }

    // Returns the current activity, via which any function of the app can be reached.
    // To be called at all at the latest after OnResume, otherwise no access to the device-specific activity possible.
    public static MainActivity GetCurrentActivity()
    {
        return (MainActivity)CurrentActivity;
    }

    // Returns the current application, via which any function of the app can be reached.
    // To be called at all at the latest after OnResume, otherwise no access to the device-specific activity possible.
    public static Android.App.Application GetCurrentApplication()
    {
        return GetCurrentActivity().Application;
    }

    /// <summary>
    /// True for the instance most recently created; OnCreate clears it on the previous current
    /// instance when a new one takes over.
    /// </summary>
    public bool ThisActivityIsActive;

    public bool NfcAvailable()
    {
        // A device without NFC gives a null adapter, and a disabled adapter also gives false.
        Android.Nfc.NfcAdapter adapter = NfcAdapter.GetDefaultAdapter(this);
        if (adapter != null && adapter.IsEnabled)
        {
            return true;
        }
        return false;
    }

    bool ApplicationAlreadyStarted = false;
    OsIndependentGuiLib.AppSettingsClass m_EarlyAppSettings;
    /// <summary>
    /// Static so the two global handlers are attached once per process, even when the activity is
    /// recreated; attaching them again would log each exception more than once.
    /// </summary>
    private static bool m_UnhandledExceptionHandlersRegistered = false;

    protected override void OnCreate(Bundle bundle)
    {
        LogLifeCycleChange("OnCreate");

        if (!m_UnhandledExceptionHandlersRegistered)
        {
            m_UnhandledExceptionHandlersRegistered = true;
            // Android-side exceptions are logged and marked handled, which keeps the process
            // running; while the engine's app exit is in progress they are left unhandled.
            AndroidEnvironment.UnhandledExceptionRaiser += (sender, args) =>
            {
                if (!OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine.SlotEngine.AppExitIsRunning)
                {
                    TCoreLib.TLog.Error(string.Format("UnhandledException (Android): {0}", args.Exception));
                    args.Handled = true;
                }
            };
            // The AppDomain event can only log and cannot stop termination; it is also silent
            // during app exit.
            AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
            {
                if (!OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine.SlotEngine.AppExitIsRunning)
                {
                    TCoreLib.TLog.Error(string.Format("UnhandledException (AppDomain): {0}", args.ExceptionObject));
                }
            };
        }

        base.OnCreate(bundle);

        SetContentView(Resource.Layout.Main);

        FrameLayout Layout = FindViewById<FrameLayout>(Resource.Id.FrameLayoutInMain);

        int Screenheight = Resources.DisplayMetrics.HeightPixels;
        View DecorView = Window.DecorView;
        // Gets the full display height and the decor view so that it can re-apply immersive mode
        // after later layout passes.
        Layout.ViewTreeObserver.AddOnGlobalLayoutListener(new OnGlobalLayoutListener(Screenheight, DecorView));

        int xres;
        int yres;
        // This result sizes the root group box below; the static resolution cache is not filled
        // here.
        CalcDisplayResolution(out xres, out yres, true);

        try
        {
            // Marks the previous current instance inactive before this one replaces it; any
            // failure is swallowed so creation goes on.
            if (CurrentActivity != null)
            {
                GetCurrentActivity().ThisActivityIsActive = false;
            }
        }
        catch (Exception) { }

        CurrentActivity = this;
        ThisActivityIsActive = true;

        // The root group box spans the layout at scale 1, shifted by the configured right and top
        // offsets and sized to the usable resolution just computed.
        Android_GroupBoxBase ParentGroupBox = new Android_GroupBoxBase(Layout, 1f, 1f, EarlyAppSettings.ScreenXRightOffset, EarlyAppSettings.ScreenYTopOffset, xres, yres);

        // A no-op when the channel already exists or on versions below Android 8.0.
        CreateNotificationChannel();

        try
        {
            // Engine start errors are logged, not rethrown, so the activity stays up even if the
            // program failed to start.
            StartEngine.StartProgram(ParentGroupBox);
        }
        catch (Exception e)
        {
            TCoreLib.TLog.ErrorException("Main uncaught Exception", e);
        }
    } // protected override void OnCreate(Bundle bundle)

    OsIndependentGuiLib.AppSettingsClass EarlyAppSettings
    {
        get
        {
            // Built once per instance and loads only the scaling factors, since the screen offsets
            // are needed before the engine exists.
            if (m_EarlyAppSettings == null)
            {
                m_EarlyAppSettings = new OsIndependentGuiLib.AppSettingsClass();
                m_EarlyAppSettings.LoadScalingFactors();
            }
            return m_EarlyAppSettings;
        }
    }


    public void CalcDisplayResolution(out int xres, out int yres, bool WithOutTitleBar)
    {
        // Takes the main display size in pixels and subtracts both x offsets and both y offsets.
        // For example, a 1080x1920 display with x offsets 10 and 20 and y offsets 0 and 50 gives
        // 1050x1870.
        xres = TCoreLib.TConvertClass.FloatToInt((float) Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Width);
        yres = TCoreLib.TConvertClass.FloatToInt((float) Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Height);

        xres = xres - EarlyAppSettings.ScreenXOffset;
        xres = xres - EarlyAppSettings.ScreenXRightOffset;

        yres = yres - EarlyAppSettings.ScreenYOffset;
        yres = yres - EarlyAppSettings.ScreenYTopOffset;


    }

    public int ScreenXres
    {
        get
        {
            // The first read of either property fills both cached values, and later reads reuse
            // them for the rest of the process.
            if (m_ScreenXres == -1)
            {
                GetCurrentActivity().CalcDisplayResolution(out m_ScreenXres, out m_ScreenYres, true);
            }
            return m_ScreenXres;
        }
    }

    public int ScreenYres
    {
        get
        {
            if (m_ScreenYres == -1)
            {
                GetCurrentActivity().CalcDisplayResolution(out m_ScreenXres, out m_ScreenYres, true);
            }
            return m_ScreenYres;
        }
    }

    protected override void OnStart()   // Called whenever App goes to foreground, also at the start
    {
        LogLifeCycleChange("OnStart");

        TCoreLib.TLog.Info("OnStart called. App goes to foreground again.");

        if (!ApplicationAlreadyStarted)
        {
            ApplicationAlreadyStarted = true;
        }

        OsIndependentGuiLib.OsIndependentMainEngine.PossibleActiveCreditCardTransaction PossibleActiveCreditCardTransaction;
        // The out parameter tells which kind of card transaction may be in progress; it is used
        // below for the softpay case.
        bool CreditCardModulActive = this.StartEngine.GetCreditCardModulActive("OnStart", out PossibleActiveCreditCardTransaction );

        // Returning to the foreground counts as power-on only when neither a scan nor a card
        // payment module is active.
        if ((!this.StartEngine.GlobScanner.ScannerIsActive) && (!CreditCardModulActive))
        {
            this.StartEngine.SlotEngine.ExecuteFunction(OsIndependentGuiLib.Slots.PossibleSlots.internalondevicepoweron.ToString());
        }
        else
        {
            TCoreLib.TLog.Info("Don't send Power On event / ScannerState " + StartEngine.GlobScanner.ScannerIsActive + " / CreditCardModul " + CreditCardModulActive + " " + PossibleActiveCreditCardTransaction );
        }

        // Cleared after the check, so an active scanner suppresses only one power-on event.
        this.StartEngine.GlobScanner.ScannerIsActive = false;   // reset it here

        // For softpay, a return while the tip/void flag is set clears only that flag; the module
        // is marked inactive only on a return when the flag is already clear, so a tip/void flow
        // takes two OnStart calls to end.
        if (PossibleActiveCreditCardTransaction == OsIndependentGuiLib.OsIndependentMainEngine.PossibleActiveCreditCardTransaction.softpay)
        {
            if (StartEngine.CreditCardModulTipVoidIsActive)
            {
                StartEngine.CreditCardModulTipVoidIsActive = false; // Might still be active -> Now rest
            } else
            {
                StartEngine.SetCreditCardModulActive(false, "OnStart", OsIndependentGuiLib.OsIndependentMainEngine.PossibleActiveCreditCardTransaction.none);
            }
        }

        UpdateNetworkStatus();

        base.OnStart();
    }   // protected override void OnStart()

    protected override void OnStop()    // Called whenever App goes to background
    {
        LogLifeCycleChange("OnStop");

        TCoreLib.TLog.Info("OnStop called. App goes to background");

        OsIndependentGuiLib.OsIndependentMainEngine.PossibleActiveCreditCardTransaction PossibleActiveCreditCardTransaction;
        bool CreditCardModulActive = this.StartEngine.GetCreditCardModulActive("OnStop", out PossibleActiveCreditCardTransaction );
        // Mirrors OnStart: leaving the app while a card module or scanner is active is not
        // reported as power-off, and the scanner flag is not reset here.
        if ((!CreditCardModulActive) && (!this.StartEngine.GlobScanner.ScannerIsActive))
        {
            this.StartEngine.SlotEngine.ExecuteFunction(OsIndependentGuiLib.Slots.PossibleSlots.internalondevicepoweroff.ToString());
        }

        base.OnStop();
    }   //  protected override void OnStop()

    private void UpdateNetworkStatus()
    {
        // Defaults to Internet when the engine has no network checker yet; the engine receives the
        // enum name as text.
        OsIndependentGuiLib.OsIndependentNetworkStatusCheck.NetworkConnection NetworkConnection = OsIndependentGuiLib.OsIndependentNetworkStatusCheck.NetworkConnection.Internet;
        if (StartEngine.GlobNetworkStatusCheck != null)
        {
            NetworkConnection = StartEngine.GlobNetworkStatusCheck.GetNetworkConnectionState();
        }
        string Status = NetworkConnection.ToString();
        StartEngine.GuiVariables.SetConnectionState(Status);
    }

    protected override void OnResume()  // Called whenever App goes to foreground, also at the start
    {
        LogLifeCycleChange("OnResume");

        // Tied to resume and pause because Android allows NFC foreground dispatch only while the
        // activity is in the foreground.
        TryToConnectNfcReaderSignals();
        StartEngine.ConnectConnectivitySignals();
        StartEngine.ConnectBatterySignals();

        UpdateNetworkStatus();

        base.OnResume();
    }   // protected override void OnResume()

    protected override void OnPause()   // Called whenever App goes to background
    {
        LogLifeCycleChange("OnPause");

        // Foreground dispatch has to be disabled before the activity leaves the foreground, so it
        // is done here rather than in OnStop.
        TryToDisconnectNfcReaderSignals();
        StartEngine.DisconnectConnectivitySignals();
        StartEngine.DisconnectBatterySignals();

        UpdateNetworkStatus();

        base.OnPause();
    }   // protected override void OnPause()


    /// <summary>
    /// Shared across instances and taken from whichever activity is current on first use.
    /// </summary>
    private static Android.OS.Vibrator m_vibrator = null;

    private static Android.OS.Vibrator Vibrator
    {
        get
        {
            if (m_vibrator == null)
            {   // Vibrate Device
                m_vibrator = (Android.OS.Vibrator)CurrentActivity.GetSystemService(Context.VibratorService);
            }
            return m_vibrator;
        }
    }

    public static void AlertDevice()
    {
        // Plays the default notification sound and vibrates for 500 ms, then blocks the calling
        // thread for 2 s before stopping the sound; on the UI thread this freezes the screen for
        // that time.
        var uri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
        var ringtone = RingtoneManager.GetRingtone(CurrentActivity, uri);
        ringtone.Play();


        Vibrator.Vibrate(500);
        System.Threading.Thread.Sleep(2000);

        ringtone.Stop();
    }

    public static void BuzzVibrate()
    {
        // Short 75 ms vibration for key or button feedback.
        Vibrator.Vibrate(75);
    }

    protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
    {
        try
        {
            LogLifeCycleChange("OnActivityResult");

            base.OnActivityResult(requestCode, resultCode, data);
            int resultCodeInt = (int)resultCode; // Is -1 if Activity was finished sucessfully, 0 otherwise
            TCoreLib.TLog.Info("OnActivityResultCalled. RequestCode:" + TCoreLib.TConvertClass.IntToString(requestCode) + " ResultCode:" + TCoreLib.TConvertClass.IntToString(resultCodeInt));

            // Only results with this request code go to the payment answer handler, together with
            // the result intent; other codes are only logged.
            if (requestCode == 4347)
            {
                Android_WorldLinePayment.HandleWorldLineAnswer(data);
            }
            TCoreLib.TLog.Info("OnActivityResultCalled handling finished");
        }
        catch (Exception e)
        {
            // Errors while handling a result are logged here instead of propagating out of the
            // callback.
            TCoreLib.TLog.ErrorException("OnActivityResult Exception", e);
        }
    } // protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)

    private bool NfcReaderIsActive
    {
        // The flag lives on the engine's NFC reader: without a reader the getter reports false and
        // the setter does nothing.
        get
        {
            if (StartEngine.GlobNfcReader == null)
            {
                return false;
            }
            return StartEngine.GlobNfcReader.NfcReaderIsActive;
        }
        set
        {
            if (StartEngine.GlobNfcReader != null)
            {
                StartEngine.GlobNfcReader.NfcReaderIsActive = value;
            }
        }
    }

    private bool MsrReaderIsActive
    {
        get
        {
            return StartEngine.GlobMsrReader.MsrReaderIsActive;
        }
    }

    private Android.Nfc.NfcAdapter m_Adapter;
    private bool CardReaderSignalsConnected;

    private NfcAdapter Adapter
    {
        get
        {
            // Stays null on devices without NFC, so the lookup is repeated on each access.
            if (m_Adapter == null)
            {
                m_Adapter = NfcAdapter.GetDefaultAdapter(this);
            }
            return m_Adapter;
        }
    }

    private void TryToConnectNfcReaderSignals()
    {
        // The guard stops repeated OnResume calls from registering again. Tag, NDEF and tech
        // filters are used, and the pending intent reopens this activity with SingleTop so tags
        // arrive in OnNewIntent instead of a new instance.
        if (!CardReaderSignalsConnected)
        {
            IntentFilter discovery = new IntentFilter(NfcAdapter.ActionNdefDiscovered);

            IntentFilter tech = new IntentFilter(NfcAdapter.ActionTechDiscovered);

            IntentFilter tag = new IntentFilter(NfcAdapter.ActionTagDiscovered);

            IntentFilter[] filters = new IntentFilter[] { tag, discovery, tech };
            var intent2send = new Intent(this, GetType()).AddFlags(ActivityFlags.SingleTop);

            Android.App.PendingIntentFlags Flag = Android.App.PendingIntentFlags.UpdateCurrent;
            // From Android 12 a PendingIntent must declare its mutability; Mutable is needed
            // because the system writes the tag extras into this intent.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
            {
                Flag = Android.App.PendingIntentFlags.UpdateCurrent | Android.App.PendingIntentFlags.Mutable;
            }

            PendingIntent pendingIntent =
                PendingIntent.GetActivity(this, 0, intent2send, Flag);

            try
            {
                if (Adapter != null)
                {
                    Adapter.EnableForegroundDispatch(this, pendingIntent, filters, null);
                }
                else
                {
                    TCoreLib.TLog.Info("No Nfc Adapter detected");
                }
            }
            catch (Exception excep)
            {
                string str = excep.Message;
            }

            // Set even when there is no adapter or enabling threw, so no new attempt is made until
            // TryToDisconnectNfcReaderSignals clears it.
            CardReaderSignalsConnected = true;
        }
    } // private void TryToConnectNfcReaderSignals().

    private void TryToDisconnectNfcReaderSignals()
    {
        if (CardReaderSignalsConnected)
        {
            // Uses the field rather than the Adapter property, so disconnecting never triggers an
            // adapter lookup.
            if (m_Adapter != null)
            {
                m_Adapter.DisableForegroundDispatch(this);
            }
            CardReaderSignalsConnected = false;
        }
    } // private void TryToDisconnectNfcReaderSignals()


    public void EnableReadNfcMode()
    {
        // Enabling and disabling only toggle the engine's reader flag; dispatch registration is
        // unchanged, and OnNewIntent checks the flag to decide whether a tag is reported.
        if (!NfcReaderIsActive)
        {
            NfcReaderIsActive = true;
        }
    }

    public void DisableReadNfcMode()
    {
        if (NfcReaderIsActive)
        {
            NfcReaderIsActive = false;
        }
    }


    private string bin2hex(byte[] data)
    {
        // OnNewIntent strips the commas from this text and upper-cases it to form the card ID.
        return TCoreLib.TConvertClass.ByteArrayToString(data);
    }

    Android_WalletReader m_WalletReader;
    private Android_WalletReader WalletReader
    {
        get
        {
            if (m_WalletReader == null)
            {
                m_WalletReader = new Android_WalletReader();
            }
            return m_WalletReader;
        }
    }

    /// <summary>
    /// Used both to create the channel and to read it back; notifications posted to this channel
    /// must use the same ID.
    /// </summary>
    public static readonly string CHANNEL_ID = "my_notification_channel";
    public static readonly int NOTIFICATION_ID = 100;
    public static NotificationChannel notificationChannel = null;

    public static NotificationManager notificationManager = null;


    private void CreateNotificationChannel()
    {
        // The static manager doubles as a done flag, so later calls and later instances skip
        // creation. Below Android 8.0 it stays null and the version check runs again on each call.
        if (notificationManager == null)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return; // No channel for notifications supported in earlier versions
            }

            NotificationChannel channel = new NotificationChannel(CHANNEL_ID, "MatrixNeo Notifications", NotificationImportance.Default)
            {
                Description = "MatrixNeo Messages appear in this channel"
            };

            notificationManager = (NotificationManager)GetSystemService(Android.Content.Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
            // Read back from the system so the stored channel settings are held, not just the
            // local object.
            notificationChannel = notificationManager.GetNotificationChannel(CHANNEL_ID);
        }
    }

    //  this is being called to NFC intents
    protected override void OnNewIntent(Intent intent)
    {
        try
        {
            LogLifeCycleChange("OnNewIntent");

            TCoreLib.TLog.Info("Got New Intent in MainActivity");

            // Tags are ignored unless reader mode is on; intents without a tag and empty IDs are
            // dropped.
            if (NfcReaderIsActive)
            {
                var tag = intent.GetParcelableExtra(Android.Nfc.NfcAdapter.ExtraTag) as Tag;
                if (tag == null)
                {
                    return;
                }
                byte[] lockBytes = tag.GetId();
                string card_id = bin2hex(lockBytes).Replace(",", "").ToUpper();
                if (card_id.Length > 0)
                {
                    // In single-read mode the flag is cleared before the callback, so each enable
                    // yields one card; continuous mode keeps reporting cards.
                    if (!(StartEngine.GlobNfcReader.ReadModeContinous))
                    {
                        NfcReaderIsActive = false; // Read only one card ID before reset
                    }
                    StartEngine.GlobNfcReader.CallCardRead(card_id);
                }
            }
        }
        catch (Exception exc)
        {
            // Any error while reading a tag is swallowed, so a bad intent never ends the activity.
            var dummy = exc.Message;
        }
    }


    public override bool OnKeyDown([Android.Runtime.GeneratedEnum] Android.Views.Keycode keyCode, Android.Views.KeyEvent e)
    {
        // Every key-down reports false and is left to default handling; keys are processed on
        // key-up only.
        return false;
    }

    public override bool OnKeyUp([Android.Runtime.GeneratedEnum] Android.Views.Keycode keyCode, Android.Views.KeyEvent e)
    {
        char AndroidChar = (char)e.UnicodeChar;

        string Key = (keyCode).ToString();

        // Letters and digits pass on as the character itself, so 'a' and 'A' differ; other keys
        // use the Keycode name, for example Enter becomes "Enter". Both kinds then go through the
        // engine's key map.
        if ( ((AndroidChar >= 'a') && (AndroidChar <= 'z'))
            || ( (AndroidChar >= 'A') && (AndroidChar <= 'Z'))
            || ( (AndroidChar >= '0') && (AndroidChar <= '9')))
        {
            Key = new string(AndroidChar, 1);   // All alphanumeric values can be handled like that -> Pass through
        }
        Key = StartEngine.GlobKeyboard.KeyboardKeyMap(Key);
        // Cleared before dispatch, so afterwards it shows whether this key reached any handler.
        StartEngine.GlobKeyboard.KeyPressedFunctionAlreadyCalled = false;
        StartEngine.GlobKeyboard.CallKeyPressed(Key);
        if ( !StartEngine.GlobKeyboard.KeyPressedFunctionAlreadyCalled )
        {
            TCoreLib.TLog.Info("Keyboard Code:>" + Key + "< was not assigend to any Button");
        }

        return false;
    }


    public override void OnBackPressed()
    {
        // Leave this empty. This avoids, that the Engine gets shut down, when the BackButton is pressed at the ATL.
        // If the BackButton is wanted after all, it can be programmed in "JS".
        LogLifeCycleChange("OnBackPressed");

    }


    public class OnGlobalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private int mScreenheight;
        private View mDecorView;
        public OnGlobalLayoutListener(int mioScreenheight, View mioDecorView)
        {
            this.mScreenheight = mioScreenheight;
            this.mDecorView = mioDecorView;
        }
        public void OnGlobalLayout()
        {
            var r = new Android.Graphics.Rect();
            this.mDecorView.GetWindowVisibleDisplayFrame(r);
            // Full-screen immersive flags are re-applied when the visible frame is at most 15%
            // shorter than the screen. With a height of 1920 and a bottom of 1700, the gap of 220
            // is within 288, so they are applied; a keyboard covering more than 288 px leaves the
            // system bars alone.
            var totalDifference = mScreenheight - r.Bottom;
            if ((double)totalDifference <= (double)mScreenheight * 0.15)
            {
                var flags = (SystemUiFlags)(SystemUiFlags.HideNavigation | SystemUiFlags.Fullscreen | SystemUiFlags.ImmersiveSticky);

                mDecorView.SystemUiVisibility = flags;
            }
        }
    }
} 
}
