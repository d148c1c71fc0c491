/*
 * Lets other programs drive the running shell through COM, and plug-ins through the HTTP
 * interface, as one shared MEF part exported under both application interfaces. Calls are served
 * in two ways: queries read the active repository, project and selected node from the
 * infrastructure client service, while actions are published as events on the event aggregator for
 * the UI side to carry out. The static members register the class as a COM local server and take
 * it out of the class table and running object table again. The OLE interfaces keep a client site,
 * a moniker, an extent and a list of advise sinks, and setting Extent notifies every registered
 * sink. The constructor must set defaults before the sink list exists, which works only because
 * the sink check tolerates a null list.
 */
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
using Microsoft.Practices.ServiceLocation;
using Telerik.Windows.Zip;
using ZetaLongPaths;

using SyneRen.Shared.NativeMessaging.Interfaces.NF7;
using NF7 = SyneRen.Shared.NativeMessaging.Interfaces.NF7;
using IOleClientSite = Microsoft.VisualStudio.OLE.Interop.IOleClientSite;
using IStorage = Microsoft.VisualStudio.OLE.Interop.IStorage;
using IEnumOLEVERB = Microsoft.VisualStudio.OLE.Interop.IEnumOLEVERB;
using IOleWindow = Microsoft.VisualStudio.OLE.Interop.IOleWindow;

