using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace Elvobex.BusinessLayer.ApplicationServices.Streaming
{
    /// <summary>
    /// An object's JSON, as the client services read it back (Newtonsoft's JsonSerializer), to be read from the start
    /// as a stream.
    /// </summary>
    public class ObjectSerializerStream<T> : MemoryStream
    {
        public ObjectSerializerStream(T Value)
        {
            using (var writer = new StreamWriter(this, new UTF8Encoding(false), 1024, true))
                new JsonSerializer().Serialize(writer, Value);
            Position = 0;
        }
    }
}
