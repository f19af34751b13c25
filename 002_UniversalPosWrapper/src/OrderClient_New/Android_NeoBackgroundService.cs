/*
 * Runs a foreground Android service that keeps polling a notification endpoint for the current
 * waiter and forwards any waiter calls to the UI as JSON messages. A start intent registers the
 * ongoing notification and schedules the first poll. Each poll in DoBackGroundTask registers the
 * local broadcast receiver on first use, queries the server, then reschedules itself through the
 * same Handler after MessagePollingDelay. The waiter id and server address are changed only by the
 * receiver's events, so SetCurrentWaiterId and SetCurrentServerAdress send messages instead of
 * writing fields. OnDestroy cancels the pending poll, ends the polling thread, unregisters the
 * receiver and cancels the notification.
 */
namespace OrderClient_New
{
    using System;
    using System.Collections.Generic;

    using Android.App;
    using Android.Content;
    using Android.OS;
    using Newtonsoft.Json;
    using OsIndependentGuiLib;
    using UniversalPosWrapper;
    using System.Net;
    using TCoreLib;

    [Service]
    public class Android_NeoBackgroundService : Service, I_NeoBackGroundService
    {
        /// <summary>
        /// Example data used only by BuildExampleMessage to fill message titles and body lines.
        /// </summary>
        private string[] PossibleExampleTopics = { "Example Topic 1", "Example Topic 2", "Example Topic 3", "Example Topic 4", "Example Topic 5", "Example Topic 6", "Example Topic 7", "Example Topic 8", "Example Topic 9", "This Is Your Topic", "Please Call Me" };
        private string[] PossibleExampleContentLines = { "one beer please", "mr mayer wants to pay", "back to the door", "example Line" };

        private int RestAnswerDauer = 45;
        private bool isStarted;
        private Handler handler;
        private Action runnable;
        private HandlerThread pollingThread;
        private Android_BroadcastReceiver audioReceiver;
        public string WaiterCallServer { get; set; } = "";
        /// <summary>
        /// Delay in milliseconds between polls. Only the first poll uses a fixed 5000 ms; later
        /// ones read this value, which Receiver_ServerAdressChanged can replace.
        /// </summary>
        public long MessagePollingDelay { get; set; }  =5000;

        /// <summary>
        /// Returns a fresh, unstarted object. The service Android runs after
        /// StartForegroundServiceCompat is a separate instance created by the system, so settings
        /// reach it by broadcast and not through fields of this object.
        /// </summary>
        public I_NeoBackGroundService CreateNeoBackgroundService ()
        {
            return new Android_NeoBackgroundService();
        }
        private int CurrentWaiterId;

        /// <summary>
        /// Reference point for GetFormattedTimestamp and CheckTimerElapsed; ResetClock moves it to
        /// now.
        /// </summary>
        private DateTime LastStartTime = DateTime.Now;

        /// <summary>
        /// Lets InitializeCommunicationToUi register the receiver at most once per service
        /// instance.
        /// </summary>
        private bool BroadCastReceiverInitialized;

        public event I_NeoBackGroundService.ServiceStartedEventHandler ServiceStarted;

        /// <summary>
        /// ServiceStarted is raised as soon as the start intent has been sent, before Android has
        /// called OnStartCommand.
        /// </summary>
        public void Start()
        {
            StartForegroundServiceCompat();
            ServiceStarted?.Invoke(this);
        }

        public void Stop()
        {
        }

        /// <summary>
        /// Android 8 (O) and later require StartForegroundService for a service that must run in
        /// the foreground, and the service must then call StartForeground soon after;
        /// RegisterForegroundService does that from OnStartCommand. Older versions use plain
        /// StartService.
        /// </summary>
        public void StartForegroundServiceCompat()
        {
            var backgroundService = new Intent(Application.Context, typeof(Android_NeoBackgroundService));
            backgroundService.SetAction("MatrixNeo.BackGroundService.action.START_SERVICE");

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                Application.Context.StartForegroundService(backgroundService);
            }
            else
            {
                Application.Context.StartService(backgroundService);
            }
        }

        public override void OnCreate()
        {
            base.OnCreate();
            TLog.Info("OnCreate: the service is initializing.");
            // The Handler is bound to the looper of a dedicated worker thread, and every poll is
            // posted to it.
            pollingThread = new HandlerThread("NeoBackgroundPolling");
            pollingThread.Start();
            handler = new Handler(pollingThread.Looper);

            // One Action instance is kept so that RemoveCallbacks in OnDestroy cancels exactly the
            // pending poll.
            runnable = () =>
            {
                DoBackGroundTask();
            };
        }

