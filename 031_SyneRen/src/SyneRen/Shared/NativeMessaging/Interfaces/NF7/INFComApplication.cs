using System.Runtime.InteropServices;

namespace SyneRen.Shared.NativeMessaging.Interfaces.NF7
{
    /// <summary>
    /// Values must match the COM server's numbering and are not sequential. JurisOffline is 8 while
    /// NfTrainer is 5, and HttpAndPdf is 0x0F. Never renumber.
    /// </summary>
    public enum AttachmentTypeEnum
    {
        None = 0x00000000, // No attachment

        FileSystem = 0x00000001, // Absolute filename
        Http = 0x00000002, // HTTP Standard
        Mapi = 0x00000003, // Outlook message store entry
        JurisOnline = 0x00000004, // Juris document (Online)
        JurisOffline = 0x00000008, // Juris document (offline)
        NfTrainer = 0x00000005, // Module within NF Trainer
        WebDav = 0x00000006, // WebDAV
        ZendeRel = 0x00000007, // For Manager DB Attachments
        FileSystemAbsolute = 0x00000009, // Normal file link
        Elvobex = 0x0000000A, // special Link, would be stored in connection table
        Https = 0x0000000B, // HTTPS
        HttpAndPdf = 0x0000000F,
        Ftp = 0x0000000C,
        Cmis = 0x00000011,
        E2A = 0x00000012,
        LegalViewer = 0x00000013,

        ExternalFileOnline = 0x00000014,		// external node from documents -> Einstellungen -> Externe Laufwerke
        ExternalFileOffline = 0x00000015,		// attachment in storage of NF_DOCUMENTS_ROOT
        EFile = 0x00000019,			// eFile node
        ExternalEFileOnline = 0x0000001a,		// external eFile node from documents -> Einstellungen -> Externe Laufwerke
        ExternalEFileOffline = 0x0000001b,		// attached eFile in storage of NF_DOCUMENTS_ROOT

        Unknown = 0x00000020,		// attachment type unknown

        Eip = 0x00000028,

        /// <summary>
        /// These values, 0x81 to 0x8B, equal the matching DocMapi values in DocTypeEnum.
        /// </summary>
        MapiActivity = 0x00000081,
        MapiAppointment = 0x00000082,
        MapiContact = 0x00000083,
        MapiDistList = 0x00000084,
        MapiNote = 0x00000085,
        MapiPost = 0x00000086,
        MapiMeetingRequest = 0x00000087,
        MapiStickyNote = 0x00000088,
        MapiTask = 0x00000089,
        MapiTaskRequest = 0x0000008A,
        MapiReport = 0x0000008B,
    }

    /// <summary>
    /// Each value occupies a distinct bit.
    /// </summary>
    public enum AttachActionEnum
    {
        Unknown = 0x00000000,
        AttachBox = 0x00000001,			// attachment box
        ToList = 0x00000002,			// connected folders
        ToStructure = 0x00000004,		// into structure tree
        ToProject = 0x00000008,			// project context
    }

    /// <summary>
    /// The Guid identifies this enum to COM and must stay unchanged.
    /// </summary>
    [ComVisible(true), Guid("6837550A-B65D-4956-A925-D4B94A3D5AC6")]
    public enum AttachFoldersEnum
    {
        Unknown = 0x00000000,
        None = 0x00000001,
        WinConnectedFolders = 0x00000002,
        NfConnectedFolders = 0x00000003,
        AllFolders = 0x00000004
    }

    /// <summary>
    /// Values are not in declaration order; for example, DocExcel (9) comes before DocStructure
    /// (4). Match by value, not by position.
    /// </summary>
    public enum DocTypeEnum
    {
        DocAny = 0x00000000,				// doc type marker wildcard

        DocNone = 0x00000001,				// doc type marker none
        DocAcrobat = 0x00000002,			// doc type marker Acrobat
        DocWord = 0x00000003,				// doc type marker Word
        DocExcel = 0x00000009,				// doc type marker Excel
        DocPowerPoint = 0x0000000A,			// doc type marker PowerPoint
        DocStructure = 0x00000004,			// doc type marker structure
        DocHTML = 0x00000006,			// doc type marker HTML
        docFolder = 0x00000008,			// item is a folder
        DocUnknown = 0x00000020,			// doc type marker unknown

        DocMAPI = 0x00000080,				// doc type markers MAPI Items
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

        DocTrainerModule = 0x00000100,		// trainer module entry

        DocJuris = 0x00000200
    }

    /// <summary>
    /// A dual interface is called through its vtable. Members must keep this order and their
    /// signatures, because inserting or reordering one shifts every later slot.
    /// </summary>
    [
      ComVisible(true),
      Guid("6D37542F-C8D2-4DBB-9B57-FE0B7F5DBA8C"),
    InterfaceType(ComInterfaceType.InterfaceIsDual)
    ]
    public interface INFComApplication
    {
        void Activate();
        INFComStructure GetCurrentStructure();
        int CreateOpenProject(string RepositoryId, string ProjectId, string ExternalContextId, string ExternalContextString, string Name, bool SingleProjectMode, string ProjectTemplate, bool FilesInFilesystem, string FilesBasePath, string UserId, string GroupId, string UserName, string GroupName, bool ShowSharedProjects, out string NewProjectId, out string AccessStatus, out string OwnerId);
        void CloseAllProjects();
        int ChangeProjectOwner(string RepositoryId, string ProjectId, string ExternalContextId, string ExternalContextString, string OldUserId, string OldGroupId, string NewUserId, string NewGroupId, string NewUserName, string NewGroupName);
        int GetActiveProjectData(out string ProjectId, out string AccessStatus, out string OwnerId);
        /// <summary>
        /// The server receives the arguments strictly by position, so their order here fixes which
        /// value lands in which parameter.
        /// </summary>
        int AddNodeWithAttachment(AttachmentTypeEnum AttachmentType, AttachActionEnum AttachAction, string SourceUri, bool PostDeleteSource, string ReferenceDateTime, string TitleText, TargetTypeEnum TargetType, string TargetValue1, string TargetValue2, int Page, string RelationColumnName, int RelationColumnIndex, string ExcerptPayload, bool ExcerptIsReadOnly, string ExcerptMimeType, string ParentTreeNodeIds, bool SelectNewNode);
        string GetCurrentNodeRelationTableData();
        void GetCurrentNode(out string Guid, out string Title);
        void GetCurrentNodeHyperlink(out string Hyperlink);
        void GotoNode(string Guid);
        void SetExternalCommunicationPort(int Port);
        void NotifyMainWindowPositionAndSize(int Left, int Top, int Width, int Height);

        string ProjectFolder { get; }
        string AutoFolder { get; }
        string InboxFolder { get; }
        int WindowHandle { get; }
        string Title { get; }
        string ProjectGuid { get; }
        bool Loaded { get; }
    }

    /// <summary>
    /// Dispatch-only event interface. The server calls by DispId, so DispId 1 must stay bound to
    /// CurrentStructureChanged.
    /// </summary>
    [ComVisible(true), Guid("31BDA9BB-BF80-48CD-BE15-52D25A27983A"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INFComApplicationEvents
    {
        [DispId(1)]
        void CurrentStructureChanged(INFComStructure newStructure);	// fires if current structure object changed
    }
}
