namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents several const names for directories.
    /// </summary>
    public struct DirectoryName
    {
        /// <summary>
        /// Unchanged since NF7.
        /// </summary>
        public const string Elvobex = @"Elvobex 8";

        /// <summary>
        /// Allows for Unicode and whitespace in user profile path.
        /// </summary>
        public const string ElvobexUserConfigs = @"Elvobex_GmbH";

        /// <summary>
        /// German name. it is possible to change the default by registry setting at any time.
        /// </summary>
        public const string Repositories = @"Projektspeicher";

        /// <summary>
        /// German name.
        /// </summary>
        public const string RepositoriesDe = @"Projektspeicher";

        /// <summary>
        /// English name.
        /// </summary>
        public const string RepositoriesEn = "Repositories";

        /// <summary>
        /// German name. it is possible to change the default by registry setting at any time.
        /// </summary>
        public const string Projects = @"Projekte";

        /// <summary>
        /// German name.
        /// </summary>
        public const string ProjectsDe = "Projekte";

        /// <summary>
        /// English name.
        /// </summary>
        public const string ProjectsEn = "Projects";

        /// <summary>
        /// German name. it is possible to change the default by registry setting at any time.
        /// </summary>
        public const string OfflineProjects = @"Offline-Projekte";

        /// <summary>
        /// German name.
        /// </summary>
        public const string OfflineProjectsDe = "Offline-Projekte";

        /// <summary>
        /// English name.
        /// </summary>
        public const string OfflineProjectsEn = "Offline-Projects";

        /// <summary>
        /// German name. it is possible to change the default by registry setting at any time.
        /// </summary>
        public const string FilePool = @"Eingang";

        /// <summary>
        /// German name.
        /// </summary>
        public const string FilePoolDe = @"Eingang";

        /// <summary>
        /// English name.
        /// </summary>
        public const string FilePoolEn = "FilePool";

        /// <summary>
        /// Name of the attachment pool.
        /// </summary>
        public const string AttachmentPool = "AttachmentPool";

        /// <summary>
        /// Name of the subfolder containing the updates.
        /// </summary>
        public const string Updates = "Updates";

        /// <summary>
        /// Name of the subfolder containing the license files.
        /// </summary>
        public const string License = "License";

        /// <summary>
        /// Default name for tags in German.
        /// </summary>
        public const string DefaultTagsProjectNameDe = "SchlagwörterAkte";
       
        /// <summary>
        /// Default name for text templates in German.
        /// </summary>
        public const string DefaultTextTemplatesProjectNameDe = "Text-Vorlagen";

        /// <summary>
        /// Default name for tags in English.
        /// </summary>
        public const string DefaultTagsProjectNameEn = "TagsFile";

        /// <summary>
        /// Default name for text templates in English.
        /// </summary>
        public const string DefaultTextTemplatesProjectNameEn = "Text-Templates";

        /// <summary>
        /// Name.
        /// </summary>
        public const string Help = "Help";

        /// <summary>
        /// Folder with ISpell dictionaries.
        /// </summary>
        public const string Dictionaries = "Dictionaries";

        /// <summary>
        /// NF7 folder.
        /// </summary>
        public const string Config7 = @"Elvobex\Config";

        /// <summary>
        /// Elvobex user config folder, no changes since NF7.
        /// </summary>
        public const string Config = @"Elvobex 8\Config";

        /// <summary>
        /// Elvobex user shell config folder - use NF101 storage for window sizes, sorting settings and checkbox item states in the shell.
        /// </summary>
        public const string ShellConfig = @"Elvobex 8\Shell";

        /// <summary>
        /// Elvobex event and trace logs.
        /// </summary>
        public const string Logging = @"Elvobex 8\Logs";

        /// <summary>
        /// Elvobex user config folder, no changes since NF7.
        /// </summary>
        public const string SpellChecking = @"Elvobex 8\SpellChecking";

        /// <summary>
        /// Elvobex user config folder, no changes since NF7.
        /// </summary>
        public const string Files = @"Elvobex 8\Files";

        /// <summary>
        /// Elvobex user Window layout config folder - use NF101 storage for window sizes, sorting settings and checkbox item states in the shell.
        /// </summary>
        public const string WindowLayouts = @"Elvobex 8\Shell\WindowLayouts";

        /// <summary>
        /// Elvobex user Window layout config folder - use NF101 storage for window sizes, sorting settings and checkbox item states in the shell.
        /// </summary>
        public const string WindowLayoutsBasicMode = @"Elvobex 8\Shell\WindowLayoutsBasicMode";

        /// <summary>
        /// Elvobex user Window layout config folder - use NF101 storage for window sizes, sorting settings and checkbox item states in the ESTA.
        /// </summary>
        public const string WindowLayoutsEsta = @"Elvobex 8\Shell\WindowLayoutsEsta";

        /// <summary>
        /// Elvobex user Window layout config folder - use NF101 storage for window sizes, sorting settings and checkbox item states in the ESTA (BasicMode).
        /// </summary>
        public const string WindowLayoutsEstaBasicMode = @"Elvobex 8\Shell\WindowLayoutsEstaBasicMode";
        
        /// <summary>
        /// Elvobex user Window layout config folder - use NF101 storage for window sizes, sorting settings and checkbox item states in embedded.
        /// </summary>
        public const string WindowLayoutsEmbedded = @"Elvobex 8\Shell\WindowLayoutsEmbedded";

        /// <summary>
        /// Elvobex user Window layout config folder - use NF101 storage for window sizes, sorting settings and checkbox item states in embedded (BasicMode).
        /// </summary>
        public const string WindowLayoutsEmbeddedBasicMode = @"Elvobex 8\Shell\WindowLayoutsEmbeddedBasicMode";
        
        /// <summary>
        /// Project config folder, NF8 only.
        /// </summary>
        public const string ProjectConfig = @"Elvobex 8\ProjectConfig";

        /// <summary>
        /// Images folder, NF8 only.
        /// </summary>
        public const string CategoryImages = @"Elvobex 8\Images\Category";

        /// <summary>
        /// Images folder, NF8 only.
        /// </summary>
        public const string StatusImages = @"Elvobex 8\Images\Status";

        /// <summary>
        /// Images folder, NF8 only.
        /// </summary>
        public const string FileSourceImages = @"Elvobex 8\Images\FileSource";

        /// <summary>
        /// Export templates, NF8 only.
        /// </summary>
        public const string ExportTemplates = @"Elvobex 8\Vorlagen\Export";

        /// <summary>
        /// Where to store the html manual for F1 in application.
        /// </summary>
        public const string Manuals = @"Elvobex 8\Dokumentation";

        /// <summary>
        /// Name of folder for Lucene text indexes for full text search across all  repositories. See project name, too.
        /// </summary>
        public const string CommonFulltextSearchFiles = @"Elvobex 8\FulltextSearch";

        /// <summary>
        /// Config switches for a default single project.
        /// </summary>
        public const string DummyProjectConfig = @"Elvobex 8\Projects\Dummy";

        /// <summary>
        /// Name of the subfolder ">repository>\_Daten".
        /// </summary>
        public const string DataFolderDe = "_Daten";

        /// <summary>
        /// Name of the subfolder ">repository>\_Volltextindex".
        /// </summary>
        public const string FulltextIndexFolderDe = "_Volltextindex";

        /// <summary>
        /// Name of the subfolder ">repository>\_Arbeitsbereich".
        /// </summary>
        public const string FilestoreDownloadFolderDe = "_Arbeitsbereich";

        /// <summary>
        /// Name of the subfolder ">repository>\_Dateien".
        /// </summary>
        public const string FilestoreFilesystemFolderDe = "_Dateien";

        /// <summary>
        /// Name of the subfolder ">repository>\_Projekte".
        /// </summary>
        public const string ProjectsFolderDe = "_Projekte";

        /// <summary>
        /// Name of the subfolder ">repository>\_Eingang".
        /// </summary>
        public const string FilePoolFolderDe = "_Eingang";

        /// <summary>
        /// Name of the subfolder ">repository>\_Download".
        /// </summary>
        public const string DownloadFolderDe = "_Download";

        /// <summary>
        /// Name of the subfolder ">repository>\_Upload".
        /// </summary>
        public const string UploadFolderDe = "_Upload";

        /// <summary>
        /// Name of the subfolder ">repository>\_Data".
        /// </summary>
        public const string DataFolderEn = "_Data";

        /// <summary>
        /// Name of the subfolder ">repository>\_Fulltextindex".
        /// </summary>
        public const string FulltextIndexFolderEn = "_Fulltextindex";

        /// <summary>
        /// Name of the subfolder ">repository>\_Workspace".
        /// </summary>
        public const string FilestoreDownloadFolderEn = "_Workspace";

        /// <summary>
        /// Name of the subfolder ">repository>\_Files".
        /// </summary>
        public const string FilestoreFilesystemFolderEn = "_Files";

        /// <summary>
        /// Name of the subfolder ">repository>\_Projects".
        /// </summary>
        public const string ProjectsFolderEn = "_Projects";

        /// <summary>
        /// Name of the subfolder ">repository>\_FilePool".
        /// </summary>
        public const string FilePoolFolderEn = "_FilePool";

        /// <summary>
        /// Name of the subfolder ">repository>\_Download".
        /// </summary>
        public const string DownloadFolderEn = "_Download";

        /// <summary>
        /// Name of the subfolder ">repository>\_Upload".
        /// </summary>
        public const string UploadFolderEn = "_Upload";

        /// <summary>
        /// Name of the subfolder ">repository>\_Auto".
        /// </summary>
        public const string AutoFolder = "_Auto";


        /// <summary>
        /// Name of the subfolder ">repository>\_Inbox".
        /// </summary>
        public const string InboxFolder = "_Inbox";

        /// <summary>
        /// Name of the dataFolder in single project stores.
        /// </summary>
        public const string SingleProjectDataFolder = "_Data";

        /// <summary>
        /// Name of a slash-located folder for cloud services.
        /// </summary>
        public const string Download = "_Download";

        /// <summary>
        /// Name of a slash-located folder for cloud services.
        /// </summary>
        public const string Upload = "_Upload";

        /// <summary>
        /// Named clipboard directory
        /// </summary>
        public const string Clipboard = "_NfClipboard";
    }
}
