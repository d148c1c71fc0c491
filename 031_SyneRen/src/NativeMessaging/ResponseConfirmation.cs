using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NativeMessaging
{
    /// <summary>
    /// Confirmation Message back to Chrome. Send by the host application.
    /// Will contain the JOBject since we have no information about the specific type of a message.
    /// </summary>
    internal class ResponseConfirmation
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("data")]
        public JObject Data { get; set; }

        public ResponseConfirmation(JObject data)
        {
            // A null Data is serialized as "data": null.
            Data = data;
            Message = "Confirmation of received data";
        }

        public JObject GetJObject()
        {
            // Round-trips through a JSON string so the JsonProperty names ("message", "data")
            // become the JObject keys.
            return JsonConvert.DeserializeObject<JObject>(JsonConvert.SerializeObject(this));
        }
    }
}
