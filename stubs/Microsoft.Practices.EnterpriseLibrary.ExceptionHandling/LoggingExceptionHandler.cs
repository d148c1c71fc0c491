// Stand-in for Enterprise Library's logging exception handler (no registry serves Enterprise Library for this code):
// records each handled exception, with its inner exceptions and stack, in the log as an Error entry.
using System;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Instrumentation
{
    public class LoggingExceptionHandler : IExceptionHandler
    {
        private readonly LogWriter logWriter;
        private readonly string category;

        public LoggingExceptionHandler(LogWriter logWriter, string category)
        {
            this.logWriter = logWriter;
            this.category = category;
        }

        public Exception HandleException(Exception exception, Guid handlingInstanceId)
        {
            var entry = new LogEntry { Severity = TraceEventType.Error, Message = "HandlingInstanceID: " + handlingInstanceId + Environment.NewLine + exception };
            entry.Categories.Add(category);
            logWriter.Write(entry);
            return exception;
        }
    }
}
