using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.ComponentModel.Composition;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using Telerik.Windows.Controls.Navigation;

namespace Elvobex.Presentation.WPF.Shell
{
	/// <summary>
	/// Interaktionslogik für NFShellViewWindow.xaml
	/// </summary>
	[PartCreationPolicy(CreationPolicy.Shared), Export]
	public partial class NFShellViewWindow : Window, INFShellView
	{

		[ImportingConstructor]
		public NFShellViewWindow()
		{
            InitializeComponent();

            // The handlers are attached after InitializeComponent because the named elements such
            // as RadDocking and MdiDocumentPaneGroup exist only once the XAML has loaded.
            this.Closing += Window_Closing;
            this.Closed += Window_Closed;
            this.Loaded += Window_Loaded;
            this.Activated += Window_Activated;
            this.PreviewMouseWheel += Window_PreviewMouseWheel;
            this.PreviewMouseDown += Window_PreviewMouseDown;
            this.SizeChanged += Window_SizeChanged;
            this.LocationChanged += Window_LocationChanged;
            this.PreviewKeyDown += Window_KeyDown;
            this.MdiDocumentPaneGroup.SelectionChanged += MdiDocumentPaneGroup_SelectionChanged;
            this.RadDocking.Close += RadDocking_Close;
            this.RadDocking.PreviewClose += RadDocking_PreviewClose;
            this.RadDocking.ActivePaneChanged += RadDocking_ActivePaneChanged;
            this.RadDocking.PaneStateChange += RadDocking_PaneStateChange;
            this.RadDocking.ElementLoading += RadDocking_ElementLoading;
            this.RadDocking.ElementLoaded += RadDocking_ElementLoaded;
            this.RadDocking.ElementSaving += RadDocking_ElementSaving;
            this.RadDocking.ElementSaved += RadDocking_ElementSaved;
            this.RadDocking.Unpin += RadDocking_Unpin;
            this.RadDocking.PreviewShowCompass += RadDocking_PreviewShowCompass;

            // The shell's bounds and state are kept under the ZendeRelShell settings.
            _WindowState = new NFPersistWindowState(this, "ZendeRelShell");

            // The window is created through the service locator (NFBootstrapper.CreateShell), which already holds
            // the event aggregator.
            EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            EventAggregator.GetEvent<NFApplicationReadyEvent>().Subscribe(ApplicationReady, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFStatusMessageEvent>().Subscribe(StatusMessage, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProgressEvent>().Subscribe(Progress, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProgressVisibleEvent>().Subscribe(ProgressVisible, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFShutDownEvent>().Subscribe(ExitCode => Exit(ExitCode), ThreadOption.UIThread);
            // While a project opens or an undo/redo runs, the busy indicator covers the panes with the text published.
            EventAggregator.GetEvent<NFApplicationBusyMessageEvent>().Subscribe(Text => BusyIndicator.BusyContent = Text, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFApplicationBusyChangedEvent>().Subscribe(Busy => BusyIndicator.IsBusy = Busy, ThreadOption.UIThread);
        }


        /// <summary>
        /// Gets the Localizer class instance
        /// </summary>
        public INFStringLocalizer Localizer { get; private set; }


		/// <summary>
		/// Gets the IEventAggregator class instance
		/// </summary>
		public IEventAggregator EventAggregator { get; private set; }


        /// <summary>
        /// Gets or sets the INFCommonInfrastructureService instance
        /// </summary>
        public INFCommonInfrastructureService CommonInfrastructureService { get; set; }


        /// <summary>
        /// These are exported through MEF so other parts can reach the docking control and the
        /// document pane group without a reference to the window.
        /// </summary>
        [Export]
        public RadDocking DockingManager { get { return RadDocking; } }


        [Export]
        public RadPaneGroup MdiDocumentGroup { get { return MdiDocumentPaneGroup; } }


        /// <summary>
        /// Both properties are registered with the window as the owner type, with the defaults of
        /// their types, and the XAML binds to them by name through the ancestor Window.
        /// </summary>
        public static readonly DependencyProperty StatusProgressValueProperty = DependencyProperty.Register("StatusProgressValue", typeof(int), typeof(NFShellViewWindow), new UIPropertyMetadata(0));
        public static readonly DependencyProperty StatusProgressVisibilityProperty = DependencyProperty.Register("StatusProgressVisibility", typeof(Visibility), typeof(NFShellViewWindow), new UIPropertyMetadata(Visibility.Visible));

        public int StatusProgressValue
        {
            get { return (int)GetValue(StatusProgressValueProperty); }
            set { SetValue(StatusProgressValueProperty, value); }
        }

        public Visibility StatusProgressVisibility
        {
            get { return (Visibility)GetValue(StatusProgressVisibilityProperty); }
            set { SetValue(StatusProgressVisibilityProperty, value); }
        }

		[Import]
		private NFShellViewModel ViewModel { get; set; }


        public ExceptionManager ExceptionManager
        {
            get { return EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>(); }
        }

        public LogWriter LogWriter
        {
            get { return EnterpriseLibraryContainer.Current.GetInstance<LogWriter>(); }
        }

        public TraceManager TraceManager
        {
            get { return EnterpriseLibraryContainer.Current.GetInstance<TraceManager>(); }
        }


        public bool ValvariaSyncOnlineToOfflineEnabled { get; set; }

        public bool ValvariaSyncOfflineToOnlineEnabled { get; set; }


        private bool _Initialized;
        private bool _MainWindowClosing;
        private bool _ModulesLoaded = false;
        private bool _NoPaneSelectEvents = false;
        private bool _ApplicationMenuOpenState;

        /// <summary>
        /// The modules are loaded: the progress bar shown while the Manager starts is hidden. No stored docking layout
        /// is loaded, so the panes stand as the modules placed them, and each pane's module hears so by the pane's Tag.
        /// </summary>
        private void ApplicationReady(object ob)
        {
            _ModulesLoaded = true;
            ProgressVisible(false);
            foreach (RadPane Pane in RadDocking.Panes)
                EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Publish(Pane.Tag as string);
            RegisterGlobalShortcuts();
        }

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        /// <summary>
        /// The global shortcuts that the settings page stores (Keyboard...Key with its Alt, Control and Shift: the
        /// attachment dialog, to the list, to the structure) are registered with the system for this window, as they
        /// stand at the start; a press publishes the shortcut's event, on which the viewer attaches while the Manager
        /// is in the foreground.
        /// </summary>
        private void RegisterGlobalShortcuts()
        {
            INFSystemClientService SystemService = ServiceLocator.Current.GetInstance<INFSystemClientService>();
            IntPtr Handle = new WindowInteropHelper(this).Handle;
            string[] Names = { "KeyboardAttachmentBox", "KeyboardToList", "KeyboardToStructure" };
            for (int Id = 0; Id < Names.Length; Id++)
            {
                int KeyCode = SystemService.GetIntSetting(Names[Id] + "Key", 0);
                if (KeyCode == 0)
                    continue;
                uint Modifiers = (SystemService.GetBoolSetting(Names[Id] + "Alt") ? 1u : 0u) | (SystemService.GetBoolSetting(Names[Id] + "Control") ? 2u : 0u) | (SystemService.GetBoolSetting(Names[Id] + "Shift") ? 4u : 0u);
                RegisterHotKey(Handle, Id, Modifiers, (uint)KeyInterop.VirtualKeyFromKey((Key)KeyCode));
            }
            HwndSource.FromHwnd(Handle).AddHook(GlobalShortcutPressed);
        }

        private IntPtr GlobalShortcutPressed(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_HOTKEY = 0x0312;
            if (msg == WM_HOTKEY && wParam.ToInt32() == 0)
                EventAggregator.GetEvent<NFGlobalShortcutAttachByDialogEvent>().Publish(null);
            else if (msg == WM_HOTKEY && wParam.ToInt32() == 1)
                EventAggregator.GetEvent<NFGlobalShortcutAttachToListEvent>().Publish(null);
            else if (msg == WM_HOTKEY && wParam.ToInt32() == 2)
                EventAggregator.GetEvent<NFGlobalShortcutAttachToStructureEvent>().Publish(null);
            return IntPtr.Zero;
        }

        private void OnWaitCursorTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            RadBusyIndicator busyIndicator = (RadBusyIndicator)source;
            // The timer fires on a thread-pool thread, and the busy indicator may only be changed
            // on the UI thread, so the change is marshalled through the dispatcher. The source
            // must be the busy indicator itself, or the cast throws.
            Application.Current.Dispatcher.Invoke((Action)(() =>
               busyIndicator.IsBusyIndicatorShowDelayExpired = true
            ));
        }

        /// <summary>
        /// Befehl -> Anzeigen Statusleiste
        /// </summary>
        private void StatusMessage(string Text)
        {
            StatusUsername.Text = Text;
        }

        /// <summary>
        /// Aktualisiert den Wert im Statusbalken .
        /// </summary>
        /// <param name="Value">Zu setzender Wert.</param>
        private void Progress(int Value)
        {
            StatusProgressValue = Value;
        }

        private void ProgressVisible(bool Visible)
        {
            // Hidden rather than Collapsed keeps the progress bar's space in the status bar, so
            // the items around it do not shift when it appears.
            StatusProgressVisibility = Visible ? Visibility.Visible : Visibility.Hidden;
        }

        private readonly NFPersistWindowState _WindowState;

        public override string ToString()
        {
            return NFStringHelper.ToStringHelper(this.GetType());
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
		}

        private void Window_Activated(object sender, EventArgs e)
        {
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
          
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This is set before the settings are touched, so the flag is already true even if
            // saving the settings throws.
            _MainWindowClosing = true;
            ShutDownSubscribers();

            // The maximized state, and the normal position and size, go through the window state
            // set up in the constructor.
            _WindowState.Save();
		}

		/// <summary>
		/// Once, as the Manager ends: the modules' shut-down subscribers save their settings (the viewer its PDF
		/// annotations) while their views still stand, and the child windows keep their visible state as they close.
		/// </summary>
		private void ShutDownSubscribers()
		{
			INFInfrastructureClientService InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
			if (InfrastructureClientService.ShutDownRunning)
				return;
			InfrastructureClientService.ShutDownRunning = true;
			foreach (INFShutDownSubscriber Subscriber in InfrastructureClientService.ShutDownSubscribers.ToList())
				Subscriber.ShutDown();
		}

		/// <summary>
		/// The Manager ends with its main window: the child windows (the viewer's by default) only hide when closed.
		/// </summary>
		private void Window_Closed(object sender, EventArgs e)
        {
            Application.Current.Shutdown();
		}

		private void Window_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
		{
		}


		private void Window_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
		}


        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        void Window_LocationChanged(object Sender, EventArgs e)
        {
        }


        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Every key press is traced before any filtering, so the log also shows keys that are
            // ignored below.
            NFLogHelper.WriteTraceSource(TraceEventType.Information, "Window_KeyDown=" + e.Key);

            // Key presses go on to the key tip check only while the mouse is directly over the
            // window itself and not over a child element.
            if (this.IsMouseDirectlyOver == false)
            {
                return;
            }

            NFLogHelper.WriteTraceSource(TraceEventType.Information, "Window_KeyDown_X");

            // Only keys that the ribbon treats as key tips get past this point.
            if (RadKeyboardNavigation.IsKeyTip(e.Key) == false)
            {
                return;
            }

            NFLogHelper.WriteTraceSource(TraceEventType.Information, "Window_KeyDown_Y");
        }


        private void MdiDocumentPaneGroup_SelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            var Pane = MdiDocumentPaneGroup.SelectedItem as RadPane;
            if (Pane != null)
                EventAggregator.GetEvent<NFPanelActivatedEvent>().Publish(Pane);
		}

		/// <summary>
		/// The closed panes go to their controllers (a project's pane closes the project), and each pane's
		/// view model hears that its pane (by its Tag) was closed.
		/// </summary>
		private void RadDocking_Close(object sender, StateChangeEventArgs e)
		{
            var Panes = e.Panes.ToList();
            EventAggregator.GetEvent<NFPanelsClosedEvent>().Publish(Panes);
            foreach (RadPane Pane in Panes)
                EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Publish(Pane.Tag as string);
		}


		private void RadDocking_PreviewClose(object sender, StateChangeEventArgs e)
		{
		}


		private void UiScaleSlider_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
		}

