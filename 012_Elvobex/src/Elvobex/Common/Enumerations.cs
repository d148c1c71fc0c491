using System;

namespace Elvobex.Common
{
    #region Enumerations

    /// <summary>
    /// Defines elvobex licenses.
    /// </summary>
    public enum NFLicense
    {
        /// <summary>
        /// Execute free.
        /// </summary>
        ManagerStandard = 0x00000001,   // 0000 0000 0000 0000 0000 0000 0000 0001 

        /// <summary>
        /// Execute pro or enterprise.
        /// </summary>
        ManagerProfessional = 0x00000002,   // 0000 0000 0000 0000 0000 0000 0000 0010 

        /// <summary>
        /// Execute server.
        /// </summary>
        ManagerEnterprise = 0x00000004,   // 0000 0000 0000 0000 0000 0000 0000 0100 

        /// <summary>
        /// Execute DMP add-on (elvobex 5 only).
        /// </summary>
        EFileLight = 0x00000020,  // 0000 0000 0000 0000 0000 0000 0010 0000

        /// <summary>
        /// Execute DMP add-on (elvobex 5 only).
        /// </summary>
        EFileFull = 0x00000040,  // 0000 0000 0000 0000 0000 0000 0100 0000

        /// <summary>
        /// Execute Viewer.
        /// </summary>
        Viewer = 0x00000080,  // 0000 0000 0000 0000 0000 0000 1000 0000

        /// <summary>
        /// Execute Manager or eFile (elvobex 6) .
        /// </summary>
        Manager6 = 0x00000100,  // 0000 0000 0000 0000 0000 0001 0000 0000

        /// <summary>
        /// Editions the structure node rules of NFStructureNode name; no licence of this version carries them.
        /// </summary>
        Professional = 0x00000200,
        Expert = 0x00000400,
        Demo = 0x00000800,
        Port = 0x00001000,
    }

    /// <summary>
    /// Defines plugins.
    /// </summary>
    public enum SyneRen
    {
        /// <summary>
        /// Acrobat settings and resources.
        /// </summary>
        Acrobat = 0x00000001,

        /// <summary>
        /// Microsoft Office settings and resources.
        /// </summary>
        MsOffice = 0x00000002,

        /// <summary>
        /// Microsoft Internet Explorer settings and resources.
        /// </summary>
        IE = 0x00000003,

        /// <summary>
        /// Shell extension settings and resources (E2A).
        /// </summary>
        Shell = 0x00000004,
    }

    /// <summary>
    /// Defines constants for optionlist types.
    /// </summary>
    public enum NFOptionListType
    {
        /// <summary>
        /// Multiple choice list.
        /// </summary>
        CheckList = 0,

        /// <summary>
        /// Single choice list.
        /// </summary>
        OptionList = 1,

        /// <summary>
        /// No choice list.
        /// </summary>
        None = 2,

        /// <summary>
        /// Default.
        /// </summary>
        Default = 3,

        ProjectNode = 10,

        UpdateDialogTreeViewContextLinkDescription = 11,
    }

    /// <summary>
    /// Defines constants for listitem types.
    /// </summary>
    public enum NFListItemType
    {
        /// <summary>
        /// Listitem without any special output function.
        /// </summary>
        Standard = 0,

        /// <summary>
        /// The following types relate to text document export:
        /// </summary>

        /// <summary>
        /// Text export (template or concrete file).
        /// </summary>
        TextDocumentExport = 5,

        /// <summary>
        /// Footnote definition (superscript A).
        /// </summary>
        FootnoteTypeA = 10,

        /// <summary>
        /// Footnote definition (superscript a).
        /// </summary>
        FootnoteTypeB = 11,

        /// <summary>
        /// Footnote definition (superscript 1).
        /// </summary>
        FootnoteTypeC = 12,

        /// <summary>
        /// Footnote definition (superscript i).
        /// </summary>
        FootnoteTypeD = 13,

        /// <summary>
        /// Footnote definition (superscript I).
        /// </summary>
        FootnoteTypeE = 14,

        /// <summary>
        /// Footnote definition (superscript *).
        /// </summary>
        FootnoteTypeF = 15,

        /// <summary>
        /// Endnote definition (superscript A).
        /// </summary>
        EndnoteTypeA = 20,

