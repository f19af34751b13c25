/*
 * Background service: start, server address with polling delay, current waiter id, and a
 * started-event delegate.
 */
namespace OsIndependentGuiLib
{
    public interface I_NeoBackGroundService
    {
        delegate void ServiceStartedEventHandler(I_NeoBackGroundService sender);

        void Start();
        void SetCurrentServerAdress(string serverAdress, long PollingDelay);
        void SetCurrentWaiterId(int id);
    }
}