        /// <summary>
        /// Sends the status text as a local broadcast and posts the next poll. This is the only
        /// place that re-posts the runnable, so polling continues only while each DoBackGroundTask
        /// runs to its end.
        /// </summary>
        private void RestartBackGroundTask(string msg)
        {
            var intent = new Intent("MatrixNeo.BackGroundService.Notification.Action");
            intent.PutExtra("broadcast_message", msg);
            Android.Support.V4.Content.LocalBroadcastManager.GetInstance(this).SendBroadcast(intent);

            handler.PostDelayed(runnable, MessagePollingDelay);
        }

        private void AlertDevice()
        {
            OsIndependentMainEngine.GlobEngine.AlertDevice();
        }


        /// <summary>
        /// The clock is reset first, so the next elapsed check starts from zero and the
        /// TimerElapsed payload shows a time close to zero seconds.
        /// </summary>
        private void HandleTimerElapsed()
        {
            ResetClock();
            AlertDevice();

            var objMessageToUi = new BackgroundServiceMessageClass();
            objMessageToUi.MessageType = BackgroundServiceMessageClass.PossibleMessageTypes.TimerElapsed;
            objMessageToUi.PayLoad = GetFormattedTimestamp();

            var strMessageToUi = JsonConvert.SerializeObject(objMessageToUi);
            Android_Messages.SendMessage(this, strMessageToUi);
        }


        private void InitializeCommunicationToUi()
        {
            if (!BroadCastReceiverInitialized)
            {
                // This receiver listens on the local broadcast manager for the notification
                // message action and is the only source of waiter id and server address changes.
                audioReceiver = new Android_BroadcastReceiver();
                audioReceiver.WaiterIdChanged += Receiver_WaiterIdChanged;
                audioReceiver.ServerAdressChanged += Receiver_ServerAdressChanged;
                Android.Support.V4.Content.LocalBroadcastManager
                    .GetInstance(this)
                    .RegisterReceiver(audioReceiver, new IntentFilter("MatrixNeo.BackGroundService.Notification.Message"));

                BroadCastReceiverInitialized = true;
            }
        }

        /// <summary>
        /// Both values are replaced together. The new address is used from the next poll and the
        /// new delay from the next reschedule.
        /// </summary>
        private void Receiver_ServerAdressChanged(string serverAdress, long pollingDelay)
        {
            WaiterCallServer = serverAdress;
            MessagePollingDelay = pollingDelay;
         }

        private void CheckTimerElapsed()
        {
            // Fires only after more than 45 seconds since LastStartTime: 46 s triggers
            // HandleTimerElapsed and its reset, 45 s does not.
            if ((TimeElapsed().TotalSeconds > 45))
            {
                HandleTimerElapsed();
            }
        }


        /// <summary>
        /// Builds a message with a random title and a line count taken from TRandom.Rand(1, 20),
        /// with line ids numbered from 1. On each pass the content list is read, extended and
        /// written back through GetContentList and SetContentList.
        /// </summary>
        private WaiterCallMessageClass BuildExampleMessage()
        {
            var objMessage = new WaiterCallMessageClass();
            objMessage.Title = TRandom.Rand(PossibleExampleTopics);
            var intAnzahlZeilen = TRandom.Rand(1, 20);

            for (var i = 0; i < intAnzahlZeilen; i++)
            {
                var objLine = new WaiterCallMessageBodyLineClass();
                objLine.Id = i + 1;
                objLine.Text = TRandom.Rand(PossibleExampleContentLines);
                var objList = objMessage.GetContentList();
                objList.Add(objLine);
                objMessage.SetContentList(objList);
            }

            return objMessage;
        }

        /// <summary>
        /// Builds an answer shaped like a server response, holding TRandom.Rand(1, 2) example
        /// messages.
        /// </summary>
        public WaiterCallMessageAnswerClass BuildExampleRestAnswer()
        {
            var objAnswer = new WaiterCallMessageAnswerClass();
            var intAnzahlMessages = TRandom.Rand(1, 2);

            objAnswer.MessageList = new List<WaiterCallMessageClass>();


            for (int i = 0; i < intAnzahlMessages; i++)
            {
                objAnswer.MessageList.Add(BuildExampleMessage());
            }

            return objAnswer;
        }

