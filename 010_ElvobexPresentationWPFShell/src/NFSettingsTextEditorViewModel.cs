using System;
using System.Diagnostics;
using System.Windows.Input;

using Elvobex.Common;
using Elvobex.Tools;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace Elvobex.Presentation.WPF.Shell
{
	public sealed partial class NFSettingsTextEditorViewModel : NFViewModel, INFSettingsTextEditorViewModel, INFSettingsGroupViewModel
	{
		

		#region "    Dispose    "

		/// <summary>
		/// Nothing is released here; the page holds no resources of its own that need disposing.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
		}

		#endregion


		#region "    Initialisation    "

		/// <summary>
		/// Creates the project list and the file command. Errors are only logged, so a failed
		/// start leaves the page half set up.
		/// </summary>
		public void Initialize()
		{
        try
				{
					TemplatesProjectViewModels = new NFObservableCollection<NFStructureItemViewModel>();

					SelectTemplatesProjectCommand = new DelegateCommand(OnSelectTemplatesProject, CanSelectTemplatesProject);
				}
				catch (Exception ex)
				{
					NFLogHelper.WriteTraceSource(TraceEventType.Error, ex.ToString());
				}
		}




		#endregion


		#region "    Focus-handling    "

		public void GotFocus()
		{
		}

		#endregion


		#region "    Load/Save-Settings    "

		/// <summary>
		/// Loads the templates' project file and the new notes' template under the names the client
		/// service (032, at the start) and the rich text manager (043, for each new note) read.
		/// </summary>
		public override void GetSettings()
		{
        try
				{
					TemplatesProjectFilename = SystemService.GetStringSetting(NFSettingName.TextEditorTemplatesProjectFilename, "");
					SelectedTextEditorTemplateId = SystemService.GetGuidSetting(NFSettingName.TextEditorSelectedTextEditorTemplateId);
				}
				catch (Exception ex)
				{
					NFLogHelper.WriteTraceSource(TraceEventType.Error, ex.ToString());
				}
		}

		/// <summary>
		/// Stores the page values under the names GetSettings reads. Template sources, PDF/A and
		/// list indent are not written here.
		/// </summary>
		public override void SaveSettings()
		{
        try
				{
					SystemService.SaveSetting(NFSettingName.TextEditorTemplatesProjectFilename, TemplatesProjectFilename);
					SystemService.SaveSetting(NFSettingName.TextEditorSelectedTextEditorTemplateId, SelectedTextEditorTemplateId);
				}
				catch (Exception ex)
				{
					NFLogHelper.WriteTraceSource(TraceEventType.Error, ex.ToString());
				}
		}


		#endregion


		#region "    Other Methods    "

		/// <summary>
		/// Left empty on purpose: this page sets no allowed state, so it never blocks closing.
		/// </summary>
		public override void UpdateCommandStates()
		{
        try
				{
					// No allowed-property here. The page should not be closed...
				}
				catch (Exception ex)
				{
					NFLogHelper.WriteTraceSource(TraceEventType.Error, ex.ToString());
				}
		}

		public override String ToString()
		{
        return Title;
		}

		#endregion



		#region "    Properties    "

		public String Title
		{
        get { return "Texteditor"; }
        // Ignores any value; the dialog's list names the group by this fixed title.
        set { ; }
		}

		public INFSettingsTextEditorView View { get; set; }

		public NFObservableCollection<NFStructureItemViewModel> TemplatesProjectViewModels { get; private set; }

		public Guid SelectedTemplatesProjectId { get; set; }
		public Guid SelectedTextEditorTemplateId { get; set; }
		public Boolean SelectedTextEditorTemplateIdEnabled { get; set; } = true;
		
		public Boolean TemplatesFromRepository { get; set; } = true;
		public Boolean TemplatesFromFilesystem { get; set; } = true;
		public String TemplatesProjectFilename { get; set; }
		
		public Boolean AllwaysUsePdfA { get; set; } = true;
		public String TemplateFilename { get; set; }
		
		public Double BulletedNumberedListIndent { get; set; }

		public ICommand SelectTemplatesProjectCommand { get; private set; }

		#endregion


		#region "    Commands    "

		/// <summary>
		/// The dialog starts at the user's documents folder (or the chosen file) and offers only
		/// project files; the chosen one shows in the page's text box.
		/// </summary>
		private void OnSelectTemplatesProject()
		{
        String xPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			using (var Dialog = new System.Windows.Forms.OpenFileDialog { Title = "Projektdatei der Text-Vorlagen", Filter = "Elvobex Projekt (*.nfdat)|*.nfdat", InitialDirectory = xPath, FileName = TemplatesProjectFilename })
			{
				if (Dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
					return;

				TemplatesProjectFilename = Dialog.FileName;
				RaisePropertyChanged("TemplatesProjectFilename");
			}
		}

		private Boolean CanSelectTemplatesProject()
		{
			return true;
		}


		#endregion




	}
}
