/*
 * Deep-copies an object by writing it with DataContractSerializer into memory and reading it back,
 * so only data contract members survive and T must be serializable.
 */
using System.IO;
using System.Runtime.Serialization;

namespace Elvobex.Core.Extensions
{
    public static class ObjectExtensions
    {
        public static T DeepClone<T>(this T source)
        {
            var dcs = new DataContractSerializer(typeof(T));
            using (var ms = new MemoryStream())
            {
                dcs.WriteObject(ms, source);
                ms.Seek(0L, SeekOrigin.Begin);
                return (T)dcs.ReadObject(ms);
            }
        }
    }
}
