/*
 * Embeds a PDF viewer control and keeps it in step with the viewer view models. The wrapper's
 * document events (active document changed or modified, before close, closed) maintain
 * ViewModel.AttachmentInfoMap, keyed by the lower-cased file path. On activation they load
 * annotations as XFDF, and before close they save them back for out-of-band documents. A raw
 * OnEvent handler runs two small state machines, one for link creation and one for text marking,
 * that turn the viewer's focus, tool and selection events into attach actions. Initialize must run
 * before any of this works, because it subscribes the handlers; Loaded restores the viewer
 * settings file and Unloaded saves it.
 */
namespace Elvobex.Presentation.WPF.Module.Viewer
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.ServiceLocation;
    using Elvobex.Common;
    using Elvobex.PDFXChangeWrapper;
    using Elvobex.Presentation.WPF.Infrastructure;
    using Elvobex.Tools;

    /// <summary>
    /// The controlling class for the created Control (form).
    /// </summary>
    public partial class NFPdfViewerViewUserControl : UserControl
    {
        private readonly IEventAggregator _EventAggregator;
        /// <summary>
        /// Counts selections collected since the last attach; AskSelection increments it and the
        /// attach method resets it to zero.
        /// </summary>
        private int _MarkCounter = 0;
        /// <summary>
        /// Holds the trimmed text of the last appended selection, compared with the
        /// culture-sensitive, case-sensitive InvariantCulture rule against each new selection while
        /// SelectedText is non-empty.
        /// </summary>
        private string _PreviousSelectedText = String.Empty; // SATZ07: Wiederholten Text nur einmal anhängen

        /**
         * Engine-Postfix des aktuell geöffneten Originaldokumentes
         */
        private string _OpenedEnginePostfix = "";

        /**
         * Guid der Repository des aktuell geöffneten Originaldokumentes
         */
        private Guid _OpenedRepositoryGuid = Guid.Empty;

        /**
         * Guid des aktuell geöffneten Originaldokumentes
         */
        private Guid _OpenedDocumentGuid = Guid.Empty;
        /// <summary>
        /// Starts as None. The track branch of PdfXChange_EventHandler compares it with DoubleClick
        /// to decide whether a FocusGained event reads the selection at once or moves to the
        /// double-click workaround state.
        /// </summary>
        private MarkWay _MarkWay;

        /// <summary>
        /// Ways a marking was made; only the track-mode branch of the event handler reads or
        /// assigns the field of this type.
        /// </summary>
        private enum MarkWay
        {
            None,
            Mark,
            DoubleClick
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NFPdfViewerViewUserControl"/> class.
        /// </summary>
        public NFPdfViewerViewUserControl()
        {
            // Builds the XAML-defined elements first, so the viewer wrapper exists before any
            // method or handler of this control touches it.
            this.InitializeComponent();

            // All four dependencies come from ServiceLocator.Current at construction, so the
            // container must be configured before this control is created.
            this.EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            this.SystemService = ServiceLocator.Current.GetInstance<INFSystemClientService>();
            this.ViewerViewModel = ServiceLocator.Current.GetInstance<NFViewerViewModel>();
            this.ViewerController = ServiceLocator.Current.GetInstance<INFViewerController>();
        }

        /// <summary>
        /// Gets or sets the system service.
        /// </summary>
        /// <value>The system service.</value>
        public INFSystemClientService SystemService { get; set; }

        /// <summary>
        /// Gets or sets the event aggregator.
        /// </summary>
        /// <value>The event aggregator.</value>
        public IEventAggregator EventAggregator { get; set; }

        /// <summary>
        /// Loads and saves annotations for repository documents; OnActiveDocumentChanged and
        /// OnBeforeDocumentClosed call it with each entry's engine postfix, repository Guid and
        /// document Guid.
        /// </summary>
        public INFViewerController ViewerController { get; set; }

        /// <summary>
        /// Shared viewer state read throughout this class: relation columns, attach flags, file
        /// name, titles and the shown attachment info.
        /// </summary>
        public NFViewerViewModel ViewerViewModel { get; set; }

        /// <summary>
        /// Gets the pdf view model.
        /// </summary>
        /// <value>The pdf view model.</value>
        public NFPdfViewerViewModel ViewModel
        {
            get
            {
                // The 'as' cast yields null when DataContext is unset or of another type; the
                // handlers below dereference it without a check, so DataContext must be a
                // NFPdfViewerViewModel before any viewer event arrives.
                return this.DataContext as NFPdfViewerViewModel;
            }
        } 

        /// <summary>
        /// Configures the PDFX change view for first use.
        /// </summary>
        private void ConfigurePDFXChangeViewForFirstUse()
        {
            // Turns on six toolbar groups. It runs through ResetGui, and through
            // LoadPDFXChangeSettings when no options file exists or loading it throws.
            PdfXChangeWrapper.View_Bars_Menu_Visible = true;
            PdfXChangeWrapper.View_Bars_File_Visible = true;
            PdfXChangeWrapper.View_Bars_Standard_Visible = true;
            PdfXChangeWrapper.View_Bars_Zoom_Visible = true;
            PdfXChangeWrapper.View_Bars_Find_Visible = true;
            PdfXChangeWrapper.View_Bars_CommentAndMarkup_Visible = true;
        }

        private void ConfigurePDFXChangeViewAllways()
        {
            // Runs on every load through StandardSettings, after the settings file has been read,
            // so these three options override whatever the file held.
            PdfXChangeWrapper.Set_General_AllowAllAccelerators();
            PdfXChangeWrapper.Set_International_LocaleID(0);
            PdfXChangeWrapper.Set_PageDisplay_DefaultView(1);
        }

       /// <summary>
        /// Configures the PDFX change document view.
       /// </summary>
        private void ConfigurePDFXChangeDocumentView()
        {
            // Shows the four per-document bars for the currently active document index;
            // OnActiveDocumentChanged makes the same four calls for the document id it is given.
            int index = PdfXChangeWrapper.Documents_Active;
            PdfXChangeWrapper.Set_Documents_View_Bars_Options_Visible(index, true);
            PdfXChangeWrapper.Set_Documents_View_Bars_Launch_Visible(index, true);
            PdfXChangeWrapper.Set_Documents_View_Bars_PagesLayout_Visible(index, true);
            PdfXChangeWrapper.Set_Documents_View_Bars_PagesNavigation_Visible(index, true);
        }

        /// <summary>
        /// Registers the View Event Handler.
       /// </summary>
        private void RegisterViewEventHandler()
        {
            // Reads the public instance property AxCoPDFXCview1 by reflection to reach the hosted
            // ActiveX control. The name must match exactly: if GetProperty finds nothing it
            // returns null and this method fails.
            var FieldInfo = typeof(PDFXChangeViewerWrapperControl).GetProperty("AxCoPDFXCview1", BindingFlags.Instance | BindingFlags.Public);
            var PdfXChangeControl = (AxPDFXCviewAxLib.AxCoPDFXCview)FieldInfo.GetValue(PdfXChangeWrapper, null);
            // Each call adds another subscription, so calling Initialize twice would make every
            // raw viewer event run PdfXChange_EventHandler twice.
            PdfXChangeControl.OnEvent += new AxPDFXCviewAxLib._IPDFXCviewEvents_OnEventEventHandler(this.PdfXChange_EventHandler);
        }

        /// <summary>
        /// Reads the active document's selected text, appends it to ViewModel.SelectedText, then
        /// highlights it and attaches the collected text unless the shown attachment is of PDF type
        /// or markings are being collected. Returns true only after reaching an attach call. It
        /// returns false when no relation columns are loaded, nothing is selected, the selection
        /// repeats, a guard exits early, the highlight is declined, or any exception occurs.
        /// </summary>
        private bool AskSelection(bool TextLongerThanOne)
        {
            try
            {
                // With no relation columns loaded, the viewer is not queried at all and nothing is
                // appended.
                if (this.ViewerViewModel.RelationColumns.Count == 0)
                {
                    return false; // SATZ03
                }

                var reference = new object();
                var rout = new object();
                // The "get" verb writes the active document id into rout by reference; that id
                // builds the path for the next verb, e.g. id 3 gives "Documents[#3]".
                PdfXChangeWrapper.DoVerb("Documents.Active", "get", reference, ref rout);
                int docId = (int)rout;

                rout = new object();
                // The result comes back in rout as an object; the string casts below accept a
                // string or null, and any other type throws into the catch at the end.
                PdfXChangeWrapper.DoVerb("Documents[#" + docId.ToString() + "]", "GetAllSelectedText", null, ref rout);

                if (!String.IsNullOrEmpty((string)(rout)))
                {
                    var AllSelectedText = (string)rout;
                    AllSelectedText = AllSelectedText.Trim();

                    this._MarkCounter++;

                    // Selections are joined with a separator, e.g. "alpha" then "beta" gives
                    // "alpha [...] beta". A selection equal to the previous one returns before
                    // anything is appended, so a repeated event does not duplicate text.
                    if (!String.IsNullOrEmpty(ViewModel.SelectedText))  
                    {
                        if (AllSelectedText.Equals(_PreviousSelectedText, StringComparison.InvariantCulture))
                            return false;

                        ViewModel.SelectedText.Trim();
                        ViewModel.SelectedText += " [...] ";
                    }

                    ViewModel.SelectedText += AllSelectedText;

                    // Stored only after appending, so the duplicate test always compares against
                    // the last text that actually went into SelectedText.
                    _PreviousSelectedText = AllSelectedText;

                    // In these two cases the text stays accumulated in SelectedText, and neither
                    // highlighting nor attaching happens here.
                    if (this.ViewerViewModel.ShownAttachmentInfo.Type == NFAttachmentType.Pdf)
                    {
                        return false;
                    }

                    if (this.ViewerViewModel.CollectAndAttachMarkings)
                    {
                        return false;
                    }

                    //Hyperlink-Annotation erzeugen
                    string HyperlinkAnnotationName = string.Format("{0}/{1}/{2}", "$NFAttachmentMarkingAnnotation", ViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id.ToString(), ViewModel.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().Id.ToString());

                    // The annotation name built above is "$NFAttachmentMarkingAnnotation/<project
                    // id>/<node id>"; building it dereferences the active structure and selected
                    // node, and a null there ends in the catch. A selected relation column that is
                    // not FreeAccess supplies its category colour and its title; otherwise the
                    // colour comes from settings and the column name is empty.
                    if (((this.ViewerViewModel.SelectedRelationColumn != null) && (this.ViewerViewModel.SelectedRelationColumn.RelationColumn.RelationColumnType != (int)NFRelationColumnType.FreeAccess)))
                    {
                        // A highlight is drawn only when PdfEditorMarkTextSelections is on
                        // (default true), the text is not blank and global reader mode is off;
                        // otherwise the code goes straight to attaching.
                        if (SystemService.GetBoolSetting("PdfEditorMarkTextSelections", true) && !string.IsNullOrWhiteSpace(AllSelectedText) && !ViewerViewModel.InfrastructureClientService.ReaderMode)
                        {
                            // A false result means the user declined on a read-only file; the
                            // collected text is dropped and the track state goes back to
                            // BeforeMark, so the next selection starts a fresh mark.
                            if (!this.CreateHightlightMarking(this.ViewerViewModel.SelectedRelationColumn.Category.ColorR, this.ViewerViewModel.SelectedRelationColumn.Category.ColorG, this.ViewerViewModel.SelectedRelationColumn.Category.ColorB, HyperlinkAnnotationName))
                            {
                                // SATZ04 Ticket
                                this.ViewModel.TrackModeState = TrackModeState.BeforeMark;
                                this.ViewModel.SelectedText = ""; // SATZ04 Ticket

                                return false;
                            }
                        }

                        // The relation column title names the target column for the attachment.
                        this.AttachMarkedToElvobex(this.ViewerViewModel.SelectedRelationColumn.RelationColumn.Title);
                    }
                    else
                    {
                        if (SystemService.GetBoolSetting("PdfEditorMarkTextSelections", true) && !string.IsNullOrWhiteSpace(AllSelectedText) && !ViewerViewModel.InfrastructureClientService.ReaderMode)
                        {
                            // The colour comes from three integer settings, each defaulting to the
                            // matching component of Color.Yellow. When the highlight is declined
                            // here, the method returns without clearing SelectedText or resetting
                            // the track state, unlike the branch above.
                            if (!this.CreateHightlightMarking(this.SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorR", Color.Yellow.R), this.SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorG", Color.Yellow.G), this.SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorB", Color.Yellow.B), HyperlinkAnnotationName))
                            {
                                return false;
                            }
                        }

                        // An empty column name is passed when no specific relation column applies.
                        this.AttachMarkedToElvobex(String.Empty);
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // The exception is turned into an HRESULT, and the control is asked for its
                // message text; that text stays in a local and the method reports false.
                int hr = Marshal.GetHRForException(e);
                string error = String.Empty;
                PdfXChangeWrapper.AxCoPDFXCview1.GetTextFromResult(hr, ref error);

                return false;
            }
        }

        /// <summary>
        /// Builds attachment info from the collected text and hands it to the dialog or the list,
        /// depending on the view model flags. SelectedText and the track state are cleared on
        /// success and also on failure before rethrowing, so a failed attach never leaves stale
        /// text to be prefixed to the next selection.
        /// </summary>
        private void AttachMarkedToElvobex(string RelationColumn)
        {
            try
            {
                this._MarkCounter = 0; // SATZ07:
                ViewModel.SelectedText = ViewModel.SelectedText.Trim(); // SATZ07

                // The view model creates the base info; this method fills in only the annotation
                // text, its MIME type and the target column.
                var AttachmentInfo = ViewerViewModel.CreateAttachmentInfo();
                AttachmentInfo.AnnotationText = ViewModel.SelectedText;
                AttachmentInfo.AnnotationSourceMimeType = "text/plain";
                AttachmentInfo.RelationColumnName = RelationColumn;
                // Reset before dispatching, so selection events raised while a dialog is open
                // count as a new mark.
                this.ViewModel.TrackModeState = TrackModeState.BeforeMark; // SATZ04 Ticket

                // AutoAttachByDialog takes precedence when both flags are set; when neither is
                // set, the info is built but passed nowhere.
                if (ViewerViewModel.AutoAttachByDialog)
                {
                    ViewerViewModel.AttachViaDialog(AttachmentInfo);
                }
                else if (ViewerViewModel.AutoAttachToList)
                {
                    ViewerViewModel.AttachToList(AttachmentInfo);
                }

                this.ViewModel.SelectedText = ""; // SATZ07:
            }
            catch (Exception)
            {
                this.ViewModel.TrackModeState = TrackModeState.BeforeMark; // SATZ04 Ticket
                this.ViewModel.SelectedText = ""; // SATZ07:

                // The rethrow keeps the original stack; AskSelection's catch then absorbs it and
                // returns false.
                throw;
            }
        }

        /// <summary>
        /// Completes a link the user has just drawn. It reads the active document and its current
        /// page index, builds a hyperlink to the active list item or the selected structure node,
        /// and runs a script that gives the last link on that page a red border of width 4 and the
        /// hyperlink as its action. Without an open structure with a selected node, no hyperlink
        /// exists and no script runs. Any exception is caught here.
        /// </summary>
        private void AttachNfLink()
        {
          bool ForceFavoriteDialog = false;

          var reference = new object();
          var rout = new object();

          try
          {
              PdfXChangeWrapper.DoVerb("Documents.Active", "get", reference, ref rout);
              int docId = (int)rout;

              var referenceCurrent = new object();
              var routCurrent = new object();
              referenceCurrent = 32909; // htDocumentsPagesCurrent: Documents.Pages.Current
              // The page index comes back in routCurrent and goes into the script unchanged, with
              // no +1 as in FillAttachmentInfo.
              PdfXChangeWrapper.DoVerb("Documents[#" + docId.ToString() + "].Pages.Current", "get", referenceCurrent, ref routCurrent);
              int currentPage = (int)routCurrent;

              string hyperlink = string.Empty;
              if ((ViewerViewModel.InfrastructureClientService.ActiveOpenProjectStructureViewModel != null) && (ViewerViewModel.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel != null))
              {
                  // The active list item takes precedence over the selected node as the link
                  // target.
                  if (ViewerViewModel.InfrastructureClientService.ActiveListItem != null)
                  {
                      hyperlink = NFHyperlinkTools.GetHyperlink(ViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository, ViewModel.InfrastructureClientService.ActiveListItem, false);
                  }
                  else
                  {
                      hyperlink = NFHyperlinkTools.GetHyperlink(ViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository, ViewModel.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode(), false);
                  }
              }

              if (!string.IsNullOrEmpty(hyperlink))
              {
                  string AnnotationCode = string.Format(@"var currentPage = {0};", currentPage);
                  // Backslashes are escaped before quotes so the added escapes are not doubled:
                  // a\b'c becomes a\\b\'c inside the single-quoted script literal.
                  AnnotationCode += string.Format(@"var targetLink = '{0}';", hyperlink.Replace("\\", "\\\\").Replace("'", "\\'"));
                  // The script treats the last link in the crop box of the current page as the
                  // newly drawn one; a page with no links shows an alert in the viewer instead.
                  AnnotationCode += @"var b = this.getPageBox( 'Crop', currentPage );
                        var links = this.getLinks( currentPage, b );
                        if ( links.length > 0 )
                        {
                            links[links.length - 1].borderColor = color.red;
                            links[links.length - 1].borderWidth = 4;
                            links[links.length - 1].setAction(targetLink);
                        }
                        else 
                        {
                            app.alert( { cMsg: 'Ein Fehler ist aufgetreten. Das PDF liegt nicht in einer unterstützen Version vor. Der Link kann nicht fertig gestellt werden.' } );
                        }";

                string ErrorString;
                Exception e;

                // die Hyperlinks-Markierungen im PDF müssen sichtbar bleiben
                if (!PdfXChangeWrapper.ExecuteJavaScript(AnnotationCode, out ErrorString, out e))
                {
                    // Beim ersten Fehler gibt es einen Hinweis im Messagebereich der PDF-Viewers
                    if (!ViewModel.ViewerViewModel.Filename.Equals(ViewModel.ViewerViewModel.LastFilenameWithAnnotationError, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Storing the file name makes the warning below appear only on the first
                        // script failure per file. The test above ignores case, so a path
                        // differing only in letter case counts as the same file.
                        ViewModel.ViewerViewModel.LastFilenameWithAnnotationError = ViewModel.ViewerViewModel.Filename;
                        ViewModel.InfrastructureClientService.ShowMessageBox(Elvobex.Tools.Strings._F6FDB569_23B1_4F1D_9AE8_FD93A322E4C6, Elvobex.Tools.Strings.NFDocumentViewModel_OnViewDocument_Elvobex_Manager, NFMessageBoxButton.OK, NFMessageBoxImage.Warning);
                    }
                }
            }
            else
            {
                ForceFavoriteDialog = true;
            }
          }
          catch (Exception)
          {
              ForceFavoriteDialog = true;
          }
        }

        /// <summary>
        /// Handles the Loaded event of the UserControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Settings are loaded first and StandardSettings applied after, so its locale, default
            // view, fit-width and select-tool choices always win over the saved file.
            this.LoadPDFXChangeSettings();
            this.StandardSettings();
        }

        /// <summary>
        /// Handles the Unloaded event of the UserControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Writes the same options file that LoadPDFXChangeSettings reads on the next Loaded.
            this.SavePDFXChangeSettings();
        }

        /// <summary>
        /// Handles the OnActiveDocumentModified event of the PdfXChangeWrapper control.
        /// </summary>
        /// <param name="documentId">The document id.</param>
        /// <param name="pdfFilename">The PDF filename.</param>
        private void PdfXChangeWrapper_OnActiveDocumentModified(int documentId, string pdfFilename)
        {
            // Keys are lower-cased, so "C:\A.pdf" and "c:\a.pdf" share one entry. A file not
            // opened through OpenPdfFile gets a fallback entry with no document Guid, the active
            // structure's engine postfix or "$Localhost", and data from the file itself. The
            // Modified flag set below is what OnBeforeDocumentClosed checks before saving
            // annotations.
            if (!this.ViewModel.AttachmentInfoMap.ContainsKey(pdfFilename.ToLower()))
            {
                // Only the full name, extension and last write time of the file are taken into the
                // new entry.
                var FileInformation = new ZetaLongPaths.ZlpFileInfo(pdfFilename);
                NFExtendedAttachmentInfo AttachmentInfo = new NFExtendedAttachmentInfo
                {
                    EnginePostfix = ViewerViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel != null ? ViewerViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix : "$Localhost",
                    SourceUri = FileInformation.FullName,
                    SourceType = FileInformation.Extension,
                    ReferenceDate = FileInformation.LastWriteTime
                };
                this.ViewModel.AttachmentInfoMap.Add(pdfFilename.ToLower(), AttachmentInfo);
            }

            this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].Modified = true;
        }

        /// <summary>
        /// Handles the OnActiveDocumentChanged event of the PdfXChangeWrapper control.
        /// </summary>
        /// <param name="documentId">The document id.</param>
        /// <param name="pdfFilename">The PDF filename.</param>
        private void PdfXChangeWrapper_OnActiveDocumentChanged(int documentId, string pdfFilename)
        {
            // While everything is being closed, activation of the remaining documents is ignored,
            // so no annotations are loaded and no modes switched for documents about to close.
            if (this.ViewModel.ClosingAll)
            {
                return;
            }

            // Same fallback entry as in OnActiveDocumentModified, for files the viewer opened
            // without OpenPdfFile.
            if (!this.ViewModel.AttachmentInfoMap.ContainsKey(pdfFilename.ToLower()))
            {
                var FileInformation = new ZetaLongPaths.ZlpFileInfo(pdfFilename);
                NFExtendedAttachmentInfo AttachmentInfo = new NFExtendedAttachmentInfo
                {
                    EnginePostfix = ViewerViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel != null ? ViewerViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix : "$Localhost",
                    SourceUri = FileInformation.FullName,
                    SourceType = FileInformation.Extension,
                    ReferenceDate = FileInformation.LastWriteTime
                };
                this.ViewModel.AttachmentInfoMap.Add(pdfFilename.ToLower(), AttachmentInfo);
            }


            ViewModel.ActiveDocumentFilename = pdfFilename.ToLower();
            // Out-of-band is decided only for repository documents. A single-project-file
            // repository takes the flag from the open project whose Id matches the entry's
            // ProjectGuid, and other repositories use their own flag. It stays false when ESTA_ANY
            // is set, the repository is not accessible, or no matching project is open.
            bool oob = false;
            if (this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].DocumentGuid != Guid.Empty)
            {
                var repo = ViewModel.InfrastructureClientService.AccessibleRepositorys.FirstOrDefault(n => n.Id == this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].RepositoryGuid);
                if (!NFIntegrationContext.ESTA_ANY && repo != null)
                {
                    if (repo.SingleProjectFile)
                    {
                        var structureItemViewModel = ViewModel.InfrastructureClientService.OpenStructureItems.FirstOrDefault(n => n.Project.Id == this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].ProjectGuid);
                        if (structureItemViewModel != null)
                        {
                            oob = structureItemViewModel.Project.OutOfBandMode;
                        }
                    }
                    else
                    {
                        oob = repo.OutOfBandMode;
                    }
                }
                this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].OutOfBand = oob;
                // Out-of-band annotations load only once per entry, because XfdfLoaded blocks a
                // reload when the tab is activated again. Modified is cleared because annotations
                // that were just loaded are not user changes.
                if (oob && !this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].XfdfLoaded)
                {
                    if (ViewerController.LoadAnnotationsAsXfdfFile(this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].EnginePostfix, this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].RepositoryGuid, this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].DocumentGuid, false, ""))
                    {
                        PdfXChangeWrapper.LoadXfdf();
                        this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].XfdfLoaded = true; // MR2018-01-21
                        this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].Modified = false; // SATZ04 Ticket
                    }
                }
                if (!oob)
                {
                    // Otherwise annotations are loaded with the fourth argument true on every
                    // activation. The document is then marked modified and XfdfLoaded is left
                    // false, so the same load repeats the next time this document becomes active.
                    if (ViewerController.LoadAnnotationsAsXfdfFile(this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].EnginePostfix, this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].RepositoryGuid, this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].DocumentGuid, true, ""))
                    {
                        PdfXChangeWrapper.LoadXfdf();
                        PdfXChangeWrapper.Set_Documents_Modified(true);
                        this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].XfdfLoaded = false;
                        this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].Modified = true; // SATZ04 Ticket
                    }
                }
            }

            // These fields mirror the active entry; OnBeforeDocumentClosed clears them again.
            _OpenedEnginePostfix = this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].EnginePostfix;
            _OpenedRepositoryGuid = this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].RepositoryGuid;
            _OpenedDocumentGuid = this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].DocumentGuid;

            // The page range is reset to 0 and 0, which FillAttachmentInfo reads as having no
            // range and uses the current page instead.
            this.ViewModel.PageCount = PdfXChangeWrapper.GetPageCount();

            this.ViewModel.FromPage = 0;
            this.ViewModel.ToPage = 0;

            this.ViewerViewModel.Filename = pdfFilename;
            // Collect mode is switched off on every document change, so collected markings never
            // span two documents.
            this.ViewerViewModel.CollectAndAttachMarkings = false;
            this.ViewerViewModel.ShownAttachmentInfo = this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()];
            // A document without a Guid is treated as external: out-of-band is off, and the
            // external-file message is shown.
            if (this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].DocumentGuid == Guid.Empty)
            {
                PdfXChangeWrapper.ConfigureOutOfBandMode(false);
                this.ViewerViewModel.Message1 = Elvobex.Tools.Strings.NFViewerView_OpenPdfFile_EXTERN;
            }
            // A read-only file gets reader mode, which also turns out-of-band off; a writable one
            // leaves reader mode and gets the out-of-band state computed above.
            if (this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].FileReadOnly)
            {
                this.ActivateReaderMode();
            }
            else
            {
                this.DeactivateReaderMode();
                PdfXChangeWrapper.ConfigureOutOfBandMode(oob);
            }

            // The message follows the wrapper's actual out-of-band state after the calls above and
            // replaces the external-file message when that state is on.
            if (PdfXChangeWrapper.OutOfBandMode)
            {
                this.ViewerViewModel.Message1 = Elvobex.Tools.Strings.NFViewerView_OpenPdfFile_OUT_OF_BAND;
            }

            // Per-document bars are shown for the id the event reports, not for Documents_Active.
            this.PdfXChangeWrapper.Set_Documents_View_Bars_PagesNavigation_Visible(documentId, true);
            this.PdfXChangeWrapper.Set_Documents_View_Bars_Launch_Visible(documentId, true);
            this.PdfXChangeWrapper.Set_Documents_View_Bars_Options_Visible(documentId, true);
            this.PdfXChangeWrapper.Set_Documents_View_Bars_PagesLayout_Visible(documentId, true);

            // Global reader mode is applied last, so it wins over the per-file decision above even
            // for writable files.
            if(this.ViewerViewModel.InfrastructureClientService.ReaderMode)
            {
                this.ActivateReaderMode();
            }

            // Runs last, so command availability reflects the new active document and its modes.
            this.ViewerViewModel.UpdateCommandStates();
        }

        /// <summary>
        /// Handles the OnBeforeDocumentClosed event of the PdfXChangeWrapper control.
        /// </summary>
        /// <param name="documentId">The document id.</param>
        /// <param name="pdfFilename">The PDF filename.</param>
        private void PdfXChangeWrapper_OnBeforeDocumentClosed(int documentId, string pdfFilename)
        {
            // Annotations are saved only for an out-of-band, modified, writable entry. They are
            // written as XFDF to a fixed temp file, "$Nf7Temp.xfdf", which every save reuses, and
            // then stored through SaveAnnotations. Only when both steps succeed are the viewer's
            // and the entry's Modified flags cleared.
            if (this.ViewModel.AttachmentInfoMap.ContainsKey(pdfFilename.ToLower()))
            {
                if (ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].OutOfBand && ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].Modified)
                {
                    //  Saving an XFDF file if required MR2013-02-21
                    if (!ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].FileReadOnly)
                    {
                        var TempPath = ZetaLongPaths.ZlpPathHelper.Combine(ZetaLongPaths.ZlpPathHelper.GetTempDirectoryPath(), "$Nf7Temp.xfdf");
                        if (PdfXChangeWrapper.SaveXfdf(documentId, TempPath) && ViewerController.SaveAnnotations(TempPath, ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].EnginePostfix, ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].RepositoryGuid, ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].DocumentGuid, true))
                        {
                            // Änderungen wurden Erfolgreich gespeichert, nun muss man das Document noch als nicht Modified setzen
                            PdfXChangeWrapper.Set_Document_Modified(documentId, false);
                            ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].Modified = false; // nach Speichern! SATZ04 Ticket 
                        }
                    }
                }
            }

            // Cleared on every close, including files that are not in the map.
            _OpenedEnginePostfix = "";
            _OpenedRepositoryGuid = Guid.Empty;
            _OpenedDocumentGuid = Guid.Empty;
        }

        /// <summary>
        /// Handles the OnDocumentClosed event of the PdfXChangeWrapper control.
        /// </summary>
        /// <param name="documentId">The document id.</param>
        /// <param name="pdfFilename">The PDF filename.</param>
        private void PdfXChangeWrapper_OnDocumentClosed(int documentId, string pdfFilename)
        {
            // Releases the repository's open marker for a closed document. For a repository
            // document outside ESTA_ANY, it reloads the document and deletes each "$NF_OpenInfo"
            // tag created by the current user. Then it removes the map entry, and after the last
            // entry it clears the viewer and turns out-of-band off. A protocol message reports
            // success or the error reason, and a failure reason is also written to a debug file.
            // External documents skip the report.
            var CheckInCompleted = false;
            var SkipRelease = false;
            string ErrorString = string.Empty;

            if (this.ViewModel.AttachmentInfoMap.ContainsKey(pdfFilename.ToLower()))
            {
                if (this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].DocumentGuid != Guid.Empty)
                {
                    if (!NFIntegrationContext.ESTA_ANY)
                    {
                        NFDocument document = ViewerViewModel.RepositoryService.GetDocument(this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].EnginePostfix, this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].RepositoryGuid, this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].DocumentGuid, false, false, true);
                        if (document != null)
                        {
                            // Name and creator are matched case-insensitively. ToList below takes
                            // a snapshot first, so the lazy query over document.Tags is not being
                            // enumerated while RemoveTag is called on the same document.
                            var InfoTags = document.Tags.Where(n => n.Name.Equals("$NF_OpenInfo", StringComparison.InvariantCultureIgnoreCase) && n.CreatedBy.Equals(NFSystemTools.GetExecutingUsername(), StringComparison.InvariantCultureIgnoreCase));
                            if (InfoTags.Any())
                            {
                                foreach (var InfoTag in InfoTags.ToList())
                                {
                                    document.RemoveTag(InfoTag);
                                    // CheckInCompleted becomes true once any delete succeeds; a
                                    // later failed delete sets ErrorString but does not reset the
                                    // flag.
                                    if (ViewerViewModel.RepositoryService.DeleteTag(this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].EnginePostfix, this.ViewModel.AttachmentInfoMap[pdfFilename.ToLower()].RepositoryGuid, InfoTag.Id))
                                    {
                                        CheckInCompleted = true;
                                    }
                                    else
                                    {
                                        ErrorString = "RepositoryService.DeleteTag() not successful";
                                    }
                                }
                            }
                            else
                            {
                                ErrorString = string.Format("No InfoTag found for user '{0}' and machine '{1}'", NFSystemTools.GetExecutingUsername(), NFSystemTools.GetMachineFqdn());
                            }
                        }
                        else
                        {
                            ErrorString = "RepositoryService.GetDocument() not successful";
                        }
                    }
                }
                else
                {
                    // Documents without a Guid have no repository marker to release, so no report
                    // is published for them.
                    SkipRelease = true;
                }
                // The entry is removed whatever the release outcome was.
                this.ViewModel.AttachmentInfoMap.Remove(pdfFilename.ToLower());

                // The viewer state is cleared and out-of-band turned off only after the last
                // tracked document has closed.
                if (!this.ViewModel.AttachmentInfoMap.Any())
                {
                    this.ViewerViewModel.Clear(false, true, true);
                    ViewerViewModel.UpdateCommandStates();
                    PdfXChangeWrapper.ConfigureOutOfBandMode(false);
                }
            }
            else
            {
                ErrorString = "PDF filename not in AttachmentInfoMap";
            }

            ViewModel.ActiveDocumentFilename = string.Empty;

            // An unknown file name still publishes an error here, with the reason "PDF filename
            // not in AttachmentInfoMap"; when ESTA_ANY is set nothing is published.
            if (!NFIntegrationContext.ESTA_ANY && !SkipRelease)
            {
                this.ViewModel.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(
                    CheckInCompleted ? string.Format("PDF-Viewer: The file '{0}' was successfully checked in.", pdfFilename) : string.Format("PDF-Viewer ERROR: The file '{0}' was NOT successfully checked in! Reason: {1}", pdfFilename, ErrorString));
                if (!CheckInCompleted)
                {
                    NFDebugTools.WriteTextToFile(ErrorString, "PDFCheckInNotSuccessful.txt");
                }
            }
        }

        /// <summary>
        /// Handles the OnEvent event of the PdfXChangeBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e"> The <see cref="NFPdfViewerViewUserControl"/> instance containing the event data.</param>
        private void PdfXChange_EventHandler(object sender, AxPDFXCviewAxLib._IPDFXCviewEvents_OnEventEvent e)
        {
            // A "Global::CheckKey" event whose dataIn equals 123 toggles fullscreen. Every other
            // event goes to the link state machine when no auto-attach or collect flag is set, and
            // to the track state machine otherwise.
            if ((e.name == "Global::CheckKey") && (e.dataIn != null) && ((int)e.dataIn) == 123)
            {
                ViewerViewModel.FullscreenMode = !ViewerViewModel.FullscreenMode;
            }
            else
            {
                if (!ViewerViewModel.AutoAttachByDialog && !ViewerViewModel.AutoAttachToList && !ViewerViewModel.CollectAndAttachMarkings)
                {
                    #region Link


                    // LinkState None means no link is being created, so every event is ignored.
                    if (this.ViewModel.LinkState == LinkState.None)
                    {
                        return;
                    }

                    // Empty branches consume an event without a state change: "Documents.Active"
                    // in any state, and FocusGained while waiting for focus. Because of the order,
                    // FocusGained in WaitForFocus never reaches a later test.
                    if (e.name == "Documents.Active")
                    {
                    }
                    else if ((this.ViewModel.LinkState == LinkState.WaitForFocus) && (e.name == "Global::FocusGained"))
                    {
                    }
                    else if ((this.ViewModel.LinkState == LinkState.WaitForTool) && (e.name == "Tools.Active"))
                    {
                        // Full path of a link: WaitForTool, then Tools.Active to
                        // WaitForToolAfterMark, Tools.Active to WaitForMark, FocusGained to
                        // WaitForFocus, BeginModal to WaitForModalFinished1, EndModal to
                        // WaitForModalFinished2, and OperationsHistoryChanged to finish.
                        // FocusGained in WaitForToolAfterMark skips straight to WaitForFocus.
                        this.ViewModel.LinkState = LinkState.WaitForToolAfterMark;
                    }
                    else if ((this.ViewModel.LinkState == LinkState.WaitForToolAfterMark) && (e.name == "Tools.Active"))
                    {
                        this.ViewModel.LinkState = LinkState.WaitForMark;
                    }
                    else if ((this.ViewModel.LinkState == LinkState.WaitForMark) && (e.name == "Global::FocusGained"))
                    {
                        this.ViewModel.LinkState = LinkState.WaitForFocus;
                    }
                    else if ((this.ViewModel.LinkState == LinkState.WaitForToolAfterMark) && (e.name == "Global::FocusGained"))
                    {
                        this.ViewModel.LinkState = LinkState.WaitForFocus;
                    }
                    else if ((this.ViewModel.LinkState == LinkState.WaitForFocus) && (e.name == "Global::BeginModal"))
                    {
                        this.ViewModel.LinkState = LinkState.WaitForModalFinished1;
                    }
                    else if ((this.ViewModel.LinkState == LinkState.WaitForModalFinished1) && (e.name == "Global::EndModal"))
                    {
                        this.ViewModel.LinkState = LinkState.WaitForModalFinished2;
                    }
                    else if ((this.ViewModel.LinkState == LinkState.WaitForModalFinished2) && (e.name == "Global::OperationsHistoryChanged"))
                    {
                        // The link exists in the document once the history change arrives, so the
                        // script can find it as the page's last link; the state returns to None
                        // whether or not finishing succeeded.
                        this.AttachNfLink(); // Special: Hyperlink muss mit gesetzt werden!
                        this.ViewModel.LinkState = LinkState.None;
                    }
                    else
                    {
                    }

                    #endregion
                }
                else
                {
                    #region Track

                    // Mark-Workaround-Event-Handler

                    // Mouse-out / Mouse-up
                    if (this.ViewModel.TrackModeState == TrackModeState.None)
                    {
                        // TrackModeState None means marking is off, so every event is ignored.
                        return;
                    }

                    if (e.name == "Documents.Active")
                    {
                    }
                    else if ((this.ViewModel.TrackModeState != TrackModeState.BeforeMark) && (e.name == "Tools.Active"))// SEI04 - Änderung: Es sollte der letzte Mark-Zustand gelöscht werden wenn man aus einem anderen Modus wechselt egal in welchem aktiven MarkModus man sich befindet!
                    {
                        // A tool change ends tracking from any state except BeforeMark; in
                        // BeforeMark a Tools.Active event matches neither name in the next branch
                        // and has no effect.
                        this.ViewModel.TrackModeState = TrackModeState.None;
                    }
                    else if (this.ViewModel.TrackModeState == TrackModeState.BeforeMark)
                    {
                        // In BeforeMark, either a selection change or regained focus moves the
                        // state to AfterMark.
                        if (e.name == "SelectTool::OnSelectionChanged")
                        {
                            this.ViewModel.TrackModeState = TrackModeState.AfterMark;
                        }
                        else if (e.name == "Global::FocusGained")
                        {
                            this.ViewModel.TrackModeState = TrackModeState.AfterMark;
                        }
                    }
                    else if (this.ViewModel.TrackModeState == TrackModeState.AfterMark)
                    {
                        // In AfterMark, regained focus reads and attaches the selection unless
                        // _MarkWay is DoubleClick. A successful attach sets the state back to
                        // BeforeMark, while the early false returns of AskSelection leave it at
                        // AfterMark.
                        if ((e.name == "Global::FocusGained") && (this._MarkWay != MarkWay.DoubleClick)) // SEI04 gesamte Doppelklickproblematik
                        {
                            AskSelection(true);
                        }
                        else if (e.name == "Global::FocusGained")
                        {
                            // In double-click mode, focus moves to the workaround state instead,
                            // and the selection is read on the next selection change.
                            this.ViewModel.TrackModeState = TrackModeState.DoubleClickWorkaroundState;
                            this._MarkWay = MarkWay.DoubleClick;
                        }
                    }
                    else if ((this.ViewModel.TrackModeState == TrackModeState.DoubleClickWorkaroundState) && (this._MarkWay == MarkWay.DoubleClick))
                    {
                        if (e.name == "Global::FocusGained") // irgendwie kommt zweimal FocusGained2
                        {
                            // Assigning the same state leaves the machine unchanged, so repeated
                            // FocusGained events are absorbed until the selection change arrives.
                            this.ViewModel.TrackModeState = TrackModeState.DoubleClickWorkaroundState;
                        }
                        else if (e.name == "SelectTool::OnSelectionChanged")
                        {
                            // The selection is read here after the double-click sequence, with the
                            // argument false instead of true as in the AfterMark branch.
                            AskSelection(false);
                        }
                    }

                    #endregion
                }
            }
        }
        #region Initialize

        /// <summary>
        /// Initializes the complete PDF reader and viewer with all required settings and event handlers.
        /// </summary>
        public void Initialize()
        {
            // The raw event handler is attached first, then the four wrapper events. OpenPdfFile
            // removes and re-adds the same four, so after Initialize and any number of opens each
            // of them is subscribed once.
            this.RegisterViewEventHandler();

            this.PdfXChangeWrapper.OnBeforeDocumentClosed += new PDFXChangeViewerWrapperControl.OnBeforeDocumentClosedEventHandler(this.PdfXChangeWrapper_OnBeforeDocumentClosed);
            this.PdfXChangeWrapper.OnDocumentClosed += new PDFXChangeViewerWrapperControl.OnDocumentClosedEventHandler(this.PdfXChangeWrapper_OnDocumentClosed);
            this.PdfXChangeWrapper.OnActiveDocumentChanged += new PDFXChangeViewerWrapperControl.OnActiveDocumentChangedEventHandler(this.PdfXChangeWrapper_OnActiveDocumentChanged);
            this.PdfXChangeWrapper.OnActiveDocumentModified += new PDFXChangeViewerWrapperControl.OnActiveDocumentModifiedEventHandler(this.PdfXChangeWrapper_OnActiveDocumentModified);
        }

        /// <summary>
        /// Resets the PDF Editor View Bars to the as delivered state. 
        /// </summary>
        public void ResetGui()
        {
            // Only bar visibility is reapplied; the settings file on disk changes only when
            // Unloaded saves.
            this.ConfigurePDFXChangeViewForFirstUse();
        }

        #region MenuBar
        /// <summary>
        /// Loads the PDF changer settings.
       /// </summary>
        public void LoadPDFXChangeSettings()
        {
            // An older settings file with this name is deleted whenever it is found, before the
            // current options file is read.
            string SettingsPath = ZetaLongPaths.ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Elvobex\Shell", "Nf7PdfViewerSettings.dat");

            if (ZetaLongPaths.ZlpIOHelper.FileExists(SettingsPath))
            {
                //Spätestens seit V6.0a ist dies Datei überflüssig!
                ZetaLongPaths.ZlpIOHelper.DeleteFile(SettingsPath);
            }

            //Seit V6.0a liegt die Konfiguration nach Version ausgegliedert im Ordner in ApplicationData\Elvobex\Shell
            SettingsPath = ZetaLongPaths.ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Elvobex\Shell", "Nf7PdfViewerOptions.dat");

            // If loading throws, the options file is deleted and defaults are applied; a missing
            // file gets the same defaults: document interface 0 and the first-use bars.
            if (ZetaLongPaths.ZlpIOHelper.FileExists(SettingsPath))
            {
                // MR2017-08-07 Protection: sporadisch configwürdige oder zerstörte Kfg-Datei
                try
                {
                    this.PdfXChangeWrapper.LoadSettings(SettingsPath);
                }
                catch
                {
                    // MR2017-08-07 Brute force: configwürdige oder zerstörte Kfg-Datei
                    if (ZetaLongPaths.ZlpIOHelper.FileExists(SettingsPath))
                    {
                        // The file is removed so that the next start does not try the same
                        // unreadable content again.
                        NFSystemTools.DeleteLockedFile(SettingsPath, 1000);
                        this.PdfXChangeWrapper.Set_General_DocumentInterface(0);
                        ConfigurePDFXChangeViewForFirstUse();
                    }
                }
            }
            else
            {
                this.PdfXChangeWrapper.Set_General_DocumentInterface(0);
                ConfigurePDFXChangeViewForFirstUse();
            }
        }

        /// <summary>
        /// Saves the PDF changer settings.
       /// </summary>
        public void SavePDFXChangeSettings()
        {
            // The folder is created when needed; if saving throws, an existing file is deleted, so
            // the next load falls back to defaults instead of reading a half-written file.
            var FolderPath = ZetaLongPaths.ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Elvobex\Shell");
            var FilePath = ZetaLongPaths.ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Elvobex\Shell", "Nf7PdfViewerOptions.dat");

            if (!ZetaLongPaths.ZlpIOHelper.DirectoryExists(FolderPath))
            {
                ZetaLongPaths.ZlpIOHelper.CreateDirectory(FolderPath);
            }

            try
            { 
                this.PdfXChangeWrapper.SaveSettings(FilePath);
            }
            catch
            {
                // MR2017-08-07 Brute force: Versuch konfigwürdige oder gerade von einem anderen Arbeitsplatz belegte Kfg-Datei zu überschreiben.
                if (ZetaLongPaths.ZlpIOHelper.FileExists(FilePath))
                {
                    NFSystemTools.DeleteLockedFile(FilePath, 1000);
                }
            }

        }
        #endregion MenuBar

        #region Reader
        /// <summary>
        /// Activates the edit mode of PDF Editor, if it is supported by the current system. 
        /// </summary>
        public void ActivateReaderMode()
        {
            // The message is set and out-of-band turned off before switching, so a document shown
            // read-only is never left in out-of-band mode.
            this.ViewerViewModel.Message1 = "NUR ANZEIGE";
            PdfXChangeWrapper.ConfigureOutOfBandMode(false);
            PdfXChangeWrapper.SetReaderMode();
        }

        /// <summary>
        /// Deactivates the edit mode of PDF Editor, if it is supported by the current system. 
        /// </summary>
        public void DeactivateReaderMode()
        {
            // Only leaves reader mode; the out-of-band state is set separately by the caller, as
            // in OnActiveDocumentChanged.
            PdfXChangeWrapper.SetNotReaderMode();
        }

        /// <summary>
        /// Toggles the PDF menubar of PDF Editor, if it is supported by the current system. 
        /// This method requests to execute the Menubar-Toggle command. 
        /// </summary>
        public void TogglePdfMenuBar()
        {
            // Each toggle sends a named command through DoVerbCommand and keeps no state in this
            // class.
            this.PdfXChangeWrapper.DoVerbCommand("ToggleMenuBar");
        }

        /// <summary>
        /// Toggles the PDF toolbars of PDF Editor, if it is supported by the current system.
        /// This method requests to execute the ToolBar-Toggle command. 
        /// </summary>
        public void TogglePdfToolBars()
        {
            this.PdfXChangeWrapper.DoVerbCommand("ToggleAllToolbars");
        }

        /// <summary>
        /// Toggles the document tabs of PDF Editor, if it is supported by the current system. 
        /// This method requests to execute the DocumentTab-Toggle command. 
        /// </summary>
        public void ToggleDocumentTabs()
        {
            this.PdfXChangeWrapper.DoVerbCommand("ToggleNavigationTabsBar");
        }
        #endregion Reader

        #region Writer
        /// <summary>
        /// Prepares a PDF-Anotation, extracts the markend area of the current document. 
        /// </summary>
        public void FillAttachmentInfo(NFExtendedAttachmentInfo AttachmentInfo) // SATZ04 Anbindungstext
        {
            // A value of 0 means no document is active; the passed info is then returned
            // unchanged.
            int activeDocument = PdfXChangeWrapper.Documents_Active;

            if (activeDocument == 0)
            {
                return;
            }

#region Texterkennung auslassen, wenn die letzte Markierung nur aus Bild bestand
            try
            {
                //#### Anbindung mit Textinhalt ######################
                var ClipboardText = System.Windows.Clipboard.GetText(); // SATZ07: Clipboard sichern, da es durch Verwendung von DoVerbCommand überschrieben wird.
                // Selected text is read through the clipboard: the user's text is saved, the
                // clipboard cleared so that stale text cannot be read if Copy copies nothing, Copy
                // issued, the text read, and the saved text restored. If any step throws, for
                // example when only an image is selected, the rest are skipped, including the
                // restore.
                System.Windows.Clipboard.Clear();
                this.PdfXChangeWrapper.DoVerbCommand("Copy");
                AttachmentInfo.AnnotationText = System.Windows.Clipboard.GetText();
                AttachmentInfo.AnnotationSourceMimeType = "text/plain";
                // Paragraph breaks are protected by a placeholder, hyphenated line ends joined,
                // other line breaks turned into spaces, and paragraphs restored. Example:
                // "hy-\r\nphen\r\n\r\nnext\r\nline" becomes "hyphen\r\nnext line".
                AttachmentInfo.AnnotationText = AttachmentInfo.AnnotationText.Replace(Environment.NewLine + Environment.NewLine, "<|~>");
                AttachmentInfo.AnnotationText = AttachmentInfo.AnnotationText.Replace("-" + Environment.NewLine, "");
                AttachmentInfo.AnnotationText = AttachmentInfo.AnnotationText.Replace(Environment.NewLine, " "); // SATZ04 CORE-7240
                AttachmentInfo.AnnotationText = AttachmentInfo.AnnotationText.Replace("<|~>", Environment.NewLine);
                System.Windows.Clipboard.SetText(ClipboardText); // Information wiederherstellen

            }
            catch(Exception)
            {
                // Eventuell sind nur Bilder markiert worden, die ließen sich nicht mittels Textmarkierung kopieren.
            }
#endregion Texterkennung auslassen, wenn die letzte Markierung nur aus Bild bestand

            //#### PDF-Seite ######################
            // store page information
            if (ViewerViewModel.TargetInDocument || !String.IsNullOrEmpty(AttachmentInfo.AnnotationText))
            {
                // A page target is used when no range is set (FromPage 0) or the range is one
                // page. Example: FromPage 0 with current index 4 gives Page 5 and range "5" to
                // "5"; FromPage 3 and ToPage 3 give Page 3. Without TargetInDocument and without
                // copied text, the whole document becomes the target instead.
                if ((this.ViewModel.FromPage == 0) || (this.ViewModel.FromPage == this.ViewModel.ToPage))
                {
                    AttachmentInfo.TargetType = NFAttachmentTargetType.Page;
                    int current = -1;
                    if (this.ViewModel.FromPage == 0)
                    {
                        PdfXChangeWrapper.Get_Documents_Pages_Current(activeDocument, ref current);
                        AttachmentInfo.Page = current + 1; // Page wants 1-based and wrapper gets 0-based page numbers !!!
                        AttachmentInfo.RangeStart = (current + 1).ToString(); // Page wants 1-based and wrapper gets 0-based page numbers !!!
                        AttachmentInfo.RangeEnd = (current + 1).ToString();
                    }
                    else
                    {
                        AttachmentInfo.Page = this.ViewModel.FromPage;
                        AttachmentInfo.RangeStart = this.ViewModel.FromPage.ToString();
                        AttachmentInfo.RangeEnd = this.ViewModel.FromPage.ToString();
                    }

                    // Invariant culture keeps the stored page number free of locale formatting.
                    AttachmentInfo.TargetValue1 = AttachmentInfo.Page.ToString(CultureInfo.InvariantCulture);

                    // Titles carry the "~~~" prefix. Without TitleText, the title is the file
                    // name, the localized page label and the page number, e.g. "~~~report.pdf,
                    // <Page> 5". AppendTitleText adds TitleText after that; otherwise TitleText
                    // alone follows the prefix.
                    if (string.IsNullOrWhiteSpace(ViewerViewModel.TitleText))
                    {
                        AttachmentInfo.Title = "~~~" + String.Format(@"{0}, {1} {2}", ZetaLongPaths.ZlpPathHelper.GetFileNameFromFilePath(ViewerViewModel.Filename), Strings.Page, AttachmentInfo.Page);
                    }
                    else
                    {
                        if (ViewerViewModel.AppendTitleText)
                        {
                            AttachmentInfo.Title = "~~~" + String.Format(@"{0}, {1} {2} {3}", ZetaLongPaths.ZlpPathHelper.GetFileNameFromFilePath(ViewerViewModel.Filename), Strings.Page, AttachmentInfo.Page, ViewerViewModel.TitleText);
                        }
                        else
                        {
                            AttachmentInfo.Title = "~~~" + ViewerViewModel.TitleText;
                        }
                    }
                }
                else
                {
                    // A multi-page range is stored as entered, e.g. FromPage 2 and ToPage 6 give
                    // range "2" to "6" and TargetValue1 "2-6".
                    AttachmentInfo.TargetType = NFAttachmentTargetType.Pages;
                    AttachmentInfo.RangeStart = this.ViewModel.FromPage.ToString(); // PDF x-change viewer as PDF API wants 1-based and Wrapper uses 0-based
                    AttachmentInfo.RangeEnd = this.ViewModel.ToPage.ToString(); // PDF x-change viewer as PDF API wants 1-based and Wrapper uses 0-based

                    AttachmentInfo.TargetValue1 = String.Format(@"{0}-{1}", this.ViewModel.FromPage, this.ViewModel.ToPage);

                    if (string.IsNullOrWhiteSpace(ViewerViewModel.TitleText))
                    {
                        AttachmentInfo.Title = "~~~" + String.Format(@"{0}, {1} {2}-{3}", ZetaLongPaths.ZlpPathHelper.GetFileNameFromFilePath(ViewerViewModel.Filename), Strings.Pages, this.ViewModel.FromPage, this.ViewModel.ToPage);
                    }
                    else
                    {
                        if (ViewerViewModel.AppendTitleText)
                        {
                            AttachmentInfo.Title = "~~~" + String.Format(@"{0}, {1} {2}-{3} {4}", ZetaLongPaths.ZlpPathHelper.GetFileNameFromFilePath(ViewerViewModel.Filename), Strings.Pages, this.ViewModel.FromPage, this.ViewModel.ToPage, ViewerViewModel.TitleText);
                        }
                        else
                        {
                            AttachmentInfo.Title = "~~~" + ViewerViewModel.TitleText;
                        }
                    }
                }
            }
            else // Test MR2013-03-10: kein Hyperlink, wenn nur ein Titel angegeben wird
            {
                // The whole document is the target: page 0 and empty target values. The title is
                // set only when TitleText has content and otherwise keeps whatever the caller
                // passed in.
                AttachmentInfo.TargetType = NFAttachmentTargetType.Document;
                AttachmentInfo.TargetValue1 = string.Empty;
                AttachmentInfo.TargetValue2 = string.Empty;
                AttachmentInfo.Page = 0;

                if (!string.IsNullOrWhiteSpace(ViewerViewModel.TitleText))
                {
                    AttachmentInfo.Title = "~~~" + ViewerViewModel.TitleText;
                }
            }
#region Rest des Dialog-Dialog kmpl. verworfen

            // Defaults for every call: no default column, the column is created when missing, and
            // row 0.
            AttachmentInfo.AttachToDefaultRelationColumn = false;
            AttachmentInfo.CreateRelationColumnOnDemmand = true;
            AttachmentInfo.RelationRowIndex = 0; // MR 2013-01-08 Paste           

            // A selected non-FreeAccess column is used only when column selection is enabled. Its
            // row comes from the infrastructure when UseImplicitRelationRow is on (default false);
            // otherwise it is the selected row, else the first row's index, else 0. Without such a
            // column, the first column's title or "Standard" is used, and the row stays 0.
            if (ViewerViewModel.RelationColumnSelectionEnabled && (this.ViewerViewModel.SelectedRelationColumn != null) && (this.ViewerViewModel.SelectedRelationColumn.RelationColumn.RelationColumnType != (int)NFRelationColumnType.FreeAccess))
            {
                AttachmentInfo.RelationColumnName = this.ViewerViewModel.SelectedRelationColumn.RelationColumn.Title;
                if (SystemService.GetBoolSetting("UseImplicitRelationRow", false))
                {
                    AttachmentInfo.RelationRowIndex = ViewerViewModel.InfrastructureClientService.SelectedRelationRowIndex;
                }
                else
                {
                    if (this.ViewerViewModel.SelectedRelationRow != null)
                    {
                        AttachmentInfo.RelationRowIndex = this.ViewerViewModel.SelectedRelationRow.Index;
                    }
                    else
                    {
                        if (this.ViewerViewModel.RelationRows.Count > 0)
                        {
                            AttachmentInfo.RelationRowIndex = this.ViewerViewModel.RelationRows[0].Index;
                        }
                        else
                        {
                            AttachmentInfo.RelationRowIndex = 0;
                        }
                    }
                }
            }
            else
            {
                if (this.ViewerViewModel.RelationColumns.Count > 0)
                {
                    AttachmentInfo.RelationColumnName = this.ViewerViewModel.RelationColumns[0].Title;
                }
                else
                {
                    AttachmentInfo.RelationColumnName = "Standard";
                }
            }

#endregion Dialog verworfen
        }

