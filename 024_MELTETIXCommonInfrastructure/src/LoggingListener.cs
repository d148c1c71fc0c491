/*
 * Display names of four trace listeners: an event-log listener and an XML trace-file listener for
 * each of the Manager and the Engine.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct LoggingListener
    {
        public const string EventLogManager = "MELTETIX Manager Event Log Trace Listener";
        public const string EventLogEngine = "MELTETIX Engine Event Log Trace Listener";
        public const string XmlTraceFileManager = "MELTETIX Manager XML Trace Listener";
        public const string XmlTraceFileEngine = "MELTETIX Engine XML Trace Listener";
    }
}
