using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace Elvobex.Presentation.Plugin.Office.Http
{
    /// <summary>
    /// A request body holding the message as JSON; the property names become the field names and
    /// enums go as their numbers.
    /// </summary>
    internal class JsonContent : StringContent
    {
        public JsonContent(object message)
            : base(JsonConvert.SerializeObject(message), Encoding.UTF8, "application/json")
        {
        }
    }
}
