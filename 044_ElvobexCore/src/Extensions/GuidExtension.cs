using System;

namespace Elvobex.Core.Extensions
{
    public static class GuidExtension
    {
        public static Guid Comb(this Guid guid)
        {
            var array = BitConverter.GetBytes(DateTime.Now.Ticks);
            var array2 = guid.ToByteArray();
            Array.Copy(array, array.Length - 7, array2, array2.Length - 7, 6);
            return new Guid(array2);
        }
    }
}
