namespace Elvobex.Presentation.WPF.Shell
{
	using System;
	using System.Windows.Input;
	using Elvobex.Common;
	using Elvobex.Presentation.WPF.Infrastructure;
	using Microsoft.Practices.Prism.Commands;

	/// <summary>
	/// Backs the export and import page of the settings dialog. GetSettings copies the DOCX
	/// template path, heading style prefix, PDF flags, bibliography flag and quotation style from
	/// the system service into properties. Three commands change the template path, and
	/// SaveSettings writes all values back. Only the template path and the footnote-context enable
	/// state raise change notifications, so other properties changed in code would not reach a
	/// bound view. Initialize creates the title and commands and has to run before they are used.
	/// </summary>
	public sealed class NFSettingsExportImportViewModel : NFViewModel, INFSettingsExportImportViewModel, INFSettingsGroupViewModel
	{
		protected override void Dispose(bool disposing)
		{
		}

		public INFSettingsExportImportView View { get; set; }

		private string _DocxExportTemplateFilename;

		/// <summary>
		/// Raises its change, so the page's text box shows what the template commands set.
		/// </summary>
		public string DocxExportTemplateFilename { get { return this._DocxExportTemplateFilename; } set { this._DocxExportTemplateFilename = value; this.RaisePropertyChanged("DocxExportTemplateFilename"); } }

		public string DocxExportHeadingStylePrefix { get; set; }

		public bool UsePdfA { get; set; }

		private bool _CreateOriginAnnotationsOnMergedPdf;

		/// <summary>
		/// The setter raises only the derived enable state. ChildrenAsFootnoteContext keeps its
		/// value when annotations are turned off and is still saved.
		/// </summary>
		public bool CreateOriginAnnotationsOnMergedPdf { get { return this._CreateOriginAnnotationsOnMergedPdf; } set { this._CreateOriginAnnotationsOnMergedPdf = value; this.RaisePropertyChanged("ChildrenAsFootnoteContextEnabled"); } }

		public bool ChildrenAsFootnoteContext { get; set; }

		/// <summary>
		/// Footnote context only applies when origin annotations are created on the merged PDF.
		/// Computed; its change is raised when CreateOriginAnnotationsOnMergedPdf is set.
		/// </summary>
		public bool ChildrenAsFootnoteContextEnabled { get { return this.CreateOriginAnnotationsOnMergedPdf; } }

		public bool CreateBibliography { get; set; }

		public NFQuotationType QuotationType { get; set; }

		public ICommand SelectDocxExportTemplateFileCommand { get; private set; }

		public ICommand StandardTemplateElvobexCommand { get; private set; }

		public ICommand StandardTemplateWordCommand { get; private set; }

		private void OnSelectDocxExportTemplateFile()
		{
			using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
			{
				openFileDialog.Title = "Dokumentenvorlage auswählen";
				// RestoreDirectory puts the process working directory back after the dialog
				// closes, so browsing does not shift relative paths used elsewhere.
				openFileDialog.RestoreDirectory = true;
				openFileDialog.Filter = "Word Dokument (*.docx)|*.docx";
				openFileDialog.DefaultExt = "docx";
				// Only the file name part of the current template is preselected, not its folder.
				openFileDialog.FileName = System.IO.Path.GetFileName(this.DocxExportTemplateFilename);
				openFileDialog.FilterIndex = 0;

                var result = openFileDialog.ShowDialog();
                // On cancel the current template is kept unchanged.
                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

				this.DocxExportTemplateFilename = openFileDialog.FileName;
			}
		}

		private bool CanSelectDocxExportTemplateFile()
		{
			return true;
		}

		private void OnStandardTemplateElvobex()
		{
			// Standard-Vorlage von Elvobex
			this.DocxExportTemplateFilename = null; 
		}

		private bool CanStandardTemplateElvobex()
		{
			return true;
		}

		private void OnStandardTemplateWord()
		{
			// Standard-Vorlage in Word
			// Resolves the Word default template shipped under the resource folder as a concrete
			// path, so unlike the built-in choice a real filename is stored.
			var defaultDocxPath = NFPathUtility.AppCutPath() + @"\Word\NFExportImportTemplate-WordDefault.docx";

			this.DocxExportTemplateFilename = defaultDocxPath; 
		}

