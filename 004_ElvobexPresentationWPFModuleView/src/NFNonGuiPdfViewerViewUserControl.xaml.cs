/*
 * Drives a PDF-XChange viewer wrapper with no user interaction to stamp, strip and rewrite
 * annotations in PDF files, and passes page operations through to it. Each editing method saves
 * the wrapper's OutOfBandMode and sets it for its own work. It then opens a file and runs viewer
 * JavaScript or loads XFDF, and in a finally block closes every document and restores the mode.
 * Annotation state moves to and from the viewer controller through one fixed XFDF file in the temp
 * directory. Initialize must run first, so that closing a modified document in OutOfBandMode hands
 * its annotations to the controller under the id that AddSheetNumbersAsAnnotations last recorded.
 */
namespace Elvobex.Presentation.WPF.Module.Viewer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Xml.Linq;
    
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.ServiceLocation;
    
    using AxPDFXCviewAxLib;
    using ZetaLongPaths;
    
    using Elvobex.Common;
    using Elvobex.Tools;
    
    using Elvobex.PDFXChangeWrapper;
    using Elvobex.Presentation.WPF.Infrastructure;

    /// <summary>
    /// Interaction logic for NFNonGuiPdfViewerViewUserControl.xaml
    /// </summary>
    public partial class NFNonGuiPdfViewerViewUserControl : UserControl
    {
        private enum MarkWay { None, Mark, DoubleClick }

        private int _MarkCounter;
        private MarkWay _MarkWay;

        /// <summary>
        /// Resolves every service from the global ServiceLocator, so the container must be
        /// configured before the control is constructed. The properties stay settable, so the
        /// services can be replaced after construction.
        /// </summary>
        public NFNonGuiPdfViewerViewUserControl()
        {
            InitializeComponent();
            this.EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            this.SystemService = ServiceLocator.Current.GetInstance<INFSystemClientService>();
            this.RepositoryService = ServiceLocator.Current.GetInstance<INFRepositoryClientService>();
            this.InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
            this.ViewerController = ServiceLocator.Current.GetInstance<INFViewerController>();
        }

        public INFSystemClientService SystemService { get; set; }

        public INFRepositoryClientService RepositoryService { get; set; }

        public INFInfrastructureClientService InfrastructureClientService { get; set; }

        public IEventAggregator EventAggregator { get; set; }

        public INFViewerController ViewerController { get; set; }

        /// <summary>
        /// Null whenever DataContext is not an NFNonGuiPdfControlViewModel. The message-box failure
        /// paths in the annotation methods dereference it, so that data context must be set when
        /// they run.
        /// </summary>
        public NFNonGuiPdfControlViewModel ViewModel
        {
            get { return this.DataContext as NFNonGuiPdfControlViewModel; }
        }

        /// <summary>
        /// Shows the find, standard and zoom toolbars. UserControl_Loaded calls it before the
        /// settings in ConfigurePDFXChangeViewAllways.
        /// </summary>
        private void ConfigurePDFXChangeView()
        {
            this.PdfXChangeWrapper.View_Bars_Find_Visible = true;
            this.PdfXChangeWrapper.View_Bars_Standard_Visible = true;
            this.PdfXChangeWrapper.View_Bars_Zoom_Visible = true;
        }

        /// <summary>
        /// Applies viewer-wide settings on every load, including setting the state of the Close and
        /// CloseAll commands to Offline through the ActiveX control's property interface.
        /// </summary>
        private void ConfigurePDFXChangeViewAllways()
        {
            this.PdfXChangeWrapper.View_Bars_Status_Visible = true;
            this.PdfXChangeWrapper.Set_General_AllowAllAccelerators();
            this.PdfXChangeWrapper.Set_International_LocaleID(0);
            this.PdfXChangeWrapper.Set_General_DocumentInterface(1);
            this.PdfXChangeWrapper.Set_PageDisplay_DefaultView(1);
            this.PdfXChangeWrapper.AxCoPDFXCview1.SetProperty("Commands[\"Close\"].State", "Offline", 0);
            this.PdfXChangeWrapper.AxCoPDFXCview1.SetProperty("Commands[\"CloseAll\"].State", "Offline", 0);
        }

        /// <summary>
        /// Works on Documents_Active, so it only has an effect while a document is open in the
        /// wrapper.
        /// </summary>
        private void ConfigurePDFXChangeDocumentView()
        {
            var pdfByReference = this.PdfXChangeWrapper.Documents_Active;
            this.PdfXChangeWrapper.Set_Documents_View_Bars_Options_Visible(pdfByReference, true);
            this.PdfXChangeWrapper.Set_Documents_View_Bars_Launch_Visible(pdfByReference, true);
            this.PdfXChangeWrapper.Set_Documents_View_Bars_PagesLayout_Visible(pdfByReference, true);
            this.PdfXChangeWrapper.Set_Documents_View_Bars_PagesNavigation_Visible(pdfByReference, true);
        }

        /// <summary>
        /// Reads the public instance property AxCoPDFXCview1 by reflection and subscribes to its
        /// OnEvent. If the property is absent, GetProperty returns null and the call chain throws.
        /// Each call adds one more subscription.
        /// </summary>
        private void RegisterViewEventHandler()
        {
            ((AxCoPDFXCview)typeof(PDFXChangeViewerWrapperControl)
                .GetProperty("AxCoPDFXCview1", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                .GetValue(this.PdfXChangeWrapper, null)).OnEvent += PdfXChange_EventHandler;
        }

        /// <summary>
        /// Runs each time WPF loads the control, so the toolbar and viewer settings are applied
        /// again if the control is unloaded and loaded once more.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.ConfigurePDFXChangeView();
            this.ConfigurePDFXChangeViewAllways();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private string _OpenedEnginePostfix = "";
        private Guid _OpenedRepositoryGuid = Guid.Empty;
        /// <summary>
        /// Repository document id of the file opened by AddSheetNumbersAsAnnotations. It is read
        /// when that document is about to close and cleared afterwards.
        /// </summary>
        private Guid _OpenedDocumentGuid = Guid.Empty;

        /// <summary>
        /// Before a modified document closes, hands its annotations to the viewer controller, but
        /// only in OutOfBandMode. The annotations are written to the shared temp XFDF file and sent
        /// with the engine postfix and repository id of the currently active structure item, plus
        /// _OpenedDocumentGuid. All of these must still describe the closing document.
        /// </summary>
        private void PdfXChangeWrapper_OnBeforeDocumentClosed(int DocumentId, string PdfFilename)
        {
            if (this.PdfXChangeWrapper.OutOfBandMode && this.PdfXChangeWrapper.Get_Document_Modified(DocumentId))
            {
                var temporaryTran = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "$Nf7Temp.xfdf");
                // If SaveXfdf fails, nothing is passed to the controller, but the id below is
                // still cleared.
                if (this.PdfXChangeWrapper.SaveXfdf(DocumentId, temporaryTran))
                {
                    this.ViewerController.SaveAnnotations(temporaryTran, this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                        this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, _OpenedDocumentGuid, true);
                }
            }
            // Cleared after every close, so a later close cannot store annotations under this
            // document's id.
            _OpenedDocumentGuid = Guid.Empty;
        }

        private void PdfXChangeWrapper_OnDocumentClosed(int DocumentId, string PdfFilename)
        {
        }

        private void PdfXChange_EventHandler(object sender, _IPDFXCviewEvents_OnEventEvent e)
        {
        }

        #region Public

        /// <summary>
        /// <para>Initializes everything.</para>
        /// </summary>
        public void Initialize()
        {
            // Subscriptions are added on every call, so calling Initialize twice runs each handler
            // twice. Without them the before-close handler never runs, and annotations edited in
            // OutOfBandMode are not passed to the controller.
            this.RegisterViewEventHandler();
            this.PdfXChangeWrapper.OnBeforeDocumentClosed += PdfXChangeWrapper_OnBeforeDocumentClosed;
            this.PdfXChangeWrapper.OnDocumentClosed += PdfXChangeWrapper_OnDocumentClosed;
        }

        /// <summary>
        /// <para>Save and add required annotations to an archived document.</para>
        /// </summary>
        /// <returns></returns>
        public bool AddSheetNumbersAsAnnotations(NFFile File, int FirstSheet = 1)
        {
            // A file with no repository id is rejected before any viewer state changes, because
            // its annotations could not be linked to a stored document.
            if (File.DocumentId == null)
            {
                return false;
            }

            // The caller's mode is restored in finally, whichever path leaves the method.
            var outOfBandMode = this.PdfXChangeWrapper.OutOfBandMode;
            try
            {
                // OutOfBandMode stays true until after CloseAllDocuments in finally. So if closing
                // raises OnBeforeDocumentClosed, the handler sends the stamped annotations to the
                // controller under _OpenedDocumentGuid.
                this.PdfXChangeWrapper.OutOfBandMode = true;

                // Asks the controller for the document's stored annotations as an XFDF file before
                // the PDF is opened. The LoadXfdf call below runs only after OpenDocument
                // succeeds.
                this.ViewerController.LoadAnnotationsAsXfdfFile(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                        this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, (Guid)File.DocumentId, false, "");

                if (this.PdfXChangeWrapper.OpenDocument(File.FilenameCheckedOut, false))
                {
                    // Recorded for OnBeforeDocumentClosed, which uses it when finally closes the
                    // document.
                    _OpenedDocumentGuid = (Guid)File.DocumentId;
                    this.PdfXChangeWrapper.LoadXfdf(null, true);
                    var countPages = this.PdfXChangeWrapper.Get_Documents_Pages_Count(this.PdfXChangeWrapper.Documents_Active);
                    // Page indexes are zero-based, while sheet numbering starts at FirstSheet.
                    for (int page = 0; page < countPages; page++)
                    {
                        var width = (int)this.PdfXChangeWrapper.GetPageWidth(page);
                        var heigth = (int)this.PdfXChangeWrapper.GetPageHeight(page);

                        // default
                        var sheetNumber = 0;
                        // The stamp box sits at fixed offsets from the page size. For a 595 by 842
                        // page it starts as left 495, bottom 787, right 525, top 817, before the
                        // media box offset is added.
                        var left = width - 100;
                        var bottom = heigth - 55;

                        var right = left + 30;
                        var top = bottom + 30;

                        var sheetContent = "";
                        // If OpenDocument fails, nothing is stamped and the method returns
                        // false.
                        if (File.DoubleSided)
                        {
                            // duplex
                            sheetNumber = FirstSheet + (page / 2);
                            // Two pages share one sheet. With FirstSheet 1, pages 0 and 1 are
                            // sheet 1 and pages 2 and 3 are sheet 2; even pages get the front
                            // label and odd pages the back label.
                            if (page % 2 == 0)
                            {
                                sheetContent = (string.Format("{0} ({1})", sheetNumber, Elvobex.Tools.Strings.FileSheetFrontShort));
                            }
                            else
                            {
                                sheetContent = (string.Format("{0} ({1})", sheetNumber, Elvobex.Tools.Strings.FileSheetBackShort));
                            }
                            // The box widens by 8 for each digit after the first, plus 30 for the
                            // label. Sheet 12 on a 595-wide page gives right = 525 + 8 + 30 = 563.
                            right += (8 * (sheetNumber.ToString(CultureInfo.InvariantCulture).Length - 1));
                            right += 30;
                        }
                        else
                        {
                            sheetNumber = (FirstSheet + page);
                            sheetContent = sheetNumber.ToString(CultureInfo.InvariantCulture);
                            // Single-sided pages count one sheet each and widen by 8 for each
                            // extra digit. Page 11 with FirstSheet 1 prints 12, and right becomes
                            // 533.
                            right += (8 * (sheetContent.Length - 1));
                        }

                        // include media box offset
                        var mediaBox = this.PdfXChangeWrapper.GetMediaBox(page);
                        // Adds element 0 of the page's media box to both horizontal edges and
                        // element 3 to both vertical edges, so the box moves but keeps its size.
                        left += (int)mediaBox[0];
                        bottom += (int)mediaBox[3];

                        right += (int)mediaBox[0];
                        top += (int)mediaBox[3];

                        // reset page annotation
                        var scriptOldAnnot =
                            $"var annots = this.getAnnots({{ nPage:{page} }}); " +
                            $"for (var i = 0; i < annots.length; i++) " +
                            $"if (annots[i].name == \"$NFSheetNumberAnnotation\") " +
                            $"annots[i].destroy();";
                        // Removes any earlier stamp on this page by its fixed name, so a second
                        // run replaces the sheet number instead of adding another. The result of
                        // this script is not checked.
                        this.PdfXChangeWrapper.ExecuteJavaScript(scriptOldAnnot, out _, out Exception exceptionInner);

                        // add new annotation
                        var script1Box =
                            $"var annot = this.addAnnot({{ page: {page}, type: \"FreeText\", rect: [{left}, {bottom}, {right}, {top}], readOnly: true, alignment: 1, width: 3, name: \"$NFSheetNumberAnnotation\", author: \"{Elvobex.Tools.Strings.NFNonGuiPdfViewerViewUserControl_AddSheetNumbersAsAnnotations_Elvobex_Akten_Paginierung}\", fillColor: [ \"T\" ]}}); ";
                        // The label becomes a single centred rich-text span of size 18, with
                        // sheetContent placed inside a quoted script literal.
                        var script2Content =
                            $"var spans = new Array; " +
                            $"spans[0] = new Object(); " +
                            $"spans[0].text = \"{sheetContent}\"; " +
                            $"spans[0].alignment = \"center\"; " +
                            $"spans[0].textSize = 18; ";
                        var script3 =
                            $"annot.richContents = spans;";
                        // The three script parts must run in one call, because the later parts use
                        // the annot and spans variables created in the earlier ones.
                        if (!this.PdfXChangeWrapper.ExecuteJavaScript(script1Box + script2Content + script3, out _, out exceptionInner))
                        {
                            // Queues the error box on the UI dispatcher, clearing any cursor
                            // override first, and Wait blocks this thread until that action has
                            // run. The first failing page stops the loop and returns false.
                            this.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                            {
                                Mouse.OverrideCursor = null;
                                this.ViewModel.InfrastructureClientService.ShowMessageBox(
                                    String.Format(Elvobex.Tools.Strings._F4FDB569_23B1_4F1D_9AE8_FD93A322E4C6,
                                    File.Name + File.Extension), Elvobex.Tools.Strings.NFDocumentViewModel_OnViewDocument_Elvobex_Manager,
                                    NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                            })).Wait();
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }

                // Reached once every page is stamped. This method makes no SaveDocument call; the
                // stamps leave through the close in finally while OutOfBandMode is still set.
                return true;
            }
            catch (Exception e)
            {
                // Failures become a protocol event carrying the formatted file name, the HRESULT
                // and the full exception text. The method then returns false instead of
                // rethrowing.
                var msg = String.Format(Elvobex.Tools.Strings.NFNonGuiPdfViewerViewUserControl_AddSheetNumbersAsAnnotations_, File.FilenameCheckedOut);
                msg += Marshal.GetHRForException(e).ToString();
                msg += e.ToString();
                this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(msg);
                return false;
            }
            finally
            {
                // Every document is closed before the mode is restored, with a 100 ms pause
                // between the two steps.
                this.PdfXChangeWrapper.CloseAllDocuments(true);
                Thread.Sleep(100);
                this.PdfXChangeWrapper.OutOfBandMode = outOfBandMode;
            }
        }


        /// <summary>
        /// <para>Save and remove existing annotations on the document.</para>
        /// </summary>
        /// <param name="Document"></param>
        /// <returns></returns>
        public bool SaveAndRemoveExistingAnnotations(string EngineNamePostfix, Guid RepositoryGuid, NFDocument Document, string Filename)
        {
            // Uses the same fixed temp XFDF path as the other methods, so calls to these methods
            // must not overlap.
            var temporaryTran = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "$Nf7Temp.xfdf");
            // Exports annotations with document id -1 and stores them through the controller under
            // Document.Id. Only after the controller accepts them are the annotations destroyed
            // and the file saved.
            if (this.PdfXChangeWrapper.SaveXfdf(-1, temporaryTran))
            {
                if (this.ViewerController.SaveAnnotations(temporaryTran, EngineNamePostfix, RepositoryGuid, Document.Id, true))
                {
                    var outOfBandMode = this.PdfXChangeWrapper.OutOfBandMode;
                    try
                    {
                        // With OutOfBandMode false, the close in finally does not trigger the
                        // before-close annotation save, because that handler checks the mode
                        // first.
                        this.PdfXChangeWrapper.OutOfBandMode = false;
                        // Destroys every annotation on every page, not only the ones carrying the
                        // fixed names used by the stamping methods.
                        var removeAnnotations =
                            $"var annots = this.getAnnots(); " + 
                            $"for (var i = 0; i < annots.length; i++) annots[i].destroy();";
                        // A script failure returns false; finally still closes the documents and
                        // restores the mode.
                        if (!this.PdfXChangeWrapper.ExecuteJavaScript(removeAnnotations, out _, out Exception _))
                        {
                            return false;
                        }
                        this.PdfXChangeWrapper.SaveDocument("");
                    }
                    catch (Exception e)
                    {
                        var msg = String.Format(Elvobex.Tools.Strings.NFNonGuiPdfViewerViewUserControl_SaveAndRemoveExistingAnnotations_, Document.Files[0].FilenameCheckedOut);
                        msg += Marshal.GetHRForException(e).ToString();
                        msg += e.ToString();
                        this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(msg);
                        return false;
                    }
                    finally
                    {
                        this.PdfXChangeWrapper.CloseAllDocuments(true);
                        this.PdfXChangeWrapper.OutOfBandMode = outOfBandMode;
                    }
                    return true;
                }
                else
                {
                    // If the controller does not accept the annotations, the document is left
                    // unchanged and the method still returns true. Only a failed XFDF export
                    // returns false.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// <para>Save and add required annotations to an archived document.</para>
        /// </summary>
        /// <param name="TextPageMap"></param>
        /// <param name="Filename"></param>
        /// <returns></returns>
        public bool AddSourceAnnotations(string Filename, Dictionary<int, Tuple<string, string, int>> TextPageMap)
        {
            // Handles the mode like the other editors, but sets OutOfBandMode to false. The
            // before-close handler therefore stores nothing, and changes reach the file only
            // through SaveDocument.
            var outOfBandMode = this.PdfXChangeWrapper.OutOfBandMode;
            try
            {
                this.PdfXChangeWrapper.OutOfBandMode = false;
                // If the file cannot be opened, nothing is written and the method still returns
                // true.
                if (this.PdfXChangeWrapper.OpenDocument(Filename, false))
                {
                    var countPages = this.PdfXChangeWrapper.Get_Documents_Pages_Count(this.PdfXChangeWrapper.Documents_Active);
                    for (int page = 0; page < countPages; page++)
                    {
                        // reset page annotation
                        var scriptOldAnnot =
                            $"var annots = this.getAnnots({{ nPage:{page} }}); " + 
                            $"for (var i = 0; i < annots.length; i++) " +
                            $"if (annots[i].name == \"$NFOriginFilenamePageAnnotation\") " + 
                            $"annots[i].destroy();";
                        // Old origin annotations are removed on every page, including pages with
                        // no entry in the map. A rerun with a smaller map therefore leaves no
                        // stale header or label under that name.
                        this.PdfXChangeWrapper.ExecuteJavaScript(scriptOldAnnot, out _, out Exception _);

                        // TextPageMap is keyed by one-based page number, so page index 0 looks up
                        // key 1. Item1 holds the header text and Item2 the link action.
                        if (TextPageMap.ContainsKey(page + 1))
                        {
                            var textEinfachesWeiterleiten = TextPageMap[page + 1].Item1;
                            var textEinfachesWeiterleitenHref = TextPageMap[page + 1].Item2;
                            var textSheetKindStringShort = TextPageMap[page + 1].Item3;

                            #region AnnotationHeader
                            // Double quotes in the formatted header become the \x22 escape, so
                            // they cannot end the script's string literal early. Each line
                            // produced by splitting on newline becomes its own span.
                            var textHeaderToAdd = string.Format(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000125, textEinfachesWeiterleiten).Replace("\"", "\\x22");
                            var spanContent = textHeaderToAdd.Split('\n');

                            var pageWidth = (int)this.PdfXChangeWrapper.GetPageWidth(page);
                            var pageHeight = (int)this.PdfXChangeWrapper.GetPageHeight(page);

                            var left = 30;
                            var top = 15;
                            var right = pageWidth - 20;
                            // The box grows by 9 units per line: three lines give bottom = 15 + 27
                            // = 42. Horizontally it runs from x 30 to 20 units short of the page
                            // width.
                            var bottom = top + (spanContent.Length * 9);
                            var script1Box =
                                $"var annot = this.addAnnot({{ page: {page}, type: \"FreeText\", rect: [{left}, {top}, {right}, {bottom}], readOnly: true, alignment: 1, width: 0, name: \"$NFOriginFilenamePageAnnotation\", author: \"{Elvobex.Tools.Strings.NFNonGuiPdfViewerViewUserControl_AddOriginFilenamePageAnnotations_Herkunftsnachweis}\"}}); ";
                            // Each span's text ends with a carriage-return escape. The first span
                            // is built here, and the loop builds the others with the same blue
                            // colour and size 8.
                            var script2Content = $"var spans = new Array; spans[0] = new Object(); spans[0].text = \"{spanContent[0] + "\\r"}\"; spans[0].underline = false; spans[0].alignment = \"left\"; spans[0].textColor = [ \"RGB\", 0, 0, 1 ]; spans[0].textSize = 8; ";
                            if (spanContent.Length > 1)
                            {
                                for (int i = 1; i < spanContent.Length; i++)
                                {
                                    var script2Content2 = $"spans[{i}] = new Object(); spans[{i}].text = \"{spanContent[i] + "\\r"}\"; spans[{i}].alignment = \"left\"; spans[{i}].textColor = [ \"RGB\", 0, 0, 1 ]; spans[{i}].textSize = 8; ";
                                    script2Content += script2Content2;
                                }
                            }
                            var script3 = $"annot.richContents = spans;";

                            // A header failure shows the message box directly on the calling
                            // thread, unlike the dispatcher-queued box in
                            // AddSheetNumbersAsAnnotations. The method then returns false before
                            // anything is saved.
                            if (!this.PdfXChangeWrapper.ExecuteJavaScript(script1Box + script2Content + script3, out _, out Exception _))
                            {
                                this.ViewModel.InfrastructureClientService.ShowMessageBox(
                                    Elvobex.Tools.Strings._F5FDB569_23B1_4F1D_9AE8_FD93A322E4C6, Elvobex.Tools.Strings.NFDocumentViewModel_OnViewDocument_Elvobex_Manager,
                                    NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                                return false;
                            }
                            #endregion

                            #region AnnotationLink
                            // The link occupies a 30 by 10 strip at the right end of the header.
                            // On a 595-wide page it spans x 545 to 575 and y 15 to 25.
                            left = pageWidth - 50;
                            top = 15;
                            right = pageWidth - 20;
                            bottom = top + 10;
                            // Adds a borderless link whose action is Item2, then a FreeText label
                            // with the same rectangle and the origin annotation name. The cleanup
                            // script on the next run therefore removes that label.
                            var scriptLink = $"var linkRect = [{left}, {top}, {right}, {bottom}]; ";
                            scriptLink += $"var nfLink = this.addLink({page}, linkRect); ";
                            scriptLink += $"nfLink.borderColor = [ \"RGB\", 0, 0, 1 ]; ";
                            scriptLink += $"nfLink.borderWidth = 0; ";
                            scriptLink += $"nfLink.setAction(\"{textEinfachesWeiterleitenHref}\"); ";

                            var script1BoxLink =
                                $"var annot = this.addAnnot({{ page: {page}, type: \"FreeText\", rect: [{left}, {top}, {right}, {bottom}], readOnly: true, alignment: 1, width: 0, name: \"$NFOriginFilenamePageAnnotation\", author: \"{Elvobex.Tools.Strings.NFNonGuiPdfViewerViewUserControl_AddOriginFilenamePageAnnotations_Herkunftsnachweis}\"}}); ";
                            var script2ContentLink = $"var spans = new Array; spans[0] = new Object(); spans[0].text = \">>NF\"; spans[0].underline = false; spans[0].alignment = \"right\"; spans[0].textColor = [ \"RGB\", 0, 0, 1 ]; spans[0].textSize = 9; ";
                            var script3Link = $"annot.richContents = spans; ";

                            // All four parts run in one call, because the label's content script
                            // uses the annot and spans variables created within it.
                            if (!this.PdfXChangeWrapper.ExecuteJavaScript(scriptLink + script1BoxLink + script2ContentLink + script3Link, out _, out Exception _))                            {
                                this.ViewModel.InfrastructureClientService.ShowMessageBox(
                                    Elvobex.Tools.Strings._F5FDB569_23B1_4F1D_9AE8_FD93A322E4C6, Elvobex.Tools.Strings.NFDocumentViewModel_OnViewDocument_Elvobex_Manager,
                                    NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                                return false;
                            }
                            #endregion
                        }
                    }
                    // The file is saved once, after all pages are processed; a failure on any page
                    // returns before this point.
                    this.PdfXChangeWrapper.SaveDocument("");
                }
                return true;
            }
            catch (Exception e)
            {
                // Reported like the other editors: the formatted file name, the HRESULT and the
                // exception text are published, and false is returned.
                var msg = string.Format(Elvobex.Tools.Strings.NFNonGuiPdfViewerViewUserControl_AddOriginFilenamePageAnnotations_, Filename);
                msg += Marshal.GetHRForException(e).ToString();
                msg += e.ToString();
                this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(msg);
                return false;
            }
            finally
            {
                this.PdfXChangeWrapper.CloseAllDocuments(true);
                this.PdfXChangeWrapper.OutOfBandMode = outOfBandMode; ;
            }
        }

        /// <summary>
        /// <para>Save and add required annotations to an archived document.</para>
        /// </summary>
        /// <param name="Filename"></param>
        /// <param name="PaginationAnnotationMap"></param>
        /// <returns></returns>
        public bool AddOriginPaginationAnnotations(string Filename, Dictionary<int, IList<XElement>> PaginationAnnotationMap)
        {
            // OutOfBandMode is false here as well, so the close in finally sends nothing to the
            // controller through the before-close handler.
            var outOfBandMode = this.PdfXChangeWrapper.OutOfBandMode;
            try
            {
                this.PdfXChangeWrapper.OutOfBandMode = false;
                if (this.PdfXChangeWrapper.OpenDocument(Filename, false))
                {
                    // calculate pdf specific page no
                    var countPages = this.PdfXChangeWrapper.Get_Documents_Pages_Count(this.PdfXChangeWrapper.Documents_Active);
                    // Rewrites the page attribute of each mapped element from the one-based key to
                    // the zero-based index; for example, elements under key 3 get page 2. Elements
                    // without a page attribute, and keys beyond the page count, are left
                    // unchanged.
                    for (int page = 0; page < countPages; page++)
                    {
                        if (PaginationAnnotationMap.ContainsKey(page + 1))
                        {
                            foreach (var annot in PaginationAnnotationMap[page + 1])
                            {
                                var attrPage = annot.Attribute("page");
                                if (attrPage != null)
                                {
                                    attrPage.SetValue(page);
                                }
                            }
                        }
                    }

                    // The XFDF root gets an f element naming the file without its directory, and
                    // ids whose original and modified values are new random GUIDs.
                    var xfileinfo = new ZlpFileInfo(Filename);
                    var f_filename = xfileinfo.Name;
                    var f_id_ori = Guid.NewGuid();
                    var f_id_mod = Guid.NewGuid();

                    XNamespace xfdf = "http://ns.adobe.com/xfdf/";
                    var xdoc = new XDocument(
                        new XDeclaration("1.0", "UTF-8", "yes"), 
                        new XElement(xfdf + "xfdf",
                            new XAttribute(XNamespace.Xml + "space", "preserve"),
                            new XElement(xfdf + "f", new XAttribute("href", f_filename)),
                            new XElement(xfdf + "ids",
                                new XAttribute("original", f_id_ori),
                                new XAttribute("modified", f_id_mod))));

                    var annots = new XElement(xfdf + "annots"); // create node only

                    // Every element of every map entry is added, including entries whose keys lie
                    // beyond the page count, in the dictionary's enumeration order.
                    foreach (var key in PaginationAnnotationMap.Values)
                    {
                        foreach(var value in key)
                        {
                            annots.Add(value);
                        }
                    }

                    xdoc.Root.Add(annots);

                    // The old temp file is deleted first, and any error, such as the file not
                    // existing, is ignored. The save below then writes the new XFDF to the same
                    // shared path.
                    var temporaryTran = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "$Nf7Temp.xfdf");
                    try
                    {
                        ZlpIOHelper.DeleteFile(temporaryTran);
                    }
                    catch
                    {
                        // ignore
                    }

                    // Written without indentation, and with duplicate namespace declarations left
                    // out.
                    xdoc.Save(temporaryTran, SaveOptions.DisableFormatting | SaveOptions.OmitDuplicateNamespaces);

                    // Loads XFDF into the open document and saves it, only after the temp file
                    // above has been written.
                    this.PdfXChangeWrapper.LoadXfdf(null, true);
                    this.PdfXChangeWrapper.SaveDocument("");
                }
                return true;
            }
            catch (Exception e)
            {
                var msg = String.Format(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000111, Filename);
                msg += Marshal.GetHRForException(e).ToString();
                msg += e.ToString();
                this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(msg);
                return false;
            }
            finally
            {
                this.PdfXChangeWrapper.CloseAllDocuments(true);
                this.PdfXChangeWrapper.OutOfBandMode = outOfBandMode; ;
            }
        }

        /// <summary>
        /// Passes straight through to the wrapper, as the page methods below do. None of them
        /// change OutOfBandMode or close documents here.
        /// </summary>
        public void CreateNewBlankDocument(string Filename)
        {
            this.PdfXChangeWrapper.CreateNewBlankDocument(Filename);
        }

        public bool ExtractDocumentPages(string SourceFilename, string TargetFilename, string Range)
        {
            return this.PdfXChangeWrapper.ExtractDocumentPages(SourceFilename, TargetFilename, Range);
        }


        /// <summary>
        /// InsertBefore and EmptyDocument are forwarded with their defaults unchanged, so the
        /// wrapper decides what they mean.
        /// </summary>
        public bool InsertDocumentPages(string FromFilename, string IntoFilename, string Range, int InsertBefore = -1, bool EmptyDocument = false)
        {
            return this.PdfXChangeWrapper.InsertDocumentPages(FromFilename, IntoFilename, Range, InsertBefore, EmptyDocument);
        }

        public bool InsertPdfBitmapPage(string FromFilename, string IntoFilename, int InsertBefore = -1, bool AutoLandscape = false, bool EmptyDocument = false)
        {
            return this.PdfXChangeWrapper.InsertPdfBitmapPage(FromFilename, IntoFilename, InsertBefore, AutoLandscape, EmptyDocument);
        }
        #endregion
    }

}
