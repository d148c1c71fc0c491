namespace Elvobex.Common
{
    /// <summary>
    /// Enumexpression for the different allowed Operations.
    /// </summary>
    public enum NFAllowedOperation
    {
        /// <summary>
        /// Undefined operation
        /// </summary>
        None = 0,

        /// <summary>
        /// All operations are allowed (default)
        /// </summary>
        All = 1,

        /// <summary>
        /// Read operation only
        /// </summary>
        Read = 2,

        /// <summary>
        /// Write operation only
        /// </summary>
        Write = 4,

        /// <summary>
        /// Delete operation only
        /// </summary>
        Delete = 8,
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Type of Annotation
    /// </summary>
    public enum NFAnnotationType
    {
        /// <summary>
        /// Node's comment RTF.
        /// </summary>
        NodeCommentRtf = 0,

        /// <summary>
        /// Document's RTF annotation.
        /// </summary>
        DocumentRtf = 1,

        /// <summary>
        /// PDF public annotations (full access by all users)
        /// </summary>
        FreePublicPdfAnnotations = 100,

        /// <summary>
        /// PDF private annotations (full access by the current user)
        /// </summary>
        FreePrivatePdfAnnotations = 101,

        /// <summary>
        /// Node annotations (PDF sheet) number for those displayed in Elvobex V7 Trainer Module 
        /// </summary>
        SheetNumberPdfAnnotations = 110,

        /// <summary>
        /// Node annotations (PDF attachment) for attachment of type Marking
        /// </summary>
        AttachmentMarkingPdfAnnotations = 111,

        /// <summary>
        /// Annotation that marks its node as a pre-element, which the text export leaves out.
        /// </summary>
        PreElement = 120,
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Supported attach actions while attaching a document
    /// </summary>
    public enum NFAttachAction
    {
        /// <summary>
        /// no action specified
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// attach in Elvobex "_clipboard"
        /// </summary>
        AttachBox = 1,

        /// <summary>
        /// attach onto current list position
        /// </summary>
        ToList = 2,

        /// <summary>
        /// attach onto current structure position
        /// </summary>
        ToStructure = 4,

        /// <summary>
        /// attach onto current project
        /// </summary>
        ToProject = 8
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// defines possible targets (Elvobex specific) within your destination document
    /// note: is not bools because some targets are unknown at attaching time: do not use TargetId n Attachment to store this info
    /// </summary>
    public enum NFAttachmentTargetType
    {
        /// <summary>
        /// attachment points to document
        /// </summary>
        Document = 0,

        /// <summary>
        /// attachment of type document points to page
        /// </summary>
        Page = 1,

        /// <summary>
        /// attachment of type document points to bookmark
        /// </summary>
        Bookmark = 2,

        /// <summary>
        /// attachment of type document points to name dest
        /// </summary>
        NameDest = 4,

        /// <summary>
        /// attachment of type document points to one anchor
        /// </summary>
        Anchor = 5,

        /// <summary>
        /// attachment points to structure node
        /// </summary>
        Structure = 6,

        /// <summary>
        /// attachment of type file points to file sheet
        /// </summary>
        FileSheet = 8,

        /// <summary>
        /// Value 7 is not used. New members must not reuse numbers, because these values are stored
        /// and exchanged as plain integers.
        /// </summary>
        Case = 9,

        /// <summary>
        /// Numbers 9 to 13 continue upwards. Value 14 is left unused.
        /// </summary>
        Annot = 10,

        /// <summary>
        /// undefined: National Softlink
        /// </summary>
        Softlink = 11,

        /// <summary>
        /// undefined: Internet Hyperlink
        /// </summary>
        Hyperlink = 12,

        /// <summary>
        /// undefined: Broken Link
        /// </summary>
        BrokenLink = 13,

        /// <summary>
        /// attachment of type XlSx points to excel cell range
        /// </summary>
        CellRange = 15,

        /// <summary>
        /// attachment of type XlSx points to excel worksheet
        /// </summary>
        Worksheet = 16,

        /// <summary>
        /// attachment of type XlSx points to excel global named range
        /// </summary>
        NamedRange = 17,

        /// <summary>
        /// attachment of type XlSx points to excel workbook(sheet) local named range
        /// </summary>
        NamedRangeLocal = 18,

        /// <summary>
        /// attachment of type Pptx points to pptx slide by position index (1-based)
        /// </summary>
        SlideByIndex = 19,

        /// <summary>
        /// attachment of type Pptx points to pptx slide by (internal) identifier
        /// </summary>
        SlideById = 20,

        /// <summary>
        /// Value 21 is not used.
        /// </summary>
        Pages = 22,

        /// <summary>
        /// only valid for folders of type EFileAttachment
        /// </summary>
        FileSheets = 23,

        /// <summary>
        /// Value 24 is not used.
        /// </summary>
        StartTimeAndDuration = 25,

        /// <summary>
        /// Values 26 to 29 are not used, and the next member jumps to 40.
        /// </summary>
        FileDocument = 30,

        /// <summary>
        /// attachment of type FileWithUri (external E-File)
        /// </summary>
        FileUri = 40,

        /// <summary>
        /// attachment points to pages of an external document, given as a pattern in TargetValue1
        /// </summary>
        ExtDocPath = 41,

        /// <summary>
        /// attachment points to a page range (RangeStart to RangeEnd) of an external document
        /// </summary>
        ExtDocPageRange = 42,

        /// <summary>
        /// attachment points to a part of a document management system
        /// </summary>
        DmsPart = 43,

        /// <summary>
        /// attachment points to a BIM definition
        /// </summary>
        BimDefinition = 44,

        /// <summary>
        /// attachment points into an e-file
        /// </summary>
        EFileInto = 45,

        /// <summary>
        /// attachment points to a PDF page, in the older format
        /// </summary>
        PdfPage_OldFormat = 46,
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Domain object attachment types.
    /// </summary>
    public enum NFAttachmentType
    {
        /// <summary>
        /// No Attachment
        /// </summary>
        None = 0,

        /// <summary>
        /// Attached to a to structure node or collection of list nodes
        /// </summary>
        FileSystem = 1,

        /// <summary>
        /// Attached to a list or structure node
        /// </summary>
        Http = 2,

        /// <summary>
        /// Attached to a list or structure node, obsolete in server V3
        /// </summary>
        Mapi = 3,

        /// <summary>
        /// Attached to a list or structure node, obsolete in server V3
        /// </summary>
        JurisOnline = 4,

        /// <summary>
        /// Attached to a list or structure node, obsolete in server V3
        /// </summary>
        JurisOffline = 8,

        /// <summary>
        /// Attached to a list or structure node, obsolete in server V3
        /// </summary>
        NfTrainer = 5,

        /// <summary>
        /// Attached to a list or structure node
        /// </summary>
        WebDav = 6,

        /// <summary>
        /// Attached to a list or structure node
        /// </summary>
        ZendeRel = 7,

        /// <summary>
        /// Attached to a to structure node or collection of list nodes
        /// </summary>
        FileSystemAbsolute = 9,

        /// <summary>
        /// Attached to a list or structure node
        /// </summary>
        Elvobex = 10,

        /// <summary>
        /// Attached to a list or structure node
        /// </summary>
        Https = 11,

        /// <summary>
        /// Attached to a list or structure node
        /// </summary>
        Ftp = 12,

        /// <summary>
        /// Cmis (ContentManagementInterface) ...
        /// </summary>
        Cmis = 17,

        /// <summary>
        /// Attached to a list or structure node in sense of E2A
        /// </summary>
        E2a = 18,

        /// <summary>
        /// Attached to a list or structure node: contains a reference to a LegalViewer archive
        /// </summary>
        LegalViewer = 19,

        /// <summary>
        /// 13 to 16 are not used. Keep the stored integers stable when adding members.
        /// </summary>
        ExternalFileOnline = 20,

        /// <summary>
        /// Online and offline pairs differ by one: 20 and 21 here, 26 and 27 below.
        /// </summary>
        ExternalFileOffline = 21,

        /// <summary>
        /// A link to a VALVARIA record, which the items and properties name; no attachment of this version carries it.
        /// </summary>
        Valvaria = 22,

        /// <summary>
        /// Values 23 and 24 are not used.
        /// </summary>
        EFile = 25,

        /// <summary>
        /// Pairs with ExternalEFileOffline, which is one higher.
        /// </summary>
        ExternalEFileOnline = 26,

        /// <summary>
        /// The next member, Unknown, is 32, which leaves 28 to 31 unused.
        /// </summary>
        ExternalEFileOffline = 27,

        /// <summary>
        /// no valid attachment
        /// </summary>
        Unknown = 32,

        /// <summary>
        /// Values 33 to 39 are not used.
        /// </summary>
        Eip = 40,

        /// <summary>
        /// Members 129 to 139 use the same names and numbers as the matching members of
        /// NFDocumentType, so a value cast between the two enums keeps its meaning for this range.
        /// </summary>
        MapiActivity = 129,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFDocumentType.
        /// </summary>
        MapiAppointment = 130,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFDocumentType.
        /// </summary>
        MapiContact = 131,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFDocumentType.
        /// </summary>
        MapiDistList = 132,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFDocumentType.
        /// </summary>
        MapiNote = 133,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFDocumentType.
        /// </summary>
        MapiPost = 134,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFDocumentType.
        /// </summary>
        MapiMeetingRequest = 135,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFDocumentType.
        /// </summary>
        MapiStickyNote = 136,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFDocumentType.
        /// </summary>
        MapiTask = 137,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFDocumentType.
        /// </summary>
        MapiTaskRequest = 138,

        /// <summary>
        /// Last member of the shared range. Changing it here alone breaks the match with
        /// NFDocumentType.MapiReport.
        /// </summary>
        MapiReport = 139,

        /// <summary>
        /// Content kinds that the properties pane names; no attachment of this version carries them.
        /// </summary>
        Text = 200,
        ExternalSidecarFile = 201,
        Melosolis = 202,
        Media = 203,
        Image = 204,
        Sound = 205,
        Office2010 = 206,
        Office2010Xml = 207,
        Office2010Picture = 208,
        DialiogConfigurationDocument = 209,
        NFeForm = 210,
        ECondition = 211,
        PlainText = 212,
        HtmlText = 213,
        ExternalDocument = 214,
        IssueImageDxf = 215,
        IssueImageDwg = 216,
        DependentFileName1 = 217,
        DependentFileName2 = 218,
        DependentFileName3 = 219,
        DependentFileName4 = 220,
        DependentFileNameList1 = 221,
        DependentFileNameList2 = 222,
        DependentFileNameList3 = 223,
        DependentFileNameList4 = 224,
        HistoryItem = 225,

        /// <summary>
        /// Attached to a structure node by its path.
        /// </summary>
        StructPath = 41,

        /// <summary>
        /// Attached to a structure node by its path, chosen in a combo box.
        /// </summary>
        StructPathCombo = 42,

        /// <summary>
        /// Attached to a structure node by its path, with a document path.
        /// </summary>
        StructWithDocPath = 43,

        /// <summary>
        /// Attached to a structure node by its path, with a document path, chosen in a combo box.
        /// </summary>
        StructWithDocPathCombo = 44,

        /// <summary>
        /// Base file of an e-file
        /// </summary>
        EFileBaseFile = 28,

        /// <summary>
        /// Reference file of an e-file
        /// </summary>
        EFileReferenceFile = 29,

        /// <summary>
        /// Version file of an e-file
        /// </summary>
        EFileVersionFile = 30,

        /// <summary>
        /// PDF document shown in the viewer
        /// </summary>
        Pdf = 31,
        ElvobexLinkList = 300,
        ElvobexWindowStateLink = 301
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Elvobex private constants.
    /// </summary>
    public struct NFAuthorizationControl
    {
        /// <summary>
        /// Owner Role.
        /// </summary>
        public const string OwnerRole = "owner";

        /// <summary>
        /// Guest Role.
        /// </summary>
        public const string GuestRole = "guest";

        /// <summary>
        /// Delimiter between a group and a user.
        /// </summary>
        public const string GroupUserDelimiter = "\\";

        /// <summary>
        /// Private.
        /// </summary>
        public const string PrivateStatus = "PRIVATE";

        /// <summary>
        /// Shared.
        /// </summary>
        public const string SharedStatus = "SHARED";
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Lists specific clipboard data types.
    /// </summary>
    public struct NFClipboardDataType
    {
        /// <summary>
        /// The clipboard currently contains a structure node list.
        /// </summary>
        public const string NFStructureNodeList = "com.elvobex.7.structurenode.list";

        /// <summary>
        /// The clipboard currently contains a structure node link list.
        /// </summary>
        public const string NFStructureNodeLinkList = "com.elvobex.7.structurenode.link.list";

        /// <summary>
        /// The clipboard currently contains a list item list.
        /// </summary>
        public const string NFListItemList = "com.elvobex.7.listitem.list";

        /// <summary>
        /// The clipboard currently contains a list item link list.
        /// </summary>
        public const string NFListItemLinkList = "com.elvobex.7.listitem.link.list";

        /// <summary>
        /// The clipboard currently contains a file list.
        /// </summary>
        public const string NFFileList = "com.elvobex.7.file.list";

        /// <summary>
        /// CF_SHELLIDLIST
        /// </summary>
        public const string CFSTR_SHELLIDLIST = "Shell IDList Array";

        /// <summary>
        /// CF_SHELLIDLISTOFFSET
        /// </summary>
        public const string CFSTR_SHELLIDLISTOFFSET = "Shell Object Offsets";

        /// <summary>
        /// CF_NETRESOURCES
        /// </summary>
        public const string CFSTR_NETRESOURCES = "Net Resource";

        /// <summary>
        /// CF_FILEDESCRIPTORA
        /// </summary>
        public const string CFSTR_FILEDESCRIPTORA = "FileGroupDescriptor";

        /// <summary>
        /// CF_FILEDESCRIPTORW
        /// </summary>
        public const string CFSTR_FILEDESCRIPTORW = "FileGroupDescriptorW";

        /// <summary>
        /// CF_FILECONTENTS
        /// </summary>
        public const string CFSTR_FILECONTENTS = "FileContents";

        /// <summary>
        /// CF_FILENAMEA
        /// </summary>
        public const string CFSTR_FILENAMEA = "FileName";

        /// <summary>
        /// CF_FILENAMEW
        /// </summary>
        public const string CFSTR_FILENAMEW = "FileNameW";

        /// <summary>
        /// CF_PRINTERS
        /// </summary>
        public const string CFSTR_PRINTERGROUP = "PrinterFreindlyName";

        /// <summary>
        /// Registered clipboard format name. The string must match exactly, because Windows format
        /// names are compared as text.
        /// </summary>
        public const string CFSTR_FILENAMEMAPA = "FileNameMap";

        /// <summary>
        /// Wide-character variant, named with a trailing W like the other pairs here.
        /// </summary>
        public const string CFSTR_FILENAMEMAPW = "FileNameMapW";

        /// <summary>
        /// CF_SHELLURL
        /// </summary>
        public const string CFSTR_SHELLURL = "UniformResourceLocator";

        /// <summary>
        /// Holds the same string as CFSTR_SHELLURL, so both constants refer to one registered
        /// clipboard format.
        /// </summary>
        public const string CFSTR_INETURLA = "UniformResourceLocator";

        /// <summary>
        /// Wide-character form of the URL format.
        /// </summary>
        public const string CFSTR_INETURLW = "UniformResourceLocatorW";

        /// <summary>
        /// Format names are registered by their exact text, spaces included, so "Preferred
        /// DropEffect" must keep its space.
        /// </summary>
        public const string CFSTR_PREFERREDDROPEFFECT = "Preferred DropEffect";

        /// <summary>
        /// Exact text with a space, as for the other DropEffect formats.
        /// </summary>
        public const string CFSTR_PERFORMEDDROPEFFECT = "Performed DropEffect";

        /// <summary>
        /// Exact text with a space.
        /// </summary>
        public const string CFSTR_PASTESUCCEEDED = "Paste Succeeded";

        /// <summary>
        /// Exact text, with no spaces.
        /// </summary>
        public const string CFSTR_INDRAGLOOP = "InShellDragLoop";

        /// <summary>
        /// CF_DRAGCONTEXT
        /// </summary>
        public const string CFSTR_DRAGCONTEXT = "DragContext";

        /// <summary>
        /// Exact format name text.
        /// </summary>
        public const string CFSTR_MOUNTEDVOLUME = "MountedVolume";

        /// <summary>
        /// Exact format name text.
        /// </summary>
        public const string CFSTR_PERSISTEDDATAOBJECT = "PersistedDataObject";

        /// <summary>
        /// Exact format name text.
        /// </summary>
        public const string CFSTR_TARGETCLSID = "TargetCLSID";

        /// <summary>
        /// Exact text, spaces included.
        /// </summary>
        public const string CFSTR_LOGICALPERFORMEDDROPEFFECT = "Logical Performed DropEffect";

        /// <summary>
        /// Exact text, spaces included.
        /// </summary>
        public const string CFSTR_AUTOPLAY_SHELLIDLISTS = "Autoplay Enumerated IDList Array";
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Elvobex com constants.
    /// </summary>
    public struct NFCom
    {
        /// <summary>
        /// Elvobex 7.0 manager com application progid.
        /// </summary>
        public const string ManagerProgId = "NormMgr7.NormApp";

        /// <summary>
        /// Elvobex 7.0 manager com structure progid.
        /// </summary>
        public const string StructureProgId = "NormMgr7.Structure";
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Elvobex com guids.
    /// </summary>
    public struct NFComGuid
    {
        /// <summary>
        /// NormApp application interface.
        /// </summary>
        public const string ManagerApplicationIid = "6D37542F-C8D2-4DBB-9B57-FE0B7F5DBA8C";

        /// <summary>
        /// NormApp application events.
        /// </summary>
        public const string ManagerApplicationEventsIid = "31BDA9BB-BF80-48CD-BE15-52D25A27983A";

        /// <summary>
        /// NormApp application.
        /// </summary>
        public const string ManagerApplicationClsId = "EE3EDD80-FDE9-45E1-A1E3-2F530C0B4EC2";

        /// <summary>
        /// Attachment types.
        /// </summary>
        public const string AttachmentTypeEnumId = "B0D64E1A-63D1-4744-A8C8-E452113837C8";

        /// <summary>
        /// Target types.
        /// </summary>
        public const string TargetTypeEnumId = "6837550A-B65D-4956-A925-D4B94A3D5AC1";

        /// <summary>
        /// Document types.
        /// </summary>
        public const string DocTypeEnumId = "6837550A-B65D-4956-A925-D4B94A3D5AC2";

        /// <summary>
        /// Providers.
        /// </summary>
        public const string ProviderEnumId = "6837550A-B65D-4956-A925-D4B94A3D5AC3";

        /// <summary>
        /// Text formats.
        /// </summary>
        public const string TextFormatEnumId = "6837550A-B65D-4956-A925-D4B94A3D5AC4";

        /// <summary>
        /// Attach actions.
        /// </summary>
        public const string AttachActionEnumId = "6837550A-B65D-4956-A925-D4B94A3D5AC5";

        /// <summary>
        /// Attach folders.
        /// </summary>
        public const string AttachFoldersEnumId = "6837550A-B65D-4956-A925-D4B94A3D5AC6";

        /// <summary>
        /// NormApp structure interface.
        /// </summary>
        public const string StructureIid = "31FECA8E-1D43-4AE5-9C40-9C27FCCEE2A1";

        /// <summary>
        /// NormApp structure.
        /// </summary>
        public const string StructureClsId = "CB844F61-BCB2-4F54-94E5-E2C130F79DDC";
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// com method result codes.
    /// </summary>
    public enum NFComMethodResultCode
    {
        /// <summary>
        /// ok
        /// </summary>
        Ok = 0,

        /// <summary>
        /// Error opening nfdat project.
        /// </summary>
        ErrorOpenNfdatProject = -1,

        /// <summary>
        /// Error if there is found no valid engine for a specified nfdat project.
        /// </summary>
        ErrorNoEngineForNfdatProject = -2,

        /// <summary>
        /// Error if there is no standard repository found.
        /// </summary>
        ErrorNoStandardRepository = -3,

        /// <summary>
        /// Error if a repository could not be found for a given name.
        /// </summary>
        ErrorRepositoryNotFound = -4,

        /// <summary>
        /// Error if an invalid project guid was provided.
        /// </summary>
        ErrorInvalidProjectGuid = -5,

        /// <summary>
        /// Error if an invalid nfdat project filename was provided.
        /// </summary>
        ErrorInvalidNfdatProjectFilename = -6,

        /// <summary>
        /// Error if there is no active project.
        /// </summary>
        ErrorNoProjectActive = -7,

        /// <summary>
        /// Error if invalid date time format is used.
        /// </summary>
        ErrorInvalidDateTimeFormat = -8,

        /// <summary>
        /// Error getting file information.
        /// </summary>
        ErrorFileInfo = -9,

        /// <summary>
        /// Error if no parent node is valid.
        /// </summary>
        ErrorNoValidParentNodes = -10,

        /// <summary>
        /// Error in create open project
        /// </summary>
        ErrorInCreateOpenProject = -11,

        /// <summary>
        /// Error if invalid parameters are used.
        /// </summary>
        ErrorInvalidParameters = -12,

        /// <summary>
        /// Error if invalid repository Guid is used
        /// </summary>
        ErrorInvalidRepositoryGuid = -13,

        /// <summary>
        /// No accessible Repositorys
        /// </summary>
        ErrorNoAccessibleRepositorys = -14,

        /// <summary>
        /// Selected new name of user directory is already existent.
        /// </summary>
        ErrorRenameUserDirectoryAllreadyExists = -30,

        /// <summary>
        /// Not enough rights to rename the selected user's directory.
        /// </summary>
        ErrorRenameUserDirectoryNoPermissions = -31,

        /// <summary>
        /// Selected user's directory could not be renamed for other io reason.
        /// </summary>
        ErrorRenameUserDirectoryIoAccess = -32,

        /// <summary>
        /// Selected user's directory could not be renamed due to any other reason.
        /// </summary>
        ErrorRenameUserDirectoryOtherException = -33,

        /// <summary>
        /// If the old owner in an owner transfer is no valid authuser
        /// </summary>
        ErrorChangeOwnerOldOwnerNotFound = -36,
        HandOverTargetProjectAlreadyExists = -100,
        HandOverSecurityException = -101,
        HandOverIOException = -102,
        HandOverUnexptectedException = -103,
        HandOverCurrentUserNotProjectOwner = -104,
        HandOverMovedTargetProjectMissing = -105,
        HandOverLocalEngineMissing = -106,
        ProjCtxNoMultiFileRepoOpen = -110,
        ProjCtxTargetProjectNotFound = -111
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Elvobex command line arguments.
    /// </summary>
    public struct NFCommandLineArgument
    {
        /// <summary>
        /// Register com servers: Unreg and reg com classes.
        /// </summary>
        public const string RegisterComServer = "regserver";

        /// <summary>
        /// Run Elvobex and exit: used for Adobe Acrobat to activate Elvobex embedded plugins.
        /// </summary>
        public const string ActivateAdobePlugin = "pluginadon";

        /// <summary>
        /// Run Elvobex and exit: activate plugins in all supported applications.
        /// </summary>
        public const string ActivatePlugins = "pluginson";

        /// <summary>
        /// Run Elvobex and exit: deactivate plugins in all supported applications.
        /// </summary>
        public const string DeactivatePlugins = "pluginsoff";

        /// <summary>
        /// Called while uninstallation by setup.exe to prepare uninstallation.
        /// </summary>
        public const string PrepareUninstall = "prepareuninstall";

        /// <summary>
        /// Uninstall when outofband.
        /// </summary>
        public const string PdfViewerOutOfBand = "outofband";

        /// <summary>
        /// Trace flag.
        /// </summary>
        public const string Trace = "trace";

        /// <summary>
        /// No splash window flag.
        /// </summary>
        public const string NoSplash = "nosplash";

        /// <summary>
        /// Embedded COM Object activation.
        /// </summary>
        public const string ComEmbedding = "embedding";

        /// <summary>
        /// Classfactory called to create an ole automation server.
        /// </summary>
        public const string ComAutomation = "automation";

        /// <summary>
        /// Culture setting
        /// </summary>
        public const string Culture = "culture";

        /// <summary>
        /// Force "Language" == "Gui"
        /// </summary>
        public const string CultureGui = "culturegui";

        /// <summary>
        /// import nf6 (if nf6 database support is activated!)
        /// </summary>
        public const string Nf6 = "nf6";

        /// <summary>
        /// Flag indicating that no viewer module should be loaded.
        /// </summary>
        public const string NoViewerModule = "noviewermodule";

        /// <summary>
        /// Suppress message dialogs.
        /// </summary>
        public const string SuppressMsgDialogs = "suppressmsgdialogs";

        /// <summary>
        /// Suppress Yes-No or Yes-No-Cancel questions and respond with "yes".
        /// </summary>
        public const string SuppressYnDialogs = "suppressyndialogs";

        /// <summary>
        /// Suppress open project dialog if no startup parameters were provided.
        /// </summary>
        public const string SuppressOpenProject = "suppressopenproject";

        /// <summary>
        /// Import into a new Elvobex project / V7 project file.
        /// </summary>
        public const string ImportToFile = "importtofile";

        /// <summary>
        /// Import into Elvobex V7 embedded engine (V3 nodes).
        /// </summary>
        public const string ImportToEngine = "importtoengine";

        /// <summary>
        /// Import into Elvobex V7 repository (V4 nodes).
        /// </summary>
        public const string ImportToRepository = "importtorepository";

        /// <summary>
        /// Import individual File as RepositoryFile if true (content will reside in _Projekte folder) or references (if false)
        /// </summary>
        public const string ImportFilesInFilesystem = "importfilesinfilesystem";

        /// <summary>
        /// Import individual File and delete import sources in filesystem
        /// </summary>
        public const string ImportDeleteSource = "importdeletesource";

        /// <summary>
        /// Import with new project name
        /// </summary>
        public const string ImportProjectName = "importprojectname";

        /// <summary>
        /// Import Elvobex project file (Elvobex V3 or Elvobex V7).
        /// </summary>
        public const string ImportAndExit = "importandexit";

        /// <summary>
        /// batch import content of one file (for example "c:\test\path\import.txt" into all projects inside Elvobex Projects folders.
        /// </summary>
        public const string BatchImportNfx = "batchimportnfx";

        /// <summary>
        /// batch export the contents of all projects into a file of a given path. for example "batchexportnfx c:\test\output\export.txt"
        /// </summary>
        public const string BatchExportNfx = "batchexportnfx";

        /// <summary>
        /// Test Option: Force use of all Elvobex Manager Licenses only
        /// </summary>
        public const string ForceManagerLicense = "forcemanagerlicense";

        /// <summary>
        /// Force use of all Elvobex E-Filelight Licenses only
        /// </summary>
        public const string ForceEFileLightLicense = "forceefilelightlicense";

        /// <summary>
        /// Force use of all Elvobex E-Filefull Lightlicenses only
        /// </summary>
        public const string ForceEFileFullLicense = "forceefilefulllightlicense";

        /// <summary>
        /// Test Option: Force use of all Elvobex Viewer Licenses only
        /// </summary>
        public const string ForceViewerLicense = "forceviewerlicense";

        /// <summary>
        /// Test Option: forces a specific license type (windows setting)
        /// </summary>
        public const string ReaderMode = "readermode";

        /// <summary>
        /// Test option: (automation options)
        /// </summary>
        public const string RemoteControlled = "remotecontrolled";

        /// <summary>
        /// .nfpre install related
        /// </summary>
        public const string PreRelease = "prerelease";
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Describes the data needed to undo/redo a particular action on the shell domain model.
    /// </summary>
    public enum NFCommandUndoRedoAction
    {
        /// <summary>
        /// Undefined: no action specified.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Group Undo/Redo data command start marker
        /// </summary>
        GroupStart = 1,

        /// <summary>
        /// Group Undo/Redo data command end marker
        /// </summary>
        GroupEnd = 2,

        /// <summary>
        /// Undo/Redo Data: NodeOldStateList, NodeNewStateList 
        /// </summary>
        EditNode = 10,

        /// <summary>
        /// Undo/Redo Data: RelationColumnOldStateList, RelationColumnNewStateList
        /// </summary>
        CreateNode = 11,

        /// <summary>
        /// Undo/Redo Data: RelationColumnOldStateList, RelationColumnNewStateList
        /// </summary>
        DeleteNode = 12,

        /// <summary>
        /// Undo/Redo Data: NodeOldParent, NodeNewParent, NodeNextSibling
        /// </summary>
        MoveNode = 13,

        /// <summary>
        /// Undo/Redo Data: ChangeTypeNodeList 
        /// </summary>
        ConvertNode = 14,

        /// <summary>
        /// Undo/Redo Data: TagNodeList, OldTagStateList, NewTagStateList, StructureNodeList, TagRelationColumnList
        /// </summary>
        EditTag = 15,

        /// <summary>
        /// Undo/Redo Data: SortNodeList, OldSortStateList, NewSortStateList
        /// </summary>
        SortNodes = 16,

        /// <summary>
        /// Undo/Redo Data: OldAnnotationList, NewAnnotationList
        /// </summary>
        EditAnnotation = 20,

        /// <summary>
        /// Undo/Redo Data: OldCategoryList, NewCategoryList
        /// </summary>
        ChangeCategory = 21,

        /// <summary>
        /// Undo/Redo Data: AttachmentList
        /// </summary>
        CreateAttachment = 22,

        /// <summary>
        /// Undo/Redo Data: AttachmentList
        /// </summary>
        DeleteAttachment = 23,

        /// <summary>
        /// Undo/Redo Data: AuthContextAndUid
        /// </summary>
        CreateAuthorizationContext = 25,

        /// <summary>
        /// Undo/Redo Data: AuthContextAndUid
        /// </summary>
        DeleteAuthorizationContext = 26,

        /// <summary>
        /// Undo/Redo Data: OldId, NewId, Name
        /// </summary>
        SelectedTreeNodeChanged = 30,

        /// <summary>
        /// Undo/Redo Data: OldId, NewId, Name
        /// </summary>
        SelectedListItemChanged = 31,

        /// <summary>
        /// Undo/Redo Data: OldId, NewId, Name
        /// </summary>
        SelectedProjectChanged = 32,

        DoNothing = 40,

        NFNavigationAction_ReportHistory = 41
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Defines how multiple nodes are to be cut/copy and pasted.
    /// </summary>
    public enum NFCutCopyPasteOperation
    {
        /// <summary>
        /// Paste flat copies.
        /// </summary>
        FlatCopy = 1,

        /// <summary>
        /// Paste deep copies.
        /// </summary>
        DeepCopy = 2,

        /// <summary>
        /// Move node, as new nodes (list nodes and structure nodes
        /// is always displayed as a flat list)
        /// </summary>
        Move = 3,

        /// <summary>
        /// Paste flat synchronized copies.
        /// </summary>
        FlatSyncCopy = 4,

        /// <summary>
        /// Paste deep synchronized copies.
        /// </summary>
        DeepSyncCopy = 5,

        /// <summary>
        /// Link copy
        /// </summary>
        Link = 6,

        /// <summary>
        /// Hyperlink copy
        /// </summary>
        Hyperlink = 7,
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Elvobex directories.
    /// </summary>
    public struct NFDirectory
    {
        /// <summary>
        /// "Elvobex" directory.
        /// </summary>
        public const string Elvobex = "Elvobex";

        /// <summary>
        /// User's "Elvobex_GmbH" directory.
        /// </summary>
        public const string ElvobexUserConfigs = "Elvobex_GmbH";

        /// <summary>
        /// "Repositories" directory (first use).
        /// </summary>
        public const string Repositories = "Projektspeicher";

        /// <summary>
        /// "Repositories" directory.
        /// </summary>
        public const string RepositoriesDe = "Projektspeicher";

        /// <summary>
        /// "Repositories" directory (first use).
        /// </summary>
        public const string RepositoriesEn = "Repositories";

        /// <summary>
        /// "Projects directory".
        /// </summary>
        public const string Projects = "Projekte";

        /// <summary>
        /// "Projects directory".
        /// </summary>
        public const string ProjectsDe = "Projekte";

        /// <summary>
        /// "Projects directory".
        /// </summary>
        public const string ProjectsEn = "Projects";

        /// <summary>
        /// "Inbox" directory.
        /// </summary>
        public const string FilePool = "Eingang";

        /// <summary>
        /// "Inbox" directory.
        /// </summary>
        public const string FilePoolDe = "Eingang";

        /// <summary>
        /// "Inbox" directory.
        /// </summary>
        public const string FilePoolEn = "FilePool";

        /// <summary>
        /// "AttachmentPool" directory.
        /// </summary>
        public const string AttachmentPool = "AttachmentPool";

        /// <summary>
        /// "Updates" directory.
        /// </summary>
        public const string Updates = "Updates";

        /// <summary>
        /// "License" directory.
        /// </summary>
        public const string License = "License";

        /// <summary>
        /// "Default" tags project name of german standard repositories.
        /// </summary>
        public const string DefaultTagsProjectNameDe = "SchlagwörterAkte";

        /// <summary>
        /// "Default" text templates project name of german standard repositories.
        /// </summary>
        public const string DefaultTextTemplatesProjectNameDe = "Text-Vorlagen";

        /// <summary>
        /// "Default" tags project name of english standard repositories.
        /// </summary>
        public const string DefaultTagsProjectNameEn = "TagsFile";

        /// <summary>
        /// "Default" text templates project name of english standard repositories.
        /// </summary>
        public const string DefaultTextTemplatesProjectNameEn = "Text-Templates";

        /// <summary>
        /// "Help" directory.
        /// </summary>
        public const string Help = "Help";

        /// <summary>
        /// "Config" directory.
        /// </summary>
        public const string Config = "Elvobex\\Config";

        /// <summary>
        /// "Elvobex\\Shell" directory.
        /// </summary>
        public const string ShellConfig = "Elvobex\\Shell";

        /// <summary>
        /// Logging directory.
        /// </summary>
        public const string Logging = "Elvobex\\Logs";

        /// <summary>
        /// "State" directory.
        /// </summary>
        public const string State = "Elvobex\\State";

        /// <summary>
        /// "ProjectConfig" directory.
        /// </summary>
        public const string ProjectConfig = "Elvobex\\ProjectConfig";

        /// <summary>
        /// "Images\\Category" directory.
        /// </summary>
        public const string CategoryImages = "Elvobex\\Images\\Category";

        /// <summary>
        /// "Images\\FileSource" directory.
        /// </summary>
        public const string FileSourceImages = "Elvobex\\Images\\FileSource";

        /// <summary>
        /// "Vorlagen\\Export" directory.
        /// </summary>
        public const string ExportTemplates = "Elvobex\\Vorlagen\\Export";

        /// <summary>
        /// "Documentations" directory.
        /// </summary>
        public const string Manuals = "Elvobex\\Dokumentation";

        /// <summary>
        /// Common fulltext search files.
        /// </summary>
        public const string CommonFulltextSearchFiles = "Elvobex\\FulltextSearch";

        /// <summary>
        /// "_Volltextindex" directory.
        /// </summary>
        public const string FulltextIndexFolderDe = "_Volltextindex";

        /// <summary>
        /// "_Arbeitsbereich" directory.
        /// </summary>
        public const string FilestoreDownloadFolderDe = "_Arbeitsbereich";

        /// <summary>
        /// "_Dateien" directory.
        /// </summary>
        public const string FilestoreFilesystemFolderDe = "_Dateien";

        /// <summary>
        /// "_Projekte" directory.
        /// </summary>
        public const string ProjectsFolderDe = "_Projekte";

        /// <summary>
        /// "_Eingang" directory.
        /// </summary>
        public const string FilePoolFolderDe = "_Eingang";

        /// <summary>
        /// "_Fulltextindex" directory.
        /// </summary>
        public const string FulltextIndexFolderEn = "_Fulltextindex";

        /// <summary>
        /// "_Workspace" directory.
        /// </summary>
        public const string FilestoreDownloadFolderEn = "_Workspace";

        /// <summary>
        /// "_Files" directory.
        /// </summary>
        public const string FilestoreFilesystemFolderEn = "_Files";

        /// <summary>
        /// "_Projects" directory.
        /// </summary>
        public const string ProjectsFolderEn = "_Projects";

        /// <summary>
        /// "_FilePool" directory.
        /// </summary>
        public const string FilePoolFolderEn = "_FilePool";

        /// <summary>
        /// "_Auto" directory.
        /// </summary>
        public const string AutoFolder = "_Auto";

        /// <summary>
        /// "_Inbox" directory.
        /// </summary>
        public const string InboxFolder = "_Inbox";

        /// <summary>
        /// "_NfDownload" directory.
        /// </summary>
        public const string Download = "_NfDownload";

        /// <summary>
        /// "_NfUpload" directory.
        /// </summary>
        public const string Upload = "_NfUpload";

        /// <summary>
        /// "_NfClipboard" directory
        /// </summary>
        public const string Clipboard = "_NfClipboard";
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Lists specific document types.
    /// </summary>
    public enum NFDocumentType
    {
        /// <summary>
        /// bitmask all documents
        /// </summary>
        Any = 0,

        /// <summary>
        /// no document
        /// </summary>
        None = 1,

        /// <summary>
        /// acrobat document
        /// </summary>
        Acrobat = 2,

        /// <summary>
        /// word for windows 6 document
        /// </summary>
        Word = 3,

        /// <summary>
        /// Elvobex structure
        /// </summary>
        Structure = 4,

        /// <summary>
        /// Html document
        /// </summary>
        Html = 6,

        /// <summary>
        /// a folder
        /// </summary>
        Folder = 8,

        /// <summary>
        /// microsoft excel document
        /// </summary>
        Excel = 9,

        /// <summary>
        /// microsoft powerpoint document
        /// </summary>
        PowerPoint = 10,

        /// <summary>
        /// VALVARIA should be separate document type for mapi messages files (*.MSG)
        /// </summary>
        Valvaria = 12,

        /// <summary>
        /// unknown type
        /// </summary>
        Unknown = 32,

        /// <summary>
        /// MAPI Mail
        /// </summary>
        Mapi = 128,

        /// <summary>
        /// Members 129 to 139 carry the same names and numbers as in NFAttachmentType, so a value
        /// cast between the two enums keeps its meaning here.
        /// </summary>
        MapiActivity = 129,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFAttachmentType.
        /// </summary>
        MapiAppointment = 130,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFAttachmentType.
        /// </summary>
        MapiContact = 131,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFAttachmentType.
        /// </summary>
        MapiDistList = 132,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFAttachmentType.
        /// </summary>
        MapiNote = 133,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFAttachmentType.
        /// </summary>
        MapiPost = 134,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFAttachmentType.
        /// </summary>
        MapiMeetingRequest = 135,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFAttachmentType.
        /// </summary>
        MapiStickyNote = 136,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFAttachmentType.
        /// </summary>
        MapiTask = 137,

        /// <summary>
        /// Part of the 129 to 139 range shared with NFAttachmentType.
        /// </summary>
        MapiTaskRequest = 138,

        /// <summary>
        /// Last member of the shared range. It also lies above Mapi = 128.
        /// </summary>
        MapiReport = 139,

        /// <summary>
        /// Elvobex Trainer
        /// </summary>
        TrainerModule = 256,

        /// <summary>
        /// Juris Document
        /// </summary>
        Juris = 512,

        /// <summary>
        /// 8192 is 2 to the power 13, a single bit like TrainerModule (256) and Juris (512). It
        /// does not overlap the low values 0 to 139.
        /// </summary>
        ExternalContainer = 8192,

        /// <summary>
        /// 16384 is the next bit up from ExternalContainer. Neither bit is set in any smaller
        /// member, so each can be tested on its own.
        /// </summary>
        ExternalRoot = 16384,
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Elvobex domain object category name constants.
    /// </summary>
    public struct NFDomainObjectCategoryName
    {
        /// <summary>
        /// Category 'Unknown'
        /// </summary>
        public const string Unknown = "Unknown";

        /// <summary>
        /// Category 'Repository_Standard'
        /// </summary>
        public const string RepositoryStandard = "Repository_Standard";

        /// <summary>
        /// Category 'Project_Standard'
        /// </summary>
        public const string ProjectStandard = "Project_Standard";

        /// <summary>
        /// Category 'Project_EFiles'
        /// </summary>
        public const string ProjectEFiles = "Project_EFiles";

        /// <summary>
        /// Category 'Project_Tags'
        /// </summary>
        public const string ProjectTags = "Project_Tags";

        /// <summary>
        /// Category 'Project_Queries'
        /// </summary>
        public const string ProjectQueries = "Project_Queries";

        /// <summary>
        /// Category 'Project_Template'
        /// </summary>
        public const string ProjectTemplate = "Project_Template";

        /// <summary>
        /// Category 'Project_TextTemplates'
        /// </summary>
        public const string ProjectTextTemplates = "Project_TextTemplates";

        /// <summary>
        /// Category 'StructureNode_Standard'
        /// </summary>
        public const string StructureNodeStandard = "StructureNode_Standard";

        /// <summary>
        /// Category '_StructureNode_EFileAttachment'
        /// </summary>
        public const string StructureNodeEFileAttachment = "_StructureNode_EFileAttachment";

        /// <summary>
        /// Category 'ListItem_Standard'
        /// </summary>
        public const string ListItemStandard = "ListItem_Standard";

        /// <summary>
        /// Category '_ListItem_EFileAttachment'
        /// </summary>
        public const string ListItemEFileAttachment = "_ListItem_EFileAttachment";

        /// <summary>
        /// Category '_ListItem_FootnoteTypeA'
        /// </summary>
        public const string ListItemFootnoteTypeA = "_ListItem_FootnoteTypeA";

        /// <summary>
        /// Category '_ListItem_FootnoteTypeB'
        /// </summary>
        public const string ListItemFootnoteTypeB = "_ListItem_FootnoteTypeB";

        /// <summary>
        /// Category '_ListItem_FootnoteTypeC'
        /// </summary>
        public const string ListItemFootnoteTypeC = "_ListItem_FootnoteTypeC";

        /// <summary>
        /// Category '_ListItem_FootnoteTypeD'
        /// </summary>
        public const string ListItemFootnoteTypeD = "_ListItem_FootnoteTypeD";

        /// <summary>
        /// Category '_ListItem_FootnoteTypeE'
        /// </summary>
        public const string ListItemFootnoteTypeE = "_ListItem_FootnoteTypeE";

        /// <summary>
        /// Category '_ListItem_FootnoteTypeF'
        /// </summary>
        public const string ListItemFootnoteTypeF = "_ListItem_FootnoteTypeF";

        /// <summary>
        /// Category '_ListItem_EndnoteTypeA'
        /// </summary>
        public const string ListItemEndnoteTypeA = "_ListItem_EndnoteTypeA";

        /// <summary>
        /// Category '_ListItem_EndnoteTypeB'
        /// </summary>
        public const string ListItemEndnoteTypeB = "_ListItem_EndnoteTypeB";

        /// <summary>
        /// Category '_ListItem_EndnoteTypeC'
        /// </summary>
        public const string ListItemEndnoteTypeC = "_ListItem_EndnoteTypeC";

        /// <summary>
        /// Category '_ListItem_EndnoteTypeD'
        /// </summary>
        public const string ListItemEndnoteTypeD = "_ListItem_EndnoteTypeD";

        /// <summary>
        /// Category '_ListItem_EndnoteTypeE'
        /// </summary>
        public const string ListItemEndnoteTypeE = "_ListItem_EndnoteTypeE";

        /// <summary>
        /// Category '_ListItem_EndnoteTypeF'
        /// </summary>
        public const string ListItemEndnoteTypeF = "_ListItem_EndnoteTypeF";

        /// <summary>
        /// Category '_ListItem_Ici'
        /// </summary>
        public const string ListItemIci = "_ListItem_Ici";

        /// <summary>
        /// Category 'RelationColumn_Standard'
        /// </summary>
        public const string RelationColumnStandard = "RelationColumn_Standard";

        /// <summary>
        /// Category 'Annotation_Standard'
        /// </summary>
        public const string AnnotationStandard = "Annotation_Standard";

        /// <summary>
        /// Category 'AuthorizationContext_Standard'
        /// </summary>
        public const string AuthorizationContextStandard = "AuthorizationContext_Standard";

        /// <summary>
        /// Category 'Document_Standard'
        /// </summary>
        public const string DocumentStandard = "Document_Standard";

        /// <summary>
        /// Category 'File_Standard'
        /// </summary>
        public const string FileStandard = "File_Standard";

        /// <summary>
        /// Category 'Search_Standard'
        /// </summary>
        public const string SearchStandard = "Search_Standard";

        /// <summary>
        /// Category 'SearchResult_Standard'
        /// </summary>
        public const string SearchResultStandard = "SearchResult_Standard";

        /// <summary>
        /// Category 'Query_Standard'
        /// </summary>
        public const string QueryStandard = "Query_Standard";

        /// <summary>
        /// Category 'ElvobexHyperlink'
        /// </summary>
        public const string ElvobexHyperlink = "ElvobexHyperlink";

        /// <summary>
        /// Category 'Tag_Standard'
        /// </summary>
        public const string TagStandard = "Tag_Standard";

        /// <summary>
        /// Logical structure node category 'Http'
        /// </summary>
        public const string StructureNodeHttp = "Http";

        /// <summary>
        /// Logical structure node category 'Ftp'
        /// </summary>
        public const string StructureNodeFtp = "Ftp";

        /// <summary>
        /// Logical structure node category 'JurisOnline'
        /// </summary>
        public const string StructureNodeJurisOnline = "JurisOnline";

        /// <summary>
        /// Logical structure node category 'JurisOffline'
        /// </summary>
        public const string StructureNodeJurisOffline = "JurisOffline";

        /// <summary>
        /// Logical structure node category 'Elvobex://'
        /// </summary>
        public const string StructureNodeElvobex = "Elvobex";

        /// <summary>
        /// Specific structure node category _StructureNode_FileManager.
        /// </summary>
        public const string StructureNodeFileManager = "_StructureNode_FileManager";

        /// <summary>
        /// Document export structure node
        /// </summary>
        public const string StructureNodeDocumentExport = "DocumentExport";

        /// <summary>
        /// Specific structure node category _StructureNode_CollectionFolder.
        /// </summary>
        public const string StructureNodeCollectionFolder = "_StructureNode_CollectionFolder";

        /// <summary>
        /// Specific structure node category _StructureNode_EFile.
        /// </summary>
        public const string StructureNodeEFile = "_StructureNode_EFile";

        /// <summary>
        /// Specific structure node category _StructureNode_Documents.
        /// </summary>
        public const string StructureNodeDocuments = "_StructureNode_Documents";

        /// <summary>
        /// _StructureNode_PropertyClass
        /// </summary>
        public const string StructureNodePropertyClass = "_StructureNode_PropertyClass";

        /// <summary>
        /// _StructureNode_Property
        /// </summary>
        public const string StructureNodeProperty = "_StructureNode_Property";

        /// <summary>
        /// Specific structure node category _StructureNode_Query.
        /// </summary>
        public const string StructureNodeQuery = "_StructureNode_Query";

        /// <summary>
        /// Specific structure node category _StructureNode_QueryStructureNodes.
        /// </summary>
        public const string StructureNodeQueryStructureNodes = "_StructureNode_QueryStructureNodes";

        /// <summary>
        /// Specific structure node category _StructureNode_QueryListItems.
        /// </summary>
        public const string StructureNodeQueryListItems = "_StructureNode_QueryListItems";

        /// <summary>
        /// Specific structure node category _StructureNode_QueryResult.
        /// </summary>
        public const string StructureNodeQueryResult = "_StructureNode_QueryResult";

        /// <summary>
        /// Specific structure node category _StructureNode_Filter.
        /// </summary>
        public const string StructureNodeFilter = "_StructureNode_Filter";

        /// <summary>
        /// Specific structure node category _StructureNode_FilterItem.
        /// </summary>
        public const string StructureNodeFilterItem = "_StructureNode_FilterItem";

        /// <summary>
        /// Specific structure node category _StructureNode_BooleanAnd.
        /// </summary>
        public const string StructureNodeBooleanAnd = "_StructureNode_BooleanAnd";

        /// <summary>
        /// Specific structure node category _StructureNode_BooleanOr.
        /// </summary>
        public const string StructureNodeBooleanOr = "_StructureNode_BooleanOr";

        /// <summary>
        /// Specific structure node category _StructureNode_BooleanNot.
        /// </summary>
        public const string StructureNodeBooleanNot = "_StructureNode_BooleanNot";

        /// <summary>
        /// _StructureNode_Sort
        /// </summary>
        public const string StructureNodeSort = "_StructureNode_Sort";

        /// <summary>
        /// _StructureNode_SortItemAsc
        /// </summary>
        public const string StructureNodeSortItemAsc = "_StructureNode_SortItemAsc";

        /// <summary>
        /// _StructureNode_SortItemDesc
        /// </summary>
        public const string StructureNodeSortItemDesc = "_StructureNode_SortItemDesc";

        /// <summary>
        /// Specific structure node category _StructureNode_TemplateDocument.
        /// </summary>
        public const string StructureNodeTemplateDocument = "_StructureNode_TemplateDocument";

        /// <summary>
        /// Specific structure node category _StructureNode_TemplateFirstSheet.
        /// </summary>
        public const string StructureNodeTemplateFirstSheet = "_StructureNode_TemplateFirstSheet";

        /// <summary>
        /// Specific structure node category _StructureNode_TemplateParagraph.
        /// </summary>
        public const string StructureNodeTemplateParagraph = "_StructureNode_TemplateParagraph";

        /// <summary>
        /// Specific structure node category _StructureNode_TemplateRelationTable.
        /// </summary>
        public const string StructureNodeTemplateRelationTable = "_StructureNode_TemplateRelationTable";

        /// <summary>
        /// Specific structure node category _StructureNode_TemplateSet.
        /// </summary>
        public const string StructureNodeTemplateSet = "_StructureNode_TemplateSet";

        /// <summary>
        /// Specific structure node category _StructureNode_TemplateStructureLevel.
        /// </summary>
        public const string StructureNodeTemplateStructureLevel = "_StructureNode_TemplateStructureLevel";

        /// <summary>
        /// Specific structure node category _StructureNode_TemplateTextEditor.
        /// </summary>
        public const string StructureNodeTemplateTextEditor = "_StructureNode_TemplateTextEditor";

        /// <summary>
        /// _StructureNode_Ici
        /// </summary>
        public const string StructureNodeIci = "_StructureNode_Ici";

        /// <summary>
        /// Logical list item category 'Http'
        /// </summary>
        public const string ListItemHttp = "Http";

        /// <summary>
        /// Logical list item category 'Ftp'
        /// </summary>
        public const string ListItemFtp = "Ftp";

        /// <summary>
        /// Logical list item category 'JurisOnline'
        /// </summary>
        public const string ListItemJurisOnline = "JurisOnline";

        /// <summary>
        /// Logical list item category 'JurisOffline'
        /// </summary>
        public const string ListItemJurisOffline = "JurisOffline";

        /// <summary>
        /// Logical list item category 'Elvobex://'
        /// </summary>
        public const string ListItemElvobex = "Elvobex";

        /// <summary>
        /// Document export list item
        /// </summary>
        public const string ListItemDocumentExport = "DocumentExport";

        /// <summary>
        /// Logical structure node category 'Valvaria'
        /// </summary>
        public const string Valvaria = "Valvaria";

        /// <summary>
        /// 'E2A' Relation Column 1 (Gruppe)
        /// </summary>
        public const string RelationColumnE2A1 = "RelationColumn_E2A_1";

        /// <summary>
        /// 'E2A' Relation Column 2 (Kategorie)
        /// </summary>
        public const string RelationColumnE2A2 = "RelationColumn_E2A_2";

        /// <summary>
        /// 'E2A' Relation Column 3 (Dokumentart)
        /// </summary>
        public const string RelationColumnE2A3 = "RelationColumn_E2A_3";

        /// <summary>
        /// 'E2A' Relation Column 4 (Dokument)
        /// </summary>
        public const string RelationColumnE2A4 = "RelationColumn_E2A_4";

        /// <summary>
        /// Suffix to identify synchonized copies
        /// </summary>
        public const string SyncCopyPostfix = "_SyncCopy";

        /// <summary>
        /// Suffix to identify file structure links
        /// </summary>
        public const string LinkPostfix = "_Link";
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Enumexpression for the different domain objectypes
    /// </summary>
    public enum NFDomainObjectType
    {
        /// <summary>
        /// Unknown domain object type.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Engine object
        /// </summary>
        Engine = 0,

        /// <summary>
        /// Repository object
        /// </summary>
        Repository = 1,

        /// <summary>
        /// Projectobject
        /// </summary>
        Project = 2,

        /// <summary>
        /// Structurenodeobject
        /// </summary>
        StructureNode = 3,

        /// <summary>
        /// Listitemobject
        /// </summary>
        ListItem = 4,

        /// <summary>
        /// Annotationobject
        /// </summary>
        Annotation = 5,

        /// <summary>
        /// AuthCtxobject
        /// </summary>
        AuthContext = 6,

        /// <summary>
        /// The same authorization context object, under the name 015 and 032 use.
        /// </summary>
        AuthorizationContext = AuthContext,

        /// <summary>
        /// RelCol object
        /// </summary>
        RelationColumn = 7,

        /// <summary>
        /// SrchRes object
        /// </summary>
        SearchResult = 8,

        /// <summary>
        /// Fileobject
        /// </summary>
        Document = 10,

        /// <summary>
        /// File object
        /// </summary>
        File = 11,

        /// <summary>
        /// Attachmentobject
        /// </summary>
        Attachment = 12,

        /// <summary>
        /// Tag object
        /// </summary>
        Tag = 13,

        /// <summary>
        /// Query object
        /// </summary>
        Query = 14,

        /// <summary>
        /// common FslRecord type
        /// </summary>
        Record = 15,

        /// <summary>
        /// Values 16 to 29 are not used. The numbers are kept stable because they are stored as
        /// integers.
        /// </summary>
        FulltextIndexInfo = 30,

        /// <summary>
        /// Values 31 to 34 are not used. LicenseRecord follows at 300, well apart from the domain
        /// object values.
        /// </summary>
        AttachmentInfo = 35,

        /// <summary>
        /// Extent object: a change stamps its SyncTimestamp only, not its Updated* values.
        /// </summary>
        Extent = 40,

        /// <summary>
        /// Kinds of tree nodes that the project structure's drop and paste rules name; no object of this version carries them.
        /// </summary>
        NFDomainObject = 50,
        NFInfo = 51,
        NFCondition = 52,
        NFDrawing = 53,

        /// <summary>
        /// License record
        /// </summary>
        LicenseRecord = 300,

        NFUser = 50,

        ProjectRelationsBook = 51,

        ProjectRelations = 52,

        NFStructureNodeLink = 53,

        /// <summary>
        /// The root above the parsed objects, which the export providers (005) start a document at.
        /// </summary>
        Root = 54,

        /// <summary>
        /// Category object
        /// </summary>
        Category = 55,

        /// <summary>
        /// Action step object
        /// </summary>
        ActionStep = 56,

        /// <summary>
        /// Business object
        /// </summary>
        BusinessObject = 57,

        /// <summary>
        /// Root of the business objects
        /// </summary>
        BusinessObjectRoot = 58,

        /// <summary>
        /// Ordered list and sticky note objects (038's tag definitions read them as a node's or its parent's type)
        /// </summary>
        OrderedList = 400,

        StickyNote = 401,
        RelationColumnValue = 500,
        QueryColumn = 501
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Elvobex double constants.
    /// </summary>
    public struct NFDoubleConstant
    {
        /// <summary>
        /// Defines the default position that a elvobex shell window will be moved to.
        /// </summary>
        public const double ShellWíndowDefaultLeft = 0;

        /// <summary>
        /// Defines the default position that a elvobex shell window will be moved to.
        /// </summary>
        public const double ShellWíndowDefaultTop = 0;

        /// <summary>
        /// Elvobex shell window width.
        /// </summary>
        public const double ShellWíndowDefaultWidth = 1000.0;

        /// <summary>
        /// Elvobex shell window height.
        /// </summary>
        public const double ShellWíndowDefaultHeight = 750.0;

        /// <summary>
        /// Comment text font size.
        /// </summary>
        public const double CommentFontSize = 11.0;

        /// <summary>
        /// Twips per Millimeter
        /// </summary>
        public const double TwipsPerMillimeter = 56.7;
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Lists specific drag and drop data types.
    /// </summary>
    public struct NFDragDropDataType
    {
        /// <summary>
        /// drag and drop data contains a NFNode
        /// </summary>
        public const string NFNode = "com.elvobex.7.node";
    }
}
