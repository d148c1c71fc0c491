/*
 * Drives project export, import and migration for the WPF client. Event-aggregator messages open
 * wizards or call Export and Import, which gather settings and confirmations on the UI thread,
 * fill ExportDefinition or ImportDefinition and start one of three BackgroundWorkers. Each worker
 * hands its definition to the export, import or migration manager. Each RunWorkerCompleted handler
 * logs duration and outcome, clears the busy indicator, shows dialogs and updates the open project
 * tree. One stopwatch and the stored import target nodes are shared across runs, so a completion
 * refers to the most recently started operation. CreateMergedPdf separately builds one PDF from
 * pages attached to list items.
 */
using Aspose.Email;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Client.Core;
using Elvobex.Client.Core.Configurations;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using SimpleInjector;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using ZetaLongPaths;
using ZetaLongPaths.Native;
using IoCContainer = Elvobex.Client.Core.IoCContainer;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
  /// <summary>
  /// MEF exports this class under INFExportImportController with a Shared creation policy, so a
  /// container hands every importer the same instance. Every importer therefore also shares its
  /// three workers and its event subscriptions.
  /// </summary>
  [Export(typeof(INFExportImportController))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public sealed class NFExportImportController : NFController, INFExportImportController
  {
    #region private fields

    /// <summary>
    /// Guards Dispose so the event unsubscription happens at most once. It is set on every call,
    /// including a first call with disposing false, after which a later Dispose(true) no longer
    /// unsubscribes.
    /// </summary>
    private bool _Disposed;

    #endregion       

    #region Constructor / Destructor...
    
    /// <summary>
    /// MEF sets the [Import] properties only after the constructor returns, so the constructor must
    /// not use ExportManager, ImportManager or MigrationManager. The services it stores come from
    /// the Prism service locator and the SimpleInjector container instead. The three workers are
    /// wired to their handlers once here, and subscriptions start immediately.
    /// </summary>
    public NFExportImportController()
    {
      this.ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
      this.CommandManager = ServiceLocator.Current.GetInstance<INFCommandManager>();
      this.ViewerController = ServiceLocator.Current.GetInstance<INFViewerController>();
      this.RichTextManager = ServiceLocator.Current.GetInstance<INFRichTextManager>();

      // ProjectTreeManager is the only collaborator taken from the SimpleInjector container. The
      // completion handlers use it to load project managers by project Guid, repository Guid and
      // engine postfix.
      this.ProjectTreeManager = IoCContainer.SimpleInjectorContainerHelper.Container.GetInstance<Elvobex.Client.Core.DomainManagers.IRepositoryManager>();

      // BackgroundWorker for export
      this.ExportWorker = new BackgroundWorker();
      // Reporting and cancellation are switched on because the worker object itself is later
      // handed to ExportManager.Initialize. Cancellation from the UI goes through
      // ExportManager.Cancel in AbortAllBackgroundOperations, not through CancelAsync.
      this.ExportWorker.WorkerReportsProgress = true;
      this.ExportWorker.WorkerSupportsCancellation = true;
      // Handlers are attached to this worker instance only. A different BackgroundWorker assigned
      // later to the public ExportWorker property would have no DoWork or completion handlers. The
      // same holds for the import and migration workers below.
      this.ExportWorker.DoWork += new DoWorkEventHandler(ExportWorker_DoWork);
      this.ExportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ExportWorker_RunWorkerCompleted);
      this.ExportWorker.ProgressChanged += new ProgressChangedEventHandler(ExportWorker_ProgressChanged);

      // BackgroundWorker for import
      this.ImportWorker = new BackgroundWorker();
      // ImportWorker_DoWork gives this worker to ImportManager.Initialize. ExportWorker_DoWork
      // does the same when an export to a repository runs its follow-up import.
      this.ImportWorker.WorkerReportsProgress = true;
      this.ImportWorker.WorkerSupportsCancellation = true;
      this.ImportWorker.DoWork += new DoWorkEventHandler(ImportWorker_DoWork);
      this.ImportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ImportWorker_RunWorkerCompleted);
      this.ImportWorker.ProgressChanged += new ProgressChangedEventHandler(ImportWorker_ProgressChanged);

      // BackgroundWorker for migration
      this.MigrationWorker = new BackgroundWorker();
      // Only Import starts this worker, and only for ImportSource Nf5. Its DoWork calls
      // MigrationManager.MigrateFromPreVersion6 instead of the import manager.
      this.MigrationWorker.WorkerReportsProgress = true;
      this.MigrationWorker.WorkerSupportsCancellation = true;
      this.MigrationWorker.DoWork += new DoWorkEventHandler(MigrationWorker_DoWork);
      this.MigrationWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(MigrationWorker_RunWorkerCompleted);
      this.MigrationWorker.ProgressChanged += new ProgressChangedEventHandler(MigrationWorker_ProgressChanged);
            
      // Event subscriptions...
      this.SubscribeToEvents();
    }

    /// <summary>
    /// Unsubscription runs only on the first call and only when disposing is true. The base class
    /// Dispose is reached on every call, repeated ones included.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (!_Disposed)
      {
        if (disposing)
        {
          // Event subscriptions...
          this.UnsubscribeFromEvents();
        }
      }
      _Disposed = true;

      base.Dispose(disposing);
    } 

    #endregion

    #region private properties

    /// <summary>
    /// One stopwatch serves all three workers. Export and Import restart it just before starting a
    /// worker, and each completion handler stops it and logs hours, minutes and seconds. The logged
    /// duration therefore counts from the latest restart, whichever operation made it.
    /// </summary>
    private Stopwatch _StopWatch = new Stopwatch();
    /// <summary>
    /// Import stores its three optional target arguments here, and ImportWorker_RunWorkerCompleted
    /// passes them to ConcurrencyItemBag.UpdateRowVersion. They keep their values until the next
    /// Import call, and ExecuteImport resets all three to null.
    /// </summary>
    private NFProject _TargetProject;
    private NFStructureNode _TargetStructureNode;
    private NFNode _TargetStructureNodeParent;

    #endregion

    #region MEF Imports / Exports...

    [Import]
    public System.ComponentModel.Composition.Hosting.CompositionContainer MefContainer { get; set; }

    /// <summary>
    /// The three manager imports do the actual work on worker threads. Each is initialized with a
    /// repository and a worker inside the matching DoWork handler before its main method runs.
    /// Their Cancel methods are what AbortAllBackgroundOperations uses.
    /// </summary>
    [Import]
    public Elvobex.Presentation.WPF.Infrastructure.INFExportManager ExportManager { get; set; }

    [Import]
    public Elvobex.Presentation.WPF.Infrastructure.INFImportManager ImportManager { get; set; }

    [Import]
    public INFMigrationManager MigrationManager { get; set; }

    #endregion

    #region INFExportImportController implementation...

    /// <summary>
    /// ProjectController, CommandManager and ViewerController have private setters and are fixed by
    /// the constructor. RichTextManager and ProjectTreeManager can be replaced through their public
    /// setters.
    /// </summary>
    public Elvobex.Presentation.WPF.Infrastructure.INFProjectController ProjectController { get; private set; }

    public Elvobex.Presentation.WPF.Infrastructure.INFCommandManager CommandManager { get; private set; }

    public Elvobex.Presentation.WPF.Infrastructure.INFViewerController ViewerController { get; private set; }

    public Elvobex.Presentation.WPF.Infrastructure.INFRichTextManager RichTextManager { get; set; }

    public Elvobex.Client.Core.DomainManagers.IRepositoryManager ProjectTreeManager { get; set; }

    /// <summary>
    /// Holds the definition of the most recent export; ShowExportWizard and Export overwrite it.
    /// ExportWorker_RunWorkerCompleted reads both this property and the definition carried in the
    /// result. Replacing it before a running export completes changes what that handler sees.
    /// </summary>
    public NFExportDefinition ExportDefinition { get; set; }

    /// <summary>
    /// Holds the definition of the most recent import or migration. The import and migration
    /// completion handlers take Silent, SuppressMsgDialogs, OpenProject, DeleteSourceAfterImport
    /// and ExitAfterImport from here, not from the result.
    /// </summary>
    public NFImportDefinition ImportDefinition { get; set; }

    public System.ComponentModel.BackgroundWorker ExportWorker { get; set; }

    public System.ComponentModel.BackgroundWorker ImportWorker { get; set; }

    public System.ComponentModel.BackgroundWorker MigrationWorker { get; set; }

    #endregion

    #region event handlers...

    /// <summary>
    /// Stores the definition, then asks the region manager to show the export wizard view in
    /// ModalSizableDialogRegion. Nothing is exported here.
    /// </summary>
    void ShowExportWizard(NFExportDefinition ExportDef)
    {
      this.ExportDefinition = ExportDef;
      this.RegionManager.RequestNavigate("ModalSizableDialogRegion", new Uri("/NFExportWizardViewUserControlNew", UriKind.Relative));
    }

    /// <summary>
    /// Counterpart of ShowExportWizard for imports: the definition is stored before navigation to
    /// the import wizard view in the same modal region.
    /// </summary>
    void ShowImportWizard(NFImportDefinition ImportDef)
    {
      this.ImportDefinition = ImportDef;
      this.RegionManager.RequestNavigate("ModalSizableDialogRegion", new Uri("/NFImportWizardViewUserControl", UriKind.Relative));
    }

    /// <summary>
    /// Starts an import without target nodes. This clears any targets left by an earlier Import
    /// call, and the row-version updates after a child or sibling import receive null for all
    /// three.
    /// </summary>
    void ExecuteImport(NFImportDefinition ImportDef)
    {
      this.Import(ImportDef, null, null, null);
    }

    /// <summary>
    /// An empty repository list and Guid.Empty mean that for ElvobexNewProject no target
    /// repository matches, so TargetUri stays as it came in.
    /// </summary>
    void ExecuteExport(NFExportDefinition ExportDef)
    {
      this.Export(ExportDef, new NFObservableCollection<NFRepository>(), Guid.Empty);
    }

    /// <summary>
    /// Subscribed with ThreadOption.BackgroundThread, so this runs off the UI thread. Each busy
    /// worker is stopped through its manager's Cancel, and idle workers are skipped, so the call
    /// does nothing when no operation runs.
    /// </summary>
    void AbortAllBackgroundOperations(bool AbortImmediate)
    {
      if (this.ExportWorker.IsBusy)
      {
        this.ExportManager.Cancel();
      }

      if (this.ImportWorker.IsBusy)
      {
        this.ImportManager.Cancel();
      }

      if (this.MigrationWorker.IsBusy)
      {
        this.MigrationManager.Cancel();
      }
    }

    #endregion

    #region private methods...

    /// <summary>
    /// Collects the pagination entries for one page of a PDF file. Only annotations of type
    /// SheetNumberPdfAnnotations are read; their ContentText is parsed as XML. A child element is
    /// returned when its page attribute is an integer one lower than PageNumber, so PageNumber 3
    /// selects children with page="2". Missing or non-numeric attributes are skipped. Content that
    /// is not well-formed XML drops that whole annotation without error. No match gives an empty
    /// list.
    /// </summary>
    IList<XElement> GetPaginationAnnotationXElements(NFFile PdfFile, int PageNumber)
    {
      var Result = new List<XElement>();
      foreach (var Anno in PdfFile.Annotations)
      {
        if (Anno.LogicalType == (int)NFAnnotationType.SheetNumberPdfAnnotations)
        {
          try
          {
            var Xml = XElement.Parse(Anno.ContentText, LoadOptions.None);
            foreach (var Item in Xml.Elements())
            {
              var AttibuteValue = Item.Attribute("page");
              if (AttibuteValue != null)
              {
                int PageNumVal = 0;
                if (int.TryParse(AttibuteValue.Value, out PageNumVal))
                {
                  if (PageNumVal == (PageNumber - 1))
                  {
                    Result.Add(Item);
                  }
                }
              }
            }
          }
          catch
          {
          }
        }
      }
      return Result;
    }

    #endregion

    #region INFExportImportController implementation...

    /// <summary>
    /// Empty; the constructor already wires the workers and subscriptions, so nothing has to be
    /// called before Export or Import.
    /// </summary>
    public void Initialize()
    {
    }

    /// <summary>
    /// Prepares an export on the UI thread and starts ExportWorker. It fills text-document
    /// settings, widens a node root to its whole project when ExportProject is set, and asks before
    /// overwriting an existing memo. It then picks TargetUri through a save dialog or the chosen
    /// repository. Every path returns true, including a cancelled dialog or confirmation, so the
    /// result does not tell whether an export started. ExportWorker must be idle: RunWorkerAsync
    /// throws InvalidOperationException on a busy worker.
    /// </summary>
    public bool Export(NFExportDefinition ExportDef, NFObservableCollection<NFRepository> TargetRepositories, Guid SelectedTargetRepositoryId)
    {
      this.ExportDefinition = ExportDef;

      if (this.ExportDefinition.ExportTarget == NFExportTarget.TextDocument)
      {
        // Text-document settings are reread from SystemService on every export. The template
        // filename defaults to an empty string and the heading prefix to a resource string.
        this.ExportDefinition.DocxHeadingStylePrefix = this.SystemService.GetStringSetting("DocxExportHeadingStylePrefix", Elvobex.Tools.Strings.NFExportImportController_Export_berschrift);
        this.ExportDefinition.DocxTemplateFilename = this.SystemService.GetStringSetting("DocxExportTemplateFilename", "");
      }             

      // A structure-node root is replaced by the project of the active open structure item, taking
      // its Id and Title. This step needs an open project.
      if (this.ExportDefinition.ExportProject && this.ExportDefinition.SourceRootType == NFDomainObjectType.StructureNode)
      {
        this.ExportDefinition.SourceRootType = NFDomainObjectType.Project;
        this.ExportDefinition.SourceRootGuidList = new List<Guid>() { this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id };
        this.ExportDefinition.SourceRootTitle = this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Title;
      }

      // Writing a text document into the selected node's memo replaces existing rich text in the
      // completion handler. The user is asked first when the selected project or structure node
      // already has a memo with visible text. Cancel, which is also the default, ends here before
      // anything has changed.
      if (this.ExportDefinition.ExportTarget == NFExportTarget.TextDocument && this.ExportDefinition.ExportTextDocumentTarget == NFExportTextDocumentTarget.Project && this.ExportDefinition.ExportTextDocumentToProjectType == NFExportTextDocumentToProjectType.ContextStructureNode)
      {
        var Node = this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode();
        if(Node is NFProject)
        {
          var Annotation = ((NFProject)Node).Annotations.FirstOrDefault(n => n.ContentTextMimeFormat == "application/nfrtf" && !string.IsNullOrWhiteSpace(n.ContentText));
          // The memo counts as non-empty only when its plain-text conversion through
          // RichTextManager is non-blank, so a memo holding formatting without text causes no
          // prompt. Only the first annotation in application/nfrtf format with non-blank content
          // is checked.
          if (Annotation != null && !string.IsNullOrWhiteSpace(RichTextManager.ConvertTextFormatAsText("application/nfrtf", "text/plain", Annotation.ContentText)))
          {
            if (InfrastructureClientService.ShowMessageBox(Elvobex.Tools.Strings._B4ECA569_23B1_4F1D_9AE8_FD93A322E4C6, Elvobex.Tools.Strings.NFExportImportController_Export_Elvobex, NFMessageBoxButton.OKCancel, NFMessageBoxImage.Question, NFMessageBoxResult.Cancel) == NFMessageBoxResult.Cancel)
            {
              return true;
            }
          }           
        }
        else if (Node is NFStructureNode)
        {
          var Annotation = ((NFStructureNode)Node).Annotations.FirstOrDefault(n => n.ContentTextMimeFormat == "application/nfrtf" && !string.IsNullOrWhiteSpace(n.ContentText));
          if (Annotation != null && !string.IsNullOrWhiteSpace(RichTextManager.ConvertTextFormatAsText("application/nfrtf", "text/plain", Annotation.ContentText)))
          {
            if (InfrastructureClientService.ShowMessageBox(Elvobex.Tools.Strings._B4ECA569_23B1_4F1D_9AE8_FD93A322E4C6, Elvobex.Tools.Strings.NFExportImportController_Export_Elvobex, NFMessageBoxButton.OKCancel, NFMessageBoxImage.Question, NFMessageBoxResult.Cancel) == NFMessageBoxResult.Cancel)
            {
              return true;
            }
          }
        }
      }

      // The condition reads ExportTextDocumentTarget for every export target, so Nfx, Html and Pdf
      // exports also need it to be NewFile to get a save dialog. Repository exports skip the
      // dialog and take TargetUri from the selected repository instead.
      if (this.ExportDefinition.ExportTextDocumentTarget == NFExportTextDocumentTarget.NewFile)
      {
        if (this.ExportDefinition.ExportTarget != NFExportTarget.Repository)
        {          
          // Each file target remembers its last folder in its own setting: ExportDocxPath,
          // ExportNfxPath, ExportHtmlPath or ExportPdfPath. A folder that no longer exists falls
          // back to the user's Personal folder. Any other target gets no initial folder and an
          // all-files filter.
          string InitDir = "";
          string Filter = "";

          if (this.ExportDefinition.ExportTarget == NFExportTarget.TextDocument)
          {
            InitDir = this.SystemService.GetStringSetting("ExportDocxPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            if (!ZlpIOHelper.DirectoryExists(InitDir))
            {
              InitDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            Filter = Elvobex.Tools.Strings._06ECA569_23B1_4F1D_9AE8_FD93A322E4CA;
          }
          else if (this.ExportDefinition.ExportTarget == NFExportTarget.Nfx)
          {
            InitDir = this.SystemService.GetStringSetting("ExportNfxPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            if (!ZlpIOHelper.DirectoryExists(InitDir))
            {
              InitDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            Filter = Elvobex.Tools.Strings.NFExportImportController_Export_Elvobex_Export____nfx____nfx;
          }
          else if (this.ExportDefinition.ExportTarget == NFExportTarget.Html)
          {
            InitDir = this.SystemService.GetStringSetting("ExportHtmlPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            if (!ZlpIOHelper.DirectoryExists(InitDir))
            {
              InitDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            Filter = Elvobex.Tools.Strings.NFExportImportController_Export_HTML____html____html_HTML____htm____htm;
          }
          else if (this.ExportDefinition.ExportTarget == NFExportTarget.Pdf)
          {
            InitDir = this.SystemService.GetStringSetting("ExportPdfPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            if (!ZlpIOHelper.DirectoryExists(InitDir))
            {
              InitDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            Filter = Elvobex.Tools.Strings.NFExportImportController_Export_PDF____pdf____pdf;
          }
          else
          {
            Filter = "(*.*)|*.*";
          }

          // FilterIndex comes from one setting shared by all targets, with a default of 1. The
          // suggested file name is the source root title made file-system compatible.
          // RestoreDirectory puts the process's current directory back after the dialog closes,
          // and OverwritePrompt asks before an existing file is replaced.
          System.Windows.Forms.SaveFileDialog FileDialog = new System.Windows.Forms.SaveFileDialog()
          {
            Title = Elvobex.Tools.Strings.NFExportImportController_Export_Zieldatei_speichern_unter,
            InitialDirectory = InitDir,
            Filter = Filter,
            FilterIndex = this.SystemService.GetIntSetting("ExportTextDocumentFilterIndex", 1),
            FileName = NFSystemTools.MakeStringFileSystemCompatible(ExportDefinition.SourceRootTitle, false, 0),
            RestoreDirectory = true,
            OverwritePrompt = true
          };

          // On OK the chosen path becomes TargetUri, and its folder is stored under the target's
          // setting so the next dialog opens there. Any other dialog result returns without
          // starting the worker.
          if (FileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
          {
            this.ExportDefinition.TargetUri = FileDialog.FileName;

            switch (this.ExportDefinition.ExportTarget)
            {
              case NFExportTarget.TextDocument:
                this.SystemService.SaveSetting("ExportDocxPath", new ZlpFileInfo(this.ExportDefinition.TargetUri).DirectoryName);
                break;
              case NFExportTarget.Html:
                this.SystemService.SaveSetting("ExportHtmlPath", new ZlpFileInfo(this.ExportDefinition.TargetUri).DirectoryName);
                break;
              case NFExportTarget.Nfx:
                this.SystemService.SaveSetting("ExportNfxPath", new ZlpFileInfo(this.ExportDefinition.TargetUri).DirectoryName);
                break;
              case NFExportTarget.Pdf:
                this.SystemService.SaveSetting("ExportPdfPath", new ZlpFileInfo(this.ExportDefinition.TargetUri).DirectoryName);
                break;
            }

            // The filter index is saved for every target. The index chosen in a PDF export is
            // therefore also the starting index of the next Docx dialog.
            this.SystemService.SaveSetting("ExportTextDocumentFilterIndex", FileDialog.FilterIndex);
          }
          else
          {
            return true;
          }
        }
        else
        {
          // SelectedTargetRepositoryId picks the repository, and its ProjectFilesBasePath becomes
          // TargetUri. ExportWorker_DoWork keeps that path as the parent folder for
          // file-system-stored project files.
          var TargetRepository = TargetRepositories.FirstOrDefault(R =>R.Id == SelectedTargetRepositoryId);
          if (TargetRepository != null)
          {
            this.ExportDefinition.TargetUri = TargetRepository.ProjectFilesBasePath;            
          }
        }
      }

      // Selected relation columns are appended to RelationColumnTitles without clearing it first.
      // Reusing the same definition for a second export therefore adds the titles a second time.
      foreach (var ColumnItem in this.ExportDefinition.RelationColumnNames)
      {
        if (ColumnItem.IsSelected)
        {
          this.ExportDefinition.RelationColumnTitles.Add(ColumnItem.Item);
        }
      }

      // The clock starts before the worker, so the logged duration includes everything up to the
      // completion handler.
      _StopWatch.Restart();

      if(ExportDef.ExportTarget == NFExportTarget.Nfx || ExportDef.ExportTarget == NFExportTarget.Pdf)
      {
        // Protokollausgabe nach vorn bringen
        EventAggregator.GetEvent<NFShowProtocolViewEvent>().Publish(true);        
      }      

      // TargetUri is published to close that file in the viewer before the worker writes to it.
      if(ExportDef.ExportTarget == NFExportTarget.Pdf)
      {
        // evtl. im Viewer offene Datei schließen
        EventAggregator.GetEvent<NFCloseFileInViewerEvent>().Publish(this.ExportDefinition.TargetUri);        
      }

      // The busy cursor and indeterminate progress state set here are cleared through the UI
      // dispatcher in ExportWorker_RunWorkerCompleted.
      Mouse.OverrideCursor = Cursors.AppStarting;
      this.InfrastructureClientService.BackgroundOperationIsInDeterminate = true;

      // FirstSynchronization only selects the status text here; the worker and the completion
      // handler branch on it further.
      if (this.ExportDefinition.FirstSynchronization)
      {
        this.InfrastructureClientService.BackgroundOperationText = String.Format(Elvobex.Tools.Strings.NFExportImportController_Export_Synchronisierung_des_Projekts___0___in_den_Offline_Projektspeicher_läuft___, this.ExportDefinition.SourceRootTitle);
      }
      else
      {
        this.InfrastructureClientService.BackgroundOperationText = String.Format(Elvobex.Tools.Strings.NFExportImportController_Export_Der_Export_von___0___läuft___, this.ExportDefinition.SourceRootTitle);
      }

      this.InfrastructureClientService.BackgroundOperationIsRunning = true;

      // ExportDef is the same object as ExportDefinition, and the worker changes its ExportTarget
      // during a repository export. UI code reading ExportDefinition while the worker runs may see
      // Nfx instead of Repository.
      this.ExportWorker.RunWorkerAsync(ExportDef);      

      return true;
    }

    /// <summary>
    /// Prepares an import and starts MigrationWorker for source Nf5, or ImportWorker otherwise. It
    /// returns false only when the user cancels the replace-parent question or a non-empty-folder
    /// warning. Answering No, cancelling the size prompt or a failed object count return true
    /// without starting a worker. For a new project it prepares the files folder, or creates and
    /// registers a single-file repository, before the worker starts. The chosen worker must be
    /// idle.
    /// </summary>
    public bool Import(NFImportDefinition ImportDef, NFProject TargetProject = null, NFStructureNode TargetStructureNode = null, NFNode TargetStructureNodeParent = null)
    {
      this.ImportDefinition = ImportDef;
      this._TargetProject = TargetProject;
      this._TargetStructureNode = TargetStructureNode;
      this._TargetStructureNodeParent = TargetStructureNodeParent;

      // The replace-parent question appears only when neither Silent nor SuppressYnDialogs is set.
      // No, the default, abandons the import and returns true; Cancel returns false; Yes
      // continues.
      if (ImportDef.ReplaceTargetParent && !ImportDef.Silent && !ImportDef.SuppressYnDialogs)
      {
        var BoxResult = InfrastructureClientService.ShowMessageBox(Elvobex.Tools.Strings.NFExportImportController_Import_, Elvobex.Tools.Strings.NFExportImportController_Import_Achtung_, NFMessageBoxButton.YesNoCancel, NFMessageBoxImage.Warning, NFMessageBoxResult.No);
        if (BoxResult == NFMessageBoxResult.No)
        {
          return true;
        }
        else if (BoxResult == NFMessageBoxResult.Cancel)
        {
          return false;
        }
      }

      if (this.ImportDefinition.CreateNewProject)
      {
        // For an Nf5 source the object count is read synchronously on the calling thread under a
        // wait cursor, before any worker starts.
        if (ImportDef.ImportSource == NFImportSource.Nf5)
        {          
          Mouse.OverrideCursor = Cursors.Wait;
          var MigrationResult = MigrationManager.GetObjectCountFromOldNfProject(ImportDef);          
          Mouse.OverrideCursor = null;
          if (MigrationResult.ResultCode == NFMigrationResultCode.Ok)
          {
            // Large sources are confirmed first. FactorNeeded is ErrorCode divided by 2500 with
            // integer division. The third format value is 2*factor+2 below a factor of 10,
            // otherwise 2*factor. Example: 6000 gives factor 2 and value 6; 30000 gives factor 12
            // and value 24. Below 2500, or with Silent or SuppressMsgDialogs, no question is asked
            // and the import proceeds.
            if (MigrationResult.ErrorCode >= 2500 && !ImportDefinition.Silent && !ImportDefinition.SuppressMsgDialogs)
            {
              var FactorNeeded = (MigrationResult.ErrorCode / 2500); 
              if (InfrastructureClientService.ShowMessageBox(String.Format(Elvobex.Tools.Strings.NFExportImportController_Import_2, MigrationResult.ErrorCode, FactorNeeded, FactorNeeded < 10 ? (2 * FactorNeeded) + 2 : 2 * FactorNeeded), Elvobex.Tools.Strings.NFExportImportController_Import_Bestätigung, NFMessageBoxButton.OKCancel, NFMessageBoxImage.Question, NFMessageBoxResult.Cancel) == NFMessageBoxResult.Cancel)
              {
                return true;
              }
            }
          }
          else
          {
            // A failed count is logged with the file name and error message and shown unless
            // dialogs are suppressed. The call then ends with true and no worker started.
            var ProtocolLine = String.Format(Elvobex.Tools.Strings.NFExportImportController_Import_3, MigrationResult.Filename);
            ProtocolLine += MigrationResult.ErrorMessage;
            EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(ProtocolLine);

            if (!ImportDefinition.Silent && !ImportDefinition.SuppressMsgDialogs)
            {
              InfrastructureClientService.ShowMessageBox(String.Format(Elvobex.Tools.Strings.NFExportImportController_Import_5, MigrationResult.Filename), Elvobex.Tools.Strings.NFExportImportController_Import_Fehler, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
            }
            return true;
          }
        }

        // When a repository project stores its files in the file system, FilesBasePath is prepared
        // before the worker runs. A missing folder is created. An existing folder that already
        // holds files or subfolders triggers a warning whose Cancel returns false. The inner
        // _Eingang folder is created in either case.
        if (ImportDef.SaveInRepository && this.ImportDefinition.CreateNewProject && ImportDef.FileStoreFilesystem)
        {
          if (ZlpIOHelper.DirectoryExists(ImportDef.FilesBasePath))
          {
            // The && chain short-circuits. With Silent or SuppressYnDialogs the message box is
            // never shown, and a non-empty folder is used as it is.
            if ((ZlpIOHelper.GetFiles(ImportDef.FilesBasePath, "*.*").Length > 0 || ZlpIOHelper.GetDirectories(ImportDef.FilesBasePath, "*").Length > 0) && (!ImportDef.Silent && !ImportDef.SuppressYnDialogs && InfrastructureClientService.ShowMessageBox(Elvobex.Tools.Strings.NFExportImportController_Import_6, Elvobex.Tools.Strings.NFExportImportController_Import_Wichtiger_Hinweis, NFMessageBoxButton.OKCancel, NFMessageBoxImage.Exclamation, NFMessageBoxResult.Cancel) == NFMessageBoxResult.Cancel))
            {
              return false;
            }
          }
          else
          {
            ZlpIOHelper.CreateDirectory(ImportDef.FilesBasePath);
          }

          string IncomingFilesDir = ZlpPathHelper.Combine(ImportDef.FilesBasePath, "_Eingang");
          if (!ZlpIOHelper.DirectoryExists(IncomingFilesDir))
          {
            ZlpIOHelper.CreateDirectory(IncomingFilesDir);
          }
        }

        // A project saved as its own file gets a new repository object pointing at the project
        // file's folder. SetOutOfBandMode is set on the definition, and the non-empty-folder
        // warning is skipped for Nf5 sources.
        if (ImportDef.SaveInFilesystem)
        {
          this.ImportDefinition.SetOutOfBandMode = true;
          var fileInfo = new ZlpFileInfo(ImportDef.ProjectFilename);
          if (ZlpIOHelper.DirectoryExists(fileInfo.DirectoryName))
          {
            if ((ZlpIOHelper.GetFiles(fileInfo.DirectoryName, "*.*").Length > 0 || ZlpIOHelper.GetDirectories(fileInfo.DirectoryName, "*").Length > 0) && ImportDef.ImportSource != NFImportSource.Nf5 && (!ImportDef.Silent && !ImportDef.SuppressYnDialogs && InfrastructureClientService.ShowMessageBox(Elvobex.Tools.Strings.NFExportImportController_Import_7, Elvobex.Tools.Strings.NFExportImportController_Import_Wichtiger_Hinweis, NFMessageBoxButton.OKCancel, NFMessageBoxImage.Exclamation, NFMessageBoxResult.Cancel) == NFMessageBoxResult.Cancel))
            {
              return false;
            }
          }
          else
          {
            ZlpIOHelper.CreateDirectory(fileInfo.DirectoryName);
          }

          // The block after GetInstance only groups the property assignments on the new
          // repository. The project file name serves as both its Name and its repository
          // connection string.
          var NewFileSystemRepository = NFRepository.GetInstance();
          {
            NewFileSystemRepository.EnginePostfix = ImportDef.EnginePostfix;
            NewFileSystemRepository.Name = ImportDef.ProjectFilename;
            NewFileSystemRepository.RepositoryType = "SingleProjectFileSqLite";
            NewFileSystemRepository.ConnectionStringRepository = ImportDef.ProjectFilename;
            NewFileSystemRepository.FileWorkspacePath = fileInfo.DirectoryName;
            NewFileSystemRepository.FulltextIndexType = "DtSearch";
            
            // The full-text index folder and the incoming-files pool folder _Eingang are placed
            // next to the project file and created if missing.
            NewFileSystemRepository.ConnectionStringFulltextIndex = ZlpPathHelper.Combine(fileInfo.DirectoryName, "_Volltextindex");
            if(!ZlpIOHelper.DirectoryExists(NewFileSystemRepository.ConnectionStringFulltextIndex))
            {
              ZlpIOHelper.CreateDirectory(NewFileSystemRepository.ConnectionStringFulltextIndex);
            }

            NewFileSystemRepository.FilePoolPath = ZlpPathHelper.Combine(fileInfo.DirectoryName, "_Eingang");
            if (!ZlpIOHelper.DirectoryExists(NewFileSystemRepository.FilePoolPath))
            {
              ZlpIOHelper.CreateDirectory(NewFileSystemRepository.FilePoolPath);
            }

            // RepositoryGuid and FilesBasePath are rewritten to point at the new repository, which
            // is registered right after. The worker's SystemService.GetRepository lookup by
            // EnginePostfix and RepositoryGuid then finds it. Registration must therefore happen
            // before RunWorkerAsync at the end of this method.
            ImportDef.RepositoryGuid = NewFileSystemRepository.Id;
            ImportDef.FilesBasePath = fileInfo.DirectoryName;
          }

          // Registration comes first; the repository and document services are then initialized
          // for the same engine postfix and repository object.
          this.SystemService.AddVirtualRepository(ImportDef.EnginePostfix, NewFileSystemRepository);
          this.RepositoryService.Initialize(ImportDef.EnginePostfix, NewFileSystemRepository, true, true, "");
          this.DocumentService.Initialize(ImportDef.EnginePostfix, NewFileSystemRepository);

          // The repository is added to AccessibleRepositorys only when the list does not already
          // contain it, so no duplicate entry appears.
          if (!this.InfrastructureClientService.AccessibleRepositorys.Contains(NewFileSystemRepository))
          {
            this.InfrastructureClientService.AccessibleRepositorys.Add(NewFileSystemRepository);
          }

          string AutomationDir = ZlpPathHelper.Combine(NewFileSystemRepository.FileWorkspacePath, "_Auto");
          if(!ZlpIOHelper.DirectoryExists(AutomationDir))
          {
            ZlpIOHelper.CreateDirectory(AutomationDir);
          }
        }
      }
      else
      {
        // Imports into an existing project target the repository of the active open structure
        // item, so a project must be open.
        ImportDef.RepositoryGuid = this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;
      }

      if (ImportDef.FileStoreElvobex)
      {
        // When files go into the Elvobex store, FilesBasePath must be empty; this overrides any
        // path set above.
        ImportDef.FilesBasePath = ""; // muss leer sein wenn FileStoreElvobex
      }

      // For file-based sources (Nf5, Doc, Docx, NfText, Nfx) only the file name appears in the
      // status text. Other sources, such as mail, show SourceUri unchanged.
      var ProtocolSource = ImportDef.SourceUri;
      if (ImportDef.ImportSource == NFImportSource.Nf5 || ImportDef.ImportSource == NFImportSource.Doc || ImportDef.ImportSource == NFImportSource.Docx || ImportDef.ImportSource == NFImportSource.NfText || ImportDef.ImportSource == NFImportSource.Nfx)
      {
        ProtocolSource = new ZlpFileInfo(ImportDef.SourceUri).Name;
      }

      // Protokollausgabe nach vorn bringen
      EventAggregator.GetEvent<NFShowProtocolViewEvent>().Publish(true);

      // The indeterminate and running flags set here are cleared by the completion handler of the
      // worker started below.
      this.InfrastructureClientService.BackgroundOperationIsInDeterminate = true;
      this.InfrastructureClientService.BackgroundOperationText = String.Format(Elvobex.Tools.Strings.NFExportImportController_Import_Der_Import_von___0___läuft___, ProtocolSource);
      this.InfrastructureClientService.BackgroundOperationIsRunning = true;

      Mouse.OverrideCursor = Cursors.AppStarting;

      // Restarting the shared stopwatch here also resets the timing of an export that may still be
      // running.
      _StopWatch.Restart();

      if (ImportDef.ImportSource == NFImportSource.Nf5)
      {
        this.MigrationWorker.RunWorkerAsync(ImportDef);
      }
      else
      {
        this.ImportWorker.RunWorkerAsync(ImportDef);
      }

      return true;
    }

    /// <summary>
    /// Builds one PDF at UseExportDefinition.TargetUri from the attached pages of the list items
    /// under a project or structure node, synchronously on the calling thread. Each referenced
    /// document is loaded once and its attachments become page specifications. Each PDF is
    /// downloaded into a temporary folder, and the selected pages are appended to a new blank
    /// target file. Result turns true once the target exists and back to false on any later partial
    /// failure, while processing continues.
    /// </summary>
    public bool CreateMergedPdf(NFExportDefinition UseExportDefinition)
    {
      bool Result = false;

      List<NFListItem> ListItems = new List<NFListItem>();

      if (UseExportDefinition.SourceRootType == NFDomainObjectType.StructureNode)
      {
        // SourceRootGuidList must contain at least one Guid, because First throws on an empty
        // list. Only the first Guid is used.
        var Node = this.RepositoryService.GetStructureNode(UseExportDefinition.EnginePostfix, UseExportDefinition.RepositoryGuid, UseExportDefinition.SourceRootGuidList.First(), true, false, true, true, false, false, true, false, false);
        if (Node != null)
        {
          Node.GetListItems(ListItems, true);
        }
      }
      else if (UseExportDefinition.SourceRootType == NFDomainObjectType.Project)
      {
        var Project = this.RepositoryService.GetProjectQuick(UseExportDefinition.EnginePostfix, UseExportDefinition.RepositoryGuid, UseExportDefinition.SourceRootGuidList.First(), true, true, false, false, true, false);
        if (Project != null)
        {
          Project.GetListItemsRecursive(ListItems);
        }
      }
      else
      {
        // Root types other than StructureNode and Project end here with false and no protocol
        // line.
        return false;
      }

      // An item is kept only when its first attachment has one of the listed target types. The
      // loop below still handles every attachment of a kept item.
      ListItems = ListItems.Where(n => n.Attachments.Any() && (n.Attachments.First().TargetType == (int)NFAttachmentTargetType.Document || n.Attachments.First().TargetType == (int)NFAttachmentTargetType.ExtDocPath || n.Attachments.First().TargetType == (int)NFAttachmentType.StructWithDocPath || n.Attachments.First().TargetType == (int)NFAttachmentType.StructWithDocPathCombo)).ToList();
      if (!ListItems.Any())
      {
        this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf_Es_existieren_keine_Verweise_mit_geeigneten_PDF_Anbindungen_);
        return Result;
      }

      //keine PDF-Konvertierung in Pagenation erlauben
      bool IsOutOfBand = InfrastructureClientService.OutOfBandModeIsActive(UseExportDefinition.RepositoryGuid);

      //Benötigte Dokumete einlesen
      List<NFDocument> Documents = new List<NFDocument>();
      // Page specifications per document Guid, in attachment order. An entry is a single page such
      // as "4", a range such as "3-5", or the raw TargetValue1 text, all parsed later when pages
      // are inserted.
      Dictionary<Guid, List<String>> TargetPatterns = new Dictionary<Guid, List<String>>();
      foreach (var Item in ListItems)
      {
        foreach (var Attachment in Item.Attachments)
        {
          String DocumentName = "";
          Guid DocumentRepo = Guid.Empty;
          String DocEntifierType = "";
          Guid DocumentGuid = Guid.Empty;
          NFDomainObjectType StructEntifierType = NFDomainObjectType.StructureNode;
          Guid StructGuid = Guid.Empty;
          // Attachments whose source data cannot be resolved are skipped. The out parameters give
          // the document's name, repository and Guid and, for structure attachments, the structure
          // node Guid.
          if (this.InfrastructureClientService.GetSourceDataForAttachment(Attachment, out DocumentName, out DocumentRepo, out DocEntifierType,
            out DocumentGuid, out StructEntifierType, out StructGuid) == true)
          {
            // Each document is loaded once even when several attachments point to it.
            // MyRepositoryId is set because DocumentService.Download later takes it as the
            // repository to read from.
            if (Documents.FirstOrDefault(n => n.Id == DocumentGuid) == null)
            {
              var Doc = this.RepositoryService.GetDocument(DocumentName, DocumentRepo, DocumentGuid, true, true, true);
              if (Doc != null)
              {
                Doc.MyRepositoryId = DocumentRepo;
                Documents.Add(Doc);
              }
            }

            if (Documents.FirstOrDefault(n => n.Id == DocumentGuid) != null)
            {
              // AttachmentText on the document's first file is a format string whose {0} is filled
              // with a page number when source annotations are built. It is reassigned for every
              // attachment, so with several attachments to one document the last one's text serves
              // all its pages.
              var File = Documents.First(n => n.Id == DocumentGuid).Files.FirstOrDefault();
              if (Attachment.AttachmentType == (int)NFAttachmentType.StructWithDocPath ||
                  Attachment.AttachmentType == (int)NFAttachmentType.StructWithDocPathCombo ||
                  Attachment.AttachmentType == (int)NFAttachmentType.StructPath ||
                  Attachment.AttachmentType == (int)NFAttachmentType.StructPathCombo)
              {
                var AttachmentNode = this.RepositoryService.GetStructureNode(DocumentName, DocumentRepo, StructGuid, false, false, false, false, false, false, false, false, true);
                if (File != null)
                {
                  if (AttachmentNode != null)
                  {
                    // For structure attachments the text names the node's title. A blank result
                    // falls back to a text for an unnamed node, and a node that could not be
                    // loaded gets its own text.
                    File.AttachmentText = Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf_Akte__ + AttachmentNode.Title + "' (" + File.Name + File.Extension + Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf___Seite__0__;
                    if(String.IsNullOrWhiteSpace(File.AttachmentText))
                    {
                      File.AttachmentText = Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf__Akte_ohne_Namen_bzw__Aktenzeichen_ + " (" + File.Name + File.Extension + Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf___Seite__0__;
                    }
                  }

                  if(String.IsNullOrWhiteSpace(File.AttachmentText))
                  {
                    File.AttachmentText = Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf_____Die_zugehörige_Akte_kann_nicht_geladen_werden____ + " (" + File.Name + File.Extension + Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf___Seite__0__;
                  }
                }
              }
              else if (File != null)
              {
                File.AttachmentText = File.Name + File.Extension + Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf___Seite__0_;
              }

              // The first attachment to a document creates its list, and later ones append by the
              // same rules. ExtDocPath uses TargetValue1; ExtDocPageRange becomes
              // "RangeStart-RangeEnd", so 3 and 5 give "3-5". A positive Page gives that page, and
              // structure attachment types without a page give "1". Otherwise a non-blank
              // TargetValue1 is used, else "1".
              if (!TargetPatterns.Keys.Contains(DocumentGuid))
              {
                if (Attachment.TargetType == (int)NFAttachmentTargetType.ExtDocPath)
                {
                  TargetPatterns.Add(DocumentGuid, new List<String>(new String[] { Attachment.TargetValue1 }));
                }
                else if (Attachment.TargetType == (int)NFAttachmentTargetType.ExtDocPageRange)
                {
                  TargetPatterns.Add(DocumentGuid, new List<String>(new String[] { string.Format("{0}-{1}", Attachment.RangeStart, Attachment.RangeEnd) }));
                }
                else if (Attachment.Page > 0 || Attachment.AttachmentType == (int)NFAttachmentType.StructPath || Attachment.AttachmentType == (int)NFAttachmentType.StructPathCombo || Attachment.AttachmentType == (int)NFAttachmentType.StructWithDocPath || Attachment.AttachmentType == (int)NFAttachmentType.StructWithDocPathCombo)
                {
                  if (Attachment.Page > 0)
                  {
                    TargetPatterns.Add(DocumentGuid, new List<String>(new String[] { Attachment.Page.ToString() }));
                  }
                  else
                  {
                    TargetPatterns.Add(DocumentGuid, new List<String>(new String[] { "1" }));
                  }
                }
                else if (!string.IsNullOrWhiteSpace(Attachment.TargetValue1))
                {
                  TargetPatterns.Add(DocumentGuid, new List<String>(new String[] { Attachment.TargetValue1 }));
                }
                else
                {
                  TargetPatterns.Add(DocumentGuid, new List<String>(new String[] { "1" }));
                }
              }
              else
              {
                if (Attachment.TargetType == (int)NFAttachmentTargetType.ExtDocPath)
                {
                  TargetPatterns[DocumentGuid].Add(Attachment.TargetValue1);
                }
                else if (Attachment.TargetType == (int)NFAttachmentTargetType.ExtDocPageRange)
                {
                  TargetPatterns[DocumentGuid].Add(string.Format("{0}-{1}", Attachment.RangeStart, Attachment.RangeEnd));
                }
                else if (Attachment.Page > 0 || Attachment.AttachmentType == (int)NFAttachmentType.StructPath || Attachment.AttachmentType == (int)NFAttachmentType.StructPathCombo || Attachment.AttachmentType == (int)NFAttachmentType.StructWithDocPath || Attachment.AttachmentType == (int)NFAttachmentType.StructWithDocPathCombo)
                {
                  if (Attachment.Page > 0)
                  {
                    TargetPatterns[DocumentGuid].Add(Attachment.Page.ToString());
                  }
                  else
                  {
                    TargetPatterns[DocumentGuid].Add("1");
                  }
                }
                else if (!string.IsNullOrWhiteSpace(Attachment.TargetValue1))
                {
                  TargetPatterns[DocumentGuid].Add(Attachment.TargetValue1);
                }
                else
                {
                  TargetPatterns[DocumentGuid].Add("1");
                }
              }
            }
          }
        }
      }

      // With no loaded documents there is nothing to merge; this exit, like the following ones,
      // writes a protocol line and returns false.
      if (!Documents.Any())
      {
        this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf_Die_zugehörigen_Dokumente_konnten_nicht_vollständig_im_Elvobex_Dateispeicher_gefunden_werden_);
        return Result;
      }

      // A new folder named by a fresh Guid under the temp path receives the downloads, so separate
      // merges do not share files. It is deleted recursively at the end.
      string TmpDir = ZlpPathHelper.GetTempDirectoryPath();
      Guid TmpGuid = Guid.NewGuid();
      string TmpWorkDir = ZlpPathHelper.Combine(TmpDir, TmpGuid.ToString());
      ZlpIOHelper.CreateDirectory(TmpWorkDir);

      // An existing target file is deleted first; if deletion throws, the target path is logged
      // and false is returned.
      if (ZlpIOHelper.FileExists(UseExportDefinition.TargetUri))
      {
        try
        {
          ZlpIOHelper.DeleteFile(UseExportDefinition.TargetUri);
        }
        catch (Exception E1)
        {                    
          EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf_, UseExportDefinition.TargetUri));
          return Result;
        }
      }

      // The viewer creates the empty target PDF. Its existence is checked afterwards, and only
      // then does Result become true.
      ViewerController.CreateNewBlankPdfDocument(UseExportDefinition.TargetUri);
      if (!ZlpIOHelper.FileExists(UseExportDefinition.TargetUri))
      {
        EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf_Die_PDF_Datei_für_die_Zusammenfassung_konnte_nicht_angelegt_werden_);
        return Result;
      }

      Result = true;

      // First is true only for the first document that has a PDF file, and InsertPdfDocumentPages
      // receives it. It turns false after that document whether or not its pages were inserted.
      bool First = true;
      //HUB:10216 Herkunftsnachweise auf einer neuen PDF-Datei im Zieldokument.
      Dictionary<int, Tuple<string,string,int>> SrcAnnos = new Dictionary<int, Tuple<string,string,int>>();
      Dictionary<int, IList<XElement>> PageAnnos = new Dictionary<int, IList<XElement>>();
      // Source annotation numbers run across all documents, starting at 1 and rising by one per
      // inserted page. Pages 2 and 4 of one document get 1 and 2, and page 1 of the next document
      // gets 3. PageAnnos uses the same numbers as keys.
      int SrcAnnoNr = 1;
      Mouse.OverrideCursor = Cursors.Wait;
      
      // Only documents with at least one file whose extension is .pdf, in any letter case, are
      // merged; of each, the first such file is used.
      var PdfDocs = Documents.Where(n => n.Files.Any(m => m.Extension.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))).ToList();
      if (!PdfDocs.Any())
      {
        EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf_Die_zugehörigen_Dokumente_konnten_nicht_vollständig_im_Elvobex_Dateispeicher_gefunden_werden_);
        return false;
      }

      bool AnyPdfAdded = false;
      foreach (var Doc in PdfDocs)
      {
        var File = Doc.Files.FirstOrDefault(n => n.Extension.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase));
        if (File != null)
        {
          Mouse.OverrideCursor = Cursors.Wait;
          // Download places the document's files into the temp folder; afterwards
          // FilenameCheckedOut holds the local path of the PDF file.
          if (DocumentService.Download(UseExportDefinition.EnginePostfix, Doc.MyRepositoryId, UseExportDefinition.ProjectGuid, Doc, TmpWorkDir, true, false, false, false))
          {
            Mouse.OverrideCursor = Cursors.Wait;

            String FullPdfFilename = File.FilenameCheckedOut;

            // Page numbers above this count are clamped to it while the specifications are parsed.
            int PageCount = ViewerController.GetPageCount(FullPdfFilename);
            Mouse.OverrideCursor = Cursors.Wait;
            if (ZlpIOHelper.FileExists(FullPdfFilename))
            {
              List<int> PageList = new List<int>();
              // Every document in PdfDocs has an entry in TargetPatterns, since its entry was
              // added in the same pass that loaded it.
              foreach (string Item in TargetPatterns[Doc.Id])
              {
                if (!String.IsNullOrWhiteSpace(Item))
                {
                  try
                  {
                    // Each specification is split on '-' with empty parts dropped, so "-3" counts
                    // as page 3. One part is a single page, two parts an inclusive range, and
                    // other counts are ignored. Pages past PageCount become PageCount: with 3
                    // pages, "2-5" yields 2, 3, 3, 3. A non-numeric part throws, which logs the
                    // text, sets Result false and moves on to the next specification.
                    string[] ParsedPages = Item.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    if (ParsedPages.Length == 1) //Einzelne Seite
                    {
                      int SinglePageNr = int.Parse(ParsedPages[0]);
                      if (SinglePageNr <= PageCount)
                      {
                        PageList.Add(SinglePageNr);
                      }
                      else
                      {
                        PageList.Add(PageCount);
                      }
                    }
                    else if (ParsedPages.Length == 2) //Bereich von ... bis
                    {
                      int FromPageNr = int.Parse(ParsedPages[0]);
                      int ToPageNr = int.Parse(ParsedPages[1]);
                      for (int Number = FromPageNr; Number <= ToPageNr; Number++)
                      {
                        if (Number <= PageCount)
                        {
                          PageList.Add(Number);
                        }
                        else
                        {
                          PageList.Add(PageCount);
                        }
                      }
                    }
                  }
                  catch
                  {
                    EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf_Die_Seitennummern_konnten_aus_dem_Anbindungsziel_Wert___0___nicht_ermittelt_werden_, Item));
                    Result = false;
                  }
                }
              }

              string PageStringList = "";
              bool FirstPage = true;
              // Distinct positive pages are joined with commas in first-seen order, not sorted, so
              // [5, 2, 5, 0] becomes "5,2". If nothing remains the string is empty.
              foreach (int Number in PageList.Distinct().Where(n => n > 0))
              {
                if (!FirstPage)
                {
                  PageStringList += ",";
                }
                PageStringList += Number;
                FirstPage = false;
              }

              // Source annotation entries are recorded only when the viewer reports success, one
              // per page in the order of the page string, so their numbers follow the inserted
              // pages.
              if (ViewerController.InsertPdfDocumentPages(FullPdfFilename, UseExportDefinition.TargetUri, PageStringList, -1, First))
              {
                AnyPdfAdded = true;
                foreach (int Number in PageList.Distinct().Where(n => n > 0))
                {
                  // The page number fills the {0} of AttachmentText and is also stored as the
                  // tuple's third item.
                  SrcAnnos.Add(SrcAnnoNr, new Tuple<string, string, int>(string.Format(File.AttachmentText, Number), "", Number));
                  if (IsOutOfBand)
                  {
                    // Pagination entries are gathered only in out-of-band mode, taken from the PDF
                    // file's annotations for that page.
                    PageAnnos.Add(SrcAnnoNr, GetPaginationAnnotationXElements(File, Number));
                  }
                  SrcAnnoNr++;
                }
              }
              else
              {
                this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf_Die_angebundenen_Seiten_aus_der_PDF_Datei___0___konnten_nicht_extrahiert_und_hinzugefügt_werden_, File.Name + File.Extension));
                Result = false;
              }
              Mouse.OverrideCursor = Cursors.Wait;
            }
            else
            {
              this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf_Die_Datei___0___konnte_nicht_aus_dem_Dateispeicher_entnommen_werden_, FullPdfFilename));
              Result = false;
            }
          }
          else
          {
            this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf_Die_Datei___0___konnte_nicht_aus_dem_Dateispeicher_entnommen_werden_, File.Name + File.Extension));
            Result = false;
          }

          First = false;
        }
      }

      // When no document contributed pages, the result is false. Otherwise source annotations are
      // added only when the CreateOriginAnnotationsOnMergedPdf setting is on (default off).
      // Pagination annotations are added only in out-of-band mode. A failure in either sets Result
      // false.
      if (!AnyPdfAdded)
      {
        this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(@"No pages were added to the target PDF file '{0}'",UseExportDefinition.TargetUri));        
        Result = false;
      }
      else
      {        
        if (this.SystemService.GetBoolSetting("CreateOriginAnnotationsOnMergedPdf",false) && !ViewerController.AddSourceAnnotations(ExportDefinition.TargetUri, SrcAnnos))
        {
          this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf_Die_Herkunftsnachweise_konnten_in_der_PDF_Datei___0___nicht_bzw__nicht_vollständig_erzeugt_werden_, ExportDefinition.TargetUri));
          Result = false;
        }

        if (IsOutOfBand && !ViewerController.AddOriginPaginationAnnotations(ExportDefinition.TargetUri, PageAnnos))
        {
          this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Elvobex.Tools.Strings.NFExportImportController_CreateMergedPdf_Es_konnten_nicht_alle_Paginierungsinformationen_des_zusammengesetzten_Pdfs_erstellt_werden___Evtl__wurde_bereits_abgebrochen_, ExportDefinition.TargetUri));
          Result = false;
        }
      }      

      // The temp folder is removed recursively; a failure to delete it is ignored and does not
      // change Result.
      try
      {
        ZlpIOHelper.DeleteDirectory(TmpWorkDir,true);
      }
      catch
      {
      }

      return Result;
    }

    /// <summary>
    /// Wizard and execute events are handled on the UI thread, where their handlers open dialogs
    /// and navigate; the abort event runs on a background thread. The NFExportImportModule entry
    /// marks the module as loaded until UnsubscribeFromEvents resets it.
    /// </summary>
    public override void SubscribeToEvents()
    {
      this.EventAggregator.GetEvent<NFShowExportWizardEvent>().Subscribe(ShowExportWizard, ThreadOption.UIThread);
      this.EventAggregator.GetEvent<NFShowImportWizardEvent>().Subscribe(ShowImportWizard, ThreadOption.UIThread);

      this.EventAggregator.GetEvent<NFExecuteImportEvent>().Subscribe(ExecuteImport, ThreadOption.UIThread);
      this.EventAggregator.GetEvent<NFExecuteExportEvent>().Subscribe(ExecuteExport, ThreadOption.UIThread);

      this.EventAggregator.GetEvent<NFAbortAllBackgroundOperationsEvent>().Subscribe(AbortAllBackgroundOperations, ThreadOption.BackgroundThread);

      this.InfrastructureClientService.LoadedModulesAndVisibility["NFExportImportModule"] = true;
    }

    /// <summary>
    /// Mirror of SubscribeToEvents: each Unsubscribe names the same method subscribed there, and
    /// the module flag is set back to false.
    /// </summary>
    public override void UnsubscribeFromEvents()
    {
      this.EventAggregator.GetEvent<NFShowExportWizardEvent>().Unsubscribe(ShowExportWizard);
      this.EventAggregator.GetEvent<NFShowImportWizardEvent>().Unsubscribe(ShowImportWizard);

      this.EventAggregator.GetEvent<NFExecuteImportEvent>().Unsubscribe(ExecuteImport);
      this.EventAggregator.GetEvent<NFExecuteExportEvent>().Unsubscribe(ExecuteExport);

      this.EventAggregator.GetEvent<NFAbortAllBackgroundOperationsEvent>().Unsubscribe(AbortAllBackgroundOperations);

      this.InfrastructureClientService.LoadedModulesAndVisibility["NFExportImportModule"] = false;
    }

    public override string ToString()
    {
      return base.ToString();
    }

    #endregion
    
    #region export worker methods...

    /// <summary>
    /// Runs on a worker thread and must not touch UI objects directly. A ElvobexNewProject target
    /// is done as an NFX export to a temp file, followed by an import of that file into the target
    /// repository.
    /// </summary>
    private void ExportWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
      // Any other argument leaves e.Result null, and ExportWorker_RunWorkerCompleted then does
      // none of its work.
      if (e.Argument is NFExportDefinition)
      {        
        EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000023);

        NFExportDefinition MyExportDefinition = e.Argument as NFExportDefinition;
        // The source repository is looked up by engine postfix and Guid, and its EnginePostfix is
        // set on the returned object before it reaches ExportManager.Initialize.
        NFRepository repository = this.SystemService.GetRepository(MyExportDefinition.EnginePostfix, MyExportDefinition.RepositoryGuid);
        repository.EnginePostfix = MyExportDefinition.EnginePostfix;

        // For export target ElvobexNewProject, the export goes into a temporary nfx file first
        string TmpDir = "";
        bool NfxFallBackUsed = false;
        String TargetBeforeExportAsNewProject = "";
        // For a repository target the export writes a temp .nfx file named by a new Guid. The
        // TargetUri set by Export, the repository's files base path, is kept in
        // TargetBeforeExportAsNewProject for the file folder of the later import.
        if (MyExportDefinition.ExportTarget == NFExportTarget.Repository)
        {
          TmpDir = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), Guid.NewGuid().ToString() + ".nfx");
          TargetBeforeExportAsNewProject = MyExportDefinition.TargetUri;

          // We need a temp file for the target
          MyExportDefinition.ExportTarget = NFExportTarget.Nfx;
          MyExportDefinition.TargetUri = TmpDir;

          NfxFallBackUsed = true;
        }

        if (MyExportDefinition.ExportTarget == NFExportTarget.TextDocument)
        {
          // Docx options come from settings on each run: child nodes as footnote context (default
          // off) and the quotation style. Only "American" selects American quotes; every other
          // value gives German.
          MyExportDefinition.FootNotesPerChildNode = this.SystemService.GetBoolSetting("ExportChildrenAsFootnoteContext", false);

          switch (this.SystemService.GetStringSetting("ExportQuotationType", "German"))
          {
            case "German":
              MyExportDefinition.AmericanQuotation = false;
              break;
            case "American":
              MyExportDefinition.AmericanQuotation = true;
              break;
            default:
              MyExportDefinition.AmericanQuotation = false;
              break;
          }
        }

        // Initialize must precede Export; it receives the repository, the definition and this
        // worker.
        this.ExportManager.Initialize(repository, MyExportDefinition, ExportWorker);
        var ExportResult = this.ExportManager.Export(MyExportDefinition);

        // The follow-up import runs only when the temp export succeeded; otherwise the export
        // result is returned unchanged.
        if (NfxFallBackUsed && ExportResult.ResultCode == NFExportResultCode.Ok)
        {
          // Whether the target repository already has a project titled exactly like the source
          // root (case-sensitive, culture-invariant) decides if the new title gets a prefix.
          bool TargetProjectExists = (this.RepositoryService.GetProjects(MyExportDefinition.TargetEnginePostfix, MyExportDefinition.TargetRepositoryGuid).FirstOrDefault(n => n.Title.Equals(MyExportDefinition.SourceRootTitle, StringComparison.InvariantCulture)) != null);

          // The temp file is imported as a new project. New Guids are generated for templates and
          // whenever source and target repository are the same. If a same-titled project exists, a
          // template gets the VORLAGE resource prefix unless it already starts with it. Any other
          // case gets the KOPIE prefix unless already present. Without such a project the title is
          // kept, so exporting "Plan" beside an existing "Plan" yields the KOPIE prefix followed
          // by "Plan".
          NFImportDefinition ImportDef = new NFImportDefinition()
          {
            EnginePostfix = MyExportDefinition.TargetEnginePostfix,
            RepositoryGuid = MyExportDefinition.TargetRepositoryGuid,
            Secret = MyExportDefinition.TargetSecret,
            ImportSource = NFImportSource.Nfx,
            SourceUri = TmpDir,
            CreateNewGuids = MyExportDefinition.AsTemplate || MyExportDefinition.TargetRepositoryGuid == MyExportDefinition.RepositoryGuid,
            AsTemplate = MyExportDefinition.AsTemplate,
            ProjectLogicalType = (int)(MyExportDefinition.AsTemplate ? NFProjectType.Template : NFProjectType.Standard),
            CreateNewProject = true,
            WithFiles = MyExportDefinition.WithFiles,
            ProjectTitle = MyExportDefinition.AsTemplate && !MyExportDefinition.SourceRootTitle.StartsWith(Elvobex.Tools.Strings.NFExportImportController_ExportWorker_DoWork__VORLAGE__) && TargetProjectExists ? Elvobex.Tools.Strings.NFExportImportController_ExportWorker_DoWork__VORLAGE__ + MyExportDefinition.SourceRootTitle : !MyExportDefinition.SourceRootTitle.StartsWith(Elvobex.Tools.Strings.NFExportImportController_ExportWorker_DoWork__KOPIE__) && TargetProjectExists ? Elvobex.Tools.Strings.NFExportImportController_ExportWorker_DoWork__KOPIE__ + MyExportDefinition.SourceRootTitle : MyExportDefinition.SourceRootTitle,
            FileStoreFilesystem = MyExportDefinition.FileStoreFilesystem,
            FileStoreElvobex = !MyExportDefinition.FileStoreFilesystem
          };

          // A first synchronization always stores files in the Elvobex store, whatever
          // FileStoreFilesystem said.
          if(MyExportDefinition.FirstSynchronization)
          {
            ImportDef.FileStoreFilesystem = false;
            ImportDef.FileStoreElvobex = true;           
          }          

          // With file-system storage, files go into a folder named after the source title below
          // the kept base path. The name is numbered until unused: if "Plan" exists, "Plan_1" is
          // tried, then "Plan_2", and so on.
          if (ImportDef.FileStoreFilesystem)
          {
            string TitleTmp = NFSystemTools.MakeStringFileSystemCompatible(MyExportDefinition.SourceRootTitle, false, 0);
            ImportDef.FilesBasePath = ZlpPathHelper.Combine(TargetBeforeExportAsNewProject, TitleTmp);
            int i = 1;
            while (ZlpIOHelper.DirectoryExists(ImportDef.FilesBasePath))
            {
              ImportDef.FilesBasePath = ZlpPathHelper.Combine(TargetBeforeExportAsNewProject, TitleTmp + "_" + i);
              i++;
            }
          }

          // The import target repository is looked up separately from the source, and the import
          // runs synchronously inside this export worker's DoWork.
          NFRepository repository2 = this.SystemService.GetRepository(ImportDef.EnginePostfix, ImportDef.RepositoryGuid);
          repository2.EnginePostfix = ImportDef.EnginePostfix;

          this.ImportManager.Initialize(repository2, ImportWorker);
          var ImportResult = this.ImportManager.Import(ImportDef);

          // The import outcome replaces the export outcome. ResultCode is converted between the
          // two enums by numeric value, and ImportRootGuid lets the completion handler find the
          // new project.
          ExportResult.ResultCode = (NFExportResultCode)ImportResult.ResultCode;
          ExportResult.ErrorCode = ImportResult.ErrorCode;
          ExportResult.ErrorMessage = ImportResult.ErrorMessage;
          ExportResult.ImportRootGuid = ImportResult.ImportRootGuid;

          // The temp nfx file is removed after the import; a failure to delete it is ignored.
          try
          {
            ZlpIOHelper.DeleteFile(TmpDir);
          }
          catch
          {
          }

          // After the first synchronization copy, SyncProjects is called with the local and remote
          // repository and project Guids and secrets from the definition.
          if (MyExportDefinition.FirstSynchronization)
          {
            this.ProjectService.SyncProjects(MyExportDefinition.TargetEnginePostfix, MyExportDefinition.SyncLocalRepositoryGuid, MyExportDefinition.SyncLocalProjectGuid, MyExportDefinition.SyncRemoteRepositoryGuid, MyExportDefinition.SyncRemoteProjectGuid,true, true, false, MyExportDefinition.SyncLocalSecret, MyExportDefinition.SyncRemoteSecret);
          }
        }

        // Restoring Repository lets the completion handler's repository branch recognize this
        // export.
        if (NfxFallBackUsed)
        {
          MyExportDefinition.ExportTarget = NFExportTarget.Repository;
        }

        e.Result = ExportResult;
      }
    }

    private void ExportWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
    {
    }

    /// <summary>
    /// Runs when ExportWorker finishes; a worker exception or a missing NFExportResult skips
    /// everything. Otherwise it logs end and duration and applies the outcome: new project, sync
    /// flags, text in the open project or opening the file. It then clears the busy state through
    /// the UI dispatcher and shows one result message. Definitions with an empty ProjectGuid also
    /// refresh the first root node.
    /// </summary>
    private void ExportWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
      if (e.Error == null && e.Result is NFExportResult)
      {        
        EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000024);

        // The log uses the Hours, Minutes and Seconds components of Elapsed, so a run of 1 h 2 min
        // 5 s logs 1, 2 and 5; whole days are not included.
        _StopWatch.Stop();
        EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Elvobex.Tools.Strings.NFExportImportController_Export_Dauer_des_letzten_Exports___0_00___1_00___2_00_, _StopWatch.Elapsed.Hours, _StopWatch.Elapsed.Minutes, _StopWatch.Elapsed.Seconds));

        bool IsTargetAlreadyOpened = false;
        NFExportResult ExportResult = e.Result as NFExportResult;
        if (ExportResult.ResultCode == NFExportResultCode.Ok && ExportResult.ExportDefinition != null)
        {
          // This branch tests the controller's ExportDefinition, whose ExportTarget the worker set
          // back to Repository. The new project is found by the ImportRootGuid copied from the
          // import.
          if (ExportDefinition.ExportTarget == NFExportTarget.Repository)
          {
            var TargetProject = this.ProjectTreeManager.GetProject(ExportResult.ImportRootGuid, this.ExportDefinition.TargetRepositoryGuid, this.ExportDefinition.TargetEnginePostfix);
            if (TargetProject != null)
            {
              // After a first synchronization the new copy records the sync user, time and partner
              // repository and is not checked out. The source project is marked checked out by the
              // current user. Both are saved before the reload, navigation refresh and close-all
              // events are published, in that order.
              if (ExportDefinition.FirstSynchronization)
              {
                // Synchronisationsflag bzw. Daten im Zielprojekt setzen
                TargetProject.ProjectModel.LastSyncBy = NFSystemTools.GetExecutingUsername();
                TargetProject.ProjectModel.LastSyncOn = DateTime.Now;
                TargetProject.ProjectModel.SyncPartnerRepositoryId = this.ExportDefinition.RepositoryGuid;
                TargetProject.ProjectModel.CheckedOut = false;
                TargetProject.ProjectModel.CheckedOutBy = "";
                TargetProject.ProjectModel.State = NFEntityState.Modified;                
                TargetProject.SaveProject();

                // Synchronisationsflag bzw. Daten im Quellprojekt setzen
                var SourceProject = this.ProjectTreeManager.GetProject(ExportDefinition.ProjectGuid, this.ExportDefinition.RepositoryGuid, this.ExportDefinition.TargetEnginePostfix);
                if (SourceProject != null)
                {
                  SourceProject.ProjectModel.LastSyncBy = NFSystemTools.GetExecutingUsername();
                  SourceProject.ProjectModel.LastSyncOn = DateTime.Now;
                  SourceProject.ProjectModel.CheckedOut = true;
                  SourceProject.ProjectModel.CheckedOutBy = NFSystemTools.GetExecutingUsername();
                  SourceProject.ProjectModel.CheckedOutOn = DateTime.Now;  
                  SourceProject.ProjectModel.State = NFEntityState.Modified;
                  SourceProject.SaveProject();
                  
                  EventAggregator.GetEvent<NFReloadProjectEvent>().Publish(ExportDefinition.ProjectGuid);
                  EventAggregator.GetEvent<NFRefreshNavigationItemEvent>().Publish(this.InfrastructureClientService.AccessibleRepositorys.FirstOrDefault(n=>n.Id == this.ExportDefinition.TargetRepositoryGuid));                  
                  EventAggregator.GetEvent<NFCloseAllProjectsEvent>().Publish(null);
                }
              }
              else
              {
                // A plain copy is announced as a new project. First throws if the target engine
                // postfix or repository is not among the accessible ones.
                NFStructureItemViewModel MyViewModel = new NFStructureItemViewModel()
                {
                  Engine = this.InfrastructureClientService.AccessibleEngines.First(r => r.EndpointNamePostfix == ExportDefinition.TargetEnginePostfix),
                  Repository = this.InfrastructureClientService.AccessibleRepositorys.First(r => r.Id == ExportDefinition.TargetRepositoryGuid),
                  ProjectManager = TargetProject,
                  IsOpen = false,
                  IsVisible = true,
                  ForceDocumentListLoad = true,
                  Category = this.SystemService.GetCategory(TargetProject.ProjectModel)
                };

                MyViewModel.Repository.EnginePostfix = MyViewModel.Engine.EndpointNamePostfix;

                EventAggregator.GetEvent<NFProjectCreatedEvent>().Publish(MyViewModel);                 

                System.Threading.Thread.Sleep(500);
              }
            }
          }
          else if (ExportResult.ExportDefinition.ExportTarget == NFExportTarget.TextDocument && ExportResult.ExportDefinition.ExportTextDocumentTarget == NFExportTextDocumentTarget.Project)
          {
            // The target is the node selected when the export finishes, which need not be the one
            // selected when it started.
            NFNode TargetNode = this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode();

            // A project root takes neither a sibling nor a list item, so those choices become a
            // new child node.
            if(TargetNode is NFProject)
            {
              if(ExportResult.ExportDefinition.ExportTextDocumentToProjectType == NFExportTextDocumentToProjectType.NewStructureNodeSibbling || ExportResult.ExportDefinition.ExportTextDocumentToProjectType == NFExportTextDocumentToProjectType.NewListItem)
              {
                ExportResult.ExportDefinition.ExportTextDocumentToProjectType = NFExportTextDocumentToProjectType.NewStructureNodeChild; // falsche Option gewählt, besser:
              }
            }

            switch (ExportResult.ExportDefinition.ExportTextDocumentToProjectType)
            {
              // The first annotation in NF format is overwritten and retyped as NodeCommentRtf.
              // Without one, a new nfrtf annotation is added to the project or structure node.
              // Either way the text editor view is asked to refresh.
              case NFExportTextDocumentToProjectType.ContextStructureNode:
                NFAnnotation ExistingAnnotation = null;
                if (TargetNode is NFProject)
                {
                  ExistingAnnotation = ((NFProject)TargetNode).Annotations.FirstOrDefault(n => n.ContentTextIsNfFormat);
                }
                else if (TargetNode is NFStructureNode)
                {
                  ExistingAnnotation = ((NFStructureNode)TargetNode).Annotations.FirstOrDefault(n => n.ContentTextIsNfFormat);
                }

                if (ExistingAnnotation != null)
                {
                  ExistingAnnotation.ContentText = ExportResult.TextPayload;
                  ExistingAnnotation.LogicalType = (int)NFAnnotationType.NodeCommentRtf;
                  ExistingAnnotation.Modified(true);
                  // Aktuelles RTF muss dann auch sichtbar werden (nur bei internem Export innerhalb des vorgesehenen Projekts verfügbar)
                  EventAggregator.GetEvent<NFRefreshTextEditorViewEvent>().Publish(null);
                }
                else
                {
                  NFAnnotation NewAnnotation;
                  if (TargetNode is NFProject)
                  {
                    NewAnnotation = NFAnnotation.GetInstance(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id);
                    NewAnnotation.LogicalType = (int)NFAnnotationType.NodeCommentRtf;
                    NewAnnotation.ContentText = ExportResult.TextPayload;
                    NewAnnotation.ContentTextMimeFormat = "application/nfrtf";

                    TargetNode.AddAnnotation(NewAnnotation);

                    // Aktuelles RTF muss dann auch sichtbar werden (nur bei internem Export innerhalb des vorgesehenen Projekts verfügbar)
                    EventAggregator.GetEvent<NFRefreshTextEditorViewEvent>().Publish(null);
                  }
                  else if (TargetNode is NFStructureNode)
                  {
                    NewAnnotation = NFAnnotation.GetInstance(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id);
                    NewAnnotation.LogicalType = (int)NFAnnotationType.NodeCommentRtf;
                    NewAnnotation.ContentText = ExportResult.TextPayload;
                    NewAnnotation.ContentTextMimeFormat = "application/nfrtf";

                    TargetNode.AddAnnotation(NewAnnotation);

                    // Aktuelles RTF muss dann auch sichtbar werden (nur bei internem Export innerhalb des vorgesehenen Projekts verfügbar)
                    EventAggregator.GetEvent<NFRefreshTextEditorViewEvent>().Publish(null);
                  }
                }
                break;

              // The new child node gets the category DocumentExport, the export title or a default
              // title, relation columns and the exported text as its memo. It is then attached to
              // the target and published. Its project manager comes from ProjectTreeManager by the
              // controller's ProjectGuid and RepositoryGuid.
              case NFExportTextDocumentToProjectType.NewStructureNodeChild:
                var ProjectManager = ProjectTreeManager.GetProject(ExportDefinition.ProjectGuid, this.ExportDefinition.RepositoryGuid, this.ExportDefinition.TargetEnginePostfix);
                var NewNode = ProjectManager.AddNewStructureNodeAsync(TargetNode, "DocumentExport", false, true, false);
                NewNode.Title = String.IsNullOrWhiteSpace(ExportResult.ExportDefinition.TextDocumentToProjectTitle) ? Elvobex.Tools.Strings._D5ECA569_23B1_4F1D_9AE8_FD93A322E4C6 : ExportResult.ExportDefinition.TextDocumentToProjectTitle;
                NewNode.LogicalType = (int)NFStructureNodeType.TextDocumentExport;
                // With AutoDateTimeForStructureNodes off (default on), the node's ReferencedOn
                // date is cleared.
                if (!this.SystemService.GetBoolSetting("AutoDateTimeForStructureNodes", true))
                {
                  NewNode.ReferencedOn = null;
                }

                //Projektspalten
                if (this.ProjectController.NewNodeInheritsRelationColumns)
                {
                  if(TargetNode is NFProject)
                  {
                    foreach (var NewColumn in ((NFProject)TargetNode).RelationColumns)
                    {
                      NewNode.AddRelationColumn(NewColumn.CreateClone(false, true, true, true) as NFRelationColumn);
                    }
                  }
                  else if(TargetNode is NFStructureNode)
                  {
                    foreach (var NewColumn in ((NFStructureNode)TargetNode).RelationColumns)
                    {
                      NewNode.AddRelationColumn(NewColumn.CreateClone(false, true, true, true) as NFRelationColumn);
                    }
                  }
                }
                else
                {
                  var NewColumn = NFRelationColumn.GetInstance(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id, NFRelationColumnType.VisualizationColumn);
                  NewColumn.Title = "Standard";
                  NewColumn.Category = "RelationColumn_Standard";
                  NewNode.AddRelationColumn(NewColumn);
                }

                // Create and add the text as memo to the newly created node
                var NewChildMemo = NFAnnotation.GetInstance(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id);
                NewChildMemo.LogicalType = (int)NFAnnotationType.NodeCommentRtf;
                NewChildMemo.ContentText = ExportResult.TextPayload;
                NewChildMemo.ContentTextMimeFormat = "application/nfrtf";
                NewNode.AddAnnotation(NewChildMemo);

                if (TargetNode is NFProject)
                {
                  ((NFProject)TargetNode).AddRootNode(NewNode);
                }
                else if (TargetNode is NFStructureNode)
                {
                  ((NFStructureNode)TargetNode).AddChild(NewNode);
                }

                // TagClass1 is set after the node is attached and before NFAddStructureNodeEvent
                // is published; the sibling case does the same.
                NewNode.TagClass1 = "X";

                EventAggregator.GetEvent<NFAddStructureNodeEvent>().Publish(NewNode);
                break;

              // A sibling is created under the selected node's parent; a selected node without a
              // parent view model leaves the tree unchanged.
              case NFExportTextDocumentToProjectType.NewStructureNodeSibbling:
                if (this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.Parent == null)
                {
                  break;
                }

                var ParentNode = this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.Parent.GetNode();
                
                ProjectManager = ProjectTreeManager.GetProject(ExportDefinition.ProjectGuid, this.ExportDefinition.RepositoryGuid, this.ExportDefinition.TargetEnginePostfix);                
                NewNode = ProjectManager.AddNewStructureNodeAsync(ParentNode, "DocumentExport", false, true, false);

                NewNode.Title = String.IsNullOrWhiteSpace(ExportResult.ExportDefinition.TextDocumentToProjectTitle) ? Elvobex.Tools.Strings._D5ECA569_23B1_4F1D_9AE8_FD93A322E4C6 : ExportResult.ExportDefinition.TextDocumentToProjectTitle;
                NewNode.LogicalType = (int)NFStructureNodeType.TextDocumentExport;
                if (!this.SystemService.GetBoolSetting("AutoDateTimeForStructureNodes", true))
                {
                  NewNode.ReferencedOn = null;
                }

                if(this.ProjectController.NewNodeInheritsRelationColumns)
                {
                  if (ParentNode is NFProject)
                  {
                    foreach (var NewColumn in ((NFProject)ParentNode).RelationColumns)
                    {
                      NewNode.AddRelationColumn(NewColumn.CreateClone(false, true, true, true) as NFRelationColumn);
                    }
                  }
                  else if (ParentNode is NFStructureNode)
                  {
                    foreach (var NewColumn in ((NFStructureNode)ParentNode).RelationColumns)
                    {
                      NewNode.AddRelationColumn(NewColumn.CreateClone(false, true, true, true) as NFRelationColumn);
                    }
                  }
                }
                else
                {
                  var NewColumn = NFRelationColumn.GetInstance(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id, NFRelationColumnType.VisualizationColumn);
                  NewColumn.Title = "Standard";
                  NewColumn.Category = "RelationColumn_Standard";
                  NewNode.AddRelationColumn(NewColumn);
                }

                // Create and add the memo text to the newly created node
                var NewMemo = NFAnnotation.GetInstance(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id);
                NewMemo.LogicalType = (int)NFAnnotationType.NodeCommentRtf;
                NewMemo.ContentText = ExportResult.TextPayload;
                NewMemo.ContentTextMimeFormat = "application/nfrtf";
                NewNode.AddAnnotation(NewMemo);

                if (ParentNode is NFProject)
                {
                  ((NFProject)ParentNode).AddRootNode(NewNode);
                }
                else if (ParentNode is NFStructureNode)
                {
                  ((NFStructureNode)ParentNode).AddChild(NewNode);
                }
                NewNode.TagClass1 = "X";

                EventAggregator.GetEvent<NFAddStructureNodeEvent>().Publish(NewNode);
                break;

              // List items can only be added to a structure node; any other target leaves the
              // project unchanged. Here AutoDateTimeForCommentItems (default on) controls
              // ReferencedOn.
              case NFExportTextDocumentToProjectType.NewListItem:
                if (!(TargetNode is NFStructureNode))
                {
                  break;
                }

                // Create a list item with the text as memo
                var NewListItem = NFListItem.GetInstance(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id);
                NewListItem.Title = String.IsNullOrWhiteSpace(ExportResult.ExportDefinition.TextDocumentToProjectTitle) ? Elvobex.Tools.Strings._D5ECA569_23B1_4F1D_9AE8_FD93A322E4C6 : ExportResult.ExportDefinition.TextDocumentToProjectTitle;
                NewListItem.Category = "DocumentExport";
                NewListItem.LogicalType = (int)NFListItemType.TextDocumentExport;
                if (!this.SystemService.GetBoolSetting("AutoDateTimeForCommentItems", true))
                {
                  NewListItem.ReferencedOn = null;
                }

                var NewListMemo = NFAnnotation.GetInstance(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id);
                NewListMemo.LogicalType = (int)NFAnnotationType.NodeCommentRtf;
                NewListMemo.ContentText = ExportResult.TextPayload;
                NewListMemo.ContentTextMimeFormat = "application/nfrtf";
                NewListItem.AddAnnotation(NewListMemo);

                ((NFStructureNode)TargetNode).AddListItem(NewListItem);
                EventAggregator.GetEvent<NFAddListItemEvent>().Publish(NewListItem);

                break;

              default:
                //No action
                break;
            }
          }
          else
          {
            // End waiting state...
            this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
            {
              // File targets clear the busy state before the target is opened. The clearing after
              // this branch then runs a second time with the same values.
              Mouse.OverrideCursor = null;
              this.InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
              this.InfrastructureClientService.BackgroundOperationText = "";
              this.InfrastructureClientService.BackgroundOperationIsRunning = false;
            }), new object[0]).Wait();
            
            // The target is opened only when requested, possible, present on disk and not an nfx
            // file. A PDF goes to the viewer through NFViewFileEvent. Other files are started with
            // Process.Start, and a started process suppresses the later success message.
            if (ExportResult.ExportDefinition.OpenTarget &&                
                ZlpIOHelper.FileExists(ExportResult.ExportDefinition.TargetUri) &&
                ExportResult.ExportDefinition.ExportTarget != NFExportTarget.Nfx &&
                ExportResult.ExportDefinition.OpenTargetPossible)
            {
              if(ExportResult.ExportDefinition.ExportTarget == NFExportTarget.Pdf)
              {                
                // Folgendes muss auf dem UI-Thread ausgeführt werden, weil sonst WPF für den ViewFile-Aufruf einen Abbruch macht                
                this.EventAggregator.GetEvent<NFViewFileEvent>().Publish(ExportDefinition.TargetUri);
              }
              else
              {
                Process Proc = Process.Start(ExportResult.ExportDefinition.TargetUri);
                if (Proc != null)
                {
                  IsTargetAlreadyOpened = true; // Falls die Zieldatei gleich geöffnet wurde, erscheint kein Infodialog

                  Proc.WaitForInputIdle();
                }
              }
            }
          }
        }

        // End waiting state...
        this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
        {
          // The handler waits for the UI dispatcher to clear the busy state before any message box
          // is shown.
          Mouse.OverrideCursor = null;
          this.InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
          this.InfrastructureClientService.BackgroundOperationText = "";
          this.InfrastructureClientService.BackgroundOperationIsRunning = false;
        }), new object[0]).Wait();

        // A repository target shows the synchronization text, or the copy text with the repository
        // name or an unknown-name text. PDF exports show nothing, and text written into the
        // project shows a fixed notice. Other files show the title and TargetUri.
        if (ExportResult.ResultCode == NFExportResultCode.Ok)
        {
          if (ExportResult.ExportDefinition != null && !IsTargetAlreadyOpened)
          {
            if(ExportDefinition.ExportTarget == NFExportTarget.Repository)
            {
              var TargetRepository = this.InfrastructureClientService.AccessibleRepositorys.FirstOrDefault(r => r.Id == ExportDefinition.TargetRepositoryGuid);

              if (ExportDefinition.FirstSynchronization)
              {
                this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
                {
                  this.InfrastructureClientService.ShowMessageBox(
                     String.Format(Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_Das_Online_Projekt___0___wurde_erfolgreich_in_die_Offline_Kopie_synchronisiert_, ExportResult.ExportDefinition.SourceRootTitle),
                      Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_Hinweis,
                      NFMessageBoxButton.OK,
                      NFMessageBoxImage.Information);
                }), new object[0]).Wait();                
              }
              else
              {
                this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
                {
                  this.InfrastructureClientService.ShowMessageBox(
                      String.Format(Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_, ExportResult.ExportDefinition.SourceRootTitle, TargetRepository != null ? TargetRepository.Name : Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted__Unbekannt_),
                      Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_Hinweis,
                      NFMessageBoxButton.OK,
                      NFMessageBoxImage.Information);
                }), new object[0]).Wait();
              }              
            }
            else if (ExportResult.ExportDefinition.ExportTarget != NFExportTarget.Pdf)
            {
              if (ExportResult.ExportDefinition.ExportTarget != NFExportTarget.TextDocument || ExportResult.ExportDefinition.ExportTextDocumentTarget != NFExportTextDocumentTarget.Project)
              {
                this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
                {
                  this.InfrastructureClientService.ShowMessageBox(
                      String.Format(Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_2, ExportResult.ExportDefinition.SourceRootTitle, ExportResult.ExportDefinition.TargetUri),
                      Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_Hinweis,
                      NFMessageBoxButton.OK,
                      NFMessageBoxImage.Information);
                }), new object[0]).Wait();
              }
              else
              {
                this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
                {
                  this.InfrastructureClientService.ShowMessageBox(
                      Elvobex.Tools.Strings._C4ECA569_23B1_4F1D_9AE8_FD93A322E4C6,
                      Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_Hinweis,
                      NFMessageBoxButton.OK,
                      NFMessageBoxImage.Information);
                }), new object[0]).Wait();
              }
            }
          }
        }
        else if (ExportResult.ResultCode == NFExportResultCode.Aborted)
        {                   
          // An aborted export shows a warning with the source title. Any other result code logs
          // the title, TargetUri and error message and shows an error box.
          this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
          {
            this.InfrastructureClientService.ShowMessageBox(
                String.Format(Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_Der_Export_von___0___wurde_vorzeitig_abgebrochen_, ExportResult.ExportDefinition.SourceRootTitle),
                Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_Hinweis,
                NFMessageBoxButton.OK,
                NFMessageBoxImage.Warning);
          }), new object[0]).Wait();
        }       
        else
        {
          string ProtocolLine = String.Format(Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_3, ExportResult.ExportDefinition.SourceRootTitle, ExportResult.ExportDefinition.TargetUri);
          ProtocolLine += ExportResult.ErrorMessage;
          EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(ProtocolLine);          

          this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
          {
            this.InfrastructureClientService.ShowMessageBox(
                String.Format(Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_4, ExportResult.ExportDefinition.SourceRootTitle),
                Elvobex.Tools.Strings.NFExportImportController_Import_Fehler,
                NFMessageBoxButton.OK,
                NFMessageBoxImage.Error);
          }), new object[0]).Wait();
        }

        // Exports with an empty ProjectGuid refresh the first root node of the open project
        // structure, which then needs at least one root node.
        if(ExportResult.ExportDefinition != null && ExportResult.ExportDefinition.ProjectGuid == Guid.Empty)
        {
          this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
          {
            if(this.InfrastructureClientService.ActiveOpenProjectStructureViewModel != null)
            {
              this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes[0].OnRefresh();
            }
          }), new object[0]).Wait();
        }
      }
    }

    #endregion

    #region import worker methods...

    /// <summary>
    /// Resolves the repository by engine postfix and Guid, initializes the import manager with it
    /// and this worker, and returns the manager's result. Any argument other than
    /// NFImportDefinition leaves e.Result null.
    /// </summary>
    private void ImportWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
      if (e.Argument is NFImportDefinition)
      {        
        EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000025);

        NFImportDefinition MyImportDefinition = e.Argument as NFImportDefinition;
        NFRepository repository = this.SystemService.GetRepository(MyImportDefinition.EnginePostfix, MyImportDefinition.RepositoryGuid);
        repository.EnginePostfix = MyImportDefinition.EnginePostfix;

        this.ImportManager.Initialize(repository, ImportWorker);
        e.Result = this.ImportManager.Import(MyImportDefinition);
      }
    }
    
    private void ImportWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
    {
    }

    /// <summary>
    /// Runs when ImportWorker finishes. With a result it logs end and duration and clears the busy
    /// flags. It reports success or errors unless Silent or SuppressMsgDialogs is set. It then
    /// opens a new project or refreshes the tree for node imports, and deletes the source if
    /// requested. ExitAfterImport shuts down afterwards whatever the result, even when the worker
    /// threw.
    /// </summary>
    private void ImportWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
      if (e.Error == null && e.Result is NFImportResult)
      {
        EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000026);

        _StopWatch.Stop();
        EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Elvobex.Tools.Strings.NFExportImportController_ImportWorker_RunWorkerCompleted_Dauer_des_letzten_Imports___0_00___1_00___2_00_, _StopWatch.Elapsed.Hours, _StopWatch.Elapsed.Minutes, _StopWatch.Elapsed.Seconds));        

        var ImportResult = e.Result as NFImportResult;

        // End waiting state...
        this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
        {
          this.InfrastructureClientService.BackgroundOperationIsInDeterminate = false;          
          this.InfrastructureClientService.BackgroundOperationIsRunning = false;
        }), new object[0]).Wait();
        
        // An Ok result with a non-blank ErrorMessage is reported as an error, yet the tree updates
        // and source deletion below still run. Mail sources use their own pair of messages.
        if (ImportResult.ResultCode == NFImportResultCode.Ok && ImportResult.ImportDefinition != null)
        {
          if (ImportResult.ImportDefinition.ImportSource == NFImportSource.EMail)
          {
            if (String.IsNullOrWhiteSpace(ImportResult.ErrorMessage))
            {
              if (!ImportDefinition.Silent && !ImportDefinition.SuppressMsgDialogs)
              {
                this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
                {
                  Mouse.OverrideCursor = null;
                  this.InfrastructureClientService.ShowMessageBox(
                      String.Format(Elvobex.Tools.Strings.NFExportImportController_ImportWorker_RunWorkerCompleted_, ImportResult.SourceUri),
                      Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_Hinweis,
                      NFMessageBoxButton.OK,
                      NFMessageBoxImage.Information);
                }), new object[0]).Wait();
              }
            }
            else
            {
              var ProtocolLine = string.Format(Elvobex.Tools.Strings.NFExportImportController_ImportWorker_RunWorkerCompleted_7, ImportResult.SourceUri);
              ProtocolLine += ImportResult.ErrorMessage;
              this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(ProtocolLine);

              if (!ImportDefinition.Silent && !ImportDefinition.SuppressMsgDialogs)
              {                
                this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
                {
                  Mouse.OverrideCursor = null;
                  this.InfrastructureClientService.ShowMessageBox(
                    String.Format(Elvobex.Tools.Strings.NFExportImportController_ImportWorker_RunWorkerCompleted_8, ImportResult.SourceUri),
                    Elvobex.Tools.Strings.NFExportImportController_Import_Fehler,
                    NFMessageBoxButton.OK,
                    NFMessageBoxImage.Error);
                }), new object[0]).Wait();
              }
            }
          }
          else if (String.IsNullOrWhiteSpace(ImportResult.ErrorMessage))
          {
            if (!ImportDefinition.Silent && !ImportDefinition.SuppressMsgDialogs)
            {
              this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
              {
                Mouse.OverrideCursor = null;
                this.InfrastructureClientService.ShowMessageBox(
                    String.Format(Elvobex.Tools.Strings.NFExportImportController_ImportWorker_RunWorkerCompleted_2, ImportResult.SourceUri),
                    Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_Hinweis,
                    NFMessageBoxButton.OK,
                    NFMessageBoxImage.Information);
              }), new object[0]).Wait();
            }
          }
          else
          {
            string ProtocolLine = String.Format(Elvobex.Tools.Strings.NFExportImportController_ImportWorker_RunWorkerCompleted_7, ImportResult.SourceUri);
            ProtocolLine += ImportResult.ErrorMessage;
            EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(ProtocolLine);

            if (!ImportDefinition.Silent && !ImportDefinition.SuppressMsgDialogs)
            {
              this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
              {
                Mouse.OverrideCursor = null;
                this.InfrastructureClientService.ShowMessageBox(
                  String.Format(Elvobex.Tools.Strings.NFExportImportController_ImportWorker_RunWorkerCompleted_8, ImportResult.SourceUri),
                  Elvobex.Tools.Strings.NFExportImportController_Import_Fehler,
                  NFMessageBoxButton.OK,
                  NFMessageBoxImage.Error);
              }), new object[0]).Wait();
            }
          }

          // A new project is opened only when OpenProject is set: repository imports publish
          // NFProjectCreatedEvent, file imports NFProjectSelectedEvent.
          if (ImportResult.ImportDefinition.CreateNewProject)
          {
            if (this.ImportDefinition.OpenProject)
            {
              var SourceProject = this.ProjectTreeManager.GetProject(ImportResult.ImportRootGuid, ImportResult.ImportDefinition.RepositoryGuid, ImportResult.ImportDefinition.EnginePostfix);
              if (SourceProject != null)
              {
                NFStructureItemViewModel MyViewModel = new NFStructureItemViewModel()
                {
                  Engine = this.InfrastructureClientService.AccessibleEngines.First(r => r.EndpointNamePostfix == ImportResult.ImportDefinition.EnginePostfix),
                  Repository = this.SystemService.GetRepository(ImportResult.ImportDefinition.EnginePostfix, ImportResult.ImportDefinition.RepositoryGuid),
                  ProjectManager = SourceProject,
                  IsOpen = false,
                  IsVisible = true,
                  ForceDocumentListLoad = true,
                  Category = this.SystemService.GetCategory(SourceProject.ProjectModel)
                };

                MyViewModel.Repository.EnginePostfix = MyViewModel.Engine.EndpointNamePostfix;

                if (ImportResult.ImportDefinition.SaveInRepository)
                {
                  EventAggregator.GetEvent<NFProjectCreatedEvent>().Publish(MyViewModel);
                  System.Threading.Thread.Sleep(500);
                }
                else
                {
                  EventAggregator.GetEvent<NFProjectSelectedEvent>().Publish(MyViewModel);
                }
              }
            }
          }
          else 
          {
            NFStructureNode TargetNode = null;
            // The imported node is taken from the result when present; otherwise it is reloaded
            // from the repository by ImportRootGuid.
            if (ImportResult.NewStructureNode == null)
            {
              TargetNode = this.RepositoryService.GetStructureNode(ImportResult.ImportDefinition.EnginePostfix, ImportResult.ImportDefinition.RepositoryGuid, ImportResult.ImportRootGuid, true, true, true, true, false, true, true, true, true);
            }
            else
            {
              TargetNode = ImportResult.NewStructureNode;
            }

            if (TargetNode != null)
            {
              if (ImportResult.ImportDefinition.AsChild || ImportResult.ImportDefinition.AsSibbling)
              {
                // Child and sibling imports update the row versions of all three target objects
                // stored by Import; replace-parent imports update only the parent's.
                if (ImportResult.ConcurrencyItemBag != null)
                {
                  ImportResult.ConcurrencyItemBag.UpdateRowVersion(this._TargetProject);
                  ImportResult.ConcurrencyItemBag.UpdateRowVersion(this._TargetStructureNode);
                  ImportResult.ConcurrencyItemBag.UpdateRowVersion(this._TargetStructureNodeParent);
                }

                if (this.InfrastructureClientService.ActiveOpenProjectStructureViewModel != null && this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel != null)
                {
                  // If FindTreeNode locates the node in the open tree, it is reloaded by Id;
                  // otherwise it is published as a newly added node.
                  bool TargetNodeIsRootNode = this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.FindTreeNode(TargetNode) != null;
                  if (TargetNodeIsRootNode)
                  {
                    this.EventAggregator.GetEvent<NFReloadStructureNodeEvent>().Publish(TargetNode.Id);
                    System.Threading.Thread.Sleep(200);
                  }
                  else
                  {                    
                    this.EventAggregator.GetEvent<NFAddStructureNodeEvent>().Publish(TargetNode);
                    System.Threading.Thread.Sleep(200);
                  }
                }
              }
              else if (ImportResult.ImportDefinition.ReplaceTargetParent)
              {
                if (ImportResult.ConcurrencyItemBag != null)
                {
                  ImportResult.ConcurrencyItemBag.UpdateRowVersion(this._TargetStructureNodeParent);
                }

                // After a replace, the selected node's parent is reloaded, provided the open
                // structure view has a selection with a parent.
                if (this.InfrastructureClientService.ActiveOpenProjectStructureViewModel != null && this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel != null && this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.Parent != null)
                {
                  this.EventAggregator.GetEvent<NFReloadStructureNodeEvent>().Publish(this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.Parent.GetNode().Id);
                  System.Threading.Thread.Sleep(200);
                }
              }
            }
            // The document list of the import repository is reloaded after every import into an
            // existing project.
            EventAggregator.GetEvent<NFReloadDocumentListEvent>().Publish(ImportResult.ImportDefinition.RepositoryGuid);
          }

          int NewDocumentCount = ImportResult.ImportDefinition.NewDocumentGuids.Count;

          // Mail imports never delete their source. Other sources are removed with
          // DeleteLockedFile, given 5000 as its second argument. A failed deletion shows a warning
          // naming the source.
          if (this.ImportDefinition.DeleteSourceAfterImport && this.ImportDefinition.ImportSource != NFImportSource.EMail)
          {
            if(!NFSystemTools.DeleteLockedFile(this.ImportDefinition.SourceUri, 5000))
            { 
              this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
              {
                Mouse.OverrideCursor = null;

                this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
                {
                  this.InfrastructureClientService.ShowMessageBox(
                        String.Format(Elvobex.Tools.Strings.NFExportImportController_ImportWorker_RunWorkerCompleted_6, this.ImportDefinition.SourceUri),
                        Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_Hinweis,
                        NFMessageBoxButton.OK,
                        NFMessageBoxImage.Warning);
                }), new object[0]);
              }), new object[0]).Wait();
            }            
          }
        }
        else if (ImportResult.ResultCode == NFImportResultCode.Aborted)
        {
          if (!ImportDefinition.Silent && !ImportDefinition.SuppressMsgDialogs)
          {
            this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
            {
              Mouse.OverrideCursor = null;
              this.InfrastructureClientService.ShowMessageBox(
                  String.Format(Elvobex.Tools.Strings.NFExportImportController_ImportWorker_RunWorkerCompleted_Der_Import_von___0___wurde_vorzeitig_abgebrochen_, ImportResult.SourceUri),
                  Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_Hinweis,
                  NFMessageBoxButton.OK,
                  NFMessageBoxImage.Warning);
            }), new object[0]).Wait();
          }
        }   
        else
        {
          string ProtocolLine = String.Format(Elvobex.Tools.Strings.NFExportImportController_ImportWorker_RunWorkerCompleted_7, ImportResult.SourceUri);
          ProtocolLine += ImportResult.ErrorMessage;
          EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(ProtocolLine);

          if (!ImportDefinition.Silent && !ImportDefinition.SuppressMsgDialogs)
          {
            this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
            {
              Mouse.OverrideCursor = null;
              this.InfrastructureClientService.ShowMessageBox(
                String.Format(Elvobex.Tools.Strings.NFExportImportController_ImportWorker_RunWorkerCompleted_8, ImportResult.SourceUri),
                Elvobex.Tools.Strings.NFExportImportController_Import_Fehler,
                NFMessageBoxButton.OK,
                NFMessageBoxImage.Error);
            }), new object[0]).Wait();
          }
        }       
      }

      if (ImportDefinition.ExitAfterImport)
      {
        this.EventAggregator.GetEvent<NFShutDownEvent>().Publish(NFProcessExitCode.OK);
      }
    }
    
    #endregion

    #region migration worker methods...

    /// <summary>
    /// Logs the start with the source path, resolves the repository and runs MigrateFromPreVersion6
    /// on this worker's thread; the result is an NFMigrationResult.
    /// </summary>
    private void MigrationWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
      if (e.Argument is NFImportDefinition)
      {
        NFImportDefinition MyImportDefinition = e.Argument as NFImportDefinition;
        EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(String.Format(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000027, MyImportDefinition.SourceUri));

        NFRepository repository = this.SystemService.GetRepository(MyImportDefinition.EnginePostfix, MyImportDefinition.RepositoryGuid);
        repository.EnginePostfix = MyImportDefinition.EnginePostfix;

        this.MigrationManager.Initialize(repository, MigrationWorker);
        e.Result = this.MigrationManager.MigrateFromPreVersion6(MyImportDefinition);
      }
    }

    private void MigrationWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
    {
    }
    
    /// <summary>
    /// Runs when MigrationWorker finishes; here the busy flags are cleared without waiting for the
    /// dispatcher. On success it logs files that could not be found, shows the matching notice,
    /// deletes the source if requested and opens the project. Aborts and errors get their own
    /// messages. Unlike the import handler, ExitAfterImport is acted on only when a result arrived.
    /// </summary>
    private void MigrationWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
      if (e.Error == null && e.Result is NFMigrationResult)
      {
        EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000028);

        _StopWatch.Stop();
        EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Elvobex.Tools.Strings.NFExportImportController_MigrationWorker_RunWorkerCompleted_Dauer_des_letzten__NF5_Imports___0_00___1_00___2_00_, _StopWatch.Elapsed.Hours, _StopWatch.Elapsed.Minutes, _StopWatch.Elapsed.Seconds));        

        var MigrationResult = e.Result as NFMigrationResult;

        // End waiting state...
        this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
        {
          this.InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
          this.InfrastructureClientService.BackgroundOperationIsRunning = false;
        }), new object[0]);

        if (MigrationResult.ResultCode == NFMigrationResultCode.Ok)
        {
          // The migrated project is looked up by the ProjectGuid reported in the result, before
          // any message is shown.
          var SourceProject = this.ProjectTreeManager.GetProject(MigrationResult.ProjectGuid, MigrationResult.ImportDefinition.RepositoryGuid, MigrationResult.ImportDefinition.EnginePostfix);

          // show the information message that the import is finished successfully
          if (MigrationResult.FilenamesNotFound.Any())
          {
            // Each missing file name is followed by a line break, so the protocol entry lists one
            // name per line after the heading text.
            string ProtocolLine = string.Format(Elvobex.Tools.Strings.NFExportImportController_MigrationWorker_RunWorkerCompleted_, MigrationResult.Filename);
            foreach(var ItemLine in MigrationResult.FilenamesNotFound)
            {
              ProtocolLine += ItemLine;
              ProtocolLine += Environment.NewLine;
            }

            EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(ProtocolLine);

            if (!ImportDefinition.Silent && !ImportDefinition.SuppressMsgDialogs)
            {
              this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
              {
                Mouse.OverrideCursor = null;
                this.InfrastructureClientService.ShowMessageBox(
                 String.Format(Elvobex.Tools.Strings.NFExportImportController_MigrationWorker_RunWorkerCompleted_2, MigrationResult.Filename),
                 Elvobex.Tools.Strings.NFExportImportController_MigrationWorker_RunWorkerCompleted_Hinweis___Warnung,
                 NFMessageBoxButton.OK,
                 NFMessageBoxImage.Warning);
              }), new object[0]).Wait();
            }
          }
          else if (!ImportDefinition.Silent && !ImportDefinition.SuppressMsgDialogs)
          {
            this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
            {
              Mouse.OverrideCursor = null;

              this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
              {
                this.InfrastructureClientService.ShowMessageBox(
                      String.Format(Elvobex.Tools.Strings.NFExportImportController_MigrationWorker_RunWorkerCompleted_3, MigrationResult.Filename),
                      Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_Hinweis,
                      NFMessageBoxButton.OK,
                      NFMessageBoxImage.Information);
              }), new object[0]);
            }), new object[0]).Wait();
          }

          // The source is deleted as after an import, with the same warning text when deletion
          // fails.
          if (this.ImportDefinition.DeleteSourceAfterImport && !NFSystemTools.DeleteLockedFile(this.ImportDefinition.SourceUri, 5000))
          {
            this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
            {
              Mouse.OverrideCursor = null;
              this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
              {
                this.InfrastructureClientService.ShowMessageBox(
                  String.Format(Elvobex.Tools.Strings.NFExportImportController_ImportWorker_RunWorkerCompleted_6, this.ImportDefinition.SourceUri),
                  Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_Hinweis,
                  NFMessageBoxButton.OK,
                  NFMessageBoxImage.Warning);
              }), new object[0]);
            }), new object[0]).Wait();
          }

          // HUB:17257
          if (SourceProject != null && this.ImportDefinition.OpenProject)
          {
            // Opening follows the import rule: repository imports announce a created project, file
            // imports select it.
            NFStructureItemViewModel MyViewModel = new NFStructureItemViewModel()
            {
              Engine = this.InfrastructureClientService.AccessibleEngines.First(r => r.EndpointNamePostfix == MigrationResult.ImportDefinition.EnginePostfix),
              Repository = this.SystemService.GetRepository(MigrationResult.ImportDefinition.EnginePostfix, MigrationResult.ImportDefinition.RepositoryGuid),
              ProjectManager = SourceProject,
              IsOpen = false,
              IsVisible = true,
              ForceDocumentListLoad = true,
              Category = this.SystemService.GetCategory(SourceProject.ProjectModel)
            };

            MyViewModel.Repository.EnginePostfix = MyViewModel.Engine.EndpointNamePostfix;

            if (this.ImportDefinition.SaveInRepository)
            {
              EventAggregator.GetEvent<NFProjectCreatedEvent>().Publish(MyViewModel);
              System.Threading.Thread.Sleep(500);
            }
            else
            {
              EventAggregator.GetEvent<NFProjectSelectedEvent>().Publish(MyViewModel);
            }
          }
        }
        else if (MigrationResult.ResultCode == NFMigrationResultCode.Aborted)
        {
          if (!ImportDefinition.Silent && !ImportDefinition.SuppressMsgDialogs)
          {
            this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
            {
              Mouse.OverrideCursor = null;
              this.InfrastructureClientService.ShowMessageBox(
                String.Format(Elvobex.Tools.Strings.NFExportImportController_MigrationWorker_RunWorkerCompleted_Der_Import_des_Elvobex_5_Projekts___0___wurde_vorzeitig_abgebrochen_, MigrationResult.Filename),
                Elvobex.Tools.Strings.NFExportImportController_ExportWorker_RunWorkerCompleted_Hinweis,
                NFMessageBoxButton.OK,
                NFMessageBoxImage.Warning);
            }), new object[0]);
          }
        }
        else
        {                    
          // A failed migration logs the file name and error message and shows an error box unless
          // dialogs are suppressed.
          string ProtocolLine = String.Format(Elvobex.Tools.Strings.NFExportImportController_Import_3, MigrationResult.Filename);
          ProtocolLine += MigrationResult.ErrorMessage;
          EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(ProtocolLine);

          if (!ImportDefinition.Silent && !ImportDefinition.SuppressMsgDialogs)
          {
            this.InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)(() =>
            {
              Mouse.OverrideCursor = null;

              this.InfrastructureClientService.ShowMessageBox(
               String.Format(Elvobex.Tools.Strings.NFExportImportController_Import_5, MigrationResult.Filename),
               Elvobex.Tools.Strings.NFExportImportController_Import_Fehler,
               NFMessageBoxButton.OK,
               NFMessageBoxImage.Error);
            }), new object[0]);
          }
        }

        if (ImportDefinition.ExitAfterImport)
        {
          this.EventAggregator.GetEvent<NFShutDownEvent>().Publish(NFProcessExitCode.OK);
        }
      }
    }

    #endregion

  }
}
