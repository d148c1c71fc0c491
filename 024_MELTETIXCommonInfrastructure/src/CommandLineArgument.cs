/*
 * Names command-line switches as lowercase text. A first group covers COM registration and
 * embedding, plugins, tracing, the splash screen, culture and export IDs. The later switches cover
 * module selection, dialog suppression, import options, batch import, export and migration, forced
 * editions and licences, and run modes.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct CommandLineArgument
    {
        // Old from 7

        public const string RegisterComServer = "regserver";
        public const string ActivatePlugins = "pluginson";
        public const string DeactivatePlugins = "pluginsoff";
        public const string PdfViewerOutOfBand = "outofband";
        public const string Trace = "trace";
        public const string NoSplash = "nosplash";
        public const string ComEmbedding = "embedding";
        public const string ComAutomation = "automation";
        public const string Culture = "culture";
        public const string CultureGui = "culturegui";
        public const string MultiInstance = "multiinstance";
        public const string Nf6 = "nf6";
        public const string ExtendedLogging = "extendedlogging";
        public const string ExportWithNewIds = "exportwithnewids";

        // New for 8
        public const string SuppressModules = "suppressmodules";
        /// <summary>
        /// Three viewer module switches: none, the new one, or the old one.
        /// </summary>
        public const string NoViewerModule = "noviewermodule";
        public const string NewViewerModule = "newviewermodule";
        public const string OldViewerModule = "oldviewermodule";
        /// <summary>
        /// Message dialogs and yes/no dialogs have separate suppression switches.
        /// </summary>
        public const string SuppressMsgDialogs = "suppressmsgdialogs";
        public const string SuppressYnDialogs = "suppressyndialogs";
        public const string SuppressOpenProject = "suppressopenproject";

        /// <summary>
        /// The switches from here to ImportAndExit all start with import, followed by the option
        /// they name.
        /// </summary>
        public const string ImportToFile = "importtofile";
        public const string ImportToService = "importtoservice";
        public const string ImportToRepository = "importtorepository";
        public const string ImportFilesInFilesystem = "importfilesinfilesystem";
        public const string ImportDeleteSource = "importdeletesource";
        public const string ImportProjectName = "importprojectname";
        public const string ImportAndExit = "importandexit";
        
        public const string BatchImportNfx = "batchimportnfx";

        public const string BatchExportNfx = "batchexportnfx";

        public const string BatchNfdatMigration = "batchnfdatmigration";

        /// <summary>
        /// The six Force switches each name one edition or licence kind.
        /// </summary>
        public const string ForceBasicEdition = "forcebasicedition";
        public const string ForceProfessionalEdition = "forcprofessionaledition";
        public const string ForceEnterpriseEdition = "forceenterpriseedition";
        public const string ForceEFileLightLicense = "forceefilelightlicense";
        public const string ForceEFileFullLicense = "forceefilefulllightlicense";
        public const string ForceViewerLicense = "forceviewerlicense";

        public const string ReaderMode = "readermode";
        public const string RemoteControlled = "remotecontrolled";

        public const string PreRelease = "prerelease";
    }
}