		private bool CanStandardTemplateWord()
		{
			return true;
		}

		public override void GetSettings()
		{
			// No default is passed for the template path, unlike every other read in this method.
			this.DocxExportTemplateFilename = this.SystemService.GetStringSetting(NFSettingName.DocxExportTemplateFilename);
			this.DocxExportHeadingStylePrefix = this.SystemService.GetStringSetting(NFSettingName.DocxExportHeadingStylePrefix, Elvobex.Tools.Strings.NFExportImportController_Export_berschrift);
			this.UsePdfA = this.SystemService.GetBoolSetting(NFSettingName.ExportUsePdfA, false);
			this.CreateOriginAnnotationsOnMergedPdf = this.SystemService.GetBoolSetting(NFSettingName.CreateOriginAnnotationsOnMergedPdf, false);
			this.ChildrenAsFootnoteContext = this.SystemService.GetBoolSetting(NFSettingName.ExportChildrenAsFootnoteContext, false);
			this.CreateBibliography = this.SystemService.GetBoolSetting(NFSettingName.ExportCreateBibliography, false);
			// The style is stored as the enum member name and parsed back with Enum.Parse, which
			// throws for a stored string that names no member. With nothing stored it yields
			// German.
			this.QuotationType = (NFQuotationType)Enum.Parse(typeof(NFQuotationType), this.SystemService.GetStringSetting(NFSettingName.ExportQuotationType, NFQuotationType.German.ToString()));
		}

		public override void SaveSettings()
		{
			// Saving writes every value with no validation; a null filename is stored empty (the
			// settings store holds no null) and keeps the built-in template.
			this.SystemService.SaveSetting(NFSettingName.DocxExportTemplateFilename, this.DocxExportTemplateFilename ?? string.Empty);
			this.SystemService.SaveSetting(NFSettingName.DocxExportHeadingStylePrefix, this.DocxExportHeadingStylePrefix);
			this.SystemService.SaveSetting(NFSettingName.ExportUsePdfA, this.UsePdfA);
			this.SystemService.SaveSetting(NFSettingName.CreateOriginAnnotationsOnMergedPdf, this.CreateOriginAnnotationsOnMergedPdf);
			this.SystemService.SaveSetting(NFSettingName.ExportChildrenAsFootnoteContext, this.ChildrenAsFootnoteContext);
			this.SystemService.SaveSetting(NFSettingName.ExportCreateBibliography, this.CreateBibliography);
			// Stored by name through ToString, so GetSettings can parse it back.
			this.SystemService.SaveSetting(NFSettingName.ExportQuotationType, this.QuotationType.ToString());
		}

		public override void UpdateCommandStates()
		{
			// Only the select command is refreshed; the two standard-template commands also always
			// allow execution. Before Initialize the cast gives null, so an early call does
			// nothing.
			var selectDocxExportTemplateFileCommand = this.SelectDocxExportTemplateFileCommand as DelegateCommand;
			if (selectDocxExportTemplateFileCommand != null)
			{
				selectDocxExportTemplateFileCommand.RaiseCanExecuteChanged();
			}
		}

		public override string ToString()
		{
			return string.Format("NFSettingsExportImportViewModel: Title={0}", this.Title);
		}

		public string Title { get; set; }

		/// <summary>
		/// The three commands are assigned once, here. Their properties raise no change, so a view
		/// bound before this call keeps null commands.
		/// </summary>
		public void Initialize()
		{
			this.Title = Elvobex.Tools.Strings.NFSettingsExportImportViewModel_Title_Export_und_Import;
			this.SelectDocxExportTemplateFileCommand = new DelegateCommand(this.OnSelectDocxExportTemplateFile, this.CanSelectDocxExportTemplateFile);
			this.StandardTemplateElvobexCommand = new DelegateCommand(this.OnStandardTemplateElvobex, this.CanStandardTemplateElvobex);
			this.StandardTemplateWordCommand = new DelegateCommand(this.OnStandardTemplateWord, this.CanStandardTemplateWord);
		}

		/// <summary>
		/// Refreshes command state only; settings are not reloaded.
		/// </summary>
		public void GotFocus()
		{
			this.UpdateCommandStates();
		}
	}
}
