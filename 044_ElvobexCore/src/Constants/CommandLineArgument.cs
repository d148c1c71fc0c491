using System.Linq;

namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents a strutz with all accepted command line arguments.
    /// </summary>
    public struct CommandLineArgument
    {
        /// <summary>
        /// Register COM server
        /// </summary>
        public const string RegisterComServer = "regserver";

        /// <summary>
        /// De/Activate plugins
        /// </summary>
        public const string ActivatePlugins = "pluginson";

        /// <summary>
        /// De/Activate plugins
        /// </summary>
        public const string DeactivatePlugins = "pluginsoff";

        /// <summary>
        /// PDF-Viewer out of band
        /// </summary>
        public const string PdfViewerOutOfBand = "outofband";

        /// <summary>
        /// switch logging to 'verbose'
        /// </summary>
        public const string Trace = "trace";

        /// <summary>
        /// No splash screen on project load
        /// </summary>
        public const string NoSplash = "nosplash";

        /// <summary>
        /// Embedded COM object
        /// </summary>
        public const string ComEmbedding = "embedding";

        /// <summary>
        /// Automation mode
        /// </summary>
        public const string ComAutomation = "automation";

        /// <summary>
        /// Set CurrentUICulture to the given culture name, format like 'de-DE'
        /// </summary>
        public const string Culture = "culture";

        /// <summary>
        /// Set CurrentCulture per GUI language setting to the given culture name, format like 'de-DE'
        /// </summary>
        public const string CultureGui = "culturegui";

        /// <summary>
        /// Allow Multiple Instances of the application
        /// </summary>
        public const string MultiInstance = "multiinstance";

        /// <summary>
        /// Forces the NF6 application to be used.
        /// </summary>
        public const string Nf6 = "nf6";

        /// <summary>
        /// Enable extended logging/tracing for testing/debugging purpose.
        /// </summary>
        public const string ExtendedLogging = "extendedlogging";

		/// <summary>
		/// Exports all ids again and generates a new binary and export file.
		/// </summary>
        public const string ExportWithNewIds = "exportwithnewids";

        /// <summary>
        /// Suppress loading of all Pdfix modules by SDKM module loader.
        /// </summary>
        public const string SuppressModules = "suppressmodules";

        /// <summary>
        /// Dont load viewer module at all.
        /// </summary>
        public const string NoViewerModule = "noviewermodule";

        /// <summary>
        /// Load viewer module according to application settings.
        /// </summary>
        public const string NewViewerModule = "newviewermodule";

        /// <summary>
        /// Load viewer module according to specified settings.
        /// </summary>
        public const string OldViewerModule = "oldviewermodule";

        /// <summary>
        /// Suppress message dialogs from being displayed.
        /// </summary>
        public const string SuppressMsgDialogs = "suppressmsgdialogs";

        /// <summary>
        /// Suppress Yes-No-dialogs from being displayed.
        /// </summary>
        public const string SuppressYnDialogs = "suppressyndialogs";

        /// <summary>
        /// Will close all project repositorys already opened in session.
        /// </summary>
        public const string SuppressOpenProject = "suppressopenproject";

        /// <summary>
        /// Import a file (nfx, njx or browse start folder) to a file store.
        /// </summary>
        public const string ImportToFile = "importtofile";

        /// <summary>
        /// Import a file (nfx, njx or browse start folder) to a service store.
        /// </summary>
        public const string ImportToService = "importtoservice";

        /// <summary>
        /// Import a file (nfx, njx or browse start folder) to db on service.
        /// </summary>
        public const string ImportToRepository = "importtorepository";

        /// <summary>
        /// Import all the files in a folder.
        /// </summary>
        public const string ImportFilesInFilesystem = "importfilesinfilesystem";

        /// <summary>
        /// Delete the file or folder once imported.
        /// </summary>
        public const string ImportDeleteSource = "importdeletesource";

        /// <summary>
        /// A Elvobex project name may be specified.
        /// </summary>
        public const string ImportProjectName = "importprojectname";

        /// <summary>
        /// Import and exit the application - used once with the windows installer.
        /// </summary>
        public const string ImportAndExit = "importandexit";

        /// <summary>
        /// Batch import nfx files from the provided source folder.
        /// </summary>
        public const string BatchImportNfx = "batchimportnfx";

        /// <summary>
        /// Batch export nvx files from the provided source folder to the provided target folder.
        /// </summary>
        public const string BatchExportNfx = "batchexportnfx";

        /// <summary>
        /// Batch import nvx files from the provided source folder and migrate to nfdat file and export it.
        /// </summary>
        public const string BatchNfdatMigration = "batchnfdatmigration";

        /// <summary>
        /// Force Basic Edition.
        /// </summary>
        public const string ForceBasicEdition = "forcebasicedition";

        /// <summary>
        /// Force Professional Edition.
        /// </summary>
        public const string ForceProfessionalEdition = "forcprofessionaledition";

        /// <summary>
        /// Force Enterprise Edition.
        /// </summary>
        public const string ForceEnterpriseEdition = "forceenterpriseedition";

        /// <summary>
        /// Force EFile_Light license.
        /// </summary>
        public const string ForceEFileLightLicense = "forceefilelightlicense";

        /// <summary>
        /// Force EFile_Full license.
        /// </summary>
        public const string ForceEFileFullLicense = "forceefilefulllightlicense";

        /// <summary>
        /// Force Viewer license.
        /// </summary>
        public const string ForceViewerLicense = "forceviewerlicense";

        /// <summary>
        /// Open project in reader mode.
        /// </summary>
        public const string ReaderMode = "readermode";
        
        /// <summary>
        /// Pre-release (testing issues).
        /// </summary>
        public const string PreRelease = "prerelease";

        /// <summary>
        /// Launched by remote control.
        /// </summary>
        public const string RemoteControlled = "remotecontrolled";
    }
    
}