        /// <summary>
        /// The application menu opens and closes in turn: while it is open, the WinForms-hosted viewers and the text
        /// editor, which would draw over it, are hidden, and shown again as it closes.
        /// </summary>
        private void RadRibbonView_ApplicationMenuOpenStateChanged(object sender, RadRoutedEventArgs e)
        {
            _ApplicationMenuOpenState = !_ApplicationMenuOpenState;
            EventAggregator.GetEvent<NFWinFormControlsVisibilityEvent>().Publish(!_ApplicationMenuOpenState);
        }

        /// <summary>
        /// The application menu's settings entry opens the settings dialog (NFSettingsView) in the sizable modal
        /// dialog region.
        /// </summary>
        private void SettingsButton_Click(object sender, RoutedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<IRegionManager>().RequestNavigate(NFRegionNames.ModalSizableDialogRegion, new Uri("/NFSettingsView", UriKind.Relative));
        }

        private void RadDocking_ActivePaneChanged(object sender, ActivePangeChangedEventArgs e)
        {
            if (e.NewPane != null)
                EventAggregator.GetEvent<NFPanelActivatedEvent>().Publish(e.NewPane);
		}

		private void RadDocking_PaneStateChange(object sender, RadRoutedEventArgs e)
		{
		}


		private void RadDocking_ElementLoading(object sender, LayoutSerializationLoadingEventArgs e)
		{
		}