#endregion Writer
        #endregion Initialize

        #region File handling

        /// <summary>
        /// Opens a PDF file as specified by the passed attachment information data object. 
        /// </summary>
        /// <param name="AttachmentInfo">Attachment information data object with at least name and path of the PDF file to open.</param>
        /// <param name="OutOfBandMode">Used to load annoatations from out of band source, normal use is "false"</param>
        public void OpenPdfFile(NFExtendedAttachmentInfo AttachmentInfo, bool OutOfBandMode = false)
        {
            // The entry is added only when its lower-cased path is new, so reopening a file keeps
            // the existing entry and its flags rather than the passed object. After a successful
            // open, the entry gets the viewer's document id and the four wrapper handlers are
            // reattached. A false result from OpenDocument ends the method with no further change.
            try
            {
                // Special for Issue #559 CORE-6056
                this.ViewModel.IsVisible = false;
                this.ViewModel.IsVisible = true;
                
                // Same key form as the event handlers use, so the events find this entry for the
                // file they report.
                if (!this.ViewModel.AttachmentInfoMap.ContainsKey(AttachmentInfo.SourceUri.ToLower()))
                {
                    this.ViewModel.AttachmentInfoMap.Add(AttachmentInfo.SourceUri.ToLower(), AttachmentInfo);
                }

                if (this.PdfXChangeWrapper.OpenDocument(AttachmentInfo.SourceUri))
                {
                    // MR2013-12-27
                    this.ViewModel.AttachmentInfoMap[AttachmentInfo.SourceUri.ToLower()].DocumentId = this.PdfXChangeWrapper.Documents_Active;

                    // Event für OnActiveDocumentChanged wurde immer zweimal aufgerufen, für OnActiveDocumentModified einmal, aber auch ohne aktiven Editor (OOP)
                    this.PdfXChangeWrapper.OnBeforeDocumentClosed -= new PDFXChangeViewerWrapperControl.OnBeforeDocumentClosedEventHandler(this.PdfXChangeWrapper_OnBeforeDocumentClosed);
                    // Removing before adding makes the subscription count one however often files
                    // are opened; removing a handler that is not attached does nothing.
                    this.PdfXChangeWrapper.OnDocumentClosed -= new PDFXChangeViewerWrapperControl.OnDocumentClosedEventHandler(this.PdfXChangeWrapper_OnDocumentClosed);
                    this.PdfXChangeWrapper.OnActiveDocumentChanged -= new PDFXChangeViewerWrapperControl.OnActiveDocumentChangedEventHandler(this.PdfXChangeWrapper_OnActiveDocumentChanged);
                    this.PdfXChangeWrapper.OnActiveDocumentModified -= new PDFXChangeViewerWrapperControl.OnActiveDocumentModifiedEventHandler(this.PdfXChangeWrapper_OnActiveDocumentModified);

                    this.PdfXChangeWrapper.OnBeforeDocumentClosed += new PDFXChangeViewerWrapperControl.OnBeforeDocumentClosedEventHandler(this.PdfXChangeWrapper_OnBeforeDocumentClosed);
                    this.PdfXChangeWrapper.OnDocumentClosed += new PDFXChangeViewerWrapperControl.OnDocumentClosedEventHandler(this.PdfXChangeWrapper_OnDocumentClosed);
                    this.PdfXChangeWrapper.OnActiveDocumentChanged += new PDFXChangeViewerWrapperControl.OnActiveDocumentChangedEventHandler(this.PdfXChangeWrapper_OnActiveDocumentChanged);
                    this.PdfXChangeWrapper.OnActiveDocumentModified += new PDFXChangeViewerWrapperControl.OnActiveDocumentModifiedEventHandler(this.PdfXChangeWrapper_OnActiveDocumentModified);

                    // The protocol message is published only after a successful open.
                    this.ViewModel.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("PDF-Viewer: Event handlers set");
                }
            }
            catch (Exception e)
            {
                var ErrorText = string.Format(Elvobex.Tools.Strings.NFPdfViewerViewUserControl_OpenPdfFile_, AttachmentInfo.SourceUri);
                // The HRESULT and the full exception text are appended to the localized message
                // with no separator between them.
                ErrorText += Marshal.GetHRForException(e).ToString() + e.ToString();

                this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(ErrorText);

                // A failed open clears the viewer through the view model's view.
                this.ViewerViewModel.View.Clear(true, false, false);
            }
        }

        /// <summary>
        /// Closes all currently opened PDF documents of this PDF Editor. 
        /// </summary>
        public void CloseAllDocuments()
        {
            PdfXChangeWrapper.CloseAllDocuments(true);
        }

        /// <summary>
        /// Closes the currently active PDF document of this PDF Editor. 
        /// </summary>
        /// <param name="UseGui"></param>
        public void CloseActiveDocument(bool UseGui = true)
        {
            PdfXChangeWrapper.CloseActiveDocument(UseGui);
        }

        /// <summary>
        /// Close the specified PDF document of this PDF Editor. 
        /// </summary>
        /// <param name="DocumentId"></param>
        /// <param name="UseGui"></param>
        public void CloseDocument(int DocumentId, bool UseGui = true)
        {
            // Both overloads forward UseGui unchanged; one finds the document by the viewer's id,
            // the other by file name.
            PdfXChangeWrapper.CloseDocument(DocumentId, UseGui);
        }

        /// <summary>
        /// Close the specified PDF document of this PDF Editor. 
        /// </summary>
        /// <param name="Filename"></param>
        /// <param name="UseGui"></param>
        public void CloseDocument(string Filename, bool UseGui = true)
        {
            PdfXChangeWrapper.CloseDocument(Filename, UseGui);
        }
        #endregion File handling

        #region Execute commands

        /// <summary>
        /// PDF Editor implements a work around with initializing the PDF Editor Find-Bar with search parameters automatically for further search access in the PDF Editor GUI.
        /// </summary>
        public void ExecuteSearch()
        {
            // Reads a fixed temp file, "$Nf7PdfEditorSearch.txt", and deletes it straight after
            // reading, so each request runs once. The first line is the page number, the second
            // the count of matches to skip, and the rest are search terms. Example: "3", "2",
            // "alpha" opens page index 2, searches "alpha" and runs FindNext twice more.
            string SearchInfoFilePath = ZetaLongPaths.ZlpPathHelper.Combine(ZetaLongPaths.ZlpPathHelper.GetTempDirectoryPath(), "$Nf7PdfEditorSearch.txt");
            if (ZetaLongPaths.ZlpIOHelper.FileExists(SearchInfoFilePath))
            {
                int pagenumber = 0;
                int wordsToSkipBeforeMatching = 0;
                var SearchInfo = ZetaLongPaths.ZlpIOHelper.ReadAllLines(SearchInfoFilePath).ToList(); // Pagenumber or FindText
                NFSystemTools.DeleteLockedFile(SearchInfoFilePath, 1000);
                if (SearchInfo.Any())
                {
                    // TryParse leaves 0 for a non-numeric line, which means the first page and no
                    // skipping.
                    int.TryParse(SearchInfo.First(), out pagenumber);
                    SearchInfo.RemoveAt(0);

                    if (SearchInfo.Any())
                    {
                        int.TryParse(SearchInfo.First(), out wordsToSkipBeforeMatching);
                        SearchInfo.RemoveAt(0);

                        // A file with exactly two lines has no search term, so the method stops
                        // here.
                        if (!SearchInfo.Any()) // Suite with WordsToSkip but without SearchInfo. Very seldom.
                        {
                            return;
                        }
                    }
                }

                try
                {
                    // The Find bar and the full search get the same options: whole words,
                    // case-insensitive, without bookmarks or comments. The not-found message of
                    // the Find bar is suppressed.
                    this.PdfXChangeWrapper.DoVerb_SET_Boolean("Find.Options.WholeWordsOnly", true);
                    this.PdfXChangeWrapper.DoVerb_SET_Boolean("Find.Options.CaseSensitive", false);
                    this.PdfXChangeWrapper.DoVerb_SET_Boolean("Find.Options.IncludeBookmarks", false);
                    this.PdfXChangeWrapper.DoVerb_SET_Boolean("Find.Options.IncludeComments", false);
                    this.PdfXChangeWrapper.DoVerb_SET_Boolean("Find.Options.DenyNotFoundMessage", true); 
                    this.PdfXChangeWrapper.DoVerb_SET_Boolean("Search.Options.WholeWordsOnly", true);
                    this.PdfXChangeWrapper.DoVerb_SET_Boolean("Search.Options.CaseSensitive", false);
                    this.PdfXChangeWrapper.DoVerb_SET_Boolean("Search.Options.IncludeBookmarks", false);
                    this.PdfXChangeWrapper.DoVerb_SET_Boolean("Search.Options.IncludeComments", false);
                    this.PdfXChangeWrapper.DoVerb_SET_Boolean("Search.Options.LookInSubFolders", false);

                    //Find Text Vorschlag
                    var FindText = SearchInfo.First();
                    // The first term pre-fills the Find bar with '*' and '?' removed, e.g.
                    // "contract*" becomes "contract".
                    FindText = FindText.Replace("*", "");
                    FindText = FindText.Replace("?", "");

                    //Find With Text    
                    string SearchWhatText = "";

                    // Each term is quoted and the terms are joined with " OR ", e.g. alpha and
                    // beta give "alpha" OR "beta".
                    foreach (var Item in SearchInfo)
                    {
                        if (!string.IsNullOrWhiteSpace(SearchWhatText))
                        {
                            SearchWhatText += " OR ";
                        }

                        var SearchTextItem = Item;
                        SearchTextItem = string.Format("\"{0}\"", SearchTextItem);
                        SearchWhatText += SearchTextItem;
                    }

                    SearchWhatText = SearchWhatText.Replace("*", "");
                    SearchWhatText = SearchWhatText.Replace("?", "");

                    // The page number from the file is 1-based; 0 or a non-numeric line falls back
                    // to the first page.
                    if (pagenumber > 0)
                    {
                        PdfXChangeWrapper.Set_Documents_Pages_Current(PdfXChangeWrapper.Documents_Active, pagenumber - 1); // PDF x-change viewer as PDF API wants 1-based and Wrapper uses 0-based
                    }
                    else
                    {
                        PdfXChangeWrapper.Set_Documents_Pages_Current(PdfXChangeWrapper.Documents_Active, 0); // PDF x-change viewer as PDF API wants 1-based and Wrapper uses 0-based
                    }

                    // The Find text is emptied and FindNext runs once with argument 2 before the
                    // real text is set; then the full search starts and the first match is found.
                    this.PdfXChangeWrapper.DoVerb_SET_String("Find.Text", "");
                    this.PdfXChangeWrapper.DoVerbCommand("FindNext", 2);

                    this.PdfXChangeWrapper.DoVerb_SET_String("Find.Text", FindText);
                    this.PdfXChangeWrapper.DoVerb_SET_String("Search.What.Text", SearchWhatText);
                    this.PdfXChangeWrapper.DoVerbCommand("StartFullSearch");
                    this.PdfXChangeWrapper.DoVerbCommand("FindNext");

                    // Skipping applies only with exactly one term; skip 2 with one term moves on
                    // to its third match.
                    if ((wordsToSkipBeforeMatching > 0) && (SearchInfo.Count == 1))
                    {
                        for (int Loop = 0; Loop < wordsToSkipBeforeMatching; Loop++)
                        {
                            this.PdfXChangeWrapper.DoVerbCommand("FindNext");
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Errors are written to a debug file instead of being shown to the user.
                    NFDebugTools.WriteExceptionToFile(exc, "Exception_ExecuteSearch.txt");
                    NFSystemTools.DeleteLockedFile(SearchInfoFilePath, 1000);
                }

            }
        }

        /// <summary>
        /// Fits the standard settings for display and deactivates glider feature, if PDF Editor is used as new graphical user interface (GUI) for this application. No user information settings changed!
        /// </summary>
        /// <param name="FitWidth">Switch to determine, if the PDF Editor shall be displayed in a way only the width is fitted to a page.</param>
        public void StandardSettings(bool FitWidth = true)
        {
            // Always-applied options come first, then fit-width if requested, and then the select
            // tool is made active.
            this.ConfigurePDFXChangeViewAllways();

            if (FitWidth)
            {
                this.PdfXChangeWrapper.DoVerbCommand("FitWidth");
            }

            this.PdfXChangeWrapper.DoVerbCommand("SelectTool");
        }
        #endregion Execute commands

        /// <summary>
        /// Shows the specified page of the current document. 
        /// </summary>
        /// <param name="Page">The page number of the page to show.</param>
        public void ShowPage(int Page)
        {
            if (PdfXChangeWrapper.Documents_Active > 0)
            {
                // The page is passed through unchanged, unlike ExecuteSearch, which subtracts 1
                // from its file's page number before the same call.
                PdfXChangeWrapper.Set_Documents_Pages_Current(PdfXChangeWrapper.Documents_Active, Page);
            }
        }

        public void GotoNamedDestination(string DestinationName)
        {
            // Does nothing when no document is active.
            if (PdfXChangeWrapper.Documents_Active > 0)
            {
                PdfXChangeWrapper.GotoNamedDest(DestinationName);
            }
        }

        /// <remarks>
        /// In doubt: add new method and new undo-Method. For performance reasons it is better to select a table structure with exact position information, not strings. This is a workaround!
        /// </remarks>
        public bool CreateHightlightMarking(int ColorR, int ColorG, int ColorB, string HyperlinkAnnotationName) 
        {
            // For a read-only shown file, the user is asked with Cancel as the default. Cancel
            // returns false, and OK returns true without drawing anything, so callers go on to
            // attach without a highlight.
            if ((this.ViewerViewModel.ShownAttachmentInfo != null) && this.ViewerViewModel.ShownAttachmentInfo.FileReadOnly)
            {
                if (ViewerViewModel.InfrastructureClientService.ShowMessageBox("Die aktuelle PDF-Datei ist im Anzeige-Modus geöffnet. Im Anzeige-Modus können keine Markierungs-Annotationen erzeugt und gespeichert werden.\n\nMöchten Sie den Anbindungsvorgang trotzdem ausführen?", Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OKCancel, NFMessageBoxImage.Question, NFMessageBoxResult.Cancel) == NFMessageBoxResult.Cancel)  
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            var reference = new object();
            var rout = new object();
            // The document id and the current page index are read before highlighting; the page
            // index goes into the script's currentPage variable.
            PdfXChangeWrapper.DoVerb("Documents.Active", "get", reference, ref rout);
            int docId = (int)rout;

            rout = new object();
            reference = 32909; // htDocumentsPagesCurrent: Documents.Pages.Current
            PdfXChangeWrapper.DoVerb("Documents[#" + docId.ToString() + "].Pages.Current", "get", reference, ref rout); // Issue: Mark on first page but attach while displaying another page
            int pageIndex = (int)rout;

            //Annotation mit Highlightfarbe erstellen
            long customColor = ColorR + ColorG * 256 + ColorB * 65536;
            // The colour is packed as R + G*256 + B*65536; R 255, G 255, B 0 gives 65535. It is
            // passed with alpha 0.75 as a two-element array to HighlightSelection, and a component
            // above 255 would spill into the next channel.
            double fimageAlpha = 0.75d;

            reference = new object[] { customColor, fimageAlpha };
            rout = new object();
            var routDuplicate = new object();
            PdfXChangeWrapper.DoVerb("Documents[#" + docId.ToString() + "]", "HighlightSelection", reference, ref rout);
            // The selection is cleared right after highlighting, and its result goes to a separate
            // object.
            PdfXChangeWrapper.DoVerb("Documents[#" + docId.ToString() + "]", "ClearSelection", null, ref routDuplicate);

            //Hyperlink-Annotation erzeugen
            if (!string.IsNullOrWhiteSpace(HyperlinkAnnotationName))
            {
              // The script names the last annotation in the document, taking it to be the
              // highlight just made; the name is escaped the same way as the link target in
              // AttachNfLink.
              string AnnotationCode = string.Format(@"var currentPage = {0};", pageIndex);
                AnnotationCode += string.Format(@"var annotname = '{0}';", HyperlinkAnnotationName.Replace("\\", "\\\\").Replace("'", "\\'"));
                AnnotationCode += @"var annots = this.getAnnots();
                        if ( annots.length > 0 )
                        {
                            annots[annots.length - 1].name = annotname;
                        }
                        else 
                        {
                            app.alert( { cMsg: 'Ein Fehler ist aufgetreten. Das PDF liegt nicht in einer unterstützen Version vor. Die Anbindungs-Markierung kann nicht fertig gestellt werden.' } );
                        }";

              string ErrorString;
              Exception e;
                // A script failure warns once per file, as in AttachNfLink, but the method still
                // returns true because the highlight has already been drawn.
                if (!PdfXChangeWrapper.ExecuteJavaScript(AnnotationCode, out ErrorString, out e))
                {
                    if (!ViewModel.ViewerViewModel.Filename.Equals(ViewModel.ViewerViewModel.LastFilenameWithAnnotationError, StringComparison.InvariantCultureIgnoreCase))
                    {
                        ViewModel.ViewerViewModel.LastFilenameWithAnnotationError = ViewModel.ViewerViewModel.Filename; 
                        ViewModel.InfrastructureClientService.ShowMessageBox(Elvobex.Tools.Strings._F7FDB569_23B1_4F1D_9AE8_FD93A322E4C6, Elvobex.Tools.Strings.NFDocumentViewModel_OnViewDocument_Elvobex_Manager, NFMessageBoxButton.OK, NFMessageBoxImage.Warning);
                    }                    
                }
            }
            return true;
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void UserControl_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
        }

        private void UserControl_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
        }
    }
}
