using System.Diagnostics;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Process events of the Manager, written to the trace listeners.
    /// </summary>
    public static class EtwLogging
    {
        public static void WriteProcessStartEvent(string Name, string Arguments, string Data, int EventId)
        {
            Trace.WriteLine(string.Format("{0} ({1}) pid {2} {3} {4}", Name, EventId, Process.GetCurrentProcess().Id, Arguments, Data), "EtwLogging");
        }
    }
}
