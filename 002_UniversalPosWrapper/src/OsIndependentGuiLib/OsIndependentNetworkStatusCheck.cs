/*
 * Abstract network-state source: subclasses report the current connection level on request and
 * call EmitNetworkConnectionStateChanged to notify subscribers of changes.
 */
namespace OsIndependentGuiLib
{
    public abstract class OsIndependentNetworkStatusCheck
    {
        /// <summary>
        /// Undefined is the last member, so a default-initialised value of this enum is None rather
        /// than Undefined.
        /// </summary>
        public enum NetworkConnection
        {
            None,
            Local,
            LimitedInternet,
            Internet,
            Undefined
        }

        public delegate void NetworkConnectionStateChangedEventHandler(NetworkConnection connectionState);
        public event NetworkConnectionStateChangedEventHandler NetworkConnectionStateChanged;

        public void EmitNetworkConnectionStateChanged(NetworkConnection connectionState)
        {
            // Event bei änderung ausloesen wenn gewünscht
            if (NetworkConnectionStateChanged != null)
            {
                NetworkConnectionStateChanged(connectionState);
            }
        }

        public abstract NetworkConnection GetNetworkConnectionState();
    }
}
