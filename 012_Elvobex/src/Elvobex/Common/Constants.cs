namespace Elvobex.Common
{
    #region Constants

    /// <summary>
    /// Defines constant integer values.
    /// </summary>
    public struct NFIntConstant
    {
        /// <summary>
        /// Version of the database schema.
        /// </summary>
        public const int DatabaseSchemaVersion = 12;

        /// <summary>
        /// Version number of client settings file (first value specifies release, second specifies developer version).
        /// </summary>
        /// <remarks>
        /// Version 5001: elvobex 5 release version 5.70
        /// Version 5000: elvobex 5 release version 5.63ff
        /// Version 4043: elvobex 5 developer version 6.00
        /// Version 4000: elvobex 5 release version 5.60ff
        /// Version 2023: elvobex 5, 5.50-5.51, pre-release version 15.07
        /// Version 2022: elvobex 5, 5.50-5.51, pre-release version 14.07
        /// Version 2021: elvobex 5, 5.50-5.51
        /// Version 2020: unsupported pre release version of elvobex 5
        /// Version 2012: unsupported v6 pre release version of elvobex 5
        /// Version 2011: unsupported 2012-04-15 development version
        /// Version 2010: unsupported v6 pre release version of elvobex 5
        /// Version 2000: elvobex 5
        /// Version 1006: elvobex 4.56ff
        /// Version 1005: elvobex 4.55ff
        /// Version 1004: elvobex 4.53ff
        /// Version 1003: elvobex 4.40ff
        /// Version 1002: elvobex 4.27ff
        /// Version 1001: elvobex 4.0ff
        /// </remarks>
        public const long SettingsVersion = 7300L;

        /// <summary>
        /// Maximum length of the recent document list.
        /// </summary>
        public const int MaxRecentFileListCount = 50;

        /// <summary>
        /// Maximum length of the recent project list.
        /// </summary>
        public const int MaxRecentProjectsCount = 15;

        /// <summary>
        /// Maximum level allowed for structure with MS Word-specific format.
        /// </summary>
        public const int MaxStructureLevelMsWord = 9;

        /// <summary>
        /// Maximum length of a node title that appears in a formatted text.
        /// </summary>
        public const int MaxNodeTitleLength = 80;

        /// <summary>
        /// Minimum password length for a file-based repository server.
        /// </summary>
        public const int MinRepositoryPasswordLength = 6;

        /// <summary>
        /// If this limit is reached only necessary structure nodes are expanded in project tree.
        /// </summary>
        public const int ExpandStateCountTreshold = 200;

        /// <summary>
        /// Duration of timeout (in seconds) when waiting for a request-response message pattern
        /// with an external protocol.
        /// </summary>
        public const int DdeTimeout = 10000;

        /// <summary>
        /// Maximum length of a complete file path beginning with the drive letter (3 characters),
        /// with backslash (259 incl. \0 at 64 bits) or without backslash (260 incl. \0 at 32 bits) as
        /// last character.
        /// </summary>
        public const int MaxPathLength = 248;

        /// <summary>
        /// Maximum length of a complete file path beginning with the drive letter (3 characters) and
        /// ending without backslash.
        /// </summary>
        public const int MaxFilenameLength = 260;

        /// <summary>
        /// Timeout in seconds when waiting for engine accesses (for multi-threading synchronization).
        /// </summary>
        public const int EngineAccessTimeoutInSeconds = 5;

        /// <summary>
        /// Timeout in seconds when connection to database.
        /// </summary>
        public const int StandardDbConnectTimeoutInSeconds = 60;

        /// <summary>
        /// Timeout in seconds for a single transaction (query group).
        /// </summary>
        public const int UndoRedoTimeoutInSeconds = 10;

        /// <summary>
        /// Timeout in milliseconds for splash screen display.
        /// </summary>
        public const int SplashTimeout = 2000;

        /// <summary>
        /// Width of the entire docx export table.
        /// </summary>
        public const int DocxExportTotalTableWidth = 10_300;

        /// <summary>
        /// Width of the entire docx export table in landscape.
        /// </summary>
        public const int DocxExportTotalTableWidthLandscape = 15_300;

        /// <summary>
        /// Width of the row name column in a relation docx export.
        /// </summary>
        public const int DocxExportRelationRowNameColumnWidth = 400;

        /// <summary>
        /// Maximal number of commands in history.
        /// </summary>
        public const int CommandHistoryMaxDepth = 10000;

        /// <summary>
        /// Width of the row name column in twips(1/20th of points).
        /// </summary>
        public const int RowNameColumnWidthTwips = 300;
    }

    /// <summary>
    /// Defines constant string values.
    /// </summary>
    public struct NFEnvironmentVariable
    {
        /// <summary>
        /// Specifies the path where the elvobex registry file and the database files are located.
        /// This environment variable is used for changing paths for creating test database files.
        /// </summary>
        public const string DataBasePath = "NFENGINE_BASEPATH";

        /// <summary>
        /// Specifies the path where the event log and trace file of the engine is written.
        /// </summary>
        public const string EngineTrace = "NFENGINE_TRACE";
    }

    /// <summary>
    /// Defines elvobex editions.
    /// </summary>
    public struct NFEdition
    {
        /// <summary>
        /// eFile light.
        /// </summary>
        public const string EFileLight = "efilelight";

        /// <summary>
        /// eFile full.
        /// </summary>
        public const string EFileFull = "efilefull";

        /// <summary>
        /// Desktop (eFile or Manager-Standard).
        /// </summary>
        /// <remarks>
        /// Standard dependent on license: if merely eFile light is licensed edition is light edition
        /// (EFileLight) otherwise manager standard edition (ManagerStandard).
        /// </remarks>
        public const string Desktop = "desktop";

        /// <summary>
        /// Specific manager standard (only view access to items in projects).
        /// </summary>
        public const string ManagerStandard = "managerstandard";

        /// <summary>
        /// Specific manager professional (edit and add access to items).
        /// </summary>
        public const string ManagerProfessional = "managerprofessional";

        /// <summary>
        /// Specific manager enterprise (server interface).
        /// </summary>
        public const string ManagerEnterprise = "managerenterprise";
    }

    /// <summary>
    /// Defines elvobex-specific file name extensions (to have them spelled correctly).
    /// </summary>
    public struct NFFileExtension
    {
        /// <summary>
        /// Extension for elvobex project files (elvobex 7).
        /// </summary>
        public const string ElvobexProjectFile = ".nfdat";

        /// <summary>
        /// Extension for backup elvobex project files (elvobex 7).
        /// </summary>
        public const string ElvobexProjectFileBackup = ".nfbak";

        /// <summary>
        /// Extension for elvobex project files (elvobex 5).
        /// </summary>
        public const string Elvobex5ProjectFile = ".nf5";

        /// <summary>
        /// Extension for elvobex export files (elvobex 7).
        /// </summary>
        public const string ElvobexExport = ".nfx";

        /// <summary>
        /// Extension for hyperlink files to a file-based repository.
        /// </summary>
        public const string ElvobexHyperlink = ".nflnk";

        /// <summary>
        /// Extension for project expand state files.
        /// </summary>
        public const string ElvobexProjectExpandedState = ".pex";

        /// <summary>
        /// Extension for license files.
        /// </summary>
        public const string ElvobexLicense = ".nf7lic";

        /// <summary>
        /// Extension for license request files.
        /// </summary>
        public const string ElvobexLicenseRequest = ".nflicrec";

        /// <summary>
        /// Extension for file security controlled by hash.
        /// </summary>
        public const string ElvobexHashFile = ".nfhash";

        /// <summary>
        /// Extension for a windows shortcut file.
        /// </summary>
        public const string WindowsShortcut = ".lnk";

        /// <summary>
        /// Extension for a misc data file.
        /// </summary>
        public const string MiscDataFile = ".dat";

        /// <summary>
        /// Extension for an MS Word 97-2003 document.
        /// </summary>
        public const string MsWord = ".doc";

        /// <summary>
        /// Extension for an MS Word 2007+ document.
        /// </summary>
        public const string MsWordOpenXml = ".docx";

        /// <summary>
        /// Extension for an RTF document.
        /// </summary>
        public const string RichTextFormat = ".rtf";

        /// <summary>
        /// Extension for an MS Outlook message.
        /// </summary>
        public const string MailMessage = ".msg";

        /// <summary>
        /// Extension for an Adobe Acrobat (PDF) document.
        /// </summary>
        public const string AdobeAcrobat = ".pdf";

        /// <summary>
        /// Extension for Adobe Acrobat (PDF) comments file.
        /// </summary>
        public const string AdobeAcrobatComments = ".xfdf";

        /// <summary>
        /// Extension for an HTML document.
        /// </summary>
        public const string Html = ".html";

        /// <summary>
        /// Extension for an XML document.
        /// </summary>
        public const string Xml = ".xml";

        /// <summary>
        /// Extension for an JSON document.
        /// </summary>
        public const string Json = ".json";

        /// <summary>
        /// Extension for a plain text document.
        /// </summary>
        public const string PlainText = ".txt";

        /// <summary>
        /// Extension for a Microsoft CHM help file.
        /// </summary>
        public const string ChmHelp = ".chm";

        /// <summary>
        /// Extension for a message (MS Mail), outlook, iso 2022.
        /// </summary>
        public const string MessageFile = ".msg";

        /// <summary>
        /// Extension for a contact, vCard (MIME 2426).
        /// </summary>
        public const string ContactFile = ".vcf";

        /// <summary>
        /// Extension for a calendar appointment, vCalendar (MIME 2445).
        /// </summary>
        public const string AppointmentFile = ".ics";

        /// <summary>
        /// Extension for a mail MS Outlook (or MacOS) message.
        /// </summary>
        public const string MailMsg = ".msg";

        /// <summary>
        /// Extension for a mail standard mail message.
        /// </summary>
        public const string MailEml = ".eml";

        /// <summary>
        /// Extension for a mail Apple Mail message.
        /// </summary>
        public const string MailEmlx = ".emlx";

        /// <summary>
        /// Extension for a bitmap JPG file.
        /// </summary>
        public const string BitmapJpg = ".jpg";

        /// <summary>
        /// Extension for a bitmap JPEG file.
        /// </summary>
        public const string BitmapJpeg = ".jpeg";

        /// <summary>
        /// Extension for a bitmap TIF file.
        /// </summary>
        public const string BitmapTif = ".tif";

        /// <summary>
        /// Extension for a bitmap TIFF file.
        /// </summary>
        public const string BitmapTiff = ".tiff";

        /// <summary>
        /// Extension for a bitmap PNG file.
        /// </summary>
        public const string BitmapPng = ".png";

        /// <summary>
        /// Extension for a bitmap BMP file.
        /// </summary>
        public const string BitmapBmp = ".bmp";

        /// <summary>
        /// Extension for an audio MP3 file.
        /// </summary>
        public const string AudioMp3 = ".mp3";

        /// <summary>
        /// Extension for an audio WAV file.
        /// </summary>
        public const string AudioWav = ".wav";

        /// <summary>
        /// Extension for an audio M4A file.
        /// </summary>
        public const string AudioM4A = ".m4a";

        /// <summary>
        /// Extension for a video AVI file.
        /// </summary>
        public const string VideoAvi = ".avi";

        /// <summary>
        /// Extension for a video WMV file.
        /// </summary>
        public const string VideoWmv = ".wmv";

        /// <summary>
        /// Extension for a video MPG file.
        /// </summary>
        public const string VideoMpg = ".mpg";

        /// <summary>
        /// Extension for a video MPEG file.
        /// </summary>
        public const string VideoMpeg = ".mpeg";

        /// <summary>
        /// Extension for a video MP4 file.
        /// </summary>
        public const string VideoMp4 = ".mp4";
    }

    /// <summary>
    /// Defines the string values for MIME types (used in blob database fields).
    /// </summary>
    /// <remarks>
    /// Also used in the elvobex Migration class for data serialization (as the elvobex MIME types are not global MIME types).
    /// </remarks>
    public struct NFMimeType
    {
        /// <summary>
        /// Mime type for a TXT file.
        /// </summary>
        public const string TXT = "text/plain";

        /// <summary>
        /// Mime type for a XML file.
        /// </summary>
        public const string XML = "text/xml";

        /// <summary>
        /// Mime type for a HTML file.
        /// </summary>
        public const string HTML = "text/html";

        /// <summary>
        /// Mime type for a XAML file.
        /// </summary>
        public const string XAML = "application/xaml+xml";

        /// <summary>
        /// Mime type for a RTF file.
        /// </summary>
        public const string RTF = "application/rtf";

        /// <summary>
        /// Mime type for a MS Word doc file.
        /// </summary>
        public const string DOC = "application/msword";

        /// <summary>
        /// Mime type for a MS Word docx file.
        /// </summary>
        public const string DOCX = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";

        /// <summary>
        /// Mime type for a MS Powerpoint ppt file
        /// </summary>
        public const string PPT = "application/vnd.ms-powerpoint";

        /// <summary>
        /// Mime type for a MS Powerpoint pptx file.
        /// </summary>
        public const string PPTX = "application/vnd.openxmlformats-officedocument.presentationml.presentation";

        /// <summary>
        /// Mime type for a MS Excel xls file.
        /// </summary>
        public const string XLS = "application/vnd.ms-excel";

        /// <summary>
        /// Mime type for a MS Excel xlsx file.
        /// </summary>
        public const string XLSX = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

        /// <summary>
        /// Mime type for a PDF file.
        /// </summary>
        public const string PDF = "application/pdf";

        /// <summary>
        /// Mime type for a PDFA file.
        /// </summary>
        public const string PDFA = "application/pdfa";

        /// <summary>
        /// Mime type for a JPG file.
        /// </summary>
        public const string JPG = "image/jpeg";

        /// <summary>
        /// Mime type for a TIF file.
        /// </summary>
        public const string TIF = "image/tiff";

        /// <summary>
        /// Mime type for a PNG file.
        /// </summary>
        public const string PNG = "image/png";

        /// <summary>
        /// Mime type for a BMP file.
        /// </summary>
        public const string BMP = "image/bmp";

        /// <summary>
        /// Mime type for a XML embedded RTF file.
        /// </summary>
        public const string NFRTF = "application/nfrtf";

        /// <summary>
        /// Mime type for a XML embedded XAML file.
        /// </summary>
        public const string NFXAML = "application/nfxaml";
    }

    /// <summary>
    /// Defines file source type names.
    /// </summary>
    public struct NFFileSourceType
    {
        /// <summary>
        /// Designates a file source for the file system.
        /// </summary>
        public const string FileSystem = "FileSystem";

        /// <summary>
        /// Designates a file source for the NF file store type.
        /// </summary>
        public const string ElvobexFileStore = "Elvobex";

        /// <summary>
        /// Designates a file source for Juris.
        /// </summary>
        public const string Juris = "Juris";

        /// <summary>
        /// Designates a file source for the new Juris.
        /// </summary>
        public const string JurisNew = "JurisNew";

        /// <summary>
        /// Designates a file source for CMIs.
        /// </summary>
        public const string Cmis = "Cmis";

        /// <summary>
        /// Designates a file source for AFAMO.
        /// </summary>
        public const string Valvaria = "Valvaria";
    }

    /// <summary>
    /// Defines file store type names.
    /// </summary>
    public struct NFFileStoreType
    {
        /// <summary>
        /// Designates a file store for the file system.
        /// </summary>
        public const string FileSystem = "FileSystem";

        /// <summary>
        /// Designates a file store for the Microsoft SQL Compact Edition embedded DBMS.
        /// </summary>
        public const string SqlCe = "SqlCe";

        /// <summary>
        /// Designates a file store for the NF 6.0 file system.
        /// </summary>
        public const string FileSystemStore = "FileSystemStore";

        /// <summary>
        /// Designates a file store for the Microsoft SQL Server DBMS.
        /// </summary>
        public const string SqlServer = "SqlServer";
    }

    /// <summary>
    /// Defines standard paths and filenames.
    /// </summary>
    public struct NFFilename
    {
        /// <summary>
        /// DB file for light engine.
        /// </summary>
        public const string LightRepositoryDbFile = "_Nf7LightRepository.sdf";

        /// <summary>
        /// File name of database for SqLite database repository version.
        /// </summary>
        public const string RepositorySqLiteDbFile = "_NFRepository.dat";

        /// <summary>
        /// Neutral async loaded build number info file.
        /// </summary>
        public const string VersionInfo = "Nf7VersionInfo.dat";

        /// <summary>
        /// Manager-6-specific default view model Folding docking configuration output file.
        /// </summary>
        public const string DefaultShellDockingConfigManager6 = "Nf7ManagerDefaultShellConfigurationManager6.xml";

        /// <summary>
        /// Manager-6-specific persisted last view model Folding docking configuration file.
        /// </summary>
        public const string LastShellDockingConfigManager6 = "Nf7ManagerLastShellConfigurationManager6.xml";

        /// <summary>
        /// Standard Manager-specific default view model Folding docking configuration output file.
        /// </summary>
        public const string DefaultShellDockingConfigManager = "Nf7ManagerDefaultShellConfigurationStandard.xml";

        /// <summary>
        /// Standard Manager-specific persisted last view model Folding docking configuration file.
        /// </summary>
        public const string LastShellDockingConfigManager = "Nf7ManagerLastShellConfigurationStandard.xml";

        /// <summary>
        /// ESTA-specific default view model Folding docking configuration output file.
        /// </summary>
        public const string DefaultShellDockingConfigESTA = "Nf7ManagerDefaultShellConfigurationESTA.xml";

        /// <summary>
        /// ESTA-specific persisted last view model Folding docking configuration file.
        /// </summary>
        public const string LastShellDockingConfigESTA = "Nf7ManagerLastShellConfigurationESTA.xml";

        /// <summary>
        /// NORSAVIK Light-specific default view model Folding docking configuration output file.
        /// </summary>
        public const string DefaultShellDockingConfigNORSAVIKLight = "Nf7ManagerDefaultShellConfigurationNORSAVIK.xml";

        /// <summary>
        /// NORSAVIK Light-specific persisted last view model Folding docking configuration file.
        /// </summary>
        public const string LastShellDockingConfigNORSAVIKLight = "Nf7ManagerLastShellConfigurationNORSAVIK.xml";

        /// <summary>
        /// E2A-specific default view model Folding docking configuration output file.
        /// </summary>
        public const string DefaultShellDockingConfigE2A = "Nf7ManagerDefaultShellConfigurationE2A_2.xml";

        /// <summary>
        /// E2A-specific persisted last view model Folding docking configuration file.
        /// </summary>
        public const string LastShellDockingConfigE2A = "Nf7ManagerLastShellConfigurationE2A_2.xml";

        /// <summary>
        /// Default view model Folding docking configuration embedded resource output file.
        /// </summary>
        public const string DefaultShellDockingConfigEmbedded = "Nf7ManagerDefaultShellConfigurationEmbedded.xml";

        /// <summary>
        /// Persisted last view model Folding docking configuration embedded resource file.
        /// </summary>
        public const string LastShellDockingConfigEmbedded = "Nf7ManagerLastShellConfigurationEmbedded.xml";

        /// <summary>
        /// E2A-specific view model Folding docking configuration for empty project full screen embedded resource file.
        /// </summary>
        public const string FullScreenEmptyDockingConfigE2A = "Nf7ManagerFullScreenEmptyConfigurationE2A_2.xml";

        /// <summary>
        /// E2A-specific view model Folding docking configuration for empty project half screen embedded resource file.
        /// </summary>
        public const string HalfScreenEmptyDockingConfigE2A = "Nf7ManagerHalfScreenEmptyConfigurationE2A_2.xml";

        /// <summary>
        /// E2A-specific view model Folding docking configuration for project with content full screen embedded resource file.
        /// </summary>
        public const string FullScreenProjectDockingConfigE2A = "Nf7ManagerFullScreenProjectConfigurationE2A_2.xml";

        /// <summary>
        /// E2A-specific view model Folding docking configuration for project with content half screen embedded resource file.
        /// </summary>
        public const string HalfScreenProjectDockingConfigE2A = "Nf7ManagerHalfScreenProjectConfigurationE2A_2.xml";

        /// <summary>
        /// File name of recent projects list.
        /// </summary>
        public const string RecentProjects = "Nf7RecentProjects.dat";

        /// <summary>
        /// File name of navigation projects summary table layout.
        /// </summary>
        public const string NavigationProjectsTableLayout = "Nf7NavigationProjectsTableLayout";

        /// <summary>
        /// File name of items table layout.
        /// </summary>
        public const string ItemTableColumnsLayout = "Nf7ItemTableColumnsLayout.dat";

        /// <summary>
        /// File name of sync copies table layout.
        /// </summary>
        public const string SyncCopiesTableLayout = "Nf7SyncCopiesTableLayout.dat";

        /// <summary>
        /// File name of consumings documents table layout.
        /// </summary>
        public const string DocumentsTableLayout = "Nf7DocumentsTableLayout.dat";

        /// <summary>
        /// File name of file pool table layout.
        /// </summary>
        public const string FilePoolTableLayout = "Nf7FilePoolTableLayout.dat";

        /// <summary>
        /// File name of search results table layout.
        /// </summary>
        public const string SearchResultsTableLayout = "Nf7SearchResultsTableLayout.dat";

        /// <summary>
        /// File name of standard engine configuration (input).
        /// </summary>
        public const string EnginesXml = "Nf7Engines.xml";

        /// <summary>
        /// File name of standard engine configuration defaults.
        /// </summary>
        public const string EnginesDefaultsXml = "Nf7Engines.Defaults.xml";

        /// <summary>
        /// File name of standard engines configuration overrides.
        /// </summary>
        public const string EnginesOverridesXml = "Nf7Engines.Overrides.xml";

        /// <summary>
        /// File name of standard repository configuration (input)
        /// </summary>
        public const string RepositoriesXml = "Nf7Repositories.xml";

        /// <summary>
        /// File name of standard repository configuration defaults.
        /// </summary>
        public const string RepositoriesDefaultsXml = "Nf7Repositories.Defaults.xml";

        /// <summary>
        /// File name of standard repository configuration overrides.
        /// </summary>
        public const string RepositoriesOverridesXml = "Nf7Repositories.Overrides.xml";

        /// <summary>
        /// File name of category configuration (input).
        /// </summary>
        public const string CategoriesXml = "Nf7Categories.xml";

        /// <summary>
        /// File name of category configuration defaults.
        /// </summary>
        public const string CategoriesDefaultsXml = "Nf7Categories.Defaults.xml";

        /// <summary>
        /// File name of category configurations overrides.
        /// </summary>
        public const string CategoriesOverridesXml = "Nf7Categories.Overrides.xml";

        /// <summary>
        /// File name search pattern for additional category definition files.
        /// </summary>
        public const string CategoriesXmlSearchPattern = "Nf7Categories*.xml";

        /// <summary>
        /// File name search pattern for additional category localization files.
        /// </summary>
        public const string CategoriesLocalizationXmlSearchPattern = "Nf7Localization.Categories*.xml";

        /// <summary>
        /// File name of standard settings configuration (input).
        /// </summary>
        public const string SettingsXml = "Nf7Settings.xml";

        /// <summary>
        /// File name of standard settings configuration defaults.
        /// </summary>
        public const string SettingsDefaultsXml = "Nf7Settings.Defaults.xml";

        /// <summary>
        /// File name of standard settings configuration overrides.
        /// </summary>
        public const string SettingsOverridesXml = "Nf7Settings.Overrides.xml";

        /// <summary>
        /// File name of standard file sources configuration (input)
        /// </summary>
        public const string FileSourcesXml = "Nf7FileSources.xml";

        /// <summary>
        /// File name of standard file sources configuration defaults.
        /// </summary>
        public const string FileSourcesDefaultsXml = "Nf7FileSources.Defaults.xml";

        /// <summary>
        /// File name of standard file sources configuration overrides.
        /// </summary>
        public const string FileSourcesOverridesXml = "Nf7FileSources.Overrides.xml";

        /// <summary>
        /// File name of client details summary.
        /// </summary>
        public const string ClientElvobexDetailsTxt = "NF7ClientElvobexDetails.txt";

        /// <summary>
        /// File name of operating system client details.
        /// </summary>
        public const string ClientOperatingSystemDetailsCsv = "NF7ClientOperatingSystemDetails.csv";

        /// <summary>
        /// File name of client exception details.
        /// </summary>
        public const string ClientExceptionDetailsTxt = "NF7ClientExceptionDetails.txt";

        /// <summary>
        /// File name of client exception details package.
        /// </summary>
        public const string ClientExceptionDetailsZip = "NF7ClientExceptionDetails.zip";

        /// <summary>
        /// File name for client log file (as CSV).
        /// </summary>
        public const string TraceCsv = "NF7ClientTrace.csv";

        /// <summary>
        /// File name for client trace file (as LOG).
        /// </summary>
        public const string TraceLog = "NF7ClientTrace.log";

        /// <summary>
        /// File name for client trace file (as XML).
        /// </summary>
        public const string TraceXml = "NF7ClientTrace.xml";

        /// <summary>
        /// File name for engine log file (as CSV).
        /// </summary>
        public const string EngineTraceCsv = "NF7EngineTrace.csv";

        /// <summary>
        /// File name for engine trace file (as LOG).
        /// </summary>
        public const string EngineTraceLog = "NF7EngineTrace.log";

        /// <summary>
        /// File name for engine trace file (as XML).
        /// </summary>
        public const string EngineTraceXml = "NF7EngineTrace.xml";

        /// <summary>
        /// File name for languages table file.
        /// </summary>
        public const string LanguagesXml = "Nf7Languages.xml";

        /// <summary>
        /// File name of converted docx file at word import.
        /// </summary>
        public const string WordImportConvertDocxFilename = "_converted.docx";

        /// <summary>
        /// File name of converted rtf file at word import.
        /// </summary>
        public const string WordImportConvertRtfFilename = "_converted.rtf";

        /// <summary>
        /// File name of project metadata json file in nfx file.
        /// </summary>
        public const string NfxProjectInfo = "projectinfo.json";

        /// <summary>
        /// File name of project data json file in nfx file.
        /// </summary>
        public const string NfxProjectData = "projectdata.json";

        /// <summary>
        /// File name of sub structure data json file in nfx file.
        /// </summary>
        public const string NfxSubStructureData = "substructuredata.json";

        /// <summary>
        /// File name of document data json file in nfx file.
        /// </summary>
        public const string NfxDocumentData = "documentdata.json";

        /// <summary>
        /// File name of files zip file container in nfx file.
        /// </summary>
        public const string NfxFilesZip = "files.zip";

        /// <summary>
        /// File name of PDF viewer settings file.
        /// </summary>
        public const string PdfViewerSettings = "Nf7PdfViewerOptions.dat";

        /// <summary>
        /// File name special prefix of online help PDF files (e.g. "ZendeRelHelp_de.pdf").
        /// </summary>
        public const string ManagerHelpFilename = "ZendeRelHelp_";

        /// <summary>
        /// File name special prefix of admin online help PDF files (e.g. "NFAdministration_de.pdf").
        /// </summary>
        public const string AdminHelpFilename = "NFAdministration_";

        /// <summary>
        /// File name special prefix of manager manual PDF files (e.g. "ZendeRelManual_de.pdf").
        /// </summary>
        public const string ManagerManualFilename = "ZendeRelManual_";

        /// <summary>
        /// File name special prefix of admin manual PDF files (e.g. "NFAdministration_de.pdf").
        /// </summary>
        public const string AdminManualFilename = "NFAdministration_";

        /// <summary>
        /// File name of online help project to be added for online help display in the manager.
        /// </summary>
        public const string ManagerHelpProjectFilename = "__ZendeRelHelp.nfdat";

        /// <summary>
        /// File name of file pool dat file.
        /// </summary>
        public const string AttachmentPoolFilename = "NFAttachmentPool.dat";

        /// <summary>
        /// File name for input of extensions ini file.
        /// </summary>
        public const string IniFile = "Nf7Plugins.ini";

        /// <summary>
        /// File name for input of preinstalled extensions ini file.
        /// </summary>
        public const string IniFileDefaults = "Nf7Plugins.Defaults.ini";

        /// <summary>
        /// File name for user defined extensions ini file.
        /// </summary>
        public const string IniFileOverrides = "Nf7Plugins.Overrides.ini";

        /// <summary>
        /// File name of fulltext debug log file.
        /// </summary>
        public const string FulltextDebugLog = "Nf7FulltextDebug.log";

        /// <summary>
        /// File name of user spelling dictionary.
        /// </summary>
        public const string UserSpellingDictionaryPrefix = "UserDictionary";

        /// <summary>
        /// File name of alphabet file dtSearch.
        /// </summary>
        public const string DtSearchAlphabetFile = "dts_alphabetfile.abc";

        /// <summary>
        /// File name of stemming rules German file dtSearch.
        /// </summary>
        public const string DtSearchStemmingRulesGermanFile = "dts_stemmingrules_German.dat";

        /// <summary>
        /// File name of noise words German file dtSearch.
        /// </summary>
        public const string DtSearchNoiseWordsGermanFile = "dts_noise_german.dat";

        /// <summary>
        /// File name of stemming rules English file dtSearch.
        /// </summary>
        public const string DtSearchStemmingRulesEnglishFile = "dts_stemmingrules_English.dat";

        /// <summary>
        /// File name of noise words English file dtSearch.
        /// </summary>
        public const string DtSearchNoiseWordsEnglishFile = "dts_noise_english.dat";

        /// <summary>
        /// File name of thesaurus file dtSearch.
        /// </summary>
        public const string DtSearchThesaurusFile = "Nf7FulltextSearchThesaurus.xml";

        /// <summary>
        /// File name for PDF hit highlighting.
        /// </summary>
        public const string PdfHitHighlighting = "$Nf7PdfHitHighlighting.xml";

        /// <summary>
        /// File name for PDF search termns.
        /// </summary>
        public const string PdfSearch = "$Nf7PdfEditorSearch.txt";

        /// <summary>
        /// File name for temporary created XFDF file.
        /// </summary>
        public const string TemporaryXfdf = "$Nf7Temp.xfdf";

        /// <summary>
        /// File name of mail attachments Zip.
        /// </summary>
        public const string MailAttachmentsZip = "Attachments.zip";

        /// <summary>
        /// URL to check latest version.
        /// </summary>
        public const string LatestVersionCheckFilenameRemote = "http://updates.vendor.example/nf7/downloads/latestversion.txt";

        /// <summary>
        /// URL to short-info about latest version.
        /// </summary>
        public const string LatestVersionInfoFilenameRemote = "http://updates.vendor.example/nf7/downloads/nf7_readme.rtf";

        /// <summary>
        /// Format for updates.
        /// </summary>
        public const string UpdateFilenameFormatRemote = "http://updates.vendor.example/nf7/downloads/{0}";

        /// <summary>
        /// File name of latest version check file.
        /// </summary>
        public const string LatestVersionCheckFilename = "nf7_latestversion.txt";

        /// <summary>
        /// File name of latest version info file.
        /// </summary>
        public const string LatestVersionInfoFilename = "nf7_readme.rtf";

        /// <summary>
        /// File name of last update check file.
        /// </summary>
        public const string LastUpdateCheckFilename = "nf7lastupdatecheck.txt";

        /// <summary>
        /// License file.
        /// </summary>
        public const string LicenseFilename = "nf7.license";
    }

    #endregion // Constants
}
