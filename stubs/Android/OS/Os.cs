// Stand-in for the Android platform (host): Android.OS (Build, Handler, Vibrator, Bundle, IBinder, IParcelable),
// Android.Util, Android.Provider.Settings, Android.Net.Uri and the framework resource ids (class Android.Resource).
// Build.VERSION.SdkInt is settable by the host and stays a real Android API level. A Handler runs posted
// actions on timers, one at a time per Looper; a HandlerThread's Looper takes no more posts once it quits.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Android
{
    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int StatePressed = 0x010100a7;
        }

        public sealed class Drawable
        {
            public const int IcMediaPause = 0x01080023;
        }

        public sealed class Style
        {
            public const int ThemeDialog = 0x0103000b;
        }
    }
}

namespace Android.OS
{
    public interface IParcelable
    {
    }

    public interface IBinder
    {
    }

    public sealed class Bundle : Java.Lang.Object
    {
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33, UpsideDownCake = 34
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Tiramisu;
        }
    }

    public class Vibrator : Java.Lang.Object
    {
        internal Vibrator()
        {
        }

        // Milliseconds vibrated so far (no motor here).
        public long VibratedMilliseconds { get; private set; }

        public void Vibrate(long milliseconds)
        {
            VibratedMilliseconds += milliseconds;
        }
    }

    public class Looper : Java.Lang.Object
    {
        internal bool Quitting;
    }

    public class HandlerThread : Java.Lang.Object
    {
        public HandlerThread(string name)
        {
        }

        public Looper Looper { get; private set; }

        /// <summary>
        /// Start creates only a Looper and no thread, so actions posted to it run on thread-pool
        /// timer threads, one at a time under a lock on the Looper, instead of on a thread of their
        /// own as on Android.
        /// </summary>
        public void Start()
        {
            Looper = new Looper();
        }

        /// <summary>
        /// Unlike Android, which still runs messages already due but drops later delayed ones, this
        /// only refuses new posts: timers already scheduled still fire and run their actions.
        /// </summary>
        public bool QuitSafely()
        {
            Looper.Quitting = true;
            return true;
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly List<KeyValuePair<Action, Timer>> pending = new List<KeyValuePair<Action, Timer>>();
        readonly Looper looper;

        /// <summary>
        /// Android's parameterless Handler binds to the calling thread's Looper and throws if it
        /// has none; this stub gives each such Handler a fresh Looper, so two of them never
        /// serialise against each other.
        /// </summary>
        public Handler() : this(new Looper())
        {
        }

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        public bool Post(Action action)
        {
            return PostDelayed(action, 0);
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            if (looper.Quitting) return false;
            Timer timer = null;
            timer = new Timer(state => Run(action, timer));
            lock (pending) pending.Add(new KeyValuePair<Action, Timer>(action, timer));
            timer.Change(Math.Max(0, delayMillis), Timeout.Infinite);
            return true;
        }

        public void RemoveCallbacks(Action action)
        {
            lock (pending)
            {
                foreach (KeyValuePair<Action, Timer> entry in pending.FindAll(p => p.Key == action)) entry.Value.Dispose();
                pending.RemoveAll(p => p.Key == action);
            }
        }

        void Run(Action action, Timer timer)
        {
            lock (pending)
            {
                if (pending.RemoveAll(p => p.Value == timer) == 0) return;
            }
            timer.Dispose();
            lock (looper) action();
        }
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    public enum LogPriority { Verbose = 2, Debug = 3, Info = 4, Warn = 5, Error = 6, Assert = 7 }

    // The display; the host may set its values.
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1280;
        public int HeightPixels { get; set; } = 800;
        public float Density { get; set; } = 1;
        public float ScaledDensity { get; set; } = 1;
        public float Xdpi { get; set; } = 160;
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi / 72;
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
                default: return value;
            }
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionWifiSettings = "android.settings.WIFI_SETTINGS";
        public const string ActionBluetoothSettings = "android.settings.BLUETOOTH_SETTINGS";
    }
}

namespace Android.Net
{
    // A URI string; BuildUpon/Builder append query parameters the way Android encodes them.
    public abstract class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString)
        {
            return new StringUri(uriString);
        }

        /// <summary>
        /// The absolute path is pasted in unencoded, unlike Android's Uri.fromFile, which
        /// percent-encodes it, so a space stays a space here.
        /// </summary>
        public static Uri FromFile(Java.IO.File file)
        {
            return new StringUri("file://" + file.AbsolutePath);
        }

        public Builder BuildUpon()
        {
            return new Builder(ToString());
        }

        sealed class StringUri : Uri
        {
            readonly string value;

            public StringUri(string value)
            {
                this.value = value;
            }

            public override string ToString()
            {
                return value;
            }
        }

        public sealed class Builder : Java.Lang.Object
        {
            readonly string start;
            string query;
            readonly string fragment;

            internal Builder(string uri)
            {
                int hash = uri.IndexOf('#');
                if (hash >= 0)
                {
                    fragment = uri.Substring(hash + 1);
                    uri = uri.Substring(0, hash);
                }
                int question = uri.IndexOf('?');
                if (question >= 0)
                {
                    query = uri.Substring(question + 1);
                    uri = uri.Substring(0, question);
                }
                start = uri;
            }

            public Builder AppendQueryParameter(string key, string value)
            {
                string pair = Encode(key) + "=" + Encode(value);
                query = string.IsNullOrEmpty(query) ? pair : query + "&" + pair;
                return this;
            }

            public Uri Build()
            {
                return new StringUri(start + (query != null ? "?" + query : "") + (fragment != null ? "#" + fragment : ""));
            }

            // Letters, digits and "_-!.~'()*" stay, every other UTF-8 byte becomes %XX.
            static string Encode(string s)
            {
                StringBuilder result = new StringBuilder();
                foreach (byte b in Encoding.UTF8.GetBytes(s ?? ""))
                {
                    char c = (char)b;
                    if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "_-!.~'()*".IndexOf(c) >= 0)
                        result.Append(c);
                    else
                        result.Append('%').Append(b.ToString("X2"));
                }
                return result.ToString();
            }
        }
    }
}
