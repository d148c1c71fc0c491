/*
 * Merges the files attached to a project's nodes into one target PDF. Execute resets the per-run
 * state, creates a blank target file and subscribes to the object graph parser's
 * DomainObjectParsed event. It then parses the root nodes, and the handler passes each attachment
 * of non-link structure nodes and list items to ExportAttachment. That method loads each document
 * once per run and sends every file, by extension, to the text, mail or bitmap exporter. Each
 * exporter downloads the file, converts non-PDF input to PDF, inserts pages through the viewer
 * controller and records, for every target page, a source caption, a hyperlink and optional
 * pagination annotations. When parsing ends, Execute writes those records into the PDF as
 * annotations, and its finally block unsubscribes and clears all collections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Aspose.Email.Mail;
using Aspose.Words.Saving;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;
using SaveOptions = Aspose.Email.Mail.SaveOptions;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
  /// <summary>
  /// PDF export provider. The instance fields hold the state of one Execute run and are cleared
  /// when it ends, so one instance should run only one export at a time.
  /// </summary>
  [Serializable]
  public class NFPdfExportProvider : NFExportProvider, INFExportProvider, IDisposable
  {
    private bool _Disposed;
    /// <summary>
    /// Documents already loaded during this run. A second attachment to the same document reuses
    /// the cached object and is treated as a repeated usage.
    /// </summary>
    private readonly List<NFDocument> _Documents;
    /// <summary>
    /// Local paths already downloaded in this run. The download call gets true for a path only
    /// until the path appears in this list.
    /// </summary>
    private readonly List<string> _DownloadedFilenames;
    private readonly Dictionary<Guid, List<string>> _FileGuidTargetValueMap;
    /// <summary>
    /// For each file Id, the source pages already requested. When PdfExportEachPageOnce is set,
    /// this map is used to skip pages that were exported before.
    /// </summary>
    private readonly Dictionary<Guid, List<int>> _FileGuidPageMap;
    /// <summary>
    /// Keyed by the 1-based page number in the target PDF. The value holds the caption formatted
    /// with the source page, a hyperlink to the attachment's parent and the source page number.
    /// Execute passes it to AddSourceAnnotations.
    /// </summary>
    private readonly Dictionary<int, Tuple<string, string, int>> _SourceTextPageMap;
    /// <summary>
    /// Keyed by target page like _SourceTextPageMap. It holds the pagination XML elements of the
    /// matching source page and is filled only in out-of-band mode.
    /// </summary>
    private readonly Dictionary<int, IList<XElement>> _PaginationAnnotationMap;
    /// <summary>
    /// The node the parser handler visited last.
    /// </summary>
    private NFNode _PreviousNodeObject;
    private bool _FirstListItem = true;
    private string _DownloadTempPath = string.Empty;
    private bool _FirstDocument = true;
    /// <summary>
    /// Target page number that the next inserted page will get; it starts at 1. Example: inserting
    /// three pages from the first file creates keys 1, 2 and 3 and leaves this at 4.
    /// </summary>
    private int _TargetPage = 1;
    /// <summary>
    /// Set once any insert succeeds. If it stays false, Execute sets error code 1 and skips the
    /// annotation steps.
    /// </summary>
    private bool _PagesAdded;
    /// <summary>
    /// Read once at the start of each Execute run. It controls whether pagination annotations are
    /// collected and written.
    /// </summary>
    private bool _OutOfBandMode;
    /// <summary>
    /// Loaded by Execute before parsing, because the bitmap and mail captions read its title.
    /// </summary>
    private NFProject _Project;

    /// <summary>
    /// Resolves the parser and the viewer controller from the service locator when the object is
    /// built, so both must be registered before a provider is created.
    /// </summary>
    public NFPdfExportProvider(INFExportManager ExportManager)
      : base(ExportManager)
    {
      this.ObjectGraphParser = ServiceLocator.Current.GetInstance<INFClientObjectGraphParser>();
      this.ViewerController = ServiceLocator.Current.GetInstance<INFViewerController>();
      this._DownloadedFilenames = new List<string>();
      this._Documents = new List<NFDocument>();
      this._FileGuidTargetValueMap = new Dictionary<Guid, List<string>>();
      this._FileGuidPageMap = new Dictionary<Guid, List<int>>();
      this._SourceTextPageMap = new Dictionary<int, Tuple<string, string, int>>();
      this._PaginationAnnotationMap = new Dictionary<int, IList<XElement>>();
    }

    /// <summary>
    /// Disposes the base first, then sets this class's flag. It suppresses finalization because the
    /// finalizer would only call Dispose(false).
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The explicit path and the finalizer path both end here; all it does is record the disposed
    /// flag.
    /// </summary>
    private void Dispose(bool disposing)
    {
      this._Disposed = true;
    }

    ~NFPdfExportProvider() => this.Dispose(false);

    /// <summary>
    /// Has a public setter, so a different parser can be assigned before Execute subscribes to it.
    /// </summary>
    public INFClientObjectGraphParser ObjectGraphParser { get; set; }

    public INFViewerController ViewerController { get; private set; }

    /// <summary>
    /// Collects pagination elements for one source page. It looks only at annotations whose
    /// LogicalType is one of the three listed codes, parses each ContentText as XML and keeps the
    /// root's child elements whose page attribute matches. Example: PageNumber 3 matches page="2",
    /// because the attribute counts from zero.
    /// </summary>
    private IList<XElement> GetPaginationAnnotationXElements(NFFile PdfFile, int PageNumber)
    {
      List<XElement> elements = new List<XElement>();
      foreach (NFAnnotation annotation in PdfFile.Annotations)
      {
        if (annotation.LogicalType == 110 || annotation.LogicalType == 111 || annotation.LogicalType == 100)
        {
          // If one annotation's content is not valid XML, only that annotation is skipped; the
          // empty catch lets the remaining annotations still be scanned.
          try
          {
            foreach (XElement element in XElement.Parse(annotation.ContentText).Elements())
            {
              XAttribute attribute = element.Attribute((XName) "page");
              if (attribute != null)
              {
                int result = 0;
                // An attribute value that is not an integer never matches and is ignored.
                if (int.TryParse(attribute.Value, out result) && result == PageNumber - 1)
                  elements.Add(element);
              }
            }
          }
          catch
          {
          }
        }
      }
      return (IList<XElement>) elements;
    }

    /// <summary>
    /// Resolves where the attachment's document lives, loads it at most once per run and exports
    /// each of its files. firstUsage is false when the document came from the cache, and
    /// ExportTextFile uses that to limit repeated exports.
    /// </summary>
    private void ExportAttachment(NFAttachment Attachment)
    {
      string FactoryId = null;
      Guid WorkBasketGuid = Guid.Empty;
      string LogicalName = null;
      Guid DocumentGuid = Guid.Empty;
      NFDomainObjectType StructureNodeType = default(NFDomainObjectType);
      Guid StructureNodeGuid = Guid.Empty;
      // If the source data cannot be resolved, the attachment is skipped and no protocol line is
      // written.
      if (!this._ExportManager.InfrastructureClientService.GetSourceDataForAttachment(Attachment, out FactoryId, out WorkBasketGuid, out LogicalName, out DocumentGuid, out StructureNodeType, out StructureNodeGuid))
        return;
      NFDocument document = (NFDocument) null;
      bool firstUsage = true;
      if (this._Documents.FirstOrDefault<NFDocument>((Func<NFDocument, bool>) (n => n.Id == DocumentGuid)) == null)
      {
        try
        {
          // On a load failure, a protocol line is published and document stays null, so the check
          // below skips the attachment.
          document = this._ExportManager.RepositoryService.GetDocument(FactoryId, WorkBasketGuid, DocumentGuid, true, true, true);
        }
        catch (Exception)
        {
          this._ExportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish("*** FEHLER bei dem Versuch, das Dokument-Objekt mit dem GUID " + DocumentGuid.ToString() + " zu laden.");
        }
        if (document != null)
        {
          // The exporters pass File.Document.MyRepositoryId to the download call, so the work
          // basket Guid is stored here before the document is cached.
          document.MyRepositoryId = WorkBasketGuid;
          this._Documents.Add(document);
        }
      }
      else
      {
        document = this._Documents.FirstOrDefault<NFDocument>((Func<NFDocument, bool>) (n => n.Id == DocumentGuid));
        firstUsage = false;
      }
      if (document == null)
        return;
      // Each file is sent by its lower-cased extension. PDF and office or markup formats go to the
      // text route, the only one that receives the structure node Guid. Extensions not listed are
      // skipped without a message.
      foreach (NFFile file in document.Files)
      {
        this._ExportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(string.Format(Strings._E7CB88F4_53D8_446A_8DEE_000000000122, file.Name + file.Extension));
        switch (file.Extension.ToLower())
        {
          case ".doc":
          case ".docm":
          case ".docx":
          case ".dot":
          case ".dotm":
          case ".dotx":
          case ".html":
          case ".json":
          case ".mht":
          case ".odt":
          case ".ott":
          case ".pdf":
          case ".rtf":
          case ".txt":
          case ".xml":
            this.ExportTextFile(Attachment, file, StructureNodeGuid, firstUsage);
            continue;
          case ".eml":
          case ".emlx":
          case ".msg":
            this.ExportMailFile(Attachment, file, firstUsage);
            continue;
          case ".bmp":
          case ".jpeg":
          case ".jpg":
          case ".png":
          case ".tif":
          case ".tiff":
            this.ExportBitmapFile(Attachment, file, firstUsage);
            continue;
          default:
            continue;
        }
      }
    }

    /// <summary>
    /// True only for .pdf, .doc and .docx, compared case-insensitively. Only these types honour the
    /// attached page numbers; every other type always exports all of its pages.
    /// </summary>
    private bool FiletypeWithPagination(NFFile File)
    {
      return File.Extension.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase) || File.Extension.Equals(".doc", StringComparison.InvariantCultureIgnoreCase) || File.Extension.Equals(".docx", StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Doubles every brace because AttachmentText is later used as a format pattern with the page
    /// number. Example: "A{1}" becomes "A{{1}}", which formats back to "A{1}". Null becomes an
    /// empty string.
    /// </summary>
    private string EscapeFormatBraces(string Text)
    {
      return (Text ?? string.Empty).Replace("{", "{{").Replace("}", "}}");
    }

    /// <summary>
    /// Builds the source caption, works out which source pages to take, downloads the file,
    /// converts non-PDF files to PDF with Aspose.Words, inserts the chosen pages and records one
    /// map entry per inserted page. Every exception is caught and published, so one bad file does
    /// not stop the export.
    /// </summary>
    private void ExportTextFile(
      NFAttachment Attachment,
      NFFile File,
      Guid ParentNodeGuid,
      bool FirstUsage)
    {
      try
      {
        if (File.Document == null)
          return;
        // On a repeated usage of the same document, the method goes on only for paginated types
        // when attached pages are recognized. Otherwise the whole file already went in on its
        // first usage.
        if (!FirstUsage && (!this.FiletypeWithPagination(File) || !this._Definition.PdfExportRecognizeAttachedPages))
          return;
        // Keeps only the part after the last backslash. Example: "a\b\report" becomes "report".
        string shortName = File.Name;
        int separatorIndex = File.Name.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase);
        if (separatorIndex >= 0)
          shortName = File.Name.Substring(separatorIndex + 1);
        // Title and remarks come from the structure node if it has them, then from the list item,
        // and are otherwise empty.
        string title = string.Empty;
        if (Attachment.StructureNode != null && !string.IsNullOrWhiteSpace(Attachment.StructureNode.Title))
          title = Attachment.StructureNode.Title;
        else if (Attachment.ListItem != null && !string.IsNullOrWhiteSpace(Attachment.ListItem.Title))
          title = Attachment.ListItem.Title;
        string remarks = string.Empty;
        if (Attachment.StructureNode != null && !string.IsNullOrWhiteSpace(Attachment.StructureNode.Remarks))
          remarks = Attachment.StructureNode.Remarks;
        else if (Attachment.ListItem != null && !string.IsNullOrWhiteSpace(Attachment.ListItem.Remarks))
          remarks = Attachment.ListItem.Remarks;
        // PDFs whose attachment type is one of the three listed codes get a caption built from the
        // parent structure node's title instead of the generic resource caption.
        bool pdfAttachedToNode = File.Extension.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase) && (Attachment.AttachmentType == 25 || Attachment.AttachmentType == 26 || Attachment.AttachmentType == 27);
        if (pdfAttachedToNode)
        {
          NFStructureNode parentNode = this._ExportManager.RepositoryService.GetStructureNode(this._Definition.EnginePostfix, this._Definition.RepositoryGuid, ParentNodeGuid, false, false, false, false, false, false, false, false, true);
          if (parentNode != null)
          {
            // The parent title is escaped, but the resource fragments are concatenated as they
            // are. The result is formatted with the source page later, in the insert loop.
            File.AttachmentText = Strings.NFExportImportController_CreateMergedPdf_Akte__ + this.EscapeFormatBraces(parentNode.Title) + "' (" + shortName + File.Extension + Strings.NFExportImportController_CreateMergedPdf___Seite__0__;
            if (string.IsNullOrWhiteSpace(File.AttachmentText))
              File.AttachmentText = Strings.NFExportImportController_CreateMergedPdf__Akte_ohne_Namen_bzw__Aktenzeichen_ + " (" + shortName + File.Extension + Strings.NFExportImportController_CreateMergedPdf___Seite__0__;
          }
          // This fallback caption is used when the parent node lookup returned null.
          if (string.IsNullOrWhiteSpace(File.AttachmentText))
            File.AttachmentText = Strings.NFExportImportController_CreateMergedPdf_____Die_zugehörige_Akte_kann_nicht_geladen_werden____ + " (" + shortName + File.Extension + Strings.NFExportImportController_CreateMergedPdf___Seite__0__;
          // When titles and remarks are enabled, the escaped remarks go on a new line under the
          // caption.
          if (this._Definition.PdfExportShowSourceWithTitleAndRemarks && !string.IsNullOrEmpty(remarks))
          {
            File.AttachmentText += "\n";
            File.AttachmentText += this.EscapeFormatBraces(remarks);
          }
        }
        else
        {
          // Non-paginated types use one caption resource with name, extension and optional title.
          // Paginated types use another that also takes the page fragment resource as an argument.
          // That fragment is inserted unchanged and is resolved only when the caption is formatted
          // per page.
          File.AttachmentText = !this.FiletypeWithPagination(File) ? string.Format(Strings._E7CB88F4_53D8_446A_8DEE_000000000127, shortName, File.Extension, this._Definition.PdfExportShowSourceWithTitleAndRemarks ? this.EscapeFormatBraces(title) : string.Empty) : string.Format(Strings._E7CB88F4_53D8_446A_8DEE_000000000126, shortName, File.Extension, Strings.NFExportImportController_CreateMergedPdf___Seite__0_, this._Definition.PdfExportShowSourceWithTitleAndRemarks ? this.EscapeFormatBraces(title) : string.Empty);
          if (this._Definition.PdfExportShowSourceWithTitleAndRemarks && !string.IsNullOrEmpty(remarks))
          {
            File.AttachmentText += "\n";
            File.AttachmentText += this.EscapeFormatBraces(remarks);
          }
        }
        // The requested source pages for this attachment. If it is still empty after this block,
        // every page of the file is exported.
        List<int> pageNumbers = new List<int>();
        if (this._Definition.PdfExportRecognizeAttachedPages && this.FiletypeWithPagination(File))
        {
          // First time this file is seen: a map entry is created from the attachment's target.
          // Type 22 reads "n" or "n-m" from TargetValue1, type 23 reads RangeStart to RangeEnd, a
          // positive Page or one of the listed attachment types gives that page or 1, and
          // otherwise TargetValue1 gives a single page.
          if (!this._FileGuidPageMap.Keys.Contains<Guid>(File.Id))
          {
            if (Attachment.TargetType == 22)
            {
              // The text is split on '-' with empty parts dropped. "5" gives one part and "3-6"
              // gives two. Any other number of parts adds no page and creates no map entry.
              string[] rangeParts = Attachment.TargetValue1.Split(new char[1]
              {
                '-'
              }, StringSplitOptions.RemoveEmptyEntries);
              if (rangeParts.Length == 1)
              {
                int page = 1;
                // TryParse overwrites its out argument, so text that fails to parse gives 0, not
                // the initial 1. A 0 is later removed by the n > 0 filter.
                int.TryParse(rangeParts[0], out page);
                pageNumbers.Add(page);
                this._FileGuidPageMap.Add(File.Id, new List<int>()
                {
                  page
                });
              }
              else if (rangeParts.Length == 2)
              {
                int firstPage = 1;
                int lastPage = 1;
                int.TryParse(rangeParts[0], out firstPage);
                int.TryParse(rangeParts[1], out lastPage);
                List<int> mappedPages = new List<int>();
                // A reversed range such as "6-3" adds nothing, which leaves pageNumbers empty.
                for (int page = firstPage; page <= lastPage; ++page)
                {
                  pageNumbers.Add(page);
                  mappedPages.Add(page);
                }
                this._FileGuidPageMap.Add(File.Id, mappedPages);
              }
            }
            else if (Attachment.TargetType == 23)
            {
              int firstPage = 1;
              int lastPage = 1;
              int.TryParse(Attachment.RangeStart, out firstPage);
              int.TryParse(Attachment.RangeEnd, out lastPage);
              List<int> mappedPages = new List<int>();
              for (int page = firstPage; page <= lastPage; ++page)
              {
                pageNumbers.Add(page);
                mappedPages.Add(page);
              }
              this._FileGuidPageMap.Add(File.Id, mappedPages);
            }
            else if (Attachment.Page > 0 || Attachment.AttachmentType == 25 || Attachment.AttachmentType == 26 || Attachment.AttachmentType == 27)
            {
              if (Attachment.Page > 0)
              {
                pageNumbers.Add(Attachment.Page);
                this._FileGuidPageMap.Add(File.Id, new List<int>()
                {
                  Attachment.Page
                });
              }
              else
              {
                pageNumbers.Add(1);
                this._FileGuidPageMap.Add(File.Id, new List<int>() { 1 });
              }
            }
            else if (!string.IsNullOrWhiteSpace(Attachment.TargetValue1))
            {
              int page = 1;
              int.TryParse(Attachment.TargetValue1, out page);
              pageNumbers.Add(page);
              this._FileGuidPageMap.Add(File.Id, new List<int>()
              {
                page
              });
            }
          }
          else if (Attachment.TargetType == 22)
          {
            string[] rangeParts = Attachment.TargetValue1.Split(new char[1]
            {
              '-'
            }, StringSplitOptions.RemoveEmptyEntries);
            if (rangeParts.Length == 1)
            {
              int page = 1;
              int.TryParse(rangeParts[0], out page);
              pageNumbers.Add(page);
              // A single page that was already recorded is skipped only under
              // PdfExportEachPageOnce.
              if (!this._FileGuidPageMap[File.Id].Contains(page))
              {
                this._FileGuidPageMap[File.Id].Add(page);
              }
              else if (this._Definition.PdfExportEachPageOnce)
                return;
            }
            else if (rangeParts.Length == 2)
            {
              int firstPage = 1;
              int lastPage = 1;
              int.TryParse(rangeParts[0], out firstPage);
              int.TryParse(rangeParts[1], out lastPage);
              for (int page = firstPage; page <= lastPage; ++page)
              {
                // Example: the map holds {3,4}, the range is "3-6" and each page is taken once, so
                // pageNumbers becomes {5,6} and the map becomes {3,4,5,6}.
                if (this._Definition.PdfExportEachPageOnce)
                {
                  if (!this._FileGuidPageMap[File.Id].Contains(page))
                  {
                    pageNumbers.Add(page);
                    this._FileGuidPageMap[File.Id].Add(page);
                  }
                }
                else
                {
                  pageNumbers.Add(page);
                  if (!this._FileGuidPageMap[File.Id].Contains(page))
                    this._FileGuidPageMap[File.Id].Add(page);
                }
              }
              // Returns only when the range was non-empty and all its pages were taken before. An
              // empty or reversed range falls through, and later all pages are exported.
              if (this._Definition.PdfExportEachPageOnce && firstPage <= lastPage && !pageNumbers.Any<int>())
                return;
            }
          }
          else if (Attachment.TargetType == 23)
          {
            int firstPage = 1;
            int lastPage = 1;
            int.TryParse(Attachment.RangeStart, out firstPage);
            int.TryParse(Attachment.RangeEnd, out lastPage);
            for (int page = firstPage; page <= lastPage; ++page)
            {
              if (this._Definition.PdfExportEachPageOnce)
              {
                if (!this._FileGuidPageMap[File.Id].Contains(page))
                {
                  pageNumbers.Add(page);
                  this._FileGuidPageMap[File.Id].Add(page);
                }
              }
              else
              {
                pageNumbers.Add(page);
                if (!this._FileGuidPageMap[File.Id].Contains(page))
                  this._FileGuidPageMap[File.Id].Add(page);
              }
            }
            if (this._Definition.PdfExportEachPageOnce && firstPage <= lastPage && !pageNumbers.Any<int>())
              return;
          }
          else if (Attachment.Page > 0 || Attachment.AttachmentType == 25 || Attachment.AttachmentType == 26 || Attachment.AttachmentType == 27)
          {
            if (Attachment.Page > 0)
            {
              pageNumbers.Add(Attachment.Page);
              if (!this._FileGuidPageMap[File.Id].Contains(Attachment.Page))
                this._FileGuidPageMap[File.Id].Add(Attachment.Page);
              else if (this._Definition.PdfExportEachPageOnce)
                return;
            }
            else
            {
              pageNumbers.Add(1);
              if (!this._FileGuidPageMap[File.Id].Contains(1))
                this._FileGuidPageMap[File.Id].Add(1);
              else if (this._Definition.PdfExportEachPageOnce)
                return;
            }
          }
          else if (!string.IsNullOrWhiteSpace(Attachment.TargetValue1))
          {
            int page = 1;
            int.TryParse(Attachment.TargetValue1, out page);
            pageNumbers.Add(page);
            if (!this._FileGuidPageMap[File.Id].Contains(page))
              this._FileGuidPageMap[File.Id].Add(page);
            else if (this._Definition.PdfExportEachPageOnce)
              return;
          }
          else
          {
            pageNumbers.Add(1);
            if (!this._FileGuidPageMap[File.Id].Contains(1))
              this._FileGuidPageMap[File.Id].Add(1);
            else if (this._Definition.PdfExportEachPageOnce)
              return;
          }
        }
        // The argument right after the temp path is true only while this checked-out filename has
        // not been downloaded in this run.
        if (this._ExportManager.DocumentService.Download(this._Definition.EnginePostfix, File.Document.MyRepositoryId, this._Definition.ProjectGuid, File.Document, this._DownloadTempPath, !this._DownloadedFilenames.Contains(File.FilenameCheckedOut), false, false, false))
        {
          // After a successful download, FilenameCheckedOut is taken as the local file path.
          string localPath = File.FilenameCheckedOut;
          if (ZetaLongPaths.ZlpIOHelper.FileExists(localPath))
          {
            if (!this._DownloadedFilenames.Contains(localPath))
              this._DownloadedFilenames.Add(localPath);
            // Non-PDF files are converted first. Doc, docx, html and rtf get an explicit load
            // format, and every other extension relies on automatic detection.
            if (!File.Extension.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))
            {
              Aspose.Words.LoadOptions options = new Aspose.Words.LoadOptions();
              switch (File.Extension.ToLower())
              {
                case ".doc":
                  options.LoadFormat = Aspose.Words.LoadFormat.Doc;
                  break;
                case ".docx":
                  options.LoadFormat = Aspose.Words.LoadFormat.Docx;
                  break;
                case ".html":
                  options.LoadFormat = Aspose.Words.LoadFormat.Html;
                  break;
                case ".rtf":
                  options.LoadFormat = Aspose.Words.LoadFormat.Rtf;
                  break;
                default:
                  options.LoadFormat = Aspose.Words.LoadFormat.Auto;
                  break;
              }
              Aspose.Words.Document document = (Aspose.Words.Document) null;
              try
              {
                // A file that cannot be loaded is reported with the exception message and skipped.
                // The remaining files and attachments are still exported.
                document = new Aspose.Words.Document(localPath, options);
              }
              catch (Exception ex)
              {
                this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format("Die\u00A0Datei\u00A0'{0}'\u00A0konnte\u00A0nicht\u00A0geladen werden. Das Dateiformat bzw. der Inhalt ist ggf. ungültig.\nAusnahmemeldung: {1}", File.Name + File.Extension, ex.Message));
                return;
              }
              // Every section is set to A4 before saving, so converted pages match in paper size.
              foreach (Aspose.Words.Section section in document.Sections)
                section.PageSetup.PaperSize = Aspose.Words.PaperSize.A4;
              ZetaLongPaths.ZlpFileInfo fileInfo = new ZetaLongPaths.ZlpFileInfo(localPath);
              // The PDF is written next to the downloaded file with the same base name. Example:
              // "x\letter.docx" becomes "x\letter.pdf". From here on, localPath points to it.
              string pdfPath = ZetaLongPaths.ZlpPathHelper.Combine(fileInfo.DirectoryName, ZetaLongPaths.ZlpPathHelper.GetFileNameWithoutExtension(localPath) + ".pdf");
              PdfSaveOptions saveOptions = new PdfSaveOptions();
              document.Save(pdfPath, saveOptions);
              if (ZetaLongPaths.ZlpIOHelper.FileExists(pdfPath))
              {
                localPath = pdfPath;
              }
              else
              {
                this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings._E7CB88F4_53D8_446A_8DEE_000000000120, File.Name + File.Extension));
                return;
              }
            }
            // The page count is taken from the final PDF, whether it was downloaded or converted.
            int pageCount = this.ViewerController.GetPageCount(localPath);
            // All pages are taken when no pages were requested, when attached pages are not
            // recognized or when the type has no pagination.
            if (!pageNumbers.Any<int>() || !this._Definition.PdfExportRecognizeAttachedPages || !this.FiletypeWithPagination(File))
            {
              pageNumbers.Clear();
              for (int page = 1; page <= pageCount; ++page)
                pageNumbers.Add(page);
            }
            // Builds a comma list of distinct positive pages no higher than pageCount, in the
            // order they were requested. Example: pageCount 4 and [2,0,2,7,3] give "2,3".
            string pages = "";
            bool first = true;
            foreach (int page in ((IEnumerable<int>) pageNumbers.Distinct<int>()).Where<int>((Func<int, bool>) (n => n > 0)))
            {
              if (page <= pageCount)
              {
                if (!first)
                  pages += ",";
                pages += page.ToString();
                first = false;
              }
            }
            // Inserts with position -1 and the _FirstDocument flag. After the first successful
            // insert, later files are inserted with the flag false.
            if (this.ViewerController.InsertPdfDocumentPages(localPath, this._Definition.TargetUri, pages, -1, this._FirstDocument))
            {
              this._FirstDocument = false;
              this._PagesAdded = true;
              // Uses the same filter as the pages string, so each map key matches exactly one
              // inserted page. Example: with _TargetPage at 5 and pages "2,3", keys 5 and 6 get
              // source pages 2 and 3.
              foreach (int page in ((IEnumerable<int>) pageNumbers.Distinct<int>()).Where<int>((Func<int, bool>) (n => n > 0)))
              {
                if (page <= pageCount)
                {
                  // Formatting the caption with the source page fills its page placeholder. This
                  // is why titles and remarks were brace-escaped earlier.
                  this._SourceTextPageMap.Add(this._TargetPage, new Tuple<string, string, int>(string.Format(File.AttachmentText, page), NFHyperlinkTools.GetHyperlink(this._ExportManager.Repository, Attachment.GetParent(), false), page));
                  if (this._OutOfBandMode)
                    this._PaginationAnnotationMap.Add(this._TargetPage, this.GetPaginationAnnotationXElements(File, page));
                  ++this._TargetPage;
                }
              }
            }
            else
              this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFExportImportController_CreateMergedPdf_Die_angebundenen_Seiten_aus_der_PDF_Datei___0___konnten_nicht_extrahiert_und_hinzugefügt_werden_, File.Name + File.Extension));
          }
          else
            this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFExportImportController_CreateMergedPdf_Die_Datei___0___konnte_nicht_aus_dem_Dateispeicher_entnommen_werden_, localPath));
        }
        else
          this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFExportImportController_CreateMergedPdf_Die_Datei___0___konnte_nicht_aus_dem_Dateispeicher_entnommen_werden_, File.Name + File.Extension));
      }
      catch (Exception ex)
      {
        // Catches everything, including failed page-map lookups, and publishes the message.
        // Nothing is rethrown.
        this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format("Eine Ausnahme ist beim PDF-Export der Textdatei '{0}' aufgetreten:\n{1}", File.Name + File.Extension, NFDebugTools.GetExceptionMessage(ex)));
      }
    }

    /// <summary>
    /// Turns one image into one target page. FirstUsage is not consulted, so every attachment that
    /// refers to the image inserts it again.
    /// </summary>
    private void ExportBitmapFile(NFAttachment Attachment, NFFile File, bool FirstUsage)
    {
      try
      {
        if (File.Document == null)
          return;
        string shortName = File.Name;
        int separatorIndex = File.Name.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase);
        if (separatorIndex >= 0)
          shortName = File.Name.Substring(separatorIndex + 1);
        // The caption uses the escaped project title, so Execute must have loaded _Project before
        // parsing starts.
        File.AttachmentText = string.Format(Strings._E7CB88F4_53D8_446A_8DEE_000000000127, this.EscapeFormatBraces(this._Project.Title), shortName, File.Extension);
        if (this._ExportManager.DocumentService.Download(this._Definition.EnginePostfix, File.Document.MyRepositoryId, this._Definition.ProjectGuid, File.Document, this._DownloadTempPath, !this._DownloadedFilenames.Contains(File.FilenameCheckedOut), false, false, false))
        {
          string localPath = File.FilenameCheckedOut;
          if (ZetaLongPaths.ZlpIOHelper.FileExists(localPath))
          {
            if (!this._DownloadedFilenames.Contains(localPath))
              this._DownloadedFilenames.Add(localPath);
            // The image is inserted as a page, and PdfExportAutoLandscape is passed on to the
            // viewer controller.
            if (this.ViewerController.InsertPdfBitmapPage(localPath, this._Definition.TargetUri, -1, this._Definition.PdfExportAutoLandscape, this._FirstDocument))
            {
              this._FirstDocument = false;
              this._PagesAdded = true;
              // Formatting without arguments turns doubled braces back into single ones. The
              // source page is recorded as 1.
              this._SourceTextPageMap.Add(this._TargetPage, new Tuple<string, string, int>(string.Format(File.AttachmentText), NFHyperlinkTools.GetHyperlink(this._ExportManager.Repository, Attachment.GetParent(), false), 1));
              ++this._TargetPage;
            }
            else
              this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFExportImportController_CreateMergedPdf_Die_angebundenen_Seiten_aus_der_PDF_Datei___0___konnten_nicht_extrahiert_und_hinzugefügt_werden_, File.Name + File.Extension));
          }
          else
            this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFExportImportController_CreateMergedPdf_Die_Datei___0___konnte_nicht_aus_dem_Dateispeicher_entnommen_werden_, localPath));
        }
        else
          this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFExportImportController_CreateMergedPdf_Die_Datei___0___konnte_nicht_aus_dem_Dateispeicher_entnommen_werden_, File.Name + File.Extension));
      }
      catch (Exception ex)
      {
        this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format("Eine Ausnahme ist beim PDF-Export der Bitmap-Datei '{0}' aufgetreten:\n{1}", File.Name + File.Extension, NFDebugTools.GetExceptionMessage(ex)));
      }
    }

    /// <summary>
    /// Loads a mail file, renders it to MHTML with localized header labels, converts that to PDF
    /// through Aspose.Words and inserts every page. Unlike text files, no page selection applies.
    /// </summary>
    private void ExportMailFile(NFAttachment Attachment, NFFile File, bool FirstUsage)
    {
      try
      {
        if (File.Document == null)
          return;
        string shortName = File.Name;
        int separatorIndex = File.Name.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase);
        if (separatorIndex >= 0)
          shortName = File.Name.Substring(separatorIndex + 1);
        File.AttachmentText = string.Format(Strings._E7CB88F4_53D8_446A_8DEE_000000000127, this.EscapeFormatBraces(this._Project.Title), shortName, File.Extension);
        if (this._ExportManager.DocumentService.Download(this._Definition.EnginePostfix, File.Document.MyRepositoryId, this._Definition.ProjectGuid, File.Document, this._DownloadTempPath, !this._DownloadedFilenames.Contains(File.FilenameCheckedOut), false, false, false))
        {
          string localPath = File.FilenameCheckedOut;
          if (ZetaLongPaths.ZlpIOHelper.FileExists(localPath))
          {
            if (!this._DownloadedFilenames.Contains(localPath))
              this._DownloadedFilenames.Add(localPath);
            MailMessage mailMessage = MailMessage.Load(localPath);
            using (MemoryStream stream = new MemoryStream())
            {
              MhtMessageFormatter formatter = new MhtMessageFormatter();
              // The English labels in the formatter's templates are replaced with resource strings
              // before the message is formatted.
              formatter.FromFormat = formatter.FromFormat.Replace("From:", Strings._E7CB88F4_53D8_446A_8DEE_000000000114);
              formatter.SentFormat = formatter.SentFormat.Replace("Sent:", Strings._E7CB88F4_53D8_446A_8DEE_000000000115);
              // The mail's own date fills the sent template's placeholder, using the full
              // date/time pattern "F" of the current culture.
              formatter.SentFormat = formatter.SentFormat.Replace("{0}", mailMessage.Date.ToString("F"));
              formatter.SubjectFormat = formatter.SubjectFormat.Replace("Subject:", Strings._E7CB88F4_53D8_446A_8DEE_000000000116);
              formatter.ToFormat = formatter.ToFormat.Replace("To:", Strings._E7CB88F4_53D8_446A_8DEE_000000000117);
              formatter.ImportanceFormat = formatter.ImportanceFormat.Replace("Importance:", Strings._E7CB88F4_53D8_446A_8DEE_000000000118);
              formatter.AttachmentFormat = formatter.AttachmentFormat.Replace("Attachments:", Strings._E7CB88F4_53D8_446A_8DEE_000000000119);
              formatter.Format(mailMessage);
              // Saves as MHTML without the extra print header and without keeping the original
              // MIME boundaries.
              SaveOptions saveOptions = (SaveOptions) new MhtSaveOptions()
              {
                MhtFormatOptions = MhtFormatOptions.HideExtraPrintHeader,
                PreserveOriginalBoundaries = false
              };
              mailMessage.Save((Stream) stream, saveOptions);
              // The stream is rewound so Aspose.Words reads the MHTML from its start.
              stream.Position = 0;
              Aspose.Words.Document document = new Aspose.Words.Document((Stream) stream, new Aspose.Words.LoadOptions()
              {
                LoadFormat = Aspose.Words.LoadFormat.Mhtml
              });
              foreach (Aspose.Words.Section section in document.Sections)
                section.PageSetup.PaperSize = Aspose.Words.PaperSize.A4;
              ZetaLongPaths.ZlpFileInfo fileInfo = new ZetaLongPaths.ZlpFileInfo(localPath);
              string pdfPath = ZetaLongPaths.ZlpPathHelper.Combine(fileInfo.DirectoryName, ZetaLongPaths.ZlpPathHelper.GetFileNameWithoutExtension(localPath) + ".pdf");
              PdfSaveOptions pdfSaveOptions = new PdfSaveOptions();
              document.Save(pdfPath, pdfSaveOptions);
              if (ZetaLongPaths.ZlpIOHelper.FileExists(pdfPath))
              {
                localPath = pdfPath;
              }
              else
              {
                this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings._E7CB88F4_53D8_446A_8DEE_000000000120, File.Name + File.Extension));
                return;
              }
            }
            // Every page of the converted mail is taken.
            int pageCount = this.ViewerController.GetPageCount(localPath);
            string pages = "";
            bool first = true;
            for (int page = 1; page <= pageCount; ++page)
            {
              if (!first)
                pages += ",";
              pages += page.ToString();
              first = false;
            }
            if (this.ViewerController.InsertPdfDocumentPages(localPath, this._Definition.TargetUri, pages, -1, this._FirstDocument))
            {
              this._FirstDocument = false;
              this._PagesAdded = true;
              // Adds one map entry per page in order, plus pagination elements in out-of-band
              // mode, so target numbering stays aligned with the pages just inserted.
              for (int page = 1; page <= pageCount; ++page)
              {
                this._SourceTextPageMap.Add(this._TargetPage, new Tuple<string, string, int>(string.Format(File.AttachmentText, page), NFHyperlinkTools.GetHyperlink(this._ExportManager.Repository, Attachment.GetParent(), false), page));
                if (this._OutOfBandMode)
                  this._PaginationAnnotationMap.Add(this._TargetPage, this.GetPaginationAnnotationXElements(File, page));
                ++this._TargetPage;
              }
            }
            else
              this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFExportImportController_CreateMergedPdf_Die_angebundenen_Seiten_aus_der_PDF_Datei___0___konnten_nicht_extrahiert_und_hinzugefügt_werden_, File.Name + File.Extension));
          }
          else
            this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFExportImportController_CreateMergedPdf_Die_Datei___0___konnte_nicht_aus_dem_Dateispeicher_entnommen_werden_, localPath));
        }
        else
          this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFExportImportController_CreateMergedPdf_Die_Datei___0___konnte_nicht_aus_dem_Dateispeicher_entnommen_werden_, File.Name + File.Extension));
      }
      catch (Exception ex)
      {
        this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format("Eine Ausnahme ist beim PDF-Export der E-Mail Datei '{0}' aufgetreten:\n{1}", File.Name + File.Extension, NFDebugTools.GetExceptionMessage(ex)));
      }
    }

    public override string ToString() => base.ToString();

    private void Parser_DomainObjectParsedToDebugOutput(object sender, NFDomainObjectParsedEventArgs e)
    {
    }

    /// <summary>
    /// Runs for each object the parser visits. It checks for cancellation first, so a cancel throws
    /// out of Parse and on through Execute's finally block. Because attachments are exported during
    /// parsing, target pages follow the order of the parse.
    /// </summary>
    private void Parser_DomainObjectParsed(object sender, NFDomainObjectParsedEventArgs e)
    {
      this.CancelToken.ThrowIfCancellationRequested();
      switch ((NFDomainObjectType)e.DomainObject.DomainObjectType)
      {
        case NFDomainObjectType.Project:
          this._PreviousNodeObject = (NFNode) e.DomainObject;
          break;
        case NFDomainObjectType.StructureNode:
          NFStructureNode structureNode = e.DomainObject as NFStructureNode;
          if (structureNode == null)
            break;
          // Reset at each structure node.
          this._FirstListItem = true;
          // Link and hyperlink nodes add no pages; for them only the last-visited node is updated.
          if (!((NFNode) structureNode).IsLink && !((NFNode) structureNode).IsHyperlink)
          {
            foreach (NFAttachment attachment in structureNode.Attachments)
              this.ExportAttachment(attachment);
          }
          this._PreviousNodeObject = (NFNode) e.DomainObject;
          break;
        case NFDomainObjectType.ListItem:
          NFListItem listItem = e.DomainObject as NFListItem;
          if (listItem == null)
            break;
          if (!((NFNode) listItem).IsLink && !((NFNode) listItem).IsHyperlink)
          {
            foreach (NFAttachment attachment in listItem.Attachments)
              this.ExportAttachment(attachment);
          }
          this._PreviousNodeObject = (NFNode) listItem;
          break;
        case NFDomainObjectType.ActionStep:
          this._PreviousNodeObject = (NFNode) e.DomainObject;
          break;
      }
    }

    /// <summary>
    /// Runs one export and returns its result. ResultCode becomes Error only when an existing
    /// target cannot be deleted. Other failures set ErrorCode 1 while ResultCode stays Ok.
    /// Exceptions, including cancellation, propagate after the finally block.
    /// </summary>
    public NFExportResult Execute(IList<NFNode> RootNodes, NFExportDefinition ExportDefinition)
    {
      // _Definition must be set before anything else, because every export step reads its options from it.
      this._Definition = ExportDefinition;
      try
      {
        // Resets the per-run counters so the same instance can run again.
        this._FirstDocument = true;
        this._PagesAdded = false;
        this._TargetPage = 1;
        this._OutOfBandMode = this._ExportManager.InfrastructureClientService.OutOfBandModeIsActive(this._Definition.RepositoryGuid);
        this.ObjectGraphParser.Initialize(ExportDefinition);
        // The finally block removes this subscription, so handlers do not pile up over repeated
        // runs.
        this.ObjectGraphParser.DomainObjectParsed += new EventHandler<NFDomainObjectParsedEventArgs>(this.Parser_DomainObjectParsed);
        NFExportResult result = new NFExportResult()
        {
          ResultCode = NFExportResultCode.Ok,
          TargetUri = ExportDefinition.TargetUri,
          ExportDefinition = ExportDefinition
        };
        this._Project = this._ExportManager.RepositoryService.GetProject(this._Definition.EnginePostfix, this._Definition.RepositoryGuid, this._Definition.ProjectGuid, false, false, false, false, false, false, false);
        // Uses a fresh Guid-named folder under the temp directory, so each run downloads into its
        // own folder.
        this._DownloadTempPath = ZetaLongPaths.ZlpPathHelper.Combine(ZetaLongPaths.ZlpPathHelper.GetTempDirectoryPath(), Guid.NewGuid().ToString());
        ZetaLongPaths.ZlpIOHelper.CreateDirectory(this._DownloadTempPath);
        // An existing target is deleted first, with 3000 passed as the wait argument. If that
        // fails, the run ends with ResultCode Error and a message.
        if (ZetaLongPaths.ZlpIOHelper.FileExists(ExportDefinition.TargetUri) && !NFSystemTools.DeleteLockedFile(ExportDefinition.TargetUri, 3000))
        {
          this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFExportImportController_CreateMergedPdf_, ExportDefinition.TargetUri));
          result.ResultCode = NFExportResultCode.Error;
          result.ErrorMessage = string.Format(Strings.NFExportImportController_CreateMergedPdf_, ExportDefinition.TargetUri);
          return result;
        }
        // Creates the empty target that pages are inserted into. The existence check afterwards
        // confirms it was created.
        this.ViewerController.CreateNewBlankPdfDocument(ExportDefinition.TargetUri);
        if (!ZetaLongPaths.ZlpIOHelper.FileExists(ExportDefinition.TargetUri))
        {
          this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(Strings.NFExportImportController_CreateMergedPdf_Die_PDF_Datei_für_die_Zusammenfassung_konnte_nicht_angelegt_werden_);
          result.ErrorCode = 1;
          return result;
        }
        this.CancelToken.ThrowIfCancellationRequested();
        // With context and a project root, only RootNodes[0] is parsed, as a project. For a
        // structure node root or when context is off, each root is parsed as a structure node. Any
        // other combination parses nothing and leads to the no-pages result.
        if (ExportDefinition.SourceRootType == NFDomainObjectType.Project && ExportDefinition.WithContext)
          this.ObjectGraphParser.Parse(RootNodes[0] as NFProject);
        else if (ExportDefinition.SourceRootType == NFDomainObjectType.StructureNode || !ExportDefinition.WithContext)
        {
          foreach (NFNode rootNode in (IEnumerable<NFNode>) RootNodes)
            this.ObjectGraphParser.Parse(rootNode as NFStructureNode);
        }
        // If no insert succeeded, error code 1 is set and both annotation steps are skipped.
        if (!this._PagesAdded)
        {
          this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format("No pages were added to the target PDF file '{0}'", ExportDefinition.TargetUri));
          result.ErrorCode = 1;
        }
        else
        {
          this.CancelToken.ThrowIfCancellationRequested();
          // Source annotations are written only when PdfExportShowSource is set. They use
          // _SourceTextPageMap, whose keys are target page numbers.
          if (this._Definition.PdfExportShowSource && !this.ViewerController.AddSourceAnnotations(this._Definition.TargetUri, this._SourceTextPageMap))
          {
            this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFExportImportController_CreateMergedPdf_Die_Herkunftsnachweise_konnten_in_der_PDF_Datei___0___nicht_bzw__nicht_vollständig_erzeugt_werden_, ExportDefinition.TargetUri));
            result.ErrorCode = 1;
          }
          // Pagination annotations are written only in out-of-band mode, from the map filled
          // during the inserts.
          if (this._OutOfBandMode && !this.ViewerController.AddOriginPaginationAnnotations(ExportDefinition.TargetUri, this._PaginationAnnotationMap))
          {
            this._ExportManager.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings._E7CB88F4_53D8_446A_8DEE_000000000110, ExportDefinition.TargetUri));
            result.ErrorCode = 1;
          }
        }
        // The temp folder is deleted on a best-effort basis; a failed delete still lets the result
        // be returned.
        try
        {
          ZetaLongPaths.ZlpIOHelper.DeleteDirectory(this._DownloadTempPath, true);
        }
        catch
        {
        }
        return result;
      }
      finally
      {
        // Runs even when cancellation or an exception escapes. It unsubscribes and clears every
        // per-run collection so the next run starts empty.
        this.ObjectGraphParser.DomainObjectParsed -= new EventHandler<NFDomainObjectParsedEventArgs>(this.Parser_DomainObjectParsed);
        this._DownloadedFilenames.Clear();
        this._Documents.Clear();
        this._FileGuidTargetValueMap.Clear();
        this._FileGuidPageMap.Clear();
        this._SourceTextPageMap.Clear();
        this._PaginationAnnotationMap.Clear();
      }
    }
  }
}
