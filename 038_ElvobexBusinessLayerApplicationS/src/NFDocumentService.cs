/*
 * Exposes document storage over WCF as one shared service instance: each file operation finds the
 * registered repository, picks a document data service by the file's source type, and forwards the
 * request to it. Repositories live in _RepositoryDictionary, which is filled at construction from
 * the engine's system service, extended by Initialize and reduced by RemoveRepositoryInstance.
 * Projects and SQL CE document data services are cached per Guid under one lock, because calls run
 * concurrently on the same object. The package operations move project, attachment or document
 * data as an indented JSON file inside a zip in a fresh temp folder, either streaming it out or
 * reading an upload back and saving the project. Every operation sends failures through the
 * ExceptionManager policy before they leave.
 */
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Elvobex.BusinessLayer.ApplicationServices.State;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using ZetaLongPaths;

namespace Elvobex.BusinessLayer.ApplicationServices
{
    /// <summary>
    /// Shared MEF part exported as INFDocumentService and hosted by WCF as one instance with
    /// ConcurrencyMode.Multiple, so overlapping calls see every field below at the same time;
    /// writes to the caches and removals from the repository dictionary go through _LockObject.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(INFDocumentService))]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    [ExceptionShielding("NFApplicationServicePolicy")]
    public class NFDocumentService : INFDocumentService, IDisposable
    {
        /// <summary>
        /// Set to true by Dispose(bool), whether Dispose() or the finalizer called it.
        /// </summary>
        bool _Disposed = false;
        /// <summary>
        /// Single monitor guarding _Projects, the Elvobex service cache and repository removal;
        /// none of those locked sections nests inside another.
        /// </summary>
        private object _LockObject = new Object();
        /// <summary>
        /// Replaced in the constructor by a child container built over the injected one;
        /// ComposeParts runs against that child.
        /// </summary>
        private readonly CompositionContainer _Container;
        /// <summary>
        /// Reached through its SystemService (repository list) and RepositoryService (projects,
        /// files, attachments, documents), each used through its Value property.
        /// </summary>
        private readonly INFEngineServer _EngineServer;
        /// <summary>
        /// Repositories known to this service, keyed by repository Guid; every source-type case
        /// resolves the request's repository here.
        /// </summary>
        private RepositoryDictionary _RepositoryDictionary = new RepositoryDictionary();
        /// <summary>
        /// Projects fetched for FileSystem requests, keyed by project Guid and kept for the life of
        /// the service; an entry is fetched again when it is null or its FileWorkspacePath no
        /// longer contains the repository's ProjectFilesBasePath.
        /// </summary>
        private Dictionary<Guid, NFProject> _Projects;
        /// <summary>
        /// One SQL CE document data service per repository Guid, reused by later Elvobex requests;
        /// RemoveRepositoryInstance leaves these entries in place.
        /// </summary>
        private Dictionary<Guid, INFDocumentDataService> _ElvobexFileStoreDocumentDataServices;
        /// <summary>
        /// Last data service chosen by any operation. Each call overwrites it, and Dispose commits
        /// and closes only the transaction and connection of the one that was set last.
        /// </summary>
        private INFDocumentDataService _DocumentDataService;

        /// <summary>
        /// MEF supplies the host container and engine server. Order matters: composition fills
        /// ExceptionManager before LoadAvailableRepositories runs, because that method's catch
        /// block calls it.
        /// </summary>
        [ImportingConstructor]
        public NFDocumentService(CompositionContainer container, INFEngineServer engineServer)
        {
            _Container = container;
            _EngineServer = engineServer;

            // Child container over the injected one, so the parts composed here resolve their
            // imports from the host's exports.
            _Container = new CompositionContainer(container);

            try
            {
                // Fills this instance's [Import] properties (ExceptionManager, TraceManager,
                // LogWriter); any failure propagates and the service is not created.
                AttributedModelServices.ComposeParts(_Container, this);
            }
            catch (CompositionException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }

            _Projects = new Dictionary<Guid, NFProject>();
            _ElvobexFileStoreDocumentDataServices = new Dictionary<Guid, INFDocumentDataService>();
            // Loads the system repository list once at start; Initialize can add more repositories
            // later.
            LoadAvailableRepositories();
        }

