/*
 * Starts the engine process and reports fatal errors. Main settles tracing and the data base path
 * from the command line and environment, clears trace files of an earlier run, and hooks unhandled
 * exceptions. It then sets the SQLite provider token, makes pack URIs resolvable, builds the
 * engine host and hands its Start and Stop to the Windows service runner, all inside one trace
 * scope. Errors from Main or the AppDomain go to HandleException. It appends to a shared detail
 * text, runs an Enterprise Library policy, zips that text with system details and any trace files
 * into the Logs folder, and shows it under /run. It ends the process with code 1 unless continuing
 * is allowed.
 */
using Ionic.Zip;
using Elvobex.BusinessLayer.ApplicationServices;
using Elvobex.Engine.Resources;
using Strings = Elvobex.Engine.Resources.Strings;
using Elvobex.Tools;
using Elvobex.WindowsServiceHost.Service;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.ServiceModel;
using System.Text;
using ZetaLongPaths;

namespace Elvobex.Engine
{
    public class Program
    {
        #region +-+-+ Public variables [BEG] +-+-+

        /// <summary>
        /// Either "NoTrace" or "Trace"; it is the category name given to every StartTrace and the
        /// switch for the startup log lines. The command line and NFENGINE_TRACE can only turn it
        /// on.
        /// </summary>
        public static string TraceCategory = "NoTrace";
        /// <summary>
        /// Copy of the raw arguments, searched for an exact "/run" in any letter case by Main and
        /// HandleException.
        /// </summary>
        public static List<string> Arguments = new List<string>();
        /// <summary>
        /// Root under which the Logs folder lives; empty until Main reads NFENGINE_BASEPATH or
        /// falls back to the common application data folder.
        /// </summary>
        public static string DataBasePath = "";
        public static object ExceptionHandlingLockObject = new object();
        /// <summary>
        /// Count of AppDomain handlers currently running, changed under the lock above;
        /// HandleException reads it to avoid appending again when handling overlaps.
        /// </summary>
        public static int ExceptionHandlingNestingLevel = 0;
        /// <summary>
        /// Grows with each handled exception and is never cleared, so one report can hold several
        /// exceptions in order.
        /// </summary>
        public static string ExceptionDetailText = "";

        #endregion

        #region +-+-+ Public methods [BEG] +-+-+

        public static void Main(string[] Args)
        {
            try
            {
                Arguments = new List<string>(Args);

                #region ++++++ Process Command Line ++++++

                // Runs before the environment check below, so /trace and NFENGINE_TRACE together
                // still yield tracing.
                ProcessCommandLineParameters(Args);

                #endregion

                #region ++++++ Prepare Paths ++++++

                DataBasePath = Environment.GetEnvironmentVariable("NFENGINE_BASEPATH");

                // Only a missing variable falls back to the machine-wide application data folder.
                if (DataBasePath == null)
                    DataBasePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                string LogsDir = ZlpPathHelper.Combine(DataBasePath, @"Elvobex\Logs");

                ZlpIOHelper.CreateDirectory(LogsDir);

                // Deleting the trace files of an earlier run means the exception report, which
                // zips these same paths when present, does not pick up files left over from
                // before.
                if (ZlpIOHelper.FileExists(ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "NF7EngineTrace.xml")))
                    ZlpIOHelper.DeleteFile(ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "NF7EngineTrace.xml"));

                if (ZlpIOHelper.FileExists(ZlpPathHelper.Combine(LogsDir, "NF7EngineTrace.csv")))
                    ZlpIOHelper.DeleteFile(ZlpPathHelper.Combine(LogsDir, "NF7EngineTrace.csv"));

                if (ZlpIOHelper.FileExists(ZlpPathHelper.Combine(LogsDir, "NF7EngineTrace.log")))
                    ZlpIOHelper.DeleteFile(ZlpPathHelper.Combine(LogsDir, "NF7EngineTrace.log"));

                string TraceEnvVarValue = Environment.GetEnvironmentVariable("NFENGINE_TRACE");

                // Any value other than "0" turns tracing on; "0" or no variable leaves what the
                // command line chose. For example NFENGINE_TRACE=1 gives "Trace", and
                // NFENGINE_TRACE=0 together with /trace still gives "Trace".
                if ((TraceEnvVarValue != null) && !(TraceEnvVarValue == "0"))
                    TraceCategory = "Trace";

