using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security;
using System.Threading;
using System.Windows.Input;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Services
{
    /// <summary>
    /// Der View Model eines Assistenten zur Anlage eines neuen Elvobex Projektspeichers.
    /// </summary>
    [Export(typeof(NFNewRepositoryWizardViewModel))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public sealed class NFNewRepositoryWizardViewModel : NFViewModel
    {
        private bool _Disposed;

        /// <summary>
        /// Der aktuelle Assistentenschritt als View Model.
        /// </summary>
        private NFWizardPageViewModelBase _CurrentPage;
        /// <summary>
        /// Alle Schritte des Assistenten als View Model.
        /// </summary>
        private ReadOnlyCollection<NFWizardPageViewModelBase> _Pages;

        private string _SelectedEndpointNamePostfix = "";
        private string _Name = "";
        private bool _OutOfBandMode;
        private bool _TypeStandard = true;
        private bool _TypeMsSqlDatabaseServer;
        private bool _TypeMySqlDatabaseServer;
        private bool _TypeOracleDatabaseServer;
        private bool _TypeOffline;
        private bool _FileStoreSql;
        private bool _FileStoreFilesystem = true;
        private string _ConnectionString = "";
        private string _LightRepositoryFolder = "";
        private string _OfflineRepositoryFolder = "";
        private string _FilestoreFolder = "";
        private string _DownloadFolder = "";
        private string _ClassicProjectFilesBaseFolder = "";
        private string _FulltextIndexFolder = "";
        private string _SqlFilestoreFolder = "";
        private string _HostAndInstance = "";
        private string _Host = "";
        private string _ServiceName = "";
        private string _Sid = "";
        private string _Username = "";
        private string _DatabaseName = "";
        private SecureString _PasswordLogin;
        private string _FilestoreSqlInstance = "";
        private string _FilestoreSqlDbName = "";
        private int _PortNumber;
        private bool _UseIntegratedSecurity;
        private bool _UseServiceName;
        private bool _UseSid;
        private SecureString _LightRepositoryPassword;
        private SecureString _LightRepositoryPasswordConfirmation;

        /// <summary>
        /// Ein neues Objekt vom Typ NFNewRepositoryWizardViewModel wird initialisiert.
        /// </summary>
        public NFNewRepositoryWizardViewModel()
            : base(true)
        {
            // The collections are created before the pages, because the page view models may bind
            // to them.
            Engines = new ObservableCollection<NFEngine>();

            // The controllers are resolved through the service locator in the constructor.
            // Construction therefore needs a configured container.
            ProjectController = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<INFProjectController>();
            ServiceController = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<INFServiceController>();

            SqlInstances = new ObservableCollection<string>();

            // Both checks start invalid. They become true only when something sets them after a
            // test.
            IsConnectionStringValid = false;
            IsFileStoreSqlServerValid = false;

            // The first page must be current and visited before the commands exist, because their
            // CanExecute handlers read CurrentPage.
            CurrentPage = Pages[0];
            CurrentPage.IsVisited = true;

            NotImplementedCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(OnNotImplemented, CanNotImplemented);
            MovePreviousCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(OnMovePrevious, CanMovePrevious);
            MoveNextCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(OnMoveNext, CanMoveNext);
            FinishCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(OnFinish, CanFinish);
            CancelCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(OnCancel, CanCancel);

            // Integrated security is set after the commands exist, because its setter calls
            // UpdateCommandStates, which casts each command.
            UseIntegratedSecurity = true;
        }

        /// <summary>
        /// Die Aufräumarbeiten für die Objekte der Klasse NFNewRepositoryWizardViewModel werden durchgeführt.
        /// </summary>
        /// <param name="disposing">
        /// <span class="keyword"><see langword="true"/></span>-- der Destruktor wurde überschrieben.<br/>
        /// <span class="keyword"><see langword="false"/></span> -- der Destruktor wurde nicht überschrieben.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The event unsubscription runs once, and only on an explicit dispose. The base class
            // is disposed on every call.
            if (_Disposed == false)
            {
                if (disposing)
                {
                    UnsubscribeFromEvents();
                }
            }

            _Disposed = true;

            base.Dispose(disposing);
        }

        #region Öffentliche Eigenschaften

        /// <summary>
        /// Die zum View Model zugehörige Ansicht.
        /// </summary>
        /// <value>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ INFNewRepositoryWizardView.
        /// </value>
        public INFNewRepositoryWizardView View { get; set; }
        /// <summary>
        /// Der Projektdienst-Controller.
        /// </summary>
        /// <value>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ INFProjectController.
        /// </value>
        public INFProjectController ProjectController { get; private set; }

        /// <summary>
        /// Der Dienst-Controller.
        /// </summary>
        /// <value>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ INFServiceController.
        /// </value>
        public INFServiceController ServiceController { get; private set; }

        /// <summary>
        /// Der aktuelle Assistenten-Schritt als View Model.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist privat.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ <see cref="NFWizardPageViewModelBase">NFWizardPageViewModelBase</see>.
        /// </value>
        public NFWizardPageViewModelBase CurrentPage
        {
            get
            {
                return _CurrentPage;
            }

            private set
            {
                // The old page is unmarked before the new one is marked, so at most one page has
                // IsCurrentPage set. IsOnLastPage is raised here because it is derived from the
                // current page.
                if (value != _CurrentPage)
                {
                    if (_CurrentPage != null)
                    {
                        _CurrentPage.IsCurrentPage = false;
                    }

                    _CurrentPage = value;

                    if (_CurrentPage != null)
                    {
                        _CurrentPage.IsCurrentPage = true;
                    }

                    RaisePropertyChanged("CurrentPage");
                    RaisePropertyChanged("IsOnLastPage");
                }
            }
        }

        /// <summary>
        /// Der Wert zeigt an, ob der letzte Schritt des Assistenten aktuell ist oder nicht.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist nicht vorhanden.
        /// </para>
        /// <span class="keyword">true</span> -- der letzte Schritt des Assistenten ist aktuell.<br/>
        /// <span class="keyword">false</span> -- der letzte Schritt des Assistenten ist nicht aktuell.
        /// </value>
        public bool IsOnLastPage
        {
            // This is true only when the current page is the last one. With no current page the
            // index is -1, which never matches.
            get { return CurrentPageIndex == this.Pages.Count - 1; }
        }

        private int CurrentPageIndex
        {
            get
            {
                if (CurrentPage == null)
                {
                    return -1;
                }
                else
                {
                    return this.Pages.IndexOf(CurrentPage);
                }
            }
        }

        /// <summary>
        /// Die Schritte des Assistenten als View Model.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist nicht vorhanden.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ <see cref="NFWizardPageViewModelBase">NFWizardPageViewModelBase</see>.
        /// </value>
        public ReadOnlyCollection<NFWizardPageViewModelBase> Pages
        {
            get
            {
                // The pages are created lazily on first access. The constructor's Pages[0] and any
                // setter that loops over Pages therefore never see a null collection.
                if (_Pages == null)
                {
                    CreatePages();
                }
                return _Pages;
            }
        }

        /// <summary>
        /// Die Fußzeile kann durch eine 2 Meldung ersetzt werden.<br/>
        /// Dieser Text ist die Überschrift der 2 Meldung.<br/>
        /// Hierdurch kann der Anwender auf etwaige Fehlkonfigurationen aufmerksam gemacht werden.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        /// <seealso cref="FooterTextContent">FooterTextContent</seealso>
        public string FooterTextLabel { get; set; }

        /// <summary>
        /// Die Fußzeile kann durch eine 2 Meldung ersetzt werden.<br/>
        /// Dieser Text ist der Inhalt der 2 Meldung.<br/>
        /// Hierdurch kann der Anwender auf etwaige Fehlkonfigurationen aufmerksam gemacht werden.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        /// <seealso cref="FooterTextLabel">FooterTextLabel</seealso>
        public string FooterTextContent { get; set; }

        /// <summary>
        /// Der Text für den Schaltknopf Zurück.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist nicht vorhanden.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.
        /// </value>
        public string ButtonPreviousText
        {
            get
            {
                return Localizer.GetString("Common", "WizardPrevious");
            }
        }

        /// <summary>
        /// Der Text für den Schaltknopf Weiter.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist nicht vorhanden.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.
        /// </value>
        public string ButtonNextText
        {
            get
            {
                return Localizer.GetString("Common", "WizardNext");
            }
        }

        /// <summary>
        /// Der Text für den Schaltknopf Fertigstellen.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist nicht vorhanden.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.
        /// </value>
        public string ButtonFinishText
        {
            get
            {
                return Elvobex.Tools.Strings.NFNewRepositoryWizardViewModel_ButtonFinishText_Ausführen;
            }
        }

        /// <summary>
        /// Der Text für den Schaltknopf Abbrechen.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist nicht vorhanden.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.
        /// </value>
        public string ButtonCancelText
        {
            get
            {
                return Localizer.GetString("Common", "Cancel");
            }
        }
        /// <summary>
        /// Alle Elvobex-Projektdienste.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist privat.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ: ObservableCollection&lt;NFEngine&gt;.
        /// </value>
        /// <seealso cref="SelectedEndpointNamePostfix">SelectedEndpointNamePostfix</seealso>
		public ObservableCollection<NFEngine> Engines { get; private set; }
        /// <summary>
        /// Der Wert des Endpunkt-Suffix des ausgewählten Elvobex-Systems.<br/>
        /// Der Wert ist leer falls der ausgewählte Elvobex-Projektdienst-Server zugeordnet wird.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer (Elvobex-Projektdienst-Server).
        /// </value>
        public string SelectedEndpointNamePostfix
        {
            get
            {
                return _SelectedEndpointNamePostfix;
            }

            set
            {
                if (_SelectedEndpointNamePostfix != value)
                {
                    _SelectedEndpointNamePostfix = value;
                    RaisePropertyChanged("SelectedEndpointNamePostfix");
                }
            }
        }

        /// <summary>
        /// Der Name des Elvobex Projektspeichers.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        public string Name
        {
            get
            {
                return _Name;
            }

            set
            {
                if (value != _Name)
                {
                    _Name = value;
                    RaisePropertyChanged("Name");

                    // A new name forces all default folders to be regenerated under
                    // Documents\Elvobex\Projektspeicher\<name>. Folders edited by hand are
                    // overwritten whenever the name changes. Both calls do nothing for server
                    // types, apart from the derivation in InitializeFoldersPage3.
                    InitializeFoldersPage2(true);
                    InitializeFoldersPage3(true);

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Wert zeigt an, ob benutzerdefinierte Meldungen die standardmäßigen Meldungen im Fehlerfall ersetzen sollen oder nicht.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// <span class="keyword">true</span> -- benutzerdefinierte Meldungen sollen die standardmäßigen Meldungen im Fehlerfall ersetzen.<br/>
        /// <span class="keyword">false</span> -- eine standardmäßige Meldungen soll angezeigt werden.<br/>
        /// Die Voreinstellung ist false.
        /// </value>
        public bool OutOfBandMode
        {
            get
            {
                return _OutOfBandMode;
            }

            set
            {
                if (value != _OutOfBandMode)
                {
                    _OutOfBandMode = value;
                    RaisePropertyChanged("OutOfBandMode");

                    if (_OutOfBandMode == true)
                    {
                        // The notice is shown only when the mode is turned on, not when it is
                        // turned off.
                        this.InfrastructureClientService.ShowMessageBox(Tools.Strings._f2245706_24d6_4ae2_8f89_9a0cb2b4fa1b, Tools.Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Der Datenbanktyp Standard wurde gewählt.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// <span class="keyword">true</span> -- der Datenbanktyp Standard wurde gewählt.<br/>
        /// <span class="keyword">false</span> -- ein Datenbanktyp wurde nicht gewählt.<br/>
        /// Die Voreinstellung ist true.
        /// </value>
        public bool TypeStandard
        {
            get
            {
                return _TypeStandard;
            }

            set
            {
                if (value != _TypeStandard)
                {
                    _TypeStandard = value;
                    RaisePropertyChanged("TypeStandard");
                    RaisePropertyChanged("TypeLightRepository");

                    // Any change of store type discards both light store passwords. A password
                    // typed for one type is therefore never carried over to another.
                    if (LightRepositoryPassword != null)
                    {
                        LightRepositoryPassword.Clear();
                    }
                    if (LightRepositoryPasswordConfirmation != null)
                    {
                        LightRepositoryPasswordConfirmation.Clear();
                    }

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Datenbanktyp SqlServer wurde gewählt.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// <span class="keyword">true</span> -- der Datenbanktyp SqlServer wurde gewählt.<br/>
        /// <span class="keyword">false</span> -- ein Datenbanktyp wurde nicht gewählt.<br/>
        /// Die Voreinstellung ist false.
        /// </value>
        public bool TypeMsSqlDatabaseServer
        {
            get
            {
                return _TypeMsSqlDatabaseServer;
            }

            set
            {
                if (value != _TypeMsSqlDatabaseServer)
                {
                    _TypeMsSqlDatabaseServer = value;
                    RaisePropertyChanged("TypeMsSqlDatabaseServer");
                    RaisePropertyChanged("TypeLightRepository");

                    if (LightRepositoryPassword != null)
                    {
                        LightRepositoryPassword.Clear();
                    }
                    if (LightRepositoryPasswordConfirmation != null)
                    {
                        LightRepositoryPasswordConfirmation.Clear();
                    }

                    // The server fields are reset only when this type is switched on. Switching it
                    // off leaves them, because the newly selected type's setter does its own
                    // reset.
                    if (_TypeMsSqlDatabaseServer == true)
                    {
                        FulltextIndexFolder = "";
                        FilestoreFolder = "";
                        DownloadFolder = "";
                        ClassicProjectFilesBaseFolder = "";
                        HostAndInstance = "";
                        Username = "";
                        if (PasswordLogin != null)
                        {
                            PasswordLogin.Clear();
                            RaisePropertyChanged("PasswordLogin");
                        }
                        DatabaseName = "";
                        // The connection string is cleared last. The earlier field resets may
                        // already have built a partial string for the previous type, and clearing
                        // it lets the next field change rebuild it with GetConnectionString for
                        // the new type.
                        ConnectionString = "";
                    }

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Datenbanktyp MySQL wurde gewählt.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// <span class="keyword">true</span> -- der Datenbanktyp MySQL wurde gewählt.<br/>
        /// <span class="keyword">false</span> -- ein Datenbanktyp wurde nicht gewählt.<br/>
        /// Die Voreinstellung ist false.
        /// </value>
        public bool TypeMySqlDatabaseServer
        {
            get
            {
                return _TypeMySqlDatabaseServer;
            }

            set
            {
                if (value != _TypeMySqlDatabaseServer)
                {
                    _TypeMySqlDatabaseServer = value;
                    RaisePropertyChanged("TypeMySqlDatabaseServer");
                    RaisePropertyChanged("TypeLightRepository");

                    if (LightRepositoryPassword != null)
                    {
                        LightRepositoryPassword.Clear();
                    }
                    if (LightRepositoryPasswordConfirmation != null)
                    {
                        LightRepositoryPasswordConfirmation.Clear();
                    }

                    if (_TypeMySqlDatabaseServer == true)
                    {
                        FulltextIndexFolder = "";
                        FilestoreFolder = "";
                        DownloadFolder = "";
                        ClassicProjectFilesBaseFolder = "";
                        Host = "";
                        // The MySQL default port is applied whenever MySQL is selected. It
                        // replaces any port left over from Oracle.
                        PortNumber = 3306;
                        Username = "";
                        if (PasswordLogin != null)
                        {
                            PasswordLogin.Clear();
                            RaisePropertyChanged("PasswordLogin");
                        }
                        DatabaseName = "";
                        ConnectionString = "";
                    }

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Datenbanktyp Oracle wurde gewählt.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// <span class="keyword">true</span> -- der Datenbanktyp Oracle wurde gewählt.<br/>
        /// <span class="keyword">false</span> -- ein Datenbanktyp wurde nicht gewählt.<br/>
        /// Die Voreinstellung ist false.
        /// </value>
        public bool TypeOracleDatabaseServer
        {
            get
            {
                return _TypeOracleDatabaseServer;
            }

            set
            {
                if (value != _TypeOracleDatabaseServer)
                {
                    _TypeOracleDatabaseServer = value;
                    RaisePropertyChanged("TypeOracleDatabaseServer");
                    RaisePropertyChanged("TypeLightRepository");

                    if (LightRepositoryPassword != null)
                    {
                        LightRepositoryPassword.Clear();
                    }
                    if (LightRepositoryPasswordConfirmation != null)
                    {
                        LightRepositoryPasswordConfirmation.Clear();
                    }

                    if (_TypeOracleDatabaseServer == true)
                    {
                        FulltextIndexFolder = "";
                        FilestoreFolder = "";
                        DownloadFolder = "";
                        ClassicProjectFilesBaseFolder = "";
                        // Setting false and then true forces the UseServiceName setter to run even
                        // when it is already true. This rebuilds the Oracle connection string for
                        // the Service-Name variant after a type switch.
                        UseServiceName = false;
                        UseServiceName = true;
                        // Service Name is the default Oracle variant. UseSid is cleared so that
                        // both flags are not set at the same time.
                        UseSid = false;
                        Host = "";
                        // The Oracle default port is applied whenever Oracle is selected. It
                        // replaces any port left over from MySQL.
                        PortNumber = 1521;
                        Username = "";
                        if (PasswordLogin != null)
                        {
                            PasswordLogin.Clear();
                            RaisePropertyChanged("PasswordLogin");
                        }
                        DatabaseName = "";
                        ServiceName = "";
                        Sid = "";
                        ConnectionString = "";
                    }

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Datenbanktyp Offline wurde gewählt.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// <span class="keyword">true</span> -- der Datenbanktyp Offline wurde gewählt.<br/>
        /// <span class="keyword">false</span> -- ein Datenbanktyp wurde nicht gewählt.<br/>
        /// Die Voreinstellung ist false.
        /// </value>
        public bool TypeOffline
        {
            get
            {
                return _TypeOffline;
            }

            set
            {
                if (value != _TypeOffline)
                {
                    _TypeOffline = value;
                    RaisePropertyChanged("TypeOffline");
                    RaisePropertyChanged("TypeLightRepository");

                    if (LightRepositoryPassword != null)
                    {
                        LightRepositoryPassword.Clear();
                    }
                    if (LightRepositoryPasswordConfirmation != null)
                    {
                        LightRepositoryPasswordConfirmation.Clear();
                    }

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Mind. einer der verfügbaren Projektspeicher ist nicht kompatibel für die Anlage von Offline Projektspeichern.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist nicht vorhanden.
        /// </para>
        /// <span class="keyword">true</span> -- alle verfügbaren Projektspeicher sind kompatibel für die Anlage von Offline Projektspeichern.<br/>
        /// <span class="keyword">false</span> -- mind. einer der verfügbaren Projektspeicher ist nicht kompatibel für die Anlage von Offline Projektspeichern.
        /// </value>
        public bool IsTypeOfflineAllowed
        {
            get
            {
                // Offline stores may only be created while none of the accessible stores is itself
                // an offline SQLite or SQL CE store. An empty list allows it.
                return this.InfrastructureClientService.AccessibleRepositorys.All(Repository => Repository.OfflineSqLite == false && Repository.OfflineSqlCe == false);
            }
        }

        /// <summary>
        /// Der Datenbanktyp Standard oder Offline wurde gewählt.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist nicht vorhanden.
        /// </para>
        /// <span class="keyword">true</span> -- der Datenbanktyp Standard oder Offline wurde gewählt.<br/>
        /// <span class="keyword">false</span> -- ein Datenbanktyp wurde nicht gewählt.
        /// </value>
        public bool TypeLightRepository
        {
            get
            {
                // TypeLightRepository depends on two flags. Every type setter raises its change
                // notice so that bindings re-evaluate it.
                return TypeStandard == true || TypeOffline == true;
            }
        }

        /// <summary>
        /// Der Datenbanktyp SqlServer, MySQL oder Oracle wurde gewählt.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist nicht vorhanden.
        /// </para>
        /// <span class="keyword">true</span> -- der Datenbanktyp SqlServer, MySQL oder Oracle wurde gewählt.<br/>
        /// <span class="keyword">false</span> -- ein Datenbanktyp wurde nicht gewählt.
        /// </value>
        public bool TypeDatabaseRepository
        {
            get
            {
                return TypeMsSqlDatabaseServer == true || TypeMySqlDatabaseServer == true || TypeOracleDatabaseServer == true;
            }
        }

        /// <summary>
        /// Der Projektspeicher.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps Standard oder Offline verwendet.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        /// <seealso cref="FilestoreFolder">FilestoreFolder</seealso>
        /// <seealso cref="DownloadFolder">DownloadFolder</seealso>
        /// <seealso cref="ClassicProjectFilesBaseFolder">ClassicProjectFilesBaseFolder</seealso>
        /// <seealso cref="FulltextIndexFolder">FulltextIndexFolder</seealso>
        /// <seealso cref="ConnectionString">ConnectionString</seealso>
        public string LightRepositoryFolder
        {
            get
            {
                return _LightRepositoryFolder;
            }

            set
            {
                if (value != _LightRepositoryFolder)
                {
                    _LightRepositoryFolder = value;
                    RaisePropertyChanged("LightRepositoryFolder");

                    // Choosing the base folder derives all other folders from it. The names depend
                    // on the UI language: "de" gives German names, any other language English
                    // ones. Example: base C:\S with English UI gives C:\S\_Fulltextindex,
                    // C:\S\_Workspace and C:\S\_Projects.
                    FulltextIndexFolder = ZlpPathHelper.Combine(_LightRepositoryFolder, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "_Volltextindex" : "_Fulltextindex");
                    DownloadFolder = ZlpPathHelper.Combine(_LightRepositoryFolder, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "_Arbeitsbereich" : "_Workspace");
                    // For the base folder setter the file store is the base folder itself, with no
                    // subfolder. InitializeFoldersPage3 instead places it in a _Dateien or _Files
                    // subfolder.
                    FilestoreFolder = _LightRepositoryFolder;
                    ClassicProjectFilesBaseFolder = ZlpPathHelper.Combine(_LightRepositoryFolder, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "_Projekte" : "_Projects");

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Dateispeicher.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps Server verwendet.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        /// <seealso cref="LightRepositoryFolder">LightRepositoryFolder</seealso>
        /// <seealso cref="DownloadFolder">DownloadFolder</seealso>
        /// <seealso cref="ClassicProjectFilesBaseFolder">ClassicProjectFilesBaseFolder</seealso>
        /// <seealso cref="FulltextIndexFolder">FulltextIndexFolder</seealso>
        /// <seealso cref="ConnectionString">ConnectionString</seealso>
        public string FilestoreFolder
        {
            get
            {
                return _FilestoreFolder;
            }

            set
            {
                if (value != _FilestoreFolder)
                {
                    _FilestoreFolder = value;
                    RaisePropertyChanged("FilestoreFolder");

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Ordner für die zum Bearbeiten aller Projekte temporär zugeordneten Dokumente.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps Standard, Offline oder Server verwendet.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        /// <seealso cref="LightRepositoryFolder">LightRepositoryFolder</seealso>
        /// <seealso cref="FilestoreFolder">FilestoreFolder</seealso>
        /// <seealso cref="ClassicProjectFilesBaseFolder">ClassicProjectFilesBaseFolder</seealso>
        /// <seealso cref="FulltextIndexFolder">FulltextIndexFolder</seealso>
        /// <seealso cref="ConnectionString">ConnectionString</seealso>
        public string DownloadFolder
        {
            get
            {
                return _DownloadFolder;
            }

            set
            {
                if (value != _DownloadFolder)
                {
                    _DownloadFolder = value;
                    RaisePropertyChanged("DownloadFolder");

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Ordner für die klassische Projektansicht.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps Standard, Offline oder Server verwendet
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        /// <seealso cref="LightRepositoryFolder">LightRepositoryFolder</seealso>
        /// <seealso cref="FilestoreFolder">FilestoreFolder</seealso>
        /// <seealso cref="DownloadFolder">DownloadFolder</seealso>
        /// <seealso cref="FulltextIndexFolder">FulltextIndexFolder</seealso>
        /// <seealso cref="ConnectionString">ConnectionString</seealso>
        public string ClassicProjectFilesBaseFolder
        {
            get
            {
                return _ClassicProjectFilesBaseFolder;
            }

            set
            {
                if (value != _ClassicProjectFilesBaseFolder)
                {
                    _ClassicProjectFilesBaseFolder = value;
                    RaisePropertyChanged("ClassicProjectFilesBaseFolder");

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Volltextindex.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps Standard, Offline oder Server verwendet
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        /// <seealso cref="LightRepositoryFolder">LightRepositoryFolder</seealso>
        /// <seealso cref="FilestoreFolder">FilestoreFolder</seealso>
        /// <seealso cref="DownloadFolder">DownloadFolder</seealso>
        /// <seealso cref="ClassicProjectFilesBaseFolder">ClassicProjectFilesBaseFolder</seealso>
        /// <seealso cref="ConnectionString">ConnectionString</seealso>
        public string FulltextIndexFolder
        {
            get
            {
                return _FulltextIndexFolder;
            }

            set
            {
                if (value != _FulltextIndexFolder)
                {
                    _FulltextIndexFolder = value;
                    RaisePropertyChanged("FulltextIndexFolder");

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Hostname und die Instanz des SQL-Servers.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps SqlServer verwendet.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        public string HostAndInstance
        {
            get
            {
                return _HostAndInstance;
            }

            set
            {
                // Null is ignored here so that a combo box clearing its selection does not wipe
                // the host.
                if (value != null && value != _HostAndInstance)
                {
                    _HostAndInstance = value;
                    RaisePropertyChanged("HostAndInstance");

                    // Changing the host invalidates any earlier connection test. The flag has to
                    // be set again by a new check before the pages accept the string.
                    IsConnectionStringValid = false;

                    // An empty connection string is built from scratch with all fields. Otherwise
                    // only the host part is patched, so hand edits to other keywords survive.
                    if (string.IsNullOrWhiteSpace(ConnectionString) == true)
                    {
                        ConnectionString = GetConnectionString();
                    }
                    else if (TypeMsSqlDatabaseServer == true)
                    {
                        try
                        {
                            SqlConnectionStringBuilder Csb = new SqlConnectionStringBuilder(ConnectionString) { DataSource = _HostAndInstance };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }

                    UpdateCommandStates();

                    // The page view models have their own commands that depend on the host. Each
                    // is told to re-query, in addition to the wizard buttons.
                    foreach (NFWizardPageViewModelBase NFWizardPageViewModel in Pages)
                    {
                        NFWizardPageViewModel.UpdateCommandStates();
                    }
                }
            }
        }

        /// <summary>
        /// Der Hostname des Datenbank-Servers.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps MySql oder Oracle verwendet.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        public string Host
        {
            get
            {
                return _Host;
            }

            set
            {
                if (value != null && value != _Host)
                {
                    _Host = value;
                    RaisePropertyChanged("Host");

                    IsConnectionStringValid = false;

                    if (string.IsNullOrWhiteSpace(ConnectionString) == true)
                    {
                        ConnectionString = GetConnectionString();
                    }
                    else if (TypeMySqlDatabaseServer == true)
                    {
                        try
                        {
                            // MySQL and Oracle use the Host property, while SQL Server uses
                            // HostAndInstance. Each setter patches only its own provider's string.
                            Devart.Data.MySql.MySqlConnectionStringBuilder Csb = new Devart.Data.MySql.MySqlConnectionStringBuilder(ConnectionString) { Host = _Host };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }
                    else if (TypeOracleDatabaseServer == true)
                    {
                        try
                        {
                            Devart.Data.Oracle.OracleConnectionStringBuilder Csb = new Devart.Data.Oracle.OracleConnectionStringBuilder(ConnectionString) { Server = _Host };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }

                    UpdateCommandStates();

                    foreach (NFWizardPageViewModelBase NFWizardPageViewModel in Pages)
                    {
                        NFWizardPageViewModel.UpdateCommandStates();
                    }
                }
            }
        }

        /// <summary>
        /// Der TCP-Port des Datenbank-Servers.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps MySql oder Oracle verwendet.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ Int32.<br/>
        /// Die Voreinstellung ist 0 bzw. 3306 für MySql oder 1521 für Oracle.
        /// </value>
        public int PortNumber
        {
            get
            {
                return _PortNumber;
            }

            set
            {
                if (value != _PortNumber)
                {
                    _PortNumber = value;
                    RaisePropertyChanged("PortNumber");

                    // Unlike host and database, a port change does not reset
                    // IsConnectionStringValid.
                    if (string.IsNullOrWhiteSpace(ConnectionString) == true)
                    {
                        ConnectionString = GetConnectionString();
                    }
                    else if (TypeMySqlDatabaseServer == true)
                    {
                        try
                        {
                            Devart.Data.MySql.MySqlConnectionStringBuilder Csb = new Devart.Data.MySql.MySqlConnectionStringBuilder(ConnectionString) { Port = _PortNumber };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }
                    else if (TypeOracleDatabaseServer == true)
                    {
                        try
                        {
                            Devart.Data.Oracle.OracleConnectionStringBuilder Csb = new Devart.Data.Oracle.OracleConnectionStringBuilder(ConnectionString) { Port = _PortNumber };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }

                    UpdateCommandStates();
                }
            }
        }


        /// <summary>
        /// Der Wert zeigt an, ob beim Datenbanktyp Oracle die Service-Name-Variante gewählt wurde.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps Oracle verwendet.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// <span class="keyword">true</span> -- beim Datenbanktyp ist Oracle die Service-Name-Variante gewählt wurde.<br/>
        /// <span class="keyword">false</span> -- ein der Datenbanktyp ist  Oracle die SID-Variante gewählt wurde.<br/>
        /// Die Voreinstellung ist true.
        /// </value>
        public bool UseServiceName
        {
            get
            {
                return _UseServiceName;
            }

            set
            {
                if (value != _UseServiceName)
                {
                    _UseServiceName = value;
                    RaisePropertyChanged("UseServiceName");

                    // An empty string is built anew. Otherwise only the Oracle string is patched,
                    // and other types only refresh the commands.
                    if (string.IsNullOrWhiteSpace(ConnectionString) == true)
                    {
                        ConnectionString = GetConnectionString();
                    }
                    else if (TypeOracleDatabaseServer == true)
                    {
                        try
                        {
                            // The variant not in use is blanked, so the Oracle string never
                            // carries both a service name and a SID from this setter.
                            Devart.Data.Oracle.OracleConnectionStringBuilder Csb = new Devart.Data.Oracle.OracleConnectionStringBuilder(ConnectionString) { ServiceName = _UseServiceName == true ? _ServiceName : string.Empty, Sid = _UseServiceName == true ? string.Empty : _Sid };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Wert zeigt an, ob beim Datenbanktyp Oracle die SID-Variante gewählt wurde.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps Oracle verwendet.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// <span class="keyword">true</span> -- beim Datenbanktyp ist Oracle die SID-Variante gewählt wurde.<br/>
        /// <span class="keyword">false</span> -- ein der Datenbanktyp ist  Oracle die Service-Name-Variante gewählt wurde.<br/>
        /// Die Voreinstellung ist false.
        /// </value>
        public bool UseSid
        {
            get
            {
                return _UseSid;
            }

            set
            {
                if (value != _UseSid)
                {
                    _UseSid = value;
                    RaisePropertyChanged("UseSid");

                    if (string.IsNullOrWhiteSpace(ConnectionString) == true)
                    {
                        ConnectionString = GetConnectionString();
                    }
                    else if (TypeOracleDatabaseServer == true)
                    {
                        try
                        {
                            // This mirrors UseServiceName. The two setters are meant to be
                            // switched as a pair by the view.
                            Devart.Data.Oracle.OracleConnectionStringBuilder Csb = new Devart.Data.Oracle.OracleConnectionStringBuilder(ConnectionString) { ServiceName = _UseSid == true ? string.Empty : _ServiceName, Sid = _UseSid == true ? _Sid : string.Empty };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Die alternative Datenbankinstanz.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps Oracle verwendet.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        public string ServiceName
        {
            get
            {
                return _ServiceName;
            }

            set
            {
                if (value != _ServiceName)
                {
                    _ServiceName = value;
                    RaisePropertyChanged("ServiceName");

                    if (string.IsNullOrWhiteSpace(ConnectionString) == true)
                    {
                        ConnectionString = GetConnectionString();
                    }
                    else if (TypeOracleDatabaseServer == true)
                    {
                        try
                        {
                            // Only the service name is written, whatever the variant. The variant
                            // setters decide which of the two stays filled.
                            Devart.Data.Oracle.OracleConnectionStringBuilder Csb = new Devart.Data.Oracle.OracleConnectionStringBuilder(ConnectionString) { ServiceName = _ServiceName };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Die Datenbankinstanz.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps Oracle verwendet.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        public string Sid
        {
            get
            {
                return _Sid;
            }

            set
            {
                if (value != _Sid)
                {
                    _Sid = value;
                    RaisePropertyChanged("Sid");

                    if (string.IsNullOrWhiteSpace(ConnectionString) == true)
                    {
                        ConnectionString = GetConnectionString();
                    }
                    else if (TypeOracleDatabaseServer == true)
                    {
                        try
                        {
                            // Only the SID keyword is patched, and the service name is left as it
                            // is.
                            Devart.Data.Oracle.OracleConnectionStringBuilder Csb = new Devart.Data.Oracle.OracleConnectionStringBuilder(ConnectionString) { Sid = _Sid };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Wert zeigt an, ob der Datenbankzugriff mit den Windows-Anmeldeinformationen oder einem benutzerdefinierten Login verwendet werden soll.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps SqlServer verwendet.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// <span class="keyword">true</span> -- der Datenbankzugriff erfolgt mit den Windows-Anmeldeinformationen.<br/>
        /// <span class="keyword">false</span> -- der Datenbankzugriff erfolgt mit einem benutzerdefinierten Login.<br/>
        /// Die Voreinstellung ist true.
        /// </value>
        public bool UseIntegratedSecurity
        {
            get
            {
                return _UseIntegratedSecurity;
            }

            set
            {
                if (value != _UseIntegratedSecurity)
                {
                    _UseIntegratedSecurity = value;
                    RaisePropertyChanged("UseIntegratedSecurity");

                    // Only SQL Server supports integrated security here. For the other types the
                    // flag just refreshes the commands.
                    if (string.IsNullOrWhiteSpace(ConnectionString) == true)
                    {
                        ConnectionString = GetConnectionString();
                    }
                    else if (TypeMsSqlDatabaseServer == true)
                    {
                        try
                        {
                            // Switching to integrated security blanks the user and password in the
                            // string. Switching away restores the user and marks the password as
                            // "[ENCRYPTED]" only if a SecureString exists.
                            SqlConnectionStringBuilder Csb = new SqlConnectionStringBuilder(ConnectionString) { IntegratedSecurity = _UseIntegratedSecurity, UserID = _UseIntegratedSecurity == true ? string.Empty : Username, Password = _UseIntegratedSecurity == true ? string.Empty : (PasswordLogin != null ? "[ENCRYPTED]" : string.Empty) };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Datenbank-Benutzername.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps SqlServer, MySql oder Oracle verwendet.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        public string Username
        {
            get
            {
                return _Username;
            }

            set
            {
                if (value != _Username)
                {
                    _Username = value;
                    RaisePropertyChanged("Username");

                    if (string.IsNullOrWhiteSpace(ConnectionString) == true)
                    {
                        ConnectionString = GetConnectionString();
                    }
                    else if (TypeMsSqlDatabaseServer == true)
                    {
                        try
                        {
                            // Typing a user name for SQL Server turns off integrated security in
                            // the connection string, but UseIntegratedSecurity itself is not
                            // changed.
                            SqlConnectionStringBuilder Csb = new SqlConnectionStringBuilder(ConnectionString) { IntegratedSecurity = false, UserID = _Username };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }
                    else if (TypeMySqlDatabaseServer == true)
                    {
                        try
                        {
                            // For MySQL and Oracle only the user id keyword changes. There is no
                            // integrated security flag to clear.
                            Devart.Data.MySql.MySqlConnectionStringBuilder Csb = new Devart.Data.MySql.MySqlConnectionStringBuilder(ConnectionString) { UserId = _Username };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }
                    else if (TypeOracleDatabaseServer == true)
                    {
                        try
                        {
                            Devart.Data.Oracle.OracleConnectionStringBuilder Csb = new Devart.Data.Oracle.OracleConnectionStringBuilder(ConnectionString) { UserId = _Username };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Das Datenbank-Passwort.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps SqlServer, MySql oder Oracle verwendet.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ SecureString.<br/>
        /// </value>
        public SecureString PasswordLogin
        {
            get
            {
                return _PasswordLogin;
            }

            // This setter has no equality check. Every assignment rewrites the password field of
            // the string and refreshes the commands, even for the same SecureString.
            set
            {
                _PasswordLogin = value;
                RaisePropertyChanged("PasswordLogin");

                // An empty connection string is built in full. GetConnectionString then inserts
                // the marker text only when a password object exists.
                if (string.IsNullOrWhiteSpace(ConnectionString) == true)
                {
                    ConnectionString = GetConnectionString();
                }
                else if (TypeMsSqlDatabaseServer == true)
                {
                    try
                    {
                        // Only the marker text is written into the connection string, never the
                        // real password. The real password is passed separately at finish.
                        SqlConnectionStringBuilder Csb = new SqlConnectionStringBuilder(ConnectionString) { IntegratedSecurity = false, Password = "[ENCRYPTED]" };
                        ConnectionString = Csb.ToString();
                    }
                    catch { }
                }
                else if (TypeMySqlDatabaseServer == true)
                {
                    try
                    {
                        Devart.Data.MySql.MySqlConnectionStringBuilder Csb = new Devart.Data.MySql.MySqlConnectionStringBuilder(ConnectionString) { Password = "[ENCRYPTED]" };
                        ConnectionString = Csb.ToString();
                    }
                    catch { }
                }
                else if (TypeOracleDatabaseServer == true)
                {
                    try
                    {
                        Devart.Data.Oracle.OracleConnectionStringBuilder Csb = new Devart.Data.Oracle.OracleConnectionStringBuilder(ConnectionString) { Password = "[ENCRYPTED]" };
                        ConnectionString = Csb.ToString();
                    }
                    catch { }
                }

                UpdateCommandStates();
            }
        }

        /// <summary>
        /// Der Name der Datenbank.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps SqlServer oder MySQL verwendet.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        public string DatabaseName
        {
            get
            {
                return _DatabaseName;
            }

            set
            {
                if (value != _DatabaseName)
                {
                    _DatabaseName = value;
                    RaisePropertyChanged("DatabaseName");

                    // A new database name invalidates any earlier connection test, as a host
                    // change does. Oracle has no database keyword here, so only SQL Server and
                    // MySQL are patched.
                    IsConnectionStringValid = false;

                    if (string.IsNullOrWhiteSpace(ConnectionString) == true)
                    {
                        ConnectionString = GetConnectionString();
                    }
                    else if (TypeMsSqlDatabaseServer == true)
                    {
                        try
                        {
                            // SQL Server takes the name as Initial Catalog, and MySQL takes it as
                            // Database.
                            SqlConnectionStringBuilder Csb = new SqlConnectionStringBuilder(ConnectionString) { InitialCatalog = _DatabaseName };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }
                    else if (TypeMySqlDatabaseServer == true)
                    {
                        try
                        {
                            Devart.Data.MySql.MySqlConnectionStringBuilder Csb = new Devart.Data.MySql.MySqlConnectionStringBuilder(ConnectionString) { Database = _DatabaseName };
                            ConnectionString = Csb.ToString();
                        }
                        catch { }
                    }

                    UpdateCommandStates();

                    foreach (NFWizardPageViewModelBase NFWizardPageViewModel in Pages)
                    {
                        NFWizardPageViewModel.UpdateCommandStates();
                    }
                }
            }
        }

        /// <summary>
        /// Der Verbindungszeichenfolge des Elvobex Projektspeichers.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        public string ConnectionString
        {
            get
            {
                return _ConnectionString;
            }

            set
            {
                if (value != _ConnectionString)
                {
                    _ConnectionString = value;
                    RaisePropertyChanged("ConnectionString");

                    // Every page re-queries its commands on any change to the string, including
                    // changes made by the field setters above.
                    UpdateCommandStates();

                    // CreatePages runs here if the pages do not exist yet, so this is safe during
                    // construction.
                    foreach (NFWizardPageViewModelBase NFWizardPageViewModel in Pages)
                    {
                        NFWizardPageViewModel.UpdateCommandStates();
                    }
                }
            }
        }

        /// <summary>
        /// Der Name und die Instanz des SQL-Servers.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        public string FilestoreSqlInstance
        {
            get
            {
                return _FilestoreSqlInstance;
            }

            set
            {
                // Null is ignored, as with HostAndInstance, so a cleared selection keeps the last
                // instance.
                if (value != null && value != _FilestoreSqlInstance)
                {
                    _FilestoreSqlInstance = value;
                    RaisePropertyChanged("FilestoreSqlInstance");

                    // Any change to the SQL file store instance or database name invalidates the
                    // earlier server check.
                    IsFileStoreSqlServerValid = false;

                    UpdateCommandStates();

                    foreach (NFWizardPageViewModelBase NFWizardPageViewModel in Pages)
                    {
                        NFWizardPageViewModel.UpdateCommandStates();
                    }
                }
            }
        }

        /// <summary>
        /// Der Name der Datenbank des Dateispeichers im SQL-Server.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        public string FilestoreSqlDbName
        {
            get
            {
                return _FilestoreSqlDbName;
            }

            set
            {
                if (value != _FilestoreSqlDbName)
                {
                    _FilestoreSqlDbName = value;
                    RaisePropertyChanged("FilestoreSqlDbName");

                    IsFileStoreSqlServerValid = false;

                    UpdateCommandStates();

                    foreach (NFWizardPageViewModelBase NFWizardPageViewModel in Pages)
                    {
                        NFWizardPageViewModel.UpdateCommandStates();
                    }
                }
            }
        }

        /// <summary>
        /// Der Pfad des SQL-Servers.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ String.<br/>
        /// Die Voreinstellung ist leer.
        /// </value>
        public string SqlFilestoreFolder
        {
            get
            {
                return _SqlFilestoreFolder;
            }

            set
            {
                if (value != _SqlFilestoreFolder)
                {
                    _SqlFilestoreFolder = value;
                    RaisePropertyChanged("SqlFilestoreFolder");

                    // This folder is passed to CreateSqlFilestore at finish, and nothing here
                    // validates it.
                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Wert zeigt an, ob der Dateispeicher im SQL-Server verwendet werden soll oder nicht.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// <span class="keyword">true</span> -- der Dateispeicher im SQL-Server soll verwendet werden.<br/>
        /// <span class="keyword">false</span> -- der Dateispeicher im SQL-Server soll nicht verwendet werden.<br/>
        /// Die Voreinstellung ist false.
        /// </value>
        public bool FileStoreSql
        {
            get
            {
                return _FileStoreSql;
            }

            set
            {
                if (value != _FileStoreSql)
                {
                    _FileStoreSql = value;
                    RaisePropertyChanged("FileStoreSql");

                    // The two file store flags are independent properties. The view is expected to
                    // keep exactly one of them set.
                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Der Wert zeigt an, ob der Dateispeicher im Dateisystem verwendet werden soll oder nicht.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// <span class="keyword">true</span> -- der Dateispeicher im Dateisystem soll verwendet werden.<br/>
        /// <span class="keyword">false</span> -- der Dateispeicher im Dateisystem soll nicht verwendet werden.<br/>
        /// Die Voreinstellung ist true.
        /// </value>
        public bool FileStoreFilesystem
        {
            get
            {
                return _FileStoreFilesystem;
            }

            set
            {
                if (value != _FileStoreFilesystem)
                {
                    _FileStoreFilesystem = value;
                    RaisePropertyChanged("FileStoreFilesystem");

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Das Passwort des Projektspeichers.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps Standard oder Offline verwendet.
        /// </summary>
        /// <value>
        /// Der Lesezugriff ist öffentlich.<br/>
        /// Der Schreibzugriff ist öffentlich<br/>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ SecureString.<br/>
        /// </value>
        public SecureString LightRepositoryPassword
        {
            get
            {
                return _LightRepositoryPassword;
            }

            set
            {
                _LightRepositoryPassword = value;
                RaisePropertyChanged("LightRepositoryPassword");

                // The command states are refreshed because the pages compare these passwords.
                // Changing the password clears nothing else.
                UpdateCommandStates();
            }
        }

        /// <summary>
        /// Das Passwort des Projektspeichers zur Bestätigung.<br/>
        /// Dieser Wert wird bei der Anlage des Datenbanktyps Standard oder Offline verwendet.
        /// </summary>
        /// <value>
        /// Der Lesezugriff ist öffentlich.<br/>
        /// Der Schreibzugriff ist öffentlich<br/>
        /// Zur Verfügung gestellt wird ein Objekt vom Typ SecureString.<br/>
        /// </value>
        public SecureString LightRepositoryPasswordConfirmation
        {
            get
            {
                return _LightRepositoryPasswordConfirmation;
            }

            set
            {
                _LightRepositoryPasswordConfirmation = value;
                RaisePropertyChanged("LightRepositoryPasswordConfirmation");

                UpdateCommandStates();
            }
        }

        /// <summary>
        /// Alle verfügbaren Instanzennamen.
        /// </summary>
        public ObservableCollection<string> SqlInstances { get; private set; }

        /// <summary>
        /// Der Wert zeigt an, ob die Verbindungszeichenfolge gültig ist oder nicht.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// <span class="keyword">true</span> -- die Verbindung ist gültig.<br/>
        /// <span class="keyword">false</span> -- die Verbindung ist ungültig.
        /// </value>
        public bool IsConnectionStringValid { get; set; }

        /// <summary>
        /// Der Wert zeigt an, ob der Name des SQL-Servers gültig ist oder nicht.
        /// </summary>
        /// <value>
        /// <para>
        /// Der Lesezugriff ist öffentlich.
        /// </para>
        /// <para>
        /// Der Schreibzugriff ist öffentlich.
        /// </para>
        /// <span class="keyword">true</span> -- der Name des SQL-Servers ist gültig.<br/>
        /// <span class="keyword">false</span> -- der Name des SQL-Servers ist ungültig.
        /// </value>
        public bool IsFileStoreSqlServerValid { get; set; }

        /// <summary>
        /// Eine Aktion kann ausgeführt werden.
        /// </summary>
        public System.Windows.Input.ICommand MovePreviousCommand { get; private set; }

        /// <summary>
        /// Eine Aktion kann ausgeführt werden.
        /// </summary>
        public System.Windows.Input.ICommand MoveNextCommand { get; private set; }

        /// <summary>
        /// Eine Aktion kann ausgeführt werden.
        /// </summary>
        public System.Windows.Input.ICommand FinishCommand { get; private set; }

        /// <summary>
        /// Eine Aktion kann ausgeführt werden.
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Eine Aktion kann ausgeführt werden.
        /// </summary>
        public System.Windows.Input.ICommand NotImplementedCommand { get; private set; }

        #endregion

        #region Öffentliche Methoden

        /// <summary>
        /// Engines are cleared so that repeated Initialize calls do not list them twice.
        /// </summary>
        private void Clear()
        {
            Engines.Clear();
        }
        /// <summary>
        /// Three pages are created in a fixed order, and the move handlers rely on indexes 0 to 2.
        /// </summary>
        private void CreatePages()
        {
            // The page view models receive this wizard and read its properties directly.
            List<NFWizardPageViewModelBase> NFWizardPageViewModelList = new List<NFWizardPageViewModelBase>()
			{
				new NFNewRepositoryFirstPageViewModel(this),
				new NFNewRepositorySecondPageViewModel(this),
				new NFNewRepositoryThirdPageViewModel(this),
			};
            _Pages = new ReadOnlyCollection<NFWizardPageViewModelBase>(NFWizardPageViewModelList);
        }
        private void InitializeFoldersPage2(bool Force = false)
        {
            // The default folders under Documents are used only for light stores. Server stores
            // get no default from this method.
            if (TypeLightRepository == true)
            {
                if (string.IsNullOrWhiteSpace(LightRepositoryFolder) == true || Force == true)
                {
                    // The name is made filesystem-compatible before it is used as a folder name.
                    // Example: name "Bau A" under the Personal folder D gives
                    // D\Elvobex\Projektspeicher\<converted name>.
                    LightRepositoryFolder = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Elvobex", "Projektspeicher", NFSystemTools.MakeStringFileSystemCompatible(Name, false, 0));
                }

                if (string.IsNullOrWhiteSpace(FulltextIndexFolder) == true || Force == true)
                {
                    // This assignment runs after LightRepositoryFolder was set, which has already
                    // derived the index folder. It writes the same path again.
                    FulltextIndexFolder = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Elvobex", "Projektspeicher", NFSystemTools.MakeStringFileSystemCompatible(Name, false, 0), Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "_Volltextindex" : "_Fulltextindex");
                }
            }
        }
        private void InitializeFoldersPage3(bool Force = false)
        {
            // For server stores, the else branch derives the folders from the full-text index
            // folder instead of Documents.
            if (TypeLightRepository == true)
            {
                if (string.IsNullOrWhiteSpace(FilestoreFolder) == true || Force == true)
                {
                    // When Force is false, only empty folders are filled. A path the user has
                    // already entered is kept when moving on from page 2.
                    FilestoreFolder = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Elvobex", "Projektspeicher", NFSystemTools.MakeStringFileSystemCompatible(Name, false, 0), Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "_Dateien" : "_Files");
                }

                if (string.IsNullOrWhiteSpace(DownloadFolder) == true || Force == true)
                {
                    DownloadFolder = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Elvobex", "Projektspeicher", NFSystemTools.MakeStringFileSystemCompatible(Name, false, 0), Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "_Arbeitsbereich" : "_Workspace");
                }

                if (string.IsNullOrWhiteSpace(ClassicProjectFilesBaseFolder) == true || Force == true)
                {
                    ClassicProjectFilesBaseFolder = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Elvobex", "Projektspeicher", NFSystemTools.MakeStringFileSystemCompatible(Name, false, 0), Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "_Projekte" : "_Projects");
                }
            }
            else
            {
                // For server stores the sibling folders are derived from the parent of the
                // full-text index folder. They are only derived if that folder is a valid file
                // name.
                if (string.IsNullOrWhiteSpace(FulltextIndexFolder) == false && NFSystemTools.IsValidFilename(FulltextIndexFolder, true, true) == true)
                {
                    // The last character is excluded from the search, so a trailing backslash does
                    // not count as the separator. Example: for "C:\Data\_Fulltextindex\" the cut
                    // is at index 7, giving the parent "C:\Data".
                    int LastIndexOf = FulltextIndexFolder.Substring(0, FulltextIndexFolder.Length - 1).LastIndexOf(@"\", StringComparison.InvariantCultureIgnoreCase);
                    // A path without any backslash before its last character has no parent, so
                    // nothing is derived.
                    if (LastIndexOf >= 0)
                    {
                        if (string.IsNullOrWhiteSpace(FilestoreFolder) == true || Force == true)
                        {
                            // Example: index folder "E:\Lx\_Fulltextindex" with German UI gives
                            // "E:\Lx\_Dateien".
                            FilestoreFolder = ZlpPathHelper.Combine(FulltextIndexFolder.Substring(0, LastIndexOf), Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "_Dateien" : "_Files");
                        }

                        if (string.IsNullOrWhiteSpace(DownloadFolder) == true || Force == true)
                        {
                            // The workspace sits next to the index folder, in the same parent.
                            DownloadFolder = ZlpPathHelper.Combine(FulltextIndexFolder.Substring(0, LastIndexOf), Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "_Arbeitsbereich" : "_Workspace");
                        }

                        if (string.IsNullOrWhiteSpace(ClassicProjectFilesBaseFolder) == true || Force == true)
                        {
                            // The project folder also sits in the same parent as the index folder.
                            ClassicProjectFilesBaseFolder = ZlpPathHelper.Combine(FulltextIndexFolder.Substring(0, LastIndexOf), Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de" ? "_Projekte" : "_Projects");
                        }
                    }
                }
            }
        }
        private string GetConnectionString()
        {
            // Only the first true type flag is used. The flags are expected to be mutually
            // exclusive, as radio buttons keep them.
            if (TypeMsSqlDatabaseServer)
            {
                try
                {
                    // The existing connection string is parsed first, so any extra keywords the
                    // user typed are kept. Only the wizard-managed fields are overwritten, and the
                    // connection timeout is always 60 seconds.
                    return new SqlConnectionStringBuilder(ConnectionString) { DataSource = HostAndInstance, ConnectTimeout = 60, IntegratedSecurity = UseIntegratedSecurity, UserID = UseIntegratedSecurity == true ? string.Empty : Username, Password = UseIntegratedSecurity == true ? string.Empty : (PasswordLogin != null ? "[ENCRYPTED]" : string.Empty), InitialCatalog = DatabaseName }.ToString();
                }
                catch { }
            }
            else if (TypeMySqlDatabaseServer)
            {
                try
                {
                    // Unicode and Direct are always set for MySQL and Oracle. With Direct, the
                    // Devart provider connects without a vendor client install.
                    return new Devart.Data.MySql.MySqlConnectionStringBuilder(ConnectionString) { Host = Host, Port = PortNumber, ConnectionTimeout = 60, UserId = Username, Password = PasswordLogin != null ? "[ENCRYPTED]" : string.Empty, Database = DatabaseName, Unicode = true, Direct = true }.ToString();
                }
                catch { }
            }
            else if (TypeOracleDatabaseServer)
            {
                try
                {
                    // ServiceName and Sid are both written as they are stored. The UseServiceName
                    // and UseSid setters are the ones that blank the unused one.
                    return new Devart.Data.Oracle.OracleConnectionStringBuilder(ConnectionString) { Server = Host, Port = PortNumber, ConnectionTimeout = 60, UserId = Username, Password = PasswordLogin != null ? "[ENCRYPTED]" : string.Empty, ServiceName = ServiceName, Sid = Sid, Unicode = true, Direct = true }.ToString();
                }
                catch { }
            }

            // Light types and unparsable input both end here with an empty string.
            return string.Empty;
        }

        /// <summary>
        /// This command is bound but does nothing, and it can always run.
        /// </summary>
        private void OnNotImplemented()
        {
        }
        private bool CanNotImplemented()
        {
            return true;
        }

        private void OnMovePrevious()
        {
            // Moving back needs CurrentPageIndex to be greater than 0, as CanMovePrevious
            // guarantees. At index 0 the lookup would be out of range.
            CurrentPage = Pages[CurrentPageIndex - 1];
            CurrentPage.IsVisited = true;

            UpdateCommandStates();
        }
        /// <summary>
        /// Back is allowed from any page after the first, regardless of validity.
        /// </summary>
        private bool CanMovePrevious()
        {
            return CurrentPageIndex > 0;
        }

        private void OnMoveNext()
        {
            // The default folders for the next page are filled before leaving the current page,
            // and only empty fields are filled. Page 1 leads to the folder page, and page 2 to the
            // storage page.
            if (CurrentPageIndex == 0)
            {
                InitializeFoldersPage2(false);
            }
            // This check reads the index again on purpose. Leaving page 0 does not change the page
            // before the move, so the two branches never both run.
            if (CurrentPageIndex == 1)
            {
                InitializeFoldersPage3(false);
            }

            // Moving forward relies on CanMoveNext having checked that a next page exists.
            CurrentPage = Pages[CurrentPageIndex + 1];
            CurrentPage.IsVisited = true;

            UpdateCommandStates();
        }
        private bool CanMoveNext()
        {
            // Moving forward requires the current page to be valid and a next page to exist.
            return CurrentPage != null && CurrentPage.IsValid() == true && CurrentPageIndex < Pages.Count - 1;
        }

        private void OnFinish()
        {
            // The dialog is closed before any work starts. Every later error is therefore reported
            // in a message box, never in the wizard.
            View.Close();

            // The wait cursor is cleared before every message box and set again afterwards, so the
            // user never sees a busy cursor over a modal dialog. Each early return must also clear
            // it.
            Mouse.OverrideCursor = Cursors.Wait;
            // All open projects are closed first, so nothing is holding the current store while
            // the new one is created and the lists are reloaded.
            EventAggregator.GetEvent<NFCloseAllProjectsEvent>().Publish(null);


            //--------------------------
            // Die Parameter
            //--------------------------

            NFRepository Repository = NFRepository.GetInstance();

            // Exactly one of the type flags is expected to be true. If none is set, RepositoryType
            // keeps whatever value GetInstance gave it.
            if (this.TypeStandard == true)
            {
                Repository.RepositoryType = "SqLite";
            }
            else if (this.TypeMsSqlDatabaseServer == true)
            {
                Repository.RepositoryType = "SqlServer";
            }
            else if (this.TypeMySqlDatabaseServer == true)
            {
                Repository.RepositoryType = "MySql";
            }
            else if (this.TypeOracleDatabaseServer == true)
            {
                Repository.RepositoryType = "Oracle";
            }
            else if (this.TypeOffline == true)
            {
                Repository.RepositoryType = "OfflineSqLite";
            }

            Repository.Name = this.Name;
            Repository.Enabled = true;
            // OutOfBandModeControl is always enabled for a new store. Only the mode itself comes
            // from the wizard.
            Repository.OutOfBandModeControl = true;
            Repository.OutOfBandMode = this.OutOfBandMode;

            // Every folder is created up front, before the database is touched. A failing path,
            // such as an invalid name, missing rights or an unknown drive, aborts here with
            // nothing registered on the server.
            try
            {
                // Light stores (Standard or Offline) use a folder path as their repository
                // connection string. The server types use the built database connection string.
                if (this.TypeLightRepository == true)
                {
                    Repository.ConnectionStringRepository = this.LightRepositoryFolder;
                    if (ZlpIOHelper.DirectoryExists(Repository.ConnectionStringRepository) == false)
                    {
                        ZlpIOHelper.CreateDirectory(Repository.ConnectionStringRepository);
                    }
                }
                else
                {
                    // The stored connection string contains "[ENCRYPTED]" in place of the
                    // password.
                    Repository.ConnectionStringRepository = this.ConnectionString;
                    if (this.PasswordLogin != null && this.PasswordLogin.Length > 0)
                    {
                        // Only the encrypted login password is kept on the repository. The
                        // connection string itself carries the literal text "[ENCRYPTED]" in its
                        // password field.
                        Repository.Phrase1 = NFSecureString.SecureStringToString(NFCryptography.Encrypt(this.PasswordLogin));
                        Repository.PasswordForRepositoryRequired = true;
                    }
                }

                // The filesystem store folder is created at once. For a server store it has to be
                // reachable from this machine.
                if (this.FileStoreFilesystem == true)
                {
                    Repository.FileStoreType = "FileSystemStore";
                    Repository.ConnectionStringFileStore = this.FilestoreFolder;
                    // The folder is created only if it is missing. Existing content is left as it
                    // is.
                    if (ZlpIOHelper.DirectoryExists(Repository.ConnectionStringFileStore) == false)
                    {
                        ZlpIOHelper.CreateDirectory(Repository.ConnectionStringFileStore);
                    }
                }
                // If both FileStoreFilesystem and FileStoreSql are true, this block runs last. The
                // SQL file store type and connection string then overwrite the filesystem values,
                // although the filesystem folder has already been created.
                if (this.FileStoreSql == true)
                {
                    Repository.FileStoreType = "SqlServer";
                    // The SQL file store connection always uses integrated security with a
                    // 60-second timeout. It does not reuse the login entered for the database
                    // server.
                    SqlConnectionStringBuilder CnStrBuilder = new SqlConnectionStringBuilder() { DataSource = this.FilestoreSqlInstance, InitialCatalog = this.FilestoreSqlDbName, IntegratedSecurity = true, ConnectTimeout = 60 };
                    Repository.ConnectionStringFileStore = CnStrBuilder.ConnectionString;
                }

                // The full-text index type is fixed, and only its folder varies. The folder is
                // created even for server stores.
                Repository.FulltextIndexType = "DtSearch";
                Repository.ConnectionStringFulltextIndex = this.FulltextIndexFolder;
                if (ZlpIOHelper.DirectoryExists(Repository.ConnectionStringFulltextIndex) == false)
                {
                    ZlpIOHelper.CreateDirectory(Repository.ConnectionStringFulltextIndex);
                }

                // The classic project folder and the workspace folder are created for every store
                // type.
                Repository.ProjectFilesBasePath = this.ClassicProjectFilesBaseFolder;
                if (ZlpIOHelper.DirectoryExists(Repository.ProjectFilesBasePath) == false)
                {
                    ZlpIOHelper.CreateDirectory(Repository.ProjectFilesBasePath);
                }

                Repository.FileWorkspacePath = this.DownloadFolder;
                if (ZlpIOHelper.DirectoryExists(Repository.FileWorkspacePath) == false)
                {
                    ZlpIOHelper.CreateDirectory(Repository.FileWorkspacePath);
                }
            }
            catch (Exception ex)
            {
                // The cursor is reset before the error box. The return then leaves nothing created
                // on the server.
                Mouse.OverrideCursor = null;
                this.InfrastructureClientService.ShowMessageBox(ex.Message, Tools.Strings.NFNewRepositoryWizardViewModel_OnFinish_Fehler_bei_Erzeugung_des_Elvobex_Projektspeichers, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                return;
            }


            //--------------------------
            // Datenbank erzeugen
            //--------------------------

            string PasswordEncrypted = "";
            if (this.LightRepositoryPassword != null && this.LightRepositoryPassword.Length > 0)
            {
                Repository.PasswordForRepositoryRequired = true;
                Repository.PasswordRepository = this.LightRepositoryPassword;
                // The encrypted store password is passed to Initialize, and the SecureString
                // itself stays on the repository object. PasswordForRepositoryRequired is set here
                // for light stores, and also in the parameter block when there is a server login.
                PasswordEncrypted = NFCryptography.Encrypt(NFSecureString.SecureStringToString(this.LightRepositoryPassword));
            }
            if (this.TypeLightRepository == false && this.PasswordLogin != null && this.PasswordLogin.Length > 0)
            {
                // When a server login password is present, its encrypted form replaces the store
                // password computed above, so only one of the two reaches Initialize. For Standard
                // and Offline types the login password is ignored, so the store password is used
                // there.
                PasswordEncrypted = NFSecureString.SecureStringToString(NFCryptography.Encrypt(this.PasswordLogin));
            }

            // Initialize returns an empty or whitespace string on success. Any other text is
            // treated as an error message and shown to the user, and the wizard stops before the
            // SQL file store or the configuration file is touched.
            string info = this.RepositoryService.Initialize(this.SelectedEndpointNamePostfix, Repository, true, false, PasswordEncrypted);

            Mouse.OverrideCursor = null;
            if (string.IsNullOrWhiteSpace(info) == false)
            {
                // Initialize failed, so no configuration entry is written and no SQL file store is
                // created.
                this.InfrastructureClientService.ShowMessageBox(info, Tools.Strings.NFNewRepositoryWizardViewModel_OnFinish_Fehler_beim_Anlegen_des_Elvobex_Projektspeichers, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                return;
            }


            //--------------------------
            // Filestore im SQL-Server erzeugen
            //--------------------------

            Mouse.OverrideCursor = Cursors.Wait;
            if (this.FileStoreSql == true)
            {
                // The SQL file store is created only after Initialize succeeded. The 10 is passed
                // through to CreateSqlFilestore unchanged.
                info = this.SystemService.CreateSqlFilestore(this.SelectedEndpointNamePostfix, this.FilestoreSqlInstance, this.FilestoreSqlDbName, this.SqlFilestoreFolder, 10);
                Mouse.OverrideCursor = null;
                if (string.IsNullOrWhiteSpace(info) == false)
                {
                    // The database store already exists at this point. Returning here leaves it
                    // without a configuration entry written by this wizard.
                    this.InfrastructureClientService.ShowMessageBox(info, Tools.Strings.NFNewRepositoryWizardViewModel_OnFinish_Fehler_beim_Anlegen_des_Elvobex_Dateispeichers, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                    return;
                }
                else
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                }
            }


            //--------------------------
            // Konfigurationsdatei aktualisieren
            //--------------------------

            List<NFRepository> RepositoryList = this.SystemService.GetRepositories(this.SelectedEndpointNamePostfix).ToList();

            // GetId may report an existing id for this store on the endpoint that differs from the
            // one just generated. In that case the store already existed on the server, and the
            // configuration entry is matched or added under the server's id instead.
            Guid ExistingGuid = this.RepositoryService.GetId(this.SelectedEndpointNamePostfix, Repository.Id);
            // A result of Guid.Empty, or the same id as Repository.Id, counts as a freshly created
            // store. It is appended and saved under its own id.
            if (ExistingGuid != Guid.Empty && ExistingGuid != Repository.Id)
            {
                // If a configuration entry with the server's id is found, nothing is saved and the
                // user is told the store is already registered under that entry's name. If none is
                // found, the new repository takes over the server's id and is appended.
                NFRepository existRepo = RepositoryList.FirstOrDefault(n => n.Id == ExistingGuid);
                if (existRepo == null)
                {
                    // Es ist noch kein Konfigurations-Eintrag vorhanden.

                    Repository.Id = ExistingGuid;
                    // The list returned by the server is extended and saved as a whole for this
                    // endpoint.
                    RepositoryList.Add(Repository);
                    this.SystemService.SaveRepositories(this.SelectedEndpointNamePostfix, RepositoryList);

                    Mouse.OverrideCursor = null;
                    this.InfrastructureClientService.ShowMessageBox(string.Format(Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000106, Repository.Name), Tools.Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Exclamation);
                    Mouse.OverrideCursor = Cursors.Wait;
                }
                else
                {
                    // Es ist bereits ein Konfigurations-Eintrag vorhanden.

                    Mouse.OverrideCursor = null;
                    this.InfrastructureClientService.ShowMessageBox(string.Format(Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000107, existRepo.Name), Tools.Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Exclamation);
                    // This return leaves the cursor reset, but it skips reloading the repository
                    // lists and refreshing the navigation.
                    return;
                }
            }
            else
            {
                // Die Datenbank wurde vollständig angelegt.

                RepositoryList.Add(Repository);
                // The store is saved under the id generated by GetInstance.
                this.SystemService.SaveRepositories(this.SelectedEndpointNamePostfix, RepositoryList);

                Mouse.OverrideCursor = null;
                this.InfrastructureClientService.ShowMessageBox(String.Format(Tools.Strings.NFNewRepositoryWizardViewModel_OnFinish_Der_Elvobex_Projektspeicher___0___wurde_erfolgreich_angelegt_, this.Name), Tools.Strings.NFNewRepositoryWizardViewModel_OnFinish_Elvobex_Projektspeicher, NFMessageBoxButton.OK, NFMessageBoxImage.Exclamation);
                Mouse.OverrideCursor = Cursors.Wait;


                // The second message is shown only when the SQL file store was created. It is
                // never shown on the already-registered path, which returns earlier.
                if (this.FileStoreSql == true)
                {
                    Mouse.OverrideCursor = null;
                    this.InfrastructureClientService.ShowMessageBox(Tools.Strings.NFNewRepositoryWizardViewModel_OnFinish_Der_zugehörige_Elvobex_Dateispeicher_wurde_erfolgreich_auf_dem_Datenbankserver_angelegt_, Tools.Strings.NFNewRepositoryWizardViewModel_OnFinish_Elvobex_Dateispeicher, NFMessageBoxButton.OK, NFMessageBoxImage.Exclamation);
                    Mouse.OverrideCursor = Cursors.Wait;
                }
            }


            //--------------------------
            // Projektspeicher und Navigation aktualisieren
            //--------------------------

            this.RepositoryService.LoadAvailableRepositories(this.SelectedEndpointNamePostfix);
            this.DocumentService.LoadAvailableRepositories(this.SelectedEndpointNamePostfix);

            this.EventAggregator.GetEvent<NFRefreshNavigationEvent>().Publish(null);

            // The final reset covers the success path, including the branch where an existing id
            // was taken over.
            Mouse.OverrideCursor = null;
        }
        private bool CanFinish()
        {
            // Finishing needs every page to be valid, not just the current one. The first page is
            // checked once more inside the loop.
            bool CanExecute = Pages[0].IsValid();

            foreach (NFWizardPageViewModelBase item in Pages)
            {
                CanExecute = CanExecute && item.IsValid();
            }

            return CanExecute;
        }

        private void OnCancel()
        {
            // Cancel only closes the view. The entered values stay on the shared view model.
            View.Close();
        }
        private bool CanCancel()
        {
            return true;
        }

        /// <summary>
        /// Das View Model einer speziellen Ansicht wird initialisiert.
        /// </summary>
        /// <param name="Obj">Das Objekt.</param>
        public void Initialize(object Obj = null)
        {
            // Clear only empties Engines. All entered values stay when the wizard is opened again,
            // because the view model is shared.
            Clear();

            // Reopening always starts on the first page. Pages already visited keep their
            // IsVisited flag.
            CurrentPage = Pages[0];
            CurrentPage.IsVisited = true;

            // The view is refreshed with this model before the engines are filled. The
            // ObservableCollection then reports each added engine.
            View.Refresh(this);
            if (this.InfrastructureClientService.AccessibleEngines.Any() == true)
            {
                foreach (NFEngine Engine in this.InfrastructureClientService.AccessibleEngines)
                {
                    Engines.Add(Engine);
                }

                // The first accessible engine is preselected. With no engines, the endpoint suffix
                // keeps its previous value, which is empty on first use.
                SelectedEndpointNamePostfix = this.InfrastructureClientService.AccessibleEngines[0].EndpointNamePostfix; // Der erste Server wird immer per Voreinstellung ausgewählt.
            }

            GetSettings();

            UpdateCommandStates();
        }

        /// <summary>
        /// Eine Aktion wird ausgeführt.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((Microsoft.Practices.Prism.Commands.DelegateCommand)NotImplementedCommand).RaiseCanExecuteChanged();
            ((Microsoft.Practices.Prism.Commands.DelegateCommand)MovePreviousCommand).RaiseCanExecuteChanged();
            ((Microsoft.Practices.Prism.Commands.DelegateCommand)MoveNextCommand).RaiseCanExecuteChanged();
            ((Microsoft.Practices.Prism.Commands.DelegateCommand)FinishCommand).RaiseCanExecuteChanged();
            ((Microsoft.Practices.Prism.Commands.DelegateCommand)CancelCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Die Einstellungen werden abgerufen.
        /// </summary>
        public override void GetSettings()
        {
        }

        /// <summary>
        /// Die Einstellungen werden gespeichert.
        /// </summary>
        public override void SaveSettings()
        {
        }

        /// <summary>
        /// Die Zeichenfolge des Objekts wird zurückgegeben.
        /// </summary>
        /// <returns>Die Zeichenfolge des Objekts.</returns>
        public override string ToString()
        {
            // This returns the base text unchanged.
            return base.ToString();
        }
        #endregion
    }
}
