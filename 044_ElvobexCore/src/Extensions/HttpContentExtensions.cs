/*
 * Deserializes an HTTP body read as a string from JSON into a requested type.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Elvobex.Core.Extensions
{
    public static class HttpContentExtensions
    {
        /// <summary>
        /// Without settings, the JSON is read with camelCase property names, type names and
        /// reference loops ignored, and dates parsed as DateTimeOffset; settings passed in are used
        /// as given, with none of these defaults merged in.
        /// </summary>
        public static async Task<T> ReadAsJsonAsync<T>(this HttpContent content, JsonSerializerSettings jsonSerializerSettings = null)
        {
            if (jsonSerializerSettings == null)
            {
                jsonSerializerSettings = new JsonSerializerSettings
                {
                    Formatting = Formatting.None, MaxDepth = null, ContractResolver = new CamelCasePropertyNamesContractResolver(), TypeNameHandling = TypeNameHandling.None, ReferenceLoopHandling = ReferenceLoopHandling.Ignore, DateParseHandling = DateParseHandling.DateTimeOffset
                };
            }

            var json = await content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<T>(json, jsonSerializerSettings);
        }
    }
}
