// Stand-in for the Android platform (host): Android.App. An Activity owns a window whose decor view holds the content
// tree; the host drives its life cycle through the public Perform* methods (Android's ActivityThread would);
// RunOnUiThread runs the action at once. Services started through a Context are created and run by Service.Run.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public bool MainLauncher { get; set; }
        public string Theme { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string[] Categories { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public class Application : Android.Content.Context
    {
        internal static readonly Application Instance = new Application();

        // The application context of this process.
        public static Android.Content.Context Context
        {
            get { return Instance; }
        }
    }

    public class Activity : Android.Content.Context
    {
        LayoutInflater inflater;

        public Activity()
        {
            Window = new Window(this);
        }

        public Window Window { get; }
        public Intent Intent { get; set; } = new Intent(Intent.ActionMain);
        public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; } = Android.Content.PM.ScreenOrientation.Unspecified;
        public bool IsFinishing { get; private set; }

        public Application Application
        {
            get { return Application.Instance; }
        }

        public virtual LayoutInflater LayoutInflater
        {
            get { return inflater ?? (inflater = new LayoutInflater(this)); }
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        // Life cycle calls of the host.
        public void PerformCreate(Bundle savedInstanceState) { OnCreate(savedInstanceState); }
        public void PerformStart() { OnStart(); }
        public void PerformRestart() { OnRestart(); }
        public void PerformPause() { OnPause(); }
        public void PerformStop() { OnStop(); }
        public void PerformDestroy() { OnDestroy(); }
        public void PerformActivityResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }

        // After OnResume the window is laid out: its global layout listeners run.
        public void PerformResume()
        {
            OnResume();
            Window.DecorView.ViewTreeObserver.DispatchOnGlobalLayout();
        }

        public void PerformNewIntent(Intent intent)
        {
            // This stub replaces Intent before OnNewIntent runs. On Android the activity keeps its
            // old Intent unless it sets the new one itself.
            Intent = intent;
            OnNewIntent(intent);
        }

        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            return e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
        }

        public virtual void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.Inflate(layoutResID, null));
        }

        public virtual void SetContentView(View view)
        {
            Window.Decor.RemoveAllViews();
            if (view.LayoutParameters == null)
            {
                view.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            }
            Window.Decor.AddView(view);
        }

        public View FindViewById(int id)
        {
            return Window.DecorView.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public void RunOnUiThread(Action action)
        {
            // The action runs at once on the calling thread, whatever thread that is. Android
            // posts it to the UI thread's queue when called from another thread.
            action();
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            RecordActivity(intent, requestCode);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            pendingResultCode = resultCode;
            pendingResultData = data;
        }

        // A finishing activity that was started for a result hands its result to the activity that started it.
        public virtual void Finish()
        {
            // Only IsFinishing is set, and the result is handed back at once. OnPause, OnStop and
            // OnDestroy never follow, while Android runs them and delivers the result later.
            IsFinishing = true;
            Activity caller = resultCaller;
            resultCaller = null;
            caller?.PerformActivityResult(resultRequestCode, pendingResultCode, pendingResultData);
        }

        Activity resultCaller;
        int resultRequestCode;
        Result pendingResultCode = Result.Canceled;
        Intent pendingResultData;

        // Android starts the activity an intent resolved to: a new instance gets the intent and runs OnCreate (and,
        // unless it finished there, OnStart and OnResume); a request code >= 0 asks for its result.
        internal static void Launch(Type type, Intent intent, Android.Content.Context starter, int requestCode)
        {
            // Every launch makes a new instance, whatever LaunchMode says, so OnNewIntent is never
            // reached this way. The starting activity is not paused or stopped, unlike on Android.
            Activity activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            if (requestCode >= 0)
            {
                activity.resultCaller = starter as Activity;
                activity.resultRequestCode = requestCode;
            }
            activity.PerformCreate(null);
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
                activity.PerformResume();
            }
        }
    }

    public enum StartCommandResult { Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public abstract class Service : Android.Content.Context
    {
        static readonly Dictionary<Type, Service> running = new Dictionary<Type, Service>();
        int lastStartId;
        int foregroundId;

        public virtual void OnCreate() { }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnDestroy() { }

        // Starting a service: the first start creates it (OnCreate), every start delivers its intent (OnStartCommand).
        internal static void Run(Intent intent)
        {
            if (intent.ComponentType == null || !typeof(Service).IsAssignableFrom(intent.ComponentType))
            {
                throw new ArgumentException("Service Intent must be explicit: " + intent);
            }
            Service service;
            bool created = false;
            lock (running)
            {
                if (!running.TryGetValue(intent.ComponentType, out service))
                {
                    service = (Service)Activator.CreateInstance(intent.ComponentType);
                    running[intent.ComponentType] = service;
                    created = true;
                }
            }
            if (created) service.OnCreate();
            // OnStartCommand runs synchronously on the caller's thread and its return value is
            // ignored, so a Sticky or RedeliverIntent service is never restarted.
            service.OnStartCommand(intent, 0, Interlocked.Increment(ref service.lastStartId));
        }

        public void StartForeground(int id, Notification notification)
        {
            foregroundId = id;
            ((NotificationManager)GetSystemService(NotificationService)).Notify(id, notification);
        }

        public void StopForeground(bool removeNotification)
        {
            if (removeNotification && foregroundId != 0)
            {
                ((NotificationManager)GetSystemService(NotificationService)).Cancel(foregroundId);
            }
            foregroundId = 0;
        }

        public void StopSelf()
        {
            bool wasRunning;
            // A foreground notification stays posted after stopping; Android removes it when the
            // service is destroyed.
            lock (running) wasRunning = running.Remove(GetType());
            if (wasRunning) OnDestroy();
        }
    }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 0x8000000, Mutable = 0x2000000 }

    // An intent that somebody else may send later in this context's name: an activity start or a service start.
    public sealed class PendingIntent : Java.Lang.Object
    {
        readonly Android.Content.Context context;
        readonly bool isService;

        PendingIntent(Android.Content.Context context, int requestCode, Intent intent, PendingIntentFlags flags, bool isService)
        {
            this.context = context;
            this.isService = isService;
            RequestCode = requestCode;
            Intent = intent;
            Flags = flags;
        }

        public int RequestCode { get; }
        public Intent Intent { get; }
        public PendingIntentFlags Flags { get; }

        /// <summary>
        /// Each call builds a new object and Flags are only stored. Android returns the existing
        /// PendingIntent for an equal intent and request code, and with UpdateCurrent it replaces
        /// that intent's extras.
        /// </summary>
        public static PendingIntent GetActivity(Android.Content.Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, requestCode, intent, flags, false);
        }

        public static PendingIntent GetService(Android.Content.Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, requestCode, intent, flags, true);
        }

        public void Send()
        {
            if (isService) context.StartService(Intent);
            else context.StartActivity(Intent);
        }
    }

    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4 }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();
        readonly Dictionary<int, Notification> posted = new Dictionary<int, Notification>();

        internal NotificationManager()
        {
        }

        // The notifications shown now, by id.
        public IReadOnlyDictionary<int, Notification> Posted
        {
            get { lock (posted) return new Dictionary<int, Notification>(posted); }
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (channels) channels[channel.Id] = channel;
        }

        public NotificationChannel GetNotificationChannel(string channelId)
        {
            NotificationChannel channel;
            lock (channels) return channels.TryGetValue(channelId, out channel) ? channel : null;
        }

        public void Notify(int id, Notification notification)
        {
            // The notification is posted even if its ChannelId names no created channel; Android
            // does not show such a notification once channels are in use.
            lock (posted) posted[id] = notification;
        }

        public void Cancel(int id)
        {
            lock (posted) posted.Remove(id);
        }
    }

    public class Notification : Java.Lang.Object
    {
        Notification()
        {
        }

        public string ContentTitle { get; private set; }
        public string ContentText { get; private set; }
        public int SmallIcon { get; private set; }
        public bool Ongoing { get; private set; }
        public string ChannelId { get; private set; }
        public List<Action> Actions { get; } = new List<Action>();

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Android.Content.Context context)
            {
            }

            public Builder SetContentTitle(string title) { notification.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { notification.ContentText = text; return this; }
            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetOngoing(bool ongoing) { notification.Ongoing = ongoing; return this; }
            public Builder SetChannelId(string channelId) { notification.ChannelId = channelId; return this; }
            public Builder AddAction(Action action) { notification.Actions.Add(action); return this; }

            public Notification Build()
            {
                // Every call returns the same object, so later setter calls change notifications
                // already built. Android's Build makes a new Notification each time.
                return notification;
            }
        }

        public class Action : Java.Lang.Object
        {
            Action(int icon, string title, PendingIntent intent)
            {
                Icon = icon;
                Title = title;
                ActionIntent = intent;
            }

            public int Icon { get; }
            public string Title { get; }
            public PendingIntent ActionIntent { get; }

            public class Builder : Java.Lang.Object
            {
                readonly Action action;

                public Builder(int icon, string title, PendingIntent intent)
                {
                    action = new Action(icon, title, intent);
                }

                public Action Build()
                {
                    return action;
                }
            }
        }
    }

    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

    public class ProgressDialog : Java.Lang.Object
    {
        public ProgressDialog(Android.Content.Context context, int theme)
        {
            Theme = theme;
        }

        public int Theme { get; }
        public bool Indeterminate { get; set; }
        public string Message { get; private set; }
        public ProgressDialogStyle Style { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public bool IsShowing { get; private set; }

        public void SetMessage(string message) { Message = message; }
        public void SetProgressStyle(ProgressDialogStyle style) { Style = style; }
        public void SetCancelable(bool flag) { Cancelable = flag; }
        /// <summary>
        /// Show and Hide only flip IsShowing; nothing is drawn.
        /// </summary>
        public void Show() { IsShowing = true; }
        public void Hide() { IsShowing = false; }
    }
}
