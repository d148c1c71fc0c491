using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism.Events;
using Microsoft.WindowsAPICodePack.Shell;
using Newtonsoft.Json;
using Elvobex.Common;
using Elvobex.Tools;
using NFTools = Elvobex.Tools;
using NF.Http;
using NF.Shared.Internal;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using Elvobex.Common.Module.Helper;
using Elvobex.Presentation.Common;

namespace Elvobex.Presentation.WPF.Shell
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFShellView : RadRibbonWindow, INFShellView
    {
        public static readonly DependencyProperty StatusProgressValueProperty =
            DependencyProperty.Register("StatusProgressValue", typeof(int),
            typeof(NFShellView), new UIPropertyMetadata(0));

        public static readonly DependencyProperty StatusProgressVisibilityProperty =
            DependencyProperty.Register("StatusProgressVisibility",
            typeof(Visibility), typeof(NFShellView),
            new UIPropertyMetadata(Visibility.Collapsed));

        private readonly NFPersistWindowState _WindowState;

        private bool _Initialized;

        private bool _MainWindowClosing;

        private bool _ModulesLoaded;

        /// <summary>
        /// Defines whether we should ignore select events or not. For example
        /// when we restore a perspective there will be two selections for each
        /// group pane. One selection for the "wrong" group pane and another
        /// for the "correct". To handle this we ignore all but the last.
        /// </summary>
        private bool _NoPaneSelectEvents;

        private bool _ApplicationMenuOpenState;

        /// <summary>
        /// Stores the scheduler that created this object. This scheduler is
        /// the UI thread scheduler and should be the only access to the
        /// controls created by this class.
        /// </summary>
        private TaskScheduler _UiScheduler;

        [ImportingConstructor]
        public NFShellView()
        {
            _UiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            InitializeComponent();

            Loaded += RadRibbonWindow_Loaded;
            Activated += RadRibbonWindow_Activated;
            ContentRendered += RadRibbonWindow_ContentRendered;
            Closing += RadRibbonWindow_Closing;
            Closed += RadRibbonWindow_Closed;
        }

        public INFStringLocalizer Localizer { get; private set; }

        public IEventAggregator EventAggregator { get; private set; }

        public INFCommonInfrastructureService CommonInfrastructureService { get; set; }

        [Export]
        public RadDocking DockingManager => RadDocking;

        /// <summary>
        /// Gets the composite MDI document window group. This is only used
        /// for showing MDI documents. All application windows such as tools
        /// and inspectors should not use this area. For wizard dialogs it
        /// may however be useful.
        /// </summary>
        [Export]
        public RadPaneGroup MdiDocumentGroup => MdiDocumentPaneGroup;

        /// <summary>
        /// Gets and sets the value.
        /// </summary>
        public int StatusProgressValue
        {
            get => (int)GetValue(StatusProgressValueProperty);
            set => SetValue(StatusProgressValueProperty, value);
        }

        /// <summary>
        /// Gets and sets the value.
        /// </summary>
        public Visibility StatusProgressVisibility
        {
            get => (Visibility)(GetValue(StatusProgressVisibilityProperty));
            set => SetValue(StatusProgressVisibilityProperty, value);
        }

        [Import]
        private NFShellViewModel ViewModel { get; set; }

        public ExceptionManager ExceptionManager { get; }

        public LogWriter LogWriter { get; }

        public TraceManager TraceManager { get; }

        public bool ValvariaSyncOnlineToOfflineEnabled { get; set; } = true;

        public bool ValvariaSyncOfflineToOnlineEnabled { get; set; } = true;


        /// <summary>
        /// Raised when the loading of the application is complete.
        /// </summary>
        /// <param name="ob"></param>
        private void ApplicationReady(object ob)
        {
        }

        // WICHTIG: Die übernommenen Prism Events sollten direkt im ViewModel behandelt 
        // werden. Hier sollte also bis zum ende der Region Prism_Events nichts 
        // mehr eröffnet werden.
        private void OnWaitCursorTimedEvent(object source, ElapsedEventArgs e)
        {
        }

        public void BringToFront()
        {
        }

        public void Exit(NFProcessExitCode ExitCode, bool Restart = false)
        {
            Arg.ValueIsNotNull(this);

            _MainWindowClosing = true;
            Close();
        }
        // ENDE Prism_Events
        // -----------------------------------------------------------------------------------

        private void StatusMessage(string Text)
        {
            Arg.ValueIsNotNull(this);

            if (CheckAccess())
            {
                TextBlockOperationText.Text = Text;
            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    TextBlockOperationText.Text = Text;
                });
            }
        }

        private void Progress(int Value)
        {
            Arg.ValueIsNotNull(this);
            Arg.MinMaxIsInRange(Value, 1, 100);

            if (CheckAccess())
            {
                StatusProgressValue = Value;
            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    StatusProgressValue = Value;
                });
            }
        }

        private void ProgressVisible(bool Visible)
        {
            Arg.ValueIsNotNull(this);

            if (CheckAccess())
            {
                StatusProgressVisibility = Visible ?
                    Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    StatusProgressVisibility = Visible ?
                        Visibility.Visible : Visibility.Collapsed;
                });
            }
        }

        public override string ToString()
        {
            return "Elvobex Shell";
        }

        private void RadRibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Arg.ValueIsNotNull(sender);

            try
            {
                InitializeShell();
            }
            catch (Exception ex)
            {
                NFShellViewModel.HandleViewException(ex, "RadRibbonWindow_Loaded", "27005");
            }
        }

        private void RadRibbonWindow_Activated(object sender, EventArgs e)
        {
            Arg.ValueIsNotNull(sender);
        }

        /// <summary>
        /// The use of ContentRendered is useful to avoid completely blocking GUI
        /// rendering and painting. If we would like to accomplish the exact same 
        /// thing in Loaded or Initialize event handlers, we would see a flickering 
        /// on screen. The goal here now is to do some initial rendering after the 
        /// window is displayed, in order to get a working UI to the user immediately.
        /// </summary>
        private void RadRibbonWindow_ContentRendered(object sender, EventArgs e)
        {
            Arg.ValueIsNotNull(sender);

            try
            {
                // ContentRendered is called several times and we only want
                // to do this once
                if (!_ModulesLoaded)
                {
                    _ModulesLoaded = true;
                }
            }
            catch (Exception ex)
            {
                NFShellViewModel.HandleViewException(ex, "RadRibbonWindow_ContentRendered", "27006");
            }
        }

        private void RadRibbonWindow_SourceInitialized(object Sender, EventArgs e)
        {
            Arg.ValueIsNotNull(Sender);
        }

        private void RadRibbonWindow_Closing(object sender, CancelEventArgs e)
        {
        }

        private void RadRibbonWindow_Closed(object sender, EventArgs e)
        {
            Arg.ValueIsNotNull(sender);
            ViewModel.CloseView();
        }

        /// <summary>
        /// This procedure is called whenever the selected document window
        /// is changed. That is when the user clicks a new document in the
        /// window list or activates a secondary window.
        /// 
        /// The procedure is also called when the document window group goes
        /// to zero selection which is properly the case when a secondary
        /// window is selected.
        /// </summary>
        private void MdiDocumentPaneGroup_SelectionChanged(object sender,
            RadSelectionChangedEventArgs e)
        {
            Arg.ValueIsNotNull(sender);
            Arg.ValueIsNotNull(e);
        }

        private void RadDocking_Close(object sender, StateChangeEventArgs e)
        {
        }

        private void RadDocking_PreviewClose(object sender, StateChangeEventArgs e)
        {
        }

        /// <summary>
        /// Event is called when the user wants to zoom using the control: a double click on the
        /// zoom slider resets the UI scale. The window hears every double click within it, so one
        /// whose source is no slider is left alone.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UiScaleSlider_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Arg.ValueIsNotNull(sender);
            Arg.ValueIsNotNull(e);
            if (e.Source is Slider)
                ViewModel.UiScale = 1;
        }

        private void RadRibbonWindow_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }

        private void RadRibbonWindow_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Arg.ValueIsNotNull(sender);
            Arg.ValueIsNotNull(e);

            e.Handled = false;

            if (e.MouseDevice.Captured != null)
            {
                e.Handled = false;
                return;
            }

            // Bring main window to front
            BringToFront();
        }

        #region RadRibbonView

        private void RadRibbonView_ApplicationMenuOpenStateChanged(object sender, RadRoutedEventArgs e)
        {
            Arg.ValueIsNotNull(sender);
            Arg.ValueIsNotNull(e);
        }
        #endregion

        // Events, Radwindow
        #region RadDocking
        private void RadDocking_ActivePaneChanged(object sender,
            ActivePangeChangedEventArgs e)
        {
        }

        private void RadDocking_PaneStateChange(object sender, RadRoutedEventArgs e)
        {
        }

        private void RadDocking_ElementLoading(object sender,
            LayoutSerializationLoadingEventArgs e)
        {
            Arg.ValueIsNotNull(sender);
            Arg.ValueIsNotNull(e);
        }

        private void RadDocking_ElementLoaded(object sender,
            LayoutSerializationEventArgs e)
        {
        }

        private void RadDocking_ElementSaving(object sender,
            LayoutSerializationEventArgs e)
        {
            Arg.ValueIsNotNull(sender);
            Arg.ValueIsNotNull(e);
        }

        private void RadDocking_ElementSaved(object sender,
            LayoutSerializationEventArgs e)
        {
            Arg.ValueIsNotNull(sender);
            Arg.ValueIsNotNull(e);
        }

        private void RadDocking_Unpin(object sender, StateChangeEventArgs e)
        {
        }

        private void RadDocking_PreviewShowCompass(object sender,
            PreviewShowCompassEventArgs e)
        {
        }
        #endregion

        #region Public methods

        public string GetString(string ResourceKey) => Localizer.GetString(ResourceKey);

        public void ResetPositionAndSize()
        {
        }

        public bool CloseAllProjects()
        {
            return true;
        }

        /// <summary>
        /// Open an attachment with its associated system program outside
        /// of the program.
        /// </summary>
        public void OpenWithValvariaE2A(string FileUri)
        {
            Arg.IsValidUrl(FileUri, "FileUri");

            // Check files on remote repository.
            var E2AAttachment = OldZendeRelFacade
                .GetValvariaAttachmentsAtRemoteRepositoryForProject(FileUri);

            try
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = E2AAttachment.Uri.ToString(),
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                string Msg = "Error occured when starting associated program. Original message : \""
                    + ex.Message + "\"";
                ApplicationException.ThrowIfError(ex, this, GetType().Name, Msg);
            }
        }

        public void DeleteValvariaAttachment(string AttachmentUri)
        {
            Arg.IsValidUrl(AttachmentUri, "AttachmentUri");

            var Project = OldZendeRelFacade.GetAppContext().Project;
            var File = NFFile.NFGetFileByUri<NFE2AAttachment>(AttachmentUri);
            var Results = OldZendeRelFacade.NFDeleteAttachmentsInRemoteRepository(Project,
                new List<NFAttachment>() { File });
        }

        public void SyncOnlineToOfflineStartedForValvariaE2A(NFRepository OfflineRepository,
            NFProject OfflineProject)
        {
            ViewModel.SyncOnlineToOfflineStartedForValvariaE2A(OfflineRepository, OfflineProject);
        }

        public void SyncOnlineToOfflineFinishedForValvariaE2A(NFRepository OfflineRepository,
            NFProject OfflineProject)
        {
            ViewModel.SyncOnlineToOfflineFinishedForValvariaE2A(OfflineRepository, OfflineProject);
        }

        public void SyncOfflineToOnlineStartedForValvariaE2A(NFRepository OfflineRepository,
            NFProject OfflineProject)
        {
            ViewModel.SyncOfflineToOnlineStartedForValvariaE2A(OfflineRepository, OfflineProject);
        }

        public void SyncOfflineToOnlineFinishedForValvariaE2A(NFRepository OfflineRepository,
            NFProject OfflineProject)
        {
            ViewModel.SyncOfflineToOnlineFinishedForValvariaE2A(OfflineRepository, OfflineProject);
        }

        public void ClearRecentProjectsListSelection() => RecentProjectsListBox.SelectedItem = null;

        public void EnableRibbonKeyTips(bool Enable) => MainRibbonView.IsKeyTipsActivationEnabled = Enable;

        public void ActivatePane(string Tag)
        {
            Arg.ValueIsNotNullOrEmpty(Tag, "Tag");

            RadPane Pane = RadDocking.Panes.FirstOrDefault(n => n.Tag.ToString().Equals(Tag,
                StringComparison.CurrentCultureIgnoreCase));

            if (Pane != null)
            {
                Pane.IsActive = true;
            }
            else
            {
                OperationFailedException.Throw(GetType(), GetType().Name, "");
            }
        }
        #endregion Public methods

        void InitializeShell()
        {
            const string BaseInstallationFolderEnvironmentVariable = "BaseInstallationFolder";

            if ((!File.Exists(NFUrdStartUI.RunDataModel)) && (!File.Exists(NFUrdStartUI.NormalDataModel)))
            {
                string exeDir = AppDomain.CurrentDomain.BaseDirectory;
                string exePath = Path.Combine(exeDir, $"{Assembly.GetExecutingAssembly().GetName().Name.Replace(".vshost", "")}.exe");

                if (File.Exists(exePath))
                {
                    if (Path.GetDirectoryName(Path.GetDirectoryName(exeDir)).Contains("trunk"))
                    {
#if DEBUG

                        NFEnvironment.SetEnvironmentVariable(
                            BaseInstallationFolderEnvironmentVariable,
                            Path.GetDirectoryName(Path.GetDirectoryName(exeDir)), 
                            EnvironmentVariableTarget.User);
#endif
                    }
                    else
                    {
                        // Ignore folder of this exe and get previous dir.
                        NFEnvironment.SetEnvironmentVariable(BaseInstallationFolderEnvironmentVariable,
                            Path.GetDirectoryName(exeDir.TrimEnd(Path.DirectorySeparatorChar,
                            Path.AltDirectorySeparatorChar)), EnvironmentVariableTarget.User);
                    }
                }
            }

            string BaseInstallationDir = ViewModel.GetBaseInstallationFolder();

            if (BaseInstallationDir == null)
            {
                EnvironmentVariableException.Throw(MethodBase.GetCurrentMethod(),
                    GetType().Name, BaseInstallationFolderEnvironmentVariable);
            }

            // Set startup location
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            if (_WindowState != null && _WindowState.Exists)
            {
                WindowState = _WindowState.IsMaximized ?
                    WindowState.Maximized : WindowState.Normal;
                Left = _WindowState.Left;
                Top = _WindowState.Top;
                Width = _WindowState.Width;
                Height = _WindowState.Height;

                // If the window is open outside of the visible screen, the visible screen
                // will be center of the screen. The screen should witdh of 1280 and height
                // of 1024. The screen could however be bigger.
                if (Left <= -(Screens.VirtualWidth - NFDim.ScreenWidth))
                {
                    Left = NFDim.DefaultWindowLeftPosition;
                }

                if (Top < 0 || Top > NFDim.ScreenHeight)
                {
                    Top = NFDim.DefaultWindowTopPosition;
                }

                if (Width < NFDim.DefaultMinimumWindowWidth)
                {
                    Width = NFDim.DefaultMinimumWindowWidth;
                }

                if (Height < NFDim.DefaultMinimumWindowHeight)
                {
                    Height = NFDim.DefaultMinimumWindowHeight;
                }
            }
            else
            {
                ResetPositionAndSize();
            }

            // ---------------------------------------------------------
            // Events
            // ---------------------------------------------------------
            this.AddHandler(Window.MouseDoubleClickEvent,
                new MouseButtonEventHandler(UiScaleSlider_MouseDoubleClick), true);

            // Mouse wheel
            PreviewMouseWheel += RadRibbonWindow_PreviewMouseWheel;
            PreviewMouseDown += RadRibbonWindow_PreviewMouseDown;

            // RadRibbonView
            this.AddHandler(RadRibbonView.ApplicationMenuOpenStateChangedEvent,
                new RadRoutedEventHandler(RadRibbonView_ApplicationMenuOpenStateChanged));

            // Docking
            RadDocking.Close += RadDocking_Close;
            RadDocking.PreviewClose += RadDocking_Close;
            RadDocking.PreviewClose += RadDocking_PreviewClose;
            RadDocking.ActivePaneChanged += RadDocking_ActivePaneChanged;
            RadDocking.PaneStateChange += RadDocking_PaneStateChange;

            RadDocking.ElementLoading += RadDocking_ElementLoading;
            RadDocking.ElementLoaded += RadDocking_ElementLoaded;
            RadDocking.ElementSaving += RadDocking_ElementSaving;
            RadDocking.ElementSaved += RadDocking_ElementSaved;
            RadDocking.Unpin += RadDocking_Unpin;
            RadDocking.PreviewShowCompass += RadDocking_PreviewShowCompass;
            SourceInitialized += RadRibbonWindow_SourceInitialized;
        }
    }
}