        /// <summary>
        /// Endnote definition (superscript a).
        /// </summary>
        EndnoteTypeB = 21,

        /// <summary>
        /// Endnote definition (superscript 1).
        /// </summary>
        EndnoteTypeC = 22,

        /// <summary>
        /// Endnote definition (superscript i).
        /// </summary>
        EndnoteTypeD = 23,

        /// <summary>
        /// Endnote definition (superscript I).
        /// </summary>
        EndnoteTypeE = 24,

        /// <summary>
        /// Endnote definition (superscript *).
        /// </summary>
        EndnoteTypeF = 25,

        /// <summary>
        /// Entry of a file listing.
        /// </summary>
        PsdFileEntry = 90,
        Assertion = 100,
        Argument = 101,
        Counterclaim = 102,
        Rebuttal = 103,
        RankingFact = 104,
        NumberFact = 105,

        /// <summary>
        /// Notes of the text editor linked to an icon entry of a description list or to an emergency icon.
        /// </summary>
        IconDescList = 110,
        IconEmergency = 111
    }

    /// <summary>
    /// Defines error code on MS word import.
    /// </summary>
    public struct NFErrorCode
    {
        /// <summary>
        /// Json deserialization results in serialization exceptions.
        /// </summary>
        public const int ImportJsonErrors = 100;
    }

    /// <summary>
    /// Constants for file/folder import result exit codes.
    /// </summary>
    public enum NFImportResultCode
    {
        /// <summary>
        /// Operation successful.
        /// </summary>
        Ok = 0,

        /// <summary>
        /// Error other than below.
        /// </summary>
        Error = 1,

        /// <summary>
        /// An uncaught exception occurred.
        /// </summary>
        OtherException = 2,

        /// <summary>
        /// File / folder to load not found.
        /// </summary>
        NotFound = 3,

        /// <summary>
        /// Aborted, done from the user dialog.
        /// </summary>
        Aborted = 100,

        /// <summary>
        /// Unknown code used to initialize variables.
        /// </summary>
        UnknownType = -1,
    }

    /// <summary>
    /// Constants for file/folder import source.
    /// </summary>
    public enum NFImportSource
    {
        /// <summary>
        /// Open new project.
        /// </summary>
        EmptyNew = 0,

        /// <summary>
        /// Import from a file.
        /// </summary>
        Nfx = 1,

        /// <summary>
        /// Import from a file.
        /// </summary>
        Docx = 2,

        /// <summary>
        /// Import from a file.
        /// </summary>
        Html = 3,

        /// <summary>
        /// Import from a file system folder.
        /// </summary>
        FileSystem = 10,

        /// <summary>
        /// Import from another repository.
        /// </summary>
        Repository = 20,

        /// <summary>
        /// Elvobex 5.x.
        /// </summary>
        Nf5 = 30,

        /// <summary>
        /// ICI.
        /// </summary>
        Ici = 50,

        /// <summary>
        /// No source chosen yet (the start value of an import definition).
        /// </summary>
        None = -1,

        /// <summary>
        /// Flat XML, which can only be imported into an open project.
        /// </summary>
        FlatXml = 40,

        StrukFile = 64,

        /// <summary>
        /// Word 97 document, converted through Word like a DOCX file.
        /// </summary>
        Doc = 4,

        /// <summary>
        /// Text file of the older NF format.
        /// </summary>
        NfText = 65,

        /// <summary>
        /// E-mail message.
        /// </summary>
        EMail = 70,
        HTTPNF6Project = 80,
        HTTPElvobexFolder = 81,
        Data = 82,
        File = 83
    }

    /// <summary>
    /// Constants for file/folder export result exit codes.
    /// </summary>
    public enum NFExportResultCode
    {
        /// <summary>
        /// Operation successful.
        /// </summary>
        Ok = 0,

        /// <summary>
        /// Error other than below.
        /// </summary>
        Error = 1,

        /// <summary>
        /// An uncaught exception occurred.
        /// </summary>
        OtherException = 2,

        /// <summary>
        /// File / folder to load not found.
        /// </summary>
        NotFound = 3,

        /// <summary>
        /// Aborted, done from the user dialog.
        /// </summary>
        Aborted = 100,

        /// <summary>
        /// Unknown code used to initialize variables.
        /// </summary>
        UnknownType = -1,
    }

