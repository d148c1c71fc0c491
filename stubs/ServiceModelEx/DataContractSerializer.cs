// Stand-in for ServiceModelEx's DataContractSerializer<T>: the typed face of System.Runtime.Serialization's serializer.
namespace ServiceModelEx
{
    using System.Runtime.Serialization;
    using System.Xml;

    public class DataContractSerializer<T>
    {
        private readonly DataContractSerializer _Serializer = new DataContractSerializer(typeof(T));

        public T ReadObject(XmlReader reader)
        {
            return (T)_Serializer.ReadObject(reader);
        }

        public void WriteObject(XmlWriter writer, T graph)
        {
            _Serializer.WriteObject(writer, graph);
        }
    }
}