        /// <summary>
        /// Commits the pending global transaction before closing the connection, so work done
        /// through the last used data service is kept. Exceptions from either step are discarded,
        /// so the other step still runs and disposal always completes.
        /// </summary>
        public void Dispose()
        {
            // First, commit the main GlobalTransaction if it exists
            if (_DocumentDataService != null)
            {
                if (_DocumentDataService.GlobalTransaction != null)
                {
                    try
                    {
                        _DocumentDataService.GlobalTransaction.Commit();
                    }
                    catch { }
                }

                // Then, close the main GlobalConnection if it exists
                if (_DocumentDataService.GlobalConnection != null && _DocumentDataService.GlobalConnection.State == ConnectionState.Open)
                {
                    try
                    {
                        _DocumentDataService.GlobalConnection.Close();
                    }
                    catch { }
                }
            }
            
            // SuppressFinalize after the explicit path stops the finalizer from running
            // Dispose(false) later.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only records that disposal happened; both Dispose() and the finalizer end here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }

            _Disposed = true;
        }
        /// <summary>
        /// Runs only when Dispose() was never called, and then it does not touch the data service's
        /// transaction or connection.
        /// </summary>
        ~NFDocumentService()
        {
            Dispose(false);
        }

        #region Properties

        /// <summary>
        /// Imported ExceptionManager
        /// </summary>
        /// <value>The exception manager.</value>
        [Import]
        public ExceptionManager ExceptionManager { get; set; }

        /// <summary>
        /// Set by ComposeParts in the constructor, together with ExceptionManager.
        /// </summary>
        [Import]
        public TraceManager TraceManager { get; set; }

        /// <summary>
        /// Also filled during construction; like the other imports it stays null until ComposeParts
        /// has run.
        /// </summary>
        [Import]
        public LogWriter LogWriter { get; set; }

        #endregion

        #region Helper

