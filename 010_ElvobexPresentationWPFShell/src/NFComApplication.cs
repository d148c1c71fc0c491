using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Threading;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Telerik.Windows.Zip;

using SyneRen.Shared.NativeMessaging.Interfaces.NF7;
using IOleClientSite = Microsoft.VisualStudio.OLE.Interop.IOleClientSite;
using IStorage = Microsoft.VisualStudio.OLE.Interop.IStorage;
using IEnumOLEVERB = Microsoft.VisualStudio.OLE.Interop.IEnumOLEVERB;
using IOleWindow = Microsoft.VisualStudio.OLE.Interop.IOleWindow;

namespace Elvobex.Presentation.WPF.Shell
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(INFComApplication))]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(INFComApplicationEvents))]
    [Guid("EE3EDD80-FDE9-45E1-A1E3-2F530C0B4EC2")]
    [ProgId("NormMgr7.NormApp")]
    [ComVisible(true)]
    public partial class NFComApplication : NFController, INFComApplication, IDisposable, IDataObject, IOleObject, IPersistStorage
    {
        [Guid("6837550A-B65D-4956-A925-D4B94A3D5AC1")]
        [ComVisible(true)]
        public enum TargetTypeEnum
        {
            TargetTypeNone              = 0,
            TargetTypePage              = 1,
            TargetTypeBookmark          = 2,
            TargetTypeNameDest          = 4,
            TargetTypeAnchor            = 5,
            TargetTypeCase              = 9,
            TargetTypeAnnot             = 10,
            TargetTypeCellRange         = 15,
            TargetTypeWorksheet         = 16,
            TargetTypeNamedRange        = 17,
            TargetTypeNamedRangeLocal   = 18,
            TargetTypeSlideByIndex      = 19,
            TargetTypeSlideById         = 20,
            TargetTypePages             = 22
        }

        [Guid("6837550A-B65D-4956-A925-D4B94A3D5AC2")]
        [ComVisible(true)]
        public enum DocTypeEnum
        {
            DocAny              = 0,
            DocNone             = 1,
            DocAcrobat          = 2,
            DocWord             = 3,
            DocStructure        = 4,
            DocHTML             = 6,
            DocFolder           = 8,
            DocExcel            = 9,
            DocPowerPoint       = 10,
            DocVALVARIA             = 12,
            DocUnknown          = 32,
            DocMAPI             = 128,
            DocMapiActivity     = 129,
            DocMapiAppointment  = 130,
            DocMapiContact      = 131,
            DocMapiDistList     = 132,
            DocMapiNote         = 133,
            DocMapiPost         = 134,
            DocMapiMeetingRequest = 135,
            DocMapiStickyNote   = 136,
            DocMapiTask         = 137,
            DocMapiTaskRequest  = 138,
            DocMapiReport       = 139,
            DocTrainerModule    = 256,
            DocJuris            = 512,
            DocContainer        = 8192,
            DocSystem           = 16384
        };

        [Guid("6837550A-B65D-4956-A925-D4B94A3D5AC3")]
        [ComVisible(true)]
        public enum ProviderEnum
        {
            None                = 0,
            URL                 = 2,
            MAPI                = 3,
            Juris               = 4,
            NfTrainer           = 5,
            WebDAV              = 6,
            ZendeRel           = 7,
            FileSystemAbsolute  = 9,
            CMIS                = 17,
            VALVARIA                = 18,
            LegalViewer         = 19,
            Unknown             = 32
        }

        [Guid("B0D64E1A-63D1-4744-A8C8-E452113837C8")]
        [ComVisible(true)]
        public enum AttachmentTypeEnum
        {
            None                    = 0,
            FileSystem              = 1,
            Http                    = 2,
            Mapi                    = 3,
            JurisOnline             = 4,
            JurisOffline            = 8,
            NfTrainer               = 5,
            WebDav                  = 6,
            ZendeRel               = 7,
            FileSystemAbsolute      = 9,
            Elvobex                = 10,
            Https                   = 11,
            Ftp                     = 12,
            Cmis                    = 17,
            E2a                     = 18,
            LegalViewer             = 19,
            ExternalFileOnline      = 20,
            ExternalFileOffline     = 21,
            EFile                   = 25,
            ExternalEFileOnline     = 26,
            ExternalEFileOffline    = 27,
            Unknown                 = 32,
            Eip                     = 40,
            MapiActivity            = 129,
            MapiAppointment         = 130,
            MapiContact             = 131,
            MapiDistList            = 132,
            MapiNote                = 133,
            MapiPost                = 134,
            MapiMeetingRequest      = 135,
            MapiStickyNote          = 136,
            MapiTask                = 137,
            MapiTaskRequest         = 138,
            MapiReport              = 139
        }

        [Guid("6837550A-B65D-4956-A925-D4B94A3D5AC5")]
        [ComVisible(true)]
        public enum AttachActionEnum
        {
            Unknown         = 0,
            AttachBox       = 1,
            ToList          = 2,
            ToStructure     = 4,
            ToProject       = 8
        }

        [Guid("6837550A-B65D-4956-A925-D4B94A3D5AC6")]
        [ComVisible(true)]
        public enum AttachFoldersEnum
        {
            Unknown                 = 0,
            None                    = 1,
            WinConnectedFolders     = 2,
            NfConnectedFolders      = 3,
            AllFolders              = 4
        }

        [Guid("6837550A-B65D-4956-A925-D4B94A3D5AC4")]
        [ComVisible(true)]
        public enum TextFormatEnum
        {
            PlainTextExcerpt        = 0,
            HtmlOrigExcerpt         = 1,
            HtmlExcerpt             = 2,
            PlainText               = 16,
            HtmlOrig                = 17,
            Html                    = 18
        }

        #region Com registration handling

        // ReSharper disable MemberHidesStaticFromOuterClass
        public static int NormAppRegClassHandle;
        public static int StructureRegClassHandle;
        // ReSharper restore MemberHidesStaticFromOuterClass
        private static int COMClassHandle;
        private static bool COMInitialized;
        private static int CookieRegisterActiveObject;
        internal static bool ProcessLaunchedByCOM = true;

        [ComRegisterFunction]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void RegisterFunction(Type t)
        {
            Microsoft.Win32.RegistryKey RegistryKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("CLSID\\" + typeof(NFComApplication).GUID.ToString("B"));

            String AppPath  = "%NFAPPDIR%\\bin\\ZendeRel.exe";
            // The LocalServer32 value packs the quoted executable path and the COM command-line
            // option as NUL-separated fields, formatted as a decimal number by {1:D}; the
            // environment variable in the path is kept unexpanded so the entry follows the
            // installation directory.
            String LocalSrv = String.Format("LocalServer32\0\"{0}\"\0\0\0{1:D}", AppPath, EnumInfo.Setting.CommandLineHandling.OptCOM);

            // Both a LocalServer32 subkey and a value of that name may exist from earlier
            // registrations; removing both first leaves exactly one fresh subkey whose default
            // value is written below.
            RegistryKey.DeleteSubKeyTree("LocalServer32", false);
            RegistryKey.DeleteValue("LocalServer32", false);

            RegistryKey.CreateSubKey("LocalServer32").SetValue("", LocalSrv);
        }

        [ComUnregisterFunction]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void UnregisterFunction(Type t)
        {
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\" + typeof(NFComApplication).GUID.ToString("B") + "\\LocalServer32", false);
        }

        [ComVisible(false)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void InitCom(INFComApplication ComApplication)
        {
            // The class object and the Running Object Table entry are registered only once per
            // process; later calls just resume the suspended class objects.
            if(!COMInitialized)
            {
                ThreadTicket Ticket = new InteropContextTicket();

                COM.CoRegisterClassObject(
                    SharedIds.CLSID_NFComApplication,
                    Marshal.GetComInterfaceForObject(ComApplication, typeof(INFComApplication)),
                    COM.CLSCTX_LOCAL_SERVER,
                    COM.REGCLS_MULTIPLEUSE,
                    out COMClassHandle);

                // Instance beim Running Object Table registrieren
                IBindCtx  pbind  = COM.CreateBindCtx();
                IRunningObjectTable rot;
                pbind.GetRunningObjectTable(out rot);
                IMoniker monik = COM.CreateClassMoniker(SharedIds.CLSID_NFComApplication);
                // ROTFLAGS_REGISTRATIONKEEPSALIVE makes the table hold a strong reference, so the
                // object stays alive until FinishCom revokes the cookie stored here.
                CookieRegisterActiveObject = rot.Register(COM.ROTFLAGS_REGISTRATIONKEEPSALIVE, ComApplication, monik);
                Marshal.ReleaseComObject(pbind);

                RegisterGuiThreadTicket(Ticket);

                COMInitialized = true;
            }
            else
                COM.CoResumeClassObjects();

            // The zip helper is set on every call, on the first registration as well as on each
            // resume.
            RegisterHaendlerCom.ComInterface.GetShared().NfZipInterface = new ZipCOMObject();
        }

        [ComVisible(false)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void FinishCom()
        {
            // Nothing was registered if InitCom never ran, so there is nothing to revoke.
            if(COMInitialized)
            {
                COM.CoRevokeClassObject(COMClassHandle);

                //Objekt von ROT entfernen
                IRunningObjectTable  rot = null;

                COM.GetRunningObjectTable(0, out rot);

                if(rot != null)
                {
                    rot.Revoke(CookieRegisterActiveObject);
                    Marshal.FinalReleaseComObject(rot);
                }

                //.. und die Handle für die ActiveObject-Registration entfernen
                CookieRegisterActiveObject = 0;
            }
        }
        #endregion

        #region Constructor / Destructor

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NFComApplication()
        {
            SetDefaults("PacFrmSaxum");
            oleAdvises              = new List<IAdviseSink>();
            IFHNfHubSubscriberClient = this;
            _NfHub = NFHub7.HubClass.InitHub(NFHub7.AppType.ElvobexOffice,this);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // FileId above -1 means a project is open; it is closed before the application quits
            // so the quit does not run with a project still open.
            if((App.NormApplication != null) && (App.NormApplication.FileId > -1))
                App.NormApplication.CloseProject(App.NormApplication.FileId);

            if(App.NormApplication != null)
                App.NormApplication.QuitApplication(false, true, false);

            // The hub is disposed only once, guarded by _Disposed, so repeated Dispose calls stay
            // harmless for the hub.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(!_Disposed)
                {
                    _NfHub.Dispose();

                    _Disposed = true;
                }
            }
        }

        #endregion

        #region Event Handling

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private INFComApplication GetGlobalObject()
        {
            return this;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProjectSelected(NFStructureItemViewModel StructureItemViewModel)
        {
            if((StructureItemViewModel != null) && (StructureItemViewModel.TreeRootNodeContext.StructureDefinition != null))
                _NfHub.ChangeViewIndicies(null, StructureItemViewModel.TreeRootNodeContext.StructureDefinition.Guid, StructureItemViewModel.Guid, 0);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AllProjectsClosed(object Obj=null)
        {
            // Unsubscribing here stops project selection events from reaching the hub once nothing
            // is open; the null indices then clear the hub's view.
            App.NormApplication.AsyncEvent_ChangeProjectSelected -= ProjectSelected;
            App.NormApplication.AllProjectsClosed -= AllProjectsClosed;
            _NfHub.ChangeViewIndicies(null, null, null, 0);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitNfHub()
        {
            _NfHub.Connect();
        }

        /// <summary>
        /// Empfangen HubCommand Ereignis
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void NfHub_CommandTriggered(int commandId)
        {
            if (App.Current != null && App.Current.Dispatcher != null)
            {
                // Hub commands may arrive on a non-UI thread, so the work is marshalled
                // synchronously onto the WPF dispatcher; with no application or dispatcher the
                // command is dropped.
                App.Current.Dispatcher.Invoke(() =>
                {
                    if (NFApp.NormApplication != null)
                    {
                        NFApp.NormApplication.PublishEvent_ExecuteNfHubCommand(commandId);
                        NFApp.NormApplication.UpdateState(EnumInfo.UpdateMode.Immediate);
                        // The state is refreshed and changes saved right after each command, so
                        // the command's effect persists without further user action.
                        NFApp.NormApplication.SaveChanges(null);
                    }
                });
            }
        }

        #endregion

        #region Attachment / Folder handling

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private NFAttachmentTargetType ConvertToTargetType(TargetTypeEnum Type)
        {
            // Only None, Anchor and Case are supported; every other target type throws
            // NFException(-1).
            switch (Type)
            {
                case TargetTypeEnum.TargetTypeNone:
                    return NFAttachmentTargetType.None;
                case TargetTypeEnum.TargetTypeAnchor:
                    return NFAttachmentTargetType.Anchor;
                case TargetTypeEnum.TargetTypeCase:
                    return NFAttachmentTargetType.Case;
                default:
                    throw (new NFException(-1));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private String ConvertToMimeType(TextFormatEnum Format)
        {
            // Excerpt and full variants of a format map to the same MIME type; PlainTextExcerpt
            // has no mapping and throws NFException(-1).
            switch (Format)
            {
                case TextFormatEnum.PlainText:
                    return "text/plain";
                case TextFormatEnum.HtmlOrig:
                case TextFormatEnum.HtmlOrigExcerpt:
                    return "text/htmlorig";
                case TextFormatEnum.Html:
                case TextFormatEnum.HtmlExcerpt:
                    return "text/html";
                default:
                    throw (new NFException(-1));
            }
        }
        #endregion

        #region INFComApplication IMP

        public string ProjectFolder
        {
            get { return App.NormApplication.OptionContainer.ProjectFolder.GetExpandedFolderPath(); }
        }

        public string AutoFolder
        {
            get { return App.NormApplication.OptionContainer.AutoFolder.GetExpandedFolderPath(); }
        }

        public string InboxFolder
        {
            get { return App.NormApplication.OptionContainer.InboxFolder.GetExpandedFolderPath(); }
        }

        public int WindowHandle
        {
            // Not implemented.
            get { return 0; }
        }

        /// <summary>
        /// The literal text "Projekt geöffnet" signals an open project to COM clients; an empty
        /// string means none is open.
        /// </summary>
        public string Title  //Zustand z.B. "Projekt geöffnet"
        {
            get { return App.NormApplication.CurrentProjectStructureDefinition != null ? "Projekt geöffnet" : ""; }
        }

        public string ProjectGuid
        {
            get { return App.NormApplication.CurrentProjectStructureDefinition !=null ? App.NormApplication.CurrentProjectStructureDefinition.ProjectId : "";  }  
        }

        public bool Loaded
        {
            get { return true; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Activate()
        {
            // Focus is deferred by 500 ms through a one-shot timer, which stops itself after the
            // first tick, so the window is focused after the COM call has returned.
            DispatcherTimer Timer = new DispatcherTimer();
            Timer.Tick +=
                delegate
                {
                    App.Current.MainWindow.Focus();
                    Timer.Stop();
                };
            Timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            Timer.Start();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public INFComStructure GetCurrentStructure()
        {
            // Without a locked node Guid there is no current structure, and callers get null.
            if(App.NormApplication.InstanceSynchronization.Guidlock == null)
                return null;

            NFComStructure  Structure = new NFComStructure(App.NormApplication, App.NormApplication.InstanceSynchronization.Guidlock, NFOptions.MimeTypeForComAttachmentStructureLock, NFObjectTextOptions.SimpleText);

            // The structure is handed out read-only, so COM clients can inspect it but not change
            // it.
            Structure.SetReadOnly(true);
            return Structure;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int CreateOpenProject(
           string RepositoryId,
           string ProjectId,
           string ExternalContextId,
           string ExternalContextString,
           string Name,
           bool SingleProjectMode,
           string ProjectTemplate,
           bool FilesInFilesystem,
           string FilesBasePath,
           string UserId,
           string GroupId,
           string UserName,
           string GroupName,
           bool ShowSharedProjects,
           out string NewProjectId,
           out string AccessStatus,
           out string OwnerId)
        {
            // Out parameters are cleared first so COM callers never see unset values if the
            // overload fails.
            NewProjectId = null;
            AccessStatus = null;
            OwnerId      = null;

            bool done = CreateOpenProject(RepositoryId, ProjectId, ExternalContextId, ExternalContextString, Name, SingleProjectMode,
                ProjectTemplate, FilesInFilesystem, FilesBasePath, UserId, GroupId,
                UserName, GroupName, ShowSharedProjects, ref NewProjectId,
                ref AccessStatus, ref OwnerId);
            // If an exception was thrown, we already should have been returned from the CreateOpenProject function.
            // As a coding error or an unoticed exception could have ended up here, force at least to indicate an error.
            Debug.Assert(done);
            // The overload either returns true or throws; false maps to CheckProjectFailed so an
            // unexpected path still reports an error.
            if(done)
                return (int) Elvobex.Common.NFProjectCheckMode.CheckProjectSucceeded;

            return (int) Elvobex.Common.NFProjectCheckMode.CheckProjectFailed;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CloseAllProjects()
        {
            // Handlers are detached before closing so the close does not push selection changes to
            // the hub.
            App.NormApplication.AsyncEvent_ChangeProjectSelected -= ProjectSelected;
            App.NormApplication.AllProjectsClosed -= AllProjectsClosed;
            App.NormApplication.CloseAllProjects();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int ChangeProjectOwner(
            string RepositoryId,
            string ProjectId,
            string ExternalContextId,
            string ExternalContextString,
            string OldUserId,
            string OldGroupId,
            string NewUserId,
            string NewGroupId,
            string NewUserName,
            string NewGroupName)
        {
            // The new owner is authenticated first, so the ownership change below runs in the new
            // user's context.
            App.NormApplication.Authorization.AuthenticateUser(ProjectId,
                RepositoryId,
                ExternalContextId,
                ExternalContextString,
                NewUserId,
                NewGroupId,
                NewUserName,
                NewGroupName );

            ChangeOwnershipWorkflow ChangeOwnershipWorkflow = new ChangeOwnershipWorkflow(App.NormApplication);

            string errorString = null;
            try
            {
                App.NormApplication.AsyncEvent_ChangeProjectSelected -= ProjectSelected;
                App.NormApplication.AllProjectsClosed -= AllProjectsClosed;
                // All projects are closed before the ownership change, so no open copy of the
                // project remains in the application while its owner changes.
                App.NormApplication.CloseAllProjects();
                ChangeOwnershipWorkflow.ChangeOwnershipOfRepositoryProject(RepositoryId, ProjectId, ExternalContextId, ExternalContextString, OldUserId, OldGroupId, NewUserId, NewGroupId, out errorString);
            }
            catch(Exception Exception)
            {
                throw new NFException(Exception);
            }
                
            // The method returns 0 whenever no exception is thrown; errorString from the workflow
            // is not passed back.
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetActiveProjectData(out string ProjectId, out string AccessStatus, out string OwnerId)
        {
            ProjectId = "";
            AccessStatus = "";
            OwnerId = "";
            // Project data is only reported in single-project mode; otherwise -1 is returned with
            // empty outputs.
            if(!App.NormApplication.SingleProjectMode)
            {
                return -1;
            }
            try
            {
                NFProjectStructureDefinition structureDefinition = App.NormApplication.CurrentProjectStructureDefinition;
                if(structureDefinition == null)
                {
                    return 0;
                }
                ProjectId = structureDefinition.ProjectId;
                // OwnerId joins user and group with a dot, e.g. user "u1" in group "g2" gives
                // "u1.g2".
                OwnerId = structureDefinition.UserId + "." + structureDefinition.GroupId;
                // AccessStatus is "rw" with read and modify rights, "ro" with read only, and stays
                // empty without read rights; all three cases return 0.
                if(App.NormApplication.Authorization.IsAuthorized("Privileges", NFAuthorization.Privilege.ReadProject))
                {
                    if(App.NormApplication.Authorization.IsAuthorized("Privileges", NFAuthorization.Privilege.ModifyProject))
                    {
                        AccessStatus = "rw";
                        return 0;
                    }
                    AccessStatus = "ro";
                    return 0;
                }
            }
            catch(Exception Exception)
            {
                throw new NFException(Exception);
            }
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int AddNodeWithAttachment(AttachmentTypeEnum AttachmentType,
            AttachActionEnum AttachAction,
            string SourceUri,       // ignored for json and string excerpts, required for path and file name excerpts
                                    // however empty string and NULL are acceptable for file name excerpts in order to handle file dragged from e-mail client 
            bool PostDeleteSource,
            string ReferenceDateTime,       // FUTURE just a placeholder now
            string TitleText,
            TargetTypeEnum TargetType,
            string TargetValue1,
            string TargetValue2,
            int Page,
            string RelationColumnName,
            int RelationColumnIndex,
            string ExcerptPayload,
            bool ExcerptIsReadOnly,
            string ExcerptMimeType,
            string ParentTreeNodeIds,
            bool SelectNewNode)
        {
            try
            {
                // A .tgv package bypasses the normal attachment path: it is extracted into the
                // project temp directory and each JSON file is imported into the currently opened
                // structure.
                if(Path.GetExtension(SourceUri)==".tgv")
                {
                    string TempDir = NFInstanceHelper.GetProjectTempDirectory(App.NormApplication.Authorization.CurrentAuthenticationContext.ProjectId) + "\\";

                    DirectoryInfo dirInfo = new DirectoryInfo(TempDir);
                    if (!dirInfo.Exists)
                    {
                        dirInfo.Create();
                    }

                    ZipFileHelper.ExtractPackageTGV(SourceUri, TempDir);

                    var files = Directory.EnumerateFiles(TempDir);
                    foreach (var singlefile in files)
                    {
                        NFMigration.Common.MigrationFileContainerForXml Container = new NFMigration.Common.MigrationFileContainerForXml();
                        string ImportObject = File.ReadAllText(singlefile);
                        // A file holding just an empty JSON array carries nothing to import and is
                        // skipped.
                        if (ImportObject == "[]")
                        {
                            continue;
                        }

                        Newtonsoft.Json.JsonConvert.PopulateObject(ImportObject, Container);

                        int DatabaseVersion = App.NormApplication.LocalRepository.GetDatabaseVersion();

                        MigConvertToNFProject MigHelper = new MigConvertToNFProject(Container, DatabaseVersion);
                        // dangerous first parameter: import always into the currently opened structure
                        NFMigrationMessageList resultList = MigHelper.ConvertFolder2Nf(
                            App.NormApplication,
                            App.NormApplication.GetProjectStructureDefinition().StructureId,
                            App.NormApplication.SelectedStructureItemId,
                            EnumInfo.ConvertTypes.Entry,
                            App.NormApplication.XmlMigrationLogList);
                    }
                    // The temp directory is removed recursively after the import, so later
                    // packages start from an empty directory.
                    Directory.Delete(TempDir, true);
                    return 0;
                }


                // Null is let through because file name excerpts may come without a source, e.g. a
                // file dragged from an e-mail client.
                if(SourceUri != null)
                    SourceUri = Uri.UnescapeDataString(SourceUri);

                // Only these three types have backslashes enforced; the other file types keep the
                // separators they were given.
                if(AttachmentType == AttachmentTypeEnum.FileSystem ||
                    AttachmentType == AttachmentTypeEnum.FileSystemAbsolute ||
                    AttachmentType == AttachmentTypeEnum.ExternalFileOnline)
                {
                    if(!string.IsNullOrEmpty(SourceUri))
                        SourceUri = SourceUri.Replace('/', '\\');
                }

                NFAttachmentType Type;

                if(AttachmentType == AttachmentTypeEnum.FileSystem) //Storage=internal
                {
                    SourceUri = "file:///" + SourceUri;
                    Type = NFAttachmentType.FileSystem;
                }
                else if(AttachmentType == AttachmentTypeEnum.FileSystemAbsolute)    //Storage=persistant
                {
                    SourceUri = "file:///" + SourceUri;
                    Type = NFAttachmentType.FileSystemAbsolute;
                }
                else if(AttachmentType == AttachmentTypeEnum.ExternalFileOnline)    //Storage=online
                {
                    SourceUri = "file:///" + SourceUri;
                    Type = NFAttachmentType.ExternalFileOnline;
                }
                else if(AttachmentType == AttachmentTypeEnum.ExternalFileOffline)   //Storage=offline
                {
                    SourceUri = "file:///" + SourceUri;
                    Type = NFAttachmentType.ExternalFileOffline;
                }
                else if(AttachmentType == AttachmentTypeEnum.EFile)
                {
                    Type = NFAttachmentType.EFile;
                }
                else if(AttachmentType == AttachmentTypeEnum.ExternalEFileOnline)
                {
                    SourceUri = "file:///" + SourceUri;
                    Type = NFAttachmentType.ExternalEFileOnline;
                }
                else if(AttachmentType == AttachmentTypeEnum.ExternalEFileOffline)
                {
                    SourceUri = "file:///" + SourceUri;
                    Type = NFAttachmentType.ExternalEFileOffline;
                }
                else
                    throw (new NFException(-1));

                NFAttachmentTargetType TargetTypeNew = ConvertToTargetType(TargetType);
                NFAttachDefinition Definition = new NFAttachDefinition(Type,
                    SourceUri,
                    PostDeleteSource,
                    TitleText,
                    TargetTypeNew,
                    TargetValue1,
                    TargetValue2,
                    Page,
                    RelationColumnName,
                    RelationColumnIndex,
                    ExcerptPayload,
                    ExcerptIsReadOnly,
                    ExcerptMimeType);

                // AttachBox returns the result of creating the attachment document directly; the
                // list, structure and project flags are tested as a bit mask, so any of them
                // creates one list entry.
                if(AttachAction == AttachActionEnum.AttachBox)
                    return ApplicationExtensions.CreateAttachmentDocument(App.NormApplication, Definition);

                if((AttachAction & (AttachActionEnum.ToList | AttachActionEnum.ToStructure | AttachActionEnum.ToProject)) != 0)
                    App.NormApplication.CreateAttachmentListDocument(new NFAttachDefinition[] { Definition }, TitleText,
                                                                  ParentTreeNodeIds, SelectNewNode);
            }
            catch(Exception Exception)
            {
                throw new NFException(Exception);
            }
            // When AttachAction is Unknown, or the mask matches none of the flags, nothing is
            // created and 0 is still returned.
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetCurrentNodeRelationTableData()
        {
            try
            {
                NFStructureItemViewModel structureItemViewModel = App.NormApplication.Channel.SelectedPlatformService.ActiveStructureItemViewModelInMainWindow;
                // With no node active in the main window an empty string is returned instead of an
                // error.
                if(structureItemViewModel == null)
                {
                    return "";
                }
                return structureItemViewModel.RelationsSelectionInStructure.SerializedStringForDlgTooltip;
            }
            catch(Exception Exception)
            {
                throw new NFException(Exception);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetCurrentNode(out string Guid, out string Title)
        {
            try
            {
                NFStructureItemViewModel structureItemViewModel = App.NormApplication.Channel.SelectedPlatformService.ActiveStructureItemViewModel;
                // With no active node both outputs are empty strings.
                if(structureItemViewModel == null)
                {
                    Guid = "";
                    Title = "";
                }
                else
                {
                    Guid = structureItemViewModel.Guid;
                    Title = structureItemViewModel.Name;
                }
            }
            catch(Exception Exception)
            {
                throw new NFException(Exception);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetCurrentNodeHyperlink(out string Hyperlink)
        {
            try
            {
                NFStructureItemViewModel selected = App.NormApplication.Channel.SelectedPlatformService.ActiveStructureItemViewModel;
                NFCommandLineInfo options = new NFCommandLineInfo();
                options.ProjectGuid     = App.NormApplication.SelectedProjectId;
                // An active node is required here; without one the access fails and surfaces as
                // NFException.
                options.SelectedNodeGuid = selected.Id;
                options.CommandContext  = NFCommandLineInfo.NF_CLUI_Context_TrainerToBrowser2AF;

                Hyperlink               = options.ToString();
            }
            catch(Exception Exception)
            {
                throw new NFException(Exception);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GotoNode(string Guid)
        {
            try
            {
                // The node is added to the search result list once, then selected and the search
                // result tab made active, so the jump shows inside that tab.
                App.NormApplication.SearchResultsViewModel.StructureList.AddItemUniquely(Guid);
                App.NormApplication.Channel.SelectedPlatformService.ActiveStructureItemViewModelInMainWindow = App.NormApplication.GetStructureItemViewModelFromProject(Guid);

                var searchStructTab = App.NormApplication.Channel.SelectedPlatformService.GetSearchResultStructureTabItem();

                App.NormApplication.Channel.SelectedPlatformService.ActiveTabItemViewModelInMainWindow = searchStructTab;
            }
            catch(Exception Exception)
            {
                throw new NFException(Exception);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetExternalCommunicationPort(int Port)
        {         
            _NfHub.SetExternalCommunicationPort(Port);
        }
        #endregion

        #region WindowPosHandling

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NotifyMainWindowPositionAndSize(int Left, int Top, int Width, int Height)
        {
            NFWpfUtilities.NfMainWindow.Left = Left;
            NFWpfUtilities.NfMainWindow.Top  = Top;
            NFWpfUtilities.NfMainWindow.Width  = Width;
            NFWpfUtilities.NfMainWindow.Height = Height;
        }

        #endregion

        #region IDataObject IMP

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int DAdvise(ref FORMATETC pFormatetc, ADVF advf, IAdviseSink adviseSink, out int connection)
        {
            // The data advise methods accept calls but register nothing; connection 0 and success
            // are reported so containers go on normally.
            connection = 0;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DUnadvise(int connection)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int EnumDAdvise(out IEnumSTATDATA enumAdvise)
        {
            enumAdvise = null;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IEnumFORMATETC EnumFormatEtc(DATADIR direction)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetCanonicalFormatEtc(ref FORMATETC formatIn, out FORMATETC formatOut)
        {
            formatOut = formatIn;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetData(ref FORMATETC format, out STGMEDIUM medium)
        {
            medium = new STGMEDIUM();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetDataHere(ref FORMATETC format, ref STGMEDIUM medium)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int QueryGetData(ref FORMATETC format)
        {
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetData(ref FORMATETC formatIn, ref STGMEDIUM medium, bool release)
        {
        }

        #endregion

        #region IOleObject IMP

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int SetClientSite(IOleClientSite pClientSite)
        {
            clientSite = pClientSite;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IOleClientSite GetClientSite()
        {
            return clientSite;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int SetHostNames(string szContainerApp, string szContainerObj)
        {
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Close(int dwSaveOption)
        {
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int SetMoniker(int dwWhichMoniker, object pmk)
        {
            fileMoniker = pmk as IMoniker;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetMoniker(int dwAssign, int dwWhichMoniker, out object moniker)
        {
            moniker = fileMoniker;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int InitFromData(IDataObject pDataObject, int fCreation, int dwReserved)
        {
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetClipboardData(int dwReserved, out IDataObject data)
        {
            data = null;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int DoVerb(int iVerb, IntPtr lpmsg, IOleClientSite pActiveSite, int lindex, IntPtr hwndParent, NFWin32.COMRECT lprcPosRect)
        {
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int EnumVerbs(out IEnumOLEVERB e)
        {
            e = null;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int OleUpdate()
        {
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int IsUpToDate()
        {
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetUserClassID(ref Guid pClsid)
        {
            pClsid = typeof(NFComApplication).GUID;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetUserType(int dwFormOfType, out string userType)
        {
            // Form 1 yields the long user type text; every other form yields the short one.
            userType = dwFormOfType == 1 ? USER_TYPE_LONG : USER_TYPE;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int SetExtent(int dwDrawAspect, NFWin32.tagSIZEL pSizel)
        {
            Extent = pSizel;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetExtent(int dwDrawAspect, NFWin32.tagSIZEL pSizel)
        {
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Advise(IAdviseSink pAdvSink, out int cookie)
        {
            // The cookie is the list count after adding, i.e. the 1-based position of the sink:
            // the first sink gets 1.
            oleAdvises.Add(pAdvSink);
            cookie = oleAdvises.Count;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Unadvise(int dwConnection)
        {
            // Cookies out of range are ignored. Removing a sink shifts later positions, so earlier
            // cookies may then point at a different sink.
            if(dwConnection > 0 && dwConnection <= oleAdvises.Count)
                oleAdvises.RemoveAt(dwConnection - 1);
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int EnumAdvise(out IEnumSTATDATA e)
        {
            e = null;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetMiscStatus(int dwAspect, out int misc)
        {
            misc = MiscStatus(dwAspect);
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int SetColorScheme(NFWin32.tagLOGPALETTE pLogpal)
        {
            return 0;
        }

        #endregion

        #region IPersistStorage IMP

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetClassID(out Guid pClassID)
        {
            pClassID = typeof(NFComApplication).GUID;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int IsDirty()
        {
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void InitNew(IStorage pstg)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Load(IStorage pstg)
        {
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Save(IStorage pStgSave, bool fSameAsLoad)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SaveCompleted(IStorage pStgNew)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HandsOffStorage()
        {
        }

        #endregion

        #region instance ID

        private string  comment;
        private string  loadedComment;
        private NFWin32.tagSIZEL loadedExtent;
        private string  loadedName;
        private int     rotCookie;
        // ReSharper disable once InconsistentNaming
        private bool _Disposed;
        private IMoniker     fileMoniker;
        private NFWin32.tagSIZEL  extent;
        private string name;
        private IOleClientSite clientSite;
        private readonly List<IAdviseSink> oleAdvises;

        // USER TYPE is displayed in the Insert Object dialog box
        public const String USER_TYPE      = "OLE box";
        public const String USER_TYPE_LONG = "Linked or embedded box";
        // ReSharper disable once InconsistentNaming
        private NFHub7.HubClass _NfHub ;
        private IntPtr hwndContainerWindow;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int MiscStatus(int aspect)
        {
            int status = 0;
            switch (aspect)
            {
                case COM.DVASPECT_CONTENT:
                    // The content aspect reports these flags; the print aspect is invisible at
                    // runtime, and any other aspect reports no flags (0).
                    status = (int)OleMiscStatusFlags.Insideout         |
                             (int)OleMiscStatusFlags.CanLinkbyOle1     |
                             (int)OleMiscStatusFlags.CantLinkInside    |
                             (int)OleMiscStatusFlags.Recomposeonresize;
                    break;
                case COM.DVASPECT_DOCPRINT:
                    status = (int)OleMiscStatusFlags.Invisibleatruntime;
                    break;
            }
            return status;
        }
        #endregion Fields

        #region Methods

        /// <summary>
        ///     Initialize all properties to default values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetDefaults(string name)
        {
            this.name    = name;
            Extent = new NFWin32.tagSIZEL();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ClientSiteOnShowWindow(bool shown)
        {
            Boolean showCalculated;
            // The container window handle is fetched once from the client site and cached; the
            // client site must implement IOleWindow, otherwise the cast throws.
            if (hwndContainerWindow == IntPtr.Zero)
            {
                IOleWindow window = (IOleWindow)clientSite;
                window.GetWindow(out hwndContainerWindow);
            }

            showCalculated = shown;
            if (hwndContainerWindow != IntPtr.Zero)
                COM.ShowWindow(hwndContainerWindow, COM.SW_HIDE);

            if (AdvisesActive && showCalculated)
                Send_OnViewChange();
        }

        // Returns human presentable representation of this structure
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return name;
        }

        public NFWin32.tagSIZEL Extent
        {
            get
            {
                return extent;
            }
            set
            {
                // Each assignment raises a view change, including the one in SetDefaults during
                // construction.
                extent = value;
                Send_OnViewChange();
            }
        }

        #endregion
    }
}
