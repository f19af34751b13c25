/*
 * Newtonsoft.Json envelope holding a result code, a message and the notifications list. The list
 * keeps its empty initial value when that key is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UniversalPosWrapper
{
    public class WaiterCallMessageAnswerClass
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "notifications")]
        public List<WaiterCallMessageClass> MessageList { get; set;} = new List<WaiterCallMessageClass>();

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; } = "";
    }
}
