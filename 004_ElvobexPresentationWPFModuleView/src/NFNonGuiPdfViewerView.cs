/*
 * A MEF-exported, shared docking pane that wraps a PDF viewer control for PDF work without user
 * interaction. It starts hidden and exposes show and hide calls. Most operations pass straight
 * through to the inner PdfViewerViewUserControl. CreateXfdf and GetPageCount drive the control's
 * PdfXChangeWrapper directly: they save its OutOfBandMode, set their own value, and open the file.
 * In a finally block they close all documents and restore the saved mode. Their failures are
 * published as NFProtocolCompleteItemEvent messages rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows;
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    /// <summary>
    /// Interaction logic for NFNonGuiPdfViewerView.xaml
    /// </summary>
    [Export(typeof(INFNonGuiPdfViewerView))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFNonGuiPdfViewerView : Telerik.Windows.Controls.RadPane, INFNonGuiPdfViewerView
    {
        #region [  Import Composition  ]

        /// <summary>
        /// The setter links the view model back to this view before making it the DataContext. The
        /// getter's hard cast throws if DataContext holds another type.
        /// </summary>
        [Import]
        NFNonGuiPdfViewerViewModel ViewModel { get { return (NFNonGuiPdfViewerViewModel)DataContext; } set { value.View = this; DataContext = value; } }

        [Import]
        public IEventAggregator EventAggregator { get; set; }
        #endregion

        [ImportingConstructor]
        public NFNonGuiPdfViewerView(System.ComponentModel.Composition.Hosting.CompositionContainer container)
        {
            InitializeComponent();
            SystemService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<INFSystemClientService>();
            // Running Initialize here makes the pane start hidden and not opening.
            Initialize();
        }

        /// <summary>
        /// Gets or sets System Service for the whole System
        /// </summary>
        public INFSystemClientService SystemService { get; set; }

        /// <summary>
        /// FindResource throws when the key is not found in the resource lookup.
        /// </summary>
        public string GetString(string ResourceKey) => FindResource(ResourceKey).ToString();

        public bool Opening { get; set; }

        public void Initialize()
        {
            IsHidden = true;
            Opening = false;
            PdfViewerViewUserControl.Initialize();
        }

        /// <summary>
        /// Reflects the RadPane's current floating state.
        /// </summary>
        public bool IsFloatingPane => IsFloating;

        public void Refresh() => NFWpfExtensionMethods.Refresh(PdfViewerViewUserControl);

        public void Show() { IsHidden = false; }

        public void Hide() { IsHidden = true; }

        public bool Hidden() => IsHidden;

        public void ExecutePdfXChangeCommand(string Command)
        {
            PdfViewerViewUserControl.PdfXChangeWrapper.DoVerbCommand(Command, 0);
        }

        #region [  PdfXChange Support  ]

        public bool CreateXfdf(string Filename)
        {
            // The current mode is captured so the finally block restores it on every path,
            // including the early return.
            Boolean SaveOutOfDocumentMode = PdfViewerViewUserControl.PdfXChangeWrapper.OutOfBandMode;
            try
            {
                PdfViewerViewUserControl.PdfXChangeWrapper.OutOfBandMode = true;
                // Returns true only when the file opens; the document is still closed by the
                // finally block before the caller sees the result.
                if (PdfViewerViewUserControl.PdfXChangeWrapper.OpenDocument(Filename, false))
                {
                    return true;
                }
            }
            catch (Exception Ex)
            {
                // The protocol message combines the formatted text, the exception's HRESULT and
                // the full exception text.
                String Message = string.Format(Strings.NFNonGuiPdfViewerView_CreateXfdf_, Filename);
                Message += System.Runtime.InteropServices.Marshal.GetHRForException(Ex).ToString();
                Message += Ex.ToString();
                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(Message);
            }
            finally
            {
                // All documents in the wrapper are closed on success and failure alike, not only
                // the one opened here.
                PdfViewerViewUserControl.PdfXChangeWrapper.CloseAllDocuments(true);
                Thread.Sleep(100);
                PdfViewerViewUserControl.PdfXChangeWrapper.OutOfBandMode = SaveOutOfDocumentMode;
            }
            return false;
        }

        public int GetPageCount(string Filename)
        {
            Boolean SaveOutOfDocumentMode = PdfViewerViewUserControl.PdfXChangeWrapper.OutOfBandMode;
            try
            {
                // Unlike CreateXfdf, this call opens the file with OutOfBandMode off.
                PdfViewerViewUserControl.PdfXChangeWrapper.OutOfBandMode = false;
                if (PdfViewerViewUserControl.PdfXChangeWrapper.OpenDocument(Filename, false))
                {
                    // The page count is read from the active document before the finally block
                    // closes it.
                    return PdfViewerViewUserControl.PdfXChangeWrapper.Get_Documents_Pages_Count(PdfViewerViewUserControl.PdfXChangeWrapper.Documents_Active);
                }
            }
            catch (Exception Ex)
            {
                String Message = string.Format(Strings.NFNonGuiPdfViewerView_GetPageCount_, Filename);
                Message += System.Runtime.InteropServices.Marshal.GetHRForException(Ex).ToString();
                Message += Ex.ToString();
                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(Message);
            }
            finally
            {
                PdfViewerViewUserControl.PdfXChangeWrapper.CloseAllDocuments(true);
                PdfViewerViewUserControl.PdfXChangeWrapper.OutOfBandMode = SaveOutOfDocumentMode;
            }
            // Zero is returned both on an exception and when the file fails to open, so callers
            // cannot tell these apart from a zero-page result.
            return 0;
        }

        public bool AddSheetNumbersAsAnnotations(Elvobex.Common.NFFile File, int FirstSheet = 1)
            => PdfViewerViewUserControl.AddSheetNumbersAsAnnotations(File, FirstSheet);

        public bool SaveAndRemoveExistingAnnotations(String EngineNamePostfix, Guid RepositoryGuid, NFDocument Document, String Filename)
        {
            // Document.Files must hold at least one entry. The checked-out copy of the first file
            // is preferred, and the save runs only if that copy opens.
            if (!String.IsNullOrWhiteSpace(Document.Files[0].FilenameCheckedOut) 
                && PdfViewerViewUserControl.PdfXChangeWrapper.OpenDocument(Document.Files[0].FilenameCheckedOut, true))
            {
                return PdfViewerViewUserControl.SaveAndRemoveExistingAnnotations(EngineNamePostfix, RepositoryGuid, Document, Filename);
            }

            // If the checked-out name is blank or fails to open, the given Filename is opened
            // instead. Short-circuit evaluation skips the save when this open fails.
            return PdfViewerViewUserControl.PdfXChangeWrapper.OpenDocument(Filename, false) && PdfViewerViewUserControl.SaveAndRemoveExistingAnnotations(EngineNamePostfix, RepositoryGuid, Document, Filename);
        }
        
        public bool AddSourceAnnotations(String Filename, Dictionary<Int32, Tuple<String, String, Int32>> OriginFilenamePageMap)
            => PdfViewerViewUserControl.AddSourceAnnotations(Filename, OriginFilenamePageMap);

        public bool AddOriginPaginationAnnotations(String Filename, Dictionary<Int32, System.Collections.Generic.IList< System.Xml.Linq.XElement>> PaginationAnnotationMap) => PdfViewerViewUserControl.AddOriginPaginationAnnotations(Filename, PaginationAnnotationMap);

        public void CreateNewBlankDocument(String Filename) => PdfViewerViewUserControl.CreateNewBlankDocument(Filename);

        public bool ExtractDocumentPages(String SourceFilename, String TargetFilename, String Range)
            => PdfViewerViewUserControl.ExtractDocumentPages(SourceFilename, TargetFilename, Range);

        /// <summary>
        /// InsertBefore, EmptyDocument and the other arguments are passed unchanged to the inner
        /// control, including the default of -1.
        /// </summary>
        public bool InsertDocumentPages(String FromFilename, String IntoFilename, String Range, Int32 InsertBefore = -1, Boolean EmptyDocument = false) =>
            PdfViewerViewUserControl.InsertDocumentPages(FromFilename, IntoFilename, Range, InsertBefore, EmptyDocument);

        public bool InsertPdfBitmapPage(String FromFilename, String IntoFilename, Int32 InsertBefore = -1, Boolean AutoLandscape = false, Boolean BlankDocument = false) =>
            PdfViewerViewUserControl.InsertPdfBitmapPage(FromFilename, IntoFilename, InsertBefore, AutoLandscape, BlankDocument);
        #endregion
    }
}
