/*
 * Shell view model that backs the main window's menu and status bar. It exposes bindable state and
 * command pairs, where each OnX method does the work and CanX decides whether the command is
 * enabled. Many setters and commands call SaveSettings right after changing state, so UI choices
 * are stored immediately. Project flows (new, open, import, close) all lead into OpenProject or a
 * background import that repopulates the four tree views. On shutdown, the panel-closing handler
 * hides the window, disposes this instance (which disposes the MEF container), and may launch an
 * update.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

using Microsoft.Practices.Prism.Regions;


namespace Elvobex.Presentation.WPF.Shell
{
	/// <summary>
	///   View model for the shell menu
	/// </summary>
	[PartCreationPolicy(CreationPolicy.Shared)]
	public sealed partial class NFShellViewModel : NFViewModel, IDisposable
	{
		#region Import

		/// <summary>
		/// Set by MEF composition. This class disposes it in Dispose, and OnNewProject resolves the
		/// shared NFModel from it.
		/// </summary>
		[Import]
		public CompositionContainer MefContainer
		{
			get;
			set;
		}

		#endregion Import

		#region Dispose

		/// <summary>
		///   Dispose ressources
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Makes Dispose safe to call twice: a repeated call returns before the container is
			// disposed again.
			if (this.Disposed)
			{
				return;
			}

			DS.Separator();

			// The finally block makes base.Dispose and the closing separator run even if disposing
			// the container or ShellComposite_Itemewierung throws.
			try
			{
				// Owned objects are released only on an explicit dispose; when disposing is false,
				// only the base runs.
				if (disposing)
				{
					if (this.MefContainer != null)
					{
						this.MefContainer.Dispose();
					}

					this.ShellComposite_Itemewierung.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);

				DS.Separator();
			}
		}
		#endregion Dispose

		#region Properties

		public bool DockingConfigLoaded { get; set; }
		public INFShellView View { get; set; }

		public string RepositoryAndProjectTitle { get; set; }
		/// <summary>
		/// Read from the session on every get, with no caching, so it reflects whichever user
		/// account the session currently holds.
		/// </summary>
		public string UserName { get { return NH.Logic.SessionLogic.UserAccountHandle.Name; } }

		public bool IsBackstageOpen { get; set; }

		public string StatusMessage { get; set; }


		public Cursor UICursor { get; set; }

		private bool _waitCursor;
		/// <summary>
		/// Write-only switch. True shows the wait cursor. False restores an I-beam if
		/// RtfEditorHasFocus is set, otherwise an arrow, so the focus flag must be current before
		/// the wait state is cleared.
		/// </summary>
		public bool WaitCursor
		{
			set
			{
				if (value)
				{
					this.UICursor = Cursors.Wait;
					this._waitCursor = true;
				}
				else
				{
					this._waitCursor = false;

					this.UICursor = this.RtfEditorHasFocus ? Cursors.IBeam : Cursors.Arrow;
				}
			}
		}

		public bool RtfEditorHasFocus { get; set; }
		public bool MenuMinimized { get; set; }

		public NFObservableCollection<NFFileInfo> RecentFileData { get; private set; }

		NFFileInfo _selectedRecentFileData;
		public NFFileInfo SelectedRecentFileData
		{
			get
			{
				return this._selectedRecentFileData;
			}
			set
			{
				// A non-null selection is moved to the front, keeping most-recent-first order: for
				// [A, B, C], selecting C gives [C, A, B].
				this._selectedRecentFileData = value;

				if (this.SelectedRecentFileData != null)
				{
					this.RecentFileData.SilentRemove(this._selectedRecentFileData);
					this.RecentFileData.SilentInsert(0, this._selectedRecentFileData);
				}

				// Runs even when the selection is set to null, which skips the reordering.
				this.SaveSettings();
			}
		}

		/// <summary>
		///   Recently changed structure items
		/// </summary>
		public NFObservableCollection<NFStructureItemViewModel> RecentStructureItems { get; private set; }

		NFStructureItemViewModel _selectedRecentStructureItem;
		public NFStructureItemViewModel SelectedRecentStructureItem
		{
			get
			{
				return this._selectedRecentStructureItem;
			}
			set
			{
				this._selectedRecentStructureItem = value;

				this.SaveSettings();
			}
		}

		private bool _contextualGroupStructureActive;
		public bool ContextualGroupStructureActive
		{
			get
			{
				return this._contextualGroupStructureActive;
			}
			set
			{
				// Each contextual-group flag is saved on every assignment, even when the value
				// does not change.
				this._contextualGroupStructureActive = value;

				this.SaveSettings();
			}
		}

		private bool _contextualGroupItemsActive;
		public bool ContextualGroupItemsActive
		{
			get
			{
				return this._contextualGroupItemsActive;
			}
			set
			{
				this._contextualGroupItemsActive = value;

				this.SaveSettings();
			}
		}

		private bool _contextualGroupRelationActive;
		public bool ContextualGroupRelationActive
		{
			get
			{
				return this._contextualGroupRelationActive;
			}
			set
			{
				this._contextualGroupRelationActive = value;

				this.SaveSettings();
			}
		}

		/// <summary>
		/// False both before RecentFileData is assigned and when it is empty.
		/// </summary>
		public bool ShowRecentProjects { get { return this.RecentFileData != null && this.RecentFileData.Count > 0; } }

		public bool CurrentProjectIsPrivate { get; set; }
		public bool CurrentProjectStateChangeAllowed { get; set; }

		public INFEIPClient EIPClient { get; set; }
		#endregion Properties

		#region Commands

		public ICommand PanelClosingCommand { get; private set; }
		public ICommand GlobalHelpCommand { get; private set; }
		public ICommand GlobalUndoCommand { get; private set; }
		public ICommand GlobalRedoCommand { get; private set; }
		public ICommand GlobalUndoNavigationCommand { get; private set; }
		public ICommand GlobalRedoNavigationCommand { get; private set; }
		public ICommand ShowAttachmentDialogCommand { get; private set; }
		public ICommand AttachToStructureCommand { get; private set; }
		public ICommand AttachToListCommand { get; private set; }
		public ICommand StartJurisCommand { get; private set; }
		public ICommand UiLargerCommand { get; private set; }
		public ICommand UiSmallerCommand { get; private set; }
		public ICommand UiStandardSizeCommand { get; private set; }
		public ICommand ResetGuiCommand { get; private set; }
		public ICommand NewProjectCommand { get; private set; }
		public ICommand ImportProjectCommand { get; private set; }
		public ICommand OpenProjectLinkCommand { get; private set; }
		public ICommand OpenProjectCommand { get; private set; }
		public ICommand CloseProjectCommand { get; private set; }
		public ICommand OpenTagsProjectCommand { get; private set; }
		public ICommand ShowEditOptionsCommand { get; private set; }
		public ICommand ExitCommand { get; private set; }
		public ICommand CancelBackgroundOperationCommand { get; private set; }
		public ICommand ValvariaSyncOnlineToOfflineCommand { get; private set; }
		public ICommand ValvariaSyncOfflineToOnlineCommand { get; private set; }
		public ICommand EipImportTrialCommand { get; private set; }
		public ICommand EipDeleteTrialCommand { get; private set; }
		#endregion Commands

		#region Command Methods

		public void OnUiLarger()
		{
			// Each step changes the size by 0.5. CanUiLarger and CanUiSmaller disable the step
			// once the size reaches MAX_FONT_SIZE or MIN_FONT_SIZE.
			this.View.AdjustUIFontSize(0.5F);
			this.SaveSettings();
		}

		public bool CanUiLarger()
		{
			return this.UIFontSize < NFShellView.MAX_FONT_SIZE;
		}


		public void OnUiSmaller()
		{
			this.View.AdjustUIFontSize(-0.5F);
			this.SaveSettings();
		}

		public bool CanUiSmaller()
		{
			return this.UIFontSize > NFShellView.MIN_FONT_SIZE;
		}


		public void OnUiStandardSize()
		{
			// The delta is default minus current, so one call returns to the default from either
			// side: a size 1.5 above the default gives a delta of -1.5.
			this.View.AdjustUIFontSize(NFShellView.DEFAULT_FONT_SIZE - this.UIFontSize);
			this.SaveSettings();
		}

		public bool CanUiStandardSize()
		{
			return this.UIFontSize != NFShellView.DEFAULT_FONT_SIZE;
		}


		private void OnGlobalHelp()
		{
			// Starts the Windows help viewer with the help file as its argument, through the
			// shared DoProcessStart helper.
			this.DoProcessStart(@"c:\Windows\System32\WinHlp32.exe", @"Bedienungsanleitung.hlp");
		}

		private bool CanGlobalHelp()
		{
			return true;
		}


		private void OnGlobalUndo()
		{
			// The undo and redo commands are always enabled and only forward to the text or
			// navigation history methods.
			this.GlobalUndoText();
		}
		private bool CanGlobalUndo()
		{
			return true;
		}

		private void OnGlobalRedo()
		{
			this.GlobalRedoText();
		}
		private bool CanGlobalRedo()
		{
			return true;
		}

		private void OnGlobalUndoNavigation()
		{
			this.GlobalUndoNavigation();
		}
		private bool CanGlobalUndoNavigation()
		{
			return true;
		}

		private void OnGlobalRedoNavigation()
		{
			this.GlobalRedoNavigation();
		}
		private bool CanGlobalRedoNavigation()
		{
			return true;
		}

		private void OnShowAttachmentDialog()
		{
			this.AttachmentOperation(OperationModus.Select);
			this.SaveSettings();
		}

		private bool CanShowAttachmentDialog()
		{
			return true;
		}


		private void OnAttachToStructure()
		{
			// EditModus is checked before SearchEditModus. If neither is set, no attachment
			// operation runs and nothing is logged.
			bool res;
			if (this.EditModus)
			{
				res = this.AttachmentOperation(OperationModus.AttachStructure);
				// The boolean result is logged as "success" or "empty", together with the entity
				// name and the current mode setting.
				Utils.LogAttachmentDialog(res ? "success" : "empty", StructureEntity.NAME, ApplicationLogic.PresentationSettings.WatiN_EditModus);
			}
			else
			{
				if (this.SearchEditModus)
				{
					res = this.AttachmentOperation(OperationModus.AttachStructureSearch);
					Utils.LogAttachmentDialog(res ? "success" : "empty", StructureEntity.NAME, ApplicationLogic.PresentationSettings.WatiN_SearchModus);
				}
			}
		}

		private bool CanAttachToStructure()
		{
			// The attach commands stay disabled while a WatiN_AttachmentDialog value is set.
			return ApplicationLogic.PresentationSettings.WatiN_AttachmentDialog == null;
		}


		private void OnAttachToList()
		{
			bool res;
			if (this.EditModus)
			{
				res = this.AttachmentOperation(OperationModus.AttachList);
				Utils.LogAttachmentDialog(res ? "success" : "empty", ListEntity.NAME, ApplicationLogic.PresentationSettings.WatiN_EditModus);
			}
			else
			{
				if (this.SearchEditModus)
				{
					res = this.AttachmentOperation(OperationModus.AttachListSearch);
					Utils.LogAttachmentDialog(res ? "success" : "empty", ListEntity.NAME, ApplicationLogic.PresentationSettings.WatiN_SearchModus);
				}
			}
		}

		private bool CanAttachToList()
		{
			return ApplicationLogic.PresentationSettings.WatiN_AttachmentDialog == null;
		}

		private void OnStartJuris()
		{
			// The file path is the attachment directory and the attachment's relative path joined
			// with a backslash. The cast assumes the selection is a StructureItemViewModel, which
			// CanStartJuris checks by type.
			string filePath = (this.SelectedStructureItem as StructureItemViewModel).AttachmentDirectory + "\\" + this.SelectedStructureItem.SelectedAttachment.AttachmentData.RelPath;

			DS.Write("Juris will be started with file : " + filePath);

			// UtilsGuiDirectory is used as the executable path, and the arguments are that path
			// followed by the quoted attachment path.
			var args = this.UtilsGuiDirectory + " \"" + filePath + "\"";

			// Checks run in a fixed order: setting configured, attachment file present, executable
			// present. Each failure throws NFIOException, and the last two include the offending
			// path.
			if (this.UtilsGuiDirectory == String.Empty || this.UtilsGuiDirectory == null)
			{
				throw new NFIOException(NFIOException.JurisUtilsGuiDirectoryNotDefinedExceptionMessage);
			}

			if (!File.Exists(filePath))
			{
				throw new NFIOException(NFIOException.JurisJFileNotFoundExceptionMessage, filePath);
			}

			if (!File.Exists(this.UtilsGuiDirectory))
			{
				throw new NFIOException(NFIOException.JurisUtilsGuiNotFoundExceptionMessage, this.UtilsGuiDirectory);
			}

			this.DoProcessStart(this.UtilsGuiDirectory, args);
		}

		private bool CanStartJuris()
		{
			// Each condition guards a value that OnStartJuris dereferences, so the command is only
			// enabled when every part of the path is available.
			return 	this.SelectedStructureItem != null
					&& this.SelectedStructureItem.NFViewModelBaseType == NFViewModelBaseType.Structure
					&& this.SelectedStructureItem.SelectedAttachment != null
					&& this.SelectedStructureItem.SelectedAttachment.AttachmentData != null
					&& !this.SelectedStructureItem.SelectedAttachment.AttachmentData.RelPath.IsNullOrEmpty()
					&& !this.SelectedStructureItem.AttachmentDirectory.IsNullOrEmpty()
					;
		}

		private void OnPanelClosing(object arg)
		{
			// The argument is expected to be the window's CancelEventArgs. Setting Cancel keeps
			// the window open.
			var e = arg as System.ComponentModel.CancelEventArgs;

			// The confirmation is skipped when a close is already planned. Any answer other than
			// OK aborts the close.
			if (!ApplicationLogic.PresentationSettings.ClosePlanned)
			{
				if (MessageBox.Show(NFPresentationMessages.ApplicationQuestionClose, null, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
				{
					e.Cancel = true;
					return;
				}
			}

			// The window is hidden before Dispose tears down the container and composite, so no UI
			// is shown during shutdown.
			Application.Current.MainWindow.Visibility = Visibility.Hidden;

			this.Dispose();

			// When hosted by PowerShell, the host status is reported and the update check is
			// skipped.
			if (PowerShellTools.IsRunningAsPowerShell)
			{
				PowerShellTools.SetHostStatus(PowerShellTools.HostStatusRunning);
				DS.Separator("POWER-SHELL");

				return;
			}

			var upd = ElvobexPresentationProgramLogic.CheckStartUpdate();

			// No pending update means a normal exit. Otherwise the update file is started after
			// disposal.
			if (upd == null)
			{
				return;
			}

			DS.Write(String.Format("Application will be updated with {0} -> {1}%2F".F(upd.FileName, upd.FilePath)));

			AppProcess.Start(upd.FilePath);
		}

		private bool CanPanelClosing(object arg)
		{
			return true;
		}

		private void OnResetGui()
		{
			if (MessageBox.Show(
				NFPresentationMessages.ApplicationQuestionResetAll,
				NFPresentationMessages.ApplicationQuestionResetAllCaption,
				MessageBoxButton.YesNo,
				MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				// Runs only on Yes. The layout reset is then saved immediately.
				this.View.ResetGui();
				this.SaveSettings();
			}
		}

		private bool CanResetGui()
		{
			return true;
		}

		public void OnNewProject()
		{
			// With the UseTutorialProject setting on, the tutorial model is opened instead of
			// showing the dialog. If opening fails, the title falls back to the welcome title and
			// is saved.
			if ((bool)Utils.Settings.AppSettingsReadBool("UseTutorialProject"))
			{
				var repository = FS.Item;

				if (!this.OpenProject(repository.Settings.GetTutorialModelPath()))
				{
					this.NFView.NFModel.RepositoryAndProjectTitle = NFConstants.WELCOME_TITLE;
					this.SaveSettings();
				}
			}
			else
			{
				NFNewProject dialog = new NFNewProject(this.MefContainer.GetExportedValue<NFModel>());

				// Subscribed before ShowDialog, so the project is opened when the modal dialog
				// closes with a true result.
				dialog.Closed += delegate
				{
					if (dialog.DialogResult == true)
					{
						this.OpenProject(dialog.RepositoryLocation);
					}
				};

				dialog.ShowInTaskbar = true;
				dialog.ShowDialog();
			}
		}

		public bool CanNewProject()
		{
			return true;
		}

		private void OnImportProject()
		{
			Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();

			dialog.CheckFileExists = true;
			dialog.CheckPathExists = true;
			dialog.RestoreDirectory = true;
			dialog.Filter = FS.Item.Settings.GetProductionModelFilter();
			dialog.FilterIndex = 1;
			dialog.Title = NFPresentationRibbon.MenuImportTxt;

			if (dialog.ShowDialog() == true && this.IsFileAccessible(dialog.FileName))
			{
				// The export file's header password and original repository location decide
				// whether changes go back to the original or a new import runs.
				var exportData = NH.Logic.RepositoryLogic.ReadExportData(dialog.FileName);
				var originalRepositoryLocation = exportData.Repository.RepositoryLocation;
				var exportedModelPassword = exportData.Header.ModelPassword;
				var importProject = true;

				if (exportedModelPassword == ElvobexPresentationProgramLogic.GetModelPassword())
				{
					// Only a matching password and an existing original repository lead to the
					// choice dialog. In every other case, importProject stays true and a full
					// import follows.
					if (!String.IsNullOrEmpty(originalRepositoryLocation) && FS.Exists(originalRepositoryLocation))
					{
						var dialogResult = TaskDialog.Show(UINFImportDialogTaskDialog.GetInstructionText(), NFPresentationResourceStructures.ImportDialogCaption, TaskDialog.TaskDialogButtons.Yes
																																| TaskDialog.TaskDialogButtons.No
																																| TaskDialog.TaskDialogButtons.Cancel);

						if (dialogResult == TaskDialog.TaskDialogButton.Yes)
						{
							// Yes followed by OK writes the exported data straight into the
							// original repository and opens it, with no import. Yes followed by
							// Cancel, or No, falls through to the import.
							if (MessageBox.Show("Wollen Sie die Änderungen ins Original übertragen?", null, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
							{
								importProject = false;

								NH.Logic.QuotationLogic.RefreshQuotationForImport(exportData);

								NH.Logic.ExchangeLogic.ExportDirect(exportData.Repository.RepositoryLocation, exportData);

								if (!this.OpenProject(originalRepositoryLocation))
								{
									this.NFView.NFModel.RepositoryAndProjectTitle = NFConstants.WELCOME_TITLE;
								}
							}
						}
						else if (dialogResult == TaskDialog.TaskDialogButton.Cancel)
						{
							// Cancel in the task dialog aborts without importing.
							return;
						}
					}
				}

				if (importProject)
				{
					// The worker and the four tree views are captured before the worker starts,
					// and the delegates below use these references.
					NFBackgroundWorker worker = ApplicationLogic.PresentationSettings.NFModel.GetBackgroundWorker();
					NFTreeListView structureList = ApplicationLogic.PresentationSettings.ContentTreeList;
					NFTreeListView itemList = ApplicationLogic.PresentationSettings.StructureItems;
					NFTreeListView relationList = ApplicationLogic.PresentationSettings.Relations;
					NFTreeListView tagList = ApplicationLogic.PresentationSettings.TagTree;

					// The background phase prepares each tree for population, imports the file,
					// and repairs items and attachments.
					worker.DoWork += delegate
					{
						Trace("Application data model import started AppName: \"" + AppDomain.CurrentDomain.FriendlyName + "\", AppVersion: " + Assembly.GetEntryAssembly().GetName().Version);

						DS.Separator();

						structureList.InitializePopulation();
						itemList.InitializePopulation();
						relationList.InitializePopulation();
						tagList.InitializePopulation();

						NH.Logic.RepositoryLogic.RepositoryImportData(dialog.FileName);

						ItemsLogic.RepairItemsAndAttachments(ApplicationLogic.PresentationSettings.NFModel, true, true);

						// Reporting progress hands over to ProgressChanged, where the trees are
						// populated and finalized around UpdateProject. The value 50 is not read
						// by that handler.
						worker.ReportProgress(50);
					};

					worker.ProgressChanged += delegate
					{
						structureList.PopulateTree();
						itemList.PopulateTree();
						relationList.PopulateTree();
						tagList.PopulateTree();

						this.UpdateProject();

						structureList.FinalizePopulation();
						itemList.FinalizePopulation();
						relationList.FinalizePopulation();
						tagList.FinalizePopulation();
					};

					// After the import, the main tab is selected, the tree is expanded to the
					// minimum reopen level, and the title is set to the repository location plus a
					// backslash plus the project name, then saved.
					worker.RunWorkerCompleted += delegate
					{
						DS.Separator();

						NFShellViewModel viewModel = (NFShellViewModel)ApplicationLogic.PresentationSettings.ShellView.DataContext;
						viewModel.SelectMainTreeListViewTab();

						Trace("Application data model import completed");

						ApplicationLogic.PresentationSettings.ContentTreeListExpandLevel = FSPTreeViewTools.MinimumReopenLevel;

						ApplicationLogic.PresentationSettings.ShellView.ExpandMainTreeListViewToLevel(ApplicationLogic.PresentationSettings.ContentTreeListExpandLevel);

						this.NFView.NFModel.RepositoryAndProjectTitle = RepositoryLogic.RepositoryLocation + @"\" + SessionLogic.Project.Name;
						this.SaveSettings();

						this.NavigationViewRefresh();
					};

					worker.Start();
				}
			}
		}

		private bool CanImportProject()
		{
			return true;
		}

		private void OnOpenProjectLink()
		{
			// The link is found in the status bar's logical tree. Access is checked with the full
			// URI string, while the project is opened from its LocalPath.
			Hyperlink link = this.LogicalTreeFindVisualParent<Hyperlink, NFStatusBarItem>(this.View.StatusBar);

			if (this.IsFileAccessible(link.NavigateUri.ToString()) && this.OpenProject((string)link.NavigateUri.LocalPath))
			{
				this.SaveSettings();
			}
		}

		private void OnOpenProject()
		{
			Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();

			dialog.CheckFileExists = true;
			dialog.CheckPathExists = true;
			dialog.RestoreDirectory = true;
			dialog.Filter = FS.Item.Settings.GetProductionModelFilter();
			dialog.FilterIndex = 1;
			dialog.Title = NFPresentationRibbon.MenuOpenTxt;

			// The && chain short-circuits: the dialog must be confirmed, the file accessible, and
			// OpenProject successful before settings are saved.
			if (dialog.ShowDialog() == true && this.IsFileAccessible(dialog.FileName) && this.OpenProject(dialog.FileName))
			{
				this.SaveSettings();
			}
		}
		
		private bool CanOpenProject()
		{
			return true;
		}


		private void OnCloseProject()
		{
			this.CloseProject();
		}

		private bool CanCloseProject()
		{
			// The welcome title marks the state with no project loaded, so closing is disabled
			// while it is shown.
			return this.RepositoryAndProjectTitle != NFConstants.WELCOME_TITLE;
		}

		private void OnOpenTagsProject()
		{
			this.OpenTagsView();
			this.SaveSettings();
		}
		
		private bool CanOpenTagsProject()
		{
			return true;
		}


		public void OnShowEditOptions()
		{
			var viewModel = ApplicationLogic.PresentationSettings.NFModel;
			
			// The settings window edits the shared NFModel and is owned by the main window, so it
			// stays in front of it.
			var dialog = new NFCSettingsWindow(viewModel);
			dialog.Owner = Application.Current.MainWindow;

			dialog.ShowInTaskbar = false;

			// Only a true dialog result applies the changes: properties are refreshed, OpenAsFlat
			// is stored, UI settings are applied, and the selection moves to the first root before
			// the view is switched and refreshed.
			if ((bool)dialog.ShowDialog())
			{
				PropertiesLogic.RefreshDynamicProperties(true);

				DisplayLogic.TreeLastUpdate = String.Empty;

				UISettingsLogic.EntityFramework.CurrentValues.SetPropertyValue("OpenAsFlat", viewModel.OpenAsFlat);
				UISettingsLogic.ApplySettingsFromUI();

				FSPTreeViewTools.UnselectAll();
				FSPTreeViewTools.SelectFirstRoot();

				FSPTreeViewTools.SwitchViewAndRefresh();
			}
		}

		public bool CanShowEditOptions()
		{
			return true;
		}

		#endregion Command Methods
	}
}
