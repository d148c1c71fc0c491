/*
 * Connects an Office add-in to a running manager application, either over HTTP or through COM, and
 * uses that connection to attach documents to the open project or to copy files into its inbox
 * folder. Initialize must run first. It picks HTTP when the proxy says so. Otherwise it detects a
 * version-8 or version-7 manager window and gets the COM object by creating it or by looking it up
 * in the running object table. The connection is kept in one of two fields: a typed version-8
 * interface, or a dynamic object used for version 7 and for the HTTP proxy. Later calls prefer the
 * version-8 field when it is set and report most failures through message boxes.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;
using System.IO.Abstractions;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using MELTETIX.Common.Tools.Interfaces;
using Elvobex.Presentation.Plugin.Office.Interfaces.NF8;
using AddinExpress.MSO;
using MELTETIX.Common.Infrastructure;
using Elvobex.Presentation.Plugin.Office.Http;
using Elvobex.Plugin.Shared.NativeMessaging.NF8;

namespace Elvobex.Presentation.Plugin.Office.Applications
{
    public abstract class PluginBase : IDisposable
    {
        /// <summary>
        /// Marks that Dispose(bool) has run; only that method reads it.
        /// </summary>
        private bool _Disposed;
        /// <summary>
        /// Late-bound connection holding either the version-7 COM object or the HTTP proxy; Loaded,
        /// Ping, ProjectFolder, InboxFolder and AddNodeWithAttachment are resolved at run time, so
        /// a missing member fails only when it is called.
        /// </summary>
        private dynamic _ElvobexApplication;
        /// <summary>
        /// Typed version-8 connection; when non-null it takes precedence over the dynamic field in
        /// both attach and file-pool calls.
        /// </summary>
        private IComApplication _Elvobex8Application;
        /// <summary>
        /// Name of the log file that exceptions are written to and that error messages point the
        /// user to.
        /// </summary>
        protected string _LoggingFilename;
        private readonly object _LockObject = new object();

        /// <summary>
        /// Only stores the injected services and log file name; no connection exists until
        /// Initialize succeeds.
        /// </summary>
        public PluginBase(IGuidProvider guidProvider, ITimeProvider timeProvider, IFileSystem fileSystem, string loggingFilename)
        {
            GuidProvider = guidProvider;
            TimeProvider = timeProvider;
            FileSystem = fileSystem;
            _LoggingFilename = loggingFilename;
        }

        public IGuidProvider GuidProvider { get; set; }
        public ITimeProvider TimeProvider { get; set; }
        /// <summary>
        /// AddToFilePool does its existence checks, path combining and copy through this
        /// abstraction rather than through System.IO directly.
        /// </summary>
        public IFileSystem FileSystem { get; set; }

        /// <summary>
        /// Standard dispose pattern: runs the shared cleanup once and keeps the finalizer from
        /// running it again.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }

            _Disposed = true;
        }

        ~PluginBase()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Delegates the transport choice to the static check on the HTTP proxy; Initialize calls
        /// this once to choose between InitializeHttp and InitializeCOM.
        /// </summary>
        private bool IsUsingHttp()
        {
            return ElvobexHttpProxy.IsUsingHttp();
        }

        /// <summary>
        /// Finds the running manager version by matching the main window titles of processes named
        /// ZendeRel. It then gets the COM object by creating it from its ProgID, falls back to the
        /// running object table, and blocks until the object reports Loaded. It returns false after
        /// showing a message when no window, class or instance is found.
        /// </summary>
        private bool InitializeCOM()
        {
            // Welche Manager-Instanz ist aktiv (NF 7 and/or NF 8?)
            var nf8Running = Process
                .GetProcessesByName("ZendeRel")
                .Any(p => p.MainWindowTitle.Contains("Elvobex Manager 8."));
            var nf7Running = Process
                .GetProcessesByName("ZendeRel")
                .Any(p => p.MainWindowTitle.Contains("Elvobex Manager 7."));

            // Version 8 is checked first, so when both windows are open only the version-8
            // connection is set.
            if (nf8Running)
            {
                // Take a look if the NormApp class can be retrieved.

                // Hole die Type-Info
                var normAppType = Type.GetTypeFromProgID("NormMgr8.NormApp", true);

                if (normAppType == null)
                {
                    MessageBox.Show("Der Elvobex Manager 8 ist nicht als COM Automation Server registriert." +
                        "\n\nBitte installieren Sie Elvobex 8 erneut oder kontaktieren Sie Ihre IT-Administration.",
                        "Microsoft Office Add-In für Elvobex Manager");

                    return false;
                }

                try
                {
                    // Creating the object from the registered COM class is the first attempt; if
                    // it throws, the running object table is searched instead.
                    _Elvobex8Application = (IComApplication)Activator.CreateInstance(normAppType);
                }
                catch (Exception)
                {
                    try
                    {
                        // Maps each moniker display name in the running object table to its
                        // object.
                        Hashtable dictionary = GetRunningObjectTable();

                        // 8e3edd80-fde9-45e1-a1e3-2f530c0b4ec2
                        foreach (DictionaryEntry rot in dictionary)
                        {
                            // The key must equal this display name exactly, including case and the
                            // leading '!'.
                            if ($"{rot.Key}" == "!{8E3EDD80-FDE9-45E1-A1E3-2F530C0B4EC2}")
                            {
                                _Elvobex8Application = (IComApplication)rot.Value;
                                // der Elvobex-Manager ist jetzt die Instanz die wir benutzen.
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // ignore exceptions
                    }
                }

                // Reached when both creation and the table lookup left the field null, which
                // includes a lookup that threw.
                if (_Elvobex8Application == null)
                {
                    MessageBox.Show("Es konnte keine laufende Instanz des Elvobex Managers ermittelt werden.\n\n" +
                        "Bitte starten Sie zunächst den Elvobex Manager und öffnen Sie das Projekt, " +
                        "an das dieses Dokument angebunden werden soll.",
                        "Microsoft Office Add-In für Elvobex Manager");

                    return false;
                }

                // Wenn der Elvobex 8 Manager noch nicht geladen ist (das kann der Fall sein), 
                // warten wir.
                while (!_Elvobex8Application.Loaded)
                {
                    // Polls every 100 ms on the calling thread until the manager reports Loaded;
                    // no timeout applies, so the add-in waits for as long as loading takes.
                    System.Threading.Thread.Sleep(100);
                }
            }
            else if (nf7Running)
            {
                // Hole die Type-Info
                var normAppType = Type.GetTypeFromProgID("NormMgr7.NormApp");

                // Without the throw flag, an unknown ProgID returns null here, and this branch
                // reports that to the user.
                if (normAppType == null)
                {
                    MessageBox.Show("Der Elvobex Manager 7 ist nicht als COM Automation Server registriert." +
                        "\n\nBitte installieren Sie Elvobex 7 erneut oder kontaktieren Sie Ihre IT-Administration.",
                        "Microsoft Office Add-In für Elvobex Manager");

                    return false;
                }

                try
                {
                    // Kept as dynamic, so the Loaded check below and all later member calls are
                    // bound at run time.
                    _ElvobexApplication = Activator.CreateInstance(normAppType);
                }
                catch (Exception)
                {
                    try
                    {
                        Hashtable dictionary = GetRunningObjectTable();

                        // ee3edd80-fde9-45e1-a1e3-2f530c0b4ec2
                        foreach (DictionaryEntry rot in dictionary)
                        {
                            // Same lookup as for version 8, but against the version-7 display
                            // name.
                            if ($"{rot.Key}" == "!{EE3EDD80-FDE9-45E1-A1E3-2F530C0B4EC2}")
                            {
                                _ElvobexApplication = rot.Value;
                                // der Elvobex-Manager ist jetzt die Instanz die wir benutzen.
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // ignore exceptions
                    }
                }

                if (_ElvobexApplication == null)
                {
                    MessageBox.Show("Es konnte keine laufende Instanz des Elvobex Managers ermittelt werden.\n\n" +
                        "Bitte starten Sie zunächst den Elvobex Manager und öffnen Sie das Projekt, " +
                        "an das dieses Dokument angebunden werden soll.",
                        "Microsoft Office Add-In für Elvobex Manager");

                    return false;
                }

                // Wenn der Elvobex 7 Manager noch nicht geladen ist (das kann der Fall sein), 
                // warten wir.
                while (!_ElvobexApplication.Loaded)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
            else
            {
                // Neither window title matched, so no COM connection is attempted.
                MessageBox.Show("Es konnte keine laufende Instanz des Elvobex Managers ermittelt werden.\n\n" +
                    "Bitte starten Sie zunächst den Elvobex Manager und öffnen Sie das Projekt, " +
                    "an das dieses Dokument angebunden werden soll.",
                    "Microsoft Office Add-In für Elvobex Manager");

                return false;
            }

            return true;
        }

        /// <summary>
        /// Enumerates the COM running object table one moniker at a time and stores each object
        /// under its moniker display name. If two entries share a display name, the later one
        /// overwrites the earlier. Exceptions from the COM calls propagate to the caller.
        /// </summary>
        public static Hashtable GetRunningObjectTable()
        {
            Hashtable result = new Hashtable();
            // A zero pointer tells Next not to report the fetched count, which COM allows when
            // only one element is requested.
            IntPtr numFetched = IntPtr.Zero;
            IRunningObjectTable runningObjectTable;
            IEnumMoniker monikerEnumerator;
            IMoniker[] monikers = new IMoniker[1];

            NFComApi.GetRunningObjectTable(0, out runningObjectTable);
            runningObjectTable.EnumRunning(out monikerEnumerator);
            monikerEnumerator.Reset();

            // Next returns 0 (S_OK) while it fills the one-element array; any other value, such as
            // S_FALSE at the end, stops the loop.
            while (monikerEnumerator.Next(1, monikers, numFetched) == 0)
            {
                IBindCtx ctx;

                // A new bind context is created for each moniker and used only to ask for its
                // display name.
                NFComApi.CreateBindCtx(0, out ctx);

                string runningObjectName;
                monikers[0].GetDisplayName(ctx, null, out runningObjectName);

                object runningObjectVal;
                runningObjectTable.GetObject(monikers[0], out runningObjectVal);

                result[runningObjectName] = runningObjectVal;
            }

            return result;
        }

        /// <summary>
        /// Replaces the dynamic connection with a new HTTP proxy and counts as connected only if
        /// the manager answers Ping.
        /// </summary>
        private bool InitializeHttp()
        {
            _ElvobexApplication = new ElvobexHttpProxy();

            if (_ElvobexApplication.Ping())
            {
                return true;
            }

            MessageBox.Show("Es konnte keine laufende HTTP-Instanz des Elvobex Managers ermittelt werden.\n\n" +
                "Bitte starten Sie zunächst den Elvobex Manager und öffnen Sie das Projekt, " +
                "an das dieses Dokument angebunden werden soll.",
                "Microsoft Office Add-In für Elvobex Manager");

            return false;
        }

        /// <summary>
        /// Must succeed before attaching or filing. It chooses HTTP or COM and returns whether a
        /// connection was set up. Exceptions are rethrown unchanged, so callers see errors from
        /// process inspection or from resolving the version-8 ProgID.
        /// </summary>
        public virtual bool Initialize()
        {
            try
            {
                if (IsUsingHttp())
                {
                    return InitializeHttp();
                }
                else
                {
                    return InitializeCOM();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Asks the connected manager to add a tree node with an attachment. It returns true only
        /// when the manager reports result code 0. It returns false without a message when no
        /// connection is set, and logs and shows any exception before returning false.
        /// </summary>
        public bool AttachToElvobexProject(
            AttachmentType attachmentType,
            AttachAction attachAction,
            string sourceUri,
            bool postDeleteSource,
            string referenceDateTime,
            string titleText,
            AttachmentTargetType attachmentTargetType,
            string targetValue1,
            string targetValue2,
            int page,
            string relationColumnName,
            int relationColumnIndex,
            string excerptPayload,
            bool excerptIsReadOnly,
            string excerptMimeType,
            string parentTreeNodeIds,
            bool selectNewNode,
            bool checkForExternalFile = false)
        {
            try
            {
                // Holds whenever at least one of the two connection fields is non-null.
                if (_Elvobex8Application == null && _ElvobexApplication != null || _Elvobex8Application != null)
                {
                    if (checkForExternalFile)
                    {
                        // The project folder comes from whichever connection is active, preferring
                        // version 8.
                        var projectDirectory = _Elvobex8Application != null ?
                            _Elvobex8Application.ProjectFolder : _ElvobexApplication.ProjectFolder;

                        if (!String.IsNullOrWhiteSpace(projectDirectory))
                        {
                            // A case-insensitive prefix test: with folder C:\Proj,
                            // C:\Proj\doc\a.docx counts as inside, while D:\a.docx gets the copy
                            // notice. The notice is informational only, and the attach call below
                            // still runs.
                            if (sourceUri.StartsWith(projectDirectory, StringComparison.OrdinalIgnoreCase) == false)
                            {
                                // Alle Datei-Anbindungen, die außerhalb des Projektverzeichnisses liegen.
                                MessageBox.Show(string.Format("Diese Datei wird zum ersten Mal an das aktuelle Elvobex Projekt angebunden. Angebunden wird eine *Kopie* dieser Datei.\n\n" +
                                    "Wenn Sie anschließend mit der angebunden Kopie weiterarbeiten möchten, schließen Sie diese Datei nach der Anbinduung und öffnen Sie die angebundene Kopie aus dem Elvobex Manager."),
                                    "Microsoft Office Add-In für Elvobex Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                    }

                    ComMethodResultCode resultCode;

                    if (_Elvobex8Application != null)
                    {
                        // Each enum is converted by its numeric value, so the add-in's enum
                        // members must keep the same numbers as the COM enums they are cast to.
                        resultCode = (ComMethodResultCode)_Elvobex8Application.AddNodeWithAttachment(
                            (AttachmentTypeEnum)attachmentType,
                            (AttachActionEnum)attachAction,
                            sourceUri,
                            postDeleteSource,
                            referenceDateTime,
                            titleText,
                            (SyneRen.Shared.NativeMessaging.Interfaces.NF7.TargetTypeEnum)attachmentTargetType,
                            targetValue1,
                            targetValue2,
                            page,
                            relationColumnName,
                            relationColumnIndex,
                            excerptPayload,
                            excerptIsReadOnly,
                            excerptMimeType,
                            parentTreeNodeIds,
                            selectNewNode);
                    }
                    else
                    {
                        // Arguments are passed unconverted, and the method overload on the
                        // version-7 object or HTTP proxy is chosen when the call runs.
                        resultCode = (ComMethodResultCode)_ElvobexApplication.AddNodeWithAttachment(
                            attachmentType,
                            attachAction,
                            sourceUri,
                            postDeleteSource,
                            referenceDateTime,
                            titleText,
                            attachmentTargetType,
                            targetValue1,
                            targetValue2,
                            page,
                            relationColumnName,
                            relationColumnIndex,
                            excerptPayload,
                            excerptIsReadOnly,
                            excerptMimeType,
                            parentTreeNodeIds,
                            selectNewNode);
                    }

                    // Any non-zero code counts as failure; the message shows the code as the enum
                    // formats it, by member name when one is defined and otherwise as a number.
                    if (resultCode != 0)
                    {
                        MessageBox.Show(string.Format("Fehler im Elvobex Manager bei der Anbindung. Fehlercode: {0} ", resultCode),
                            "Microsoft Office Add-In für Elvobex Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return false;
                    }

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // The exception is written to the log file first, and the message then names that
                // file so the user can find it.
                Elvobex.Tools.NFDebugTools.WriteExceptionToFileWithAddText(ex, "Error in Elvobex Office Add-In", _LoggingFilename);

                MessageBox.Show("Fehler in Elvobex Office Add-In bei der Anbindung. Weitere Informationen befinden sich in der Datei "
                    + _LoggingFilename
                    + " im Logs-Verzeichnis von Elvobex.",
                    "Microsoft Office Add-In für Elvobex Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }
        }

        /// <summary>
        /// Copies a file into the active manager's inbox folder. It does nothing when the source is
        /// missing or no connection is set, and it returns silently when the source already is the
        /// inbox file. It asks before overwriting an existing file, and it logs and shows errors
        /// instead of throwing them.
        /// </summary>
        public void AddToFilePool(string filename)
        {
            try
            {
                if (!FileSystem.File.Exists(filename))
                {
                    return;
                }

                if (_Elvobex8Application == null && _ElvobexApplication != null || _Elvobex8Application != null)
                {
                    var inboxFolder = _Elvobex8Application != null ?
                        _Elvobex8Application.InboxFolder : _ElvobexApplication.InboxFolder;

                    // A missing inbox folder is reported as a warning, and nothing is copied.
                    if (!FileSystem.Directory.Exists(inboxFolder))
                    {
                        MessageBox.Show(string.Format("Das Verzeichnis für den aktuellen Datei-Eingang existiert nicht:\n\n{0}", inboxFolder),
                            "Microsoft Office Add-In für Elvobex Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return;
                    }

                    // Only Name is read, which is the last path segment: C:\docs\a.docx gives
                    // a.docx.
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(filename);
                    // With inbox D:\inbox, the example above gives D:\inbox\a.docx.
                    var destinationFilename = FileSystem.Path.Combine(inboxFolder, fileInfo.Name);

                    // Skips copying the file onto itself; the two path strings are compared
                    // case-insensitively.
                    if (String.Equals(filename, destinationFilename, StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }

                    // The prompt defaults to No, so pressing Enter keeps the existing file;
                    // answering Yes falls through to a copy with overwrite enabled.
                    if (FileSystem.File.Exists(destinationFilename))
                    {
                        // file exists, prompt user for action
                        if (MessageBox.Show(string.Format("Eine Datei mit dem Namen\n\n{0}\n\nexistiert bereits im aktuellen Datei-Eingang. Soll diese Datei überschrieben werden?", fileInfo.Name), "Microsoft Office Add-In für Elvobex Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        {
                            // user doesn't want to overwrite
                            return;
                        }
                    }

                    // do it
                    FileSystem.File.Copy(filename, destinationFilename, true);
                }
            }
            catch (Exception ex)
            {
                // Uses the same log file and user message as the attach path.
                Elvobex.Tools.NFDebugTools.WriteExceptionToFileWithAddText(ex, "Error in Elvobex Office Add-In", _LoggingFilename);

                MessageBox.Show("Fehler in Elvobex Office Add-In bei der Anbindung. Weitere Informationen befinden sich in der Datei "
                    + _LoggingFilename + " im Logs-Verzeichnis von Elvobex.",
                    "Microsoft Office Add-In für Elvobex Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
