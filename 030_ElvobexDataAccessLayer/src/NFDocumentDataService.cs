/*
 * Two document-storage backends are exported to MEF as shared parts and implement the same
 * document service interface. The filesystem backend writes uploaded streams into the project's
 * workspace folder. It answers existence and download requests by first finding the file's entry
 * among its document's files in the repository database, and only then looking on disk. Initialize
 * must run before any file operation, because it is the only place the repository and project are
 * stored. Logging and exception managers arrive through the Import properties. The CMIS backend
 * refuses every file operation with NotSupportedException and keeps none of the injected services.
 */
using System;
using System.Linq;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Elvobex.Common;

namespace Elvobex.DataAccessLayer
{
    // ==================================================================================
    // HINWEIS: Filesystem-Backend
    // ==================================================================================
    [Export(typeof(NFFilesystemDocumentDataService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NFFilesystemDocumentDataService : INFDocumentDataService, INFDataService, IDisposable
    {
        #region Fields

        private String _lastTouched = "";
        private bool _serviceFileWatchActive = false;
        /// <summary>
        /// Set only by Initialize. It is handed to each new NFRepositoryDataService in
        /// ExecuteRemoteFileExists and to the filesystem helper's server check in UploadFile.
        /// </summary>
        private NFRepository _repository = null;
        /// <summary>
        /// May stay null after Initialize. UploadFile then places files by the request's base path,
        /// while DownloadFile, FileExists and GetFileContentHash read FileWorkspacePath from it
        /// without a null check.
        /// </summary>
        private NFProject _project = null;
        private ExceptionManager _exceptionManager = null;
        private TraceManager _traceManager = null;
        private LogWriter _logWriter = null;
        private INFCommonInfrastructureService _commonService = null;
        private SqlConnection _DataReaderConnection = null;
        private SqlTransaction _trans = null;
        internal static NFFilesystemDocumentDataService instance = null;

        #endregion Fields

        #region CTOR
        /// <summary>
        /// Standard-CTOR
        /// </summary>
        public NFFilesystemDocumentDataService()
        {
        }
        /// <summary>
        /// Parameter-CTOR
        /// </summary>
        /// <param name="Repository"></param>
        public NFFilesystemDocumentDataService(NFRepository Repository)
        {
        }
        #endregion CTOR

        /// <summary>
        /// Has nothing to release: the SQL connection and transaction fields are never assigned
        /// anywhere in this class.
        /// </summary>
        public void Dispose()
        {
        }

        private void DisposeFieldReferences(bool methoddisposing)
        {
        }

        /// <summary>
        /// Filled by MEF. UploadFile's catch block hands it to NFLog.LogExceptionMessageAndReport
        /// together with the caught exception.
        /// </summary>
        [Import]
        public ExceptionManager ExceptionManager
        {
            get { return _exceptionManager; }
            set { _exceptionManager = value; }
        }

        /// <summary>
        /// Passed with LogWriter to every NFLog.ToLog call and to the helper's write check, so both
        /// should be injected together.
        /// </summary>
        [Import]
        public TraceManager TraceManager
        {
            get { return _traceManager; }
            set { _traceManager = value; }
        }

        [Import]
        public LogWriter LogWriter
        {
            get { return _logWriter; }
            set { _logWriter = value; }
        }

        [Import]
        public INFCommonInfrastructureService CommonInfrastructureService
        {
            get { return _commonService; }
            set { _commonService = value; }
        }

        /// <summary>
        /// The getter always returns null and the setter discards the value. Database reads here go
        /// through the NFRepositoryDataService created for each lookup instead.
        /// </summary>
        public SqlConnection GlobalConnection
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public SqlTransaction GlobalTransaction
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Calling this again replaces both the repository and the project. Secret is accepted but
        /// not stored.
        /// </summary>
        public void Initialize(NFRepository Repository, NFProject Project = null, string Secret = "")
        {
            _repository = Repository;
            _project = Project;
        }

        /// <summary>
        /// Does nothing, so the file-watch flag stays false.
        /// </summary>
        public void EnableFileWatcher(bool Enable)
        {
        }

        /// <summary>
        /// Writes the request's stream to workspace\Name+Extension, creating the file or
        /// overwriting an existing one. Any exception, including the UnauthorizedAccessException
        /// from the folder check, is logged and passed to NFLog.LogExceptionMessageAndReport
        /// instead of being rethrown here.
        /// </summary>
        public void UploadFile(NFRemoteFileInfo Request)
        {
            try
            {
                NFLog.ToLog(LogWriter, TraceManager, "NFFilesystemDocumentDataService.UploadFile wurde aufgerufen");

                if (Request == null)
                {
                    NFLog.LogExceptionMessageAndReport("Keine Eingabedaten für Operation 'UploadFile' vorhanden; Das \"Request\"-Argument ist NULL");
                }
                if (String.IsNullOrEmpty(Request.ErrorCode.ToString()))
                {
                    NFLog.LogExceptionMessageAndReport("Keine ausreichenden Eingabedaten (RequestState) für Operation 'UploadFile' vorhanden");
                }
                // A project that the Engine doesn't hold yet (an import saves it after its files) is placed by the request's folder.
                string workspace = _project == null ? Request.FilesytemBasePath : _project.FileWorkspacePath;
                // An empty base path, or the literal name "Dokumentenspeicher", is replaced by the
                // workspace plus a trailing backslash. For example, workspace C:\ws gives C:\ws\.
                if (String.IsNullOrEmpty(Request.FilesytemBasePath) || "Dokumentenspeicher".Equals(Request.FilesytemBasePath))
                {
                    Request.FilesytemBasePath = workspace + "\\";
                }
                // When FilenameCheckedOut is empty it is built from workspace, Name and Extension.
                // For example, C:\ws with "report" and ".pdf" gives C:\ws\report.pdf.
                if (String.IsNullOrEmpty(Request.File.FilenameCheckedOut))
                {
                    Request.File.FilenameCheckedOut = Path.Combine(workspace, Request.File.Name + Request.File.Extension); // fallback
                }
                // An empty Name is recovered from FilenameCheckedOut without its extension. For
                // example, C:\ws\report.pdf gives "report".
                if (String.IsNullOrEmpty(Request.File.Name))
                {
                    Request.File.Name = Path.GetFileNameWithoutExtension(Request.File.FilenameCheckedOut); // fallback
                }
                string src = Request.File.FilenameCheckedOut;
                if (Request.FilesytemBasePath != null)
                {
                    src = Request.FilesytemBasePath + "\\" + src;
                }
                string file = src; // lokale Datei

                // dokument-serverdatei
                file = Path.Combine(workspace, Request.File.Name + Request.File.Extension); // ziel-datei
                // The target is always workspace\Name+Extension, whatever FilenameCheckedOut
                // holds. The check rejects a Name such as "..\x" that resolves to a path outside
                // the workspace.
                if (!IsInsideFolder(workspace, file))
                {
                    throw new UnauthorizedAccessException("Zieldatei liegt außerhalb des Dokumentenspeichers: " + Request.File.Name + Request.File.Extension);
                }
                
                // The three helper calls run in order: server reachable, target directory present,
                // directory writable. Their return values are discarded, so only an exception
                // thrown by one of them would stop the upload, through the catch below.
                NFFilesystemDocumentHelper fp = new NFFilesystemDocumentHelper(); // prepare filesystem
                fp.IsFileServerConnected(_repository); // remote-directory exists?
                fp.DirectoryExists(file); // remote-pfad existiert?
                fp.CanWriteRemoteDirectory(file, false, LogWriter, TraceManager); // write ok?

                // copy (the file's content comes in the request's stream)
                using (FileStream Target = File.Create(file))
                {
                    // Copies from the stream's current position to its end. File.Create truncates
                    // an existing file first, so an older version is fully replaced.
                    Request.FileByteStream.CopyTo(Target);
                }
            }
            catch (Exception ex)
            {
                NFLog.ToLog(LogWriter, TraceManager, "Fehler in NFFilesystemDocumentDataService.UploadFile [Abbruch]");
                NFLog.LogExceptionMessageAndReport(ex, ExceptionManager);
            }
        }

        /// <summary>
        /// Both paths are made absolute with Path.GetFullPath, which resolves ".." segments. The
        /// root gets a trailing separator so that C:\ws does not match C:\ws2\a.txt, and case is
        /// ignored. For example, root C:\ws with C:\ws\..\other\a.pdf resolves to C:\other\a.pdf
        /// and returns false. An empty base folder stands for the current directory.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(String.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public NFRemoteFileInfo DownloadFile(NFDownloadRequest Request)
        {
            // The file of the repository's entry, as UploadFile placed it in the project's workspace; the answer's
            // body is an empty stream where it is missing (WCF sends no null body).
            NFRemoteFileInfo Result = ExecuteRemoteFileExists(Request);
            // The path is built from the request's Name and Extension, not from the database
            // entry, in the same form that UploadFile writes when a project is set.
            string file = Path.Combine(_project.FileWorkspacePath, Request.File.Name + Request.File.Extension);
            // An entry that exists in the database but has no file on disk is reported as
            // FileNotFound, and the body becomes Stream.Null.
            if (Result.ErrorCode == NFRemoteFileInfoResultCode.OK && !File.Exists(file))
                Result.ErrorCode = NFRemoteFileInfoResultCode.FileNotFound;
            // The opened FileStream travels in the result, so closing it is left to whoever
            // consumes the answer.
            Result.FileByteStream = Result.ErrorCode == NFRemoteFileInfoResultCode.OK ? (Stream)File.OpenRead(file) : Stream.Null;
            return Result;
        }

        /// <summary>
        /// Returns null in every case; no file and no database entry is removed.
        /// </summary>
        public NFRemoteFileInfo DeleteFile(NFDownloadRequest Request)
        {
            // inactive
            return null;
        }

        // db-relevant
        public NFRemoteFileInfo FileExists(NFDownloadRequest Request)
        {
            // checks whether a remote file exists (check via DB-entry)

            if (Request == null)
            {
                NFLog.LogExceptionMessageAndReport("[NFFilesystemDocumentDataService.FileExists]: Keine Eingabedaten für Operation 'FileExists' vorhanden; das \"Request\"-Actual Argument ist NULL");
            }

            if (Request.File == null || Request.File.DocumentId == null)
            {
                NFLog.LogExceptionMessageAndReport("[NFFilesystemDocumentDataService.FileExists]: Eingabedaten unvollständig für Operation 'FileExists': der \"Request\"-Parameter \"InfoID\" ist NULL und der Parameter \"CategoryID\" ist NULL 00247b");
            }

            if (String.IsNullOrEmpty(Request.File.Name) && String.IsNullOrEmpty(Request.File.FilenameCheckedOut))
            {
                NFLog.LogExceptionMessageAndReport("[NFFilesystemDocumentDataService.FileExists]: Eingabedaten unvollständig für Operation 'FileExists': der \"Request\"-Parameter \"RemoteFileName\" ist NULL und der Parameter \"LocalFileName\" ist NULL 00247c");
            }

            // These are the same fallbacks as in UploadFile, except that the workspace always
            // comes from the project here.
            if (String.IsNullOrEmpty(Request.File.FilenameCheckedOut))
            {
                Request.File.FilenameCheckedOut = Path.Combine(_project.FileWorkspacePath, Request.File.Name + Request.File.Extension); // fall-back
            }
            if (String.IsNullOrEmpty(Request.File.Name))
            {
                Request.File.Name = Path.GetFileNameWithoutExtension(Request.File.FilenameCheckedOut); // fall-back
            }

            // The database entry decides first; the disk is consulted only when the entry exists.
            NFRemoteFileInfo FileFoundOnFileServer = ExecuteRemoteFileExists(Request);

            // Set before the early return, so the caller gets the workspace path on both outcomes.
            FileFoundOnFileServer.FilesytemBasePath = _project.FileWorkspacePath; // pass-trough

            if (FileFoundOnFileServer.ErrorCode != NFRemoteFileInfoResultCode.OK)
            {
                // exit
                return FileFoundOnFileServer;
            }

            // check filesystem
            var file1 = Request.File.FilenameCheckedOut;

            NFFilesystemDocumentHelper fp = new NFFilesystemDocumentHelper();

            // This checks FilenameCheckedOut, which the caller may have set to any path.
            // DownloadFile instead checks workspace\Name+Extension.
            bool NFFile_exists = fp.FileExists(file1); // file is local

            FileFoundOnFileServer.ErrorCode = NFFile_exists ? NFRemoteFileInfoResultCode.OK : NFRemoteFileInfoResultCode.FileNotFound;
            // ErrorText is always null in the answer that reaches this point.
            FileFoundOnFileServer.ErrorText = null;

            return FileFoundOnFileServer;
        }

        /// <summary>
        /// Runs the same validation and fallbacks as FileExists, then builds its answer from the
        /// repository entry alone, without opening the file on disk.
        /// </summary>
        public NFRemoteFileInfo GetFileContentHash(NFDownloadRequest Request)
        {
            if (Request == null)
            {

                NFLog.LogExceptionMessageAndReport("Keine Eingabedaten für Operation 'GetFileContentHash' vorhanden; das \"Request\"-Actual Argument ist NULL");
            }
            if (Request.File == null || Request.File.DocumentId == null)
            {

                NFLog.LogExceptionMessageAndReport("Eingabedaten unvollständig für Operation 'GetFileContentHash': der \"Request\"-Parameter \"InfoID\" ist NULL und der Parameter \"CategoryID\" ist NULL 00247b");
            }
            if (String.IsNullOrEmpty(Request.File.Name) && String.IsNullOrEmpty(Request.File.FilenameCheckedOut))
            {

                NFLog.LogExceptionMessageAndReport("Eingabedaten unvollständig für Operation 'GetFileContentHash': der \"Request\"-Parameter \"RemoteFileName\" ist NULL und der Parameter \"LocalFileName\" ist NULL 00247c");
            }

            if (String.IsNullOrEmpty(Request.File.FilenameCheckedOut))
            {
                Request.File.FilenameCheckedOut = Path.Combine(_project.FileWorkspacePath, Request.File.Name + Request.File.Extension); // fallback = config
            }
            if (String.IsNullOrEmpty(Request.File.Name))
            {
                Request.File.Name = Path.GetFileNameWithoutExtension(Request.File.FilenameCheckedOut); // fallback
            }

            NFRemoteFileInfo FileFoundOnFileServer = ExecuteRemoteFileExists(Request);

            FileFoundOnFileServer.FilesytemBasePath = _project.FileWorkspacePath;

            if (FileFoundOnFileServer.ErrorCode != NFRemoteFileInfoResultCode.OK)
            {
                // exit
                return FileFoundOnFileServer;
            }

            // Takes the entry's write time; a null value becomes default(DateTime), which is
            // DateTime.MinValue.
            DateTime tsFileServer = FileFoundOnFileServer.File.FileLastWriteOn.GetValueOrDefault();

            DateTime tsLastTouchedServer = new DateTime();
            Int64? LastKnownFileServerPfadSize = new Int64();
            String LastKnownFileServerMd5Fingerprint = String.Empty;

            // A missing write time is left at DateTime.MinValue; any other value passes through
            // unchanged.
            if (tsFileServer != new DateTime())
            {
                tsLastTouchedServer = tsFileServer;
            }

            FileFoundOnFileServer.File.FileLastWriteOn = tsLastTouchedServer;
            FileFoundOnFileServer.File.Size = LastKnownFileServerPfadSize.GetValueOrDefault();
            FileFoundOnFileServer.Text = LastKnownFileServerMd5Fingerprint; // the hash comes back in Text

            return FileFoundOnFileServer;
        }

        /// <summary>
        /// The file's entry in the repository database: the file is among its document's files there. The answer's body
        /// is an empty stream (WCF sends no null body).
        /// </summary>
        private NFRemoteFileInfo ExecuteRemoteFileExists(NFDownloadRequest Request)
        {
            // Starts as FileNotFound, carrying the request's own file and Stream.Null. Only a
            // matching entry turns it to OK and replaces File with the database entry.
            NFRemoteFileInfo Result = new NFRemoteFileInfo { RepositoryGuid = Request.RepositoryGuid, ProjectGuid = Request.ProjectGuid, File = Request.File, ErrorCode = NFRemoteFileInfoResultCode.FileNotFound, FileByteStream = Stream.Null };
            // A new store is created for each lookup and initialised with the repository set by
            // Initialize.
            NFRepositoryDataService Store = new NFRepositoryDataService();
            Store.Initialize(_repository, false);
            // DocumentId.Value throws InvalidOperationException when DocumentId is null. A missing
            // document or an Id with no match leaves FileNotFound, and if Ids repeat the first
            // match wins.
            NFDocument Document = Store.GetDocument(Request.File.DocumentId.Value);
            NFFile Entry = Document == null ? null : Document.Files.FirstOrDefault(f => f.Id == Request.File.Id);
            if (Entry != null)
            {
                Result.File = Entry;
                Result.ErrorCode = NFRemoteFileInfoResultCode.OK;
            }
            return Result;
        }

        public override string ToString()
        {
            return null;
        }

    }
    // ==================================================================================
    // HINWEIS: CMIS-Backend
    // ==================================================================================
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(NFCmisDocumentDataService))]
    public class NFCmisDocumentDataService : INFDocumentDataService, INFDataService, IDisposable
    {
        private bool _serviceFileWatchActive = false;

        private ExceptionManager _exceptionManager = null;

        private TraceManager _traceManager = null;

        private LogWriter _logWriter = null;

        private INFCommonInfrastructureService _commonService = null;

        private SqlConnection _DataReaderConnection = null;

        private SqlTransaction _trans = null;

        private static NFCmisDocumentDataService _cmisDataService = null;

        /// <summary>
        /// Freigeben
        /// </summary>
        public void Dispose()
        {

        }

        private void DisposeFieldReferences(bool methodDisposing)
        {
        }

        /// <summary>
        /// The Import properties of this backend accept the injected value but discard it and
        /// always return null. No member of this class logs anything.
        /// </summary>
        [Import]
        public ExceptionManager ExceptionManager
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        [Import]
        public TraceManager TraceManager
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        [Import]
        public LogWriter LogWriter
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        [Import]
        public INFCommonInfrastructureService CommonInfrastructureService
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Like the filesystem backend, it exposes no shared SQL connection or transaction: the
        /// getters return null and the setters ignore the value.
        /// </summary>
        public SqlConnection GlobalConnection
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public SqlTransaction GlobalTransaction
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Initialisieren
        /// </summary>
        public void Initialize(NFRepository Repository, NFProject Project = null, string Secret = "")
        {
        }

        /// <summary>
        /// Does nothing, so the file-watch flag stays false.
        /// </summary>
        public void EnableFileWatcher(bool Enable)
        {
        }

        /// <summary>
        /// Every file operation throws NotSupportedException with the class and method name as its
        /// message. A caller routed to this backend therefore fails at once instead of receiving a
        /// null result.
        /// </summary>
        public void UploadFile(NFRemoteFileInfo Request)
        {
            throw new NotSupportedException("NFCmisDocumentDataService.UploadFile");
        }

        public NFRemoteFileInfo DownloadFile(NFDownloadRequest Request)
        {
            throw new NotSupportedException("NFCmisDocumentDataService.DownloadFile");
        }

        public NFRemoteFileInfo DeleteFile(NFDownloadRequest Request)
        {
            throw new NotSupportedException("NFCmisDocumentDataService.DeleteFile");

        }

        public NFRemoteFileInfo FileExists(NFDownloadRequest Request)
        {
            throw new NotSupportedException("NFCmisDocumentDataService.FileExists");
        }

        public NFRemoteFileInfo GetFileContentHash(NFDownloadRequest Request)
        {
            throw new NotSupportedException("NFCmisDocumentDataService.GetFileContentHash");
        }

        public override string ToString()
        {
            return null;
        }

    }
}