		private void RadDocking_ElementLoaded(object sender, LayoutSerializationEventArgs e)
		{
		}

		private void RadDocking_ElementSaving(object sender, LayoutSerializationEventArgs e)
		{
		}

		private void RadDocking_ElementSaved(object sender, LayoutSerializationEventArgs e)
		{
		}

		private void RadDocking_Unpin(object sender, StateChangeEventArgs e)
		{
		}


		private void RadDocking_PreviewShowCompass(object sender, PreviewShowCompassEventArgs e)
		{
		}


		/// <summary>
		/// Activates the pane whose Tag is the given one (case does not matter); none matching changes nothing.
		/// </summary>
		public void ActivatePane(string Tag)
		{
            RadPane Pane = RadDocking.Panes.FirstOrDefault(n => Tag.Equals(n.Tag as string, StringComparison.InvariantCultureIgnoreCase));

            if (Pane != null)
                RadDocking.ActivePane = Pane;
        }


        public string GetString(string ResourceKey)
        {
            // The resource base name is fixed, and the lookup always uses this window's assembly
            // whatever the caller is.
            return NFStringResourceHelper.GetResourceString(@"ProjectManager.Presentation.Resources.Resource", typeof(NFShellViewWindow).Assembly, ResourceKey);
        }


        /// <summary>
        /// Das Fenster ist aktiv und befindet sich im Vordergrund.
        /// </summary>
        public void BringToFront()
        {
            // A hidden or minimized window is restored first, because activating it in either
            // state would not show it to the user.
            if (Visibility == Visibility.Hidden)
            {
                Visibility = Visibility.Visible;
            }

            if (WindowState == System.Windows.WindowState.Minimized)
            {
                WindowState = System.Windows.WindowState.Normal;
            }

            Activate();

            // This runs only when the first Activate did not leave the window active.
            if (this.IsActive == false)
            {
                Topmost = true;
                // Activate alone can fail to bring the window forward; making it topmost for the
                // moment of a second Activate forces it to the front, and resetting Topmost
                // straight after keeps it from staying above other windows.
                Activate();
                Topmost = false;
            }

        }

