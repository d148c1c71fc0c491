/*
 * Hosts one docking pane that shows an attachment in one of three embedded viewers: PDF, bitmap,
 * or video/audio. The imported sub-view models are wired both to this pane and to the main viewer
 * view model, and their IsVisible flags record which viewer is active. The open methods
 * (OpenPdfFile, ShowBitmapFile, PlayVideo, PlayAudio) first Clear any other visible viewer. They
 * compare file GUIDs to avoid reloading the shown file, and share the Opening flag so that
 * overlapping requests are dropped. The focus handlers publish module focus events and keep the
 * infrastructure service's record of the pane that last had focus.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    /// <summary>
    /// Interaction logic for NFViewerPane.xaml
    /// </summary>
    [Export(typeof(INFViewerPane))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFViewerPane : Telerik.Windows.Controls.RadPane, INFViewerPane, INFViewerView
    {
        #region constructors and destructors

        /// <summary>
        /// Property imports are set after construction, so ViewModel is normally still null when
        /// Initialize runs here; Initialize's null check then skips resetting the title.
        /// </summary>
        [ImportingConstructor]
        public NFViewerPane(CompositionContainer container)
        {
            InitializeComponent();
            // SystemService comes from the global service locator rather than from a MEF import
            // like the other services.
            this.SystemService = ServiceLocator.Current.GetInstance<INFSystemClientService>();
            this.Initialize();
        }

        #endregion

        #region private fields, properties, methods

        /// <summary>
        /// Has no backing field: the view model lives in DataContext. The setter points the view
        /// model back at this pane before binding.
        /// </summary>
        [Import]
        NFViewerViewModel ViewModel
        {
            set
            {
                value.View = this;
                DataContext = value;
            }
            get
            {
                return (NFViewerViewModel)DataContext;
            }
        }

        /// <summary>
        /// The PDF view model becomes the DataContext of the PDF user control and is registered on
        /// ViewModel. It starts visible, so the PDF viewer is the default. The setter dereferences
        /// ViewModel, so it relies on ViewModel having been imported first.
        /// </summary>
        [Import]
        NFPdfViewerViewModel PdfViewModel
        {
            set
            {
                value.View = this;
                PdfViewerViewUserControl.DataContext = value;
                ViewModel.PdfViewModel = value;
                ((NFPdfViewerViewModel)PdfViewerViewUserControl.DataContext).ViewerViewModel = this.ViewModel;
                ((NFPdfViewerViewModel)PdfViewerViewUserControl.DataContext).IsVisible = true;
            }
            get
            {
                return (NFPdfViewerViewModel)PdfViewerViewUserControl.DataContext;
            }
        }

        /// <summary>
        /// Same wiring as PdfViewModel, but the bitmap viewer starts hidden.
        /// </summary>
        [Import]
        NFBitmapViewerViewModel BitmapViewModel
        {
            set
            {
                value.View = this;
                BitmapViewerViewUserControl.DataContext = value;
                ViewModel.BitmapViewModel = value;
                ((NFBitmapViewerViewModel)BitmapViewerViewUserControl.DataContext).ViewerViewModel = this.ViewModel;
                ((NFBitmapViewerViewModel)BitmapViewerViewUserControl.DataContext).IsVisible = false;
            }
            get
            {
                return (NFBitmapViewerViewModel)BitmapViewerViewUserControl.DataContext;
            }
        }

        /// <summary>
        /// Same wiring as PdfViewModel, but the video/audio viewer starts hidden.
        /// </summary>
        [Import]
        NFVideoAudioViewerViewModel VideoAudioViewModel
        {
            set
            {
                value.View = this;
                VideoAudioViewerViewUserControl.DataContext = value;
                ViewModel.VideoAudioViewModel = value;
                ((NFVideoAudioViewerViewModel)VideoAudioViewerViewUserControl.DataContext).ViewerViewModel = this.ViewModel;
                ((NFVideoAudioViewerViewModel)VideoAudioViewerViewUserControl.DataContext).IsVisible = false;
            }
            get
            {
                return (NFVideoAudioViewerViewModel)VideoAudioViewerViewUserControl.DataContext;
            }
        }

        [Import]
        public IEventAggregator EventAggregator { get; set; }

        [Import]
        public INFViewerController ViewerController { get; set; }

        public INFSystemClientService SystemService { get; set; }
        
        /// <summary>
        /// Reentry flag shared by all four open methods. A request that arrives while another is
        /// running returns at once and is not queued. Initialize also resets it.
        /// </summary>
        public bool Opening { get; set; }

        private void RadPane_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Publishes "Viewer" on every focus gain, but only updates RecentPaneWithFocus when it is
        /// blank or names another pane (case-insensitive). For example, with a stored value of
        /// "viewer" and a Tag of "Viewer", nothing is stored and HasFocus is left unchanged.
        /// </summary>
        private void RadPane_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender as NFViewerPane == this)
            {
                ViewModel.EventAggregator.GetEvent<NFModuleViewGotFocusEvent>().Publish("Viewer");
                if (string.IsNullOrWhiteSpace(ViewModel.InfrastructureClientService.RecentPaneWithFocus) ||
                    !ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(Tag.ToString(),
                                                                                      StringComparison.
                                                                                          InvariantCultureIgnoreCase))
                {
                    ViewModel.InfrastructureClientService.RecentPaneWithFocus = Tag.ToString();
                    if (!this.HasFocus)
                    {
                        this.HasFocus = true;
                    }
                }
            }
        }

        /// <summary>
        /// Clears RecentPaneWithFocus only if it still names this pane, so a claim made by another
        /// pane is kept. HasFocus is reset in every case.
        /// </summary>
        private void RadPane_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender as NFViewerPane == this)
            {
                ViewModel.EventAggregator.GetEvent<NFModuleViewLostFocusEvent>().Publish("Viewer");
                if (ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(Tag.ToString(),
                                                                                     StringComparison.
                                                                                         InvariantCultureIgnoreCase))
                {
                    ViewModel.InfrastructureClientService.RecentPaneWithFocus = "";
                }
                this.HasFocus = false;
            }
        }

        /// <summary>
        /// F12 toggles full-screen mode on each key release.
        /// </summary>
        private void RadPane_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F12)
            {
                ViewModel.FullscreenMode = !ViewModel.FullscreenMode;
            }
        }

        #endregion

        #region INFViewerPane implementation

        public bool IsFloatingPane
        {
            get { return this.IsFloating; }
        }

        public bool HasFocus { get; set; }

        /// <summary>
        /// Looks the key up through WPF's FindResource, which throws when the key is not found, so
        /// callers must pass existing resource keys.
        /// </summary>
        public string GetString(string ResourceKey)
        {
            return FindResource(ResourceKey).ToString();
        }

        /// <summary>
        /// Puts the pane back to a no-file state: it drops the reentry flag, blanks the title when
        /// a view model is present, and initializes all three embedded viewers.
        /// </summary>
        public void Initialize()
        {
            this.Opening = false;
            if (this.ViewModel != null)
            {
                this.ViewModel.TitleText = "";
            }

            this.PdfViewerViewUserControl.Initialize();
            this.BitmapViewerViewUserControl.Initialize();
            this.VideoAudioViewerViewUserControl.Initialize();
        }

        /// <summary>
        /// Refreshes only the PDF viewer; the bitmap and video/audio viewers are left as they are.
        /// </summary>
        public void Refresh()
        {
            this.PdfViewerViewUserControl.Refresh();
        }

        public void Show()
        {
            IsHidden = false;
        }

        public void Hide()
        {
            IsHidden = true;
        }

        public bool Hidden()
        {
            return IsHidden;
        }
        public void MakeTopMost()
        {
        }

        /// <summary>
        /// With the defaults, Clear closes all PDF documents, hides every viewer and disables the
        /// view model. The bitmap viewer is emptied by showing an empty path, and both media
        /// players are stopped by passing null. The view model's shown file, messages and marking
        /// flag are then reset, and its command states are recomputed.
        /// </summary>
        public void Clear(bool CloseAll = true, bool Enabled = false, bool KeepPdfViewerVisible = false)
        {
            // Documents are closed when the PDF viewer was visible; its visibility is then set
            // from KeepPdfViewerVisible.
            if (this.PdfViewModel.IsVisible)
            {
                if (CloseAll)
                {
                    this.PdfViewerViewUserControl.PdfXChangeWrapper.CloseAllDocuments(true);
                }
            }
            PdfViewModel.IsVisible = KeepPdfViewerVisible;
            if (this.BitmapViewModel.IsVisible)
            {
                this.BitmapViewModel.IsVisible = false;
                this.BitmapViewerViewUserControl.ShowImage("");
            }
            if (this.VideoAudioViewModel.IsVisible)
            {
                this.VideoAudioViewModel.IsVisible = false;
                this.VideoAudioViewerViewUserControl.PlayVideo(null);
                this.VideoAudioViewerViewUserControl.PlayAudio(null);
            }

            this.ViewModel.ShownAttachmentInfo = null;
            this.ViewModel.ShownEFileStructureNode = null;
            this.ViewModel.Filename = "";
            this.ViewModel.Message1 = "";
            this.ViewModel.Message2 = "";
            this.ViewModel.CollectAndAttachMarkings = false;
            this.ViewModel.IsEnabled = Enabled;
            this.ViewModel.UpdateCommandStates();
        }

        public void ResetGui()
        {
            this.PdfViewerViewUserControl.ResetGui();
        }

        /// <summary>
        /// Documents are closed only while the PDF viewer is visible, but the PDF settings are
        /// saved on every shutdown.
        /// </summary>
        public void ShutDown()
        {
            if (this.PdfViewModel.IsVisible)
            {
                this.PdfViewModel.IsVisible = false;
                this.PdfViewerViewUserControl.PdfXChangeWrapper.CloseAllDocuments(true);
            }
            this.PdfViewerViewUserControl.SavePDFXChangeSettings();
        }

        /// <summary>
        /// Opening guards against reentry: a second open request made while one is running is
        /// dropped, not queued. The flag and the wait cursor are cleared at the end, also when an
        /// exception is thrown part way.
        /// </summary>
        public void OpenPdfFile(NFExtendedAttachmentInfo AttachmentInfo)
        {
            if (Opening) { return; }
            Opening = true;
            try
            {
            Mouse.OverrideCursor = Cursors.Wait;
            // Clear() with its defaults also hides the PDF viewer and sets ShownAttachmentInfo to
            // null. After a bitmap or media file, the check below therefore always loads the PDF.
            if (this.BitmapViewModel.IsVisible || this.VideoAudioViewModel.IsVisible)
            {
                Clear();
            }
            // The file is loaded when nothing is shown yet, the attachment has no file id, or its
            // file id differs from the shown one. Otherwise the document already open is reused
            // and only the target page changes.
            if ((this.ViewModel.ShownAttachmentInfo == null) || (AttachmentInfo.FileGuid == Guid.Empty) ||
                (this.ViewModel.ShownAttachmentInfo.FileGuid != AttachmentInfo.FileGuid))
            {
                this.PdfViewerViewUserControl.OpenPdfFile(AttachmentInfo);
            }
            // Standard settings are reapplied whether the document was loaded or reused.
            this.PdfViewerViewUserControl.StandardSettings();
            // TargetValue1 is read as a 1-based page. If it does not parse, n stays 0 and Page is
            // used instead. For example, "12" shows index 11, while "abc" with Page 3 shows index
            // 2.
            if (AttachmentInfo.TargetType == NFAttachmentTargetType.Structure)
            {
                var n = 0;
                try
                {
                    n = int.Parse(AttachmentInfo.TargetValue1);
                }
                catch
                {

                }
                if (n > 0)
                {
                    this.PdfViewerViewUserControl.ShowPage(n - 1);
                }
                else
                {
                    if (AttachmentInfo.Page > 0)
                    {
                        this.PdfViewerViewUserControl.ShowPage(AttachmentInfo.Page - 1);
                    }
                }
            }
            else if (AttachmentInfo.TargetType == NFAttachmentTargetType.DmsPart)
            {
                // Takes the first number before any '-' or ','; empty pieces are dropped. For
                // example, "5-9" shows index 4, and ",3" shows index 2. Unlike Structure, there is
                // no fallback to Page.
                var n = 0;
                try
                {
                    var parts = AttachmentInfo.TargetValue1.Split(new[] { '-', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Any())
                    {
                        n = int.Parse(parts.First());
                    }
                }
                catch
                {

                }
                if (n > 0)
                {
                    this.PdfViewerViewUserControl.ShowPage(n - 1);
                }
            }
            else if (AttachmentInfo.TargetType == NFAttachmentTargetType.BimDefinition)
            {
                // Uses Page directly; a Page of 0 or less leaves the viewer on its current page.
                var n = AttachmentInfo.Page;
                if (n > 0)
                {
                    this.PdfViewerViewUserControl.ShowPage(n - 1);
                }
            }
            else if (AttachmentInfo.TargetType == NFAttachmentTargetType.EFileInto)
            {
                // RangeStart is parsed with TryParse. A failure or a value of 0 or less leaves the
                // page unchanged.
                var n = 0;
                if (int.TryParse(AttachmentInfo.RangeStart, out n))
                {
                    if (n > 0)
                    {
                        this.PdfViewerViewUserControl.ShowPage(n - 1);
                    }
                }
            }
            else if (AttachmentInfo.TargetType == NFAttachmentTargetType.FileUri)
            {
                // Takes the first ';'-separated entry as a 1-based page, so "7;x" shows index 6.
                // If it is not a positive number, Page is used instead.
                var n = 0;
                try
                {
                    var parts = AttachmentInfo.TargetValue1.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Any())
                    {
                        n = int.Parse(parts.First());
                    }
                }
                catch
                {

                }
                if (n > 0)
                {
                    this.PdfViewerViewUserControl.ShowPage(n - 1);
                }
                else
                {
                    if (AttachmentInfo.Page > 0)
                    {
                        this.PdfViewerViewUserControl.ShowPage(AttachmentInfo.Page - 1);
                    }
                }
            }
            else if (AttachmentInfo.TargetType == NFAttachmentTargetType.NameDest)
            {
                this.PdfViewerViewUserControl.GotoNamedDestination(AttachmentInfo.TargetValue1);
            }
            // These final steps run for every target type, including types with no page
            // navigation.
            this.PdfViewerViewUserControl.ExecuteSearch();
            this.MakeTopMost();
            this.PdfViewerViewUserControl.Focus();
            this.ViewModel.IsEnabled = true;
            this.ViewModel.RelationColumnSelectionEnabled = true;
            this.ViewModel.Initialize();
            this.ViewModel.UpdateCommandStates();
            }
            finally
            {
                Mouse.OverrideCursor = null;
                Opening = false;
            }
        }


        public void CloseAllDocuments()
        {
            this.PdfViewerViewUserControl.CloseAllDocuments();
        }

        public void CloseActiveDocument(bool UseGui = true)
        {
            this.PdfViewerViewUserControl.CloseActiveDocument(UseGui);
        }

        public void CloseDocument(int DocumentId, bool UseGui = true)
        {
            this.PdfViewerViewUserControl.CloseDocument(DocumentId, UseGui);
        }

        public void CloseDocument(string Filename, bool UseGui = true)
        {
            this.PdfViewerViewUserControl.CloseDocument(Filename, UseGui);
        }

        /// <summary>
        /// Saves only when the PDF wrapper reports a value greater than 0 for Documents_Active. A
        /// save error is shown to the user in a message box and not rethrown.
        /// </summary>
        public void SaveActivePdfFile()
        {
            if (this.PdfViewerViewUserControl.PdfXChangeWrapper.Documents_Active > 0)
            {
                try
                {
                    this.PdfViewerViewUserControl.PdfXChangeWrapper.SaveDocument("");
                }
                catch (Exception e)
                {
                    this.ViewModel.InfrastructureClientService.ShowMessageBox(
                        string.Format(Strings.NFViewerView_Clear_, e.Message),
                        Strings.NFViewerView_Clear_Elvobex_Manager, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Uses the same guard and the same error message box as SaveActivePdfFile.
        /// </summary>
        public void SavePdfFileAs(string NewFilename)
        {
            if (this.PdfViewerViewUserControl.PdfXChangeWrapper.Documents_Active > 0)
            {
                try
                {
                    this.PdfViewerViewUserControl.PdfXChangeWrapper.SaveDocumentAsCopy(NewFilename);
                }
                catch (Exception e)
                {
                    this.ViewModel.InfrastructureClientService.ShowMessageBox(
                        string.Format(Strings.NFViewerView_Clear_, e.Message),
                        Strings.NFViewerView_Clear_Elvobex_Manager, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                }
            }
        }

        public void SavePdfAnnotations()
        {

        }

        /// <summary>
        /// The PDF viewer takes precedence over video/audio. The bitmap viewer has no branch, so
        /// AttachmentInfo is left as it was while a bitmap is shown.
        /// </summary>
        public void FillAttachmentInfo(NFExtendedAttachmentInfo AttachmentInfo)
        {
            if (this.PdfViewModel.IsVisible)
            {
                this.PdfViewerViewUserControl.FillAttachmentInfo(AttachmentInfo);
            }
            else if (this.VideoAudioViewModel.IsVisible)
            {
                this.VideoAudioViewerViewUserControl.FillAttachmentInfo(AttachmentInfo);
            }
        }

        /// <summary>
        /// Tags the highlight with "$NFAttachmentMarkingAnnotation/{project id}/{selected node
        /// id}". When no structure item is open, both ids are Guid.Empty.
        /// </summary>
        public bool CreateHightlightMarking(int ColorR, int ColorG, int ColorB)
        {
            var eventStructureItemGuid = ViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel?.Project.Id ?? Guid.Empty;
            var eventStructureNodeGuid = ViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel == null
                                             ? Guid.Empty
                                             : ViewModel.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().Id;
            var attachmentMarkingAnnotation = string.Format("{0}/{1}/{2}", "$NFAttachmentMarkingAnnotation", eventStructureItemGuid, eventStructureNodeGuid);
            return this.PdfViewerViewUserControl.CreateHightlightMarking(ColorR, ColorG, ColorB, attachmentMarkingAnnotation);
        }

        public void ExecutePdfXChangeCommand(string Command)
        {
            this.PdfViewerViewUserControl.PdfXChangeWrapper.DoVerbCommand(Command);
        }

        /// <summary>
        /// The wrapper writes a 0-based page index for the active document into i. Adding 1 gives
        /// the 1-based page number, which matches the n - 1 conversion in OpenPdfFile. For example,
        /// an index of 4 is returned as 5.
        /// </summary>
        public int GetCurrentPdfPage()
        {
            int i = 0;
            PdfViewerViewUserControl.PdfXChangeWrapper.Get_Documents_Pages_Current(PdfViewerViewUserControl.PdfXChangeWrapper.Documents_Active, ref i);
            return i + 1;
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

        /// <summary>
        /// PreviousFileGuid is captured before Clear, because Clear sets ShownAttachmentInfo to
        /// null. The image is loaded when the GUID changes or is Guid.Empty. A repeat request for
        /// the same non-empty GUID only updates the shown info and the command states.
        /// </summary>
        public void ShowBitmapFile(NFExtendedAttachmentInfo AttachmentInfo)
        {
            if (Opening) { return; }
            Opening = true;
            Mouse.OverrideCursor = Cursors.Wait;
            var PreviousFileGuid = Guid.Empty;
            if (this.ViewModel.ShownAttachmentInfo != null)
            {
                PreviousFileGuid = this.ViewModel.ShownAttachmentInfo.FileGuid;
            }
            if (this.PdfViewModel.IsVisible || this.VideoAudioViewModel.IsVisible)
            {
                Clear();
            }

            this.ViewModel.ShownAttachmentInfo = AttachmentInfo;
            this.ViewModel.Filename = AttachmentInfo.SourceUri;
            if ((PreviousFileGuid != this.ViewModel.ShownAttachmentInfo.FileGuid) || (this.ViewModel.ShownAttachmentInfo.FileGuid == Guid.Empty))
            {
                // Pauses the UI thread for 100 ms before the viewer is switched.
                Thread.Sleep(100);
                try
                {
                    // Setting the flag to false and then to true makes it pass through a change
                    // even when the bitmap viewer was already visible.
                    this.BitmapViewModel.IsVisible = false;
                    this.BitmapViewModel.IsVisible = true;
                    this.BitmapViewerViewUserControl.ShowImage(AttachmentInfo.SourceUri);
                    this.ViewModel.IsEnabled = true;
                }
                catch (Exception e)
                {
                    var text = string.Format(Strings.NFViewerView_ShowBitmapFile_, this.ViewModel.Filename);
                    text += e.ToString();
                    this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(text);
                    Clear();
                }
            }
            this.ViewModel.UpdateCommandStates();
            Mouse.OverrideCursor = null;
            Opening = false;
        }

        /// <summary>
        /// Follows ShowBitmapFile's pattern. Only a visible PDF or bitmap viewer triggers Clear, so
        /// a clip already playing is replaced directly. The view model is enabled before playback
        /// starts.
        /// </summary>
        public void PlayVideo(NFExtendedAttachmentInfo AttachmentInfo)
        {
            if (Opening) { return; }
            Opening = true;
            Mouse.OverrideCursor = Cursors.Wait;
            var PreviousFileGuid = Guid.Empty;
            if (this.ViewModel.ShownAttachmentInfo != null)
            {
                PreviousFileGuid = this.ViewModel.ShownAttachmentInfo.FileGuid;
            }
            if (this.PdfViewModel.IsVisible || this.BitmapViewModel.IsVisible)
            {
                Clear();
            }

            this.ViewModel.ShownAttachmentInfo = AttachmentInfo;
            this.ViewModel.Filename = AttachmentInfo.SourceUri;
            if ((PreviousFileGuid != this.ViewModel.ShownAttachmentInfo.FileGuid) || (this.ViewModel.ShownAttachmentInfo.FileGuid == Guid.Empty))
            {
                Thread.Sleep(100);
                try
                {
                    this.VideoAudioViewModel.IsVisible = false;
                    this.VideoAudioViewModel.IsVisible = true;
                    this.ViewModel.IsEnabled = true;
                    this.VideoAudioViewerViewUserControl.PlayVideo(AttachmentInfo);
                }
                catch (Exception e)
                {
                    var text = string.Format(Strings.NFViewerView_PlayVideo_, this.ViewModel.Filename);
                    text += e.ToString();
                    this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(text);
                    Clear();
                }
            }
            this.ViewModel.UpdateCommandStates();
            Mouse.OverrideCursor = null;
            Opening = false;
        }

        /// <summary>
        /// Mirrors PlayVideo, but hands the attachment to the audio player.
        /// </summary>
        public void PlayAudio(NFExtendedAttachmentInfo AttachmentInfo)
        {
            if (Opening) { return; }
            Opening = true;
            Mouse.OverrideCursor = Cursors.Wait;
            var PreviousFileGuid = Guid.Empty;
            if (this.ViewModel.ShownAttachmentInfo != null)
            {
                PreviousFileGuid = this.ViewModel.ShownAttachmentInfo.FileGuid;
            }
            if (this.PdfViewModel.IsVisible || this.BitmapViewModel.IsVisible)
            {
                Clear();
            }

            this.ViewModel.ShownAttachmentInfo = AttachmentInfo;
            this.ViewModel.Filename = AttachmentInfo.SourceUri;
            if ((PreviousFileGuid != this.ViewModel.ShownAttachmentInfo.FileGuid) || (this.ViewModel.ShownAttachmentInfo.FileGuid == Guid.Empty))
            {
                Thread.Sleep(100);
                try
                {
                    this.VideoAudioViewModel.IsVisible = false;
                    this.VideoAudioViewModel.IsVisible = true;
                    this.ViewModel.IsEnabled = true;
                    this.VideoAudioViewerViewUserControl.PlayAudio(AttachmentInfo);
                }
                catch (Exception e)
                {
                    var text = string.Format(Strings.NFViewerView_PlayAudio_, this.ViewModel.Filename);
                    text += e.ToString();
                    this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(text);
                    Clear();
                }
            }
            this.ViewModel.UpdateCommandStates();
            Mouse.OverrideCursor = null;
            Opening = false;
        }

        /// <summary>
        /// Reads the length from the video/audio user control; this is meaningful only while a clip
        /// is loaded there.
        /// </summary>
        public double GetLengthSeconds()
        {
            return this.VideoAudioViewerViewUserControl.LengthInSeconds;
        }

        public double GetCurrentPlayerPositionSeconds()
        {
            return this.VideoAudioViewerViewUserControl.GetCurrentPlayPositionInSeconds();
        }

        #endregion

    }
}
