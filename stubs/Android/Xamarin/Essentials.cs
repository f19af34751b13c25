// Stand-in for Xamarin.Essentials on the Android host: display, battery, flashlight and connectivity state that the
// host sets (the display is the Android stand-in's DisplayMetrics; setting Connectivity.NetworkAccess raises
// ConnectivityChanged).
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo
        {
            get
            {
                Android.Util.DisplayMetrics metrics = Android.App.Application.Context.Resources.DisplayMetrics;
                return new DisplayInfo(metrics.WidthPixels, metrics.HeightPixels, metrics.Density);
            }
            // Xamarin.Essentials has only a getter; this setter changes the shared DisplayMetrics,
            // which View sizes also read.
            set
            {
                Android.Util.DisplayMetrics metrics = Android.App.Application.Context.Resources.DisplayMetrics;
                metrics.WidthPixels = (int)value.Width;
                metrics.HeightPixels = (int)value.Height;
                metrics.Density = (float)value.Density;
            }
        }
    }

    public enum BatteryState { Unknown, Charging, Discharging, Full, NotCharging, NotPresent }

    public static class Battery
    {
        public static double ChargeLevel { get; set; } = 1.0;
        public static BatteryState State { get; set; } = BatteryState.Unknown;
    }

    public static class Flashlight
    {
        public static bool IsOn { get; private set; }

        public static Task TurnOnAsync()
        {
            IsOn = true;
            return Task.CompletedTask;
        }

        public static Task TurnOffAsync()
        {
            IsOn = false;
            return Task.CompletedTask;
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message)
        {
        }
    }

    public enum NetworkAccess { Unknown = 0, None = 1, Local = 2, ConstrainedInternet = 3, Internet = 4 }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        static NetworkAccess access = NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public static NetworkAccess NetworkAccess
        {
            get { return access; }
            set
            {
                if (access == value) return;
                access = value;
                ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(value));
            }
        }
    }
}
