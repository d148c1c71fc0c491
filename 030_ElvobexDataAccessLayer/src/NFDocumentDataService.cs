using System;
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
        private NFRepository _repository = null;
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

        public void Dispose()
        {
        }

        private void DisposeFieldReferences(bool methoddisposing)
        {
        }

        [Import]
        public ExceptionManager ExceptionManager
        {
            get { return null; }
            set { }
        }

        [Import]
        public TraceManager TraceManager
        {
            get { return null; }
            set { }
        }

        [Import]
        public LogWriter LogWriter
        {
            get { return null; }
            set { }
        }

        [Import]
        public INFCommonInfrastructureService CommonInfrastructureService
        {
            get { return null; }
            set { }
        }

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

        public void Initialize(NFRepository Repository, NFProject Project = null, string Secret = "")
        {
        }

        public void EnableFileWatcher(bool Enable)
        {
        }

        public void UploadFile(NFRemoteFileInfo Request)
        {
            try
            {
                NFLog.ToLog(LogWriter, TraceManager, "NFFilesystemDocumentDataService.UploadFile wurde aufgerufen");

                if (Request == null)
                {
                    NFLog.LogExceptionMessageAndReport("Keine Eingabedaten für Operation 'UploadFile' vorhanden; Das \"Request\"-Argument ist NULL");
                }
                if (NFStringHelper.IsNullOrEmpty(Request.RequestState.ToString()))
                {
                    NFLog.LogExceptionMessageAndReport("Keine ausreichenden Eingabedaten (RequestState) für Operation 'UploadFile' vorhanden");
                }
                if (NFStringHelper.IsNullOrEmpty(Request.LocalFolderName) || "Dokumentenspeicher".Equals(Request.LocalFolderName))
                {
                    Request.LocalFolderName = _repository.FSOptions.DocStoragePath + "\\";
                }
                if (NFStringHelper.IsNullOrEmpty(Request.LocalFileName))
                {
                    Request.LocalFileName = _repository.FSOptions.DocStoragePath + "\\" + Request.RemoteFileName; // fallback
                }
                if (NFStringHelper.IsNullOrEmpty(Request.RemoteFileName))
                {
                    Request.RemoteFileName = Path.GetFileName(Request.LocalFileName); // fallback
                }
                string src = Request.LocalFileName;
                if (Request.LocalFolderName != null)
                {
                    src = Request.LocalFolderName + "\\" + src;
                }
                string file = src; // lokale Datei

                // dokument-serverdatei
                file = Path.Combine(_repository.FSOptions.DocStoragePath, Request.RemoteFileName); // ziel-datei
                if (!IsInsideFolder(_repository.FSOptions.DocStoragePath, file))
                {
                    throw new UnauthorizedAccessException("Zieldatei liegt außerhalb des Dokumentenspeichers: " + Request.RemoteFileName);
                }
                
                NFFilesystemDocumentHelper fp = new NFFilesystemDocumentHelper(); // prepare filesystem
                fp.IsFileServerConnected(_repository); // remote-directory exists?
                fp.DirectoryExists(file); // remote-pfad existiert?
                fp.CanWriteRemoteDirectory(file, false, LogWriter, TraceManager); // write ok?

                // copy
                File.Copy(src, file, true);
            }
            catch (Exception ex)
            {
                NFLog.ToLog(LogWriter, TraceManager, "Fehler in NFFilesystemDocumentDataService.UploadFile [Abbruch]");
                NFLog.LogExceptionMessageAndReport(ex, ExceptionManager);
            }
        }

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
            // inactive
            return null;
        }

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

            if (NFStringHelper.IsNullOrEmpty(Request.InfoID) &&                NFStringHelper.IsNullOrEmpty(Request.CategoryID))
            {
                NFLog.LogExceptionMessageAndReport("[NFFilesystemDocumentDataService.FileExists]: Eingabedaten unvollständig für Operation 'FileExists': der \"Request\"-Parameter \"InfoID\" ist NULL und der Parameter \"CategoryID\" ist NULL 00247b");
            }

            if (NFStringHelper.IsNullOrEmpty(Request.RemoteFileName) &&                NFStringHelper.IsNullOrEmpty(Request.LocalFileName))
            {
                NFLog.LogExceptionMessageAndReport("[NFFilesystemDocumentDataService.FileExists]: Eingabedaten unvollständig für Operation 'FileExists': der \"Request\"-Parameter \"RemoteFileName\" ist NULL und der Parameter \"LocalFileName\" ist NULL 00247c");
            }

            if ("Dokumentenspeicher".Equals(Request.InfoID)){
                Request.InfoID = null;

            }
            if (NFStringHelper.IsNullOrEmpty(Request.LocalFolderName) || "Dokumentenspeicher".Equals(Request.LocalFolderName))
            {
                Request.LocalFolderName = _repository.FSOptions.DocStoragePath + "\\";
            }
            if (NFStringHelper.IsNullOrEmpty(Request.LocalFileName))
            {
                Request.LocalFileName = _repository.FSOptions.DocStoragePath + "\\" + Request.RemoteFileName; // fall-back
            }
            if (NFStringHelper.IsNullOrEmpty(Request.RemoteFileName))
            {
                Request.RemoteFileName = Path.GetFileName(Request.LocalFileName); // fall-back
            }

            NFDataAccessHelpers ssql = new NFDataAccessHelpers(_DataReaderConnection, null);

            NFRemoteFileInfo FileFoundOnFileServer = new NFRemoteFileInfo();

            if (!NFStringHelper.IsNullOrEmpty(Request.CategoryID) && !"null".Equals(Request.CategoryID))
                FileFoundOnFileServer = ssql.ExecuteRemoteFileExists(Request.CategoryID);
            else
                FileFoundOnFileServer = ssql.ExecuteRemoteFileExistsFromInfoID(Request.InfoID);

            FileFoundOnFileServer.LocalFolderName = Request.LocalFolderName; // pass-trough

            if (FileFoundOnFileServer.FileExists == false)
            {
                // exit
                return FileFoundOnFileServer;
            }

            // check filesystem
            var file1 = Request.LocalFileName;

            NFFilesystemDocumentHelper fp = new NFFilesystemDocumentHelper();

            bool NFFile_exists = fp.FileExists(file1, Request.IsImportRequest); // file is local

            FileFoundOnFileServer.FileExists = NFFile_exists;
            FileFoundOnFileServer.Exception = null;

            return FileFoundOnFileServer;
        }

        public NFRemoteFileInfo GetFileContentHash(NFDownloadRequest Request)
        {
            if (Request == null)
            {

                NFLog.LogExceptionMessageAndReport("Keine Eingabedaten für Operation 'GetFileContentHash' vorhanden; das \"Request\"-Actual Argument ist NULL");
            }
            if (NFStringHelper.IsNullOrEmpty(Request.InfoID) && NFStringHelper.IsNullOrEmpty(Request.CategoryID))
            {

                NFLog.LogExceptionMessageAndReport("Eingabedaten unvollständig für Operation 'GetFileContentHash': der \"Request\"-Parameter \"InfoID\" ist NULL und der Parameter \"CategoryID\" ist NULL 00247b");
            }
            if (NFStringHelper.IsNullOrEmpty(Request.RemoteFileName) && NFStringHelper.IsNullOrEmpty(Request.LocalFileName))
            {

                NFLog.LogExceptionMessageAndReport("Eingabedaten unvollständig für Operation 'GetFileContentHash': der \"Request\"-Parameter \"RemoteFileName\" ist NULL und der Parameter \"LocalFileName\" ist NULL 00247c");
            }

            if (NFStringHelper.IsNullOrEmpty(Request.LocalFolderName) || "Dokumentenspeicher".Equals(Request.LocalFolderName))
            {
                Request.LocalFolderName = _repository.FSOptions.DocStoragePath + "\\";
            }
            if (NFStringHelper.IsNullOrEmpty(Request.LocalFileName))
            {
                Request.LocalFileName = _repository.FSOptions.DocStoragePath + "\\" + Request.RemoteFileName; // fallback = config
            }
            if (NFStringHelper.IsNullOrEmpty(Request.RemoteFileName))
            {
                Request.RemoteFileName = Path.GetFileName(Request.LocalFileName); // fallback
            }

            NFDataAccessHelpers ssql = new NFDataAccessHelpers(GlobalConnection, null);

            NFRemoteFileInfo FileFoundOnFileServer = new NFRemoteFileInfo();

            if (!NFStringHelper.IsNullOrEmpty(Request.CategoryID) && "null" != Request.CategoryID)
                FileFoundOnFileServer = ssql.ExecuteRemoteFileExists(Request.CategoryID);
            else
                FileFoundOnFileServer = ssql.ExecuteRemoteFileExistsFromInfoID(Request.InfoID);

            FileFoundOnFileServer.LocalFolderName = Request.LocalFolderName;

            if (FileFoundOnFileServer.FileExists == false)
            {
                // exit
                return FileFoundOnFileServer;
            }

            DateTime tsFileServer = FileFoundOnFileServer.RemoteStorageNode.LastTouchedServerTime;

            DateTime tsLastTouchedServer = new DateTime();
            Int64? LastKnownFileServerPfadSize = new Int64();
            Int64? LastKnownFileServerPfadSizePathsAndSubFoldersComplete = new Int64();
            String LastKnownFileServerMd5Fingerprint = String.Empty;

            if (NFDateTimeHelper.IsDbDateTimeNull(tsFileServer) == false)
            {
                tsLastTouchedServer = tsFileServer;
            }

            FileFoundOnFileServer.RemoteStorageNode.LastTouchedServerTime = tsLastTouchedServer;
            FileFoundOnFileServer.RemoteStorageNode.FileSize = LastKnownFileServerPfadSize;
            FileFoundOnFileServer.RemoteStorageNode.FileSizePathsAndSubFoldersComplete = LastKnownFileServerPfadSizePathsAndSubFoldersComplete;
            FileFoundOnFileServer.RemoteStorageNode.MD5FingerPrint = LastKnownFileServerMd5Fingerprint;

            return FileFoundOnFileServer;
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

        public void EnableFileWatcher(bool Enable)
        {
        }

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