        /// <summary>
        /// Chooses and prepares the data service for a source type. FileSystem yields an instance
        /// bound to the repository and the cached project; Elvobex yields a SQL CE service cached
        /// per repository; Cmis yields a fresh instance on each call; any other value yields null,
        /// which every caller treats as nothing to do. Only the FileSystem case uses
        /// FilesytemBasePath. Example: two Elvobex requests for repository A return the same
        /// object, while two FileSystem requests for one project share one cached NFProject.
        /// </summary>
        private INFDocumentDataService GetNFDocumentDataService(Guid RepositoryGuid, Guid ProjectGuid, string SourceType, string FilesytemBasePath = "")
        {
            switch (SourceType)
            {
                case "FileSystem":
                    INFDocumentDataService DocumentDataService = ServiceLocator.Current.GetInstance<NFFilesystemDocumentDataService>();
                    // Read before the membership check below. The repository's
                    // ProjectFilesBasePath decides whether the cached project can still be used.
                    var repository = _RepositoryDictionary.GetRepository(RepositoryGuid);
                    NFProject Project;
                    lock (_LockObject)
                    {
                        // Fetching and caching under the lock means concurrent requests for one
                        // project add it only once; Dictionary.Add would throw on a second insert
                        // of the same key.
                        if (!_Projects.ContainsKey(ProjectGuid))
                        {
                            _Projects.Add(ProjectGuid, _EngineServer.RepositoryService.Value.GetProject(RepositoryGuid, ProjectGuid, false, false, false, false, false, false, false));
                        }
                        else if (_Projects[ProjectGuid] == null || !_Projects[ProjectGuid].FileWorkspacePath.Contains(repository.ProjectFilesBasePath))
                        {
                            // Refetch when the cached entry is null or its workspace path lies
                            // outside this repository's ProjectFilesBasePath, for example a path
                            // cached while the project was served from a different base folder.
                            _Projects[ProjectGuid] = _EngineServer.RepositoryService.Value.GetProject(RepositoryGuid, ProjectGuid, false, false, false, false, false, false, false);
                        }
                        // Read inside the lock, so Project matches the entry that was just checked
                        // or stored.
                        Project = _Projects[ProjectGuid];
                    }
                    // Only a registered repository may initialize the service. Otherwise the Guid
                    // text is written to RepositoryNotFound.txt through NFDebugTools, and an
                    // ArgumentException with the same text is thrown; the calling operation's
                    // catch block then passes it to the exception policy.
                    if (_RepositoryDictionary.ContainsKey(RepositoryGuid))
                    {
                        DocumentDataService.Initialize(repository, Project, FilesytemBasePath);
                    }
                    else
                    {
                        string ErrorMessage = string.Concat("RepositoryGuid: ", RepositoryGuid) + Environment.NewLine + Environment.NewLine;
                        NFDebugTools.WriteTextToFile(ErrorMessage, "RepositoryNotFound.txt");
                        throw new ArgumentException(ErrorMessage);
                    }
                    return DocumentDataService;

                // Returns the cached service for this repository when one exists, without taking
                // the lock.
                case "Elvobex":
                    // That doesn't work if multinstance application when an other application that attaches documents has not removed a previously sent repository
                    if (_ElvobexFileStoreDocumentDataServices.ContainsKey(RepositoryGuid))
                    {
                        return _ElvobexFileStoreDocumentDataServices[RepositoryGuid];
                    }

                    // Chooses by the repository's FileStoreType, compared case-insensitively. Both
                    // branches build, initialize and cache an NFSqlCeDocumentDataService the same
                    // way, with no project and an empty base path.
                    if (string.Equals(this._RepositoryDictionary.GetRepository(RepositoryGuid).FileStoreType, "SqlServer", StringComparison.OrdinalIgnoreCase))
                    {
                        // Handle SqlServer repository
                        lock (_LockObject)
                        {
                            // No part holds a SQL Server document data service: the data layer's file store serves it.
                            NFSqlCeDocumentDataService ElvobexDocumentDataService = ServiceLocator.Current.GetInstance<NFSqlCeDocumentDataService>();
                            ElvobexDocumentDataService.Initialize(this._RepositoryDictionary.GetRepository(RepositoryGuid), null, "");
                            // Remove before Add, so an entry stored by an overlapping call is
                            // replaced instead of making Dictionary.Add throw.
                            if (this._ElvobexFileStoreDocumentDataServices.ContainsKey(RepositoryGuid))
                            {
                                _ElvobexFileStoreDocumentDataServices.Remove(RepositoryGuid);
                            }
                            this._ElvobexFileStoreDocumentDataServices.Add(RepositoryGuid, ElvobexDocumentDataService);
                            return ElvobexDocumentDataService;
                        }
                    }
                    else
                    {
                        // Handle SQL CE repository (default)
                        lock (_LockObject)
                        {
                            NFSqlCeDocumentDataService ElvobexDocumentDataService = ServiceLocator.Current.GetInstance<NFSqlCeDocumentDataService>();
                            ElvobexDocumentDataService.Initialize(this._RepositoryDictionary.GetRepository(RepositoryGuid), null, "");
                            // Same replace-then-add as the SqlServer branch, keeping exactly one
                            // entry per repository Guid.
                            if (this._ElvobexFileStoreDocumentDataServices.ContainsKey(RepositoryGuid))
                            {
                                _ElvobexFileStoreDocumentDataServices.Remove(RepositoryGuid);
                            }
                            this._ElvobexFileStoreDocumentDataServices.Add(RepositoryGuid, ElvobexDocumentDataService);
                            return ElvobexDocumentDataService;
                        }
                    }

                 // Not cached: a service is resolved and initialized on every call, with no
                 // project and an empty base path.
                 case "Cmis":
                    var CmisDocumentDataService = ServiceLocator.Current.GetInstance<NFCmisDocumentDataService>();//Dies kann kann nicht als Lokaler singelton gehalten werden, da jede Connect zu Cmis Fehler produzieren kann
                    CmisDocumentDataService.Initialize(_RepositoryDictionary.GetRepository(RepositoryGuid), null, "");
                    return CmisDocumentDataService;

                // Unknown source types yield null; the operations then skip the work and return
                // null or nothing.
                default:
                    return null;
            }
        }

        #endregion

        #region INFDocumentService Members