        private void CheckRestServiceForMessages(int waiterid, string waiterCallServer)
        {
            // Polling is skipped unless the waiter id is positive and the WaiterCallServer field
            // is non-empty.
            if (waiterid > 0 && WaiterCallServer != "")
            {
                try
                {
                    using (var client = new WebClient())
                    {
                        // With waiter id 7 the request goes to
                        // /notifications/getnotifications?employeeid=7&readerid=7 on the server
                        // address, with the same id in both parameters.
                        var theUrl = $"{waiterCallServer}/notifications/getnotifications?employeeid={waiterid}&readerid={waiterid}";
                        TLog.Info($"Polle {theUrl}");
                        // The download is synchronous, so the next poll is scheduled only after it
                        // returns or throws.
                        var strResp = client.DownloadString(theUrl);
                        var objNeoResponse = JsonConvert.DeserializeObject<WaiterCallMessageAnswerClass>(strResp);
                        TLog.Info($"response {strResp}");

                        // An empty list means no calls, and nothing is alerted or sent. A null
                        // response or a null MessageList throws and ends in the catch below.
                        if (objNeoResponse.MessageList.Count > 0)
                        {
                            {
                                foreach (var item in objNeoResponse.MessageList)
                                {
                                    // Each message is stamped with the polled waiter id before it
                                    // is forwarded.
                                    item.WaiterId = waiterid;
                                }

                                AlertDevice();
                                var objMessageToUi = new BackgroundServiceMessageClass();
                                objMessageToUi.MessageType = BackgroundServiceMessageClass.PossibleMessageTypes
                                    .WaitercallReceived;
                                // The whole response is serialized again and nested as a JSON
                                // string inside the outer message JSON.
                                objMessageToUi.PayLoad = JsonConvert.SerializeObject(objNeoResponse);
                                var strMessageToUi = JsonConvert.SerializeObject(objMessageToUi);
                                Android_Messages.SendMessage(this, strMessageToUi);
                            }
                        }
                    }


                }
                catch (Exception e)
                {
                    // Network, HTTP and JSON errors are logged and swallowed, so DoBackGroundTask
                    // still reaches the reschedule.
                    TLog.ErrorException("CheckRestServiceForMessages", e);
                }
            }
        }


        private void DoBackGroundTask()
        {
            InitializeCommunicationToUi();


            CheckRestServiceForMessages(CurrentWaiterId, WaiterCallServer);


            // This text is logged and also sent as the broadcast_message extra by
            // RestartBackGroundTask.
            var strInfo = GetFormattedTimestamp()+ $"WaiterId:{CurrentWaiterId}";
            TLog.Info(strInfo);

            RestartBackGroundTask(strInfo);
        }


        private void Receiver_WaiterIdChanged(int id)
        {
            CurrentWaiterId = id;
        }


        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Only the start action starts anything. isStarted stops a repeated start intent from
            // registering the notification again and scheduling a second polling loop.
            if (intent == null || intent.Action.Equals("MatrixNeo.BackGroundService.action.START_SERVICE"))
            {
                if (isStarted)
                {
                    TLog.Info("OnStartCommand: The service is already running.");
                }
                else
                {
                    TLog.Info("OnStartCommand: The service is starting.");
                    RegisterForegroundService();
                    // The first poll runs 5 s after start, whatever MessagePollingDelay holds.
                    handler.PostDelayed(runnable, 5000);
                    isStarted = true;

                    TLog.Info("OnStartCommand: Service started!");
                }
            }
            else if (intent.Action.Equals("MatrixNeo.BackGroundService.action.STOP_SERVICE"))
            {
                // This action is sent by the stop button that BuildStopServiceAction adds to the
                // notification.
                TLog.Info("OnStartCommand: The service is stopping.");
                StopForeground(true);
                StopSelf();
                isStarted = false;
            }
            else if (intent.Action.Equals("MatrixNeo.BackGroundService.action.RESTART_TIMER"))
            {
                // Only the clock used by the elapsed check and the timestamp text is reset;
                // polling is not touched.
                TLog.Info("OnStartCommand: Restarting the timer.");
                ResetClock();
            }
            else if (intent.Action.Equals("MatrixNeo.BackGroundService.Notification.Message"))
            {
            }
            else
            {
                // Unrecognized actions are only logged, and the service keeps its current state.
                TLog.Info("Achtung unbekannte Action erhalten " + intent.Action);
            }

