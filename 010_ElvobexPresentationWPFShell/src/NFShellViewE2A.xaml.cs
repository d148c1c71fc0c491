/*
 * Hosts a Telerik RadDocking whose MDI document pane group holds the program's document panes, and
 * exports both so other MEF parts can reach them. When content first renders, the window takes its
 * state, size and position from the first NFE2AView pane in that group. Selecting a pane passes it
 * to NFBrowserUserInterface and focuses it. Closing a document pane only collapses it. A change of
 * active pane hides the two sync buttons. The window also offers localized strings with a
 * fallback, bringing itself to the front, and shutting the application down with an exit code.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using InterKommNet;
using ValvariaE2A = Beihilfe.AFAME2A;
using ValvariaE2uAfami = Beihilfe.AFAME2UAFAMI;
using ValvariaShared = Beihilfe.VALVARIAShared;
using Elvobex.Common;
using Elvobex.Resources;
using Elvobex.Shared;
using Elvobex.BusinessLayer.ApplicationServices;
using Elvobex.Client.Wcf;
using Elvobex.CommonInfrastructure;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Shared;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using T4W;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Elvobex.Presentation.WPF.Module.Services;
using Elvobex;
using WatiN.Core;
using System.ServiceModel.Configuration;
using System.Windows.Input;
using Elvobex.Tools;
using Telerik.Windows.Controls.Docking;
using Telerik.Windows.Controls;
using Elvobex.Shared.Dto;
using Newtonsoft.Json;

using Elvobex.Presentation.WPF.Module.Projects;
using Newtonsoft.Json.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;
using System.ServiceModel.Description;


namespace Elvobex.Presentation.WPF.Shell
{
  [Export]
  [PartCreationPolicy(CreationPolicy.Shared)]


  public partial class NFShellViewE2A : Window, INFShellView, INotifyPropertyChanged
  {
    /// <summary>
    /// Dependency properties let XAML bindings follow progress changes. The value starts at 0 and
    /// the bar starts visible, and the wrappers further down read and write only through GetValue
    /// and SetValue.
    /// </summary>
    public static readonly DependencyProperty StatusProgressValueProperty = DependencyProperty.Register("StatusProgressValue", typeof(int), typeof(NFShellViewE2A), new UIPropertyMetadata(0));
    public static readonly DependencyProperty StatusProgressVisibilityProperty = DependencyProperty.Register("StatusProgressVisibility", typeof(Visibility), typeof(NFShellViewE2A), new UIPropertyMetadata(Visibility.Visible));

    public event PropertyChangedEventHandler PropertyChanged;

    private readonly NFPersistWindowState _WindowState;
    private bool _Initialized = false;
    private bool _MainWindowClosing = false;
    private bool _ModulesLoaded = false;
    /// <summary>
    /// While true, MdiDocumentPaneGroup_SelectionChanged returns at once, so a selection change
    /// neither activates nor focuses a pane.
    /// </summary>
    private bool _NoPaneSelectEvents = false;

    private ValvariaShared.InterKomm _InterKommSlave;
    private bool _ValvariaSyncOnlineToOfflineEnabled = true;
    private bool _ValvariaSyncOfflineToOnlineEnabled = true;

    private bool _E2aFullScreenMode = false;
    private bool _E2aHalfScreenMode = false;

    #region Properties
    public Elvobex.Tools.INFStringLocalizer Localizer { get; private set; }
    public IEventAggregator EventAggregator { get; private set; }

    public Elvobex.Common.INFCommonInfrastructureService CommonInfrastructureService { get; set; }

    /// <summary>
    /// The export hands out the RadDocking element from XAML, so importers get this window's live
    /// control and not a copy.
    /// </summary>
    [Export]
    public RadDocking DockingManager
    {
      get { return RadDocking; }
    }

    /// <summary>
    /// Exported the same way as DockingManager. ActivatePane and Window_ContentRendered use this
    /// property to reach the group that holds the panes.
    /// </summary>
    [Export]
    public RadPaneGroup MdiDocumentGroup
    {
      get { return MdiDocumentPaneGroup; }
    }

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
    /// <summary>
    /// MEF sets this import after the constructor has run, so it is still null inside the
    /// constructor.
    /// </summary>
    [Import]
    private NFShellViewModel ViewModel { get; set; }

    /// <summary>
    /// Each get asks EnterpriseLibraryContainer.Current afresh, and the same holds for LogWriter
    /// and TraceManager; nothing is cached in this class.
    /// </summary>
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

    public bool ValvariaSyncOnlineToOfflineEnabled
    {
      // The getter returns true only when both sync directions are enabled, so turning either one
      // off makes this property and ValvariaSyncOfflineToOnlineEnabled both read false; the setter
      // writes only its own direction.
      get { return _ValvariaSyncOnlineToOfflineEnabled && _ValvariaSyncOfflineToOnlineEnabled; }
      set { _ValvariaSyncOnlineToOfflineEnabled = value; }
    }

    public bool ValvariaSyncOfflineToOnlineEnabled
    {
      // Same combined check as ValvariaSyncOnlineToOfflineEnabled: reading this reports whether both
      // directions are enabled, not just offline-to-online.
      get { return _ValvariaSyncOnlineToOfflineEnabled && _ValvariaSyncOfflineToOnlineEnabled; }
      set { _ValvariaSyncOfflineToOnlineEnabled = value; }
    }
    #endregion
    #region Constructor
    /// <summary>
    /// MEF creates the single shared instance through this constructor; no imports are passed to
    /// it.
    /// </summary>
    [ImportingConstructor]
    public NFShellViewE2A()
    {
    }
    #endregion
    #region Event Handlers
    private void ApplicationReady(object ob)
    {

    }

    /// <summary>
    /// In ribbon mode the document group is scaled so that it fills the window minus 280 px across
    /// and 80 px down. For example, a 1280x800 window with a 1000x720 group gives a scale of 1.0 by
    /// 1.0. The group then shrinks to 976x696, and the docking becomes 976x712 and sits at (8,8) on
    /// its Canvas. Outside ribbon mode the window is only moved.
    /// </summary>
    private void InitializeInterKomm()
    {
      if (NFBrowserInteractiveUserInterface.Instance.RibbonMode == true)
      {
        double oldWidth = MdiDocumentPaneGroup.ActualWidth;
        double oldHeight = MdiDocumentPaneGroup.ActualHeight;
        // The scale comes from the group's ActualWidth and ActualHeight, which are real values
        // only after layout, so this needs to run once the window has been measured.
        MdiDocumentPaneGroup.RenderTransform = new ScaleTransform((this.ActualWidth - 280) / oldWidth, (this.ActualHeight - 80) / oldHeight);
        MdiDocumentPaneGroup.Width = oldWidth - 24;
        MdiDocumentPaneGroup.Height = oldHeight - 24;

        RadDocking.Width = MdiDocumentPaneGroup.Width;
        RadDocking.Height = MdiDocumentPaneGroup.Height + 16;
        Canvas.SetLeft(RadDocking, 8);
        Canvas.SetTop(RadDocking, 8);
      }

      if (NFBrowserInteractiveUserInterface.Instance.RibbonMode == false)
      {
        Utilities.ScreenSizePosition.MoveThisWindowToRightBelow(this);
      }

    }

    private void InterKommSlave_ReceivedMessage(object sender, ValvariaShared.InterKommEventArgs e)
    {
    }

    private void OnWaitCursorTimedEvent(object source, System.Timers.ElapsedEventArgs e)
    {
    }

    private void StatusMessage(string Text)
    {
    }

    private void Progress(int Value)
    {
    }

    private void ProgressVisible(bool Visible)
    {
    }

    public void NotifyPropertyChanged(string info)
    {
    }

    public override string ToString()
    {
      return null;
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {

    }

    private void Window_Activated(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Runs after the window content is first rendered, so the pane group is already filled. Each
    /// item is cast to RadPane by the foreach, so an item of any other type throws.
    /// </summary>
    private void Window_ContentRendered(object sender, EventArgs e)
    {
      // Only the first NFE2AView in the group sets the window; the loop stops after it whether or
      // not that view carries a saved ValvariaE2AWindowState.
      NFE2AView NFE2AViewTmpF;

      foreach (RadPane pane in MdiDocumentGroup.Items)
      {

        if (pane is NFE2AView)
        {
          NFE2AViewTmpF = pane as NFE2AView;

          if (NFE2AViewTmpF.ValvariaE2AWindowState != null)
          {
            this.WindowState = NFE2AViewTmpF.ValvariaE2AWindowState.WindowState;

            // A stored value of 0 means the current value is kept. A saved Left or Top of exactly
            // 0 is therefore skipped too, and the window stays where it is on that axis.
            if (NFE2AViewTmpF.ValvariaE2AWindowState.Height != 0) this.Height = NFE2AViewTmpF.ValvariaE2AWindowState.Height;
            if (NFE2AViewTmpF.ValvariaE2AWindowState.Width != 0) this.Width = NFE2AViewTmpF.ValvariaE2AWindowState.Width;
            if (NFE2AViewTmpF.ValvariaE2AWindowState.Left != 0) this.Left = NFE2AViewTmpF.ValvariaE2AWindowState.Left;
            if (NFE2AViewTmpF.ValvariaE2AWindowState.Top != 0) this.Top = NFE2AViewTmpF.ValvariaE2AWindowState.Top;

            break;
          }
          else
          {
            // With no saved ValvariaE2AWindowState, the view's own WindowState and size and position
            // are used, with the same rule that zero means keep the current value.
            this.WindowState = NFE2AViewTmpF.WindowState;

            if (NFE2AViewTmpF.Height != 0) this.Height = NFE2AViewTmpF.Height;
            if (NFE2AViewTmpF.Width != 0) this.Width = NFE2AViewTmpF.Width;
            if (NFE2AViewTmpF.Left != 0) this.Left = NFE2AViewTmpF.Left;
            if (NFE2AViewTmpF.Top != 0) this.Top = NFE2AViewTmpF.Top;

            break;
          }
        }
      }
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
    }

    private void Window_Closed(object sender, EventArgs e)
    {
    }

    void MdiDocumentPaneGroup_SelectionChanged(object sender, RadSelectionChangedEventArgs e)
    {
      if (_NoPaneSelectEvents == true)
        return;

      // SelectedItem is passed with 'as', so a selection that is not a RadPane arrives as null.
      NFBrowserUserInterface.Instance.ActivatePane(MdiDocumentPaneGroup.SelectedItem as RadPane);

      //Focus the content of Active pane
      object selectedItem = MdiDocumentPaneGroup.SelectedItem;
      // Both static flags are set to true on every selection change, before the focus step.
      WatiN.Core.DialogHandlers.ConfirmDialogHandler.lastÄnderungenHandelEbGidischYes = true;
      WatiN.Core.DialogHandlers.ConfirmDialogHandler.E2A_Eingabe_exist = true;
      // Only a RadDocumentPane gets keyboard focus. Other RadPane types are still passed to
      // ActivatePane above but are not focused.
      if (selectedItem is RadDocumentPane)
      {
        (selectedItem as RadDocumentPane).Focus();
      }
    }

    /// <summary>
    /// Only an NFDocumentViewPane sender is acted on; any other sender is ignored.
    /// </summary>
    private void RadDocking_Close(object sender, StateChangeEventArgs e)
    {
      if (sender is NFDocumentViewPane)
      {
        (sender as NFDocumentViewPane).Visibility = System.Windows.Visibility.Collapsed;
      }
    }

    /// <summary>
    /// Collapsing the pane and marking the event handled hides the pane while the docking does not
    /// carry on with a real close. The null check keeps a direct call with no event args from
    /// throwing.
    /// </summary>
    private void RadDocking_PreviewClose(object sender, StateChangeEventArgs e)
    {
      if (sender is NFDocumentViewPane)
      {
        (sender as NFDocumentViewPane).Visibility = System.Windows.Visibility.Collapsed;
        if (e != null )
        {
          e.Handled = true; //Currently it is not possible to close the MDI at run time. In feature we ca handle it by toggle the button on Ribbon, Write now just give kind the feedback that document closed
        }
      }
    }

    private void UiScaleSlider_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
    }

    private void Window_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
    }

    private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
    }

    private void Window_KeyUp(object sender, KeyEventArgs e)
    {
    }

    private void RadDocking_ActivePaneChanged(object sender, ActivePangeChangedEventArgs e)
    {
      // The buttons are hidden only when the change did not come from focus moving inside a pane.
      // Both buttons must already exist, because they can be null before XAML has created them.
      if (e.ActivePaneChangedSourceType != ActivePaneChangedSourceType.FocusedElementChanged &&
           radButtonSyncOnlineToOffline != null && radButtonSyncOfflineToOnline != null)
      {
        // A change to no active pane leaves the buttons as they are.
        if (e.ActivePane == null)
          return;

        radButtonSyncOnlineToOffline.Visibility = System.Windows.Visibility.Collapsed;
        radButtonSyncOfflineToOnline.Visibility = System.Windows.Visibility.Collapsed;
      }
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
      // A hot-zone offset of 0 and a background opacity of about 0.26 are applied each time the
      // docking compass is about to be shown.
      e.Options.HotZoneOffset = 0.0;
      e.Options.BackgroundOpacity = 0.259999990463257;
    }

    private void radButtonSyncOpen1_Click(object sender, RoutedEventArgs e)
    {
    }

    private void radButtonSyncOpen2_Click(object sender, RoutedEventArgs e)
    {
    }

    #endregion
    #region Methods
    /// <summary>
    /// Any exception from the localizer, including one thrown when Localizer was never set, yields
    /// the key in brackets. For example, "Title" becomes "[Title]", so a missing text shows up on
    /// screen and does not crash the caller.
    /// </summary>
    public string GetString(string ResourceKey)
    {
      try
      {
        return Localizer.GetString(ResourceKey);
      }
      catch
      {
        return "[" + ResourceKey + "]";
      }
    }
    /// <summary>
    /// ShowInTaskbar is set and a minimized window is restored before Show and Activate. Otherwise
    /// Activate would act on a window that stays minimized.
    /// </summary>
    public void BringToFront()
    {
      ShowInTaskbar = true;

      if (WindowState == WindowState.Minimized)
        WindowState = WindowState.Normal;

      Show();
      Activate();
    }
    public void Exit(NFProcessExitCode ExitCode, bool Restart = false)
    {
      // The enum's numeric value becomes the process exit code through Application.Shutdown.
      Application.Current.Shutdown((int)ExitCode);
    }
    public void ResetPositionAndSize()
    {
    }
    public bool CloseAllProjects()
    {
      return true;
    }
    #endregion

    #region VALVARIA-Interface: Delegates for E2A

    public void OpenWithValvariaE2A(string FileUri)
    {
    }

    public void DeleteValvariaAttachment(string AttachmentUri)
    {
    } 

    public void SyncOnlineToOfflineStartedForValvariaE2A(NFRepository OfflineRepository, NFProject OfflineProject)
    {
    }

    public void SyncOnlineToOfflineFinishedForValvariaE2A(NFRepository OfflineRepository, NFProject OfflineProject)
    {
    }

    public void SyncOfflineToOnlineStartedForValvariaE2A(NFRepository OfflineRepository, NFProject OfflineProject)
    {
    }

    public void SyncOfflineToOnlineFinishedForValvariaE2A(NFRepository OfflineRepository, NFProject OfflineProject)
    {
    }
    #endregion

    #region INFShellView Member

    public void ClearRecentProjectsListSelection()
    {

    }

    #endregion

    #region INFShellView Member

    public void EnableRibbonKeyTips(bool Enable)
    {
    }

    #endregion

    #region INFShellView Member

    /// <summary>
    /// Tag is compared with each pane's Name, not with its Tag property. The first match is
    /// selected; with no match the selection stays unchanged, and a non-RadPane item in the group
    /// makes the foreach cast throw.
    /// </summary>
    public void ActivatePane(string Tag)
    {
      foreach (RadPane item in MdiDocumentGroup.Items)
      {
        if (item.Name == Tag)
        {
          MdiDocumentGroup.SelectedItem = item;
          break;
        }
      }
    }
    #endregion
  }
    
}
