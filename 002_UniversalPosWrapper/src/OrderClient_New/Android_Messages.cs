/*
 * Broadcasts a text inside the app under the extra key broadcast_message, on the action string
 * that Android_MainEngine's registered receiver listens for.
 */
using Android.Content;
using Android.Support.V4.Content;

namespace OrderClient_New
{
    public static class Android_Messages
    {
        public static void SendMessage(Context context, string msg)
        {
            Intent intent = new Intent("MatrixNeo.BackGroundService.Notification.Message");
            intent.PutExtra("broadcast_message", msg);
            LocalBroadcastManager.GetInstance((context)).SendBroadcast(intent);
        }
    }
}
