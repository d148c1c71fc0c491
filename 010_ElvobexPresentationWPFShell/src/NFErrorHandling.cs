using System;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The shell's error handler: until the shell is loaded errors only go to the trace; NFBootstrapper then swaps
    /// in HandleErrorInternal, which writes them to the program's log.
    /// </summary>
    public static class NFErrorHandling
    {
        public static Action<Exception> HandleError = ex => Trace.WriteLine(ex);

        public static void HandleErrorInternal(Exception ex)
        {
            EnterpriseLibraryContainer.Current.GetInstance<LogWriter>().Write(ex.ToString(), LogWriter.DefaultCategory);
        }
    }
}
