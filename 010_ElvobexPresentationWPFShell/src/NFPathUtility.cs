using System;
using System.IO;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The Manager's folders, without a trailing separator (callers append @"\...").
    /// </summary>
    public static class NFPathUtility
    {
        /// <summary>
        /// The folder the program runs from.
        /// </summary>
        public static string AppCutPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }

        public static string TempPath
        {
            get { return Path.GetTempPath().TrimEnd('\\', '/'); }
        }
    }
}
