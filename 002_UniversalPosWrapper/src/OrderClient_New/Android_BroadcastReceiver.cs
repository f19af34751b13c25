/*
 * Receives Android broadcasts whose "broadcast_message" extra holds a JSON
 * BackgroundServiceMessageClass and turns each one into a .NET event. OnReceive deserializes the
 * message, switches on its MessageType, parses the PayLoad as that type needs, and raises the
 * matching event. A message type with no case is ignored, and an event with no subscriber is
 * skipped by the null-conditional Invoke.
 */
using Android.Bluetooth;
using Android.Content;
using Newtonsoft.Json;
using OsIndependentGuiLib;
using ZXing;
using UniversalPosWrapper;
using TCoreLib;

namespace OrderClient_New;

public class Android_BroadcastReceiver : Android.Content.BroadcastReceiver
{
    public delegate void TimerElpasedEventHandler();
    public delegate void WaiterIdChangedEventHandler(int id);
    public delegate void ServerAdressChangedEventHandler(string serverAdress, long pollingdelay);
    public delegate void WaiterCallMessageReceivedEventHandler(WaiterCallMessageAnswerClass waiterCallMessage);

    /// <summary>
    /// Raised from OnReceive on whatever thread Android delivers the broadcast on; subscribers that
    /// touch the UI must marshal themselves.
    /// </summary>
    public event TimerElpasedEventHandler TimerElpased;
    public event WaiterIdChangedEventHandler WaiterIdChanged;
    public event ServerAdressChangedEventHandler ServerAdressChanged;
    public event WaiterCallMessageReceivedEventHandler WaiterCallMessageReceived;

    public override void OnReceive(Context context, Intent intent)
    {
        // A missing extra becomes "", which JsonConvert deserializes to null, so the MessageType
        // access throws and the catch below logs it.
        string StringMessage = intent.GetStringExtra("broadcast_message") ?? "";

        try
        {
            BackgroundServiceMessageClass BackGroundMessage = JsonConvert.DeserializeObject<BackgroundServiceMessageClass>(StringMessage);

            switch (BackGroundMessage.MessageType)
            {
                case BackgroundServiceMessageClass.PossibleMessageTypes.TimerElapsed:
                    TimerElpased?.Invoke();
                    break;

                case BackgroundServiceMessageClass.PossibleMessageTypes.WaiterChanged:

                    // The payload is the waiter id as text, converted by
                    // TConvertClass.StringToInt.
                    int waiterid = TConvertClass.StringToInt(BackGroundMessage.PayLoad);

                    WaiterIdChanged?.Invoke(waiterid);
                    break;

                case BackgroundServiceMessageClass.PossibleMessageTypes.SetServerAdress:

                    // The payload carries the server address and polling delay with "§" between
                    // them; VorKomma and NachKomma each get the payload and that separator, and
                    // the second result goes through StringToLong.
                    string serverAdress = TConvertClass.VorKomma(BackGroundMessage.PayLoad, "§");
                    long pollingdelay = TConvertClass.StringToLong(TConvertClass.NachKomma(BackGroundMessage.PayLoad, "§"));

                    ServerAdressChanged?.Invoke(serverAdress, pollingdelay);
                    break;

                case BackgroundServiceMessageClass.PossibleMessageTypes.WaitercallReceived:

                    // Here the payload is itself a JSON document, deserialized a second time into
                    // WaiterCallMessageAnswerClass.
                    WaiterCallMessageAnswerClass waiterCallMessage = JsonConvert.DeserializeObject<WaiterCallMessageAnswerClass>(BackGroundMessage.PayLoad);

                    WaiterCallMessageReceived?.Invoke(waiterCallMessage);
                    break;
            }
        }
        catch (System.Exception ex)
        {
            // Parse errors and exceptions thrown by event subscribers are logged here and not
            // rethrown, so OnReceive returns normally.
            TCoreLib.TLog.ErrorException("Android_BroadcastReceiver OnReceive", ex);
        }
    }
}
