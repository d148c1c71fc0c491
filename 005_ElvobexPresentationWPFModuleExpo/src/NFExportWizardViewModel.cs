/*
 * Drives a three-page export wizard over the export definition shared with the export/import
 * controller. Initialize replaces the held definition with the controller's, subscribes to its
 * changes, fills it from stored settings and then fixes up the sort type, relation columns, target
 * repository, template set and text document target before showing the first page. Previous and
 * Next move CurrentPage through the lazily built Pages, and every change on the definition
 * re-queries all command states. Finish passes the definition, the target repositories and the
 * selected id to the controller's Export and closes the view only on success. TargetRepositories
 * must be filled before SelectedTargetRepositoryId is set, since the setter looks the id up in it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.ServiceLocation;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using Elvobex.Client.Core;
using System.IO;
using System.Diagnostics.CodeAnalysis;


namespace Elvobex.Presentation.WPF.Module.ExportImport
{
	/// <summary>
	/// The ViewModel component of the ExportImportModule.
	/// </summary>
	[Export(typeof(NFExportWizardViewModel))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Modulteil erfordert eine hohe Klassenkopplung, die in einer kleinen Anzahl von Klassen eines Moduls resultieren.")]
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Modulteil erfordert eine hohe Komplexität, die in einer kleinen Anzahl von Klassen eines Moduls resultieren.")]
	public sealed class NFExportWizardViewModel : NFViewModel
	{
		#region Variables

		/// <summary>
		/// Set after the first Dispose call whatever the disposing flag, so event unsubscription
		/// runs at most once.
		/// </summary>
		private Boolean _Disposed;
		/// <summary>
		/// Backing field of CurrentPage; the setter keeps the IsCurrentPage flag of pages in step
		/// with it.
		/// </summary>
		private NFWizardPageViewModelBase _CurrentPage;
		/// <summary>
		/// Null until Pages is first read, which builds it through CreatePages.
		/// </summary>
		private ReadOnlyCollection<NFWizardPageViewModelBase> _Pages;

		/// <summary>
		/// Backing field of SelectedTargetRepositoryId; Guid.Empty is treated by the setter as no
		/// selection.
		/// </summary>
		private Guid _SelectedTargetRepositoryId;

		private readonly Stopwatch _StopWatch = new Stopwatch();

		#endregion

		#region Constructor

		/// <summary>
		/// The default class constructor.
		/// </summary>
		public NFExportWizardViewModel()
			: base(true)
		{
			// Unlike the viewer controller below, a failure to resolve these two controllers is
			// not caught and so ends construction with the exception.
			ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
			ExportImportController = ServiceLocator.Current.GetInstance<INFExportImportController>();
			try
			{
				// The viewer controller is optional: any exception while resolving it leaves the
				// property null, so code using ViewerController has to allow for null.
				ViewerController = ServiceLocator.Current.GetInstance<INFViewerController>();
			}
			catch
			{
				ViewerController = null;
			}
			// Items are listed with keys 1, 3, 2, 4, so a list bound to this collection shows them
			// in that order rather than key order.
			TextDocumentToProjectTypesMap = new NFObservableCollection<NFIntToStringMapItem>
				                                {
					                                new NFIntToStringMapItem { Key = 1, Value = Strings._04ECA569_23B1_4F1D_9AE8_FD93A322E4C6 }, 
					                                new NFIntToStringMapItem { Key = 3, Value = Strings._04ECA569_23B1_4F1D_9AE8_FD93A322E4C7 }, 
					                                new NFIntToStringMapItem { Key = 2, Value = Strings._04ECA569_23B1_4F1D_9AE8_FD93A322E4C8 }, 
					                                new NFIntToStringMapItem { Key = 4, Value = Strings._04ECA569_23B1_4F1D_9AE8_FD93A322E4C9 }
				                                };

			
			// Each command pairs an execute method with a can-execute method; UpdateCommandStates
			// re-queries all five after navigation or a definition change.
			NotImplementedCommand = new DelegateCommand(OnNotImplemented, CanNotImplemented);
			MovePreviousCommand = new DelegateCommand(OnMovePrevious, CanMovePrevious);
			MoveNextCommand = new DelegateCommand(OnMoveNext, CanMoveNext);
			FinishCommand = new DelegateCommand(OnFinish, CanFinish);
			CancelCommand = new DelegateCommand(OnCancel, CanCancel);
			// The definition is taken here without subscribing to it; only Initialize subscribes,
			// so changes before Initialize do not refresh the commands.
			ExportDefinition = ExportImportController.ExportDefinition;
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Disposes the object.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			if (!_Disposed)
			{
				if (disposing)
				{
					// Runs only for an explicit dispose and only on the first call, guarded by
					// _Disposed.
					UnsubscribeFromEvents();
				}
			}
			_Disposed = true;
			base.Dispose(disposing);
		}

		#endregion

		#region Properties

		/// <summary>
		/// View.
		/// </summary>
		public INFExportWizardView View
		{
			// Must be set before Finish or Cancel can run, since both call View.Close.
			get;
			set;
		}
		/// <summary>
		/// Project-controller.
		/// </summary>
		public INFProjectController ProjectController
		{
			get;
			private set;
		}
		/// <summary>
		/// Controller für Import und Export.
		/// </summary>
		public INFExportImportController ExportImportController
		{
			get;
			private set;
		}
		/// <summary>
		/// Viewer-controller.
		/// </summary>
		public INFViewerController ViewerController
		{
			get;
			private set;
		}
		/// <summary>
		/// Export definition.
		/// </summary>
		public NFExportDefinition ExportDefinition
		{
			get;
			set;
		}
		/// <summary>
		/// Target repositories.
		/// </summary>
		public NFObservableCollection<NFRepository> TargetRepositories
		{
			get;
			private set;
		}
		/// <summary>
		/// Selected target repository id.
		/// </summary>
		public Guid SelectedTargetRepositoryId
		{
			get
			{
				return _SelectedTargetRepositoryId;
			}
			set
			{
				// Assigning the current id again does nothing, not even refreshing the definition;
				// Initialize therefore writes the definition itself after setting this property.
				if (_SelectedTargetRepositoryId != value)
				{
					_SelectedTargetRepositoryId = value;
					RaisePropertyChanged("SelectedTargetRepositoryId");
					// For Guid.Empty or a missing definition only the field and the notification
					// change; the definition keeps its previous target.
					if (value != Guid.Empty && ExportDefinition != null)
					{
						ExportDefinition.TargetRepositoryGuid = _SelectedTargetRepositoryId;
						// The lookup is made in the filtered TargetRepositories, so an id not in
						// that list gets the fallback postfix below.
						NFRepository tRep = TargetRepositories.FirstOrDefault(r => r.Id == _SelectedTargetRepositoryId);
						if (tRep != null)
						{
							ExportDefinition.TargetEnginePostfix = tRep.EnginePostfix;
						}
						else
						{
							ExportDefinition.TargetEnginePostfix = "$Localhost";
						}
						// Fetched last because the secret is looked up by the postfix just chosen
						// and the repository id.
						ExportDefinition.TargetSecret = RepositoryService.GetSecret(ExportDefinition.TargetEnginePostfix, _SelectedTargetRepositoryId);
					}
				}
			}
		}
		/// <summary>
		/// Types of text documents to import into project.
		/// </summary>
		public NFObservableCollection<NFIntToStringMapItem> TextDocumentToProjectTypesMap
		{
			get;
			private set;
		}
		/// <summary>
		/// The current wizard page.
		/// </summary>
		public NFWizardPageViewModelBase CurrentPage
		{
			get
			{
				return _CurrentPage;
			}
			private set
			{
				// Re-assigning the same page is a no-op, so no flag change and no notifications
				// happen.
				if (value == _CurrentPage)
				{
					return;
				}
				if (_CurrentPage != null)
				{
					// Clearing the old page's flag before setting the new one leaves at most one
					// page flagged as current.
					_CurrentPage.IsCurrentPage = false;
				}
				_CurrentPage = value;
				if (_CurrentPage != null)
				{
					_CurrentPage.IsCurrentPage = true;
				}
				RaisePropertyChanged("CurrentPage");
				// IsOnLastPage is derived from CurrentPage and has no setter of its own, so its
				// change is announced here.
				RaisePropertyChanged("IsOnLastPage");
			}
		}
		/// <summary>
		/// Is on last page.
		/// </summary>
		public Boolean IsOnLastPage
		{
			get
			{
				// With three pages this is true only at index 2; with no current page the index is
				// -1 and the result is false.
				return CurrentPageIndex == Pages.Count - 1;
			}
		}
		/// <summary>
		/// Current page index.
		/// </summary>
		private Int32 CurrentPageIndex
		{
			get
			{
				if (CurrentPage == null)
				{
					return -1;
				}
				// IndexOf gives -1 for a page that is not in Pages, the same value as for no page.
				return Pages.IndexOf(CurrentPage);
			}
		}
		/// <summary>
		/// The wizard pages.
		/// </summary>
		public ReadOnlyCollection<NFWizardPageViewModelBase> Pages
		{
			get
			{
				if (_Pages == null)
				{
					// The first read creates the pages, whether that read comes from Initialize, a
					// can-execute check or a binding.
					CreatePages();
				}
				return _Pages;
			}
		}
		/// <summary>
		/// Label for footer text content.
		/// </summary>
		public String FooterTextLabel
		{
			get; 
			set;
		}
		/// <summary>
		/// Footer text content.
		/// </summary>
		public String FooterTextContent
		{
			get;
			set;
		}
		/// <summary>
		/// Text to display on the previous button.
		/// </summary>
		public String ButtonPreviousText
		{
			get
			{
				// Looked up on every read, so the text follows the localizer's current answer
				// rather than a cached value.
				return Localizer.GetString("Common", "WizardPrevious", "", "");
			}
		}
		/// <summary>
		/// Text to display on the next button.
		/// </summary>
		public String ButtonNextText
		{
			get
			{
				return Localizer.GetString("Common", "WizardNext", "", "");
			}
		}
		/// <summary>
		/// Text to display on the finish button.
		/// </summary>
		public String ButtonFinishText
		{
			get
			{
				return Localizer.GetString("Manager.Module.ExportImport", "ExportWizardFinish", "", "");
			}
		}
		/// <summary>
		/// Text to display on the cancel button.
		/// </summary>
		public String ButtonCancelText
		{
			get
			{
				return Localizer.GetString("Common", "Cancel", "", "");
			}
		}

		public Boolean ExportTextDocumentIntoProjectPossible
		{
			get
			{
				// True only while an open structure item view model is active; Initialize uses
				// this to move a Project text document target back to NewFile.
				return InfrastructureClientService.ActiveOpenStructureItemViewModel != null;
			}
		}
		/// <summary>
		/// Command for the previous button.
		/// </summary>
		public ICommand MovePreviousCommand
		{
			get; 
			private set;
		}
		/// <summary>
		/// Command for the next button.
		/// </summary>
		public ICommand MoveNextCommand
		{
			get;
			private set;
		}
		/// <summary>
		/// Finish command.
		/// </summary>
		public ICommand FinishCommand
		{
			get;
			private set;
		}
		/// <summary>
		/// Cancel command.
		/// </summary>
		public ICommand CancelCommand
		{
			get;
			private set;
		}
		/// <summary>
		/// Not implemented command.
		/// </summary>
		public ICommand NotImplementedCommand
		{
			get;
			private set;
		}

		#endregion

		#region Commands

		#region Clear

		/// <summary>
		/// Clears the items.
		/// </summary>
		private void Clear()
		{
		}

		#endregion

		#region CreatePages

		/// <summary>
		/// Creates the wizard pages.
		/// </summary>
		private void CreatePages()
		{
			// The list order is the navigation order; each page receives this view model as its
			// owner.
			List<NFWizardPageViewModelBase> aPages = new List<NFWizardPageViewModelBase>
				                                         {
					                                         new NFExportFirstPageViewModel(this), 
					                                         new NFExportSecondPageViewModel(this), 
															 new NFExportThirdPageViewModel(this),
				                                         };
			_Pages = new ReadOnlyCollection<NFWizardPageViewModelBase>(aPages);
		}

		#endregion

		#region OnNotImplemented

		/// <summary>
		/// Not implemented command execute.
		/// </summary>
		private void OnNotImplemented()
		{

		}

		#endregion
		#region CanNotImplemented

		/// <summary>
		/// Determines whether not implemented command can execute.
		/// </summary>
		private Boolean CanNotImplemented()
		{
			return true;
		}

		#endregion

		#region OnMovePrevious

		/// <summary>
		/// Move previous command execute.
		/// </summary>
		private void OnMovePrevious()
		{
			// CanMovePrevious allows this only when the index is above 0, so index minus one stays
			// in range; commands are refreshed afterwards because both Previous and Next depend on
			// the new index.
			CurrentPage = Pages[CurrentPageIndex - 1];
			UpdateCommandStates();
		}

		#endregion
		#region CanMovePrevious

		/// <summary>
		/// Determines whether move previous command can execute.
		/// </summary>
		private Boolean CanMovePrevious()
		{
			return CurrentPageIndex > 0;
		}

		#endregion

		#region OnMoveNext

		/// <summary>
		/// Move next command execute.
		/// </summary>
		private void OnMoveNext()
		{
			// CanMoveNext allows this only below the last index, so index plus one stays in range.
			CurrentPage = Pages[CurrentPageIndex + 1];
			UpdateCommandStates();
		}

		#endregion
		#region CanMoveNext

		/// <summary>
		/// Determines whether move next command can execute.
		/// </summary>
		private Boolean CanMoveNext()
		{
			// Next needs a valid current page that is not the last: with three pages, on index 1
			// it is allowed when that page is valid, on index 2 never.
			return CurrentPage != null && CurrentPage.IsValid() && CurrentPageIndex < Pages.Count - 1;
		}

		#endregion

		#region OnFinish

		/// <summary>
		/// Finish command execute.
		/// </summary>
		private void OnFinish()
		{
			// When Export returns false the wizard stays open with its current page and settings.
			if (ExportImportController.Export(ExportDefinition, TargetRepositories, SelectedTargetRepositoryId))
			{
				View.Close();
			}
		}

		#endregion
		#region CanFinish

		/// <summary>
		/// Determines whether finish command can execute.
		/// </summary>
		private Boolean CanFinish()
		{
			// Every page must be valid, independent of which page is current, so Finish can
			// already be enabled on the first page.
			Boolean aResult = Pages[0].IsValid();
			foreach (NFWizardPageViewModelBase aWizardPageViewModel in Pages)
			{
				// The && stops calling IsValid on later pages once a page has returned false.
				aResult = aResult && aWizardPageViewModel.IsValid();
			}
			return aResult;
		}

		#endregion

		#region OnCancel

		/// <summary>
		/// Cancel command execute.
		/// </summary>
		private void OnCancel()
		{
			// Closes the view without calling Export.
			View.Close();
		}

		#endregion
		#region CanCancel

		/// <summary>
		/// Determines whether cancel command can execute.
		/// </summary>
		private Boolean CanCancel()
		{
			return true;
		}

		#endregion

		#endregion

		#region Methods

		#region Initialize

		/// <summary>
		/// Initialization.
		/// </summary>
		public void Initialize(Object Obj = null)
		{
			// Clear has an empty body, so this call changes nothing.
			Clear();
			if (ExportDefinition != null)
			{
				// Detaching from the previous definition before replacing it keeps repeated
				// Initialize calls from leaving the old definition subscribed or the handler
				// attached twice.
				ExportDefinition.PropertyChanged -= ExportDefinition_PropertyChanged;
			}
			ExportDefinition = ExportImportController.ExportDefinition;
			// Subscribing before the settings are applied means every property GetSettings sets
			// also triggers a command refresh.
			ExportDefinition.PropertyChanged += ExportDefinition_PropertyChanged;
			// Writes the stored settings into the newly fetched definition; the fix-ups below then
			// adjust these values.
			GetSettings();

			// The sort flags are checked in this order and the first true one wins; with none
			// true, SelectedSortType keeps its value. Example: title and referenced-on both true
			// gives SortTypes[1].
			if (ExportDefinition.SortBySortIndex)
			{
				ExportDefinition.SelectedSortType = ExportDefinition.SortTypes[0];
			}
			else if (ExportDefinition.SortByTitle)
			{
				ExportDefinition.SelectedSortType = ExportDefinition.SortTypes[1];
			}
			else if (ExportDefinition.SortByReferencedOn)
			{
				ExportDefinition.SelectedSortType = ExportDefinition.SortTypes[2];
			}

			IList<NFRelationColumn> aRelationColumns;
			// Relation columns are fetched only for a project or structure node root, and only for
			// the first id in SourceRootGuidList; any other root type leaves the column names as
			// they are.
			if (ExportDefinition.SourceRootType == NFDomainObjectType.Project)
			{
				aRelationColumns = RepositoryService.GetProjectRelationColumns(ExportDefinition.EnginePostfix, ExportDefinition.RepositoryGuid,
				                                                               ExportDefinition.SourceRootGuidList[0]);
				ExportDefinition.ExportProject = true;
			}
			else if (ExportDefinition.SourceRootType == NFDomainObjectType.StructureNode)
			{
				aRelationColumns = RepositoryService.GetStructureNodeRelationColumns(ExportDefinition.EnginePostfix, ExportDefinition.RepositoryGuid,
				                                                                     ExportDefinition.SourceRootGuidList[0]);
				ExportDefinition.ExportProject = false;
			}
			else
			{
				aRelationColumns = null;
			}
			if (aRelationColumns != null)
			{
				foreach (NFRelationColumn relationColumn in aRelationColumns)
				{
					// Columns with a blank or whitespace title are skipped, so the name list holds
					// only displayable titles.
					if (!String.IsNullOrWhiteSpace(relationColumn.Title))
					{
						ExportDefinition.RelationColumnNames.Add(relationColumn.Title);
					}
				}
				// All added column names start out selected.
				ExportDefinition.RelationColumnNames.SelectAll();
			}

			
			// Single-project SQLite and SQL CE repositories are excluded as targets; the list is
			// rebuilt on each Initialize and announced by hand, because the property's private
			// setter raises no notification.
			TargetRepositories = new NFObservableCollection<NFRepository>(InfrastructureClientService.AccessibleRepositorys.Where(rep => !rep.SingleProjectFileSqLite && !rep.SingleProjectFileSqlCe));
			RaisePropertyChanged("TargetRepositories");

			// The target is chosen in priority order: the saved target if it is still in the
			// filtered list, else the active navigation repository, else the first listed
			// repository; with none of these the selection is left unchanged.
			if (ExportDefinition.TargetRepositoryGuid != Guid.Empty && TargetRepositories.Any(r => r.Id == ExportDefinition.TargetRepositoryGuid))
			{
				// The setter skips the definition when the id equals the current selection, so
				// these assignments make sure the definition receives the target, postfix and
				// secret in every case.
				SelectedTargetRepositoryId = ExportDefinition.TargetRepositoryGuid;
				ExportDefinition.TargetRepositoryGuid = SelectedTargetRepositoryId;
				// A saved target that is no longer among the filtered repositories falls through
				// to the next option.
				ExportDefinition.TargetEnginePostfix = TargetRepositories.First(r => r.Id == _SelectedTargetRepositoryId).EnginePostfix;
				ExportDefinition.TargetSecret = RepositoryService.GetSecret(ExportDefinition.TargetEnginePostfix, _SelectedTargetRepositoryId);
			}
			else if (InfrastructureClientService.ActiveRepositoryInNavigation != null)
			{
				SelectedTargetRepositoryId = InfrastructureClientService.ActiveRepositoryInNavigation.Id;
				ExportDefinition.TargetRepositoryGuid = SelectedTargetRepositoryId;
				// The active navigation repository's own postfix is used here, even when that
				// repository was filtered out of TargetRepositories.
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

			// In reader mode the Nfx target replaces whatever target the stored settings gave.
			if (InfrastructureClientService.ReaderMode)
			{
				ExportDefinition.ExportTarget = NFExportTarget.Nfx;
			}

			// An empty template set id gets the node at index 1 when there are at least two nodes;
			// with one node or none it stays empty.
			if (ExportDefinition.SelectedTextExportTemplateSetNodeId == Guid.Empty && InfrastructureClientService.TextExportTemplateSetNodes.Count > 1)
			{
				ExportDefinition.SelectedTextExportTemplateSetNodeId = InfrastructureClientService.TextExportTemplateSetNodes[1].Id;
			}
			else if (ExportDefinition.SelectedTextExportTemplateSetNodeId != Guid.Empty && InfrastructureClientService.TextExportTemplateSetNodes.FirstOrDefault(n => n.Id == ExportDefinition.SelectedTextExportTemplateSetNodeId) == null)
			{
				// A saved id that matches no node is replaced by the node at index 1 when there
				// are at least two nodes, otherwise by the fixed id below.
				if (InfrastructureClientService.TextExportTemplateSetNodes.Count > 1)
				{
					ExportDefinition.SelectedTextExportTemplateSetNodeId = InfrastructureClientService.TextExportTemplateSetNodes[1].Id;
				}
				else
				{
					ExportDefinition.SelectedTextExportTemplateSetNodeId = new Guid("00000000-0000-0000-0000-000000000001");
				}
			}

			// The first page becomes current only after the definition has been fully prepared.
			CurrentPage = Pages[0];

			// A Project text document target needs an open structure item; without one it falls
			// back to NewFile.
			if (!ExportTextDocumentIntoProjectPossible && ExportDefinition.ExportTextDocumentTarget == NFExportTextDocumentTarget.Project)
			{
				ExportDefinition.ExportTextDocumentTarget = NFExportTextDocumentTarget.NewFile;
			}

			// Bindings are told about the new definition object first, then the definition
			// announces all its own properties, and commands are refreshed last.
			RaisePropertyChanged("ExportDefinition");
			RaisePropertyChanged("ExportTextDocumentIntoProjectPossible");

			ExportDefinition.NotifyAllPropertyChanged();
			UpdateCommandStates();
		}

		#endregion

		#region UpdateCommandStates

		/// <summary>
		/// Update state of commands.
		/// </summary>
		public override void UpdateCommandStates()
		{
			((DelegateCommand) NotImplementedCommand).RaiseCanExecuteChanged();
			((DelegateCommand) MovePreviousCommand).RaiseCanExecuteChanged();
			((DelegateCommand) MoveNextCommand).RaiseCanExecuteChanged();
			((DelegateCommand) FinishCommand).RaiseCanExecuteChanged();
			((DelegateCommand) CancelCommand).RaiseCanExecuteChanged();
		}

		#endregion

		#region GetSettings
		/// <summary>
		/// Liest die Exporteinstellungen.
		/// </summary>
		public override void GetSettings()
		{
			// Without a definition nothing is read; every key read here is written by SaveSettings
			// under the same name.
			if (ExportDefinition != null)
			{
                ExportDefinition.CompleteSubtree = SystemService.GetBoolSetting("ExportCompleteSubtree", true);
                ExportDefinition.MaxExportDepth = SystemService.GetIntSetting("ExportMaxExportDepth", 1);
                // Enum settings are stored as integers and cast back; a stored integer that names
                // no member still casts without error.
                ExportDefinition.ExportTarget = (NFExportTarget)SystemService.GetIntSetting("ExportTarget", 1);
                ExportDefinition.ExportTextDocumentTarget = (NFExportTextDocumentTarget)SystemService.GetIntSetting("ExportTextDocumentTarget", 1);
                ExportDefinition.SelectedExportTextDocumentToProjectType = SystemService.GetIntSetting("ExportSelectedExportTextDocumentToProjectType", 2);
                // An empty or stale id read here is corrected by the template set logic in
                // Initialize.
                ExportDefinition.SelectedTextExportTemplateSetNodeId = SystemService.GetGuidSetting("ExportSelectedTextExportTemplateSetNodeId");
                ExportDefinition.SortBySortIndex = SystemService.GetBoolSetting("ExportSortBySortIndex", true);
                ExportDefinition.SortByTitle = SystemService.GetBoolSetting("ExportSortByTitle", false);
                ExportDefinition.SortByReferencedOn = SystemService.GetBoolSetting("ExportSortByReferencedOn", false);
                ExportDefinition.SortDescending = SystemService.GetBoolSetting("ExportSortDescending", false);
                ExportDefinition.AsTemplate = SystemService.GetBoolSetting("ExportAsTemplate", false);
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
			}
		}
		#endregion

		#region SaveSettings
		/// <summary>
		/// Speichert die Exporteinstellungen.
		/// </summary>
		public override void SaveSettings()
		{
			// Without a definition nothing is saved; the keys mirror those read in GetSettings.
			if (ExportDefinition != null)
			{
                SystemService.SaveSetting("ExportCompleteSubtree", ExportDefinition.CompleteSubtree);
                SystemService.SaveSetting("ExportMaxExportDepth", ExportDefinition.MaxExportDepth);
                // Enum values are saved as Int32 so that GetSettings can read them back with
                // GetIntSetting and cast them.
                SystemService.SaveSetting("ExportTarget", (Int32)ExportDefinition.ExportTarget);
                SystemService.SaveSetting("ExportTextDocumentTarget", (Int32)ExportDefinition.ExportTextDocumentTarget);
                SystemService.SaveSetting("ExportSelectedExportTextDocumentToProjectType", ExportDefinition.SelectedExportTextDocumentToProjectType);
                SystemService.SaveSetting("ExportSelectedTextExportTemplateSetNodeId", ExportDefinition.SelectedTextExportTemplateSetNodeId);
                SystemService.SaveSetting("ExportSortBySortIndex", ExportDefinition.SortBySortIndex);
                SystemService.SaveSetting("ExportSortByTitle", ExportDefinition.SortByTitle);
                SystemService.SaveSetting("ExportSortByReferencedOn", ExportDefinition.SortByReferencedOn);
                SystemService.SaveSetting("ExportSortDescending", ExportDefinition.SortDescending);
                SystemService.SaveSetting("ExportAsTemplate", ExportDefinition.AsTemplate);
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
			}
		}
		#endregion


		public override String ToString()
		{
			return base.ToString();
		}

		#endregion

		#region ExportDefinition_PropertyChanged

		/// <summary>
		/// ExportDefinition_PropertyChanged.
		/// </summary>
		private void ExportDefinition_PropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			// Runs for every property change of the definition; any exception from refreshing the
			// commands is caught and ignored, so the property change itself completes.
			try
			{
				UpdateCommandStates();
			}
			catch
			{
			}
		}

		#endregion
	}
}
