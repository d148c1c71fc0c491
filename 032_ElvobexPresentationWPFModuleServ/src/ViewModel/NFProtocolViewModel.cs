/*
 * Holds the protocol log, the protocol pane's visibility and the repository commands for the
 * services ribbon. The log text lives in the client service's ProtocolBuffer. Background-thread
 * event handlers append to that buffer and then post a ProtocolOutput change to the UI dispatcher,
 * so bindings re-read the whole buffer. Visibility is read from and written to View, which the
 * protocol view assigns through its import. Dispose removes the event subscriptions made in the
 * constructor.
 */
using System;
using System.ComponentModel.Composition;
using System.Text;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Services.View;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Services.ViewModel
{
    /// <summary>
    /// Exported as Shared, so the protocol view, ribbon tab and toggle button resolved from the
    /// container get the same instance.
    /// </summary>
    [Export(typeof(NFProtocolViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFProtocolViewModel : NFViewModel
    {
        private bool _Disposed;
        /// <summary>
        /// The ProtocolOutput getter returns the buffer text instead of this field. The field only
        /// decides whether the setter raises a change notification.
        /// </summary>
        private string _ProtocolOutput = "";

        public NFProtocolViewModel() : base(true)
        {
            // Starts the buffer with the header block as soon as the view model is created.
            ClearProtocol();

            // Handlers that touch the view or commands run on the UI thread. The four protocol
            // append handlers run on background threads.
            EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Subscribe(DockingConfigLoaded, ThreadOption.UIThread);

            EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Subscribe(DockingPaneClosed, ThreadOption.UIThread);

            EventAggregator.GetEvent<NFApplicationReadyEvent>().Subscribe(ApplicationReady, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProjectSelectedEvent>().Subscribe(ProjectSelected, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFShowProtocolViewEvent>().Subscribe(ShowProtocolView, ThreadOption.UIThread);

            EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Subscribe(ProtocolCompleteItem, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Subscribe(ProtocolLineWithDateTimeStamp, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFProtocolLineEvent>().Subscribe(ProtocolLine, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFProtocolAppendTextEvent>().Subscribe(ProtocolAppendText, ThreadOption.BackgroundThread);

            ClearCommand = new DelegateCommand(OnClear, CanClear);
            SaveCommand = new DelegateCommand(OnSave, CanSave);
            NewRepositoryCommand = new DelegateCommand(OnNewRepository);
            DeleteRepositoryCommand = new DelegateCommand(OnDeleteRepository, CanDeleteRepository);

            EventAggregator.GetEvent<NFRepositoryInNavigationSelectedEvent>().Subscribe(RepositoryInNavigationSelected, ThreadOption.UIThread);
        }

        /// <summary>
        /// Unsubscribing happens once and only for a disposing call. The base Dispose runs on every
        /// call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Unsubscribe(DockingConfigLoaded);
                    EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Unsubscribe(DockingPaneClosed);

                    EventAggregator.GetEvent<NFProjectSelectedEvent>().Unsubscribe(ProjectSelected);
                    EventAggregator.GetEvent<NFShowProtocolViewEvent>().Unsubscribe(ShowProtocolView);

                    EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Unsubscribe(ProtocolCompleteItem);
                    EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Unsubscribe(ProtocolLineWithDateTimeStamp);
                    EventAggregator.GetEvent<NFProtocolLineEvent>().Unsubscribe(ProtocolLine);
                    EventAggregator.GetEvent<NFProtocolAppendTextEvent>().Unsubscribe(ProtocolAppendText);
                    EventAggregator.GetEvent<NFRepositoryInNavigationSelectedEvent>().Unsubscribe(RepositoryInNavigationSelected);
                }
            }
            _Disposed = true;
            base.Dispose(disposing);
        }

        #region ----------   Properties   ---------------------------------------------------------------

        public INFProtocolView View { get; set; }

        /// <summary>
        /// The visibility is taken from the view each time. The setter acts only on a real change.
        /// For example, with the pane hidden, setting true calls Show and raises the notification,
        /// and setting false does nothing. View must be assigned before either accessor is used.
        /// </summary>
        public bool ViewVisible
        {
            get => !View.Hidden();
            set
            {
                if (!View.Hidden() != value)
                {
                    if (value) View.Show(); else View.Hide();
                    RaisePropertyChanged("ViewVisible");
                }
            }
        }
        public string ProtocolOutput
        {
            get
            {
                // Any exception while reading the buffer gives an empty string, so the binding
                // never receives an exception.
                try
                {
                    return InfrastructureClientService.ProtocolBuffer.ToString();
                }
                catch
                {
                    return string.Empty;
                }
            }
            set
            {
                if (value != _ProtocolOutput)
                {
                    _ProtocolOutput = value;
                    RaisePropertyChanged("ProtocolOutput");
                }
            }
        }

        #endregion

        #region ----------   ICommands   ----------------------------------------------------------------

        public System.Windows.Input.ICommand ClearCommand { get; set; }
        public System.Windows.Input.ICommand SaveCommand { get; set; }

        private void OnClear()
        {
            ClearProtocol();
        }

        private bool CanClear()
        {
            return true;
        }

        private void OnSave()
        {
            // Starts in the last folder saved in settings, defaulting to the Personal folder. It
            // falls back to Personal when the stored folder no longer exists.
            var folder = SystemService.GetStringSetting("SaveProtocolPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            var filter = "Textfile (*.txt)|*.txt";
            if (!ZetaLongPaths.ZlpIOHelper.DirectoryExists(folder))
            {
                folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            var FileSave = new System.Windows.Forms.SaveFileDialog
            {
                Title = Strings._E7CB68F4_53D8_446A_8DEE_B12386F3EE3C,
                InitialDirectory = folder,
                Filter = filter,
                FilterIndex = 1,
                FileName = string.Format("{0:yyyyMMdd_hhmmss}_ZendeRelProtocol.txt", DateTime.Now),
                RestoreDirectory = true,
                OverwritePrompt = true
            };

            // Only after OK is the whole buffer written with Encoding.Default and the chosen
            // folder stored, so the next save opens there.
            if (FileSave.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var Buffer = InfrastructureClientService.ProtocolBuffer.ToString();
                ZetaLongPaths.ZlpIOHelper.WriteAllText(FileSave.FileName, Buffer, Encoding.Default);
                SystemService.SaveSetting("SaveProtocolPath", new ZetaLongPaths.ZlpFileInfo(FileSave.FileName).DirectoryName);
            }
        }

        private bool CanSave()
        {
            return true;
        }

        public System.Windows.Input.ICommand NewRepositoryCommand { get; set; }
        public System.Windows.Input.ICommand DeleteRepositoryCommand { get; set; }

        /// <summary>
        /// The service controller opens the wizards; the delete wizard is handed the repository
        /// selected in the navigation.
        /// </summary>
        private void OnNewRepository()
        {
            EventAggregator.GetEvent<NFShowNewRepositoryWizardEvent>().Publish(null);
        }

        private void OnDeleteRepository()
        {
            // Sends the currently active navigation repository. CanDeleteRepository only enables
            // this command while that value is non-null.
            EventAggregator.GetEvent<NFShowDeleteRepositoryWizardEvent>().Publish(InfrastructureClientService.ActiveRepositoryInNavigation);
        }

        private bool CanDeleteRepository()
        {
            return InfrastructureClientService.ActiveRepositoryInNavigation != null;
        }


        /// <summary>
        /// Routes the show or hide request through ViewVisible, so the view changes only when its
        /// state differs.
        /// </summary>
        private void ShowProtocolView(bool Show)
        {
            if (Show)
            {
                ViewVisible = true;
            }
            else
            {
                ViewVisible = false;
            }
        }

        #endregion

        #region ----------   Local   --------------------------------------------------------------------

        /// <summary>
        /// Discards all earlier log text and writes a header between two star lines. The header
        /// format receives the current time, the four version parts and a newline. The notification
        /// is posted asynchronously to the UI dispatcher, so this method can be called from any
        /// thread.
        /// </summary>
        private void ClearProtocol()
        {
            InfrastructureClientService.ProtocolBuffer.Clear();
            var ApplicationVersion = GetType().Assembly.GetName().Version;
            InfrastructureClientService.ProtocolBuffer.AppendLine("********************************************************************************************************");
            InfrastructureClientService.ProtocolBuffer.AppendFormat(Strings._E7CB88F4_53D8_446A_8DEE_000000000055, DateTime.Now, ApplicationVersion.Major, ApplicationVersion.Minor, ApplicationVersion.Build, ApplicationVersion.Revision,
                                                                    Environment.NewLine);
            InfrastructureClientService.ProtocolBuffer.AppendLine("********************************************************************************************************");

            InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
            {
                RaisePropertyChanged("ProtocolOutput");
            }));
        }

        #endregion

        #region ----------   Internal events   ----------------------------------------------------------

        /// <summary>
        /// Only the pane tagged ProtocolPane matters. The notification makes bindings re-read the
        /// pane's hidden state after the docking layout changes it.
        /// </summary>
        private void DockingConfigLoaded(string Tag)
        {
            if (Tag == "ProtocolPane")
            {
                RaisePropertyChanged("ViewVisible");
            }
        }

        private void DockingPaneClosed(string Tag)
        {
            if (Tag == "ProtocolPane")
            {
                RaisePropertyChanged("ViewVisible");
            }
        }

        private void ApplicationReady(object Obj)
        {
            // Registers a factory rather than an instance, so the button is resolved through the
            // service locator when the region fills.
            RegionManager.RegisterViewWithRegion("ShellViewToggleButtonsRegion", () =>
            {
                return ServiceLocator.Current.GetInstance<NFServiceRibbonViewButton>();
            });
        }

        /// <summary>
        /// A new navigation selection may change whether a repository is active, so the delete
        /// command re-queries CanDeleteRepository.
        /// </summary>
        private void RepositoryInNavigationSelected(Elvobex.Common.NFRepository Repository)
        {
            ((DelegateCommand)DeleteRepositoryCommand).RaiseCanExecuteChanged();
        }

        private void ProjectSelected(NFStructureItemViewModel StructureItemViewModel)
        {
            MyStructureItemViewModel = StructureItemViewModel;
        }

        #region ----------   Methods   ----------------------------------------------------------------

        /// <summary>
        /// Adds a blank line, then a header line with the general date and time format between star
        /// runs, another blank line, the text and a closing newline.
        /// </summary>
        private void ProtocolCompleteItem(string Text)
        {
            InfrastructureClientService.ProtocolBuffer.Append(Environment.NewLine);
            InfrastructureClientService.ProtocolBuffer.Append(Environment.NewLine);
            InfrastructureClientService.ProtocolBuffer.AppendFormat("*********  {0:G}  *********{1}{2}{3}{4}", DateTime.Now, Environment.NewLine, Environment.NewLine, Text, Environment.NewLine);
            InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
            {
                RaisePropertyChanged("ProtocolOutput");
            }));
        }
        /// <summary>
        /// The line break comes before the entry, so the newest line has no trailing newline until
        /// the next entry starts.
        /// </summary>
        private void ProtocolLineWithDateTimeStamp(string Text)
        {
            InfrastructureClientService.ProtocolBuffer.Append(Environment.NewLine);
            InfrastructureClientService.ProtocolBuffer.AppendFormat("{0:G}  {1}", DateTime.Now, Text);
            InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
            {
                RaisePropertyChanged("ProtocolOutput");
            }));
        }

        /// <summary>
        /// Same newline-first layout without a timestamp. For example, ProtocolLine("A") followed
        /// by ProtocolAppendText("B") leaves a line reading AB.
        /// </summary>
        private void ProtocolLine(string Text)
        {
            InfrastructureClientService.ProtocolBuffer.Append(Environment.NewLine);
            InfrastructureClientService.ProtocolBuffer.AppendFormat("{0}", Text);
            InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
            {
                RaisePropertyChanged("ProtocolOutput");
            }));
        }

        /// <summary>
        /// Appends the text unchanged, so it continues the current last line.
        /// </summary>
        private void ProtocolAppendText(string Text)
        {
            InfrastructureClientService.ProtocolBuffer.Append(Text);
            InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
            {
                RaisePropertyChanged("ProtocolOutput");
            }));
        }

        #endregion

        #endregion

        public override string ToString() => base.ToString();
    }
}
