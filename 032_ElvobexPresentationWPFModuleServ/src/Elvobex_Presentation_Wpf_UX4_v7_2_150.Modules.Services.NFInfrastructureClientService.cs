/*
 * Acts on how the application was launched and supplies file-type names and icons for display.
 * ExecuteCmdLineParameters reads launch state kept on the class (LaunchedByUri, the hyperlink
 * fields and the Command* import options). It may refuse to act when NFIntegrationContext.ESTA is
 * set and the service is not RemoteControlled, and otherwise hands work to other modules by
 * publishing Prism events such as NFOpenProjectAsFileEvent, NFExecuteImportEvent,
 * NFShowImportWizardEvent or NFShutDownEvent. A launched license file goes through
 * InstallLicenseFile, which copies it into a fixed folder under CommonApplicationData and retries
 * when the old file is locked. The icon and type-string lookups share lazily filled caches keyed
 * by the lowercased extension, and FillFileTypeCache fills the type-string cache ahead of time by
 * walking a folder tree.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Elvobex.Presentation.WPF.Infrastructure;
using ZetaLongPaths;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using System.Windows.Media;
using Elvobex.Tools;
using System.IO;
using System.Collections;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Input;
using System.Windows;

namespace Elvobex.Presentation.WPF.Module.Services
{
    public partial class NFInfrastructureClientService :
            NotificationObject,
            INFInfrastructureClientService,
            IDisposable
    {
        #region Execute command line parameters

        /// <summary>
        /// Checks the launch sources in a fixed order: the integration guard first, then
        /// LaunchedByUri (a file, chosen by extension, or a folder), and only when no URI is set, a
        /// hyperlink file or hyperlink text. Only one of these paths acts per call. If the URI
        /// names neither an existing file nor an existing folder, nothing happens.
        /// </summary>
        public void ExecuteCmdLineParameters()
        {
            // With the integration flag set, running without remote control and without an active
            // project is not allowed, so the application is told to shut down. Because this branch
            // returns, every later ESTA check in this method runs with
            // ActiveOpenStructureItemViewModel non-null. The refusal messages below rely on that
            // when they read its project title and repository.
            if(NFIntegrationContext.ESTA &&
                !RemoteControlled &&
                    ActiveOpenStructureItemViewModel == null)
            {
                // BeginInvoke(...).Wait() runs the dialog on the UI dispatcher and blocks this
                // thread until it has finished, so the shutdown event below is published only
                // after the user has closed the message.
                GetUiDispatcher().BeginInvoke(
                    new Action(() =>
                    {
                        // Clears any busy cursor so the normal pointer shows over the message box.
                        // It is not restored, because the application is about to shut down.
                        Mouse.OverrideCursor = null;
                        ShowMessageBox("Auf Grund der EStA- bzw. GER-Umfang-Integration ist der Betrieb des Elvobex Managers unter Umgehung von EStA bzw. GER-Umfang nicht erlaubt.\n\nDer Elvobex Manager wird daher wieder beendet.",
                                       "EStA und GER-Umfang Integration",
                                       NFMessageBoxButton.OK,
                                       NFMessageBoxImage.Exclamation);
                    }), null).Wait();
                // Shutdown is requested with exit code OK, so a refused start is not reported as a
                // failure through the process exit code.
                EventAggregator.GetEvent<NFShutDownEvent>().Publish(NFProcessExitCode.OK);
                return; // don't do anything else
            }

            // A launch URI takes precedence: when it is set, the hyperlink fields are not read at
            // all.
            if(!String.IsNullOrWhiteSpace(LaunchedByUri))
            {
                // The handler only rethrows, so any exception raised while preparing an open or an
                // import, such as from a Guid parse below, reaches the caller unchanged.
                try
                {
                    // An existing file is handled according to its extension. Extensions not
                    // listed in the switch fall through and do nothing.
                    if(ZlpIOHelper.FileExists(LaunchedByUri))
                    {
                        ZlpFileInfo FI = new ZlpFileInfo(LaunchedByUri);
                        FI.Refresh();
                        // The extension is lowercased, so 'Project.NFDAT' and 'project.nfdat' take
                        // the same branch.
                        switch(FI.Extension.ToLower())
                        {
                            #region Installation of license file

                            case ".nf7lic":
                            {
                                // The license is installed with a success message. The bool result
                                // is not used here, because InstallLicenseFile reports its own
                                // errors through message boxes.
                                InstallLicenseFile(LaunchedByUri, true);
                                break;
                            }

                            #endregion

                            #region Import of project file

                            case ".nfdat":
                            {
                                bool AllowOpenProject = true;

                                // Opening another project file is refused under the integration
                                // flag unless the service is remote controlled. The user sees the
                                // current project's title and repository connection string next to
                                // the refused path, and no event is published.
                                if(NFIntegrationContext.ESTA &&
                                    !RemoteControlled)
                                {
                                    AllowOpenProject = false;

                                    GetUiDispatcher().BeginInvoke(
                                        new Action(() =>
                                        {
                                            // The current override cursor is saved and restored
                                            // after the dialog, so a busy cursor set by the caller
                                            // is still there after the message.
                                            Cursor SaveCursor = Mouse.OverrideCursor;

                                            Mouse.OverrideCursor = null;

                                            string Message = string.Format("Auf Grund der EStA- bzw. GER-Umfang-Integration ist das Öffnen eines anderen bzw. zusätzlichen Projektes unter Umgehung von EStA bzw. GER-Umfang nicht erlaubt.\n\nAktuelles Projekt: {0}\nProjektdatei: {1}\n\nZu öffnende Projektdatei: {2}",
                                                                           ActiveOpenStructureItemViewModel.Project.Title,
                                                                           ActiveOpenStructureItemViewModel.Repository.ConnectionStringRepository,
                                                                           LaunchedByUri);

                                            ShowMessageBox(Message,
                                                           "EStA und GER-Umfang Integration",
                                                           NFMessageBoxButton.OK,
                                                           NFMessageBoxImage.Exclamation);

                                            Mouse.OverrideCursor = SaveCursor;
                                        }), null).Wait();
                                }

                                if(AllowOpenProject)
                                {
                                    // Opening is left to whichever module handles
                                    // NFOpenProjectAsFileEvent. The path is passed exactly as it
                                    // was given.
                                    EventAggregator.GetEvent<NFOpenProjectAsFileEvent>().Publish(LaunchedByUri);
                                }

                                break;
                            }

                            #endregion

                            #region Import of Elvobex 5 project file

                            // A project file of the older format is migrated through the import
                            // pipeline. The same integration check as in the previous branch runs
                            // first, with migration wording in the message.
                            case ".nf5":
                            {
                                bool AllowOpenProject = true;

                                if(NFIntegrationContext.ESTA &&
                                    !RemoteControlled)
                                {
                                    AllowOpenProject = false;

                                    GetUiDispatcher().BeginInvoke(
                                        new Action(() =>
                                        {
                                            Cursor SaveCursor = Mouse.OverrideCursor;

                                            Mouse.OverrideCursor = null;

                                            string Message = string.Format("Auf Grund der EStA- bzw. GER-Umfang-Integration ist die Migration eines anderen bzw. zusätzlichen NF5-Projektes unter Umgehung von EStA bzw. GER-Umfang nicht erlaubt.\n\nAktuelles Projekt: {0}\nProjektdatei: {1}\n\nZu migrierende Projektdatei: {2}",
                                                                           ActiveOpenStructureItemViewModel.Project.Title,
                                                                           ActiveOpenStructureItemViewModel.Repository.ConnectionStringRepository,
                                                                           LaunchedByUri);

                                            ShowMessageBox(Message,
                                                           "EStA und GER-Umfang Integration",
                                                           NFMessageBoxButton.OK,
                                                           NFMessageBoxImage.Exclamation);

                                            Mouse.OverrideCursor = SaveCursor;
                                        }), null).Wait();
                                }

                                if(AllowOpenProject)
                                {
                                    // When a command-line import target is chosen, the import runs
                                    // directly with a full definition. Otherwise the import wizard
                                    // opens with only the source, title and engine prefilled. When
                                    // both target flags are set, the file target wins because it
                                    // is tested first.
                                    if(CommandImportToFile || CommandImportToRepository)
                                    {
                                        string TargetFilename = "";
                                        string BasePath = "";
                                        if(CommandImportToFile)
                                        {
                                            if(String.IsNullOrWhiteSpace(CommandImportTargetName))
                                            {
                                                // Without an explicit target, the new project file
                                                // is placed beside the source under the same base
                                                // name. Example: 'C:\In\Plant.nf5' gives the target
                                                // 'C:\In\Plant.nfdat' and the files base path
                                                // 'C:\In'.
                                                TargetFilename = ZlpPathHelper.Combine(FI.DirectoryName, ZlpPathHelper.GetFileNameWithoutExtension(LaunchedByUri) + ".nfdat");
                                                BasePath = FI.DirectoryName;
                                            }
                                            else
                                            {
                                                // An explicit target is used exactly as given as the
                                                // project file name, and only its folder becomes the
                                                // files base path.
                                                ZlpFileInfo X = new ZlpFileInfo(CommandImportTargetName);
                                                X.Refresh();
                                                TargetFilename = CommandImportTargetName;
                                                BasePath = X.DirectoryName;
                                            }
                                        }
                                        else if(CommandImportToRepository)
                                        {
                                            // CommandImportTargetName must hold a Guid string
                                            // here. new Guid throws on null or a badly formed
                                            // value, and that exception leaves the method through
                                            // the rethrowing handler. If AccessibleRepositorys is
                                            // empty, the lambda never runs, so even a bad value
                                            // just ends in the silent return below.
                                            NFRepository Repository = AccessibleRepositorys.FirstOrDefault(n => n.Id == new Guid(CommandImportTargetName));
                                            if(Repository == null)
                                            {
                                                // An unknown repository id ends the whole method
                                                // silently: nothing is imported and no message is
                                                // shown.
                                                return;
                                            }
                                            else
                                            {
                                                // An explicit CommandImportFilesBasePath wins.
                                                // Otherwise files go into a subfolder named after
                                                // the source file. Example: ProjectFilesBasePath
                                                // 'D:\Files' and the source 'Plant.nf5' give
                                                // 'D:\Files\Plant'.
                                                if(!string.IsNullOrWhiteSpace(CommandImportFilesBasePath))
                                                    BasePath = CommandImportFilesBasePath;
                                                else
                                                    BasePath = ZlpPathHelper.Combine(Repository.ProjectFilesBasePath, ZlpPathHelper.GetFileNameWithoutExtension(LaunchedByUri));
                                            }
                                        }
                                        else
                                            return;

                                        // File storage is either in the file system or in the
                                        // repository store, never both, because
                                        // FileStoreFilesystem and FileStoreElvobex are exact
                                        // negations of each other. A file target always forces
                                        // file-system storage. EnginePostfix falls back to
                                        // '$Localhost' unless an engine was requested, and the
                                        // title falls back to the source file name without its
                                        // extension.
                                        NFImportDefinition Def = new NFImportDefinition
                                                                 {
                                                                     CreateNewGuids = true,
                                                                     CreateNewProject = true,
                                                                     DeleteSourceAfterImport = CommandImportDeleteSource,
                                                                     FilesBasePath = BasePath,
                                                                     FileStoreFilesystem = CommandImportToFile || CommandImportFilesInFilesystem,
                                                                     FileStoreElvobex = !CommandImportToFile && !CommandImportFilesInFilesystem,
                                                                     ImportSource = NFImportSource.HTTPNF6Project,
                                                                     ProjectFilename = TargetFilename,
                                                                     ProjectTitle = String.IsNullOrWhiteSpace(CommandImportProjectName) ? ZlpPathHelper.GetFileNameWithoutExtension(LaunchedByUri) : CommandImportProjectName,
                                                                     EnginePostfix = CommandImportToEngine ? CommandImportEnginePostfix : "$Localhost",
                                                                     RepositoryGuid = (CommandImportToRepository ? new Guid(CommandImportTargetName) : Guid.Empty),
                                                                     SourceUri = LaunchedByUri,
                                                                     SaveInFilesystem = CommandImportToFile,
                                                                     SaveInRepository = CommandImportToRepository,
                                                                     Silent = false,
                                                                     WithFiles = true,
                                                                     WithGui = true,
                                                                     SuppressMsgDialogs = CommandSuppressMsgDialogs,
                                                                     SuppressYnDialogs = CommandSuppressYnDialogs,
                                                                     OpenProject = !CommandSuppressOpenProject,
                                                                     ExitAfterImport = CommandImportAndExit
                                                                 };
                                        // The definition goes to the import handler through the
                                        // event, and the outcome is not checked here.
                                        EventAggregator.GetEvent<NFExecuteImportEvent>().Publish(Def);
                                    }
                                    else
                                    {
                                        // Wizard path: only these fields are prefilled, and the
                                        // user supplies the rest in the wizard. The title and
                                        // engine still follow CommandImportProjectName and
                                        // CommandImportToEngine.
                                        NFImportDefinition Def = new NFImportDefinition
                                                                 {
                                                                     CreateNewGuids = true,
                                                                     CreateNewProject = true,
                                                                     ImportSource = NFImportSource.HTTPNF6Project,
                                                                     SourceUri = LaunchedByUri,
                                                                     ProjectTitle = String.IsNullOrWhiteSpace(CommandImportProjectName) ? ZlpPathHelper.GetFileNameWithoutExtension(LaunchedByUri) : CommandImportProjectName,
                                                                     EnginePostfix = CommandImportToEngine ? CommandImportEnginePostfix : "$Localhost"
                                                                 };
                                        EventAggregator.GetEvent<NFShowImportWizardEvent>().Publish(Def);
                                    }
                                }

                                break;
                            }

                            #endregion

                            #region Import of Elvobex Folder project file

                            // A project file of this kind follows the same flow as the migration
                            // branch, including the integration check, but uses its own import
                            // source.
                            case ".nfx":
                            {
                                bool AllowOpenProject = true;

                                if(NFIntegrationContext.ESTA &&
                                    !RemoteControlled)
                                {
                                    AllowOpenProject = false;

                                    GetUiDispatcher().BeginInvoke(
                                        new Action(() =>
                                        {
                                            Cursor SaveCursor = Mouse.OverrideCursor;

                                            Mouse.OverrideCursor = null;

                                            string Message = string.Format("Auf Grund der EStA- bzw. GER-Umfang-Integration ist der Import eines anderen bzw. zusätzlichen Projektes unter Umgehung von EStA bzw. GER-Umfang nicht erlaubt.\n\nAktuelles Projekt: {0}\nProjektdatei: {1}\n\nZu importierende Projektdatei: {2}",
                                                                           ActiveOpenStructureItemViewModel.Project.Title,
                                                                           ActiveOpenStructureItemViewModel.Repository.ConnectionStringRepository,
                                                                           LaunchedByUri);

                                            ShowMessageBox(Message,
                                                           "EStA und GER-Umfang Integration",
                                                           NFMessageBoxButton.OK,
                                                           NFMessageBoxImage.Exclamation);

                                            Mouse.OverrideCursor = SaveCursor;
                                        }), null).Wait();
                                }

                                if(AllowOpenProject)
                                {
                                    // The target file and base path are worked out exactly as in
                                    // the migration branch, including the silent return for an
                                    // unknown repository id.
                                    if(CommandImportToFile || CommandImportToRepository)
                                    {
                                        string TargetFilename = "";
                                        string BasePath = "";
                                        if(CommandImportToFile)
                                        {
                                            if(String.IsNullOrWhiteSpace(CommandImportTargetName))
                                            {
                                                TargetFilename = ZlpPathHelper.Combine(FI.DirectoryName, ZlpPathHelper.GetFileNameWithoutExtension(LaunchedByUri) + ".nfdat");
                                                BasePath = FI.DirectoryName;
                                            }
                                            else
                                            {
                                                ZlpFileInfo X = new ZlpFileInfo(CommandImportTargetName);
                                                X.Refresh();
                                                TargetFilename = CommandImportTargetName;
                                                BasePath = X.DirectoryName;
                                            }
                                        }
                                        else if(CommandImportToRepository)
                                        {
                                            NFRepository Repository = AccessibleRepositorys.FirstOrDefault(n => n.Id == new Guid(CommandImportTargetName));
                                            if(Repository == null)
                                            {
                                                return;
                                            }
                                            else
                                            {
                                                if(!string.IsNullOrWhiteSpace(CommandImportFilesBasePath))
                                                    BasePath = CommandImportFilesBasePath;
                                                else
                                                    BasePath = ZlpPathHelper.Combine(Repository.ProjectFilesBasePath, ZlpPathHelper.GetFileNameWithoutExtension(LaunchedByUri));
                                            }
                                        }
                                        else
                                            return;

                                        // Unlike the migration branch, this definition does not
                                        // set CreateNewGuids, OpenProject or ExitAfterImport.
                                        // Those fields keep NFImportDefinition's defaults, and
                                        // CommandSuppressOpenProject and CommandImportAndExit are
                                        // not applied in this branch.
                                        NFImportDefinition Def = new NFImportDefinition
                                                                 {
                                                                     CreateNewProject = true,
                                                                     DeleteSourceAfterImport = CommandImportDeleteSource,
                                                                     FilesBasePath = BasePath,
                                                                     FileStoreFilesystem = CommandImportToFile || CommandImportFilesInFilesystem,
                                                                     FileStoreElvobex = !CommandImportToFile && !CommandImportFilesInFilesystem,
                                                                     ImportSource = NFImportSource.HTTPElvobexFolder,
                                                                     ProjectFilename = TargetFilename,
                                                                     ProjectTitle = String.IsNullOrWhiteSpace(CommandImportProjectName) ? ZlpPathHelper.GetFileNameWithoutExtension(LaunchedByUri) : CommandImportProjectName,
                                                                     RepositoryGuid = (CommandImportToRepository ? new Guid(CommandImportTargetName) : Guid.Empty),
                                                                     EnginePostfix = CommandImportToEngine ? CommandImportEnginePostfix : "$Localhost",
                                                                     SourceUri = LaunchedByUri,
                                                                     SaveInFilesystem = CommandImportToFile,
                                                                     SaveInRepository = CommandImportToRepository,
                                                                     Silent = false,
                                                                     WithFiles = true,
                                                                     WithGui = true,
                                                                     SuppressMsgDialogs = CommandSuppressMsgDialogs,
                                                                     SuppressYnDialogs = CommandSuppressYnDialogs
                                                                 };
                                        EventAggregator.GetEvent<NFExecuteImportEvent>().Publish(Def);
                                    }
                                    else
                                    {
                                        // The wizard definition here also omits CreateNewGuids,
                                        // which the migration wizard definition sets.
                                        NFImportDefinition Def = new NFImportDefinition
                                                                 {
                                                                     CreateNewProject = true,
                                                                     ImportSource = NFImportSource.HTTPElvobexFolder,
                                                                     SourceUri = LaunchedByUri,
                                                                     ProjectTitle = String.IsNullOrWhiteSpace(CommandImportProjectName) ? ZlpPathHelper.GetFileNameWithoutExtension(LaunchedByUri) : CommandImportProjectName,
                                                                     EnginePostfix = CommandImportToEngine ? CommandImportEnginePostfix : "$Localhost"
                                                                 };
                                        EventAggregator.GetEvent<NFShowImportWizardEvent>().Publish(Def);
                                    }
                                }

                                break;
                            }

                            #endregion
                        }
                    }
                    else if(ZlpIOHelper.DirectoryExists(LaunchedByUri))
                    {
                        // An existing folder is imported from the file system as a new project.
                        // There is no integration check on this path.
                        ZlpDirectoryInfo DI = new ZlpDirectoryInfo(LaunchedByUri);
                        DI.Refresh();

                        if(CommandImportToFile || CommandImportToRepository)
                        {
                            string TargetFilename = "";
                            string BasePath = "";
                            if(CommandImportToFile)
                            {
                                if(String.IsNullOrWhiteSpace(CommandImportTargetName))
                                {
                                    // By default the project file is placed inside the folder
                                    // itself and named after it. Example: 'C:\Data\Site' gives
                                    // 'C:\Data\Site\Site.nfdat' with the base path 'C:\Data\Site'.
                                    TargetFilename = ZlpPathHelper.Combine(DI.FullName, DI.Name + ".nfdat");
                                    BasePath = DI.FullName;
                                }
                                else
                                {
                                    ZlpFileInfo X = new ZlpFileInfo(CommandImportTargetName);
                                    X.Refresh();
                                    TargetFilename = CommandImportTargetName;
                                    BasePath = X.DirectoryName;
                                }
                            }
                            else if(CommandImportToRepository)
                            {
                                // Same Guid parse and silent return for an unknown repository as
                                // in the file branches.
                                NFRepository Repository = AccessibleRepositorys.FirstOrDefault(n => n.Id == new Guid(CommandImportTargetName));
                                if(Repository == null)
                                {
                                    return;
                                }
                                else
                                {
                                    // Without an explicit base path, files go into the
                                    // repository's files base path plus the folder name. Example:
                                    // 'D:\Files' and folder 'Site' give 'D:\Files\Site'.
                                    if(!string.IsNullOrWhiteSpace(CommandImportFilesBasePath))
                                        BasePath = CommandImportFilesBasePath;
                                    else
                                        BasePath = ZlpPathHelper.Combine(Repository.ProjectFilesBasePath, DI.Name);
                                }
                            }
                            else
                                return;

                            // The system service is resolved through the service locator on first
                            // use and kept in the property for later calls. It supplies the
                            // out-of-band setting below.
                            if(SystemService == null)
                                SystemService = ServiceLocator.Current.GetInstance<INFSystemClientService>();

                            // Unlike the file cases, the title defaults to the folder name, and
                            // the folder's files are imported as list items. OutOfBandMode comes
                            // from the 'NewProjectOutOfBandMode' setting, which is false when the
                            // setting is absent.
                            NFImportDefinition Def = new NFImportDefinition
                            {
                                CreateNewGuids = true,
                                CreateNewProject = true,
                                DeleteSourceAfterImport = CommandImportDeleteSource,
                                FilesBasePath = BasePath,
                                FileStoreFilesystem = CommandImportToFile || CommandImportFilesInFilesystem,
                                FileStoreElvobex = !CommandImportToFile && !CommandImportFilesInFilesystem,
                                FilesystemFilesAsListItems = true,
                                FilesystemImportFiles = true,
                                ImportSource = NFImportSource.FileSystem,
                                ProjectFilename = TargetFilename,
                                ProjectTitle = String.IsNullOrWhiteSpace(CommandImportProjectName) ? DI.Name : CommandImportProjectName,
                                RepositoryGuid = (CommandImportToRepository ? new Guid(CommandImportTargetName) : Guid.Empty),
                                EnginePostfix = CommandImportToEngine ? CommandImportEnginePostfix : "$Localhost",
                                SourceUri = LaunchedByUri,
                                SaveInFilesystem = CommandImportToFile,
                                SaveInRepository = CommandImportToRepository,
                                Silent = false,
                                WithFiles = true,
                                WithGui = true,
                                SuppressMsgDialogs = CommandSuppressMsgDialogs,
                                SuppressYnDialogs = CommandSuppressYnDialogs,
                                OutOfBandMode = SystemService.GetBoolSetting("NewProjectOutOfBandMode", false)
                            };
                            EventAggregator.GetEvent<NFExecuteImportEvent>().Publish(Def);
                        }
                        else
                        {
                            // The wizard title comes from GetFileNameWithoutExtension. For a
                            // folder path this is the last path segment with any dot suffix
                            // removed, so it can differ from the DI.Name used in the direct
                            // import.
                            NFImportDefinition Def = new NFImportDefinition
                            {
                                CreateNewGuids = true,
                                CreateNewProject = true,
                                ImportSource = NFImportSource.FileSystem,
                                SourceUri = LaunchedByUri,
                                ProjectTitle = String.IsNullOrWhiteSpace(CommandImportProjectName) ? ZlpPathHelper.GetFileNameWithoutExtension(LaunchedByUri) : CommandImportProjectName,
                                EnginePostfix = CommandImportToEngine ? CommandImportEnginePostfix : "$Localhost"
                            };
                            EventAggregator.GetEvent<NFShowImportWizardEvent>().Publish(Def);
                        }
                    }
                }
                catch(Exception)
                {
                    throw;
                }
            }
            else
            {
                // A hyperlink file is preferred over hyperlink text. The file must exist, and its
                // whole content is read as text and published as the hyperlink.
                if((!String.IsNullOrWhiteSpace(LaunchedByHyperlinkFilename)) &&
                     ZlpIOHelper.FileExists(LaunchedByHyperlinkFilename))
                {
                    EventAggregator.GetEvent<NFExecuteHyperlinkEvent>().Publish(ZlpIOHelper.ReadAllText(LaunchedByHyperlinkFilename));
                }
                else
                {
                    if(!String.IsNullOrWhiteSpace(LaunchedByHyperlink))
                    {
                        // Hyperlink text is used only when no existing hyperlink file was given.
                        // With neither set, the method does nothing.
                        EventAggregator.GetEvent<NFExecuteHyperlinkEvent>().Publish(LaunchedByHyperlink);
                    }
                }
            }
        }

        #endregion

        #region License installation

        /// <summary>
        /// Copies the given file to "Elvobex\License\nf7.license" under CommonApplicationData,
        /// overwriting any previous license. It returns false without a message when the source is
        /// missing or installing is not allowed, and returns false with a message on any I/O
        /// failure.
        /// </summary>
        public bool InstallLicenseFile(string Filename, bool ShowMessage = false)
        {
            string Destination;
            string DestinationFilename;

            if(!ZlpIOHelper.FileExists(Filename))
                return false;

            if(!LicenseInstallAllowed)
                return false;

            try
            {
                #region Create "Elvobex\License" folder

                // The folder is created when it is absent, so the first install on a machine also
                // succeeds. Errors while building the path or creating the folder fall to the
                // outer handler, which shows the error and returns false.
                Destination = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                    "Elvobex",
                                                    "License");
                if(!ZlpIOHelper.DirectoryExists(Destination))
                    ZlpIOHelper.CreateDirectory(Destination);

                #endregion

                DestinationFilename = ZlpPathHelper.Combine(Destination, "nf7.license");

                // Recovery is tried only when a license already exists at the destination. The old
                // file is deleted, first directly, then after waiting for it to unlock and forcing
                // the delete, and the copy is then tried once more. If no old file exists, the
                // copy error is shown at once.
                try
                {
                    // copy license file to destination
                    ZlpIOHelper.CopyFile(Filename, DestinationFilename, true);
                }
                catch(Exception EX)
                {
                    if(ZlpIOHelper.FileExists(DestinationFilename))
                    {
                        // 1st try: delete the old file
                        try
                        {
                            // When this delete succeeds, the lock handling is skipped and control
                            // goes straight to the second copy.
                            ZlpIOHelper.DeleteFile(DestinationFilename);
                        }
                        catch(Exception DEX)
                        {
                            // 2nd try: wait for file unlock
                            if(!NFSystemTools.WaitForFileUnlock(DestinationFilename, 2000))
                            {
                                // Both lock-handling failures show the message of the original
                                // delete exception, not a message from the wait or from the forced
                                // delete.
                                ShowMessageBox(String.Format(Strings.NFInfrastructureClientService_InstallLicenseFile_2,
                                                    DEX.Message),
                                                    Strings.NFInfrastructureClientService_InstallLicenseFile_Elvobex_Manager,
                                                    NFMessageBoxButton.OK,
                                                    NFMessageBoxImage.Error);

                                return false;
                            }

                            // 3rd and last try: delete the old file again
                            if(!NFSystemTools.DeleteLockedFile(DestinationFilename, 1000))
                            {
                                ShowMessageBox(String.Format(Strings.NFInfrastructureClientService_InstallLicenseFile_2,
                                                    DEX.Message),
                                                    Strings.NFInfrastructureClientService_InstallLicenseFile_Elvobex_Manager,
                                                    NFMessageBoxButton.OK,
                                                    NFMessageBoxImage.Error);

                                return false;
                            }
                        }

                        {
                            // copy license file again to destination
                            try
                            {
                                // Second and last copy attempt. Any error here is shown, and the
                                // method returns false.
                                ZlpIOHelper.CopyFile(Filename, DestinationFilename, true);
                            }
                            catch(Exception ex)
                            {
                                ShowMessageBox(String.Format(Strings.NFInfrastructureClientService_InstallLicenseFile_2,
                                                    ex.Message),
                                                    Strings.NFInfrastructureClientService_InstallLicenseFile_Elvobex_Manager,
                                                    NFMessageBoxButton.OK,
                                                    NFMessageBoxImage.Error);

                                return false;
                            }
                        }
                    }
                    else
                    {
                        // There is no old file to remove, so the first copy error is final.
                        ShowMessageBox(String.Format(Strings.NFInfrastructureClientService_InstallLicenseFile_2,
                                                EX.Message),
                                                Strings.NFInfrastructureClientService_InstallLicenseFile_Elvobex_Manager,
                                                NFMessageBoxButton.OK,
                                                NFMessageBoxImage.Error);

                        return false;
                    }
                }

                // The success message is optional. ExecuteCmdLineParameters asks for it when it
                // installs a launched license file.
                if(ShowMessage)
                {
                    ShowMessageBox(Strings.NFInfrastructureClientService_InstallLicenseFile_Die_Elvobex_Lizenz_wurde_erfolgreich_installiert_,
                                                Strings.NFInfrastructureClientService_InstallLicenseFile_Elvobex_Manager,
                                                NFMessageBoxButton.OK,
                                                NFMessageBoxImage.Exclamation);
                }

                ZlpFileInfo FI = new ZlpFileInfo(Filename);
                // A source file whose name starts with 'HWID', in any letter case, triggers an
                // extra question-style notice after installation. This notice appears even when
                // ShowMessage is false, and the method still returns true.
                if(FI.Name.StartsWith("HWID", StringComparison.InvariantCultureIgnoreCase))
                {
                    ShowMessageBox(Strings.NFInfrastructureClientService_InstallLicenseFile_,
                                                Strings.NFInfrastructureClientService_InstallLicenseFile_Elvobex_Manager,
                                                NFMessageBoxButton.OK,
                                                NFMessageBoxImage.Question);
                }

                return true;
            }
            catch(Exception E)
            {
                // Reached by errors outside the copy recovery, such as resolving
                // CommonApplicationData or creating the folder.
                ShowMessageBox(String.Format(Strings.NFInfrastructureClientService_InstallLicenseFile_2,
                                                E.Message),
                                                Strings.NFInfrastructureClientService_InstallLicenseFile_Elvobex_Manager,
                                                NFMessageBoxButton.OK,
                                                NFMessageBoxImage.Error);

                return false;
            }
        }

        #endregion

        #region File type icon operations

        /// <summary>
        /// Fills the type-string cache by visiting every file below Folder, subfolders included,
        /// and asking for each extension's type string. A missing folder does nothing. Any
        /// exception ends the walk silently and keeps whatever was cached up to that point.
        /// </summary>
        public void FillFileTypeCache(string Folder)
        {
            try
            {
                if(ZlpIOHelper.DirectoryExists(Folder))
                {
                    foreach(ZlpFileInfo FI in ZlpIOHelper.GetFiles(Folder, "*.*", SearchOption.AllDirectories))
                    {
                        ZlpFileInfo FI2 = new ZlpFileInfo(FI);
                        // Extensions of length 0 or 1 (no extension, or a lone dot) are skipped,
                        // so each lookup below has a real extension.
                        if(FI2.Extension.Length > 1)
                            GetFileTypeString(FI2.Extension);
                    }
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Returns the cached icon when there is one. Otherwise it uses the icon of the registered
        /// file type, converted to a WPF ImageSource and cached. If none is found, it returns a
        /// built-in image: a PDF icon for '.pdf' or a generic document icon. The built-in images
        /// are not cached, so they are looked up again on each call, and any exception also returns
        /// them.
        /// </summary>
        public ImageSource GetFileTypeIconImage(string Extension, bool Force = true)
        {
            try
            {
                // in the big hash table do we have an icon already?
                if(_FileTypeIcons.ContainsKey(Extension.ToLower()))
                {
                    return _FileTypeIcons[Extension.ToLower()];
                }

                // The registry table of file types and icon files is loaded once per instance and
                // reused for every extension.
                if(_IconsInfo == null)
                {
                    // get all icons for later use
                    try
                    {
                        _IconsInfo = NFRegisteredFileType.GetFileTypeAndIcon();
                    }
                    catch(Exception E)
                    {
                        EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(
                            "Exception while executing NFRegisteredFileType.GetFileTypeAndIcon():\n\n" +
                            NFDebugTools.GetExceptionMessage(E, true, true, true, -1));
                        // On failure the error is logged through the protocol event and an empty
                        // table is kept. The costly load is then not retried, and every uncached
                        // extension gets a built-in image.
                        _IconsInfo = new Hashtable();
                    }
                }

                string IconFilename = null;
                // This table is read with the extension exactly as passed, not lowercased, unlike
                // the icon cache.
                if(_IconsInfo.ContainsKey(Extension))
                {
                    IconFilename = _IconsInfo[Extension].ToString();
                }

                if(!String.IsNullOrEmpty(IconFilename))
                {
                    // Only an icon file name that is neither null nor empty is opened. A null icon
                    // falls through to the built-in images.
                    System.Drawing.Icon Icon = NFRegisteredFileType.ExtractIconFromFile(IconFilename, false);
                    if(Icon != null)
                    {
                        ImageSource Result = Icon.ToImageSource();
                        // Only icons that were extracted successfully are cached, under the
                        // lowercased key.
                        _FileTypeIcons.Add(Extension.ToLower(), Result);
                        return Result;
                    }
                }

                if(Extension.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))
                    return NFInfrastructureImage.GetImageSource("Images/16x16/AdobeAcrobat-16x16.png");
                else
                    return NFInfrastructureImage.GetImageSource("Images/16x16/Document-16x16.png");
            }
            catch(Exception)
            {
                // Same built-in choice as above, so a broken lookup still shows a usable image.
                if(Extension.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))
                    return NFInfrastructureImage.GetImageSource("Images/16x16/AdobeAcrobat-16x16.png");
                else
                    return NFInfrastructureImage.GetImageSource("Images/16x16/Document-16x16.png");
            }
        }

        /// <summary>
        /// Looks up a display name for a file type, cached per lowercased extension. With Force
        /// false, only cached values are returned and anything else gives '?'. Errors also give '?'
        /// and are not cached, so a later call tries again.
        /// </summary>
        public String GetFileTypeString(string Extension, bool Force = true)
        {
            // in the big hash table do we have a file type string already?
            if(_FileTypeStrings.ContainsKey(Extension.ToLower()))
            {
                return _FileTypeStrings[Extension.ToLower()];
            }

            if(Force)
            {
                // get the file type string using windows internals + registry
                try
                {
                    // The type string is read from the system's registered file types through
                    // NFFiletypeIconManager.
                    String Result = NFFiletypeIconManager.TypeStringFromExtension(Extension);
                    if(String.IsNullOrWhiteSpace(Result))
                    {
                        // Builds a fallback name from the extension without its dot plus a
                        // localized suffix. Example: '.xml' gives 'XML' followed by that suffix.
                        // An extension of a single character keeps the empty or whitespace result,
                        // and that result is cached as it is.
                        if(Extension.Length > 1)
                        {
                            // create file type like ".XML-Datei" if empty typestring found
                            Result = Extension.ToUpper().Substring(1) + Strings.NFInfrastructureClientService_GetFileTypeString__Datei;
                        }
                    }
                    // Every computed result, fallback included, is stored, so the system lookup
                    // runs at most once per extension while it succeeds.
                    _FileTypeStrings.Add(Extension.ToLower(), Result);
                    return Result;
                }
                catch
                {
                    return "?";
                }
            }
            else
                return "?";
        }

        /// <summary>
        /// Case-insensitive check against a fixed list of 15 extensions: pdf, 6 image, 3 audio and
        /// 5 video types. The argument must include the leading dot, so 'pdf' returns false.
        /// </summary>
        public bool ValidInternalViewerFileType(string Extension)
        {
            return (Extension.ToLower() == ".pdf" || Extension.ToLower() == ".bmp" || Extension.ToLower() == ".jpeg" || Extension.ToLower() == ".jpg" ||
                    Extension.ToLower() == ".png" || Extension.ToLower() == ".tif" || Extension.ToLower() == ".tiff" ||
                    Extension.ToLower() == ".mp3" || Extension.ToLower() == ".wav" || Extension.ToLower() == ".m4a" ||
                    Extension.ToLower() == ".avi" || Extension.ToLower() == ".wmv" || Extension.ToLower() == ".mpg" || Extension.ToLower() == ".mpeg" || Extension.ToLower() == ".mp4");
        }

        #endregion
    }
}