    /// <summary>
    /// Constants for file/folder export target.
    /// </summary>
    public enum NFExportTarget
    {
        /// <summary>
        /// Export to a file.
        /// </summary>
        Nfx = 1,

        /// <summary>
        /// Export to a file.
        /// </summary>
        TextDocument = 2,

        /// <summary>
        /// Export to a file.
        /// </summary>
        Html = 3,

        /// <summary>
        /// Export to a file.
        /// </summary>
        Pdf = 5,

        /// <summary>
        /// Export to a file system folder.
        /// </summary>
        FileSystem = 10,

        /// <summary>
        /// Export to another repository.
        /// </summary>
        Repository = 20,

        /// <summary>
        /// Export to a spreadsheet file.
        /// </summary>
        Xlsi = 30,

        /// <summary>
        /// Export to a library database, which leaves out file entries and pre-elements.
        /// </summary>
        AwLibraryDatabase = 40,
    }

    /// <summary>
    /// Constants for word export target.
    /// </summary>
    public enum NFExportTextDocumentTarget
    {
        /// <summary>
        /// Export to a new word file.
        /// </summary>
        NewFile = 1,

        /// <summary>
        /// Export to an existing word file.
        /// </summary>
        ExistingFile = 2,

        /// <summary>
        /// Export to the opened project.
        /// </summary>
        Project = 5,

        DocumentAndItemData = 10,

        /// <summary>
        /// Print the text document.
        /// </summary>
        Print = 20,

        /// <summary>
        /// Show the text document in a preview.
        /// </summary>
        Preview = 21,
    }

    /// <summary>
    /// Constants for word export to project target.
    /// </summary>
    public enum NFExportTextDocumentToProjectType
    {
        /// <summary>
        /// Structure node contextual expansion.
        /// </summary>
        ContextStructureNode = 1,

        /// <summary>
        /// Add new structure node as next sibling.
        /// </summary>
        NewStructureNodeSibbling = 2,

        /// <summary>
        /// Add new structure node as first child.
        /// </summary>
        NewStructureNodeChild = 3,

        /// <summary>
        /// Add new list item.
        /// </summary>
        NewListItem = 4,
    }

    /// <summary>
    /// Constants for pdf AddNew annotation convention.
    /// </summary>
    public struct NFPdfAnnotationType
    {
        /// <summary>
        /// Annotation type sheet number (PDF viewer only).
        /// </summary>
        public const string SheetNumber = "$NFSheetNumberAnnotation";

        /// <summary>
        /// Annotation type origin / page title (PDF viewer only).
        /// </summary>
        public const string OriginFilenamePage = "$NFOriginFilenamePageAnnotation";

        /// <summary>
        /// Annotation type attachment marking.
        /// </summary>
        public const string AttachmentMarking = "$NFAttachmentMarkingAnnotation";

        /// <summary>
        /// Annotation type freetext annotation.
        /// </summary>
        public const string FreePublic = "$NFFreePublicAnnotation";

        /// <summary>
        /// Annotation type private.
        /// </summary>
        public const string FreePrivate = "$NFFreePrivateAnnotation";
    }

    /// <summary>
    /// Defines project types for elvobex projects.
    /// </summary>
    public enum NFProjectType
    {
        /// <summary>
        /// An unrestricted structures expansion.
        /// </summary>
        Standard = 0,

        /// <summary>
        /// A folder ontology expansion.
        /// </summary>
        EFiles = 1,

        /// <summary>
        /// A tag hierarchy and items tagging expansion.
        /// </summary>
        Tags = 2,

        /// <summary>
        /// A query expansion with structure nodes and list categories.
        /// </summary>
        Queries = 3,

        /// <summary>
        /// An arbitrary content structure expansion that is meant as project template.
        /// </summary>
        Template = 4,

        /// <summary>
        /// An template structure expansion for resulting text from actual items content.
        /// </summary>
        TextTemplates = 5,

        /// <summary>
        /// Project kinds the structure node rules of NFStructureNode name.
        /// </summary>
        Construction = 10,
        Partner = 11,
        Profiles = 12,
        Norm = 13,
    }

    /// <summary>
    /// Defines saving result signals.
    /// </summary>
    public enum NFSaveResult
    {
        /// <summary>
        /// Saving was sucessful.
        /// </summary>
        Ok = 0,

