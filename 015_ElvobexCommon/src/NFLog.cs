using System;
using System.Runtime.ExceptionServices;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Elvobex.Common
{
    /// <summary>
    /// The data services' log: a message to the trace log, and an error logged and reported to the caller.
    /// </summary>
    public static class NFLog
    {
        /// <summary>
        /// Writes the message to the trace log, or to the log writer where no trace manager is handed in.
        /// </summary>
        public static void ToLog(LogWriter LogWriter, TraceManager TraceManager, string Message)
        {
            if (TraceManager != null)
                TraceManager.LogDebug(Message);
            else if (LogWriter != null)
                LogWriter.Write(Message);
        }

        /// <summary>
        /// Missing or incomplete input: reported to the caller as an ArgumentException with the message.
        /// </summary>
        public static void LogExceptionMessageAndReport(string Message)
        {
            throw new ArgumentException(Message);
        }

        /// <summary>
        /// Logs the exception through the Engine's policy and reports it: the policy's replacement, else the exception itself.
        /// </summary>
        public static void LogExceptionMessageAndReport(Exception Exception, ExceptionManager ExceptionManager)
        {
            Exception ExceptionToThrow;
            if (ExceptionManager != null && ExceptionManager.HandleException(Exception, "ExceptionShieldingNFEngine", out ExceptionToThrow) && ExceptionToThrow != null)
                throw ExceptionToThrow;
            ExceptionDispatchInfo.Capture(Exception).Throw();
        }
    }
}
