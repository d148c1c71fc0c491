/*
 * Second wizard page: it collects where the repository's data and fulltext index live, and
 * validates them against the shared wizard model. Commands bound to the view open folder pickers,
 * reload the SQL Server instance list through SystemService, and test the entered database
 * connection. The test writes IsConnectionStringValid back to the wizard, and IsValid reads that
 * flag for server-backed repositories. After a test the wizard's UpdateCommandStates is called,
 * while this page's own UpdateCommandStates only re-queries whether the test command may run.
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
using Devart.Data.MySql;
using Devart.Data.Oracle;
using Cursors = System.Windows.Input.Cursors;

namespace Elvobex.Presentation.WPF.Module.Services
{
    public sealed class NFNewRepositorySecondPageViewModel
        : NFWizardPageViewModelBase
    {
        private bool _Disposed;

        /// <summary>
        /// Each command pairs an execute handler with a CanExecute check; only
        /// TestConnectionCommand's check depends on state, so it is the one re-raised in
        /// UpdateCommandStates.
        /// </summary>
        public NFNewRepositorySecondPageViewModel(NFViewModel WizardViewModel)
            : base(WizardViewModel)
        {
            SelectFolderCommand = new DelegateCommand(OnSelectFolder, CanSelectFolder);

            RefreshSqlServerListCommand = new DelegateCommand(OnRefreshSqlServerList, CanRefreshSqlServerList);
            TestConnectionCommand = new DelegateCommand(OnTestConnection, CanTestConnection);
            SelectFulltextIndexFolderCommand = new DelegateCommand(OnSelectFulltextIndexFolder, CanSelectFulltextIndexFolder);
        }

        /// <summary>
        /// Same once-only unsubscribe as the first page: the flag is set on every path and the base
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
                // The page title embeds the name entered on the first page, so it shows whatever
                // Name holds when the title is read.
                return string.Format(Strings.NFNewRepositorySecondPageViewModel_DisplayName_Datenspeicher_und_Volltextindex_für_Projektspeicher___0__,
                                     ParentWizardViewModel.Name);
            }
        }

        #endregion

        #region Properties

        public NFNewRepositoryWizardViewModel ParentWizardViewModel
        {
            get { return WizardViewModel as NFNewRepositoryWizardViewModel; }
        }

        #endregion
        #region IsValid

        /// <summary>
        /// Returns true only when the fulltext folder passes and either the light-repository
        /// password rules or the connection test flag allow it; every other path reaches the final
        /// false.
        /// </summary>
        public override bool IsValid()
        {
            // The fulltext index folder is required for every repository type; a blank path or one
            // rejected by IsValidFilename fails the page before the type is looked at.
            if (!string.IsNullOrWhiteSpace(ParentWizardViewModel.FulltextIndexFolder) &&
                NFSystemTools.IsValidFilename(ParentWizardViewModel.FulltextIndexFolder, true, true))
            {
                if (ParentWizardViewModel.TypeLightRepository)
                {
                    // For a light repository the password is optional: if both fields are null or
                    // empty the page is valid. Once either holds text, both must be present, equal
                    // by ordinal comparison and at least 6 characters long. Example:
                    // "secret"/"secret" passes, while "secret"/"Secret", "abc12"/"abc12" and
                    // "secret"/null all fall through to false.
                    if ((ParentWizardViewModel.LightRepositoryPassword != null &&
                         ParentWizardViewModel.LightRepositoryPassword.Length > 0) || 
                        (ParentWizardViewModel.LightRepositoryPasswordConfirmation != null &&
                        ParentWizardViewModel.LightRepositoryPasswordConfirmation.Length > 0))
                    {
                        if (ParentWizardViewModel.LightRepositoryPassword != null && 
                            ParentWizardViewModel.LightRepositoryPasswordConfirmation != null &&
                            NFSecureString.SecureStringToString(ParentWizardViewModel.LightRepositoryPassword).
                                Equals(NFSecureString.SecureStringToString(ParentWizardViewModel.LightRepositoryPasswordConfirmation),
                                StringComparison.Ordinal) &&
                            ParentWizardViewModel.LightRepositoryPassword.Length >= 6 &&
                            ParentWizardViewModel.LightRepositoryPasswordConfirmation.Length >= 6)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    // Server-backed repositories are valid only after OnTestConnection has set
                    // this flag from a successful test.
                    return ParentWizardViewModel.IsConnectionStringValid;
                }
            }
            return false;
        }

        #endregion
        #region UpdateCommandStates

        /// <summary>
        /// Makes the view call CanTestConnection again, so the test button follows edits to the
        /// connection string; the cast holds because the constructor creates a DelegateCommand.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((DelegateCommand)TestConnectionCommand).RaiseCanExecuteChanged();
        }

        #endregion
        #region ToString

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion

        #region Commands
        #region SelectFolderCommand

        public ICommand SelectFolderCommand
        {
            get;
            private set;
        }

        #endregion
        #region OnSelectFolder(), CanSelectFolder()

        /// <summary>
        /// Öffnet einen Folder-Picker und speichert das ergebnis im WizardData. 
        /// </summary>
        private void OnSelectFolder()
        {
            // An OS major version of 6 or higher gets the CommonOpenFileDialog folder picker;
            // lower versions fall back to the WinForms FolderBrowserDialog. Both start at the
            // current folder value.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                var commonOpenFileDialog = new CommonOpenFileDialog
                {
                    Title = Strings.NFNewRepositorySecondPageViewModel_OnSelectFolder_Verzeichnis_für_Standardspeicher_wählen,
                    InitialDirectory = ParentWizardViewModel.LightRepositoryFolder,
                    RestoreDirectory = true,
                    IsFolderPicker = true
                };

                // Only a confirmed selection is written back; cancelling leaves
                // LightRepositoryFolder unchanged.
                if (commonOpenFileDialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    ParentWizardViewModel.LightRepositoryFolder = commonOpenFileDialog.FileName;
                }
            }
            else
            {
                var folderBrowserDialog = new FolderBrowserDialog
                {
                    Description = Strings.NFNewRepositorySecondPageViewModel_OnSelectFolder_Verzeichnis_für_Standardspeicher_wählen,
                    ShowNewFolderButton = true,
                    SelectedPath = ParentWizardViewModel.LightRepositoryFolder
                };

                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    ParentWizardViewModel.LightRepositoryFolder = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private bool CanSelectFolder()
        {
            return true;
        }

        #endregion

        #region RefreshSqlServerListCommand

        public ICommand RefreshSqlServerListCommand
        {
            get;
            private set;
        }

        #endregion
        #region OnRefreshSqlServerList(), CanRefreshSqlServerList()

        /// <summary>
        /// Shows the wait cursor while instances for the selected endpoint are queried, then
        /// replaces the collection's contents and preselects the first instance both as database
        /// host and as filestore instance.
        /// </summary>
        private void OnRefreshSqlServerList()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Clearing first keeps old and new results from mixing in the list.
            ParentWizardViewModel.SqlInstances.Clear();
            var sqlInstances = SystemService.GetSqlInstances(ParentWizardViewModel.SelectedEndpointNamePostfix).ToList();
            foreach (var instance in sqlInstances)
            {
                ParentWizardViewModel.SqlInstances.Add(instance);
            }
            // An empty result leaves HostAndInstance and FilestoreSqlInstance as they were.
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
        #region TestConnectionCommand

        public ICommand TestConnectionCommand
        {
            get;
            private set;
        }

        #endregion
        #region OnTestConnection(), CanTestConnection()

        /// <summary>
        /// Tests the connection string for the chosen server type: the login password is merged in
        /// through the matching connection string builder, the string goes to
        /// SystemService.TestDbConnection, and an empty reply counts as success.
        /// </summary>
        private void OnTestConnection()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // The type name starts as "SqlServer" and stays so when neither the MySQL nor the
            // Oracle flag is set.
            var typeName = "SqlServer";
            if (ParentWizardViewModel.TypeMySqlDatabaseServer)
                typeName = "MySql";
            else if (ParentWizardViewModel.TypeOracleDatabaseServer)
                typeName = "Oracle";

            var message = string.Empty;
            if (ParentWizardViewModel.TypeMsSqlDatabaseServer)
            {
                // If the builder rejects the stored string, the exception is swallowed and message
                // stays empty, so an empty string is what gets tested; the MySQL and Oracle
                // branches behave the same way.
                try
                {
                    // With integrated security the password is set to empty; otherwise the secure
                    // login password is converted to plain text, or empty if none was entered.
                    var sqlConnectionStringBuilder = new SqlConnectionStringBuilder(ParentWizardViewModel.ConnectionString)
                        {
                            Password =
                                ParentWizardViewModel.UseIntegratedSecurity
                                    ? string.Empty
                                    : (ParentWizardViewModel.PasswordLogin != null
                                           ? NFSecureString.SecureStringToString(ParentWizardViewModel.PasswordLogin)
                                           : string.Empty)
                        };
                    message = sqlConnectionStringBuilder.ToString();
                }
                catch
                {
                }
            }
            else if (ParentWizardViewModel.TypeMySqlDatabaseServer)
            {
                try
                {
                    // MySQL and Oracle always take the password from PasswordLogin; the
                    // integrated-security option applies only to SQL Server.
                    var mySqlConnectionStringBuilder = new MySqlConnectionStringBuilder(ParentWizardViewModel.ConnectionString)
                    {
                        Password = ParentWizardViewModel.PasswordLogin != null ? NFSecureString.SecureStringToString(ParentWizardViewModel.PasswordLogin) : string.Empty
                    };
                    message = mySqlConnectionStringBuilder.ToString();
                }
                catch
                {
                }
            }
            else if (ParentWizardViewModel.TypeOracleDatabaseServer)
            {
                try
                {
                    var oracleConnectionStringBuilder = new OracleConnectionStringBuilder(ParentWizardViewModel.ConnectionString)
                    {
                        Password = ParentWizardViewModel.PasswordLogin != null ? NFSecureString.SecureStringToString(ParentWizardViewModel.PasswordLogin) : string.Empty
                    };
                    message = oracleConnectionStringBuilder.ToString();
                }
                catch
                {
                }
            }
            else
            {
                // With no server type flag set, the stored string is passed on as it is, without
                // adding a password.
                message = ParentWizardViewModel.ConnectionString;
            }

            // The fourth argument is true only when the type is neither MySQL nor Oracle. The
            // reply replaces the connection string held in message.
            message = SystemService.TestDbConnection(ParentWizardViewModel.SelectedEndpointNamePostfix,
                                                     typeName,
                                                     message,
                                                     !ParentWizardViewModel.TypeMySqlDatabaseServer &&
                                                     !ParentWizardViewModel.TypeOracleDatabaseServer,
                                                     10);
            Mouse.OverrideCursor = null;

            // A blank reply marks the connection string valid and shows an information box; any
            // text is taken as the error message, clears the flag and is shown as an error.
            if (string.IsNullOrWhiteSpace(message))
            {
                ParentWizardViewModel.IsConnectionStringValid = true;
                InfrastructureClientService.ShowMessageBox(Strings.NFNewRepositorySecondPageViewModel_OnTestSqlConnection_Test_wurde_erfolgreich_ausgeführt_,
                                                           Strings.NFNewRepositorySecondPageViewModel_OnTestSqlConnection_Test_der_SQL_Verbindungsdaten,
                                                           NFMessageBoxButton.OK,
                                                           NFMessageBoxImage.Information);
            }
            else
            {
                ParentWizardViewModel.IsConnectionStringValid = false;
                InfrastructureClientService.ShowMessageBox(message,
                                                           Strings.NFNewRepositorySecondPageViewModel_OnTestSqlConnection_Fehler_beim_Test_der_SQL_Verbindungsdaten,
                                                           NFMessageBoxButton.OK,
                                                           NFMessageBoxImage.Error);
            }
            // Refreshes the whole wizard's commands, since this page's IsValid depends on the flag
            // just set.
            ParentWizardViewModel.UpdateCommandStates();
        }

        /// <summary>
        /// Enables the test only for a non-blank string that the builder can parse and that names
        /// an Initial Catalog for SQL Server or a Database for MySQL. Oracle strings, and strings
        /// with no type flag set, are not parsed and always enable it; parse errors give false.
        /// Example: "Data Source=srv" for SQL Server gives false, and adding ";Initial
        /// Catalog=Repo" gives true.
        /// </summary>
        private bool CanTestConnection()
        {
            if (!string.IsNullOrWhiteSpace(ParentWizardViewModel.ConnectionString))
            {
                try
                {
                    if (ParentWizardViewModel.TypeMsSqlDatabaseServer)
                    {
                        var sqlConnectionStringBuilder = new SqlConnectionStringBuilder(ParentWizardViewModel.ConnectionString);
                        return !string.IsNullOrWhiteSpace(sqlConnectionStringBuilder.InitialCatalog);
                    }
                    else if (ParentWizardViewModel.TypeMySqlDatabaseServer)
                    {
                        var mySqlConnectionStringBuilder = new MySqlConnectionStringBuilder(ParentWizardViewModel.ConnectionString);
                        return !string.IsNullOrWhiteSpace(mySqlConnectionStringBuilder.Database);
                    }
                    return true;
                }
                catch
                {
                }
            }
            return false;
        }

        #endregion 
        #region SelectFulltextIndexFolderCommand

        public ICommand SelectFulltextIndexFolderCommand
        {
            get;
            private set;
        }

        #endregion
        #region OnSelectFulltextIndexFolder(), CanSelectFulltextIndexFolder()

        /// <summary>
        /// Öffnet einen Folder-Picker und speichert das ergebnis im WizardData. 
        /// </summary>
        private void OnSelectFulltextIndexFolder()
        {
            // Same picker choice as OnSelectFolder, here for the fulltext index folder that
            // IsValid requires.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                var commonOpenFileDialog = new CommonOpenFileDialog
                {
                    Title = Strings.NFNewRepositorySecondPageViewModel_OnSelectFulltextIndexFolder_Verzeichnis_für_Volltextindex_wählen,
                    InitialDirectory = ParentWizardViewModel.FulltextIndexFolder,
                    RestoreDirectory = true,
                    IsFolderPicker = true
                };

                if (commonOpenFileDialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    ParentWizardViewModel.FulltextIndexFolder = commonOpenFileDialog.FileName;
                }
            }
            else
            {
                var folderBrowserDialog = new FolderBrowserDialog
                {
                    Description = Strings.NFNewRepositorySecondPageViewModel_OnSelectFulltextIndexFolder_Verzeichnis_für_Volltextindex_wählen,
                    ShowNewFolderButton = true,
                    SelectedPath = ParentWizardViewModel.FulltextIndexFolder
                };

                // Cancelling keeps the previous FulltextIndexFolder.
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    ParentWizardViewModel.FulltextIndexFolder = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private bool CanSelectFulltextIndexFolder()
        {
            return true;
        }

        #endregion
        #endregion
    }
}
