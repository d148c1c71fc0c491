/*
 * Turns a Guid into a comb Guid by stamping part of the local clock's tick count into its last
 * bytes.
 */
using System;

namespace Elvobex.Core.Extensions
{
    public static class GuidExtension
    {
        public static Guid Comb(this Guid guid)
        {
            var timestampBytes = BitConverter.GetBytes(DateTime.Now.Ticks);
            var guidBytes = guid.ToByteArray();
            if (BitConverter.IsLittleEndian)
                Array.Reverse(timestampBytes);
            // Bytes 1 to 6 of the big-endian tick count overwrite the last six of the sixteen Guid
            // bytes.
            Array.Copy(timestampBytes, 1, guidBytes, guidBytes.Length - 6, 6);
            return new Guid(guidBytes);
        }
    }
}
