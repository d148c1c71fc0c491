/*
 * This view model is for a dialog that chooses where tag definitions come from: none, the
 * settings, a project in a repository, or a project file on disk. Initialize resets the result
 * fields on ProjectController. GetSettings then builds the candidate project list and restores
 * earlier choices from SystemService. OkCommand's availability depends on the chosen source. OnOk
 * saves the choices and copies them to ProjectController, filling only the fields for the chosen
 * source, and then closes the view. Initialize must run before the dialog is used, because CanOk
 * and OnOk read TagsProjectViewModels, which only GetSettings creates.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using System.ComponentModel.Composition;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Tools;
using Elvobex.Common;
using System.Linq;
using System.Windows.Forms;
using ZetaLongPaths;
using Microsoft.Practices.Prism.ViewModel;

namespace Elvobex.Presentation.WPF.Module.Projects
{
	[Export(typeof(NFSelectTagDefinitionsViewModel))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public sealed class NFSelectTagDefinitionsViewModel : NFViewModel
	{
		#region Variablen
		bool _Disposed = false;

		/// <summary>
		/// FromSettings is both the starting value and the fallback GetSettings uses when no
		/// repository projects exist.
		/// </summary>
		NFTagDefinitionsSetting _TagDefinitionsSource = NFTagDefinitionsSetting.FromSettings;
		Guid _SelectedTagsProjectId = Guid.Empty;
		string _TagsProjectFilename = "";
		#endregion Variablen

		#region Konstruktoren
		public NFSelectTagDefinitionsViewModel() : base(true)
		{
			SelectTagsProjectCommand = new DelegateCommand(OnSelectTagsProject, CanSelectTagsProject);
			OkCommand = new DelegateCommand(OnOk, CanOk);
		}
		#endregion Konstruktoren

		#region IDisposable Members

		/// <summary>
		/// Unlike the password dialog's model, this unsubscribes from events whether or not
		/// disposing is true, still only once.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_Disposed)
			{
				UnsubscribeFromEvents();
			}
			_Disposed = true;

			base.Dispose(disposing);
		}
		#endregion

		#region Properties
		public INFSelectTagDefinitionsView View { get; set; }

		public NFTagDefinitionsSetting TagDefinitionsSource
		{
			get
			{
				return _TagDefinitionsSource;
			}
			set
			{
				if (_TagDefinitionsSource != value)
				{
					_TagDefinitionsSource = value;
					RaisePropertyChanged("TagDefinitionsSource");
					UpdateCommandStates();
				}
			}
		}

		/// <summary>
		/// GetSettings replaces the collection wholesale. Because this setter raises nothing,
		/// GetSettings raises the change notification itself.
		/// </summary>
		public NFObservableCollection<NFStructureItemViewModel> TagsProjectViewModels { get; private set; }

		public Guid SelectedTagsProjectId
		{
			get
			{
				return _SelectedTagsProjectId;
			}
			set
			{
				if (_SelectedTagsProjectId != value)
				{
					_SelectedTagsProjectId = value;
					RaisePropertyChanged("SelectedTagsProjectId");
					UpdateCommandStates();
				}
			}
		}

		public string TagsProjectFilename
		{
			get
			{
				return _TagsProjectFilename;
			}
			set
			{
				// The backing field is reset from null to empty before the comparison. The command
				// update below runs even when the value is unchanged, so the file-existence check
				// in CanOk is repeated.
				if (_TagsProjectFilename == null)
				{
					_TagsProjectFilename = "";
				}

				if (value != _TagsProjectFilename)
				{
					_TagsProjectFilename = value;
					RaisePropertyChanged("TagsProjectFilename");
				}

				UpdateCommandStates();
			}
		}

		/// <summary>
		/// This property is computed and has no backing field, so GetSettings raises its change
		/// notification explicitly after rebuilding the list.
		/// </summary>
		public bool FromRepositoryEnabled
		{
			get
			{
				return TagsProjectViewModels != null && TagsProjectViewModels.Any();
			}
		}
		#endregion Properties

		#region Commands
		public ICommand SelectTagsProjectCommand { get; private set; }

		public ICommand OkCommand { get; private set; }
		#endregion Commands 

		#region Others
		void OnSelectTagsProject()
		{
			// The dialog starts in the last-used directory. If none is saved, or the saved one no
			// longer exists, it falls back to the user's Personal folder.
			string InitialDir = SystemService.GetStringSetting("TagsProjectPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));

			// Verzeichnis überprüfen falls es nicht existiert das persönliche DokumentVerzeichnis nehmen
			if (!ZlpIOHelper.DirectoryExists(InitialDir))
			{
				InitialDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}

			OpenFileDialog dlg = new OpenFileDialog
			{
				Title = Strings.NFSettingsTagsViewModel_OnSelectTagsProject_Projekt_mit_Schlagwort_Definitionen_wählen,
				InitialDirectory = InitialDir,
				Filter = Strings.NFSettingsTagsViewModel_OnSelectTagsProject_Elvobex_Projekt____nfdat____nfdat,
				FilterIndex = 1,
				RestoreDirectory = true
			};

			// This is a blocking Windows Forms OpenFileDialog. Cancelling leaves the filename and
			// the saved directory unchanged.
			DialogResult Result = dlg.ShowDialog();
			if (Result == DialogResult.OK)
			{
				// The chosen file's directory is saved as the starting folder for the next
				// selection.
				ZlpFileInfo FileInfo = new ZlpFileInfo(dlg.FileName);
				TagsProjectFilename = dlg.FileName;
				SystemService.SaveSetting("TagsProjectPath", FileInfo.DirectoryName);
			}
		}

		bool CanSelectTagsProject()
		{
			return true;
		}

		void OnOk()
		{
			// The settings are saved before the results are copied to ProjectController, so the
			// choices persist for the next GetSettings call.
			SaveSettings();

			ProjectController.SelectTagDefinitionsOk = true;
			ProjectController.SelectTagDefinitionsSetting = TagDefinitionsSource;
			// Only the field for the chosen source is written. The others keep the values
			// Initialize reset them to, null and empty.
			if (TagDefinitionsSource == NFTagDefinitionsSetting.FromRepository)
			{
				// FirstOrDefault returns null if the selected id is not in the list.
				ProjectController.SelectTagDefinitionsStructureItem = TagsProjectViewModels.FirstOrDefault(n => n.Project.Id == SelectedTagsProjectId);
			}
			if (TagDefinitionsSource == NFTagDefinitionsSetting.FromFilesystem)
			{
				ProjectController.SelectTagDefinitionsProjectFilename = TagsProjectFilename;
			}

			View.Close();
		}

		bool CanOk()
		{
			switch (TagDefinitionsSource)
			{
				case NFTagDefinitionsSetting.None:
					return true;
				case NFTagDefinitionsSetting.FromSettings:
					return true;
				case NFTagDefinitionsSetting.FromRepository:
					// The Repository source needs at least one candidate project and a selected id
					// other than Guid.Empty.
					return TagsProjectViewModels.Any() && SelectedTagsProjectId != Guid.Empty;
				case NFTagDefinitionsSetting.FromFilesystem:
					// For example, a saved filename whose file has since been deleted keeps OK
					// disabled until a new file is chosen.
					return !string.IsNullOrWhiteSpace(TagsProjectFilename) && ZlpIOHelper.FileExists(TagsProjectFilename);
				default:
					return false;
			}
		}

		public void Initialize()
		{
			// The results are reset first so that closing the dialog without OK leaves
			// SelectTagDefinitionsOk false.
			ProjectController.SelectTagDefinitionsOk = false;
			ProjectController.SelectTagDefinitionsSetting = NFTagDefinitionsSetting.FromSettings;
			ProjectController.SelectTagDefinitionsStructureItem = null;
			ProjectController.SelectTagDefinitionsProjectFilename = String.Empty;
			GetSettings();
			// This runs after GetSettings so that both commands are evaluated against the restored
			// state.
			UpdateCommandStates();
		}

		#region Public Methoden
		public override void UpdateCommandStates()
		{
			((DelegateCommand)SelectTagsProjectCommand).RaiseCanExecuteChanged();
			((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
		}

		public override void GetSettings()
		{
			// Before rebuilding, the old list is cleared and the selection is set back to
			// Guid.Empty.
			if (TagsProjectViewModels != null)
			{
				TagsProjectViewModels.Clear();

				SelectedTagsProjectId = Guid.Empty;
			}

			TagsProjectViewModels = new NFObservableCollection<NFStructureItemViewModel>();
			// Only structure items whose project LogicalType equals 2 are offered as
			// tag-definition projects.
			foreach (NFStructureItemViewModel ItemViewModel in new NFObservableCollection<NFStructureItemViewModel>(InfrastructureClientService.AccessibleStructureItems.Where(item => item.Project.LogicalType == 2)))
			{
				TagsProjectViewModels.Add(ItemViewModel);
			}
			RaisePropertyChanged("TagsProjectViewModels");
			RaisePropertyChanged("FromRepositoryEnabled");

			NFStructureItemViewModel SavedItem = TagsProjectViewModels.FirstOrDefault(Item => Item.Project.Id == SystemService.GetGuidSetting("TagDefinitionsProjectGuid"));
			if (SavedItem != null)
			{
				// The setter ignores equal values, so a fresh Guid is assigned first to force a
				// change. For example, if the current id and the saved id are both X, assigning X
				// directly would raise nothing. The NewGuid-then-X sequence raises PropertyChanged
				// twice.
				SelectedTagsProjectId = Guid.NewGuid();
				SelectedTagsProjectId = SavedItem.Project.Id;
			}
			else if (TagsProjectViewModels.Any())
			{
				// With no saved project found, the first candidate is preselected using the same
				// forced-change trick.
				SelectedTagsProjectId = Guid.NewGuid();
				SelectedTagsProjectId = TagsProjectViewModels.First().Project.Id;
			}

			TagsProjectFilename = SystemService.GetStringSetting("TagDefinitionsProjectFilename", string.Empty);

			// The stored integer is cast back to the enum. A saved Repository choice falls back to
			// FromSettings when no repository projects are available.
			TagDefinitionsSource = (NFTagDefinitionsSetting)SystemService.GetIntSetting("TagDefinitionsSource", (int)NFTagDefinitionsSetting.FromSettings);
			if (TagDefinitionsSource == NFTagDefinitionsSetting.FromRepository && !TagsProjectViewModels.Any())
			{
				TagDefinitionsSource = NFTagDefinitionsSetting.FromSettings;
			}
		}

		public override void SaveSettings()
		{
			SystemService.SaveSetting("TagDefinitionsSource", (int)TagDefinitionsSource);
			SystemService.SaveSetting("TagDefinitionsProjectGuid", SelectedTagsProjectId);
			// The engine postfix and repository id are saved only for a real selection. First
			// requires the selected id to be present in TagsProjectViewModels; otherwise it throws
			// InvalidOperationException.
			if (SelectedTagsProjectId != Guid.Empty)
			{
				SystemService.SaveSetting("TagDefinitionsEnginePrefix", TagsProjectViewModels.First(n => n.Project.Id == SelectedTagsProjectId).Engine.EndpointNamePostfix);
				SystemService.SaveSetting("TagDefinitionsRepositoryGuid", TagsProjectViewModels.First(n => n.Project.Id == SelectedTagsProjectId).Repository.Id);
			}
			// The filename is saved whatever the chosen source is, so switching sources later
			// keeps it.
			SystemService.SaveSetting("TagDefinitionsProjectFilename", TagsProjectFilename);
		}

		public override string ToString()
		{
			return base.ToString();
		}
		#endregion Public Methoden
		#endregion Others
	}
}