                if (TraceCategory == "Trace")
                {
                    // These header lines go to the General category and are written only when
                    // tracing is on.
                    Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter>().Write("*** ELVOBEX ENGINE TRACE ***", "General");
                    Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter>().Write(string.Format("Version: {0}", Assembly.GetExecutingAssembly().GetName().Version), "General");
                    Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter>().Write(string.Format("Executable: {0}", System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName), "General");
                    Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter>().Write(string.Format("TEMP-Directory: {0}", ZlpPathHelper.GetTempDirectoryPath()), "General");
                    Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter>().Write(string.Format("Machine: {0}", NFSystemTools.GetMachineFqdn()), "General");
                    Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter>().Write(string.Format("User: {0}", NFSystemTools.GetExecutingUsername()), "General");
                    Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter>().Write(string.Format("Entry point in main() ..."), "General");
                }

                #endregion

                #region ++++++ Process Unhandled Exceptions ++++++

                // From here on, exceptions not caught on any thread reach
                // AppDomainUnhandledException; failures in Main are also caught by the catch at
                // its end.
                AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;

                #endregion

                #region ++++++ Workaround SQLite ADO.NET Data Provider Crash Problem ++++++

                //
                // Workaround: Für den SQLite-EF-ADO.NET-Provider ProviderManifestToken: 'SQLite;NonBinaryGuid' verwenden.
                //

                Devart.Data.SQLite.Entity.Configuration.SQLiteEntityProviderConfig.Instance.Workarounds.ProviderManifestToken = "SQLite;NonBinaryGuid";

                #endregion

                #region ++++++ Process Tracing (if configured) ++++++

                if (TraceCategory == "Trace")
                    Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter>().Write(string.Format("Process command line parameters ..."), "General");

                // This trace scope spans host creation and the whole service run, ending only when
                // NFWindowsService.Run returns.
                using (var TraceCtx = Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.TraceManager>().StartTrace(Program.TraceCategory))
                {
                    #endregion

                    #region ++++++ Initialize WPF Application for WPF Resource Access only ++++++

                    if (TraceCategory == "Trace")
                        Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter>().Write(string.Format("Prepare internal Resource Access ..."), "General");

                    // Constructing a WPF Application registers the pack URI scheme so pack
                    // resource URIs resolve; the object itself is not kept, and the step is
                    // skipped once the scheme is known.
                    if (!UriParser.IsKnownScheme("pack"))
                    {
                        System.Windows.Application WpfApp = new System.Windows.Application();
                    }

                    #endregion

                    #region ++++++ TEST: Make Sync Framework Assemblies in SxS directory available to the Service ++++++

                    if (TraceCategory == "Trace")
                        Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter>().Write(string.Format("Prepare Sync Framework ..."), "General");

                    NFActivationContext.CreateActivationContext();

                    #endregion

                    #region ++++++ Run new NF7 Engine as Console Application or Windows Service ++++++

                    // Matches "/run" only, in any letter case; "-run" does not count here although
                    // ProcessCommandLineParameters accepts the dash.
                    if (Arguments.FirstOrDefault(n => n.ToLower() == "/run") != null)
                        Console.WriteLine(string.Format("*** Elvobex Engine {0} (c) 2020 Elvobex GmbH ***" + "\n", Assembly.GetExecutingAssembly().GetName().Version));

                    if (TraceCategory == "Trace")
                        Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter>().Write(string.Format("Create NFEngineHost instance ..."), "General");

                    var asm = Assembly.GetExecutingAssembly();

                    // Creating the host composes the MEF container and installs the global service
                    // locator; a composition failure lands in the catch below.
                    NFEngineHost MyElvobexEngine = new NFEngineHost(Args);

                    if (TraceCategory == "Trace")
                        Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter>().Write(string.Format("Run NFWindowsService ..."), "General");

                    // The host's Start and Stop are passed as callbacks; the three strings after
                    // Args name and describe the service.
                    NFWindowsService.Run(Args, "ElvobexEngine7", "Elvobex Engine 7", "Elvobex Dienste für Daten und Geschäftslogik", MyElvobexEngine.Start, MyElvobexEngine.Stop);

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Passing false means HandleException itself ends the process with exit code 1
                // after writing the report.
                HandleException(ex, false);
                Console.ReadKey();
                Environment.Exit(1);
            }
        }

        private static void ProcessCommandLineParameters(string[] Args)
        {
            bool DoQuitProgram = false;

            // Only arguments starting with "/" or "-" are options. The prefix is dropped and the
            // rest lowercased, so "-TRACE" and "/trace" both select tracing; unknown options are
            // ignored.
            for (int i = 0; i < Args.Length; i++)
                if (Args[i].StartsWith("/") || Args[i].StartsWith("-"))
                {
                    switch (Args[i].Substring(1).ToLower())
                    {
                        case "trace": { TraceCategory = "Trace"; break; }
                    }
                }

            if (DoQuitProgram)
                Environment.Exit(0);
        }

