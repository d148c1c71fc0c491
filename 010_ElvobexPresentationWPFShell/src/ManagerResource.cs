using System;

namespace ManagerResource
{
    /// <summary>
    /// Facts about the running Manager process that its error handling picks files by.
    /// </summary>
    public static class ManagerResource
    {
        /// <summary>
        /// 64 in a 64-bit process, else 32.
        /// </summary>
        public static int CompactFrameWorkBitNumber
        {
            get { return IntPtr.Size * 8; }
        }
    }
}
