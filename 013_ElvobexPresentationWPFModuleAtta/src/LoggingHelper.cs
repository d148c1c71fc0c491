using System;
using System.Reflection;
using Elvobex.Client.Core.Logging;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    /// <summary>
    /// The attachers' trace: the method left and the exception caught, written through the client's trace logger.
    /// </summary>
    internal static class LoggingHelper
    {
        private static readonly TraceLogger Logger = new TraceLogger();

        public static void TraceOut(MethodBase method) => Logger.WriteTrace("{Type}.{Method}", method.DeclaringType?.Name, method.Name);

        public static void HandleException(Exception ex) => Logger.WriteError(ex, ex.Message);
    }

    /// <summary>
    /// The attachers' log: one line a call, through the client's trace logger.
    /// </summary>
    internal sealed class NFLog
    {
        public static readonly NFLog Instance = new NFLog();
        private readonly TraceLogger _Logger = new TraceLogger();

        public void WriteLog(string message) => _Logger.WriteInformation(message);
    }
}
