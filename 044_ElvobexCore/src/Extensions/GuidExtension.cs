using System;

namespace Elvobex.Core.Extensions
{
    public static class GuidExtension
    {
        public static Guid Comb(this Guid guid)
        {
            var array = BitConverter.GetBytes(DateTime.Now.Ticks);
            var array2 = guid.ToByteArray();
            if (BitConverter.IsLittleEndian)
                Array.Reverse(array);
            Array.Copy(array, 1, array2, array2.Length - 6, 6);
            return new Guid(array2);
        }
    }
}
