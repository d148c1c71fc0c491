/*
 * File names, name prefixes and search patterns for the application's data, configuration, layout,
 * trace and help files, plus remote addresses for the update check. Many configuration files come
 * in threes: a base name, a Defaults variant and an Overrides variant. Shell layouts come in
 * Default/Last pairs. Some entries are only prefixes, and a language code or an extension must be
 * appended before use.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct Filename
    {
        /// <summary>
        /// The four database files start with an underscore. Only the first ends in ".sdf"; the
        /// other three end in ".dat".
        /// </summary>
        public const string LightRepositoryDbFile = "_NfLightRepository.sdf";
        public const string RepositorySqLiteDbFile = "_NFRepository.dat";
        public const string EventStoreSqLiteDbFile = "_NfEventStore.dat";
        public const string QueryStoreSqLiteDbFile = "_NfQueryStore.dat";

        public const string VersionInfo = "NfVersionInfo.dat";

        /// <summary>
        /// Logging and trace configurations each come in a manager version and a services version.
        /// The trace variants add "_trace" before ".xml".
        /// </summary>
        public const string ManagerLoggingConfiguration = "nlog_zenderel.xml";
        public const string ServicesLoggingConfiguration = "nlog_nfservices.xml";
        public const string ManagerTraceConfiguration = "nlog_zenderel_trace.xml";
        public const string ServicesTraceConfiguration = "nlog_nfservices_trace.xml";
        public const string SuppressModulesList = "SuppressModulesList.txt";

        /// <summary>
        /// Each shell layout comes as a Default/Last pair whose names differ only in that word,
        /// e.g. the E2A pair further down.
        /// </summary>
        public const string DefaultShellDockingConfigManager = "ZendeRelDefaultShellConfigurationStandard8.xml";
        public const string LastShellDockingConfigManager = "ZendeRelLastShellConfigurationStandard8.xml";

        public const string DefaultShellDockingConfigEsta = "ZendeRelDefaultShellConfigurationESTA8.xml";
        public const string LastShellDockingConfigEsta = "ZendeRelLastShellConfigurationESTA8.xml";

        public const string DefaultShellDockingConfigNorsavikLight = "ZendeRelDefaultShellConfigurationNORSAVIK8.xml";
        public const string LastShellDockingConfigNorsavikLight = "ZendeRelLastShellConfigurationNORSAVIK8.xml";

        public const string DefaultShellDockingConfigE2A = "ZendeRelDefaultShellConfigurationE2A8.xml";
        public const string LastShellDockingConfigE2A = "ZendeRelLastShellConfigurationE2A8.xml";

        public const string DefaultShellDockingConfigEmbedded = "ZendeRelDefaultShellConfigurationEmbedded8.xml";
        public const string LastShellDockingConfigEmbedded = "ZendeRelLastShellConfigurationEmbedded8.xml";

        /// <summary>
        /// Only the E2A variant has four more layouts: full screen and half screen, each either
        /// empty or with a project.
        /// </summary>
        public const string FullScreenEmptyDockingConfigE2A = "ZendeRelFullScreenEmptyConfigurationE2A8.xml";
        public const string HalfScreenEmptyDockingConfigE2A = "ZendeRelHalfScreenEmptyConfigurationE2A8.xml";
        public const string FullScreenProjectDockingConfigE2A = "ZendeRelFullScreenProjectConfigurationE2A8.xml";
        public const string HalfScreenProjectDockingConfigE2A = "ZendeRelHalfScreenProjectConfigurationE2A8.xml";

        public const string WindowLayouts = "NfWindowLayouts.json";

        /// <summary>
        /// Recent and last opened projects are stored as JSON, unlike the table layouts below,
        /// which are XML.
        /// </summary>
        public const string RecentProjects = "NfRecentProjects.json";
        public const string LastOpenedProject = "NfLastOpenedProject.json";

        public const string ProjectsTableLayout = "NfProjectsTableLayout.xml";
        public const string ProjectStructureDefaultLayout = "NfProjectStructureDefaultLayout.xml";
        public const string ItemsListDefaultLayout = "NfItemsListDefaultLayout.xml";

        public const string SyncCopiesTableLayout = "NfSyncCopiesTableLayout.xml";
        public const string DocumentsTableLayout = "NfDocumentsTableLayout.xml";
        public const string AttachmentsTableLayout = "NfAttachmentsTableLayout.xml";
        public const string FilePoolTableLayout = "NfFilePoolTableLayout.xml";

        public const string SearchResultsTableLayout = "NfSearchResultsTableLayout.xml";
        public const string ConcurrencyConflictsTableLayout = "NfConcurrencyConflictsTableLayout.xml";

        /// <summary>
        /// Engines, services, repositories, categories, settings and file sources each have a base
        /// name plus Defaults and Overrides variants. Each variant inserts that word before the
        /// extension, e.g. NfEngines.xml and NfEngines.Overrides.xml.
        /// </summary>
        public const string EnginesXml = "NfEngines.xml";
        public const string EnginesDefaultsXml = "NfEngines.Defaults.xml";
        public const string EnginesOverridesXml = "NfEngines.Overrides.xml";

        public const string ServicesXml = "nfservices.xml";
        public const string ServicesDefaultsXml = "nfservices.defaults.xml";
        public const string ServicesOverridesXml = "nfservices.overrides.xml";

        /// <summary>
        /// Format of the repositories file has changed in v8, because the "LocalEngine" flag has been removed.
        /// </summary>
        public const string RepositoriesXml7 = "Nf7Repositories.xml";

        public const string RepositoriesXml = "NfRepositories.xml";
        public const string RepositoriesDefaultsXml = "NfRepositories.Defaults.xml";
        public const string RepositoriesOverridesXml = "NfRepositories.Overrides.xml";

        /// <summary>
        /// The search pattern NfCategories*.xml that follows matches all three names here, because
        /// * also matches an empty run, e.g. NfCategories.xml as well as NfCategories.Defaults.xml.
        /// </summary>
        public const string CategoriesXml = "NfCategories.xml";
        public const string CategoriesDefaultsXml = "NfCategories.Defaults.xml";
        public const string CategoriesOverridesXml = "NfCategories.Overrides.xml";

        /// <summary>
        /// Starting from beginning, consisting of published default file and the overrides additional file.
        /// </summary>
        public const string CategoriesXmlSearchPattern = "NfCategories*.xml";

        /// <summary>
        /// Starting from beginning, additional categories localization may exist.
        /// </summary>
        public const string CategoriesLocalizationXmlSearchPattern = "NfLocalization.Categories*.xml";

        public const string SystemXml = "nfsystem.xml";
        public const string ClientIndexXml = "nfclientindex.xml";
        public const string RepositoryIndexXml = "nfrepositoryindex.xml";
        public const string OfflineRepositoryXml = "nfofflinerepository.xml";

        public const string SettingsXml = "nfsettings.xml";
        public const string SettingsDefaultsXml = "nfsettings.defaults.xml";
        public const string SettingsOverridesXml = "nfSettings.overrides.xml";

        public const string FileSourcesXml = "NfFileSources.xml";
        public const string FileSourcesDefaultsXml = "NfFileSources.Defaults.xml";
        public const string FileSourcesOverridesXml = "NfFileSources.Overrides.xml";

        public const string StatusXml = "nfstatus.xml";

        public const string LastPrintProfileXml = "nflastprintprofile.xml";

        public const string AuthorizationData = "nfauthorization.dat";

        /// <summary>
        /// Client detail files hold product details as text, operating system details as CSV, and
        /// exception details as both text and a zip.
        /// </summary>
        public const string ClientElvobexDetailsTxt = "NF8ClientElvobexDetails.txt";
        public const string ClientOperatingSystemDetailsCsv = "NF8ClientOperatingSystemDetails.csv";
        public const string ClientExceptionDetailsTxt = "NF8ClientExceptionDetails.txt";
        public const string ClientExceptionDetailsZip = "NF8ClientExceptionDetails.zip";

        /// <summary>
        /// Client and engine traces each come in CSV, log and XML forms, which differ only by
        /// extension.
        /// </summary>
        public const string TraceCsv = "NF8ClientTrace.csv";
        public const string TraceLog = "NF8ClientTrace.log";
        public const string TraceXml = "NF8ClientTrace.xml";

        public const string EngineTraceCsv = "NF8EngineTrace.csv";
        public const string EngineTraceLog = "NF8EngineTrace.log";
        public const string EngineTraceXml = "NF8EngineTrace.xml";

        public const string LanguagesXml = "NfLanguages.xml";

        /// <summary>
        /// Both names start with "_converted" and differ only in extension.
        /// </summary>
        public const string WordImportConvertDocxFilename = "_converted.docx";
        public const string WordImportConvertRtfFilename = "_converted.rtf";

        /// <summary>
        /// Five fixed names that share the Nfx prefix with ExportTarget.Nfx and ImportSource.Nfx:
        /// four JSON files and one zip.
        /// </summary>
        public const string NfxProjectInfo = "projectinfo.json";
        public const string NfxProjectData = "projectdata.json";
        public const string NfxSubStructureData = "substructuredata.json";
        public const string NfxDocumentData = "documentdata.json";
        public const string NfxFilesZip = "files.zip";

        public const string PdfViewerSettings = "NfPdfViewerOptions.dat";

        /// <summary>
        /// Table templates have a German and an English file name. The English one contains a
        /// space, so command lines or URLs built from it need quoting or escaping.
        /// </summary>
        public const string TableTemplatesFilenameDe = "Tabellenvorlagen.json";
        public const string TableTemplatesFilenameEn = "Table templates.json";


        /// <summary>
        /// This is a prefix. For example, "ZendeRelHelp_" plus "de" plus ".nfdat" gives
        /// "ZendeRelHelp_de.nfdat".
        /// </summary>
        public const string ManagerHelpFilename = "ZendeRelHelp_"; // Appended with twoletter lanugage code and extension .nfdat
        /// <summary>
        /// AdminHelpFilename and AdminManualFilename hold the same prefix, so for one language code
        /// both give the same name. For example, "en" gives NFAdministration_en.nfdat for either.
        /// </summary>
        public const string AdminHelpFilename = "NFAdministration_"; // Appended with twoletter lanugage code and extension .nfdat

        public const string ManagerManualFilename = "ZendeRelManual_"; //  Appended with twoletter lanugage code and extension .nfdat
        public const string AdminManualFilename = "NFAdministration_"; //  Appended with twoletter lanugage code and extension .nfdat

        /// <summary>
        /// Unlike the prefixes above, this help project name is complete, with two leading
        /// underscores and the .nfdat extension already in place.
        /// </summary>
        public const string ManagerHelpProjectFilename = "__ZendeRelHelp.nfdat";
        public const string AttachmentPoolFilename = "NFAttachmentPool.dat";

        /// <summary>
        /// Plugin INI files follow the same base, Defaults and Overrides pattern as the XML
        /// configuration files.
        /// </summary>
        public const string IniFile = "Nf8Plugins.ini";
        public const string IniFileDefaults = "Nf8Plugins.Defaults.ini";
        public const string IniFileOverrides = "Nf8Plugins.Overrides.ini";

        public const string RibbonCustomizationXml = "NfRibbonCustomization.xml";

        public const string FulltextDebugLog = "NfFulltextTrace.txt";

        /// <summary>
        /// Application/User specific spelling dictionary (e.g. "UserDictionaryNF8-DE.lex"). Needs to be appended with .lex.
        /// </summary>
        public const string UserSpellingDictionaryPrefix = "UserDictionary";

        /// <summary>
        /// Files for the dtSearch full-text engine: an alphabet file, stemming rules and noise
        /// words for German and English, and a thesaurus.
        /// </summary>
        public const string DtSearchAlphabetFile = "dts_alphabetfile.abc";
        public const string DtSearchStemmingRulesGermanFile = "dts_stemmingrules_German.dat";
        public const string DtSearchNoiseWordsGermanFile = "dts_noise_german.dat";
        public const string DtSearchStemmingRulesEnglishFile = "dts_stemmingrules_English.dat";
        public const string DtSearchNoiseWordsEnglishFile = "dts_noise_english.dat";
        public const string DtSearchThesaurusFile = "NfFulltextSearchThesaurus.xml";
        // dtSearch compiles noise words into save file
        public const string DtSearchNoiseWordsFile = "dts_noise.dat";

        /// <summary>
        /// Names that begin with "$": PDF hit highlighting, PDF editor search and, further down, a
        /// temporary XFDF file.
        /// </summary>
        public const string PdfHitHighlighting = "$NfPdfHitHighlighting.xml";
        public const string PdfSearch = "$NfPdfEditorSearch.txt";
        public const string AbbreviationsWithPoint = "abbreviations_with_point.txt";

        public const string TemporaryXfdf = "$NfTemp.xfdf";

        public const string MailAttachmentsZip = "Attachments.zip";


        /// <summary>
        /// Remote addresses for the update check. The third holds a {0} placeholder, so it becomes
        /// a full address only after string.Format puts a file name in its place.
        /// </summary>
        public const string LatestVersionCheckFilenameRemote = "http://www.vendor.example/downloads/latestversion.txt";
        public const string LatestVersionInfoFilenameRemote = "http://www.vendor.example/downloads/nf8_readme.rtf";
        public const string UpdateFilenameFormatRemote = "http://www.vendor.example/downloads/{0}";

        /// <summary>
        /// Local names for the update files. The first two equal the last path segment of the
        /// matching remote address.
        /// </summary>
        public const string LatestVersionCheckFilename = "latestversion.txt";
        public const string LatestVersionInfoFilename = "nf8_readme.rtf";
        public const string LastUpdateCheckFilename = "nf8lastupdatecheck.txt";

        public const string LicenseFilename = "nf8.license";

        public const string MigratedRepositoriesInfoFilename = "MigratedRepositories.txt";

        /// <summary>
        /// German and English variants of one dummy PDF, told apart by their _De/_En and _de/_en
        /// endings.
        /// </summary>
        public const string WebPagesPdfDummy_De = "Webpages_PDF_Dummy_de.pdf";
        public const string WebPagesPdfDummy_En = "Webpages_PDF_Dummy_en.pdf";
    }
}
