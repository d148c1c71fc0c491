/*
 * Hosts PDF, bitmap and video/audio viewer panes in a free-standing ribbon window and shows one
 * attachment at a time in whichever pane fits it. MEF property imports wire everything up: the
 * main view model becomes the window's DataContext, and each pane view model is bound to its user
 * control and linked back to the main view model. The open methods share the Opening flag to drop
 * overlapping requests, clear any other pane that is showing, and reload only when the file Guid
 * is new or empty. Closing the window is turned into hiding it, with placement saved through
 * NFPersistWindowState. The focus handlers publish events and keep RecentPaneWithFocus in step
 * with this window's Tag.
 */
using Elvobex.Tools;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    /// <summary>
    /// Interaction logic for NFViewerWindow.xaml
    /// </summary>
    [Export(typeof(INFViewerWindow))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFViewerWindow : Telerik.Windows.Controls.RadRibbonWindow, INFViewerWindow, INFViewerView
    {
        static NFViewerWindow()
        {
            // This is a static property, so the setting applies to every RadRibbonWindow and is
            // made once, before the first instance is built.
            Telerik.Windows.Controls.RadRibbonWindow.IsWindowsThemeEnabled = true;
        }

        [ImportingConstructor]
        public NFViewerWindow(CompositionContainer container)
        {
            // This must run before Initialize, which calls into the named user controls that
            // InitializeComponent creates.
            this.InitializeComponent();
            #region location und size speichern

            // This is taken from the service locator rather than imported, so it is already set
            // while the constructor runs.
            this.SystemService = ServiceLocator.Current.GetInstance<INFSystemClientService>();

            // MEF fills property imports only after the constructor returns, so ViewModel is still
            // null here, which is why Initialize checks it.
            Initialize();
            
            // The string is the key under which this window's location and size are stored and
            // read back.
            this._WindowState = new NFPersistWindowState(this, "NFViewerWindow");
            #endregion

        }

        /// <summary>
        /// This holds the saved placement: Loaded calls LoadFitMove, Show calls Load, and Hide and
        /// Closing call Save.
        /// </summary>
        private readonly NFPersistWindowState _WindowState;

        [Import]
        private NFViewerViewModel ViewModel
        {
            // Before the import sets DataContext, this cast of null returns null.
            get { return (NFViewerViewModel)this.DataContext; }
            set
            {
                // View is assigned before DataContext, so bindings that fire on the DataContext
                // change already find a view model that knows its view.
                value.View = this;
                this.DataContext = value;
            }
        }

        /// <summary>
        /// The independent window carries the viewer's ribbon tab in its own ribbon (the module places it in the
        /// shell's ribbon only for the pane).
        /// </summary>
        [Import]
        private NFViewerRibbonTab RibbonTab
        {
            // This returns the first ribbon tab of this type, or null if none has been added.
            get { return this.MainRibbonView.Items.OfType<NFViewerRibbonTab>().FirstOrDefault(); }
            // Each assignment appends another tab; nothing removes an earlier one.
            set { this.MainRibbonView.Items.Add(value); }
        }

        [Import]
        private NFPdfViewerViewModel PdfViewModel
        {
            get { return (NFPdfViewerViewModel)PdfViewerViewUserControl.DataContext; }
            set
            {
                value.View = this;

                this.PdfViewerViewUserControl.DataContext = value;

                // This needs ViewModel to be imported already; with a null DataContext this line
                // throws a NullReferenceException.
                this.ViewModel.PdfViewModel = value;
                ((NFPdfViewerViewModel)this.PdfViewerViewUserControl.DataContext).ViewerViewModel = this.ViewModel;
                ((NFPdfViewerViewModel)this.PdfViewerViewUserControl.DataContext).IsVisible = true;
            }
        }


        [Import]
        private NFBitmapViewerViewModel BitmapViewModel
        {
            get { return (NFBitmapViewerViewModel)BitmapViewerViewUserControl.DataContext; }
            set
            {
                value.View = this;

                this.BitmapViewerViewUserControl.DataContext = value;

                this.ViewModel.BitmapViewModel = value;
                ((NFBitmapViewerViewModel)this.BitmapViewerViewUserControl.DataContext).ViewerViewModel = this.ViewModel;
                ((NFBitmapViewerViewModel)this.BitmapViewerViewUserControl.DataContext).IsVisible = false;
            }
        }

        [Import]
        private NFVideoAudioViewerViewModel VideoAudioViewModel
        {
            get { return (NFVideoAudioViewerViewModel)VideoAudioViewerViewUserControl.DataContext; }
            set
            {
                value.View = this;

                this.VideoAudioViewerViewUserControl.DataContext = value;

                this.ViewModel.VideoAudioViewModel = value;
                ((NFVideoAudioViewerViewModel)this.VideoAudioViewerViewUserControl.DataContext).ViewerViewModel = this.ViewModel;
                ((NFVideoAudioViewerViewModel)this.VideoAudioViewerViewUserControl.DataContext).IsVisible = false;
            }
        }

        [Import]
        public IEventAggregator EventAggregator { get; set; }

        [Import]
        public INFViewerController ViewerController { get; set; }

        public INFSystemClientService SystemService { get; set; }

        /// <summary>
        /// This is the reentrancy guard shared by OpenPdfFile, ShowBitmapFile, PlayVideo and
        /// PlayAudio; Initialize sets it back to false.
        /// </summary>
        public bool Opening { get; set; }

        private void RadRibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The window takes its starting visibility from the view model instead of always
            // showing once loaded.
            this.Visibility = ViewModel.IsVisible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            ViewModel.SubscribeToEvents();

            ViewModel.GetSettings();

            // Saved placement is restored only after the view model has its events and settings.
            this._WindowState.LoadFitMove(false);


        }

        private void RadRibbonWindow_ContentRendered(object sender, EventArgs e)
        {

        }

        private void RadRibbonWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Placement is saved first, while the window still has its on-screen size and
            // position.
            this._WindowState.Save();
            // Cancelling keeps the window object alive, so the close button empties and hides the
            // viewer instead of destroying it.
            e.Cancel = true;


            // ClosingAll is true only for the duration of the bulk close, so the PDF view model
            // can tell this close apart from a single-document close.
            this.PdfViewModel.ClosingAll = true;

            ViewModel.CloseAllDocuments();

            this.PdfViewModel.ClosingAll = false;

            // During shutdown the view is not hidden, which leaves its visibility as it was.
            if (!this.ViewModel.InfrastructureClientService.ShutDownRunning)
            {
                ViewModel.ViewVisible = false;
            }
        }

        private void RadRibbonWindow_GotFocus(object sender, RoutedEventArgs e)
        {
            // Only events whose sender is this window are handled.
            if ((this as NFViewerWindow) == sender as NFViewerWindow)
            {
                this.ViewModel.EventAggregator.GetEvent<NFModuleViewGotFocusEvent>().Publish("Viewer");
                // Tag must be non-null here because its ToString result is the name recorded as
                // the focused pane.
                if (string.IsNullOrWhiteSpace(this.ViewModel.InfrastructureClientService.RecentPaneWithFocus)
                    || !this.ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(this.Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    // For example, a stored name that differs from this window's Tag in more than
                    // letter case is replaced with the Tag, and HasFocus is set.
                    this.ViewModel.InfrastructureClientService.RecentPaneWithFocus = this.Tag.ToString();
                    if (!this.HasFocus)
                    {
                        this.HasFocus = true;
                    }
                }
            }
        }
        private void RadRibbonWindow_LostFocus(object sender, RoutedEventArgs e)
        {

            if ((this as NFViewerWindow) == sender as NFViewerWindow)
            {
                this.ViewModel.EventAggregator.GetEvent<NFModuleViewLostFocusEvent>().Publish("Viewer");

                // The stored name is cleared only when it names this window, so a focus claim
                // already recorded by another pane is kept.
                if (this.ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(this.Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    this.ViewModel.InfrastructureClientService.RecentPaneWithFocus = "";
                }
                this.HasFocus = false;
            }
        }

        private void RadRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {

            // F12 flips fullscreen each time the key is released.
            if (e.Key == Key.F12)
            {
                ViewModel.FullscreenMode = !ViewModel.FullscreenMode;
            }
        }

        #region INFViewerView Interface
        public bool IsFloatingPane
        {
            // This view is the independent window, so it always reports itself as floating.
            get { return true; }
        }

        public bool HasFocus { get; set; }

        public string GetString(string ResourceKey)
        {
            // FindResource throws when the key is not found, so callers must pass an existing
            // resource key.
            return FindResource(ResourceKey).ToString();
        }

        public void Initialize()
        {
            Opening = false;

            if (ViewModel != null)
            {
                // Title reset is skipped when called from the constructor, before the view model
                // is imported.
                ViewModel.TitleText = "";
            }
            
            PdfViewerViewUserControl.Initialize();
            BitmapViewerViewUserControl.Initialize();
            VideoAudioViewerViewUserControl.Initialize();
        }

        public void Refresh()
        {
            // Only the PDF control is refreshed, and only while the viewer is visible.
            if (this.ViewModel.IsVisible)
            {
                this.PdfViewerViewUserControl.Refresh();
            }
        }

        public void Show()
        {
            ViewModel.IsVisible = true;
            this.Visibility = System.Windows.Visibility.Visible;
            // Placement is restored after the window becomes visible.
            _WindowState.Load(false);
        }

        public void Hide()
        {
            // Placement is saved before the window collapses, and settings are saved after the
            // view model is marked hidden.
            _WindowState.Save();
            ViewModel.IsVisible = false;
            this.Visibility = System.Windows.Visibility.Collapsed;
            ViewModel.SaveSettings();

        }

        public bool Hidden()
        {
            return !ViewModel.IsVisible;
        }

        public void MakeTopMost()
        {
            // Setting Topmost on and then off brings the window in front of others without leaving
            // it pinned above them.
            this.Topmost = true;
            this.Topmost = false;
            this.Focus();
        }
        /// <summary>
        /// The PDF pane's documents are closed when it was visible and CloseAll is true; then its
        /// visibility is set from KeepPdfViewerVisible. Bitmap and media panes are emptied only if
        /// they were showing.
        /// </summary>
        public void Clear(bool CloseAll = true, bool Enabled = false, bool KeepPdfViewerVisible = false)
        {
            if (PdfViewModel.IsVisible)
            {
                if (CloseAll)
                {
                   // The wrapper closes all open PDF documents when CloseAll is true and the PDF
                   // pane was visible.
                   this.PdfViewerViewUserControl.PdfXChangeWrapper.CloseAllDocuments(true);
                }
            }
            PdfViewModel.IsVisible = KeepPdfViewerVisible;

            if (BitmapViewModel.IsVisible)
            {
                BitmapViewModel.IsVisible = false;
                // An empty path empties the image control, and the null arguments below stop any
                // video and audio.
                this.BitmapViewerViewUserControl.ShowImage("");
            }

            if (VideoAudioViewModel.IsVisible)
            {
                VideoAudioViewModel.IsVisible = false;
                this.VideoAudioViewerViewUserControl.PlayVideo(null);
                this.VideoAudioViewerViewUserControl.PlayAudio(null);
            }
            // Clearing ShownAttachmentInfo makes the next open reload its file, because every open
            // method treats a missing shown attachment as a new file.
            ViewModel.ShownAttachmentInfo = null;
            ViewModel.ShownEFileStructureNode = null;
            ViewModel.Filename = "";

            ViewModel.Message1 = "";
            ViewModel.Message2 = "";
            ViewModel.CollectAndAttachMarkings = false;
            // With the default Enabled of false, the viewer stays disabled until an open method
            // enables it again.
            ViewModel.IsEnabled = Enabled;

            // This runs last so that command states reflect the reset values.
            ViewModel.UpdateCommandStates();

        }

        public void ResetGui()
        {
            this.PdfViewerViewUserControl.ResetGui();
        }

        public void ShutDown()
        {
            if (this.PdfViewModel.IsVisible)
            {
                // The PDF pane is hidden and its documents closed before the settings are saved;
                // the settings are saved even when the pane was not visible.
                this.PdfViewModel.IsVisible = false;
                this.PdfViewerViewUserControl.PdfXChangeWrapper.CloseAllDocuments(true);
            }
            this.PdfViewerViewUserControl.SavePDFXChangeSettings();
        }

        /// <summary>
        /// Opening blocks reentrant calls; a second request made while one is in progress is
        /// dropped. The file is loaded when nothing is shown yet, the attachment has no file Guid or
        /// its file Guid differs from the shown one. Otherwise the loaded document is kept, and
        /// only navigation and search run.
        /// </summary>
        public void OpenPdfFile(NFExtendedAttachmentInfo AttachmentInfo)
        {
            if (Opening)
            {
                return;
            }

            Opening = true;

            try
            {
            // The finally block restores the cursor and Opening even if loading or navigation
            // throws.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            if (BitmapViewModel.IsVisible || VideoAudioViewModel.IsVisible)
            {
                // Clear also sets ShownAttachmentInfo to null, so after switching from another
                // pane the load condition below always holds.
                Clear();
            }


            if (ViewModel.ShownAttachmentInfo == null || AttachmentInfo.FileGuid == Guid.Empty || ViewModel.ShownAttachmentInfo.FileGuid != AttachmentInfo.FileGuid)
            {
                this.PdfViewerViewUserControl.OpenPdfFile(AttachmentInfo);
            }

            // Standard settings are applied on every call, whether the file was reloaded or kept.
            PdfViewerViewUserControl.StandardSettings(false);

            if (AttachmentInfo.TargetType == NFAttachmentTargetType.Page)
            {
                int showPage = 0;
                try
                {
                    // TargetValue1 is a 1-based page number and ShowPage takes a 0-based index:
                    // for example, "5" becomes ShowPage(4). Text that cannot be parsed leaves 0,
                    // and the code falls back to Page.
                    showPage = int.Parse(AttachmentInfo.TargetValue1) ;
                }
                catch
                { }
                if (showPage > 0)
                {
                    PdfViewerViewUserControl.ShowPage(showPage - 1);
                }
                else if (AttachmentInfo.Page > 0)
                {
                    PdfViewerViewUserControl.ShowPage(AttachmentInfo.Page - 1);
                }
            }
            else if (AttachmentInfo.TargetType == NFAttachmentTargetType.Annot)
            {
                int showPage = 0;
                try
                {
                    // The first number before a '-' or ',' is taken: for example, "3-7" gives
                    // ShowPage(2) and "12,14" gives ShowPage(11). If that token does not parse, no
                    // page is shown, because this branch has no fallback to Page.
                    string[] pages = AttachmentInfo.TargetValue1.Split(new char[] { '-', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (pages.Any())
                    {
                        showPage = int.Parse(pages.First());
                    }
                }
                catch { }

                if (showPage > 0)
                {
                    PdfViewerViewUserControl.ShowPage(showPage - 1);
                }

            }
            else if (AttachmentInfo.TargetType == NFAttachmentTargetType.PdfPage_OldFormat)
            {
                // The old format keeps the 1-based page in Page itself.
                int showPage = AttachmentInfo.Page;
                if (showPage > 0)
                {
                    PdfViewerViewUserControl.ShowPage(showPage - 1);
                }

            }
            else if (AttachmentInfo.TargetType == NFAttachmentTargetType.Pages )
            {
                int showPage;
                // TryParse leaves showPage at 0 when RangeStart cannot be parsed, so no page
                // change happens.
                if (Int32.TryParse(AttachmentInfo.RangeStart, out showPage))
                {
                    if (showPage > 0)
                    {
                        PdfViewerViewUserControl.ShowPage(showPage - 1);
                    }
                }

            }
            else if (AttachmentInfo.TargetType == NFAttachmentTargetType.Bookmark)
            {
                int showPage = 0;
                try
                {
                    // For example, "8;Intro" gives ShowPage(7); a non-numeric first token throws
                    // inside the try block, and the code falls back to Page.
                    string[] pages = AttachmentInfo.TargetValue1.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    if (pages.Any())
                    {
                        showPage = int.Parse(pages.First());
                    }
                }
                catch{}
                if (showPage > 0)
                {
                    PdfViewerViewUserControl.ShowPage(showPage - 1);
                }
                else if (AttachmentInfo.Page > 0)
                {
                    PdfViewerViewUserControl.ShowPage(AttachmentInfo.Page - 1);
                }
            }
            else if (AttachmentInfo.TargetType == NFAttachmentTargetType.NameDest)
            {
                 // The named destination string is handed to the PDF control as it is.
                 this.PdfViewerViewUserControl.GotoNamedDestination(AttachmentInfo.TargetValue1);
            }

            // A search runs after navigation for every PDF target type, including types not
            // matched above.
            PdfViewerViewUserControl.ExecuteSearch();

            MakeTopMost();
            PdfViewerViewUserControl.Focus();

            ViewModel.IsEnabled = true;
            ViewModel.RelationColumnSelectionEnabled = true;
            // The view model is enabled and initialized only after the document is loaded and
            // positioned.
            ViewModel.Initialize();
            ViewModel.UpdateCommandStates();
            }
            finally
            {
                Mouse.OverrideCursor = null;
                Opening = false;
            }


        }

        public void CloseAllDocuments()
        {
            PdfViewerViewUserControl.CloseAllDocuments();
        }

        public void CloseActiveDocument(bool UseGui = true)
        {
            PdfViewerViewUserControl.CloseActiveDocument(UseGui);


        }
        public void CloseDocument(int DocumentId, bool UseGui = true)
        {
            PdfViewerViewUserControl.CloseDocument(DocumentId, UseGui);

        }

        public void CloseDocument(string Filename, bool UseGui = true)
        {
            PdfViewerViewUserControl.CloseDocument(Filename, UseGui);


        }



        public void SaveActivePdfFile()
        {

            // A document is saved only when Documents_Active is greater than zero; errors are
            // shown to the user in a message box rather than thrown.
            if (PdfViewerViewUserControl.PdfXChangeWrapper.Documents_Active > 0)
            {
                try
                {
                    PdfViewerViewUserControl.PdfXChangeWrapper.SaveDocument("");
                }
                catch (Exception ex)
                {
                    this.ViewModel.InfrastructureClientService.ShowMessageBox(
                        string.Format(Strings.NFViewerView_Clear_, ex.Message)
                        , Strings.NFViewerView_Clear_Elvobex_Manager
                        , NFMessageBoxButton.OK
                        , NFMessageBoxImage.Error);

                }
            }
        }

        public void SavePdfFileAs(string NewFilename)
        {

            if (PdfViewerViewUserControl.PdfXChangeWrapper.Documents_Active > 0)
            {
                try
                {
                    // This writes the active document to NewFilename through SaveDocumentAsCopy,
                    // with the same error handling as SaveActivePdfFile.
                    PdfViewerViewUserControl.PdfXChangeWrapper.SaveDocumentAsCopy(NewFilename);
                }
                catch (Exception ex)
                {
                    this.ViewModel.InfrastructureClientService.ShowMessageBox(
                        string.Format(Strings.NFViewerView_Clear_, ex.Message)
                        , Strings.NFViewerView_Clear_Elvobex_Manager
                        , NFMessageBoxButton.OK
                        , NFMessageBoxImage.Error);

                }
            }
        }

        public void SavePdfAnnotations()
        {
        }

        public void FillAttachmentInfo(NFExtendedAttachmentInfo AttachmentInfo)
        {
            // The PDF pane takes precedence; when only the bitmap pane is showing, AttachmentInfo
            // is left unchanged.
            if (PdfViewModel.IsVisible)
            {
                this.PdfViewerViewUserControl.FillAttachmentInfo(AttachmentInfo);
            }
            else if (VideoAudioViewModel.IsVisible)
            {
                this.VideoAudioViewerViewUserControl.FillAttachmentInfo(AttachmentInfo);
            }
        }

        public bool CreateHightlightMarking(int ColorR, int ColorG, int ColorB)
        {
            const string format = "{0}/{1}/{2}";
            const string prefix = "$NFAttachmentMarkingAnnotation";
            // Without an active open structure item, both parts become the string form of
            // Guid.Empty.
            var postfix1 = this.ViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel == null ? Guid.Empty.ToString() : this.ViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id.ToString();
            var postfix2 = this.ViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel == null ? Guid.Empty.ToString() : this.ViewModel.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().Id.ToString();

            // The name has the form "$NFAttachmentMarkingAnnotation/<project id>/<node id>", built
            // from the prefix and the two ids.
            var oldannotationname = string.Format(format, prefix, postfix1, postfix2);
            return PdfViewerViewUserControl.CreateHightlightMarking(ColorR, ColorG, ColorB, oldannotationname);
        }

        public void ExecutePdfXChangeCommand(string Command)
        {
            // The command string is passed unchanged to the wrapper's DoVerbCommand.
            this.PdfViewerViewUserControl.PdfXChangeWrapper.DoVerbCommand(Command);
        }

        public int GetCurrentPdfPage()
        {

            int pagenr = 0;
            // When Documents_Active is below zero no query is made, pagenr stays 0, and the method
            // returns 1.
            if (PdfViewerViewUserControl.PdfXChangeWrapper.Documents_Active >= 0)
            {

                PdfViewerViewUserControl.PdfXChangeWrapper.Get_Documents_Pages_Current(PdfViewerViewUserControl.PdfXChangeWrapper.Documents_Active, ref pagenr);
            }
            // One is added to turn the wrapper's page value into the same 1-based numbering that
            // OpenPdfFile reduces by one before calling ShowPage.
            return pagenr + 1;
        }

        public void TogglePdfMenuBar()
        {
            this.PdfViewerViewUserControl.TogglePdfMenuBar();
        }

        public void TogglePdfToolBars()
        {
            this.PdfViewerViewUserControl.TogglePdfToolBars();
        }

        public void ToggleDocumentTabs()
        {
            this.PdfViewerViewUserControl.ToggleDocumentTabs();
        }

        public void ShowBitmapFile(NFExtendedAttachmentInfo AttachmentInfo)
        {

            if (Opening)
            {
                return;
            }

            Opening = true;

            // Unlike OpenPdfFile, this method has no finally block: only the paths shown here
            // reset the cursor and Opening.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            // The old Guid is read before Clear runs, because Clear sets ShownAttachmentInfo to
            // null and would otherwise erase it.
            Guid oldGuid = Guid.Empty;

            if (ViewModel.ShownAttachmentInfo != null)
            {
                oldGuid = ViewModel.ShownAttachmentInfo.FileGuid;
            }
                
            if (PdfViewModel.IsVisible || VideoAudioViewModel.IsVisible)
            {
                Clear();
            }

            ViewModel.ShownAttachmentInfo = AttachmentInfo;
            ViewModel.Filename = AttachmentInfo.SourceUri;

            // The image is kept when the same non-empty file Guid is already shown; an empty Guid
            // always reloads.
            if (oldGuid != ViewModel.ShownAttachmentInfo.FileGuid || ViewModel.ShownAttachmentInfo.FileGuid == Guid.Empty)
            {
                // This blocks the calling thread for 100 milliseconds before the pane is shown.
                Thread.Sleep(100);
                try
                {

                    // Setting false and then true makes visibility go through a change even when
                    // the pane was already visible.
                    this.BitmapViewModel.IsVisible = false;
                    this.BitmapViewModel.IsVisible = true;
                    this.BitmapViewerViewUserControl.ShowImage(AttachmentInfo.SourceUri);
                    ViewModel.IsEnabled = true;
                }
                catch (Exception e)
                {
                    var errormessage = string.Format(Strings.NFViewerView_ShowBitmapFile_, ViewModel.Filename);
                    errormessage = errormessage + e.ToString();
                    // The error text, which includes the exception, is published on the protocol
                    // event, and Clear then resets every pane.
                    this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(errormessage);

                    Clear();

                }
            }

            ViewModel.UpdateCommandStates();


            MakeTopMost();
            Mouse.OverrideCursor = null;
            Opening = false;

        }

        public void PlayVideo(NFExtendedAttachmentInfo AttachmentInfo)
        {

            if (Opening)
            {
                return;
            }

            Opening = true;

            // Media calls bring the window forward before loading, while the bitmap and PDF calls
            // do so afterwards.
            MakeTopMost();
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            Guid oldGuid = Guid.Empty;

            if (ViewModel.ShownAttachmentInfo != null)
            {
                oldGuid = ViewModel.ShownAttachmentInfo.FileGuid;
            }

            // The media pane itself is not cleared here, so a new video replaces whatever that
            // pane was playing.
            if (PdfViewModel.IsVisible || BitmapViewModel.IsVisible)
            {
                Clear();
            }

            ViewModel.ShownAttachmentInfo = AttachmentInfo;
            ViewModel.Filename = AttachmentInfo.SourceUri;

            // When the same non-empty file Guid is already shown, playback is not restarted.
            if (oldGuid != ViewModel.ShownAttachmentInfo.FileGuid || ViewModel.ShownAttachmentInfo.FileGuid == Guid.Empty)
            {
                Thread.Sleep(100);
                try
                {
                    this.VideoAudioViewModel.IsVisible = false;
                    this.VideoAudioViewModel.IsVisible = true;
                    ViewModel.IsEnabled = true;
                    this.VideoAudioViewerViewUserControl.PlayVideo(AttachmentInfo);
                }
                catch (Exception e)
                {
                    var errormessage = string.Format(Strings.NFViewerView_PlayVideo_, ViewModel.Filename);
                    errormessage = errormessage + e.ToString();
                    // After a failure the error is logged through the protocol event and Clear
                    // stops playback and disables the viewer.
                    this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(errormessage);

                    Clear();

                }
            }



            ViewModel.UpdateCommandStates();
            Mouse.OverrideCursor = null;
            Opening = false;
        }

        public void PlayAudio(NFExtendedAttachmentInfo AttachmentInfo)
        {

            if (Opening)
            {
                return;
            }

            Opening = true;

            MakeTopMost();
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            Guid oldGuid = Guid.Empty;

            if (ViewModel.ShownAttachmentInfo != null)
            {
                oldGuid = ViewModel.ShownAttachmentInfo.FileGuid;
            }

            // Audio shares the media pane and view model with video, so switching between them
            // does not call Clear.
            if (PdfViewModel.IsVisible || BitmapViewModel.IsVisible)
            {
                Clear();
            }

            ViewModel.ShownAttachmentInfo = AttachmentInfo;
            ViewModel.Filename = AttachmentInfo.SourceUri;

            if (oldGuid != ViewModel.ShownAttachmentInfo.FileGuid || ViewModel.ShownAttachmentInfo.FileGuid == Guid.Empty)
            {
                Thread.Sleep(100);
                try
                {
                    this.VideoAudioViewModel.IsVisible = false;
                    this.VideoAudioViewModel.IsVisible = true;
                    ViewModel.IsEnabled = true;
                    // The view model is enabled before playback starts, so a failure in PlayAudio
                    // is followed by Clear, which disables it again.
                    this.VideoAudioViewerViewUserControl.PlayAudio(AttachmentInfo);
                }
                catch (Exception e)
                {
                    var errormessage = string.Format(Strings.NFViewerView_PlayAudio_, ViewModel.Filename);
                    errormessage = errormessage + e.ToString();
                    this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(errormessage);

                    Clear();

                }
            }



            ViewModel.UpdateCommandStates();
            Mouse.OverrideCursor = null;
            Opening = false;
        }



        public double GetLengthSeconds()
        {
            // The length is read straight from the media control, so it describes whatever that
            // control last loaded.
            return this.VideoAudioViewerViewUserControl.LengthInSeconds;
        }

        public double GetCurrentPlayerPositionSeconds()
        {
            // The position is queried from the media control on each call, not cached here.
            return this.VideoAudioViewerViewUserControl.GetCurrentPlayPositionInSeconds();
        }
 

        #endregion
    }
}