        /// <summary>
        /// Registers a repository sent by a client. An existing entry with the same Id is kept
        /// rather than replaced, so the first registration wins. On success the return value is
        /// always an empty string.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public string Initialize(NFRepository Repository)
        {
            try
            {
                // Save all FileWorkspaces in System Dictionary
                if (!_RepositoryDictionary.ContainsKey(Repository.Id))
                {
                    _RepositoryDictionary.AddRepository(Repository);
                }


                return "";
            }
            catch (Exception ex)
            {
                Exception exceptioToThrow;
                // HandleException applies the ExceptionShieldingNFEngine policy. If the policy
                // supplies a replacement exception, that exception is thrown; otherwise the
                // original is rethrown with its stack. Every failure therefore still leaves the
                // method, and each operation below follows the same pattern.
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptioToThrow) && exceptioToThrow != null)
                    throw exceptioToThrow;
                throw;
            }
        }

        /// <summary>
        /// Pulls the system repository list from the engine and hands it to
        /// InitializeSystemRepositories; a null list leaves the dictionary unchanged. The
        /// constructor also calls this method.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public void LoadAvailableRepositories()
        {
            try
            {
                IEnumerable<NFRepository> repositories = _EngineServer.SystemService.Value.GetRepositories();
                if (repositories != null)
                {
                    _RepositoryDictionary.InitializeSystemRepositories(repositories);
                }
            }
            catch (Exception ex)
            {
                Exception exceptioToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptioToThrow) && exceptioToThrow != null)
                    throw exceptioToThrow;
                throw;
            }
        }

        /// <summary>
        /// Forgets a repository, so later FileSystem requests for it fail the registration check.
        /// Cached projects and cached SQL CE services are left untouched, so an Elvobex request for
        /// the same Guid still returns its cached service.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public void RemoveRepositoryInstance(Guid RepositoryGuid)
        {
            try
            {
                // The membership test runs outside the lock; only the removal itself is serialized
                // with the cache updates.
                if (_RepositoryDictionary.ContainsKey(RepositoryGuid))
                {
                    lock (_LockObject)
                        _RepositoryDictionary.Remove(RepositoryGuid);
                }
            }
            catch (Exception ex)
            {
                Exception exceptioToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptioToThrow) && exceptioToThrow != null)
                    throw exceptioToThrow;
                throw;
            }
        }

        /// <summary>
        /// Resolves the data service for the file's source type and hands it the whole request.
        /// Only this operation passes FilesytemBasePath; the others use the empty default.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public void UploadFile(NFRemoteFileInfo Request)
        {
            try
            {
                INFDocumentDataService DocumentDataService = GetNFDocumentDataService(Request.RepositoryGuid, Request.ProjectGuid, Request.File.SourceType, Request.FilesytemBasePath);
                // Remembered for Dispose even when it is null.
                _DocumentDataService = DocumentDataService;
                if (DocumentDataService != null)
                {

                    DocumentDataService.UploadFile(Request);
                }
            }
            catch (Exception ex)
            {
                Exception exceptioToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptioToThrow) && exceptioToThrow != null)
                    throw exceptioToThrow;
                throw;
            }
        }

        /// <summary>
        /// Returns whatever the data service returns, or null when the source type has no service.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFRemoteFileInfo DownloadFile(NFDownloadRequest Request)
        {
            try
            {
                INFDocumentDataService DocumentDataService = GetNFDocumentDataService(Request.RepositoryGuid, Request.ProjectGuid, Request.File.SourceType);
                _DocumentDataService = DocumentDataService;
                if (DocumentDataService != null)
                {

                    return DocumentDataService.DownloadFile(Request);
                }
                return null;
            }
            catch (Exception ex)
            {
                Exception exceptioToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptioToThrow) && exceptioToThrow != null)
                    throw exceptioToThrow;
                throw;
            }
        }


        /// <summary>
        /// Calls the same data-service upload as UploadFile but without the request's base path, so
        /// a FileSystem service is initialized with an empty one.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public void SynchronizeFile(NFRemoteFileInfo Request)
        {
            try
            {
                INFDocumentDataService DocumentDataService = GetNFDocumentDataService(Request.RepositoryGuid, Request.ProjectGuid, Request.File.SourceType);
                _DocumentDataService = DocumentDataService;
                if (DocumentDataService != null)
                {

                    DocumentDataService.UploadFile(Request);
                }
            }
            catch (Exception ex)
            {
                Exception exceptioToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptioToThrow) && exceptioToThrow != null)
                    throw exceptioToThrow;
                throw;
            }
        }

        /// <summary>
        /// The deletion result comes from the data service; null means this source type has no
        /// service.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFRemoteFileInfo DeleteFile(NFDownloadRequest Request)
        {
            try
            {
                INFDocumentDataService DocumentDataService = GetNFDocumentDataService(Request.RepositoryGuid, Request.ProjectGuid, Request.File.SourceType);
                _DocumentDataService = DocumentDataService;
                if (DocumentDataService != null)
                {
                    return DocumentDataService.DeleteFile(Request);
                }
                return null;
            }
            catch (Exception ex)
            {
                Exception exceptioToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptioToThrow) && exceptioToThrow != null)
                    throw exceptioToThrow;
                throw;
            }
        }

        /// <summary>
        /// Passes the existence check to the data service and returns its answer, or null for an
        /// unknown source type.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFRemoteFileInfo FileExists(NFDownloadRequest Request)
        {
            try
            {
                INFDocumentDataService DocumentDataService = GetNFDocumentDataService(Request.RepositoryGuid, Request.ProjectGuid, Request.File.SourceType);
                _DocumentDataService = DocumentDataService;
                if (DocumentDataService != null)
                {
                    return DocumentDataService.FileExists(Request);
                }
                return null;
            }
            catch (Exception ex)
            {
                Exception exceptioToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptioToThrow) && exceptioToThrow != null)
                    throw exceptioToThrow;
                throw;
            }
        }

        /// <summary>
        /// Asks the data service for the current content hash, which arrives in its Text. When the
        /// hash stored on Request.File is empty or differs, the new hash is written back through
        /// SaveFile before returning. Example: stored hash empty and computed hash H gives one
        /// SaveFile call with Hash = H; stored H and computed H gives no save.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFRemoteFileInfo GetFileContentHash(NFDownloadRequest Request)
        {
            try
            {
                INFDocumentDataService DocumentDataService = GetNFDocumentDataService(Request.RepositoryGuid, Request.ProjectGuid, Request.File.SourceType);
                _DocumentDataService = DocumentDataService;

                if (DocumentDataService != null)
                {
                    var LoggingHash = DocumentDataService.GetFileContentHash(Request);

                    // Invariant-culture comparison; a whitespace-only stored hash counts as
                    // missing.
                    if (string.IsNullOrWhiteSpace(Request.File.Hash) || !Request.File.Hash.Equals(LoggingHash.Text, StringComparison.InvariantCulture))
                    {
                        Request.File.Hash = LoggingHash.Text;
                        // The file is marked modified before SaveFile, and a fresh concurrency bag
                        // is passed by ref.
                        Request.File.Modified(true);
                        NFConcurrencyItemBag ConcurrencyItemBag = new NFConcurrencyItemBag();
                        _EngineServer.RepositoryService.Value.SaveFile(Request.RepositoryGuid, Request.File, ref ConcurrencyItemBag, false);
                    }
                    return LoggingHash;
                }
                return null;
            }
            catch (Exception ex)
            {
                Exception exceptioToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptioToThrow) && exceptioToThrow != null)
                    throw exceptioToThrow;
                throw;
            }
        }
        #endregion

        #region INfDocumentpackageService Members


        /// <summary>
        /// Builds a zip holding the project as indented JSON in a fresh temp folder and returns an
        /// open read stream on it. The project is loaded with GetProjectQuick, and its second flag
        /// is the inverse of OnlyStructureNodes. The JSON file is deleted after zipping, but the
        /// zip and its folder remain because the returned stream still reads from them. The result
        /// carries the request's file and DeleteDirectory = true.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFRemoteFileInfo GetAllProjectDataByDownloadFile(NFDownloadRequest Request)
        {
            try
            {
                // A new Guid per call keeps concurrent exports in separate folders.
                string TempPath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), System.Guid.NewGuid().ToString());
                ZlpIOHelper.CreateDirectory(TempPath);

                NFProject Project = _EngineServer.RepositoryService.Value.GetProjectQuick(Request.RepositoryGuid, Request.ProjectGuid
                    , true, !Request.OnlyStructureNodes, true, true, true, true);

                // Serialize to disk
                String ProjectdataDatei = ZlpPathHelper.Combine(TempPath, "projectdata.json");
                string ZielarchivName = ZlpPathHelper.Combine(TempPath, "files.zip");



                // Serializer settings shared by the package operations: ISO dates, null members
                // omitted, and serialization errors marked handled, so a failing member is skipped
                // instead of aborting the export.
                var SerializerJson = new JsonSerializer();
                SerializerJson.Converters.Add(new IsoDateTimeConverter());
                SerializerJson.NullValueHandling = NullValueHandling.Ignore; //Null-Attribute werden nicht gesendet - wichtig für die Kontraktformate
                SerializerJson.Error += delegate(object Sender, Newtonsoft.Json.Serialization.ErrorEventArgs Args)
                {
                    var _CurrentObj = Args.CurrentObject;
                    var _OriginalObj = Args.ErrorContext.OriginalObject;
                    Args.ErrorContext.Handled = true;
                };


                using (StreamWriter _sw = new StreamWriter(ProjectdataDatei))
                using (JsonWriter _writer = new JsonTextWriter(_sw))
                {
                    _writer.Formatting = Newtonsoft.Json.Formatting.Indented;

                    SerializerJson.Serialize(_writer, Project);

                }


                // UTF-8 entry names, Zip64 always, parallel deflate turned off, and 1,000,000-byte
                // stream and codec buffers.
                using (Ionic.Zip.ZipFile MeinZip = new Ionic.Zip.ZipFile(System.Text.Encoding.UTF8))
                {
                    MeinZip.UseZip64WhenSaving = Ionic.Zip.Zip64Option.Always;

                    MeinZip.ParallelDeflateThreshold = -1; //-1==Nie
                    MeinZip.BufferSize = 1000000;   //Puffer 1MB
                    MeinZip.CodecBufferSize = 1000000; //Puffer 1MB


                    if (ZlpIOHelper.FileExists(ProjectdataDatei))
                    {
                        // The empty directory argument puts projectdata.json at the archive root,
                        // which is where SaveProjectByUploadFile looks for it.
                        MeinZip.AddFile(ProjectdataDatei, "");
                    }
                    MeinZip.Save(ZielarchivName);
                }

                if (ZlpIOHelper.FileExists(ProjectdataDatei))
                    ZlpIOHelper.DeleteFile(ProjectdataDatei);


                // Provide the resulting zip-file as a file to keep it safe even if the opertatio fail on the client
                NFRemoteFileInfo _RemoteFileInfoResult = new NFRemoteFileInfo() { RepositoryGuid = Request.RepositoryGuid, File = Request.File, DeleteDirectory = true };
                // The stream is left open for the caller; whoever consumes the result decides when
                // to close it.
                var _DiskFs = new ZlpFileInfo(ZielarchivName).OpenRead();
                _RemoteFileInfoResult.FileByteStream = _DiskFs;
                return _RemoteFileInfoResult;
            }
            catch (Exception ex)
            {
                Exception exceptioToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptioToThrow) && exceptioToThrow != null)
                    throw exceptioToThrow;
                throw;
            }
        }

        /// <summary>
        /// Reverse of the project export. It copies the uploaded stream into _files.zip in a fresh
        /// temp folder, extracts projectdata.json if present, deserializes it into an NFProject
        /// marked Modified, and saves it as a complete project. If the archive has no JSON entry,
        /// nothing is saved and no error is raised.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public void SaveProjectByUploadFile(NFRemoteFileInfo Request)
        {
            try
            {
                NFProject _LiveProject = null;


                string TempPath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), System.Guid.NewGuid().ToString());
                ZlpIOHelper.CreateDirectory(TempPath);

                String Archivdatei = ZlpPathHelper.Combine(TempPath, "_files.zip");
                if (ZlpIOHelper.FileExists(Archivdatei))
                {
                    ZlpIOHelper.DeleteFile(Archivdatei);
                }

                //Das Zip-Archiv aus dem Stream extrahieren
                //allData stream to file
                byte[] buffer = new byte[2048];

                using (FileStream fs = new ZlpFileInfo(Archivdatei).OpenCreate())
                {
                    int currentByte = 0;

                    while (true)
                    {
                        // Copies in 2048-byte chunks until Read returns 0; for example, a
                        // 5000-byte upload reads 2048, 2048, 904, then 0.
                        currentByte = Request.FileByteStream.Read(buffer, 0, 2048);
                        if (currentByte == 0)
                        {
                            break;
                        }
                        else
                        {
                            fs.Write(buffer, 0, currentByte);
                        }
                    }

                    fs.Close();
                }

                //Das Zip-Archiv in Dateien dekomprimieren
                if (ZlpIOHelper.FileExists(Archivdatei))
                {
                    var options = new Ionic.Zip.ReadOptions { Encoding = Encoding.UTF8 };
                    using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(Archivdatei, options))
                    {
                        //Die projectdata.json wird in das Arbeitsverzeichnis entpackt
                        if (zip.EntryFileNames.Contains("projectdata.json"))
                        {
                            // Only this entry is extracted; any other entries in the archive are
                            // ignored.
                            zip["projectdata.json"].Extract(TempPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                        }
                    }

                    //Prüfen ob die Projektdatendatei (Entities) im Archiv ist
                    var Serializer = new JsonSerializer();
                    Serializer.Converters.Add(new IsoDateTimeConverter());

                    Serializer.NullValueHandling = NullValueHandling.Ignore; //Null-Attribute werden nicht gesendet - wichtig für die Kontraktformate


                    // Same error handling as the export, so a member that fails to read is skipped
                    // and the rest of the project still loads.
                    Serializer.Error += delegate(object Sender, Newtonsoft.Json.Serialization.ErrorEventArgs Args)
                    {
                        var _CurrentObj = Args.CurrentObject;
                        var _OriginalObj = Args.ErrorContext.OriginalObject;
                        Args.ErrorContext.Handled = true;
                    };


                    String Entitaetsdatei = ZlpPathHelper.Combine(TempPath, "projectdata.json");
                    if (ZlpIOHelper.FileExists(Entitaetsdatei))
                    {
                        using (StreamReader _sr = new StreamReader(Entitaetsdatei))
                        using (JsonReader _reader = new JsonTextReader(_sr))
                        {
                            _LiveProject = Serializer.Deserialize<NFProject>(_reader);
                            // Marks the deserialized project Modified, so the save treats it as an
                            // existing project.
                            _LiveProject.SetState(NFEntityState.Modified);  //Also an old project, uses State NFEntityState.Modified
                        }
                    }



                    // Removes the temp folder recursively, including the zip, before the save;
                    // this runs only when the zip file exists.
                    ZlpIOHelper.DeleteDirectory(TempPath, true);
                }

                // The project is saved into the repository named by the request, after its temp
                // files are gone.
                if (_LiveProject != null)
                {
                    // Save
                    _EngineServer.RepositoryService.Value.SaveCompleteProject(Request.RepositoryGuid, _LiveProject, false);
                }
            }
            catch (Exception ex)
            {
                Exception exceptioToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptioToThrow) && exceptioToThrow != null)
                    throw exceptioToThrow;
                throw;
            }
        }
        #endregion

        #region INFDocumentPackageService Members


        /// <summary>
        /// Same export pipeline as the project download, but the JSON holds the project's
        /// attachments; the archive entry keeps the name projectdata.json.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFRemoteFileInfo GetAllAttachmentDataByDownloadFile(NFDownloadRequest Request)
        {
            try
            {
                string TempPath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), System.Guid.NewGuid().ToString());
                ZlpIOHelper.CreateDirectory(TempPath);


                var Attachments = _EngineServer.RepositoryService.Value.GetAttachmentsForProject(Request.RepositoryGuid, Request.ProjectGuid);

                // Serialize to disk
                String ProjectdataDatei = ZlpPathHelper.Combine(TempPath, "projectdata.json");
                string ZielarchivName = ZlpPathHelper.Combine(TempPath, "files.zip");



                var SerializerJson = new JsonSerializer();
                SerializerJson.Converters.Add(new IsoDateTimeConverter());
                SerializerJson.NullValueHandling = NullValueHandling.Ignore; //Null-Attribute werden nicht gesendet - wichtig für die Kontraktformate
                SerializerJson.Error += delegate(object Sender, Newtonsoft.Json.Serialization.ErrorEventArgs Args)
                {
                    var _CurrentObj = Args.CurrentObject;
                    var _OriginalObj = Args.ErrorContext.OriginalObject;
                    Args.ErrorContext.Handled = true;
                };


                using (StreamWriter _sw = new StreamWriter(ProjectdataDatei))
                using (JsonWriter _writer = new JsonTextWriter(_sw))
                {
                    _writer.Formatting = Newtonsoft.Json.Formatting.Indented;

                    SerializerJson.Serialize(_writer, Attachments);

                }


                using (Ionic.Zip.ZipFile MeinZip = new Ionic.Zip.ZipFile(System.Text.Encoding.UTF8))
                {
                    MeinZip.UseZip64WhenSaving = Ionic.Zip.Zip64Option.Always;

                    MeinZip.ParallelDeflateThreshold = -1; //-1==Nie
                    MeinZip.BufferSize = 1000000;   //Puffer 1MB
                    MeinZip.CodecBufferSize = 1000000; //Puffer 1MB


                    if (ZlpIOHelper.FileExists(ProjectdataDatei))
                    {
                        MeinZip.AddFile(ProjectdataDatei, "");
                    }
                    MeinZip.Save(ZielarchivName);
                }


                if (ZlpIOHelper.FileExists(ProjectdataDatei))
                    ZlpIOHelper.DeleteFile(ProjectdataDatei);


                // Provide the resulting zip-file as a file to keep it safe even if the opertatio fail on the client
                NFRemoteFileInfo _RemoteFileInfoResult = new NFRemoteFileInfo() { RepositoryGuid = Request.RepositoryGuid, File = Request.File, DeleteDirectory = true };
                var _DiskFs = new ZlpFileInfo(ZielarchivName).OpenRead();
                _RemoteFileInfoResult.FileByteStream = _DiskFs;
                return _RemoteFileInfoResult;
            }
            catch (Exception ex)
            {
                Exception exceptioToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptioToThrow) && exceptioToThrow != null)
                    throw exceptioToThrow;
                throw;
            }
        }


        /// <summary>
        /// The same pipeline again, this time for the documents whose Guids are listed in
        /// Request.Guids, read through GetDocumentsById.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFRemoteFileInfo GetDocumentDataByIdByDownloadFile(NFDownloadRequest Request)
        {
            try
            {
                string TempPath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), System.Guid.NewGuid().ToString());
                ZlpIOHelper.CreateDirectory(TempPath);

                var Documents = _EngineServer.RepositoryService.Value.GetDocumentsById(Request.RepositoryGuid, Request.Guids);

                // Serialize to disk
                String ProjectdataDatei = ZlpPathHelper.Combine(TempPath, "projectdata.json");
                string ZielarchivName = ZlpPathHelper.Combine(TempPath, "files.zip");



                var SerializerJson = new JsonSerializer();
                SerializerJson.Converters.Add(new IsoDateTimeConverter());
                SerializerJson.NullValueHandling = NullValueHandling.Ignore; //Null-Attribute werden nicht gesendet - wichtig für die Kontraktformate
                SerializerJson.Error += delegate(object Sender, Newtonsoft.Json.Serialization.ErrorEventArgs Args)
                {
                    var _CurrentObj = Args.CurrentObject;
                    var _OriginalObj = Args.ErrorContext.OriginalObject;
                    Args.ErrorContext.Handled = true;
                };


                using (StreamWriter _sw = new StreamWriter(ProjectdataDatei))
                using (JsonWriter _writer = new JsonTextWriter(_sw))
                {
                    _writer.Formatting = Newtonsoft.Json.Formatting.Indented;

                    SerializerJson.Serialize(_writer, Documents);

                }


                using (Ionic.Zip.ZipFile MeinZip = new Ionic.Zip.ZipFile(System.Text.Encoding.UTF8))
                {
                    MeinZip.UseZip64WhenSaving = Ionic.Zip.Zip64Option.Always;

                    MeinZip.ParallelDeflateThreshold = -1; //-1==Nie
                    MeinZip.BufferSize = 1000000;   //Puffer 1MB
                    MeinZip.CodecBufferSize = 1000000; //Puffer 1MB


                    if (ZlpIOHelper.FileExists(ProjectdataDatei))
                    {
                        MeinZip.AddFile(ProjectdataDatei, "");
                    }
                    MeinZip.Save(ZielarchivName);
                }


                if (ZlpIOHelper.FileExists(ProjectdataDatei))
                    ZlpIOHelper.DeleteFile(ProjectdataDatei);


                // Provide the resulting zip-file as a file to keep it safe even if the opertatio fail on the client
                NFRemoteFileInfo _RemoteFileInfoResult = new NFRemoteFileInfo() { RepositoryGuid = Request.RepositoryGuid, File = Request.File, DeleteDirectory = true };
                var _DiskFs = new ZlpFileInfo(ZielarchivName).OpenRead();
                _RemoteFileInfoResult.FileByteStream = _DiskFs;
                return _RemoteFileInfoResult;
            }
            catch (Exception ex)
            {
                Exception exceptioToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptioToThrow) && exceptioToThrow != null)
                    throw exceptioToThrow;
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Returns the default object text, which is the type's full name.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