        /// <summary>
        /// An entity to save has no parent entity saved in the database.
        /// </summary>
        ParentMissing = 1,

        /// <summary>
        /// An entity to save has children that should be automatically deleted with it but are related to other entities.
        /// </summary>
        CascadingDeleteNotPossible = 2,

        /// <summary>
        /// The data of an entity to save has changed since it was loaded creating a saving conflict.
        /// </summary>
        Concurrency = 3,

        /// <summary>
        /// A saving exception other than those described above occured.
        /// </summary>
        OtherException = 4,

        /// <summary>
        /// Bulk data handling result that has not been determined yet.
        /// </summary>
        UnknownType = 5,

        /// <summary>
        /// Bulk data handling result indicating that not all operations were successful.
        /// </summary>
        NoSuccess = 6,
        Success = Ok,
        Saved = Ok,
        Error = OtherException,
        Retry = 7,
        NeedsReload = 8,
        Unset = 9,
        RowRemoved = 20,
        NoChangesToSave = 21,
        NoServerActionRequired = 22
    }

    /// <summary>
    /// Constants for file/folder fulltext index result exit codes.
    /// </summary>
    public enum NFFulltextIndexResultCode
    {
        /// <summary>
        /// Operation successful.
        /// </summary>
        Ok = 0,

        /// <summary>
        /// Error other than below.
        /// </summary>
        Error = 1,

        /// <summary>
        /// An uncaught exception occurred.
        /// </summary>
        OtherException = 2,

        /// <summary>
        /// File / folder to load not found.
        /// </summary>
        NotFound = 3,

        /// <summary>
        /// Search limit reached, e.g. memory peak.
        /// </summary>
        SearchLimitReached = 4,

        /// <summary>
        /// Aborted, done from the user dialog.
        /// </summary>
        Aborted = 100,

        /// <summary>
        /// Unknown code used to initialize variables.
        /// </summary>
        UnknownType = -1,
    }

    /// <summary>
    /// Defines flags for fulltext search options.
    /// </summary>
    [Flags]
    public enum NFFulltextSearchFlags
    {
        /// <summary>
        /// Fuzzy search.
        /// </summary>
        SearchFuzzy = 1,

        /// <summary>
        /// Phonic search.
        /// </summary>
        SearchPhonic = 2,

        /// <summary>
        /// Stemming search.
        /// </summary>
        SearchStemming = 4,

        /// <summary>
        /// Natural language search.
        /// </summary>
        SearchNatural = 8,

        /// <summary>
        /// Search including synonyms.
        /// </summary>
        SearchSynonyms = 16,

        /// <summary>
        /// Search including user defined synonyms.
        /// </summary>
        SearchUserSynonyms = 32,

        /// <summary>
        /// Search including WordNet synonyms.
        /// </summary>
        SearchWordNetSynonyms = 64,

        /// <summary>
        /// Search including WordNet related words.
        /// </summary>
        SearchWordNetRelated = 128,

        /// <summary>
        /// Search including all synonym kinds.
        /// </summary>
        SearchAllSynonyms = 240,

        /// <summary>
        /// Return hits by word.
        /// </summary>
        SearchWantHitsByWord = 256,

        /// <summary>
        /// List fields in word list builder.
        /// </summary>
        WlbListFields = 256,

        /// <summary>
        /// Reserved.
        /// </summary>
        SearchReserved = 512,

        /// <summary>
        /// Return hits by word (extended).
        /// </summary>
        SearchWantHitsByWord2 = 1024,

        /// <summary>
        /// Return hits array.
        /// </summary>
        SearchWantHitsArray = 2048,

        /// <summary>
        /// Delay retrieval of document info.
        /// </summary>
        SearchDelayDocInfo = 4096,

        /// <summary>
        /// Search including external synonyms.
        /// </summary>
        SearchExternalSynonyms = 8192,

        /// <summary>
        /// Regular expression search.
        /// </summary>
        SearchRegularExpression = 16384,

        /// <summary>
        /// Return hit details.
        /// </summary>
        SearchWantHitDetails = 32768,

        /// <summary>
        /// Automatic term weighting.
        /// </summary>
        SearchAutoTermWeight = 65536,