        /// <summary>
        /// Exits ElvobexManager software with exit code
        /// </summary>
        /// <param name="ExitCode">Application exit code</param>
        /// <param name="Restart">Restart application</param>
        public void Exit(NFProcessExitCode ExitCode, bool Restart = false)
        {
            _MainWindowClosing = true;
            ShutDownSubscribers();
            Application.Current.Shutdown((int)ExitCode);
        }



		#region Projektaktionen

		public void ResetPositionAndSize()
		{

		}


        public bool CloseAllProjects()
        {
            // This always reports success, so callers go on as if every project closed.
            return true;
        }


        public void OpenWithValvariaE2A(string FileUri)
        {
        }

        public void DeleteValvariaAttachment(string AttachmentUri)
        {
        }


        public void SyncOnlineToOfflineStartedForValvariaE2A(NFRepository OfflineRepository, NFProject OfflineProject)
        {
            NotificationContent Content = new NotificationContent();
            // There is no close button, so the notification goes away only through the Stop button
            // or through the manager itself.
            Content.CloseButtonVisibility = Visibility.Collapsed;
            Content.ImageSymbol = NFTaskDialogSymbol.Information;
            // The notification is half the window width but never below 450: a 1200-wide window
            // gives 600, while an 800-wide window gives 450.
            Content.Width = Math.Max(450, this.ActualWidth / 2);

            NotificationButton Abort = new NotificationButton();
            Abort.Content = "Stop";
            // The project is carried on the button so the click handler can tell which project's
            // sync to stop.
            Abort.Tag = OfflineProject;
            Content.Buttons.Add(Abort);

            NFNotificationManager NotificationManager = NFAppManager.GetObject(NFGlobalNames.NotificationManager) as NFNotificationManager;
            NotificationManager.Show(Content);
        }


