using System;
using System.Collections;
using Newtonsoft.Json.Linq;

namespace Elvobex.Presentation.WPF.Shell.Code.Extentions
{
    /// <summary>
    /// Reading the HTTP messages' fields and writing their responses (Http/*Message.cs, HttpMessageProcessor).
    /// </summary>
    public static class NFHttpMessageExtensions
    {
        /// <summary>
        /// The field's value as T, or T's default where the message leaves it out. JSON numbers
        /// arrive as long or double, so they are converted to T.
        /// </summary>
        public static T GetValueOrDefault<T>(this Hashtable Message, string Key)
        {
            var value = Message[Key];
            if (value == null)
                return default(T);
            if (value is T typed)
                return typed;
            return (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// The response as a JSON object, which the listener writes out as it is.
        /// </summary>
        public static JObject ToJson(this object Response)
        {
            return JObject.FromObject(Response);
        }
    }
}
