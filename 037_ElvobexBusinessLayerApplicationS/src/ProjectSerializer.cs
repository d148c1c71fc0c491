/*
 * Lets XmlSerializer carry an NFProject by handing the element content to a data-contract
 * serializer. The parameterless constructor serves deserialisation, which sets the project in
 * ReadXml.
 */
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Elvobex.Common;
using ServiceModelEx;

namespace Elvobex.BusinessLayer.ApplicationServices
{
    public class ProjectSerializer : IXmlSerializable
    {
        private NFProject project;

        public ProjectSerializer(NFProject project)
        {
            this.project = project;
        }

        public ProjectSerializer()
        {
            this.project = null;
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Consumes the wrapper start and end tags around the data-contract payload. WriteXml
        /// writes none because the XmlSerializer emits the wrapper itself.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            reader.ReadStartElement();
            project = new DataContractSerializer<NFProject>().ReadObject(reader);
            reader.ReadEndElement();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            new DataContractSerializer<NFProject>().WriteObject(writer, project);
        }

        #endregion
    }
}
