namespace Elvobex.Presentation.WPF.Shell
{
	using System.Windows.Input;
	using Elvobex.Common;
	using Elvobex.Presentation.WPF.Infrastructure;

	public sealed class NFSettingsExportImportViewModel : NFViewModel, INFSettingsExportImportViewModel, INFSettingsGroupViewModel
	{
		protected override void Dispose(bool disposing)
		{
		}

		public INFSettingsExportImportView View { get; set; }

		public string DocxExportTemplateFilename { get; set; }

		public string DocxExportHeadingStylePrefix { get; set; }

		public bool UsePdfA { get; set; }

		public bool CreateOriginAnnotationsOnMergedPdf { get; set; }

		public bool ChildrenAsFootnoteContext { get; set; }

		/// <summary>
		/// Footnote context only applies when origin annotations are created on the merged PDF.
		/// This is computed and raises no notification, so a bound control refreshes only when the
		/// view re-reads it.
		/// </summary>
		public bool ChildrenAsFootnoteContextEnabled { get { return this.CreateOriginAnnotationsOnMergedPdf; } }

		public bool CreateBibliography { get; set; }

		public NFQuotationType QuotationType { get; set; }

		public ICommand SelectDocxExportTemplateFileCommand { get; private set; }

		public ICommand StandardTemplateElvobexCommand { get; private set; }

		public ICommand StandardTemplateWordCommand { get; private set; }

		private void OnSelectDocxExportTemplateFile()
		{
			using (NFOpenFileDialog openFileDialog = new NFOpenFileDialog())
			{
				openFileDialog.Title = "Dokumentenvorlage auswählen";
				openFileDialog.RestoreDirectory = true;
				openFileDialog.Filter = "Word Dokument (*.docx)|*.docx";
				openFileDialog.DefaultExtension = "docx";
				// Only the file name is preset; RestoreDirectory returns the working directory to
				// where it was after the dialog closes.
				openFileDialog.FileName = NFPathService.GetFileName(this.DocxExportTemplateFilename);
				openFileDialog.FileExtension = "docx";
				// The filter has a single entry, so index 0 and 1 select the same filter.
				openFileDialog.FilterIndex = 0;

                var result = openFileDialog.ShowDialog();
                // Any result other than OK, including cancel, leaves the current template
                // unchanged.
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
			var container = NFContainerProvider.Container;
			// Resolves the Word default template shipped under the resource folder as a concrete
			// path, so unlike the built-in choice a real filename is stored.
			var defaultDocxPath = container.GetAssemblyDefaultResourcePath().CombinePath(@"Word\NFExportImportTemplate-WordDefault.docx");

			this.DocxExportTemplateFilename = defaultDocxPath; 
		}

		private bool CanStandardTemplateWord()
		{
			return true;
		}

		public override void GetSettings()
		{
			this.DocxExportTemplateFilename = NFSettingsProvider.Current.Get(NFSettingName.DocxExportTemplateFilename).With(NFSettingsPath.Global);
			this.DocxExportHeadingStylePrefix = NFSettingsProvider.Current.Get(NFSettingName.DocxExportHeadingStylePrefix).With(NFSettingsPath.Global);
			this.UsePdfA = NFSettingsProvider.Current.Get(NFSettingName.UsePdfA).With(NFSettingsPath.Global);
			this.CreateOriginAnnotationsOnMergedPdf = NFSettingsProvider.Current.Get(NFSettingName.CreateOriginAnnotationsOnMergedPdf).With(NFSettingsPath.Global);
			this.ChildrenAsFootnoteContext = NFSettingsProvider.Current.Get(NFSettingName.ChildrenAsFootnoteContext).With(NFSettingsPath.Global);
			this.CreateBibliography = NFSettingsProvider.Current.Get(NFSettingName.CreateBibliography).With(NFSettingsPath.Global);
			this.QuotationType = NFSettingsProvider.Current.Get(NFSettingName.QuotationType).With(NFSettingsPath.Global);
		}

		public override void SaveSettings()
		{
			// Saving writes every value with no validation; a null filename is stored as is and
			// keeps the built-in template.
			NFSettingsProvider.Current.Set(NFSettingName.DocxExportTemplateFilename).With(NFSettingsPath.Global, this.DocxExportTemplateFilename);
			NFSettingsProvider.Current.Set(NFSettingName.DocxExportHeadingStylePrefix).With(NFSettingsPath.Global, this.DocxExportHeadingStylePrefix);
			NFSettingsProvider.Current.Set(NFSettingName.UsePdfA).With(NFSettingsPath.Global, this.UsePdfA);
			NFSettingsProvider.Current.Set(NFSettingName.CreateOriginAnnotationsOnMergedPdf).With(NFSettingsPath.Global, this.CreateOriginAnnotationsOnMergedPdf);
			// ChildrenAsFootnoteContext is stored as set even while origin annotations are off, so
			// an earlier choice comes back when they are switched on again.
			NFSettingsProvider.Current.Set(NFSettingName.ChildrenAsFootnoteContext).With(NFSettingsPath.Global, this.ChildrenAsFootnoteContext);
			NFSettingsProvider.Current.Set(NFSettingName.CreateBibliography).With(NFSettingsPath.Global, this.CreateBibliography);
			NFSettingsProvider.Current.Set(NFSettingName.QuotationType).With(NFSettingsPath.Global, this.QuotationType);
		}

		public override void UpdateCommandStates()
		{
			// Only the file-picker command is refreshed; the two template commands always allow
			// execution and are never re-queried here.
			var selectDocxExportTemplateFileCommand = this.SelectDocxExportTemplateFileCommand as NFRelayCommand;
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

		public void Initialize()
		{
			// All three commands are created here; before Initialize they are null and the buttons
			// bound to them have nothing to run.
			this.SelectDocxExportTemplateFileCommand = new NFRelayCommand(this.OnSelectDocxExportTemplateFile, this.CanSelectDocxExportTemplateFile);
			this.StandardTemplateElvobexCommand = new NFRelayCommand(this.OnStandardTemplateElvobex, this.CanStandardTemplateElvobex);
			this.StandardTemplateWordCommand = new NFRelayCommand(this.OnStandardTemplateWord, this.CanStandardTemplateWord);
		}

		public void GotFocus()
		{
			this.UpdateCommandStates();
		}
	}
}
