// Stand-in for WPFLocalizeExtension's LocalizeDictionary: looks a key up in the resource
// dictionary (a compiled .resx) of a named assembly through System.Resources.ResourceManager.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace WPFLocalizeExtension.Engine
{
    public class LocalizeDictionary
    {
        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        /// <summary>
        /// Returns the resource Key of the dictionary Dictionary (a resource named
        /// "*.Dictionary.resources") in the assembly named Assembly, or null when the assembly,
        /// the dictionary or the key is not there.
        /// </summary>
        public object GetLocalizedObject(string Assembly, string Dictionary, string Key, CultureInfo Culture)
        {
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == Assembly);
            if (assembly == null)
            {
                try
                {
                    assembly = System.Reflection.Assembly.Load(new AssemblyName(Assembly));
                }
                catch (Exception)
                {
                    return null;
                }
            }

            string resourceName = assembly.GetManifestResourceNames().FirstOrDefault(n => n == Dictionary + ".resources" || n.EndsWith("." + Dictionary + ".resources", StringComparison.Ordinal));
            if (resourceName == null)
            {
                return null;
            }

            var manager = new ResourceManager(resourceName.Substring(0, resourceName.Length - ".resources".Length), assembly);
            return manager.GetObject(Key, Culture);
        }
    }
}