        [HandleProcessCorruptedStateExceptions()]
        private static void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The counter is raised around the handler call, so a second unhandled exception
            // arriving while one is still being handled sees a level of 2.
            lock (ExceptionHandlingLockObject) { ExceptionHandlingNestingLevel++; }

            // ContinuePossible is true only when the runtime is not terminating; in a terminating
            // case the exit therefore happens inside HandleException.
            HandleException((e.ExceptionObject as Exception), !e.IsTerminating);

            lock (ExceptionHandlingLockObject) { ExceptionHandlingNestingLevel--; }

            if (e.IsTerminating)
                Environment.Exit(1);
        }

        private static void HandleException(Exception ex, bool ContinuePossible)
        {
            // A non-Exception object arrives here as null; then no report is written and the call
            // returns at once.
            if (ex == null)
                return;

            // Text is appended on a first-level call, or when nothing has been collected yet.
            // Example: Main's catch calls at level 0 and a lone unhandled exception at level 1, so
            // both append; a second one overlapping it runs at level 2 and appends only if the
            // text is still empty or whitespace.
            if ((ExceptionHandlingNestingLevel < 2) || (string.IsNullOrWhiteSpace(ExceptionDetailText)))
            {
                // Reflection wraps the real error, so only the inner exception is described; with
                // no inner exception nothing is appended.
                if (ex is TargetInvocationException)
                {
                    if (ex.InnerException != null)
                    {
                        // Each resource format here takes five arguments: two line breaks, the
                        // text, then two more line breaks; the resource decides where they appear.
                        ExceptionDetailText += string.Format(Strings.ExceptionText, Environment.NewLine, Environment.NewLine, ex.InnerException.Message, Environment.NewLine, Environment.NewLine);

                        // A service fault carries the server-side message and stack trace in its
                        // Detail, which are written under the engine title; any other error gets
                        // the manager title and the debug dump alone.
                        if (ex.InnerException is FaultException<NFApplicationServiceFault>)
                        {
                            ExceptionDetailText += Strings.ExceptionTitleEngine;
                            ExceptionDetailText += Environment.NewLine;
                            ExceptionDetailText += Environment.NewLine;
                            ExceptionDetailText += string.Format(Strings.ExceptionMessage, Environment.NewLine, Environment.NewLine, ((FaultException<NFApplicationServiceFault>)ex.InnerException).Detail.FaultMessage, Environment.NewLine, Environment.NewLine);
                            ExceptionDetailText += string.Format(Strings.ExceptionStackTrace, Environment.NewLine, Environment.NewLine, ((FaultException<NFApplicationServiceFault>)ex.InnerException).Detail.FaultStackTrace, Environment.NewLine, Environment.NewLine);
                            ExceptionDetailText += Strings.ExceptionFurtherExceptions;
                            ExceptionDetailText += Environment.NewLine;
                            ExceptionDetailText += Environment.NewLine;
                            ExceptionDetailText += NFDebugTools.GetExceptionMessage(ex.InnerException, true, true, true, 5);
                        }
                        else
                        {
                            ExceptionDetailText += Strings.ExceptionTitleManager;
                            ExceptionDetailText += Environment.NewLine;
                            ExceptionDetailText += Environment.NewLine;
                            ExceptionDetailText += NFDebugTools.GetExceptionMessage(ex.InnerException, true, true, true, 5);
                        }
                    }
                }
                else
                {
                    // Outside reflection the outer message always comes first, followed by a fault
                    // check on the exception itself and then on its direct inner exception.
                    ExceptionDetailText += string.Format(Strings.ExceptionMessage, Environment.NewLine, Environment.NewLine, ex.Message, Environment.NewLine, Environment.NewLine);

                    if (ex is FaultException<NFApplicationServiceFault>)
                    {
                        ExceptionDetailText += Strings.ExceptionTitleEngine;
                        ExceptionDetailText += Environment.NewLine;
                        ExceptionDetailText += Environment.NewLine;
                        ExceptionDetailText += string.Format(Strings.ExceptionMessage, Environment.NewLine, Environment.NewLine, ((FaultException<NFApplicationServiceFault>)ex).Detail.FaultMessage, Environment.NewLine, Environment.NewLine);
                        ExceptionDetailText += string.Format(Strings.ExceptionStackTrace, Environment.NewLine, Environment.NewLine, ((FaultException<NFApplicationServiceFault>)ex).Detail.FaultStackTrace, Environment.NewLine, Environment.NewLine);
                        ExceptionDetailText += Strings.ExceptionFurtherExceptions;
                        ExceptionDetailText += Environment.NewLine;
                        ExceptionDetailText += Environment.NewLine;
                        ExceptionDetailText += NFDebugTools.GetExceptionMessage(ex, true, true, true, 5);
                    }
                    else if (ex.InnerException is FaultException<NFApplicationServiceFault>)
                    {
                        ExceptionDetailText += Strings.ExceptionTitleEngine;
                        ExceptionDetailText += Environment.NewLine;
                        ExceptionDetailText += Environment.NewLine;
                        ExceptionDetailText += string.Format(Strings.ExceptionMessage, Environment.NewLine, Environment.NewLine, ((FaultException<NFApplicationServiceFault>)ex.InnerException).Detail.FaultMessage, Environment.NewLine, Environment.NewLine);
                        ExceptionDetailText += string.Format(Strings.ExceptionStackTrace, Environment.NewLine, Environment.NewLine, ((FaultException<NFApplicationServiceFault>)ex.InnerException).Detail.FaultStackTrace, Environment.NewLine, Environment.NewLine);
                        ExceptionDetailText += Strings.ExceptionFurtherExceptions;
                        ExceptionDetailText += Environment.NewLine;
                        ExceptionDetailText += Environment.NewLine;
                        ExceptionDetailText += NFDebugTools.GetExceptionMessage(ex, true, true, true, 5);
                    }
                    else
                    {
                        ExceptionDetailText += Strings.ExceptionTitleManager;
                        ExceptionDetailText += Environment.NewLine;
                        ExceptionDetailText += Environment.NewLine;
                        ExceptionDetailText += NFDebugTools.GetExceptionMessage(ex, true, true, true, 5);
                    }
                }
            }

            Exception HandledException;

            // Hands the exception to the Enterprise Library policy named
            // ExceptionShieldingNFEngine; what that policy does is set in configuration.
            if (Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionManager>().HandleException(ex, "ExceptionShieldingNFEngine", out HandledException))
            {
            }

            // The two temp files exist only to be zipped and are deleted afterwards. The archive
            // and the trace CSV and log sit in the Logs folder under DataBasePath; the trace XML
            // is in the temp folder.
            string TempOperatingSystemDetailsFilepath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "Nf7EngineOperatingSystemDetails.csv");
            string TempExceptionDetailsFilepath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "Nf7EngineExceptionDetails.txt");

            string EngineExceptionDetailsFilepath = ZlpPathHelper.Combine(DataBasePath, @"Elvobex\Logs", "Nf7EngineExceptionDetails.zip");
            string TraceXmlFilepath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "NF7EngineTrace.xml");
            string TraceCsvFilepath = ZlpPathHelper.Combine(DataBasePath, @"Elvobex\Logs", "NF7EngineTrace.csv");
            string TraceLogFilepath = ZlpPathHelper.Combine(DataBasePath, @"Elvobex\Logs", "NF7EngineTrace.log");

            try
            {
                using (StreamWriter f = new StreamWriter(TempOperatingSystemDetailsFilepath))
                {
                    f.Write(NFSystemTools.GetOperatingSystemDataAsCsvString());
                }

                using (StreamWriter f = new StreamWriter(TempExceptionDetailsFilepath))
                {
                    f.Write(ExceptionDetailText);
                }

                // Entries go to the archive root with UTF-8 names, and Zip64 is used only when
                // sizes require it; trace files are added only when present.
                using (ZipFile zip = new ZipFile(Encoding.UTF8))
                {
                    zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                    zip.AddFile(TempOperatingSystemDetailsFilepath, string.Empty);
                    zip.AddFile(TempExceptionDetailsFilepath, string.Empty);

                    if (ZlpIOHelper.FileExists(TraceXmlFilepath))
                        zip.AddFile(TraceXmlFilepath, string.Empty);

                    if (ZlpIOHelper.FileExists(TraceCsvFilepath))
                        zip.AddFile(TraceCsvFilepath, string.Empty);

                    if (ZlpIOHelper.FileExists(TraceLogFilepath))
                        zip.AddFile(TraceLogFilepath, string.Empty);

                    zip.Save(EngineExceptionDetailsFilepath);
                }

                ZlpIOHelper.DeleteFile(TempOperatingSystemDetailsFilepath);
                ZlpIOHelper.DeleteFile(TempExceptionDetailsFilepath);
            }
            catch (Exception ex2)
            {
                // Any failure while writing the report is swallowed, so the console output and the
                // exit below still happen.
                _ = ex2;
            }

            // Under /run the collected text is shown and a key press awaited before exiting.
            if (Arguments.FirstOrDefault(n => n.ToLower() == "/run") != null)
            {
                Console.WriteLine(ExceptionDetailText);
                Console.ReadKey();
            }

            // Only the unhandled, non-terminating case returns to the caller.
            if (!ContinuePossible)
            {
                Environment.Exit(1);
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion
    }
}
