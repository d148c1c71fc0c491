using System.IO;
using System.Xml.Serialization;

namespace Elvobex.BusinessLayer.ApplicationServices.Streaming
{
    /// <summary>
    /// An object's XML, as XmlSerializer writes it, to be read from the start as a stream.
    /// </summary>
    public class ObjectSerializerStream<T> : MemoryStream
    {
        public ObjectSerializerStream(T Value)
        {
            new XmlSerializer(typeof(T)).Serialize(this, Value);
            Position = 0;
        }
    }
}
