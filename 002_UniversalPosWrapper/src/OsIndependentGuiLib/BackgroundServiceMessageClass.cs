/*
 * A typed message with a string payload, shaped for JSON. The enum is skipped in serialization and
 * travels by name through MessageTypeString, and unparsable names are read back as undefined.
 */
using System;
using TCoreLib;

namespace OsIndependentGuiLib
{
    [Serializable]
    public class BackgroundServiceMessageClass
    {
        [Newtonsoft.Json.JsonIgnore]
        public PossibleMessageTypes MessageType { get; set; }
        public string MessageTypeString
        {
            get => MessageType.ToString();
            set => MessageType = TConvertClass.ToEnum<PossibleMessageTypes>(value, PossibleMessageTypes.undefined, true);
        }
        public string PayLoad { get; set; } = "";
        public enum PossibleMessageTypes
        {
            undefined, TimerElapsed, WaiterChanged, SetServerAdress, WaitercallReceived
        }
    }
}