        /// <summary>
        /// Search for all words.
        /// </summary>
        SearchTypeAllWords = 131072,

        /// <summary>
        /// Search for any words.
        /// </summary>
        SearchTypeAnyWords = 262144,

        /// <summary>
        /// Select the most recent documents.
        /// </summary>
        SearchSelectMostRecent = 524288,

        /// <summary>
        /// Positional scoring.
        /// </summary>
        SearchPositionalScoring = 1048576,

        /// <summary>
        /// Apply language analyzer.
        /// </summary>
        SearchApplyLanguageAnalyzer = 2097152,

        /// <summary>
        /// Language analyzer synonyms.
        /// </summary>
        SearchLanguageAnalyzerSynonyms = 4194304,

        /// <summary>
        /// Fast search filter only.
        /// </summary>
        SearchFastSearchFilterOnly = 8388608,
    }

    /// <summary>
    /// Constants for message box exit codes.
    /// </summary>
    public enum NFMessageBoxResult
    {
        /// <summary>
        /// No action.
        /// </summary>
        None = 0,

        /// <summary>
        /// OK.
        /// </summary>
        Ok = 1,

        /// <summary>
        /// Cancel.
        /// </summary>
        Cancel = 2,

        /// <summary>
        /// Retry.
        /// </summary>
        Retry = 4,

        /// <summary>
        /// Yes.
        /// </summary>
        Yes = 6,

        /// <summary>
        /// No.
        /// </summary>
        No = 7,

        /// <summary>
        /// Close.
        /// </summary>
        Close = 8,

        /// <summary>
        /// Document action defined in link (http or file path).
        /// </summary>
        Command = 20,

        /// <summary>
        /// Custom dialog result (e.g. username, password, rename).
        /// </summary>
        Custom = 21,
    }

    /// <summary>
    /// Constants for message box button sets.
    /// </summary>
    public enum NFMessageBoxButton
    {
        /// <summary>
        /// No buttons.
        /// </summary>
        None = 0,

        /// <summary>
        /// OK button.
        /// </summary>
        OK = 1,

        /// <summary>
        /// Close button.
        /// </summary>
        Close = 1,

        /// <summary>
        /// Yes and no.
        /// </summary>
        YesNo = 2,

        /// <summary>
        /// Yes, no and cancel.
        /// </summary>
        YesNoCancel = 3,

        /// <summary>
        /// OK and cancel.
        /// </summary>
        OKCancel = 4,

        /// <summary>
        /// Cancel and retry.
        /// </summary>
        RetryCancel = 5,
    }

    /// <summary>
    /// Constants for message box images (icons).
    /// </summary>
    public enum NFMessageBoxImage : uint
    {
        /// <summary>
        /// None icon.
        /// </summary>
        None = 0,

        /// <summary>
        /// Stop (exclamation mark) icon.
        /// </summary>
        Stop = 1,

        /// <summary>
        /// Exclamation mark icon.
        /// </summary>
        Exclamation = 2,

        /// <summary>
        /// Warning (worse than) icon.
        /// </summary>
        Warning = 3,

        /// <summary>
        /// Error (cross or hand) icon.
        /// </summary>
        Error = 4,

        /// <summary>
        /// Question icon.
        /// </summary>
        Question = 5,

        /// <summary>
        /// Information icon.
        /// </summary>
        Information = 6,

        /// <summary>
        /// Shield icon.
        /// </summary>
        Shield = 7,
    }

    /// <summary>
    /// Constants for message box options.
    /// </summary>
    [Flags]
    public enum NFMessageBoxOptions
    {
        /// <summary>
        /// No option.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Default desktop only.
        /// </summary>
        DefaultDesktopOnly = 0x02 << 16,

        /// <summary>
        /// Right align.
        /// </summary>
        RightAlign = 0x08 << 16,

        /// <summary>
        /// Reading order.
        /// </summary>
        RtlReading = 0x10 << 16,

        /// <summary>
        /// Service notification.
        /// </summary>
        ServiceNotification = 0x20 << 16
    }

    /// <summary>
    /// Constants for exit codes.
    /// </summary>
    public enum NFProcessExitCode
    {
        /// <summary>
        /// No error.
        /// </summary>
        OK = 0,

