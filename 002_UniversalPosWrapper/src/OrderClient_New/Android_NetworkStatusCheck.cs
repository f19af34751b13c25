/*
 * Maps Xamarin.Essentials connectivity onto the app's NetworkConnection values and raises the base
 * class's change notification. Listening starts in the constructor. A direct query and a
 * connectivity event both pass through the same mapping method.
 */
namespace OrderClient_New
{
    using System;

    using Android;
    using Android.Content;
    using Android.Net;
    using Android.Provider;
    using OsIndependentGuiLib;
    using static OsIndependentGuiLib.OsIndependentNetworkStatusCheck;

    public class Android_NetworkStatusCheck : OsIndependentNetworkStatusCheck
    {
        public Android_NetworkStatusCheck ()
        {
            Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Reads the current access level on demand. If reading or mapping throws, the error is
        /// logged and Undefined is returned.
        /// </summary>
        public override NetworkConnection GetNetworkConnectionState()
        {
            var retValue = NetworkConnection.Undefined;

            try
            {
                var access = Xamarin.Essentials.Connectivity.NetworkAccess;
                retValue= NetworkAccessToNetworkConnection(access);

            }
            catch (System.Exception exc)
            {
                TCoreLib.TLog.ErrorException("GetNetworkConnectionState", exc);
            }

            return retValue;
        }

        /// <summary>
        /// Maps one Essentials value, for example ConstrainedInternet to LimitedInternet. Any value
        /// not listed, such as Unknown, becomes Undefined. The method raises
        /// EmitNetworkConnectionStateChanged itself, so every query also notifies listeners.
        /// </summary>
        NetworkConnection NetworkAccessToNetworkConnection(Xamarin.Essentials.NetworkAccess access)
        {
            var retValue = NetworkConnection.Undefined;

            try
            {
                switch (access)
                {
                    case Xamarin.Essentials.NetworkAccess.ConstrainedInternet:
                        retValue = NetworkConnection.LimitedInternet;
                        break;
                    case Xamarin.Essentials.NetworkAccess.Internet:
                        retValue = NetworkConnection.Internet;
                        break;
                    case Xamarin.Essentials.NetworkAccess.Local:
                        retValue = NetworkConnection.Local;
                        break;
                    case Xamarin.Essentials.NetworkAccess.None:
                        retValue = NetworkConnection.None;
                        break;
                    default:
                        retValue = NetworkConnection.Undefined;
                        break;
                }

                EmitNetworkConnectionStateChanged(retValue);
            }
            catch (System.Exception exc)
            {
                TCoreLib.TLog.ErrorException("Connectivity_ConnectivityChanged", exc);
            }

            return retValue;
        }
        void Connectivity_ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            try
            {
                var retValue = NetworkAccessToNetworkConnection(e.NetworkAccess);
                // The mapping call has already raised the state once, so each connectivity event
                // raises the same value twice.
                EmitNetworkConnectionStateChanged(retValue);


            }
            catch (System.Exception exc)
            {
                TCoreLib.TLog.ErrorException("Connectivity_ConnectivityChanged", exc);
            }
        }

    }

}