        public void SyncOnlineToOfflineFinishedForValvariaE2A(NFRepository OfflineRepository, NFProject OfflineProject)
        {
            NotificationContent Content = new NotificationContent();

            NFNotificationManager NotificationManager = NFAppManager.GetObject(NFGlobalNames.NotificationManager) as NFNotificationManager;
            NotificationManager.Show(Content);
        }


        public void SyncOfflineToOnlineStartedForValvariaE2A(NFRepository OfflineRepository, NFProject OfflineProject)
        {
            NotificationContent Content = new NotificationContent();
            Content.CloseButtonVisibility = Visibility.Collapsed;
            Content.ImageSymbol = NFTaskDialogSymbol.Information;
            Content.Width = Math.Max(450, this.ActualWidth / 2);

            NotificationButton Abort = new NotificationButton();
            Abort.Content = "Stop";
            Abort.Tag = OfflineProject;
            Content.Buttons.Add(Abort);

            NFNotificationManager NotificationManager = NFAppManager.GetObject(NFGlobalNames.NotificationManager) as NFNotificationManager;
            NotificationManager.Show(Content);
        }


        public void SyncOfflineToOnlineFinishedForValvariaE2A(NFRepository OfflineRepository, NFProject OfflineProject)
        {
        }

        #endregion


        #region Attachments

        public void ClearRecentProjectsListSelection()
        {
            // Clearing the selection lets the user pick the same recent project again, because a
            // ListBox raises SelectionChanged only when the selection actually changes.
            RecentProjectsListBox.UnselectAll();
        }

        #endregion


        /// <summary>
        /// Enable or disable ribbon key tips
        /// </summary>
        /// <param name="Enable"></param>
        public void EnableRibbonKeyTips(bool Enable)
        {
            // All three key tip flags are always switched together, so the ribbon never shows key
            // tips it cannot act on, or the reverse.
            if(Enable == false)
            {
                MainRibbonView.IsKeyTipGroupEnabled = false;
                MainRibbonView.IsKeyTipGroupDisplayed = false;
                MainRibbonView.IsKeyTipContainerDecorationEnabled = false;
            }
            else
            {
                MainRibbonView.IsKeyTipGroupEnabled = true;
                MainRibbonView.IsKeyTipGroupDisplayed = true;
                MainRibbonView.IsKeyTipContainerDecorationEnabled = true;
            }
            
        }
    }
}