        /// <summary>
        /// An unexpected error occured.
        /// </summary>
        Error = 1,

        /// <summary>
        /// No engine was found on startup.
        /// </summary>
        NoEngine = 9,

        /// <summary>
        /// No valid license found on server.
        /// </summary>
        NoLicense = 10,
    }

    /// <summary>
    /// Defines constants for query filter codes.
    /// </summary>
    public struct NFQueryFilterItemCode
    {
        /// <summary>
        /// Query filter for title.
        /// </summary>
        public const string Title = "title";

        /// <summary>
        /// Query filter for remarks.
        /// </summary>
        public const string Remarks = "remarks";

        /// <summary>
        /// Query filter for reference (transaction) date.
        /// </summary>
        public const string ReferencedOn = "referencedon";

        /// <summary>
        /// Query filter for tag.
        /// </summary>
        public const string Tag = "tag";
    }

    /// <summary>
    /// Defines constants for query sort item codes.
    /// </summary>
    public struct NFQuerySortItemCode
    {
        /// <summary>
        /// Query sort item for title.
        /// </summary>
        public const string Title = "title";

        /// <summary>
        /// Query sort item for remarks.
        /// </summary>
        public const string Remarks = "remarks";

        /// <summary>
        /// Query sort item for reference (transaction) date.
        /// </summary>
        public const string ReferencedOn = "referencedon";

        /// <summary>
        /// Query sort item for external tag title.
        /// </summary>
        public const string TagAbc = "__tag_abc:";

        /// <summary>
        /// Query sort item for external tag sort index.
        /// </summary>
        public const string TagSortIndex = "__sortindex:";
    }

    /// <summary>
    /// Defines constants for quotation types.
    /// </summary>
    public enum NFQuotationType
    {
        /// <summary>
        /// German quotation: „foo“.
        /// </summary>
        German = 1,

        /// <summary>
        /// International quotation: "foo".
        /// </summary>
        American = 2,
    }

    /// <summary>
    /// Defines constants for registry names.
    /// </summary>
    public struct NFRegistry
    {
        /// <summary>
        /// PDF Editor registry path.
        /// </summary>
        public const string PdfEditorExe = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\NFPDFEditor.exe";

        /// <summary>
        /// Acrobat Full registry path.
        /// </summary>
        public const string AcrobatFullExe = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\Acrobat.exe";

        /// <summary>
        /// Acrobat Reader registry path.
        /// </summary>
        public const string AcrobatReaderExe = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\AcroRd32.exe";
    }

    /// <summary>
    /// Defines constants for relation column types.
    /// </summary>
    public enum NFRelationColumnType
    {
        /// <summary>
        /// Default column, used for selectors.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Standard overview column.
        /// </summary>
        Standard = 1,

        /// <summary>
        /// Column of the rules that a DOCX import finds.
        /// </summary>
        Rule = 2,

        /// <summary>
        /// Column of the concept contents that an NFX import brings.
        /// </summary>
        ConceptContent = 3,

        /// <summary>
        /// Column open to every entry, which the viewer marks no text selections for.
        /// </summary>
        FreeAccess = 4,

        /// <summary>
        /// Column that the user defined, as a migration brings it.
        /// </summary>
        UserDefined = 5,

        /// <summary>
        /// Column that shows a visualization of the row.
        /// </summary>
        VisualizationColumn = 6,

        /// <summary>
        /// Column without entries, which the viewer attaches nothing to.
        /// </summary>
        Empty = 7,
    }

    /// <summary>
    /// Defines constants for relation row types.
    /// </summary>
    public enum NFRelationRowType
    {
        /// <summary>
        ///  Structure nodes as rows and concreted categories (list) as columns.
        /// </summary>
        ColumnTexts = 1,

        /// <summary>
        ///  Structure nodes as rows and arbitrary (potentially default) texts as columns (node titles appear as content).
        /// </summary>
        StructureNodeTextWithTitle = 2,

        /// <summary>
        ///  Structure nodes as rows and arbitrary (potentially default) texts as columns beginning with column other than first (node titles don't appear as content).
        /// </summary>
        StructureNodeTextWithoutTitle = 3,

        /// <summary>
        ///  List items as rows and concreted categories (list) as columns with structure cell as last column.
        /// </summary>
        ListItems = 4,
    }

