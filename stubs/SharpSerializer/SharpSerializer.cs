// Stand-in for Polenter's SharpSerializer: writes an object to a file and reads it back. The binary mode hands on
// to BinaryFormatter; the XML mode writes the type name (as the settings say) and the object through
// DataContractSerializer.
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

namespace Polenter.Serialization
{
    public class SharpSerializerXmlSettings
    {
        public bool IncludeAssemblyVersionInTypeName { get; set; } = true;
        public bool IncludeCultureInTypeName { get; set; } = true;
        public bool IncludePublicKeyTokenInTypeName { get; set; } = true;
        public AdvancedSharpSerializerXmlSettings AdvancedSettings { get; } = new AdvancedSharpSerializerXmlSettings();
    }

    /// <summary>The root element's name and the attributes whose properties are skipped.</summary>
    public class AdvancedSharpSerializerXmlSettings
    {
        public string RootName { get; set; } = "Root";
        public System.Collections.Generic.IList<Type> AttributesToIgnore { get; } = new System.Collections.Generic.List<Type>();
    }

    public class SharpSerializer
    {
        private readonly bool _Binary;
        private readonly SharpSerializerXmlSettings _XmlSettings;

        public SharpSerializer() : this(false) { }
        public SharpSerializer(bool binarySerialization) { _Binary = binarySerialization; _XmlSettings = new SharpSerializerXmlSettings(); }
        public SharpSerializer(SharpSerializerXmlSettings settings) { _XmlSettings = settings; }

        public void Serialize(object data, string filename)
        {
            using (var Stream = File.Create(filename))
            {
                // Binary mode hands the object to BinaryFormatter, which needs the type to be
                // marked serializable. SharpSerializer writes its own binary format of public
                // properties and needs no such attribute.
                if (_Binary) { new BinaryFormatter().Serialize(Stream, data); return; }
                using (var Writer = XmlWriter.Create(Stream, new XmlWriterSettings { Indent = true }))
                {
                    Writer.WriteStartElement("SharpSerializer");
                    Writer.WriteAttributeString("type", TypeName(data.GetType()));
                    // RootName and AttributesToIgnore are never read here, and the XML is
                    // DataContractSerializer's. SharpSerializer names its root after RootName and
                    // leaves out properties that carry an ignored attribute.
                    new DataContractSerializer(data.GetType()).WriteObject(Writer, data);
                    Writer.WriteEndElement();
                }
            }
        }

        public object Deserialize(string filename)
        {
            using (var Stream = File.OpenRead(filename))
            {
                if (_Binary) return new BinaryFormatter().Deserialize(Stream);
                using (var Reader = XmlReader.Create(Stream))
                {
                    Reader.MoveToContent();
                    Type DataType = Type.GetType(Reader.GetAttribute("type"), true);
                    Reader.ReadStartElement("SharpSerializer");
                    return new DataContractSerializer(DataType).ReadObject(Reader);
                }
            }
        }

        private string TypeName(Type type)
        {
            if (_XmlSettings.IncludeAssemblyVersionInTypeName && _XmlSettings.IncludeCultureInTypeName && _XmlSettings.IncludePublicKeyTokenInTypeName)
                return type.AssemblyQualifiedName;
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }
    }
}
