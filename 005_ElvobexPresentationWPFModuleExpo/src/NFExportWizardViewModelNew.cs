/*
 * A view model runs a three-page export wizard. It resolves its controllers through the service
 * locator and takes the controller's ExportDefinition. Initialize fills that definition from
 * stored settings, relation columns and a chosen target repository. Previous, Next, Finish and
 * Cancel are enabled from the current page's position, page validity and definition flags. Any
 * PropertyChanged on the definition re-evaluates those commands, and Finish passes the definition
 * to the controller's Export, closing the view on success. Two further page view models, a third
 * import page and a third export page, report themselves always valid and have no command logic.
 */
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Input;
using System.IO;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.ServiceLocation;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    /// <summary>
    /// Exported as Shared, so the container hands out one instance per container. Values set on it
    /// stay in place until Initialize overwrites them.
    /// </summary>
    [Export(typeof(NFExportWizardViewModelNew))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFExportWizardViewModelNew : NFViewModel
    {
        /// <summary>
        /// Guards Dispose so the event unsubscription runs at most once.
        /// </summary>
        bool _Disposed;

        #region Pages \ Properties

        /// <summary>
        /// Backing field for CurrentPage. Change it only through that setter so that each page's
        /// IsCurrentPage flag stays in step.
        /// </summary>
        NFWizardPageViewModelBase _CurrentPage;
        /// <summary>
        /// Must be set before Finish or Cancel runs, because both call View.Close.
        /// </summary>
        public INFExportWizardViewNew View { get; set; }
        public INFProjectController ProjectController { get; private set; }
        public INFExportImportController ExportImportController { get; private set; }
        public INFViewerController ViewerController { get; private set; }
        /// <summary>
        /// First taken from the controller in the constructor and taken again in Initialize. Only
        /// Initialize attaches the PropertyChanged handler that refreshes the commands.
        /// </summary>
        public NFExportDefinition ExportDefinition { get; set; }
        /// <summary>
        /// Built in Initialize from the accessible repositories. The SelectedTargetRepositoryId
        /// setter looks up entries in it, so it has to exist before a non-empty id is set while
        /// ExportDefinition is present.
        /// </summary>
        public NFObservableCollection<NFRepository> TargetRepositories { get; private set; }
        Guid _SelectedTargetRepositoryId;

        /// <summary>
        /// Setting an id other than the current one raises the notification. When the id is
        /// non-empty and a definition exists, the setter also copies the target into the
        /// definition: the id, the engine postfix and a secret fetched for that postfix and id.
        /// Setting Guid.Empty updates only the field and leaves the definition's target fields
        /// unchanged.
        /// </summary>
        public Guid SelectedTargetRepositoryId
        {
            get
            {
                return _SelectedTargetRepositoryId;
            }

            set
            {
                if (_SelectedTargetRepositoryId != value)
                {
                    _SelectedTargetRepositoryId = value;
                    RaisePropertyChanged("SelectedTargetRepositoryId");
                    if (value != Guid.Empty && ExportDefinition != null)
                    {
                        ExportDefinition.TargetRepositoryGuid = _SelectedTargetRepositoryId;
                        // When the id is not in TargetRepositories, the postfix falls back to
                        // "$Localhost". The secret below is then requested for that fallback
                        // postfix.
                        NFRepository TargetRepository = TargetRepositories.FirstOrDefault(r => r.Id == _SelectedTargetRepositoryId);
                        if (TargetRepository != null)
                            ExportDefinition.TargetEnginePostfix = TargetRepository.EnginePostfix;
                        else
                            ExportDefinition.TargetEnginePostfix = "$Localhost";
                        ExportDefinition.TargetSecret = RepositoryService.GetSecret(ExportDefinition.TargetEnginePostfix, _SelectedTargetRepositoryId);
                    }
                }
            }
        }

        /// <summary>
        /// Maps integer keys to localized labels. The entries are listed in the key order 1, 3, 2,
        /// 4, which is the order a bound list shows them.
        /// </summary>
        public NFObservableCollection<NFIntToStringMapItem> TextDocumentToProjectTypesMap { get; private set; }
        readonly Stopwatch _StopWatch = new Stopwatch();

        #region Pages

        /// <summary>
        /// Ignores assigning the same page. Otherwise it clears IsCurrentPage on the old page and
        /// sets it on the new one. IsOnLastPage is raised too because it is computed from the
        /// current page.
        /// </summary>
        public NFWizardPageViewModelBase CurrentPage
        {
            get { return _CurrentPage; }
            private set
            {
                if (value == _CurrentPage)
                    return;

                if (_CurrentPage != null)
                    _CurrentPage.IsCurrentPage = false;

                _CurrentPage = value;
                if (_CurrentPage != null)
                    _CurrentPage.IsCurrentPage = true;

                RaisePropertyChanged("CurrentPage");
                RaisePropertyChanged("IsOnLastPage");
            }
        }

        /// <summary>
        /// With three pages this is true only at index 2. With no current page the index is -1, so
        /// it is false.
        /// </summary>
        public bool IsOnLastPage
        {
            get
            {
                return CurrentPageIndex == Pages.Count - 1;
            }
        }

        /// <summary>
        /// Returns -1 when no page is current, and also when the current page is not in Pages,
        /// because IndexOf yields -1.
        /// </summary>
        private int CurrentPageIndex
        {
            get
            {
                if (CurrentPage == null)
                    return -1;
                return Pages.IndexOf(CurrentPage);
            }
        }

        ReadOnlyCollection<NFWizardPageViewModelBase> _Pages;
        /// <summary>
        /// The first read builds the pages, so any access to Pages, including from the commands'
        /// predicates, may trigger their creation.
        /// </summary>
        public ReadOnlyCollection<NFWizardPageViewModelBase> Pages
        {
            get
            {
                if (_Pages == null)
                    CreatePages();
                return _Pages;
            }
        }

        #endregion Pages: Collection and SelectedPage

        #region FooterText

        public string FooterTextLabel { get; set; }

        public string FooterTextContent { get; set; }

        #endregion FooterText

        #region CommandText

        /// <summary>
        /// Each button label is looked up through Localizer on every read. Finish uses the
        /// ExportImport module's resources and the other buttons use Common.
        /// </summary>
        public string ButtonPreviousText
        {
            get { return Localizer.GetString("Common", "WizardPrevious", "", ""); }
        }

        public string ButtonNextText
        {
            get { return Localizer.GetString("Common", "WizardNext", "", ""); }
        }

        public string ButtonFinishText
        {
            get { return Localizer.GetString("Manager.Module.ExportImport", "ExportWizardFinish", "", ""); }
        }

        public string ButtonCancelText
        {
            get { return Localizer.GetString("Common", "Cancel", "", ""); }
        }

        /// <summary>
        /// True only while an open structure item view model exists. Initialize uses it to switch a
        /// Project text-document target back to NewFile.
        /// </summary>
        public bool ExportTextDocumentIntoProjectPossible
        {
            get
            {
                return InfrastructureClientService.ActiveOpenStructureItemViewModel != null;
            }
        }

        #endregion CommandText

        #endregion Pages \ Properties

        #region Commands

        public ICommand MovePreviousCommand { get; private set; }
        public ICommand MoveNextCommand { get; private set; }
        public ICommand FinishCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand NotImplementedCommand { get; private set; }

        #endregion Commands

        #region Constructor

        /// <summary>
        /// The project and export/import controllers are resolved without protection, so a failed
        /// resolution propagates. The viewer controller is optional: any exception while resolving
        /// it is caught and null is stored.
        /// </summary>
        public NFExportWizardViewModelNew()
            : base(true)
        {
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
            ExportImportController = ServiceLocator.Current.GetInstance<INFExportImportController>();
            try
            {
                ViewerController = ServiceLocator.Current.GetInstance<INFViewerController>();
            }
            catch
            {
                ViewerController = null;
            }
            TextDocumentToProjectTypesMap = new NFObservableCollection<NFIntToStringMapItem>() { new NFIntToStringMapItem() { Key = 1, Value = Strings._04ECA569_23B1_4F1D_9AE8_FD93A322E4C6 }, 
                                                                                             new NFIntToStringMapItem() { Key = 3, Value = Strings._04ECA569_23B1_4F1D_9AE8_FD93A322E4C7 }, 
                                                                                             new NFIntToStringMapItem() { Key = 2, Value = Strings._04ECA569_23B1_4F1D_9AE8_FD93A322E4C8 }, 
                                                                                             new NFIntToStringMapItem() { Key = 4, Value = Strings._04ECA569_23B1_4F1D_9AE8_FD93A322E4C9 } 
                                                                                             };

            // Each command pairs a handler with its predicate. WPF re-queries the predicates only
            // when UpdateCommandStates raises CanExecuteChanged.
            NotImplementedCommand = new DelegateCommand(this.OnNotImplemented, this.CanNotImplemented);
            MovePreviousCommand = new DelegateCommand(this.OnMovePrevious, this.CanMovePrevious);
            MoveNextCommand = new DelegateCommand(this.OnMoveNext, this.CanMoveNext);
            FinishCommand = new DelegateCommand(this.OnFinish, this.CanFinish);
            CancelCommand = new DelegateCommand(this.OnCancel, this.CanCancel);
            // This assignment does not subscribe to the definition's PropertyChanged, so command
            // states are not refreshed by definition changes until Initialize runs.
            ExportDefinition = ExportImportController.ExportDefinition;
        }

        #endregion Constructor

        #region Dispose

        /// <summary>
        /// Unsubscription happens only on the first call with disposing true. _Disposed is set in
        /// every case and the base Dispose is always called, including on repeated calls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    UnsubscribeFromEvents();
                }
            }
            _Disposed = true;
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Private

        private void Clear()
        {
        }

        /// <summary>
        /// The page order is fixed. CanMoveNext checks indexes 0 and 1, and CanFinish starts from
        /// Pages[0], so reordering or adding pages changes which page those rules refer to.
        /// </summary>
        private void CreatePages()
        {
            List<NFWizardPageViewModelBase> pages = new List<NFWizardPageViewModelBase>()
            {
                new NFExportFirstPageViewModelNew(this),
                new NFExportSecondPageViewModelNew(this),
                new NFExportThirdPageViewModelNew(this)
        };
            _Pages = new ReadOnlyCollection<NFWizardPageViewModelBase>(pages);
        }

        private void OnNotImplemented()
        {
        }

        private bool CanNotImplemented()
        {
            return true;
        }

        /// <summary>
        /// Relies on CanMovePrevious having ensured an index above 0; from index 0 the lookup at -1
        /// would throw. Command states are refreshed because the new position changes what each
        /// command allows.
        /// </summary>
        private void OnMovePrevious()
        {
            CurrentPage = Pages[CurrentPageIndex - 1];

            this.UpdateCommandStates();
        }

        private bool CanMovePrevious()
        {
            return CurrentPageIndex > 0;
        }

        /// <summary>
        /// Relies on CanMoveNext having ensured the current page is not the last. Commands are
        /// refreshed afterwards for the new position.
        /// </summary>
        private void OnMoveNext()
        {
            CurrentPage = Pages[CurrentPageIndex + 1];

            this.UpdateCommandStates();
        }

        /// <summary>
        /// Next requires a current page that is valid and not last. From page 0 or page 1 it
        /// additionally requires ExportDefinition.ExportToTextDocument. For example, on a valid
        /// page 0 with ExportToTextDocument false, Next stays disabled and only Finish can complete
        /// the wizard.
        /// </summary>
        private bool CanMoveNext()
        {
            if (CurrentPage != null && CurrentPage.IsValid() && CurrentPageIndex < Pages.Count - 1)
            {
                if (CurrentPageIndex == 0)
                {
                    return ExportDefinition.ExportToTextDocument;
                }
                else if (CurrentPageIndex == 1)
                {
                    return ExportDefinition.ExportToTextDocument;
                }
                else
                    return true;
            }
            else
                return false;
        }

        /// <summary>
        /// PreserveTextformat is forced to false here, overriding the value loaded by GetSettings.
        /// The view closes only when Export returns true, so a failed export leaves the wizard open
        /// with its current input.
        /// </summary>
        private void OnFinish()
        {
            ExportDefinition.PreserveTextformat = false;
            if (ExportImportController.Export(ExportDefinition, TargetRepositories, SelectedTargetRepositoryId))
                View.Close();
        }

        /// <summary>
        /// Finish is enabled only when every page reports valid. Pages[0] is checked once as the
        /// seed and again inside the loop. The result does not depend on the current page, so
        /// Finish can be enabled from the first page.
        /// </summary>
        private bool CanFinish()
        {
            bool isValid = Pages[0].IsValid();
            foreach (NFWizardPageViewModelBase page in Pages)
            {
                isValid = isValid && page.IsValid();
            }
            return isValid;
        }

        /// <summary>
        /// Closes the view without exporting or touching the definition.
        /// </summary>
        private void OnCancel()
        {
            View.Close();
        }

        private bool CanCancel()
        {
            return true;
        }

        #endregion Private

        #region Public

        /// <summary>
        /// The order matters. First detach from the previous definition, then take and subscribe to
        /// the controller's current one. Settings are loaded next because GetSettings needs a
        /// non-null definition, and the later steps read and override those settings. The optional
        /// argument is not used.
        /// </summary>
        public void Initialize(object Obj = null)
        {
            Clear();
            if (ExportDefinition != null)
                ExportDefinition.PropertyChanged -= ExportDefinition_PropertyChanged;
            ExportDefinition = ExportImportController.ExportDefinition;
            ExportDefinition.PropertyChanged += ExportDefinition_PropertyChanged;
            GetSettings();
            // Sort flags are checked with priority sort index, then title, then referenced-on. For
            // example, SortBySortIndex and SortByTitle both true selects SortTypes[0]. If none is
            // true, SelectedSortType is left unchanged.
            if (ExportDefinition.SortBySortIndex)
                ExportDefinition.SelectedSortType = ExportDefinition.SortTypes[0];
            else if (ExportDefinition.SortByTitle)
                ExportDefinition.SelectedSortType = ExportDefinition.SortTypes[1];
            else if (ExportDefinition.SortByReferencedOn)
                ExportDefinition.SelectedSortType = ExportDefinition.SortTypes[2];
            // Relation columns are read only for the first source root, so SourceRootGuidList
            // needs at least one entry for project or structure-node roots. Any other root type
            // leaves the list null and ExportProject unchanged.
            IList<NFRelationColumn> RelationColumns = null;
            if (ExportDefinition.SourceRootType == NFDomainObjectType.Project)
            {
                RelationColumns = RepositoryService.GetProjectRelationColumns(ExportDefinition.EnginePostfix, ExportDefinition.RepositoryGuid, ExportDefinition.SourceRootGuidList[0]);
                ExportDefinition.ExportProject = true;
            }
            else if (ExportDefinition.SourceRootType == NFDomainObjectType.StructureNode)
            {
                RelationColumns = RepositoryService.GetStructureNodeRelationColumns(ExportDefinition.EnginePostfix, ExportDefinition.RepositoryGuid, ExportDefinition.SourceRootGuidList[0]);
                ExportDefinition.ExportProject = false;
            }
            if (RelationColumns != null)
            {
                // Columns with blank or whitespace titles are skipped, and every added name is
                // then selected.
                foreach (NFRelationColumn RelationColumn in RelationColumns)
                    if (!String.IsNullOrWhiteSpace(RelationColumn.Title))
                        ExportDefinition.RelationColumnNames.Add(RelationColumn.Title);
                ExportDefinition.RelationColumnNames.SelectAll();
            }
            // Repositories flagged as single-project SqLite or SqlCe files are excluded from the
            // targets. The list is rebuilt on each call, and the notification rebinds it.
            TargetRepositories = new NFObservableCollection<NFRepository>(InfrastructureClientService.AccessibleRepositorys.Where(rep => !rep.SingleProjectFileSqLite && !rep.SingleProjectFileSqlCe));
            RaisePropertyChanged("TargetRepositories");
            // Target priority: first the remembered id if it is still listed, then the repository
            // active in navigation, then the first listed repository. If none applies, the
            // selection is left as it was.
            if (ExportDefinition.TargetRepositoryGuid != Guid.Empty && TargetRepositories.Any(r => r.Id == ExportDefinition.TargetRepositoryGuid))
            {
                SelectedTargetRepositoryId = ExportDefinition.TargetRepositoryGuid;
                ExportDefinition.TargetRepositoryGuid = SelectedTargetRepositoryId;
                // A remembered target id that is no longer among TargetRepositories falls through
                // to the next option; the setter above already filled these fields from the same
                // lookup, and this repeats them.
                ExportDefinition.TargetEnginePostfix = TargetRepositories.First(r => r.Id == _SelectedTargetRepositoryId).EnginePostfix;
                ExportDefinition.TargetSecret = RepositoryService.GetSecret(ExportDefinition.TargetEnginePostfix, _SelectedTargetRepositoryId);
            }
            else if (InfrastructureClientService.ActiveRepositoryInNavigation != null)
            {
                // The navigation repository is not checked against the filtered list. If it is
                // absent, the setter first writes "$Localhost" as the postfix, and the next lines
                // overwrite it with the repository's own postfix and fetch the secret again.
                SelectedTargetRepositoryId = InfrastructureClientService.ActiveRepositoryInNavigation.Id;
                ExportDefinition.TargetRepositoryGuid = SelectedTargetRepositoryId;
                ExportDefinition.TargetEnginePostfix = InfrastructureClientService.ActiveRepositoryInNavigation.EnginePostfix;
                ExportDefinition.TargetSecret = RepositoryService.GetSecret(ExportDefinition.TargetEnginePostfix, _SelectedTargetRepositoryId);
            }
            else if (TargetRepositories.Any())
            {
                SelectedTargetRepositoryId = TargetRepositories[0].Id;
                ExportDefinition.TargetRepositoryGuid = SelectedTargetRepositoryId;
                ExportDefinition.TargetEnginePostfix = TargetRepositories[0].EnginePostfix;
                ExportDefinition.TargetSecret = RepositoryService.GetSecret(ExportDefinition.TargetEnginePostfix, _SelectedTargetRepositoryId);
            }
            // Reader mode forces the Xlsi target regardless of the stored ExportTarget setting.
            if (InfrastructureClientService.ReaderMode)
                ExportDefinition.ExportTarget = NFExportTarget.Xlsi;
            // With no template set chosen and more than one node available, the node at index 1
            // (the second) is selected. A chosen id that no longer exists is replaced the same
            // way, or with the fixed Guid literal when at most one node exists.
            if (ExportDefinition.SelectedTextExportTemplateSetNodeId == Guid.Empty && InfrastructureClientService.TextExportTemplateSetNodes.Count > 1)
            {
                ExportDefinition.SelectedTextExportTemplateSetNodeId = InfrastructureClientService.TextExportTemplateSetNodes[1].Id;
            }
            else if (ExportDefinition.SelectedTextExportTemplateSetNodeId != Guid.Empty && null == InfrastructureClientService.TextExportTemplateSetNodes.FirstOrDefault(n => n.Id == ExportDefinition.SelectedTextExportTemplateSetNodeId))
            {
                if (InfrastructureClientService.TextExportTemplateSetNodes.Count > 1)
                    ExportDefinition.SelectedTextExportTemplateSetNodeId = InfrastructureClientService.TextExportTemplateSetNodes[1].Id;
                else
                    ExportDefinition.SelectedTextExportTemplateSetNodeId = new Guid("00000000-0000-0000-0000-000000000001");
            }
            // The first page is made current only after the definition is prepared. This call may
            // also create the pages through the lazy Pages getter.
            CurrentPage = Pages[0];
            if (!ExportTextDocumentIntoProjectPossible && ExportDefinition.ExportTextDocumentTarget == NFExportTextDocumentTarget.Project)
            {
                ExportDefinition.ExportTextDocumentTarget = NFExportTextDocumentTarget.NewFile;
            }
            // These notifications let bindings pick up the replaced definition and the recomputed
            // flag. NotifyAllPropertyChanged covers the values set above, and the final refresh
            // re-evaluates every command against the new state.
            RaisePropertyChanged("ExportDefinition");
            RaisePropertyChanged("ExportTextDocumentIntoProjectPossible");
            ExportDefinition.NotifyAllPropertyChanged();
            this.UpdateCommandStates();
        }

        /// <summary>
        /// Immer rufen wenn der Inhalt / Status der Wizard-Seite sich ändert.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((DelegateCommand)NotImplementedCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)MovePreviousCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)MoveNextCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)FinishCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)CancelCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Reads every export option by key from SystemService; nothing is read when no definition
        /// exists. The two targets are stored as integers and cast back to their enums. The keys
        /// must match those written by SaveSettings for values to round-trip.
        /// </summary>
        public override void GetSettings()
        {
            if (ExportDefinition != null)
            {
                ExportDefinition.CompleteSubtree = SystemService.GetBoolSetting("ExportCompleteSubtree", true);
                ExportDefinition.MaxExportDepth = SystemService.GetIntSetting("ExportMaxExportDepth", 1);
                ExportDefinition.ExportTarget = (NFExportTarget)SystemService.GetIntSetting("ExportTarget", 1);
                ExportDefinition.ExportTextDocumentTarget = (NFExportTextDocumentTarget)SystemService.GetIntSetting("ExportTextDocumentTarget", 1);
                ExportDefinition.SelectedExportTextDocumentToProjectType = SystemService.GetIntSetting("ExportSelectedExportTextDocumentToProjectType", 2);
                ExportDefinition.SelectedTextExportTemplateSetNodeId = SystemService.GetGuidSetting("ExportSelectedTextExportTemplateSetNodeId");
                ExportDefinition.SortBySortIndex = SystemService.GetBoolSetting("ExportSortBySortIndex", true);
                ExportDefinition.SortByTitle = SystemService.GetBoolSetting("ExportSortByTitle", false);
                ExportDefinition.SortByReferencedOn = SystemService.GetBoolSetting("ExportSortByReferencedOn", false);
                ExportDefinition.SortDescending = SystemService.GetBoolSetting("ExportSortDescending", false);
                ExportDefinition.AsTemplate = SystemService.GetBoolSetting("ExportAsTemplate", false);
                ExportDefinition.WithListItems = SystemService.GetBoolSetting("ExportWithListItems", true);
                ExportDefinition.WithDates = SystemService.GetBoolSetting("ExportWithDates", false);
                ExportDefinition.WithTitles = SystemService.GetBoolSetting("ExportWithTitles", true);
                ExportDefinition.WithRemarks = SystemService.GetBoolSetting("ExportWithRemarks", true);
                ExportDefinition.WithAnnotations = SystemService.GetBoolSetting("ExportWithAnnotations", true);
                ExportDefinition.WithAttachments = SystemService.GetBoolSetting("ExportWithAttachments", false);
                ExportDefinition.WithRelationColumns = SystemService.GetBoolSetting("ExportWithRelationColumns", false);
                ExportDefinition.Landscape = SystemService.GetBoolSetting("ExportLandscape", false);
                ExportDefinition.PreserveTextformat = SystemService.GetBoolSetting("ExportPreserveTextformat", false);
                ExportDefinition.WithFiles = SystemService.GetBoolSetting("ExportWithFiles", true);
                ExportDefinition.OpenTarget = SystemService.GetBoolSetting("ExportOpenTarget", true);
                ExportDefinition.WithContext = SystemService.GetBoolSetting("ExportWithContext", true);
                ExportDefinition.CreateStructuredList = SystemService.GetBoolSetting("ExportCreateStructuredList", true);
                ExportDefinition.RelationsAsTable = SystemService.GetBoolSetting("ExportRelationsAsTable", false);
                ExportDefinition.WithRelationColumnAnnotationsForTable = SystemService.GetBoolSetting("ExportWithRelationColumnAnnotationsForTable", false);
                ExportDefinition.WithDescStructureNodesForTable = SystemService.GetBoolSetting("ExportWithDescStructureNodesForTable", false);
                ExportDefinition.WithStructureNodeTitleForTable = SystemService.GetBoolSetting("ExportWithStructureNodeTitleForTable", true);
                ExportDefinition.WithStructureNodeAnnotationsForTable = SystemService.GetBoolSetting("ExportWithStructureNodeAnnotationsForTable", false);
                ExportDefinition.WithRelationRowNamesForTable = SystemService.GetBoolSetting("ExportWithRelationRowNamesForTable", true);
                ExportDefinition.OnlyConflictsForTable = SystemService.GetBoolSetting("ExportOnlyConflictsForTable", false);
                ExportDefinition.ResolveLinks = SystemService.GetBoolSetting("ExportResolveLinks", false);
                ExportDefinition.UseListItemsFilter = SystemService.GetBoolSetting("ExportUseListItemsFilter", true);
                ExportDefinition.UseListItemsSorting = SystemService.GetBoolSetting("ExportUseListItemsSorting", true);
                // The key name differs from the property name: PdfExportRecognizeAttachedPages is
                // stored under "ExportPdfExportAllPages". SaveSettings uses the same key, so both
                // sides stay matched.
                ExportDefinition.PdfExportRecognizeAttachedPages = SystemService.GetBoolSetting("ExportPdfExportAllPages", true);
                ExportDefinition.PdfExportEachPageOnce = SystemService.GetBoolSetting("ExportPdfExportEachPageOnce", false);
                ExportDefinition.PdfExportShowSource = SystemService.GetBoolSetting("ExportPdfExportShowSource", true);
                ExportDefinition.PdfExportShowSourceWithTitleAndRemarks = SystemService.GetBoolSetting("ExportShowSourceWithTitleAndRemarks", false);
                ExportDefinition.PdfExportAutoLandscape = SystemService.GetBoolSetting("ExportPdfExportAutoLandscape", false);
            }
        }
        /// <summary>
        /// Counterpart of GetSettings. Each key and type here must stay identical to the one read
        /// there, or a saved value is not read back on the next Initialize.
        /// </summary>
        public override void SaveSettings()
        {
            if (ExportDefinition != null)
            {
                SystemService.SaveSetting("ExportCompleteSubtree", ExportDefinition.CompleteSubtree);
                SystemService.SaveSetting("ExportMaxExportDepth", ExportDefinition.MaxExportDepth);
                SystemService.SaveSetting("ExportTarget", (int)ExportDefinition.ExportTarget);
                SystemService.SaveSetting("ExportTextDocumentTarget", (int)ExportDefinition.ExportTextDocumentTarget);
                SystemService.SaveSetting("ExportSelectedExportTextDocumentToProjectType", ExportDefinition.SelectedExportTextDocumentToProjectType);
                SystemService.SaveSetting("ExportSelectedTextExportTemplateSetNodeId", ExportDefinition.SelectedTextExportTemplateSetNodeId);
                SystemService.SaveSetting("ExportSortBySortIndex", ExportDefinition.SortBySortIndex);
                SystemService.SaveSetting("ExportSortByTitle", ExportDefinition.SortByTitle);
                SystemService.SaveSetting("ExportSortByReferencedOn", ExportDefinition.SortByReferencedOn);
                SystemService.SaveSetting("ExportSortDescending", ExportDefinition.SortDescending);
                SystemService.SaveSetting("ExportAsTemplate", ExportDefinition.AsTemplate);
                SystemService.SaveSetting("ExportWithListItems", ExportDefinition.WithListItems);
                SystemService.SaveSetting("ExportWithDates", ExportDefinition.WithDates);
                SystemService.SaveSetting("ExportWithTitles", ExportDefinition.WithTitles);
                SystemService.SaveSetting("ExportWithRemarks", ExportDefinition.WithRemarks);
                SystemService.SaveSetting("ExportWithAnnotations", ExportDefinition.WithAnnotations);
                SystemService.SaveSetting("ExportWithAttachments", ExportDefinition.WithAttachments);
                SystemService.SaveSetting("ExportWithRelationColumns", ExportDefinition.WithRelationColumns);
                SystemService.SaveSetting("ExportLandscape", ExportDefinition.Landscape);
                SystemService.SaveSetting("ExportPreserveTextformat", ExportDefinition.PreserveTextformat);
                SystemService.SaveSetting("ExportWithFiles", ExportDefinition.WithFiles);
                SystemService.SaveSetting("ExportOpenTarget", ExportDefinition.OpenTarget);
                SystemService.SaveSetting("ExportWithContext", ExportDefinition.WithContext);
                SystemService.SaveSetting("ExportCreateStructuredList", ExportDefinition.CreateStructuredList);
                SystemService.SaveSetting("ExportRelationsAsTable", ExportDefinition.RelationsAsTable);
                SystemService.SaveSetting("ExportWithRelationColumnAnnotationsForTable", ExportDefinition.WithRelationColumnAnnotationsForTable);
                SystemService.SaveSetting("ExportWithDescStructureNodesForTable", ExportDefinition.WithDescStructureNodesForTable);
                SystemService.SaveSetting("ExportWithStructureNodeTitleForTable", ExportDefinition.WithStructureNodeTitleForTable);
                SystemService.SaveSetting("ExportWithStructureNodeAnnotationsForTable", ExportDefinition.WithStructureNodeAnnotationsForTable);
                SystemService.SaveSetting("ExportWithRelationRowNamesForTable", ExportDefinition.WithRelationRowNamesForTable);
                SystemService.SaveSetting("ExportOnlyConflictsForTable", ExportDefinition.OnlyConflictsForTable);
                SystemService.SaveSetting("ExportResolveLinks", ExportDefinition.ResolveLinks);
                SystemService.SaveSetting("ExportUseListItemsFilter", ExportDefinition.UseListItemsFilter);
                SystemService.SaveSetting("ExportUseListItemsSorting", ExportDefinition.UseListItemsSorting);
                SystemService.SaveSetting("ExportPdfExportAllPages", ExportDefinition.PdfExportRecognizeAttachedPages);
                SystemService.SaveSetting("ExportPdfExportEachPageOnce", ExportDefinition.PdfExportEachPageOnce);
                SystemService.SaveSetting("ExportPdfExportShowSource", ExportDefinition.PdfExportShowSource);
                // As with the attached-pages option, this key lacks the "Pdf" part of the property
                // name; it matches the key used in GetSettings.
                SystemService.SaveSetting("ExportShowSourceWithTitleAndRemarks", ExportDefinition.PdfExportShowSourceWithTitleAndRemarks);
                SystemService.SaveSetting("ExportPdfExportAutoLandscape", ExportDefinition.PdfExportAutoLandscape);
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion Public

        #region Event Handler
        /// <summary>
        /// Handles property change notifications for the <see cref="ExportDefinition"/>.
        /// </summary>
        /// <param name="sender">The source of the event.  Should be equal to <see cref="ExportDefinition"/>.</param>
        /// <param name="e">The event data.</param>
        void ExportDefinition_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Exceptions from refreshing command states are swallowed, so a definition property
            // change never throws back into the code that raised it.
            try
            {
                this.UpdateCommandStates();
            }
            catch
            {
            }
        }

        #endregion Event Handler
    }


    /// <summary>
    /// Third page of the import wizard. It keeps a typed reference to its wizard, shows a localized
    /// title and imposes no validation or command logic of its own.
    /// </summary>
    public sealed class NFImportThirdPageViewModel : NFWizardPageViewModelBase
    {
        bool _Disposed;

        public NFImportThirdPageViewModel(NFImportWizardViewModel WizardViewModel)
            : base(WizardViewModel)
        {
            ImportWizardViewModel = WizardViewModel;
        }

        /// <summary>
        /// Same single-unsubscribe dispose pattern as the wizard: events are released only on the
        /// first disposing call, and the base Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this._Disposed)
            {
                if (disposing)
                {
                    this.UnsubscribeFromEvents();
                }
            }
            this._Disposed = true;
            base.Dispose(disposing);
        }

        public NFImportWizardViewModel ImportWizardViewModel { get; private set; }

        #region Events

        #endregion Events

        public override string DisplayName
        {
            get
            {
                return Strings.NFImportThirdPageViewModel_DisplayName_Optionen;
            }
        }

        #region Command handlers

        /// <summary>
        /// Always true, so this page never blocks Next or Finish in the owning wizard.
        /// </summary>
        public override bool IsValid()
        {
            return true;
        }

        public override void UpdateCommandStates()
        {
        }

        #endregion Command handlers

        public override string ToString()
        {
            return base.ToString();
        }
    }


    /// <summary>
    /// Third export page bound to NFExportWizardViewModel. The wizard above builds
    /// NFExportThirdPageViewModelNew instead, so this class is not among its pages.
    /// </summary>
    public sealed class NFExportThirdPageViewModel : NFWizardPageViewModelBase
    {
        bool _Disposed;

        public NFExportThirdPageViewModel(NFExportWizardViewModel WizardViewModel)
            : base(WizardViewModel)
        {
            ExportWizardViewModel = WizardViewModel;
        }

        /// <summary>
        /// Releases events only on the first disposing call, then always defers to the base
        /// Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this._Disposed)
            {
                if (disposing)
                {
                    this.UnsubscribeFromEvents();
                }
            }
            this._Disposed = true;
            base.Dispose(disposing);
        }

        public NFExportWizardViewModel ExportWizardViewModel { get; private set; }

        #region Events

        #endregion Events

        public override string DisplayName
        {
            get
            {
                return Strings.NFExportThirdPageViewModel_DisplayName_Relationstabellen;
            }
        }

        #region Command handlers

        /// <summary>
        /// Always true, so this page never holds back a wizard whose Finish check requires every
        /// page to be valid.
        /// </summary>
        public override bool IsValid()
        {
            return true;
        }

        public override void UpdateCommandStates()
        {
        }

        #endregion Command handlers

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
