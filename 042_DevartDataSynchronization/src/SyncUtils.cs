/*
 * Converts a value of type T to XML text with XmlSerializer and parses such text back into a T.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Devart.Data.Synchronization
{
	internal static class SyncUtils
	{
		public static string SerializeObject<T>(T value)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings xws = new XmlWriterSettings();
			// A writer over a StringBuilder would otherwise emit a declaration naming UTF-16, so
			// leaving it out keeps only the element markup.
			xws.OmitXmlDeclaration = true;
			XmlWriter tw = XmlWriter.Create(sb, xws);
			serializer.Serialize(tw, value);
			return sb.ToString();
		}

		public static T DeserializeObject<T>(string value)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			return (T)serializer.Deserialize(new StringReader(value));
		}
	}
}
