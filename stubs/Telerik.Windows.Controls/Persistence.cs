// Stand-in for Telerik UI for WPF (persistence framework): PersistenceManager saves the custom properties
// that the registered ICustomPropertyProvider of an object's type provides to an XML stream, and restores
// them from it; only the members the parts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Telerik.Windows.Persistence.Services;

namespace Telerik.Windows.Persistence.Services
{
    public interface IPersistenceProvider { }

    public interface ICustomPropertyProvider : IPersistenceProvider
    {
        CustomPropertyInfo[] GetCustomProperties();
        void InitializeObject(object context);
        object InitializeValue(CustomPropertyInfo customPropertyInfo, object context);
        object ProvideValue(CustomPropertyInfo customPropertyInfo, object context);
        void RestoreValue(CustomPropertyInfo customPropertyInfo, object context, object value);
    }

    public class CustomPropertyInfo
    {
        public CustomPropertyInfo(string name, Type propertyType)
        {
            Name = name;
            PropertyType = propertyType;
        }

        public string Name { get; private set; }
        public Type PropertyType { get; private set; }
    }

    /// <summary>The providers registered per type, found for an object by its type or a base type.</summary>
    public static class ServiceProvider
    {
        private static readonly Dictionary<Type, IPersistenceProvider> _Providers = new Dictionary<Type, IPersistenceProvider>();

        public static void RegisterPersistenceProvider<T>(Type type, IPersistenceProvider provider) where T : IPersistenceProvider
        {
            lock (_Providers)
                _Providers[type] = provider;
        }

        public static void UnregisterPersistenceProvider<T>(Type type) where T : IPersistenceProvider
        {
            lock (_Providers)
                _Providers.Remove(type);
        }

        public static T GetPersistenceProvider<T>(Type type) where T : class, IPersistenceProvider
        {
            lock (_Providers)
            {
                for (Type current = type; current != null; current = current.BaseType)
                {
                    IPersistenceProvider provider;
                    if (_Providers.TryGetValue(current, out provider) && provider is T)
                        return (T)provider;
                }
            }
            return null;
        }
    }
}

namespace Telerik.Windows.Persistence.Core { internal static class NamespaceMarker { } }

namespace Telerik.Windows.Persistence.Storage { internal static class NamespaceMarker { } }

namespace Telerik.Windows.Persistence
{
    public class PersistenceManager
    {
        /// <summary>
        /// AllowCrossVersion is stored but never read by Save or Load in this stub; in Telerik it
        /// lets Load accept data saved under a different Telerik assembly version.
        /// </summary>
        public bool AllowCrossVersion { get; set; }

        /// <summary>Writes the custom properties of the object to a new stream, positioned at its start.</summary>
        public Stream Save(object obj)
        {
            var root = new XElement("Persistence");
            var provider = ServiceProvider.GetPersistenceProvider<ICustomPropertyProvider>(obj.GetType());
            if (provider != null)
            {
                foreach (CustomPropertyInfo property in provider.GetCustomProperties())
                {
                    object value = provider.ProvideValue(property, obj);
                    if (value == null)
                        continue;
                    var serializer = new DataContractSerializer(property.PropertyType);
                    var element = new XElement("Property", new XAttribute("Name", property.Name));
                    using (XmlWriter writer = element.CreateWriter())
                        serializer.WriteObject(writer, value);
                    root.Add(element);
                }
            }
            var stream = new MemoryStream();
            root.Save(stream);
            stream.Position = 0;
            return stream;
        }

        /// <summary>Restores the custom properties saved in the stream onto the object.</summary>
        public void Load(object obj, Stream stream)
        {
            var provider = ServiceProvider.GetPersistenceProvider<ICustomPropertyProvider>(obj.GetType());
            XElement root = XElement.Load(stream);
            if (provider == null)
                return;
            provider.InitializeObject(obj);
            foreach (CustomPropertyInfo property in provider.GetCustomProperties())
            {
                XElement element = root.Elements("Property").FirstOrDefault(e => (string)e.Attribute("Name") == property.Name);
                object value = provider.InitializeValue(property, obj);
                if (element != null && element.HasElements)
                {
                    var serializer = new DataContractSerializer(property.PropertyType);
                    using (XmlReader reader = element.Elements().First().CreateReader())
                        value = serializer.ReadObject(reader);
                }
                provider.RestoreValue(property, obj, value);
            }
        }
    }
}
