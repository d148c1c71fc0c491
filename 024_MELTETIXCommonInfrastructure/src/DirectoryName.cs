/*
 * Names folders as relative paths with backslash separators, in three groups. The first holds root
 * and user folders with German and English variants. The second holds application folders under
 * the Elvobex 8 folder, and the third holds folder names inside a project or repository. Verbatim
 * strings keep each backslash as a single literal character.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct DirectoryName
    {
        #region "Root - Work History (Not Updated)"

        public const string Elvobex = @"Elvobex 8";

        public const string ElvobexUserConfigs = @"Elvobex_GmbH";

        /// <summary>
        /// The unsuffixed names hold the German text: Repositories equals RepositoriesDe, as do
        /// Projects, OfflineProjects and FilePool with their De variants.
        /// </summary>
        public const string Repositories = @"Projektspeicher";
        public const string RepositoriesDe = @"Projektspeicher";
        public const string RepositoriesEn = @"Repositories";


        public const string Projects = @"Projekte";
        public const string ProjectsDe = @"Projekte";
        public const string ProjectsEn = @"Projects";

        public const string OfflineProjects = @"Offline-Projekte";
        public const string OfflineProjectsDe = @"Offline-Projekte";
        public const string OfflineProjectsEn = @"Offline-Projects";

        public const string FilePool = @"Eingang";
        public const string FilePoolDe = @"Eingang";
        public const string FilePoolEn = @"FilePool";

        public const string AttachmentPool = @"AttachmentPool";
        public const string Updates = @"Updates";
        public const string License = @"License";

        /// <summary>
        /// Contains the non-ASCII ö, so file system and encoding handling must keep it intact.
        /// </summary>
        public const string DefaultTagsProjectNameDe = @"SchlagwörterAkte";
        public const string DefaultTextTemplatesProjectNameDe = @"Text-Vorlagen";

        public const string DefaultTagsProjectNameEn = @"TagsFile";
        public const string DefaultTextTemplatesProjectNameEn = @"Text-Templates";

        public const string Help = @"Help";
        public const string Dictionaries = @"Dictionaries";

        /// <summary>
        /// Points to Elvobex\Config, not the Elvobex 8 folder that the current paths below use.
        /// </summary>
        public const string Config7 = @"Elvobex\Config";
        #endregion

        #region "Files - Current"
        /// <summary>
        /// Each path here repeats the literal Elvobex 8 text rather than building on the Elvobex
        /// constant, so changing Elvobex alone leaves these paths unchanged.
        /// </summary>
        public const string Config = @"Elvobex 8\Config";
        public const string ShellConfig = @"Elvobex 8\Shell";
        public const string Logging = @"Elvobex 8\Logs";
        public const string SpellChecking = @"Elvobex 8\SpellChecking";
        public const string Files = @"Elvobex 8\Files";

        /// <summary>
        /// Six window layout folders sit under ShellConfig, one for each combination of standard,
        /// Esta or embedded with or without BasicMode.
        /// </summary>
        public const string WindowLayouts = @"Elvobex 8\Shell\WindowLayouts";
        public const string WindowLayoutsBasicMode = @"Elvobex 8\Shell\WindowLayoutsBasicMode";
        public const string WindowLayoutsEsta = @"Elvobex 8\Shell\WindowLayoutsEsta";
        public const string WindowLayoutsEstaBasicMode = @"Elvobex 8\Shell\WindowLayoutsEstaBasicMode";
        public const string WindowLayoutsEmbedded = @"Elvobex 8\Shell\WindowLayoutsEmbedded";
        public const string WindowLayoutsEmbeddedBasicMode = @"Elvobex 8\Shell\WindowLayoutsEmbeddedBasicMode";

        public const string ProjectConfig = @"Elvobex 8\ProjectConfig";

        public const string CategoryImages = @"Elvobex 8\Images\Category";
        public const string StatusImages = @"Elvobex 8\Images\Status";
        public const string FileSourceImages = @"Elvobex 8\Images\FileSource";
        public const string ExportTemplates = @"Elvobex 8\Vorlagen\Export";

        public const string Manuals = @"Elvobex 8\Dokumentation";
        public const string CommonFulltextSearchFiles = @"Elvobex 8\FulltextSearch";
        #endregion

        #region Project Directories

        // Used for SignalR
        public const string DummyProjectConfig = @"Elvobex 8\Projects\Dummy";

        // German
        public const string DataFolderDe = "_Daten";
        /// <summary>
        /// German and English project folder names come in matching pairs with a leading
        /// underscore; DownloadFolder and UploadFolder keep the same text in both languages.
        /// </summary>
        public const string FulltextIndexFolderDe = "_Volltextindex";
        public const string FilestoreDownloadFolderDe = "_Arbeitsbereich";
        public const string FilestoreFilesystemFolderDe = "_Dateien";
        public const string ProjectsFolderDe = "_Projekte";
        public const string FilePoolFolderDe = "_Eingang";
        public const string DownloadFolderDe = "_Download";
        public const string UploadFolderDe = "_Upload";

        // English
        public const string DataFolderEn = "_Data";
        public const string FulltextIndexFolderEn = "_Fulltextindex";
        public const string FilestoreDownloadFolderEn = "_Workspace";
        public const string FilestoreFilesystemFolderEn = "_Files";
        public const string ProjectsFolderEn = "_Projects";
        public const string FilePoolFolderEn = "_FilePool";
        public const string DownloadFolderEn = "_Download";
        public const string UploadFolderEn = "_Upload";



        // Generic
        public const string AutoFolder = "_Auto";
        /// <summary>
        /// AutoFolder and InboxFolder have one name for both languages.
        /// </summary>
        public const string InboxFolder = "_Inbox";

        /// <summary>
        /// Same text as DataFolderEn.
        /// </summary>
        public const string SingleProjectDataFolder = @"_Data";

        // To migrate
        public const string Download = @"_Download";
        /// <summary>
        /// Download and Upload repeat the text of DownloadFolderDe and UploadFolderDe.
        /// </summary>
        public const string Upload = @"_Upload";
        public const string Clipboard = @"_NfClipboard";
        #endregion

    }
}
