/*
 * Loads and saves the text editor settings page against the account object m_Account. GetSettings
 * copies the stored project file name and the template and project ids into the page, then
 * rebuilds the project list and the watermark list. SaveSettings writes those values and the
 * watermark values back, then stores the account through the account service. Initialize has to
 * run first, because it creates the collection that the refresh methods clear and fill. Each
 * public step catches any exception and only writes it to the global console, so a failure leaves
 * the page partly set up.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Input;

using Elvobex.Common;
using Elvobex.Tools;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Properties;

namespace Elvobex.Presentation.WPF.Shell
{
	public sealed partial class NFSettingsTextEditorViewModel : NFViewModel, INFSettingsTextEditorViewModel, INFSettingsGroupViewModel
	{
		

		#region "    Dispose    "

		protected override void Dispose(Boolean disposing)
		{
		}

		#endregion


		#region "    Initialisation    "

		public void Initialize()
		{
        try
				{
					// Created before the relay and the watermark refresh, so that later refreshes
					// have a list to clear and fill.
					TemplatesProjectViewModels = new NFObservableCollection<NFStructureItemViewModel>();

					InitRelay();

					RefreshWatermarkViewModels();
				}
				catch (Exception ex)
				{
					NFConsole.GlobalInstance.WriteLine(ex);
					NFConsole.GlobalInstance.WriteLine();
				}
		}




		#endregion


		#region "    Focus-handling    "

		public void GotFocus()
		{
        try
				{
					// Reselection only happens when a watermark bitmap exists and the stored id is
					// neither null nor Guid.Empty.
					if (m_WatermarkBitmap != null)
					{
						// This is needed to display the watermark-image in the settings-page...
						if (SelectedWatermarkId != null && SelectedWatermarkId != Guid.Empty)
						{
							NFStructureItemViewModel Item = CollectionOperations.SingleOrDefault(WatermarkViewModels, delegate(NFStructureItemViewModel n) { return n.CorrespondingStructureId == SelectedWatermarkId; });

							ChangeSelectedWatermark(Item);
						}
					}
				}
				catch (Exception ex)
				{
					NFConsole.GlobalInstance.WriteLine(ex);
					NFConsole.GlobalInstance.WriteLine();
				}
		}

		#endregion


		#region "    Load/Save-Settings    "

		public override void GetSettings()
		{
        try
				{
					TemplatesProjectFilename = m_Account.TemplatesProjectFilename;

					// The file name is set first, so the list is rebuilt from the file just read
					// from the account.
					RefreshTemplatesProjectViewModels();

					SelectedTextEditorTemplateId = m_Account.TextEditorTemplateId;
					SelectedTemplatesProjectId = m_Account.TextEditorProjectId;

					// Runs after the ids are loaded, so the watermark is reselected from the
					// current SelectedWatermarkId.
					RefreshWatermarkViewModels();
				}
				catch (Exception ex)
				{
					NFConsole.GlobalInstance.WriteLine(ex);
					NFConsole.GlobalInstance.WriteLine();
				}
		}

		public override void SaveSettings()
		{
        try
				{
					// Every value is copied into m_Account before SaveAccount, so a failing save
					// still leaves the account object changed and only logs the error.
					m_Account.TemplatesProjectFilename = TemplatesProjectFilename;
					m_Account.TextEditorTemplateId = SelectedTextEditorTemplateId;
					m_Account.TextEditorProjectId = SelectedTemplatesProjectId;

					m_Account.WatermarkId = SelectedWatermarkId;
					m_Account.WatermarkEnabled = IsEnabled;
					m_Account.WatermarkColor = ForeColor;
					m_Account.WatermarkSize = ForeSize;
					m_Account.WatermarkAngle = Angle;
					m_Account.WatermarkTransparency = Transparency;

					ServiceFacade.AccountService.SaveAccount(m_Account);
				}
				catch (Exception ex)
				{
					NFConsole.GlobalInstance.WriteLine(ex);
					NFConsole.GlobalInstance.WriteLine();
				}
		}


		#endregion


		#region "    Other Methods    "

		public override void UpdateCommandStates()
		{
        try
				{
					// No allowed-property here. The page should not be closed...
				}
				catch (Exception ex)
				{
					NFConsole.GlobalInstance.WriteLine(ex);
					NFConsole.GlobalInstance.WriteLine();
				}
		}

		public override String ToString()
		{
        // Gives the id and the active flag, for example "NFSettingsTextEditorViewModel (Id=...,
        // Active=True)".
        return "NFSettingsTextEditorViewModel (Id=" + Id.ToString() + ", Active=" + Active.ToString() + ")";
		}

		#endregion



		#region "    Properties    "

		public String Title
		{
        get { return NFLocalization.Current.GetStringFromUILanguageFile("SE.TEXT.TITLE"); }
        // The setter discards any value, so the title always comes from the UI language file.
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

		private void OnSelectTemplatesProject()
		{
        String xPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
					
			// Suggests the default project file inside the user's documents folder as the starting
			// selection.
			String XxTemplatesProject = Path.Combine(xPath, DefaultProjectFilename);
			
			m_MessageRelay.ShowFileSelection(this, NFLocalization.Current.GetStringFromUILanguageFile("SE.LBL.PROJECTTITEL"), "NF3 Projekt (*.nfp)|*.nfp", XxTemplatesProject);
		}

		private Boolean CanSelectTemplatesProject()
		{
			return true;
		}
		
		/// <summary>
		/// The project list is rebuilt from the current project data each time the project changes.
		/// </summary>
		private void ProjectChanged()
		{
					RefreshTemplatesProjectViewModels();
		}


		#endregion




		#region "    Local methods for the text-templates"

		private void RefreshTemplatesProjectViewModels()
		{
        IDictionary<Guid, String> xTemplatesProjectNames = ConvertTemplatesProjectToNamesOnlyDictionary();

			// The list is cleared and refilled, so repeated refreshes leave no duplicates; each
			// entry's key becomes the item id and its value the shown text, all with the same
			// project icon.
			TemplatesProjectViewModels.Clear();
			foreach (KeyValuePair<Guid, String> xKVP in xTemplatesProjectNames)
			{
				TemplatesProjectViewModels.Add(new NFStructureItemViewModel { Text = xKVP.Value, CorrespondingStructureId = xKVP.Key, Image = Resources.StructureIcon_Project } );
			}
		}

		#endregion



		#region "    Local methods for the watermarks"

		private void RefreshWatermarkViewModels()
		{
			// The watermark list is emptied before the saved id is selected again.
			WatermarkViewModels.Clear();

			ChangeSelectedWatermark(SelectedWatermarkId);
		}

		#endregion

	}
}
