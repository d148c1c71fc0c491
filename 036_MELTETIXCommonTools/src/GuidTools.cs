using System;

namespace MELTETIX.Common.Tools
{
    public static class GuidTools
    {
        // Source:https://stackoverflow.com/questions/24654079/how-can-i-insert-a-guid-into-a-temp-table
        // Sequential Comb overwrites part of the last segment of the Guid
        // with bytes of the current system ticks.
        public static Guid CreateGuidComb()
        {
            byte[] lTimeArray = BitConverter.GetBytes(DateTime.Now.Ticks);
            byte[] lGuidArray = Guid.NewGuid().ToByteArray();
            if (BitConverter.IsLittleEndian)
                Array.Reverse(lTimeArray);
            // Copies six bytes from index 1 of the big-endian 8-byte tick value into guid bytes 10 to 15. All
            // other guid bytes stay random.
            Array.Copy(lTimeArray, 1, lGuidArray, lGuidArray.Length - 6, 6);
            return new Guid(lGuidArray);
        }
    }
}
