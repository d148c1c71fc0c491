/*
 * Declares the COM contract between managed code and a host application. IComApplication exposes
 * project, node and window operations. IComStructure adds references to the current structure.
 * IComApplicationEvents reports a structure change through a dispatch-only callback. The enums
 * carry the integer codes passed through these calls and share numbering across types.
 * IOleAdviseHolder and IOleItemContainer redeclare the standard OLE interfaces under their
 * well-known IIDs so they can be called through runtime-callable wrappers. COM binds by GUID, slot
 * order and dispatch id, so none of these can be renumbered or reordered without breaking existing
 * binary clients.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using SyneRen.Shared.NativeMessaging.Interfaces.NF7;
using IEnumUnknown = Microsoft.VisualStudio.OLE.Interop.IEnumUnknown;

namespace Elvobex.Plugin.Shared.NativeMessaging.NF8
{

    /// <summary>
    /// Dual interface whose IID comes from ComGuid.ManagerApplicationIid. Early-bound clients call
    /// members by vtable slot in declaration order, so inserting or reordering a member shifts
    /// every later slot. Late-bound clients go through IDispatch instead.
    /// </summary>
    [ComVisible(true)]
    [Guid(ComGuid.ManagerApplicationIid)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IComApplication
    {
        void Activate();
        IComStructure GetCurrentStructure();
        /// <summary>
        /// Returns an int status, while the new project id, access status and owner id come back as
        /// out strings written by the callee.
        /// </summary>
        int CreateOpenProject(string repositoryId, string projectId, string externalContextId, string externalContextString,
            string name, bool singleProjectMode, string projectTemplate, bool filesInFilesystem,
            string filesBasePath, string userId, string groupId, string userName, string groupName,
            bool showSharedProjects, out string newProjectId, out string accessStatus, out string ownerId);
        void CloseAllProjects();
        int ChangeProjectOwner(string repositoryId, string projectId, string externalContextId, string externalContextString, string oldUserId,
            string oldGroupId, string newUserId, string newGroupId, string newUserName, string newGroupName);
        int GetActiveProjectData(out string projectId, out string accessStatus, out string ownerId);
        /// <summary>
        /// All seventeen arguments must be passed in this order, since, unlike the IComStructure
        /// methods, no defaults are declared here.
        /// </summary>
        int AddNodeWithAttachment(AttachmentTypeEnum attachmentType,
            AttachActionEnum attachAction, string sourceUri, bool postDeleteSource, string referenceDateTime, string titleText,
            TargetTypeEnum targetType, string targetValue1, string targetValue2, int page, string relationColumnName,
            int relationColumnIndex, string excerptPayload, bool excerptIsReadOnly, string excerptMimeType, string parentTreeNodeIds, bool selectNewNode);
        string GetCurrentNodeRelationTableData();
        /// <summary>
        /// Uses out parameters, so only callee-written values flow back.
        /// IComStructure.GetCurrentNode uses ref, which also marshals the caller's initial values
        /// in.
        /// </summary>
        void GetCurrentNode(out string guid, out string title);
        void GetCurrentNodeHyperlink(out string hyperlink);
        void GotoNode(string guid);
        void SetExternalCommunicationPort(Int32 port);
        void NotifyMainWindowPositionAndSize(Int32 left, Int32 top, Int32 width, Int32 height);
        string ProjectFolder { get; }
        string AutoFolder { get; }
        string InboxFolder { get; }
        int WindowHandle { get; }
        string Title { get; }
        string ProjectGuid { get; }
        bool Loaded { get; }
    }

    /// <summary>
    /// Dispatch-only outgoing interface. Sinks are matched by DispId rather than by vtable
    /// position, so CurrentStructureChanged must keep DispId 1 for existing subscribers to keep
    /// receiving it.
    /// </summary>
    [ComVisible(true)]
    [Guid(ComGuid.ManagerApplicationEventsIid)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IComApplicationEvents
    {
        [DispId(1)]
        void CurrentStructureChanged(IComStructure newStructure);
    }

    /// <summary>
    /// Dual interface with IID ComGuid.StructureIid; the same slot-order rules apply as for
    /// IComApplication, and Application leads back to an IComApplication.
    /// </summary>
    [ComVisible(true)]
    [Guid(ComGuid.StructureIid)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IComStructure
    {
        void TransactionStart();
        /// <summary>
        /// The three AddReference variants differ only in their fixed parameters. This one alone
        /// takes page and relationColumnName; AddReference2 drops both, and AddReferenceE2A drops
        /// both and adds a leading trackNumber. Defaults are compiled into C# call sites, so
        /// changing one affects only recompiled callers. refDate is object, so it crosses COM as a
        /// VARIANT and may stay null.
        /// </summary>
        void AddReference(DocTypeEnum docType = DocTypeEnum.DocUnknown, string filePath = "", ProviderEnum provider = ProviderEnum.Unknown, string providerAddress = "", string providerContainer = "",
            string providerName = "", string externalId = "", TargetTypeEnum refType = TargetTypeEnum.TargetTypeNone, string refName = "", object refDate = null, int page = 0, string title = "", string refComment = "",
            TextFormatEnum refCommentFormat = TextFormatEnum.PlainText, string relationColumnName = "", bool addToHistory = true, bool removeAfterTransport = false, AttachActionEnum attachAction = AttachActionEnum.Unknown,
            AttachFoldersEnum attachFolders = AttachFoldersEnum.Unknown);
        void AddReference2(DocTypeEnum docType = DocTypeEnum.DocUnknown, string filePath = "", ProviderEnum provider = ProviderEnum.Unknown, string providerAddress = "", string providerContainer = "",
            string providerName = "", string externalId = "", TargetTypeEnum refType = TargetTypeEnum.TargetTypeNone, string refName = "", object refDate = null, string title = "", string refComment = "",
            TextFormatEnum refCommentFormat = TextFormatEnum.PlainText, bool addToHistory = true, bool removeAfterTransport = false, AttachActionEnum attachAction = AttachActionEnum.Unknown,
            AttachFoldersEnum attachFolders = AttachFoldersEnum.Unknown);
        void AddReferenceE2A(int trackNumber, DocTypeEnum docType = DocTypeEnum.DocUnknown, string filePath = "", ProviderEnum provider = ProviderEnum.Unknown, string providerAddress = "", string providerContainer = "",
            string providerName = "", string externalId = "", TargetTypeEnum refType = TargetTypeEnum.TargetTypeNone, string refName = "", object refDate = null, string title = "", string refComment = "",
            TextFormatEnum refCommentFormat = TextFormatEnum.PlainText, bool addToHistory = true, bool removeAfterTransport = false, AttachActionEnum attachAction = AttachActionEnum.Unknown,
            AttachFoldersEnum attachFolders = AttachFoldersEnum.Unknown);
        /// <summary>
        /// The ref values travel both ways, so a caller passes initialized variables and reads the
        /// results from the same variables.
        /// </summary>
        void GetCurrentNode(ref string itemGuid, ref int nodeId, ref string title);
        void GetCurrentNodeHyperlink(ref string hyperlink);
        void GotoNode(ref string itemGuid, ref int nodeId);
        void TransactionCommit();

        IComApplication Application { get; }
        string ProjectFolder { get; }
        string AutoFolder { get; }
        string InboxFolder { get; }
        int WindowHandle { get; }
        string Title { get; }
        string ProjectGuid { get; }
    }

    /// <summary>
    /// The Guid literal equals ComGuid.AttachmentTypeEnumId, and the two must change together.
    /// </summary>
    [ComVisible(true)]
    [Guid("80D64E1A-63D1-4744-A8C8-E452113837C8")]
    public enum AttachmentTypeEnum
    {
        None = 0x0000_0000,
        FileSystem = 0x0000_0001,
        Http = 0x0000_0002,
        Mapi = 0x0000_0003,
        JurisOnline = 0x0000_0004,
        /// <summary>
        /// JurisOffline is 8 while NfTrainer through ZendeRel are 5 to 7, so numeric order differs
        /// from declaration order.
        /// </summary>
        JurisOffline = 0x0000_0008,
        NfTrainer = 0x0000_0005,
        WebDav = 0x0000_0006,
        ZendeRel = 0x0000_0007,
        FileSystemAbsolute = 0x0000_0009,
        Elvobex = 0x0000_000A,
        Https = 0x0000_000B,
        Ftp = 0x0000_000C,
        HttpAndPdf = 0x0000_000F,
        Cmis = 0x0000_0011,
        E2A = 0x0000_0012,
        LegalViewer = 0x0000_0013,
        ExternalFileOnline = 0x0000_0014,
        ExternalFileOffline = 0x0000_0015,
        EFile = 0x0000_0019,
        ExternalEFileOnline = 0x0000_001A,
        ExternalEFileOffline = 0x0000_001B,
        /// <summary>
        /// Unknown is 0x20, the same number as DocTypeEnum.DocUnknown and ProviderEnum.Unknown.
        /// </summary>
        Unknown = 0x0000_0020,
        Eip = 0x0000_0028,

        /// <summary>
        /// The MAPI item kinds 0x81 to 0x8B equal DocMapiActivity through DocMapiReport in
        /// DocTypeEnum. For example, MapiTask and DocMapiTask are both 0x89, so an integer cast
        /// between the enums keeps the kind.
        /// </summary>
        MapiActivity = 0x0000_0081,
        MapiAppointment = 0x0000_0082,
        MapiContact = 0x0000_0083,
        MapiDistList = 0x0000_0084,
        MapiNote = 0x0000_0085,
        MapiPost = 0x0000_0086,
        MapiMeetingRequest = 0x0000_0087,
        MapiStickyNote = 0x0000_0088,
        MapiTask = 0x0000_0089,
        MapiTaskRequest = 0x0000_008A,
        MapiReport = 0x0000_008B,
    }

    /// <summary>
    /// The Guid equals ComGuid.DocTypeEnumId. DocAny is 0, while DocUnknown (0x20) is the docType
    /// default in every AddReference overload.
    /// </summary>
    [ComVisible(true)]
    [Guid("8837550A-B65D-4956-A925-D4B94A3D5AC2")]
    public enum DocTypeEnum
    {
        DocAny = 0x00000000,
        DocNone = 0x00000001,
        DocAcrobat = 0x00000002,
        DocWord = 0x00000003,
        DocStructure = 0x00000004,
        DocHtml = 0x00000006,
        DocFolder = 0x00000008,
        DocExcel = 0x00000009,
        DocPowerPoint = 0x0000000A,
        DocValvaria = 0x0000000C,
        DocUnknown = 0x00000020,
        DocMapi = 0x00000080,
        DocMapiActivity = 0x00000081,
        DocMapiAppointment = 0x00000082,
        DocMapiContact = 0x00000083,
        DocMapiDistList = 0x00000084,
        DocMapiNote = 0x00000085,
        DocMapiPost = 0x00000086,
        DocMapiMeetingRequest = 0x00000087,
        DocMapiStickyNote = 0x00000088,
        DocMapiTask = 0x00000089,
        DocMapiTaskRequest = 0x0000008A,
        DocMapiReport = 0x0000008B,
        DocTrainerModule = 0x00000100,
        DocJuris = 0x00000200,
        DocContainer = 0x00002000,
        DocSystem = 0x00004000,
    }

    /// <summary>
    /// The Guid equals ComGuid.AttachActionEnumId. Each nonzero value is a single bit (1, 2, 4, 8),
    /// and Unknown (0) is the attachAction default in the AddReference overloads.
    /// </summary>
    [ComVisible(true)]
    [Guid("8837550A-B65D-4956-A925-D4B94A3D5AC5")]
    public enum AttachActionEnum
    {
        Unknown = 0x00000000,
        AttachBox = 0x00000001,
        ToList = 0x00000002,
        ToStructure = 0x00000004,
        ToProject = 0x00000008,
    }

    /// <summary>
    /// The Guid equals ComGuid.AttachFoldersEnumId. Unknown (0) is the parameter default and
    /// differs from None (1), so a caller that omits attachFolders does not send None.
    /// </summary>
    [ComVisible(true)]
    [Guid("8837550A-B65D-4956-A925-D4B94A3D5AC6")]
    public enum AttachFoldersEnum
    {
        Unknown = 0x00000000,
        None = 0x00000001,
        WinConnectedFolders = 0x00000002,
        NfConnectedFolders = 0x00000003,
        AllFolders = 0x00000004,
    }

    /// <summary>
    /// Managed view of the standard OLE IOleAdviseHolder. With ComImport, the runtime reaches a
    /// native object through QueryInterface for this IID, so the methods must stay in native vtable
    /// order.
    /// </summary>
    [ComImport, Guid("00000111-0000-0000-C000-000000000046"),
InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleAdviseHolder
    {
        /// <summary>
        /// Without PreserveSig, a failing HRESULT surfaces as an exception. The cookie written to
        /// pdwConnection is the value Unadvise takes back.
        /// </summary>
        void Advise(IAdviseSink pAdvise,
            out int pdwConnection);

        void Unadvise(int dwConnection);

        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        IEnumSTATDATA EnumAdvise();

        void SendOnRename(IMoniker pmk);

        void SendOnSave();

        void SendOnClose();
    }

    /// <summary>
    /// Standard OLE IOleItemContainer, which derives from IParseDisplayName and IOleContainer.
    /// ComImport interfaces do not inherit slots, so the base methods ParseDisplayName, EnumObjects
    /// and LockContainer are repeated first, in native order.
    /// </summary>
    [ComImport, Guid("0000011C-0000-0000-C000-000000000046"),
InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleItemContainer
    {
        /// <summary>
        /// PreserveSig returns the raw HRESULT as an int without throwing, so callers must test it;
        /// pchEaten reports how many characters were parsed.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int ParseDisplayName([In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IBindCtx pbc,
            [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pszDisplayName,
        out int pchEaten,
        out IMoniker ppmkOut);

        /// <summary>
        /// IEnumUnknown resolves through the using alias to the Visual Studio OLE interop type.
        /// grfFlags crosses as an unsigned 32-bit value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int EnumObjects([In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] int grfFlags, out IEnumUnknown ppenum);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int LockContainer(bool fLock);

        /// <summary>
        /// The native out pointer becomes the IntPtr return, and a failing HRESULT throws. The
        /// pointer is a raw COM reference that the caller must release, for example with
        /// Marshal.Release.
        /// </summary>
        IntPtr GetObject([MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pszItem,
            int dwSpeedNeeded,
            [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IBindCtx pbc,
            [In] ref Guid riid);

        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        object GetObjectStorage([MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pszItem,
            IBindCtx pbc, [In] ref Guid riid);

        /// <summary>
        /// PreserveSig keeps success codes other than S_OK visible. IsRunning reports S_FALSE for
        /// an item that is not running, and the default mapping would discard that.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int IsRunning([MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pszItem);
    }
}
