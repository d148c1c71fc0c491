/*
 * Routes view requests and PDF annotation work between the application's events, the repository
 * and document services, and the viewer views. Each incoming view event resolves a document
 * through the active open structure item. The document is then checked out into a workspace and
 * republished as a PDF view event or a file view event. LoadAnnotationsAsXfdfFile writes stored
 * annotation records out as one XFDF file, and SaveAnnotations reads such a file back, grouping
 * its elements by name prefix into new records. Page, sheet-number and page-editing calls go to
 * the non-GUI PDF view, so Initialize must run before them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Tools;
using Elvobex.Presentation.WPF.Infrastructure;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
  /// <summary>
  /// Exported as a shared part, so one instance serves every importer of INFViewerController within
  /// a container and holds the event subscriptions for that instance's lifetime.
  /// </summary>
  [Export(typeof(INFViewerController))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public sealed class NFViewerController : NFController, INFViewerController, IDisposable
  {
    /// <summary>
    /// Project controller and command manager come from the service locator. Subscribing happens
    /// here, so view events reach this instance as soon as it is built, even before Initialize has
    /// chosen the views.
    /// </summary>
    public NFViewerController() : base()
    {


      this.ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
      this.CommandManager = ServiceLocator.Current.GetInstance<INFCommandManager>();
      this.SubscribeToEvents();
    }


    /// <summary>
    /// A property import is filled by the composition container after the constructor has run, so
    /// this is still null inside the constructor.
    /// </summary>
    [Import]
    public CompositionContainer MefContainer
    {
      get;
      set;
    }

    public INFProjectController ProjectController
    {
      get;
      private set;
    }

    public INFCommandManager CommandManager
    {
      get;
      private set;
    }

    /// <summary>
    /// Keeps repeated Dispose calls from unsubscribing more than once.
    /// </summary>
    private bool _Disposed;

    /// <summary>
    /// Unsubscribes only on the first call, and only when disposing is true. The base
    /// implementation is called on every call, first or not.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (!this._Disposed)
      {
        if (disposing)
        {
          // get rid of managed resources
          this.UnsubscribeFromEvents();
        }
      }
      // This is set even when disposing is false, so if the first call passes false, a later
      // Dispose(true) no longer unsubscribes.
      this._Disposed = true;

      // Call base class implementation.
      base.Dispose(disposing);
    }

    private void ClearViewer(Object Obj)
    {
      this._ViewerView.Clear(true, false, false);
    }

    private void ViewPdfByAttachmentInfo(NFExtendedAttachmentInfo AttachmentInfo)
    {


      this._ViewerView.OpenPdfFile(AttachmentInfo);
    }

    private void ViewBitmapByAttachmentInfo(NFExtendedAttachmentInfo AttachmentInfo)
    {


      this._ViewerView.ShowBitmapFile(AttachmentInfo);
    }

    /// <summary>
    /// A document to be viewed (the documents pane's view), a node whose attached document is to be viewed (the
    /// view of the items, the tree, the relation table and a search hit) and an attachment whose document is to be
    /// viewed (the file sheet dialog's) come to the viewer through this controller.
    /// </summary>
    public override void SubscribeToEvents()
    {
      // ThreadOption.UIThread has Prism invoke each handler on the UI thread whatever thread
      // publishes. As a result, the lookups and the events republished by ViewDocument also run
      // there.
      this.EventAggregator.GetEvent<NFViewDocumentEvent>().Subscribe(this.ViewDocument, ThreadOption.UIThread);
      this.EventAggregator.GetEvent<NFViewAttachedDocumentEvent>().Subscribe(this.ViewAttachedDocument, ThreadOption.UIThread);
      this.EventAggregator.GetEvent<NFViewDocumentByAttachmentEvent>().Subscribe(this.ViewDocumentByAttachment, ThreadOption.UIThread);
    }

    /// <summary>
    /// The same method groups that were subscribed are passed here, and Prism matches them by
    /// target and method, so exactly these three subscriptions are removed.
    /// </summary>
    public override void UnsubscribeFromEvents()
    {
      this.EventAggregator.GetEvent<NFViewDocumentEvent>().Unsubscribe(this.ViewDocument);
      this.EventAggregator.GetEvent<NFViewAttachedDocumentEvent>().Unsubscribe(this.ViewAttachedDocument);
      this.EventAggregator.GetEvent<NFViewDocumentByAttachmentEvent>().Unsubscribe(this.ViewDocumentByAttachment);
    }

    /// <summary>
    /// The document of the node's first attachment that names one, read from the node's repository, is viewed with
    /// that attachment's target (its page, for instance).
    /// </summary>
    private void ViewAttachedDocument(NFNode Node)
    {
      // Attachments with an empty document id are passed over. If no attachment names a document,
      // or no structure item is active, nothing is viewed.
      NFAttachment Attachment = Node.GetAttachments().FirstOrDefault(n => n.DocumentId != Guid.Empty);
      NFStructureItemViewModel Item = this.InfrastructureClientService.ActiveOpenStructureItemViewModel;
      if (Attachment == null || Item == null)
        return;
      // The repository id comes from the node, while the engine postfix comes from the active
      // structure item.
      NFDocument Document = this.RepositoryService.GetDocument(Item.Engine.EndpointNamePostfix, Node.MyRepositoryId, Attachment.DocumentId);
      if (Document != null)
      {
        // The repository id is stamped onto the document because ViewDocument downloads from
        // Document.MyRepositoryId rather than from the node.
        Document.MyRepositoryId = Node.MyRepositoryId;
        this.ViewDocument(Document, Attachment);
      }
    }

    /// <summary>
    /// The attachment's document, read from the attachment's repository, is viewed with that attachment's target (the
    /// page the file sheet dialog computed for the sheet asked for).
    /// </summary>
    private void ViewDocumentByAttachment(NFAttachment Attachment)
    {
      NFStructureItemViewModel Item = this.InfrastructureClientService.ActiveOpenStructureItemViewModel;
      if (Item == null)
        return;
      NFDocument Document = this.RepositoryService.GetDocument(Item.Engine.EndpointNamePostfix, Attachment.MyRepositoryId, Attachment.DocumentId);
      if (Document != null)
      {
        // Stamped for the same reason as in ViewAttachedDocument: the download in ViewDocument
        // reads the repository from the document.
        Document.MyRepositoryId = Attachment.MyRepositoryId;
        this.ViewDocument(Document, Attachment);
      }
    }

    /// <summary>
    /// Handles the plain view-document event, which brings no attachment. The attachment passed on
    /// is a new one from NFAttachment.GetInstance with the document's project id.
    /// </summary>
    private void ViewDocument(NFDocument Document)
    {
      this.ViewDocument(Document, NFAttachment.GetInstance(Document.MyProjectId));
    }

    /// <summary>
    /// The document is checked out into the active project's workspace (the repository's, unless the project keeps
    /// its files itself), and its main file is handed to the viewer: a PDF to the PDF viewer, any other file by
    /// its kind.
    /// </summary>
    private void ViewDocument(NFDocument Document, NFAttachment Attachment)
    {
      NFStructureItemViewModel Item = this.InfrastructureClientService.ActiveOpenStructureItemViewModel;
      if (Item == null)
        return;
      // Example: a project with FilesInFilesystem true checks out into Project.FileWorkspacePath.
      // Any other project checks out into the repository's FileWorkspacePath.
      var LocalPath = Item.Project.FilesInFilesystem ? Item.Project.FileWorkspacePath : Item.Repository.FileWorkspacePath;
      // A failed download ends the call without a message. The project id passed here is the
      // active item's, not the document's MyProjectId.
      if (!this.DocumentService.Download(Item.Engine.EndpointNamePostfix, Document.MyRepositoryId, Item.Project.Id, Document, LocalPath, true))
        return;

      // Target and source repository both get the document's repository id, and target and source
      // project both get the active project's id.
      var AttachmentInfo = new NFExtendedAttachmentInfo(Document, Attachment)
      {
        EnginePostfix = Item.Engine.EndpointNamePostfix,
        RepositoryGuid = Document.MyRepositoryId,
        SourceRepositoryGuid = Document.MyRepositoryId,
        ProjectGuid = Item.Project.Id,
        SourceProjectGuid = Item.Project.Id,
        Title = Document.Title
      };
      // An empty or blank SourceUri leaves nothing to show, so neither event is published.
      if (string.IsNullOrWhiteSpace(AttachmentInfo.SourceUri))
        return;
      // The comparison ignores case, so a source type of .PDF still goes to the PDF event; every
      // other type goes to the general file event.
      if (AttachmentInfo.SourceType.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))
        this.EventAggregator.GetEvent<NFViewPdfByAttachmentInfoEvent>().Publish(AttachmentInfo);
      else
        this.EventAggregator.GetEvent<NFViewFileByAttachmentInfoEvent>().Publish(AttachmentInfo);
    }

    public override string ToString()
    {
      return base.ToString();
    }

    /// <summary>
    /// The three view fields are set only by Initialize and stay null until it runs. Methods that
    /// use them without a null check need Initialize called first.
    /// </summary>
    private INFViewerView _ViewerView;

    private INFNonGuiPdfViewerView _NonGuiPdfViewerView;

    private NFViewerViewModel _ViewerViewModel;
    public void Initialize()
    {
      // The setting ViewerAsIndependentWindow defaults to true and picks the separate viewer
      // window; false picks the docked pane. Both are used only through INFViewerView.
      if (this.SystemService.GetBoolSetting("ViewerAsIndependentWindow", true))
        this._ViewerView = ServiceLocator.Current.GetInstance<INFViewerWindow>();
      else
        this._ViewerView = ServiceLocator.Current.GetInstance<INFViewerPane>();

      this._NonGuiPdfViewerView = ServiceLocator.Current.GetInstance<INFNonGuiPdfViewerView>();

      this._ViewerViewModel = ServiceLocator.Current.GetInstance<NFViewerViewModel>();
    }
    /// <summary>
    /// Returns false for a missing file, for any extension other than .pdf (compared after
    /// ToLower), and when the non-GUI view reports failure.
    /// </summary>
    public bool CreateXfdf(string Filename)
    {
      if (!ZlpIOHelper.FileExists(Filename))
        return false;

      ZlpFileInfo NewFileInfo = new ZlpFileInfo(Filename);
      NewFileInfo.Refresh();

      if (NewFileInfo.Extension.ToLower() == ".pdf")
      {
        if (this._NonGuiPdfViewerView.CreateXfdf(Filename))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Three kinds of result: -1 for a missing file, 0 for a non-PDF or when Initialize has not set
    /// the non-GUI view, and otherwise the view's own count. A negative value therefore means the
    /// file is missing.
    /// </summary>
    public int GetPageCount(string Filename)
    {
      if (!ZlpIOHelper.FileExists(Filename))
        return -1;

      ZlpFileInfo NewFileInfo = new ZlpFileInfo(Filename);
      NewFileInfo.Refresh();

      if (NewFileInfo.Extension.ToLower() == ".pdf")
      {
        if(this._NonGuiPdfViewerView != null)
          return this._NonGuiPdfViewerView.GetPageCount(Filename);
      }

      return 0;
    }

    /// <summary>
    /// Returns true, meaning nothing needed doing, unless out-of-band mode is active for the
    /// repository, a file name is given, the document has files and its first file is a PDF.
    /// </summary>
    public bool SaveAndRemoveExistingAnnotations(string EngineNamePostfix, Guid RepositoryGuid, NFDocument Document, string Filename)
    {
      if (this.InfrastructureClientService.OutOfBandModeIsActive(RepositoryGuid) == false)
        return true;
      if(String.IsNullOrWhiteSpace(Filename))
        return true;
      if (Document.Files.Count <= 0)
        return true;
      // Only Files[0] decides; a PDF stored in a later slot makes the method return true at once.
      if (Document.Files[0].Extension.ToLower() != ".pdf")
        return true;


      if (this._ViewerViewModel != null)
      {
        // The non-GUI view processes the file only when the viewer shows no file or a different
        // one. Example: if the viewer shows a.pdf and Filename is A.PDF, the names are equal under
        // the case-insensitive compare, so the call returns true without touching the file. The
        // first file's checked-out name is compared the same way.
        if (String.IsNullOrWhiteSpace(this._ViewerViewModel.Filename) ||
          (!this._ViewerViewModel.Filename.Equals(Filename, StringComparison.InvariantCultureIgnoreCase) &&
          !this._ViewerViewModel.Filename.Equals(Document.Files[0].FilenameCheckedOut, StringComparison.InvariantCultureIgnoreCase)))
        {
          if (this._NonGuiPdfViewerView != null)
          {
            Boolean OperationOk = this._NonGuiPdfViewerView.SaveAndRemoveExistingAnnotations(EngineNamePostfix, RepositoryGuid, Document, Filename);

            // A failure is reported to the protocol through NFProtocolCompleteItemEvent with the
            // first file's checked-out name. The false result is still returned below.
            if (OperationOk == false)
            {
              String QualifiedMessage = String.Format(Elvobex.Tools.Strings.NFViewerController_SaveAndRemoveExistingAnnotations_Es_ist_ein_Fehler_beim_Extrahieren_und_Löschen_der_Annotationen_in_der_Datei___0___aufgetreten_, Document.Files[0].FilenameCheckedOut);
              this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(QualifiedMessage);
            }

            // When the shown attachment info has an empty document guid, the viewer model is
            // cleared. BeginInvoke queues this on the UI dispatcher and does not wait for it.
            if (this._ViewerViewModel.ShownAttachmentInfo != null && ((NFAttachmentInfo)this._ViewerViewModel.ShownAttachmentInfo).DocumentGuid == Guid.Empty)
            {
              this.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                { this._ViewerViewModel.Clear(true, false, false); }));
            }

            return OperationOk;
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Result starts true and is set false only when adding sheet numbers or the download fails. A
    /// success returns true inside the try; other paths, such as a null document or one that does
    /// not exist, fall through with Result still true.
    /// </summary>
    public bool AddSheetNumbersAsAnnotations(NFFile File, Int32 FirstSheet = 1)
    {

      var Result = true;

      try
      {
        // The repository's file watcher is switched off around the download, annotation and
        // upload. The finally block switches it back on on every path, including the return inside
        // the try.
        this.RepositoryService.EnableFileWatcher(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                                                                                  this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, false);

        if (File.Document != null)
        {
          // The workspace is chosen as in ViewDocument: the project's workspace when
          // FilesInFilesystem is true, otherwise the repository's.
          var LocalPath = this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.FileWorkspacePath;

          if (this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem == true)
            LocalPath = this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath;

          if (this.DocumentService.Exists(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                                          this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                          this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                          File.Document))
          {
            // Unlike the Exists call above, the download passes Guid.Empty as the project id.
            if (this.DocumentService.Download(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                                              this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                              Guid.Empty, File.Document, LocalPath, true))
            {
              if (this._NonGuiPdfViewerView != null)
              {
                if (this._NonGuiPdfViewerView.AddSheetNumbersAsAnnotations(File, FirstSheet))
                {
                  // Every file with the exact lowercase extension .xfdf is marked ForceUpload
                  // before the upload. This comparison is case-sensitive, unlike the PDF checks in
                  // this class.
                  foreach (NFFile File2 in File.Document.Files)
                  {
                    if (File2.Extension == ".xfdf")
                      File2.ForceUpload = true;
                  }

                  // The upload's result is not inspected; true is returned once the non-GUI view
                  // has added the sheet numbers.
                  this.DocumentService.Upload(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                                                             this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                                             this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                                             File.Document, true, false, "");

                  return true;
                }
                else
                {
                  Result = false;


                  // The message box is queued on the UI dispatcher. The override cursor is cleared
                  // while the box shows and restored afterwards, so the dialog appears with the
                  // normal cursor.
                  this.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                  {


                    var CurrentCursor = Mouse.OverrideCursor;
                    Mouse.OverrideCursor = null;

                    this.InfrastructureClientService.ShowMessageBox(String.Format(Elvobex.Tools.Strings.NFViewerController_AddSheetNumbersAsAnnotations_, File.FilenameCheckedOut), Elvobex.Tools.Strings.NFViewerController_AddSheetNumbersAsAnnotations_Fehler, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                    Mouse.OverrideCursor = CurrentCursor;
                  }));
                }
              }
            }
            else
            {
              // A failed download is reported as a file lock. If the file has no checked-out name,
              // the message has none; otherwise the name is formatted in. Both branches clear the
              // override cursor and do not restore it.
              Result = false;


              if (String.IsNullOrWhiteSpace(File.FilenameCheckedOut))
              {
                this.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                {

                  Mouse.OverrideCursor = null;
                  this.InfrastructureClientService.ShowMessageBox(String.Format(Elvobex.Tools.Strings.NFViewerController_AddSheetNumbersAsAnnotations_2),
                                        Elvobex.Tools.Strings.NFViewerController_AddSheetNumbersAsAnnotations_Dateisperre, NFMessageBoxButton.OK, NFMessageBoxImage.Warning);
                }));
              }
              else
              {
                this.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                {
                  Mouse.OverrideCursor = null;
                  this.InfrastructureClientService.ShowMessageBox(String.Format(Elvobex.Tools.Strings.NFViewerController_AddSheetNumbersAsAnnotations_3, File.FilenameCheckedOut),
                                                                      Elvobex.Tools.Strings.NFViewerController_AddSheetNumbersAsAnnotations_Dateisperre, NFMessageBoxButton.OK, NFMessageBoxImage.Warning);
                }));
              }
            }
          }
        }
      }
      finally
      {
        this.RepositoryService.EnableFileWatcher(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, true);
      }
      return Result;
    }

    /// <summary>
    /// Returns false when the document is missing, has no files or no PDF file, or has no
    /// annotation of the four PDF types that this user may export. Otherwise it writes the XFDF and
    /// returns true.
    /// </summary>
    public bool LoadAnnotationsAsXfdfFile(String EngineNamePostfix, Guid RepositoryGuid, Guid DocumentGuid, Boolean DeleteAnnotations, String XfdfFilename = "")
    {

      var Document = this.RepositoryService.GetDocument(EngineNamePostfix, RepositoryGuid, DocumentGuid);

      if (Document == null)
        return false;

      if (Document.Files.Count == 0)
        return false;

      // The extension is compared in the current culture, ignoring case. Only the first matching
      // PDF file's annotations are exported.
      var PdfFiles = new List<NFFile>(Document.Files.Where(f => f.Extension.Equals(".pdf", StringComparison.CurrentCultureIgnoreCase)));

      if (PdfFiles.Any() == false)
        return false;

      var PdfFile = PdfFiles.First();

      // The executing user's name decides which private annotations are exported, as the check
      // below shows.
      var LoginName = NFSystemTools.GetExecutingUsername();

      // All elements built here are in the XFDF namespace. The f element's href is the PDF's name
      // plus extension; ids carries the file id as original and a fresh guid as modified, so each
      // export gets a new modified id.
      XNamespace XamlNamespace = "http://ns.adobe.com/xfdf/";

      XDocument XDoc = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), new XElement(XamlNamespace + "xfdf",
                                                                              new XAttribute(System.Xml.Linq.XNamespace.Xml + "space", "preserve"),
                                                                              new XElement(XamlNamespace + "f", new XAttribute("href", PdfFile.Name + PdfFile.Extension)),
                                                                              new XElement(XamlNamespace + "ids",
                                                                                                          new XAttribute("original", PdfFile.Id),
                                                                                                          new XAttribute("modified", Guid.NewGuid()))));
      var AnnotsElement = new XElement(XamlNamespace + "annots");

      Boolean AnnotationFound = false;

      // Ids of the exported records are collected so that they can be deleted after the file is
      // saved, when DeleteAnnotations is set.
      var NfAnnotationMap = new List<Guid>();

      foreach (NFAnnotation Annotation in PdfFile.Annotations)
      {
        if (Annotation.LogicalType == (Int32)NFAnnotationType.FreePublicPdfAnnotations ||
           Annotation.LogicalType == (Int32)NFAnnotationType.FreePrivatePdfAnnotations ||
           Annotation.LogicalType == (Int32)NFAnnotationType.AttachmentMarkingPdfAnnotations ||
           Annotation.LogicalType == (Int32)NFAnnotationType.SheetNumberPdfAnnotations)
        {
          // A private annotation from another user is skipped, also when annotations are being
          // deleted: it is neither exported nor deleted, so it stays that user's.
          if (Annotation.LogicalType == (Int32)NFAnnotationType.FreePrivatePdfAnnotations) //Falls die Annotation PivateFree ist, ist sie bei Falschen Login eine Sicht
          {
            if (!Annotation.Name.Equals(LoginName, StringComparison.CurrentCultureIgnoreCase))
              continue;
          }
          // The found flag and the id are recorded before parsing. A record whose content fails to
          // parse therefore still counts as found and is still deleted when DeleteAnnotations is
          // set.
          AnnotationFound = true;

          NfAnnotationMap.Add(Annotation.Id);

          try
          {

            // ContentText is an XML fragment whose child elements are the annotation elements, the
            // form SaveAnnotations stores with its annots wrapper. Each child is copied under the
            // new annots element; a parse error is swallowed, so that record adds nothing.
            var NewAnnotationsElements = XElement.Parse(Annotation.ContentText, LoadOptions.None);

            foreach (XElement AnnotationElement in NewAnnotationsElements.Elements())
            {


              AnnotsElement.Add(AnnotationElement);
            }
          }
          catch
          {
          }
        }
      }

      if (!AnnotationFound)
        return false;

      // The annots element is added after f and ids, so it comes last under the root.
      XDoc.Root.Add(AnnotsElement);

      try
      {
        // Without a file name, the export goes to one fixed name in the temp directory, so each
        // such export replaces the previous one. A failed delete is ignored, and the Save below
        // then overwrites the file or throws.
        ZlpIOHelper.DeleteFile(String.IsNullOrWhiteSpace(XfdfFilename) ? ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "$Nf7Temp.xfdf") : XfdfFilename);
      }
      catch
      {
        //Hingen noch im Viewer...
      }
      // DisableFormatting writes the XML without indentation, and OmitDuplicateNamespaces drops
      // repeated namespace declarations on the copied elements.
      XDoc.Save(String.IsNullOrWhiteSpace(XfdfFilename) ? ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "$Nf7Temp.xfdf") : XfdfFilename, SaveOptions.DisableFormatting | SaveOptions.OmitDuplicateNamespaces);

      // Stored records are deleted only after the save has returned, so a save that throws leaves
      // them in place.
      if ((DeleteAnnotations) && (NfAnnotationMap.Any()))
      {
        this.RepositoryService.DeleteAnnotations(EngineNamePostfix, RepositoryGuid, NfAnnotationMap);
      }
      return true;
    }

    /// <summary>
    /// Replaces the stored annotations of the document's first PDF with those in the XFDF file. The
    /// file is checked first, then the old records are deleted, then the elements are regrouped
    /// into at most four new records and saved. It returns true only when that save reports Ok.
    /// </summary>
    public Boolean SaveAnnotations(String XfdfFilename, String EngineNamePostfix, Guid RepositoryGuid, Guid DocumentGuid, Boolean DeleteXfdfFile = true)
    {

      if (String.IsNullOrWhiteSpace(XfdfFilename))
        return false;

      if(!ZlpIOHelper.FileExists(XfdfFilename))
        return false;

      if (DocumentGuid == Guid.Empty)
        return false;

      if (this.InfrastructureClientService.ActiveOpenStructureItemViewModel == null)
        return false;

      // The setting PdfEditorFreeAnnotationsPrivate defaults to true. With it on and a login name
      // present, elements without a known prefix become this user's private annotations; otherwise
      // they become public.
      var FreePrivateAnnotations = this.SystemService.GetBoolSetting("PdfEditorFreeAnnotationsPrivate", true);
      var LoginName = NFSystemTools.GetExecutingUsername();

      XDocument XDoc = null;

      try
      {
        XDoc = XDocument.Load(XfdfFilename);
      }
      catch (Exception)
      {
        return false;
      }

      var XamlNamespace = XNamespace.Get("http://ns.adobe.com/xfdf/");

      if (XDoc.Root == null)
        return false;

      var annots = XDoc.Root.Element(XamlNamespace + "annots");

      // An XFDF without its root or annots element returns false before any stored annotation is
      // removed.
      if (annots == null)
        return false;

      var Document = this.RepositoryService.GetDocument(EngineNamePostfix, RepositoryGuid, DocumentGuid);

      if (Document == null)
        return false;

      // Here the PDF is found by FilenameSource ending in .pdf after ToLower, rather than by
      // Extension as in LoadAnnotationsAsXfdfFile.
      var PdfFiles = new List<NFFile>(Document.Files.Where(f => f.FilenameSource.ToLower().EndsWith(".pdf")));

      if (PdfFiles.Any() == false)
        return false;

      var PdfFile = PdfFiles.First();

      var NfAnnotationMap = new List<Guid>();

      // ToList takes a copy because RemoveAnnotation changes the collection during the loop. Every
      // record is removed except other users' private ones; those stay on the file and are saved
      // again below together with the new records.
      foreach (NFAnnotation Annotation in PdfFile.Annotations.ToList())
      {
        if (Annotation.LogicalType == (Int32)NFAnnotationType.FreePrivatePdfAnnotations)
        {
          if (Annotation.Name.Equals(LoginName, StringComparison.InvariantCultureIgnoreCase))
          {
            NfAnnotationMap.Add(Annotation.Id);
            PdfFile.RemoveAnnotation(Annotation);
          }
        }
        else
        {
          NfAnnotationMap.Add(Annotation.Id);

          PdfFile.RemoveAnnotation(Annotation);
          continue;
        }
      }

      // The repository delete runs before any new record exists. If it fails, false is returned
      // with the file's annotation list already emptied and nothing new saved.
      if (NfAnnotationMap.Any())
      {
        //Nicht zwingend notwendig...
        var DeleteOperationResult = this.RepositoryService.DeleteAnnotations(EngineNamePostfix, RepositoryGuid, NfAnnotationMap);

        if (!DeleteOperationResult)
        {
          return false;
        }
      }

      var sheetNumberAnnotationMap = new List<XElement>();
      var attachmentMarkingAnnotationMap = new List<XElement>();
      var freePublicAnnotationMap = new List<XElement>();
      var freePrivateAnnotationMap = new List<XElement>();

      // Each element goes to one of four groups by the prefix of its name attribute, and names
      // that already carry a known prefix are kept. Example: with the private setting on and a
      // login name, the name a1 becomes $NFFreePrivateAnnotation__a1 and joins the private group.
      // An element without a name gets the prefix plus a new guid.
      foreach (var Annotation in annots.Elements())
      {
        var annotationName = Annotation.Attribute("name");

        if (annotationName != null)
        {

          if (annotationName.Value.StartsWith("$NFSheetNumberAnnotation"))
          {
            sheetNumberAnnotationMap.Add(Annotation);
            continue;
          }
          if (annotationName.Value.StartsWith("$NFAttachmentMarkingAnnotation"))
          {
            attachmentMarkingAnnotationMap.Add(Annotation);
            continue;
          }
          if (annotationName.Value.StartsWith("$NFFreePublicAnnotation"))
          {
            freePublicAnnotationMap.Add(Annotation);
            continue;
          }
          if (annotationName.Value.StartsWith("$NFFreePrivateAnnotation"))
          {
            freePrivateAnnotationMap.Add(Annotation);
            continue;
          }
          if (FreePrivateAnnotations && !String.IsNullOrWhiteSpace(LoginName))
          {
            Annotation.SetAttributeValue("name", "$NFFreePrivateAnnotation__" + annotationName.Value);
            freePrivateAnnotationMap.Add(Annotation);
          }
          else
          {
            Annotation.SetAttributeValue("name", "$NFFreePublicAnnotation__" + annotationName.Value);
            freePublicAnnotationMap.Add(Annotation);
          }
          continue;
        }

        if (FreePrivateAnnotations && !String.IsNullOrWhiteSpace(LoginName))
        {
          Annotation.SetAttributeValue("name", "$NFFreePrivateAnnotation__" + Guid.NewGuid().ToString());
          freePrivateAnnotationMap.Add(Annotation);
        }
        else
        {
          Annotation.SetAttributeValue("name", "$NFFreePublicAnnotation__" + Guid.NewGuid().ToString());
          freePublicAnnotationMap.Add(Annotation);
        }

      }

      Boolean AnnotationFound = false;

      // Each non-empty group becomes one new record from GetInstance(Guid.Empty). Its elements are
      // wrapped in an annots element without a namespace and stored as text/xml.
      if (sheetNumberAnnotationMap.Any())
      {
        var attachmentMarkingsElement = new XElement("annots", sheetNumberAnnotationMap.Select(a => a));
        var SheetNumberAnnotation = NFAnnotation.GetInstance(Guid.Empty);
        SheetNumberAnnotation.LogicalType = (Int32)NFAnnotationType.SheetNumberPdfAnnotations; //Type
        SheetNumberAnnotation.ContentText = attachmentMarkingsElement.ToString(SaveOptions.DisableFormatting | SaveOptions.OmitDuplicateNamespaces);
        SheetNumberAnnotation.ContentTextMimeFormat = "text/xml";
        SheetNumberAnnotation.SourceMimeFormat = "text/xml";

        PdfFile.AddAnnotation(SheetNumberAnnotation);

        AnnotationFound = true;
      }

      if (attachmentMarkingAnnotationMap.Any())
      {
        var attachmentMarkingsElement = new XElement("annots", attachmentMarkingAnnotationMap.Select(a => a));
        var AttachmentMarkingsAnnotation = NFAnnotation.GetInstance(Guid.Empty);
        AttachmentMarkingsAnnotation.LogicalType = (Int32)NFAnnotationType.AttachmentMarkingPdfAnnotations; //Type
        AttachmentMarkingsAnnotation.ContentText = attachmentMarkingsElement.ToString(SaveOptions.DisableFormatting | SaveOptions.OmitDuplicateNamespaces);
        AttachmentMarkingsAnnotation.ContentTextMimeFormat = "text/xml";
        AttachmentMarkingsAnnotation.SourceMimeFormat = "text/xml";

        PdfFile.AddAnnotation(AttachmentMarkingsAnnotation);

        AnnotationFound = true;
      }

      if (freePublicAnnotationMap.Any())
      {
        var freePublicAnnotationElement = new XElement("annots", freePublicAnnotationMap.Select(a => a));
        var FreePublicAnnotation = NFAnnotation.GetInstance(Guid.Empty);
        FreePublicAnnotation.LogicalType = (Int32)NFAnnotationType.FreePublicPdfAnnotations;
        FreePublicAnnotation.ContentText = freePublicAnnotationElement.ToString(SaveOptions.DisableFormatting | SaveOptions.OmitDuplicateNamespaces);
        FreePublicAnnotation.ContentTextMimeFormat = "text/xml";
        FreePublicAnnotation.SourceMimeFormat = "text/xml";

        PdfFile.AddAnnotation(FreePublicAnnotation);

        AnnotationFound = true;
      }

      if (freePrivateAnnotationMap.Any())
      {
        var freePrivateAnnotationElement = new XElement("annots", freePrivateAnnotationMap.Select(a => a));
        var FreePrivateAnnotation = NFAnnotation.GetInstance(Guid.Empty);
        FreePrivateAnnotation.LogicalType = (Int32)NFAnnotationType.FreePrivatePdfAnnotations;
        FreePrivateAnnotation.ContentText = freePrivateAnnotationElement.ToString(SaveOptions.DisableFormatting | SaveOptions.OmitDuplicateNamespaces);
        FreePrivateAnnotation.ContentTextMimeFormat = "text/xml";
        FreePrivateAnnotation.SourceMimeFormat = "text/xml";

        // Only the private record carries the login name. The removal loop above and
        // LoadAnnotationsAsXfdfFile compare this name to tell whose record it is.
        FreePrivateAnnotation.Name = LoginName;

        PdfFile.AddAnnotation(FreePrivateAnnotation);

        AnnotationFound = true;
      }

      // An annots element without children fills no group. False is then returned after the old
      // records were already deleted and removed from the file.
      if (!AnnotationFound)
        return false;

      var OperationReturn = NFSaveResult.Ok;

      // PdfFile.Annotations is saved as a whole: the kept private records of other users go
      // together with the new ones.
      if (PdfFile.Annotations.Any())
      {
        OperationReturn = this.RepositoryService.SaveAnnotations(EngineNamePostfix, RepositoryGuid, PdfFile.Annotations, false);
      }

      if (DeleteXfdfFile)
      {
        // The XFDF delete is retried every 100 ms while it throws. TimeOut must pass 15000, so
        // false comes after 151 failed attempts, even though the annotations were already saved.
        var TimeOut = 0;
        while (true)
        {
          try
          {
            ZlpIOHelper.DeleteFile(XfdfFilename);
          }
          catch (Exception)
          {
            System.Threading.Thread.Sleep(100);
            TimeOut += 100;
            if (TimeOut > 15000)
              return false;
            continue;
          }
          break;
        }
      }
      // Only a save result of NFSaveResult.Ok gives true.
      return (OperationReturn == NFSaveResult.Ok);
    }

    /// <summary>
    /// This and the remaining page methods pass straight to the non-GUI view and return its result.
    /// They need Initialize to have set that view.
    /// </summary>
    public bool AddSourceAnnotations(String Filename, Dictionary<int, Tuple<string, string, int>> OriginFilenamePageMap)
    {
      return this._NonGuiPdfViewerView.AddSourceAnnotations(Filename, OriginFilenamePageMap);
    }

    public bool AddOriginPaginationAnnotations(string Filename, Dictionary<int, IList<XElement>> PaginationAnnotationMap)
    {
      return this._NonGuiPdfViewerView.AddOriginPaginationAnnotations(Filename, PaginationAnnotationMap);
    }

    public void CreateNewBlankPdfDocument(string Filename)
    {
      this._NonGuiPdfViewerView.CreateNewBlankDocument(Filename);
    }

    public bool ExtractPdfDocumentPages(string SourceFilename, string TargetFilename, string Range)
    {
      return this._NonGuiPdfViewerView.ExtractDocumentPages(SourceFilename, TargetFilename, Range);
    }

    /// <summary>
    /// InsertBefore defaults to -1 and is passed on unchanged, as is BlankDocument.
    /// </summary>
    public bool InsertPdfDocumentPages(string FromFilename, string IntoFilename, string Range, int InsertBefore = -1, bool BlankDocument = false)
    {
      return this._NonGuiPdfViewerView.InsertDocumentPages(FromFilename, IntoFilename, Range, InsertBefore, BlankDocument);
    }

    public bool InsertPdfBitmapPage(string FromFilename, string IntoFilename, int InsertBefore = -1, bool AutoLandscape = false, bool BlankDocument = false)
    {
      return this._NonGuiPdfViewerView.InsertPdfBitmapPage(FromFilename, IntoFilename, InsertBefore, AutoLandscape, BlankDocument);
    }
  }
}
