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
            // Copies six bytes from index 1 of the 8-byte tick value into guid bytes 9 to 14. All
            // other guid bytes stay random.
            Array.Copy(lTimeArray, lTimeArray.Length - 7, lGuidArray, lGuidArray.Length - 7, 6);
            return new Guid(lGuidArray);
        }
    }
}
