// Stand-in for Enterprise Library's logging configuration (no registry serves Enterprise Library for this code), in
// its plainest form: one flat file trace listener for every category, beside the program; no listener for the
// category that marks entries without trace outcome.
using System;
using System.Diagnostics;
using System.IO;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    internal static class LoggingSettings
    {
        public const string FileName = "trace.log";

        public static readonly string[] SilencedCategories = { "NoTrace" };

        public static TraceListener CreateDefaultListener()
        {
            return new TextWriterTraceListener(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName));
        }
    }
}
