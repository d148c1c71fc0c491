using System.Diagnostics;
using System.Resources;
using System.Reflection;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The shell window's trace source.
    /// </summary>
    public static class NFLogHelper
    {
        private static readonly TraceSource _TraceSource = new TraceSource("Elvobex.Presentation.WPF.Shell", SourceLevels.All);

        public static void WriteTraceSource(TraceEventType EventType, string Message)
        {
            _TraceSource.TraceEvent(EventType, 0, Message);
        }
    }

    public static class NFStringResourceHelper
    {
        /// <summary>
        /// The string of a resource file compiled into the assembly, or null where the key is missing.
        /// </summary>
        public static string GetResourceString(string BaseName, Assembly Assembly, string ResourceKey)
        {
            return new ResourceManager(BaseName, Assembly).GetString(ResourceKey);
        }
    }
}