            // Sticky asks Android to recreate the service after the system kills it.
            return StartCommandResult.Sticky;
        }


        /// <summary>
        /// The service is start-only; returning null means it cannot be bound.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }


        public override void OnDestroy()
        {
            TLog.Info("OnDestroy: The started service is shutting down.");

            // Stop the handler.
            handler.RemoveCallbacks(runnable);
            pollingThread.QuitSafely();

            if (audioReceiver != null)
            {
                Android.Support.V4.Content.LocalBroadcastManager
                    .GetInstance(this)
                    .UnregisterReceiver(audioReceiver);
                audioReceiver = null;
                BroadCastReceiverInitialized = false;
            }

            // Remove the notification from the status bar.
            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            // This id must match the one given to StartForeground in RegisterForegroundService.
            notificationManager.Cancel(42043);

            isStarted = false;
            base.OnDestroy();
        }


        private string GetFormattedTimestamp()
        {
            // Gives the seconds since LastStartTime after the label "Zeit seit Start".
            return $"Zeit seit Start {TConvertClass.FloatToString((float)TimeElapsed().TotalSeconds)}";
        }

        private void ResetClock()
        {
            LastStartTime = DateTime.Now;
        }


        private TimeSpan TimeElapsed()
        {
            return DateTime.Now - LastStartTime;
        }

        Notification notification;

        /// <summary>
        /// Builds an ongoing notification on MainActivity.CHANNEL_ID with a stop action and
        /// promotes the service to the foreground under id 42043. On Android 8 and later this must
        /// happen soon after StartForegroundService.
        /// </summary>
        private void RegisterForegroundService()
        {
            notification = new Notification.Builder(this)
             .SetContentTitle("Matrix Neo!")
             .SetContentText("Sample Vendor Ltd")
             .SetSmallIcon(2131099930)
             .SetOngoing(true)
             .SetChannelId(MainActivity.CHANNEL_ID)
             .AddAction(BuildStopServiceAction())
             .Build();

            // Enlist this instance of the service as a foreground service
            StartForeground(42043, notification);
        }

        /// <summary>
        /// The PendingIntent targets this service with the stop action, so tapping the button
        /// arrives in OnStartCommand. Android 12 (S) and later require an explicit mutability flag;
        /// older versions get only UpdateCurrent.
        /// </summary>
        private Notification.Action BuildStopServiceAction()
        {
            Intent stopServiceIntent = new Intent(this, GetType());
            stopServiceIntent.SetAction("MatrixNeo.BackGroundService.action.STOP_SERVICE");
            PendingIntentFlags flags = Build.VERSION.SdkInt >= BuildVersionCodes.S
                ? PendingIntentFlags.Mutable | PendingIntentFlags.UpdateCurrent
                : PendingIntentFlags.UpdateCurrent;

            PendingIntent stopServicePendingIntent = PendingIntent.GetService(this, 0, stopServiceIntent, flags);

            return new Notification.Action.Builder(Android.Resource.Drawable.IcMediaPause,
                "stop_service",
                stopServicePendingIntent).Build();
        }

        /// <summary>
        /// CurrentWaiterId is not set here. A WaiterChanged message carries the id as text (7
        /// becomes "7"), and the field changes only when the receiver raises WaiterIdChanged.
        /// </summary>
        public void SetCurrentWaiterId(int id)
        {
            var msg = new BackgroundServiceMessageClass();
            msg.MessageType = BackgroundServiceMessageClass.PossibleMessageTypes.WaiterChanged;
            msg.PayLoad = TConvertClass.IntToString(id);

            var strMessageToUi = JsonConvert.SerializeObject(msg);
            Android_Messages.SendMessage(this, strMessageToUi);
        }

        /// <summary>
        /// The payload joins address and delay with "§": address "srv" and delay 5000 give
        /// "srv§5000".
        /// </summary>
        public void SetCurrentServerAdress(string serverAdress,long PollingDelay)
        {
                var msg = new BackgroundServiceMessageClass();
                msg.MessageType = BackgroundServiceMessageClass.PossibleMessageTypes.SetServerAdress;
                msg.PayLoad = serverAdress+"§"+ TConvertClass.LongToString(PollingDelay);

                var strMessageToUi = JsonConvert.SerializeObject(msg);
                Android_Messages.SendMessage(this, strMessageToUi);
        }
    }
}