namespace Elvobex.Presentation.WPF.Shell
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(INFComApplication))]
    [Export(typeof(Http.INFHttpComApplication))]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(INFComApplicationEvents))]
    [Guid("EE3EDD80-FDE9-45E1-A1E3-2F530C0B4EC2")]
    [ProgId("NormMgr7.NormApp")]
    [ComVisible(true)]
    public partial class NFComApplication : NFController, Http.INFHttpComApplication, IDisposable, IDataObject, IOleObject, IPersistStorage
    {
        /// <summary>
        /// Target kinds as COM clients see them; the numbers are what cross the interface, so they
        /// have gaps (3, 6 to 8, 11 to 14, 21) and must not be renumbered.
        /// </summary>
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

        /// <summary>
        /// Document kinds by number for COM clients; the MAPI item kinds take 129 to 139, the same
        /// numbers AttachmentTypeEnum uses for its MAPI members, and the two highest values are
        /// single bits above the rest.
        /// </summary>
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

        /// <summary>
        /// Provider kinds; wherever a provider also appears in AttachmentTypeEnum it has the same
        /// number there, for example WebDAV and WebDav are both 6 and LegalViewer is 19 in both.
        /// </summary>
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

        /// <summary>
        /// Attachment kinds by number; the members are not declared in numeric order (JurisOffline,
        /// 8, comes before NfTrainer, 5), so code that walks or ranges over them must go by value.
        /// </summary>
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

        /// <summary>
        /// Each action other than Unknown is its own bit (1, 2, 4, 8), so callers can combine them
        /// in one value.
        /// </summary>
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

        /// <summary>
        /// Folder scopes numbered 0 to 4 in a plain sequence, unlike the bit values of
        /// AttachActionEnum just above.
        /// </summary>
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

        /// <summary>
        /// Each full format is its excerpt format plus 16: PlainTextExcerpt 0 and PlainText 16,
        /// HtmlOrigExcerpt 1 and HtmlOrig 17, HtmlExcerpt 2 and Html 18.
        /// </summary>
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
        /// <summary>
        /// Public and static, so the handle is shared by the whole process rather than held per
        /// instance.
        /// </summary>
        public static int StructureRegClassHandle;
        // ReSharper restore MemberHidesStaticFromOuterClass
        private static int COMClassHandle;
        /// <summary>
        /// FinishCom tests this flag before it touches the class object or the running object
        /// table.
        /// </summary>
        private static bool COMInitialized;
        /// <summary>
        /// Cookie returned by the running object table; FinishCom revokes it and then sets it back
        /// to 0.
        /// </summary>
        private static int CookieRegisterActiveObject;
        /// <summary>
        /// Starts out true, so the process counts as launched by COM unless code elsewhere sets it
        /// otherwise.
        /// </summary>
        internal static bool ProcessLaunchedByCOM = true;

        /// <summary>
        /// Called during COM registration of the assembly. It writes the LocalServer32 entry under
        /// this class's CLSID key; the Type argument is not read, because the key is always built
        /// from NFComApplication's own GUID.
        /// </summary>
        [ComRegisterFunction]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void RegisterFunction(Type t)
        {
            // The "B" format gives the GUID in braces, which is how CLSID subkeys are named.
            // CreateSubKey opens the key if it already exists.
            Microsoft.Win32.RegistryKey RegistryKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("CLSID\\" + typeof(NFComApplication).GUID.ToString("B"));

            String AppPath  = "%NFAPPDIR%\\bin\\ZendeRel.exe";
            String LocalSrv = String.Format("LocalServer32\0\"{0}\"\0\0\0{1:D}", AppPath, "/Embedding");

            // Clears any earlier LocalServer32 entry, whether it was stored as a subkey tree or as
            // a value; the false argument means nothing is thrown when either is absent.
            RegistryKey.DeleteSubKeyTree("LocalServer32", false);
            RegistryKey.DeleteValue("LocalServer32", false);

            // The string built above goes into the default (unnamed) value of the new
            // LocalServer32 subkey.
            RegistryKey.CreateSubKey("LocalServer32").SetValue("", LocalSrv);
        }

        [ComUnregisterFunction]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void UnregisterFunction(Type t)
        {
            // Removes only the LocalServer32 subtree and leaves the CLSID key in place; false
            // keeps it from throwing when the subtree is absent.
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\" + typeof(NFComApplication).GUID.ToString("B") + "\\LocalServer32", false);
        }

        /// <summary>
        /// Hidden from COM, so only managed code in the process can shut the COM registration down.
        /// </summary>
        [ComVisible(false)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void FinishCom()
        {
            if(COMInitialized)
            {
                // The class factory is revoked first, so no new COM client can create an instance
                // while the active-object entry is being removed.
                NFComApi.CoRevokeClassObject(COMClassHandle);

                //Objekt von ROT entfernen
                IRunningObjectTable  rot = null;

                // The first argument is reserved and must be 0; rot stays null if no table is
                // handed back, and the null test below covers that case.
                NFComApi.GetRunningObjectTable(0, out rot);

                if(rot != null)
                {
                    rot.Revoke(CookieRegisterActiveObject);
                    // FinalReleaseComObject drops every runtime reference to the table at once
                    // instead of waiting for the garbage collector.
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
            // Must run before oleAdvises is assigned: SetDefaults sets Extent, whose setter calls
            // Send_OnViewChange, and that returns early only because AdvisesActive also checks the
            // list for null.
            SetDefaults("PacFrmSaxum");
            oleAdvises              = new List<IAdviseSink>();
            // Started last, once the name, extent and sink list are ready.
            InitNfHub7();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // The project is closed and the application asked to quit before the hub is torn down
            // in Dispose(true).
            CloseProjectAndQuit();

            Dispose(true);
            // The finalizer is suppressed after cleanup has run, so the object is not finalized
            // again.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nothing shown here calls this with false, and in that case it does nothing; the
        /// _Disposed flag ensures DisposeNfHub7 runs at most once, however often Dispose is called.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(!_Disposed)
                {
                    DisposeNfHub7();

                    _Disposed = true;
                }
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Returns this very instance typed as the COM application interface, so callers get back
        /// the same object the class factory serves.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private INFComApplication GetGlobalObject()
        {
            return this;
        }


        #endregion

        #region Attachment / Folder handling

        /// <summary>
        /// Only three target types map to a node target: None means the whole document, plus Anchor
        /// and Case. Any other value, for example TargetTypePage (1), throws NFException("-1").
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private NFAttachmentTargetType ConvertToTargetType(NF7.TargetTypeEnum Type)
        {
            switch (Type)
            {
                case NF7.TargetTypeEnum.TargetTypeNone:
                    return NFAttachmentTargetType.Document;
                case NF7.TargetTypeEnum.TargetTypeAnchor:
                    return NFAttachmentTargetType.Anchor;
                case NF7.TargetTypeEnum.TargetTypeCase:
                    return NFAttachmentTargetType.Case;
                default:
                    throw (new NFException("-1"));
            }
        }

        /// <summary>
        /// Excerpt and full HTML variants share a MIME type, e.g. HtmlExcerpt (2) and Html (18)
        /// both give "text/html". PlainTextExcerpt (0) has no case, so it throws NFException("-1")
        /// just like any unlisted value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private String ConvertToMimeType(TextFormatEnum Format)
        {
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
                    throw (new NFException("-1"));
            }
        }
        #endregion

        #region INFComApplication IMP

        /// <summary>
        /// The base path for the project files of the repository now active in navigation.
        /// </summary>
        public string ProjectFolder
        {
            get { return InfrastructureClientService.ActiveRepositoryInNavigation.CompleteProjectFilesBasePath; }
        }

        public string AutoFolder
        {
            // ZlpPathHelper.Combine joins the repository connection string with the folder name
            // and handles paths longer than the usual Windows limit.
            get { return ZlpPathHelper.Combine(InfrastructureClientService.ActiveRepositoryInNavigation.ConnectionStringRepository, NFDirectory.AutoFolder); }
        }

        public string InboxFolder
        {
            // Built like AutoFolder, from the same repository connection string with the inbox
            // folder name.
            get { return ZlpPathHelper.Combine(InfrastructureClientService.ActiveRepositoryInNavigation.ConnectionStringRepository, NFDirectory.InboxFolder); }
        }

        public int WindowHandle
        {
            // Not implemented.
            get { return 0; }
        }

        public string Title  //Zustand z.B. "Projekt geöffnet"
        {
            // COM clients get one fixed state string while a structure item is open and an empty
            // string otherwise.
            get { return InfrastructureClientService.ActiveOpenStructureItemViewModel != null ? "Projekt geöffnet" : ""; }
        }

        public string ProjectGuid
        {
            // The open project's Id as text, or an empty string when no structure item is open;
            // callers see no null in either case.
            get { return InfrastructureClientService.ActiveOpenStructureItemViewModel !=null ? InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id.ToString() : "";  }  
        }

        public bool Loaded
        {
            // Always reports true, whatever state the projects are in.
            get { return true; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Activate()
        {
            // Focus is deferred by 500 ms through a one-shot timer, which stops itself after the
            // first tick, so the window is focused after the COM call has returned. The timer runs on the
            // window's dispatcher, since the plug-ins' HTTP messages arrive on the listener's threads.
            DispatcherTimer Timer = new DispatcherTimer(DispatcherPriority.Normal, System.Windows.Application.Current.Dispatcher);
            // The anonymous delegate captures the local Timer, which is how the handler can reach
            // and stop the timer that raised it.
            Timer.Tick +=
                delegate
                {
                    System.Windows.Application.Current.MainWindow.Focus();
                    Timer.Stop();
                };
            Timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            Timer.Start();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public INFComStructure GetCurrentStructure()
        {
            // Without a locked node there is no current structure, and callers get null.
            INFComStructure Structure = null;
            // The result comes back through the ref argument, since a partial method must return
            // void.
            GetLockedStructure(ref Structure);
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
            // The out values start as null and are then overwritten by the service call below.
            NewProjectId = null;
            AccessStatus = null;
            OwnerId      = null;

            // The infrastructure client service answers an error code: 0 or more on success, below 0 on error.
            return InfrastructureClientService.CreateOpenProject(RepositoryId, ProjectId, ExternalContextId, ExternalContextString, Name, SingleProjectMode,
                ProjectTemplate, FilesInFilesystem, FilesBasePath, UserId, GroupId,
                UserName, GroupName, ShowSharedProjects, out NewProjectId,
                out AccessStatus, out OwnerId);
        }

        /// <summary>
        /// Publishing returns at once, so the projects may still be open when this method returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CloseAllProjects()
        {
            // The project controller closes them on the UI thread.
            EventAggregator.GetEvent<NFCloseAllProjectsEvent>().Publish(null);
        }

        /// <summary>
        /// Forwards the owner change to the infrastructure client service and passes its result
        /// through; any exception is rethrown as NFException with the same message and the original
        /// as inner exception.
        /// </summary>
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
            try
            {
                return InfrastructureClientService.ChangeProjectOwner(RepositoryId, ProjectId, ExternalContextId, ExternalContextString, OldUserId, OldGroupId, NewUserId, NewGroupId, NewUserName, NewGroupName);
            }
            catch(Exception Exception)
            {
                throw new NFException(Exception.Message, Exception);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetActiveProjectData(out string ProjectId, out string AccessStatus, out string OwnerId)
        {
            // All three outputs start empty, so every early return below hands back empty strings,
            // never null.
            ProjectId = "";
            AccessStatus = "";
            OwnerId = "";
            // Outside single-project mode the method reports -1 and leaves the outputs empty.
            if(!InfrastructureClientService.SingleProjectMode)
            {
                return -1;
            }
            try
            {
                NFStructureItemViewModel structureDefinition = InfrastructureClientService.ActiveOpenStructureItemViewModel;
                // Without an open structure item the result is 0 with empty outputs, the same
                // answer as for a project that is not open.
                if(structureDefinition == null)
                {
                    return 0;
                }
                ProjectId = structureDefinition.Project.Id.ToString();
                // OwnerId is the group credential the project was opened with, followed by its creator.
                OwnerId = structureDefinition.GroupCredential + structureDefinition.Project.CreatedBy;
                // AccessStatus is "rw" for an open project that may be edited, "ro" for a read-only
                // one, and stays empty while it is not open; all three cases return 0.
                if(structureDefinition.IsOpen)
                {
                    if(structureDefinition.IsEditable)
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
                throw new NFException(Exception.Message, Exception);
            }
            // Reached when the structure item exists but is not open: ProjectId and OwnerId are
            // filled, AccessStatus stays empty, and the result is 0.
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int AddNodeWithAttachment(NF7.AttachmentTypeEnum AttachmentType, NF7.AttachActionEnum AttachAction, string SourceUri, bool PostDeleteSource,
            string ReferenceDateTime, string TitleText, NF7.TargetTypeEnum TargetType, string TargetValue1, string TargetValue2, int Page,
            string RelationColumnName, int RelationColumnIndex, string ExcerptPayload, bool ExcerptIsReadOnly, string ExcerptMimeType,
            string ParentTreeNodeIds, bool SelectNewNode)
        {
            // COM callers name the target in the COM API's own types.
            NFAttachmentTargetType TargetTypeNew;
            try
            {
                // A target type with no mapping throws here; its message is kept in the
                // NFException that goes back to the COM caller.
                TargetTypeNew = ConvertToTargetType(TargetType);
            }
            catch(Exception Exception)
            {
                throw new NFException(Exception.Message, Exception);
            }
            return AddNodeWithAttachment(AttachmentType, AttachAction, SourceUri, PostDeleteSource, ReferenceDateTime, TitleText, TargetTypeNew,
                TargetValue1, TargetValue2, Page, RelationColumnName, RelationColumnIndex, ExcerptPayload, ExcerptIsReadOnly, ExcerptMimeType,
                ParentTreeNodeIds, SelectNewNode);
        }

        /// <summary>
        ///     The attach with its target as the plug-ins name it over HTTP (the HTTP message processor's path).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int AddNodeWithAttachment(NF7.AttachmentTypeEnum AttachmentType,
            NF7.AttachActionEnum AttachAction,
            string SourceUri,       // ignored for json and string excerpts, required for path and file name excerpts
                                    // however empty string and NULL are acceptable for file name excerpts in order to handle file dragged from e-mail client 
            bool PostDeleteSource,
            string ReferenceDateTime,       // FUTURE just a placeholder now
            string TitleText,
            NFAttachmentTargetType TargetTypeNew,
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
            // Every failure in this method, including the NFException("-1") for an unsupported
            // attachment type and a badly formed parent node id, reaches the caller as an
            // NFException that carries the original message.
            try
            {
                // The test runs on the raw URI before unescaping and compares case-sensitively, so
                // only a lower-case ".tgv" extension tries the package import; Path.GetExtension
                // returns null for a null URI, so null skips it.
                if(Path.GetExtension(SourceUri)==".tgv")
                {
                    bool Imported = false;
                    ImportPackageTgv(SourceUri, ref Imported);
                    // A .tgv file that was not imported falls through and is attached like any
                    // other file.
                    if(Imported)
                        return 0;
                }


                // Unescaping decodes percent-escapes, for example "C:/My%20Docs/a.pdf" becomes
                // "C:/My Docs/a.pdf".
                if(SourceUri != null)
                    SourceUri = Uri.UnescapeDataString(SourceUri);

                // Only these three types have their forward slashes turned into backslashes, e.g.
                // "C:/My Docs/a.pdf" becomes "C:\My Docs\a.pdf"; the offline and external e-file
                // types keep their slashes.
                if(AttachmentType == NF7.AttachmentTypeEnum.FileSystem ||
                    AttachmentType == NF7.AttachmentTypeEnum.FileSystemAbsolute ||
                    AttachmentType == NF7.AttachmentTypeEnum.ExternalFileOnline)
                {
                    if(!string.IsNullOrEmpty(SourceUri))
                        SourceUri = SourceUri.Replace('/', '\\');
                }

                NFAttachmentType Type;

                if(AttachmentType == NF7.AttachmentTypeEnum.FileSystem) //Storage=internal
                {
                    SourceUri = "file:///" + SourceUri;
                    Type = NFAttachmentType.FileSystem;
                }
                else if(AttachmentType == NF7.AttachmentTypeEnum.FileSystemAbsolute)    //Storage=persistant
                {
                    SourceUri = "file:///" + SourceUri;
                    Type = NFAttachmentType.FileSystemAbsolute;
                }
                else if(AttachmentType == NF7.AttachmentTypeEnum.ExternalFileOnline)    //Storage=online
                {
                    SourceUri = "file:///" + SourceUri;
                    Type = NFAttachmentType.ExternalFileOnline;
                }
                else if(AttachmentType == NF7.AttachmentTypeEnum.ExternalFileOffline)   //Storage=offline
                {
                    SourceUri = "file:///" + SourceUri;
                    Type = NFAttachmentType.ExternalFileOffline;
                }
                else if(AttachmentType == NF7.AttachmentTypeEnum.EFile)
                {
                    Type = NFAttachmentType.EFile;
                }
                else if(AttachmentType == NF7.AttachmentTypeEnum.ExternalEFileOnline)
                {
                    SourceUri = "file:///" + SourceUri;
                    Type = NFAttachmentType.ExternalEFileOnline;
                }
                else if(AttachmentType == NF7.AttachmentTypeEnum.ExternalEFileOffline)
                {
                    SourceUri = "file:///" + SourceUri;
                    Type = NFAttachmentType.ExternalEFileOffline;
                }
                else
                    throw (new NFException("-1"));

                // The repository and project Ids come from the open structure item, and new nodes
                // are placed through the open project structure.
                NFStructureItemViewModel Project = InfrastructureClientService.ActiveOpenStructureItemViewModel;
                INFProjectStructureViewModel Structure = InfrastructureClientService.ActiveOpenProjectStructureViewModel;
                NFExtendedAttachmentInfo Definition = new NFExtendedAttachmentInfo {
                    RepositoryGuid = Project.Repository.Id,
                    ProjectGuid = Project.Project.Id,
                    Type = Type,
                    SourceUri = SourceUri,
                    DeleteSourceAfterAttach = PostDeleteSource,
                    Title = TitleText,
                    TargetType = TargetTypeNew,
                    TargetValue1 = TargetValue1,
                    TargetValue2 = TargetValue2,
                    Page = Page,
                    RelationColumnName = RelationColumnName,
                    RelationColumnIndex = RelationColumnIndex,
                    AnnotationText = ExcerptPayload,
                    AnnotationIsReadOnly = ExcerptIsReadOnly,
                    AnnotationSourceMimeType = ExcerptMimeType,
                    AttachAsStructureNode = (AttachAction & NF7.AttachActionEnum.ToStructure) != 0 };
                // The new node goes under the given tree nodes, else under the selected one.
                if(string.IsNullOrWhiteSpace(ParentTreeNodeIds))
                    Definition.ParentTreeNodes.Add(Structure.SelectedNodeViewModel);
                else
                    foreach(string Id in ParentTreeNodeIds.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                        Definition.ParentTreeNodes.Add(Structure.FindTreeNode(new Guid(Id.Trim()), false, false));

                // AttachBox hands the attachment on alone; the list, structure and project flags are
                // tested as a bit mask, so any of them hands on one list entry.
                if(AttachAction == NF7.AttachActionEnum.AttachBox)
                {
                    // A silent attach of the single definition; the method returns 0 without
                    // waiting for the attach to finish.
                    EventAggregator.GetEvent<NFAttachSilentEvent>().Publish(Definition);
                    return 0;
                }

                if((AttachAction & (NF7.AttachActionEnum.ToList | NF7.AttachActionEnum.ToStructure | NF7.AttachActionEnum.ToProject)) != 0)
                    EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(new List<NFExtendedAttachmentInfo> { Definition });
            }
            catch(Exception Exception)
            {
                throw new NFException(Exception.Message, Exception);
            }
            // When AttachAction is Unknown, or the mask matches none of the flags, nothing is
            // handed on and 0 is still returned.
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetCurrentNodeRelationTableData()
        {
            try
            {
                // Starts as an empty string, which is returned unchanged if GetRelationTableData
                // does not set it.
                string Data = "";
                GetRelationTableData(ref Data);
                return Data;
            }
            catch(Exception Exception)
            {
                throw new NFException(Exception.Message, Exception);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetCurrentNode(out string Guid, out string Title)
        {
            try
            {
                // The null-conditional gives null both when no project structure is open and when
                // nothing is selected, and either case yields two empty strings.
                NFTreeNodeViewModel structureItemViewModel = InfrastructureClientService.ActiveOpenProjectStructureViewModel?.SelectedNodeViewModel;
                if(structureItemViewModel == null)
                {
                    Guid = "";
                    Title = "";
                }
                else
                {
                    // Guid is the Id of the node behind the selected view model, and Title is the
                    // title that view model shows.
                    Guid = structureItemViewModel.GetNode().Id.ToString();
                    Title = structureItemViewModel.NodeTitle;
                }
            }
            catch(Exception Exception)
            {
                throw new NFException(Exception.Message, Exception);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetCurrentNodeHyperlink(out string Hyperlink)
        {
            try
            {
                // Unlike GetCurrentNode this does not check for an open structure or a selection;
                // any exception on the way reaches the caller as NFException.
                NFTreeNodeViewModel selected = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel;
                // The link is built from the open item's repository together with the selected
                // node.
                Hyperlink               = NFHyperlinkTools.GetHyperlink(InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository, selected.GetNode());
            }
            catch(Exception Exception)
            {
                throw new NFException(Exception.Message, Exception);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GotoNode(string Guid)
        {
            try
            {
                // The node is looked up in all open projects, then selected.
                InfrastructureClientService.FindAndSelectNode(ServiceLocator.Current.GetInstance<INFProjectController>().FindNode(new Guid(Guid), true));
            }
            catch(Exception Exception)
            {
                throw new NFException(Exception.Message, Exception);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetExternalCommunicationPort(int Port)
        {         
            // The port is stored as given, with no range check.
            InfrastructureClientService.ExternalCommunicationPort = Port;
        }
        #endregion

        #region WindowPosHandling

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NotifyMainWindowPositionAndSize(int Left, int Top, int Width, int Height)
        {
            // The window geometry is only passed on to the infrastructure client service; nothing
            // is stored in this class.
            InfrastructureClientService.NotifyMainWindowPositionAndSize(Left, Top, Width, Height);
        }

        #endregion

        #region IDataObject IMP

        /// <summary>
        /// Data advises are not kept: the sink is dropped and connection 0 is handed back. Sinks
        /// registered through IOleObject.Advise go to oleAdvises instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int DAdvise(ref FORMATETC pFormatetc, ADVF advf, IAdviseSink adviseSink, out int connection)
        {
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
            // Reports that the given format is already canonical by copying it to the output
            // unchanged.
            formatOut = formatIn;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetData(ref FORMATETC format, out STGMEDIUM medium)
        {
            // The medium comes back as a default STGMEDIUM, with no type set and no storage
            // attached.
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
            // The stored site is what ClientSiteOnShowWindow later asks for the container window.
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
            // The as-cast stores null when the object passed in is not an IMoniker, and the
            // moniker kind argument is not looked at.
            fileMoniker = pmk as IMoniker;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetMoniker(int dwAssign, int dwWhichMoniker, out object moniker)
        {
            // The one stored moniker is returned whatever kind or assignment the caller asks for.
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
            // The same CLSID that RegisterFunction writes to the registry.
            pClsid = typeof(NFComApplication).GUID;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetUserType(int dwFormOfType, out string userType)
        {
            // 1 is USERCLASSTYPE_FULL, which gets USER_TYPE_LONG; the short and application-name
            // forms, and any other value, get USER_TYPE.
            userType = dwFormOfType == 1 ? USER_TYPE_LONG : USER_TYPE;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int SetExtent(int dwDrawAspect, NFWin32.tagSIZEL pSizel)
        {
            // Assigning through the property rather than the field is what sends OnViewChange to
            // the registered sinks.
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
            // The cookie is the list count after the add, so the first sink gets 1, the second 2,
            // and so on.
            oleAdvises.Add(pAdvSink);
            cookie = oleAdvises.Count;
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Unadvise(int dwConnection)
        {
            // Cookies outside 1 to Count are ignored, and 0 is returned either way.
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
            // The flags depend only on the aspect; see MiscStatus.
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
            // The same CLSID that GetUserClassID reports.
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
        /// <summary>
        /// Created in the constructor after SetDefaults, so it is still null while SetDefaults
        /// runs; AdvisesActive allows for that.
        /// </summary>
        private readonly List<IAdviseSink> oleAdvises;

        // USER TYPE is displayed in the Insert Object dialog box
        public const String USER_TYPE      = "OLE box";
        /// <summary>
        /// The full name, chosen by GetUserType when a caller asks for the USERCLASSTYPE_FULL form.
        /// </summary>
        public const String USER_TYPE_LONG = "Linked or embedded box";
        /// <summary>
        /// Zero until ClientSiteOnShowWindow first gets the handle from the client site, and kept
        /// from then on.
        /// </summary>
        private IntPtr hwndContainerWindow;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int MiscStatus(int aspect)
        {
            // An aspect other than content or print gets 0, meaning no status flags.
            int status = 0;
            switch (aspect)
            {
                case NFComApi.DVASPECT_CONTENT:
                    // The content aspect combines four status bits into one int with bitwise OR.
                    status = (int)OleMiscStatusFlags.Insideout         |
                             (int)OleMiscStatusFlags.CanLinkbyOle1     |
                             (int)OleMiscStatusFlags.CantLinkInside    |
                             (int)OleMiscStatusFlags.Recomposeonresize;
                    break;
                case NFComApi.DVASPECT_DOCPRINT:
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
            // The name is what ToString returns; the constructor passes "PacFrmSaxum".
            this.name    = name;
            // Goes through the Extent setter, so it calls Send_OnViewChange, which returns early
            // because no sinks exist yet.
            Extent = new NFWin32.tagSIZEL();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ClientSiteOnShowWindow(bool shown)
        {
            Boolean showCalculated;
            // The window handle is fetched only on the first call. The cast throws
            // InvalidCastException if the client site does not implement IOleWindow, and also
            // needs SetClientSite to have stored a site beforehand.
            if (hwndContainerWindow == IntPtr.Zero)
            {
                IOleWindow window = (IOleWindow)clientSite;
                window.GetWindow(out hwndContainerWindow);
            }

            showCalculated = shown;
            // The container window is hidden whenever its handle is known, whatever shown says;
            // shown only decides whether the sinks hear of a view change.
            if (hwndContainerWindow != IntPtr.Zero)
                NFComApi.ShowWindow(hwndContainerWindow, NFComApi.SW_HIDE);

            if (AdvisesActive && showCalculated)
                Send_OnViewChange();
        }

        /// <summary>
        ///     True while containers have advise sinks registered.
        /// </summary>
        private bool AdvisesActive
        {
            // The null check is what lets the Extent setter run from SetDefaults before the list
            // is created.
            get { return oleAdvises != null && oleAdvises.Count > 0; }
        }

        /// <summary>
        ///     Tells each advise sink that the content view changed.
        /// </summary>
        private void Send_OnViewChange()
        {
            if (!AdvisesActive)
                return;
            // Sinks are notified from a copy of the list, so a sink that calls Unadvise during the
            // callback does not break the loop. Lindex -1 means the whole content.
            foreach (IAdviseSink Sink in oleAdvises.ToArray())
                Sink.OnViewChange(NFComApi.DVASPECT_CONTENT, -1);
        }

        // The older application's parts, in NFComApplication.Older.cs (left out of the build): its hub (NFHub7), the
        // structure lock, the migration's package import and the relation selection.
        partial void InitNfHub7();
        /// <summary>
        /// Both the hub start and its teardown return void, so nothing here can tell whether either
        /// step did any work.
        /// </summary>
        partial void DisposeNfHub7();
        partial void CloseProjectAndQuit();
        partial void GetLockedStructure(ref INFComStructure Structure);
        /// <summary>
        /// Imported starts false in the caller, so the attach goes on unless this sets it to true.
        /// </summary>
        partial void ImportPackageTgv(string SourceUri, ref bool Imported);
        /// <summary>
        /// The data comes back through the ref argument; the caller starts it as an empty string.
        /// </summary>
        partial void GetRelationTableData(ref string Data);

        // Returns human presentable representation of this structure
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Returns the name set in SetDefaults.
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
                // Every assignment notifies the sinks, even one that stores the same size again.
                extent = value;
                Send_OnViewChange();
            }
        }

        #endregion
    }
}
