using System;
using System.Runtime.InteropServices;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Helpers of the Manager's unhandled exception handlers.
    /// </summary>
    public static class ManagerUtil
    {
        /// <summary>
        /// True for an exception of managed code; false for one that native code (COM, SEH) raised.
        /// </summary>
        public static bool IsCLRException(Exception Ex)
        {
            return Ex != null && !(Ex is ExternalException);
        }
    }
}
