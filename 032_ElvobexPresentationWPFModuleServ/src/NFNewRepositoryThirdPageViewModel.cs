/*
 * Third wizard page: it collects the document store and its folders, and validates them against
 * the shared wizard model. The download folder and the classic project-files folder are required
 * in every case; a filesystem store also needs its folder, while a SQL Server store needs a
 * FILESTREAM base folder plus a successful connection test. Commands open folder pickers, reload
 * SQL Server instances, and test the filestore database with integrated security. The test result
 * is stored as IsFileStoreSqlServerValid before the wizard's commands are refreshed, and this
 * page's UpdateCommandStates only re-queries whether the test may run.
 */
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.WindowsAPICodePack.Dialogs;
using Cursors = System.Windows.Input.Cursors;

namespace Elvobex.Presentation.WPF.Module.Services
{
    public sealed class NFNewRepositoryThirdPageViewModel
        : NFWizardPageViewModelBase
    {
        private bool _Disposed;

        /// <summary>
        /// Commands are created once here; only TestSqlConnectionCommand has a CanExecute check
        /// that depends on wizard state.
        /// </summary>
        public NFNewRepositoryThirdPageViewModel(NFViewModel WizardViewModel)
            : base(WizardViewModel)
        {
            RefreshSqlServerListCommand = new DelegateCommand(OnRefreshSqlServerList, CanRefreshSqlServerList);
            TestSqlConnectionCommand = new DelegateCommand(OnTestSqlConnection, CanTestSqlConnection);
            SelectSqlFilestoreFolderCommand = new DelegateCommand(OnSelectSqlFilestoreFolder, CanSelectSqlFilestoreFolder);

            SelectFilestoreFolderCommand = new DelegateCommand(OnSelectFilestoreFolder, CanSelectFilestoreFolder);
            SelectDownloadFolderCommand = new DelegateCommand(OnSelectDownloadFolder, CanSelectDownloadFolder);
            SelectClassicProjectFilesBaseFolderCommand = new DelegateCommand(OnSelectClassicProjectFilesBaseFolder, CanSelectClassicProjectFilesBaseFolder);
        }

        /// <summary>
        /// Once-only unsubscribe as on the other pages: the flag is set on every path and the base
        /// dispose runs every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    UnsubscribeFromEvents();
                }
            }
            _Disposed = true;
            base.Dispose(disposing);
        }

        #region NFWizardPageViewModelBase Members

        public override string DisplayName
        {
            get
            {
                // The title embeds the repository name from the first page.
                return string.Format(Strings.NFNewRepositoryThirdPageViewModel_DisplayName_Dokumentspeicher_und_zugehörige_Verzeichnisse_für_Projektspeicher___0__,
                                     ParentWizardViewModel.Name);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cast with as, so it is null for any other wizard type, and every member below would then
        /// throw.
        /// </summary>
        public NFNewRepositoryWizardViewModel ParentWizardViewModel
        {
            get { return WizardViewModel as NFNewRepositoryWizardViewModel; }
        }

        #endregion
        #region IsValid

        /// <summary>
        /// Both shared folders must be non-blank and accepted by IsValidFilename before the store
        /// type is checked; otherwise the result is false.
        /// </summary>
        public override bool IsValid()
        {
            if (!string.IsNullOrWhiteSpace(ParentWizardViewModel.DownloadFolder) &&
                NFSystemTools.IsValidFilename(ParentWizardViewModel.DownloadFolder, true, true) &&
                !string.IsNullOrWhiteSpace(ParentWizardViewModel.ClassicProjectFilesBaseFolder) &&
                NFSystemTools.IsValidFilename(ParentWizardViewModel.ClassicProjectFilesBaseFolder, true, true))
            {
                // Filesystem store: valid only with a non-blank FilestoreFolder that
                // IsValidFilename accepts.
                if (ParentWizardViewModel.FileStoreFilesystem)
                {
                    if (!string.IsNullOrWhiteSpace(ParentWizardViewModel.FilestoreFolder) &&
                        NFSystemTools.IsValidFilename(ParentWizardViewModel.FilestoreFolder, true, true))
                    {
                        return true;
                    }
                }
                else
                {
                    // SQL store: needs a FILESTREAM folder and a connection test that succeeded.
                    // Example: folder set but the test never run or failed gives false; the folder
                    // left blank gives false whatever the flag says.
                    if (!string.IsNullOrWhiteSpace(ParentWizardViewModel.SqlFilestoreFolder))
                    {
                        return ParentWizardViewModel.IsFileStoreSqlServerValid;
                    }
                }
            }
            return false;
        }

        #endregion
        #region UpdateCommandStates

        /// <summary>
        /// Makes the view call CanTestSqlConnection again after the instance or database name
        /// changes; the cast holds because the constructor creates a DelegateCommand.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((DelegateCommand)TestSqlConnectionCommand).RaiseCanExecuteChanged();
        }

        #endregion
        #region ToString

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion

        #region Commands
        #region SelectFilestoreFolderCommand

        public ICommand SelectFilestoreFolderCommand
        {
            get;
            private set;
        }

        #endregion
        #region SelectDownloadFolderCommand

        public ICommand SelectDownloadFolderCommand
        {
            get;
            private set;
        }

        #endregion
        #region SelectClassicProjectFilesBaseFolderCommand

        public ICommand SelectClassicProjectFilesBaseFolderCommand
        {
            get;
            private set;
        }

        #endregion
        #region RefreshSqlServerListCommand

        public ICommand RefreshSqlServerListCommand
        {
            get;
            private set;
        }

        #endregion
        #region TestSqlConnectionCommand

        public ICommand TestSqlConnectionCommand
        {
            get;
            private set;
        }

        #endregion
        #region SelectSqlFilestoreFolderCommand

        public ICommand SelectSqlFilestoreFolderCommand
        {
            get;
            private set;
        }

        #endregion
        #region OnRefreshSqlServerList(), CanRefreshSqlServerList()

        /// <summary>
        /// Shows the wait cursor, replaces the instance list and preselects its first entry as both
        /// host and filestore instance; an empty result leaves both selections unchanged.
        /// </summary>
        private void OnRefreshSqlServerList()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            ParentWizardViewModel.SqlInstances.Clear();
            // Instances come from the first accessible engine's endpoint, while the connection
            // test uses SelectedEndpointNamePostfix; First() throws InvalidOperationException when
            // AccessibleEngines is empty.
            var sqlInstances = SystemService.GetSqlInstances(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix).ToList();
            foreach (var instance in sqlInstances)
            {
                ParentWizardViewModel.SqlInstances.Add(instance);
            }
            if (sqlInstances.Count > 0)
            {
                ParentWizardViewModel.HostAndInstance = sqlInstances[0];
                ParentWizardViewModel.FilestoreSqlInstance = sqlInstances[0];
            }
            Mouse.OverrideCursor = null;
        }

        private bool CanRefreshSqlServerList()
        {
            return true;
        }

        #endregion
        #region OnTestSqlConnection(), CanTestSqlConnection()

        /// <summary>
        /// Tests the filestore database and stores the outcome in IsFileStoreSqlServerValid, which
        /// IsValid needs for a SQL store.
        /// </summary>
        private void OnTestSqlConnection()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Always Windows authentication, with no user or password. Example: instance
            // "srv\SQL1" and database "Docs" give "Data Source=srv\SQL1;Initial
            // Catalog=Docs;Integrated Security=True;Connect Timeout=60".
            var sqlConnectionStringBuilder = new SqlConnectionStringBuilder
            {
                DataSource = ParentWizardViewModel.FilestoreSqlInstance,
                InitialCatalog = ParentWizardViewModel.FilestoreSqlDbName,
                IntegratedSecurity = true,
                ConnectTimeout = 60
            };

            // An empty or whitespace reply from TestDbConnection means success; any other text is
            // the error to show.
            var message = SystemService.TestDbConnection(ParentWizardViewModel.SelectedEndpointNamePostfix,
                                                         "SqlServer",
                                                         sqlConnectionStringBuilder.ToString(),
                                                         true,
                                                         10);
            Mouse.OverrideCursor = null;

            // A success sets the flag and shows an information box; a failure clears it and shows
            // the reply as an error.
            if (string.IsNullOrWhiteSpace(message))
            {
                ParentWizardViewModel.IsFileStoreSqlServerValid = true;
                InfrastructureClientService.ShowMessageBox(Strings.NFNewRepositoryThirdPageViewModel_OnTestSqlConnection_Test_wurde_erfolgreich_ausgeführt_,
                                                           Strings.NFNewRepositoryThirdPageViewModel_OnTestSqlConnection_Test_der_SQL_Verbindungsdaten,
                                                           NFMessageBoxButton.OK,
                                                           NFMessageBoxImage.Information);
            }
            else
            {
                ParentWizardViewModel.IsFileStoreSqlServerValid = false;
                InfrastructureClientService.ShowMessageBox(message,
                                                           Strings.NFNewRepositoryThirdPageViewModel_OnTestSqlConnection_Fehler_beim_Test_der_SQL_Verbindungsdaten,
                                                           NFMessageBoxButton.OK,
                                                           NFMessageBoxImage.Error);
            }
            // Refreshes the whole wizard's commands, since this page's validity depends on the
            // flag just set.
            ParentWizardViewModel.UpdateCommandStates();
        }

        /// <summary>
        /// The test is offered only when both the instance and the database name are non-blank.
        /// </summary>
        private bool CanTestSqlConnection()
        {
            return !string.IsNullOrWhiteSpace(ParentWizardViewModel.FilestoreSqlInstance) &&
                   !string.IsNullOrWhiteSpace(ParentWizardViewModel.FilestoreSqlDbName);
        }

        #endregion
        #region OnSelectSqlFilestoreFolder(), CanSelectSqlFilestoreFolder()

        private void OnSelectSqlFilestoreFolder()
        {
            // An OS major version of 6 or higher gets the CommonOpenFileDialog folder picker,
            // lower versions the WinForms FolderBrowserDialog; both start at the current
            // SqlFilestoreFolder.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                var commonOpenFileDialog = new CommonOpenFileDialog
                {
                    Title = Strings.NFNewRepositoryThirdPageViewModel_OnSelectSqlFilestoreFolder_SERVER_seitiges_Basisverzeichnis_für_SQL_Server_FILESTREAM_wählen,
                    InitialDirectory = ParentWizardViewModel.SqlFilestoreFolder,
                    RestoreDirectory = true,
                    IsFolderPicker = true
                };

                // Only a confirmed choice is written back; cancelling keeps the previous value.
                if (commonOpenFileDialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    ParentWizardViewModel.SqlFilestoreFolder = commonOpenFileDialog.FileName;
                }
            }
            else
            {
                var folderBrowserDialog = new FolderBrowserDialog
                {
                    Description = Strings.NFNewRepositoryThirdPageViewModel_OnSelectSqlFilestoreFolder_SERVER_seitiges_Basisverzeichnis_für_SQL_Server_FILESTREAM_wählen,
                    ShowNewFolderButton = true,
                    SelectedPath = ParentWizardViewModel.SqlFilestoreFolder
                };

                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    ParentWizardViewModel.SqlFilestoreFolder = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private bool CanSelectSqlFilestoreFolder()
        {
            return true;
        }

        #endregion
        #region OnSelectFilestoreFolder(), CanSelectFilestoreFolder()

        /// <summary>
        /// Öffnet einen Folder-Picker und speichert das ergebnis im WizardData. 
        /// </summary>
        private void OnSelectFilestoreFolder()
        {
            // Same picker choice for the filesystem store folder, which IsValid requires when
            // FileStoreFilesystem is set.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                var commonOpenFileDialog = new CommonOpenFileDialog
                {
                    Title = Strings.NFNewRepositoryThirdPageViewModel_OnSelectFilestoreFolder_Verzeichnis_für_Dateispeicher_wählen,
                    InitialDirectory = ParentWizardViewModel.FilestoreFolder,
                    RestoreDirectory = true,
                    IsFolderPicker = true
                };

                // Cancelling leaves FilestoreFolder unchanged.
                if (commonOpenFileDialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    ParentWizardViewModel.FilestoreFolder = commonOpenFileDialog.FileName;
                }
            }
            else
            {
                var folderBrowserDialog = new FolderBrowserDialog
                {
                    Description = Strings.NFNewRepositoryThirdPageViewModel_OnSelectFilestoreFolder_Verzeichnis_für_Dateispeicher_wählen,
                    ShowNewFolderButton = true,
                    SelectedPath = ParentWizardViewModel.FilestoreFolder
                };

                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    ParentWizardViewModel.FilestoreFolder = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private bool CanSelectFilestoreFolder()
        {
            return true;
        }

        #endregion  
        #region OnSelectDownloadFolder(), CanSelectDownloadFolder()

        /// <summary>
        /// Same picker choice for the download folder, which IsValid requires for every store type.
        /// </summary>
        private void OnSelectDownloadFolder()
        {
            if (Environment.OSVersion.Version.Major >= 6)
            {
                var commonOpenFileDialog = new CommonOpenFileDialog
                {
                    Title = Strings.NFNewRepositoryThirdPageViewModel_OnSelectDownloadFolder_Download_Verzeichnis_für_Standardspeicher_wählen,
                    InitialDirectory = ParentWizardViewModel.DownloadFolder,
                    RestoreDirectory = true,
                    IsFolderPicker = true
                };

                // Only a confirmed choice replaces DownloadFolder.
                if (commonOpenFileDialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    ParentWizardViewModel.DownloadFolder = commonOpenFileDialog.FileName;
                }
            }
            else
            {
                var folderBrowserDialog = new FolderBrowserDialog
                {
                    Description = Strings.NFNewRepositoryThirdPageViewModel_OnSelectDownloadFolder_Download_Verzeichnis_für_Standardspeicher_wählen,
                    ShowNewFolderButton = true,
                    SelectedPath = ParentWizardViewModel.DownloadFolder
                };

                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    ParentWizardViewModel.DownloadFolder = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private bool CanSelectDownloadFolder()
        {
            return true;
        }

        #endregion

        #region OnSelectClassicProjectFilesBaseFolder(), CanSelectClassicProjectFilesBaseFolder()

        /// <summary>
        /// Same picker choice for the classic project-files base folder, also required by IsValid
        /// for every store type.
        /// </summary>
        private void OnSelectClassicProjectFilesBaseFolder()
        {
            if (Environment.OSVersion.Version.Major >= 6)
            {
                var commonOpenFileDialog = new CommonOpenFileDialog
                {
                    Title = Strings.NFNewRepositoryThirdPageViewModel_OnSelectClassicProjectFilesBaseFolder_Basisverzeichnis_für_klassische_Dateiablage_wählen,
                    InitialDirectory = ParentWizardViewModel.ClassicProjectFilesBaseFolder,
                    RestoreDirectory = true,
                    IsFolderPicker = true
                };

                if (commonOpenFileDialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    ParentWizardViewModel.ClassicProjectFilesBaseFolder = commonOpenFileDialog.FileName;
                }
            }
            else
            {
                var folderBrowserDialog = new FolderBrowserDialog
                {
                    Description = Strings.NFNewRepositoryThirdPageViewModel_OnSelectClassicProjectFilesBaseFolder_Basisverzeichnis_für_klassische_Dateiablage_wählen,
                    ShowNewFolderButton = true,
                    SelectedPath = ParentWizardViewModel.ClassicProjectFilesBaseFolder
                };

                // Cancelling keeps the previous ClassicProjectFilesBaseFolder.
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    ParentWizardViewModel.ClassicProjectFilesBaseFolder = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private bool CanSelectClassicProjectFilesBaseFolder()
        {
            return true;
        }

        #endregion  
        #endregion
    }
}