    /// <summary>
    /// Defines constants for repository type names.
    /// </summary>
    public struct NFRepositoryType
    {
        /// <summary>
        /// Microsoft SQL Compact Edition embedded DBMS configuration.
        /// </summary>
        public const string SqlCe = "SqlCe";

        /// <summary>
        /// Microsoft SQL Compact Edition embedded DBMS configuration - locally stored
        /// - single project file.
        /// </summary>
        public const string SingleProjectFileSqlCe = "SingleProjectFileSqlCe";

        /// <summary>
        /// Microsoft SQLite embedded DBMS configuration.
        /// </summary>
        public const string SqLite = "SqLite";

        /// <summary>
        /// Microsoft SQLite embedded DBMS configuration - locally stored
        /// - single project file.
        /// </summary>
        public const string SingleProjectFileSqLite = "SingleProjectFileSqLite";

        /// <summary>
        /// Microsoft SQL Server DBMS configuration.
        /// </summary>
        public const string SqlServer = "SqlServer";

        /// <summary>
        /// MySql DBMS configuration.
        /// </summary>
        public const string MySql = "MySql";

        /// <summary>
        /// Oracle DBMS configuration.
        /// </summary>
        public const string Oracle = "Oracle";

        /// <summary>
        /// Offline DBMS configuration elvobex-offline.
        /// </summary>
        public const string Offline = "Offline";

        /// <summary>
        /// Offline DBMS configuration elvobex-offline - locally stored - single project file .
        /// </summary>
        public const string OfflineSqLite = "OfflineSqLite";

        /// <summary>
        /// Repository configuration for favorites.
        /// </summary>
        public const string Favorites = "Favorites";
    }

    /// <summary>
    /// Defines migration result code names.
    /// </summary>
    public enum NFMigrationResultCode
    {
        /// <summary>
        /// Operation successful.
        /// </summary>
        Ok = 0,

        /// <summary>
        /// Error other than below.
        /// </summary>
        Error = 1,

        /// <summary>
        /// An uncaught exception occurred.
        /// </summary>
        OtherException = 2,

        /// <summary>
        /// File / folder to load not found.
        /// </summary>
        NotFound = 3,

        /// <summary>
        /// Aborted, done from the user dialog.
        /// </summary>
        Aborted = 100,

        /// <summary>
        /// Unknown code used to initialize variables.
        /// </summary>
        UnknownType = -1,
    }

    /// <summary>
    /// Defines module names.
    /// </summary>
    public struct NFModuleName
    {
        /// <summary>
        /// Module Services.
        /// </summary>
        public const string Services = "NFServiceModule";

        /// <summary>
        /// Module Structures.
        /// </summary>
        public const string Structures = "NFStructuresModule";

        /// <summary>
        /// Module attachments.
        /// </summary>
        public const string Attachments = "NFAttachmentModule";

        /// <summary>
        /// Module Items.
        /// </summary>
        public const string Items = "NFItemsModule";

        /// <summary>
        /// Module Relations.
        /// </summary>
        public const string Relations = "NFRelationModule";

        /// <summary>
        /// Module Projects.
        /// </summary>
        public const string Projects = "NFProjectsModule";

        /// <summary>
        /// Module ExportImport.
        /// </summary>
        public const string ExportImport = "NFExportImportModule";

        /// <summary>
        /// Module Documents.
        /// </summary>
        public const string Documents = "NFDocumentModule";

        /// <summary>
        /// Module Search.
        /// </summary>
        public const string Search = "NFSearchModule";

        /// <summary>
        /// Module Viewer.
        /// </summary>
        public const string Viewer = "NFViewerModule";

        /// <summary>
        /// Module TextEditor.
        /// </summary>
        public const string TextEditor = "NFTextEditorModule";

        /// <summary>
        /// Module Properties.
        /// </summary>
        public const string Properties = "NFPropertiesModule";
    }

    /// <summary>
    /// Defines constants for node default view types.
    /// </summary>
    public enum NFNodeDefaultViewType
    {
        /// <summary>
        /// Items list mode for expanded structure nodes (default).
        /// </summary>
        ItemList = 0,

        /// <summary>
        /// Relations mode for expanded structure nodes (default).
        /// </summary>
        Relation = 1,
    }

    #endregion // Enumerations
}
