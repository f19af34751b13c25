// Stand-in for the Android platform (host): Android.Content (Context, Intent, IntentFilter, BroadcastReceiver),
// Android.Content.PM and Android.Content.Res, and the support library's LocalBroadcastManager.
// One process-wide set of system services, resources and assets; started activities are recorded for the host
// (StartedActivities, ActivityStarted) and an implicit one starts the installed activity whose intent filter takes it;
// started services are created and run here, as Android would.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string VibratorService = "vibrator";
        public const string NotificationService = "notification";
        public const string BluetoothService = "bluetooth";

        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        static readonly Res.Resources resources = new Res.Resources();
        static readonly Res.AssetManager assets = new Res.AssetManager();

        // Every intent passed to StartActivity/StartActivityForResult, in order; ActivityStarted gets the caller, the
        // intent and the request code (-1 for StartActivity).
        public static readonly List<Intent> StartedActivities = new List<Intent>();
        public static event Action<Context, Intent, int> ActivityStarted;

        public virtual Res.Resources Resources
        {
            get { return resources; }
        }

        public virtual Res.AssetManager Assets
        {
            get { return assets; }
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                Java.Lang.Object service;
                if (!services.TryGetValue(name, out service))
                {
                    switch (name)
                    {
                        case VibratorService: service = new Android.OS.Vibrator(); break;
                        case NotificationService: service = new Android.App.NotificationManager(); break;
                        case BluetoothService: service = new Android.Bluetooth.BluetoothManager(); break;
                    }
                    if (service != null) services[name] = service;
                }
                return service;
            }
        }

        public virtual void StartActivity(Intent intent)
        {
            RecordActivity(intent, -1);
        }

        protected void RecordActivity(Intent intent, int requestCode)
        {
            lock (StartedActivities) StartedActivities.Add(intent);
            ActivityStarted?.Invoke(this, intent, requestCode);
            // Only implicit intents start an activity here. An explicit intent (ComponentType set)
            // is recorded but never launched. An intent that no installed filter takes is dropped
            // silently, where Android throws ActivityNotFoundException.
            System.Type target = ResolveActivity(intent);
            if (target != null) Android.App.Activity.Launch(target, intent, this, requestCode);
        }

        // The activities of the installed packages that declare intent filters; an implicit intent starts the first
        // whose filter has its action and its data's scheme (and host, when the filter names one).
        static readonly List<System.Type> installedActivities = new List<System.Type>();

        public static void InstallPackage(System.Reflection.Assembly package)
        {
            lock (installedActivities)
            {
                foreach (System.Type type in package.GetTypes())
                {
                    if (typeof(Android.App.Activity).IsAssignableFrom(type) && !type.IsAbstract && !installedActivities.Contains(type)
                        && type.GetCustomAttributes(typeof(Android.App.IntentFilterAttribute), false).Length > 0)
                        installedActivities.Add(type);
                }
            }
        }

        static System.Type ResolveActivity(Intent intent)
        {
            if (intent.ComponentType != null) return null;
            string data = intent.Data?.ToString() ?? "";
            int colon = data.IndexOf(':');
            string scheme = colon > 0 ? data.Substring(0, colon) : null;
            string host = colon > 0 && data.Substring(colon).StartsWith("://") ? data.Substring(colon + 3).Split('/', '?', '#')[0] : null;
            lock (installedActivities)
            {
                foreach (System.Type type in installedActivities)
                {
                    foreach (Android.App.IntentFilterAttribute filter in type.GetCustomAttributes(typeof(Android.App.IntentFilterAttribute), false))
                    {
                        // Matching ignores categories and the data type. Android also requires the
                        // filter to list every category of the intent, including DEFAULT for an
                        // implicit start.
                        if (Array.IndexOf(filter.Actions, intent.Action) >= 0 && filter.DataScheme == scheme && (filter.DataHost == null || filter.DataHost == host))
                            return type;
                    }
                }
            }
            return null;
        }

        public virtual void StartService(Intent service)
        {
            Android.App.Service.Run(service);
        }

        public virtual void StartForegroundService(Intent service)
        {
            // Behaves exactly as StartService: nothing checks that the service then calls
            // StartForeground, which Android requires soon after the start.
            Android.App.Service.Run(service);
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        ReorderToFront = 0x20000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        // An explicit intent for a class of this process (an Activity or Service type).
        public Intent(Context packageContext, System.Type type)
        {
            ComponentType = type;
        }

        public string Action { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public System.Type ComponentType { get; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, Android.OS.IParcelable value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            object value;
            return extras.TryGetValue(name, out value) ? value as string : null;
        }

        public Android.OS.IParcelable GetParcelableExtra(string name)
        {
            object value;
            return extras.TryGetValue(name, out value) ? value as Android.OS.IParcelable : null;
        }

        public override string ToString()
        {
            return "Intent { act=" + Action + " dat=" + Data + " typ=" + Type + " flg=0x" + ((int)Flags).ToString("x")
                + (ComponentType != null ? " cmp=" + ComponentType.FullName : "") + " }";
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();

        public IntentFilter(string action)
        {
            actions.Add(action);
        }

        public void AddAction(string action)
        {
            actions.Add(action);
        }

        public bool HasAction(string action)
        {
            return action != null && actions.Contains(action);
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Standard = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}

namespace Android.Content.Res
{
    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }

    public class Configuration : Java.Lang.Object
    {
        readonly Android.Util.DisplayMetrics metrics;

        internal Configuration(Android.Util.DisplayMetrics metrics)
        {
            this.metrics = metrics;
        }

        // Follows the display: wider than high is landscape.
        public Orientation Orientation
        {
            get { return metrics.WidthPixels > metrics.HeightPixels ? Orientation.Landscape : Orientation.Portrait; }
        }
    }

    public class Resources : Java.Lang.Object
    {
        internal Resources()
        {
            Configuration = new Configuration(DisplayMetrics);
        }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
        public Configuration Configuration { get; }
    }

    // The app's assets are files under RootDirectory (default: the "Assets" folder beside the program).
    public sealed class AssetManager : Java.Lang.Object
    {
        public static string RootDirectory { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");

        internal AssetManager()
        {
        }

        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(RootDirectory, fileName));
        }
    }
}

namespace Android.Support.V4.Content
{
    using Android.Content;

    // Delivers a broadcast at once, on the sender's thread, to every receiver whose filter has its action.
    public sealed class LocalBroadcastManager : Java.Lang.Object
    {
        static readonly LocalBroadcastManager instance = new LocalBroadcastManager();
        readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();

        LocalBroadcastManager()
        {
        }

        public static LocalBroadcastManager GetInstance(Context context)
        {
            return instance;
        }

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers) receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers) receivers.RemoveAll(r => r.Key == receiver);
        }

        /// <summary>
        /// Receivers run during this call, before it returns. In the support library, SendBroadcast
        /// queues delivery for the main thread, and only SendBroadcastSync delivers at once. Only
        /// the action is matched here, not data or categories.
        /// </summary>
        public bool SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> targets;
            lock (receivers) targets = receivers.FindAll(r => r.Value.HasAction(intent.Action)).ConvertAll(r => r.Key);
            foreach (BroadcastReceiver receiver in targets)
            {
                receiver.OnReceive(Android.App.Application.Context, intent);
            }
            return targets.Count > 0;
        }
    }
}
