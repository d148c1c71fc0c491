/*
 * Backs the attachments page of the settings dialog. GetSettings copies four mail and pool flags,
 * the pool path and the relation-row flag from the system service into plain properties. The
 * folder command lets the user pick the pool path. SaveSettings writes everything back once the
 * view reports that path and pool choice agree. Initialize sets the title and creates the command,
 * so it has to run before the command is used.
 */
namespace Elvobex.Presentation.WPF.Shell
{
	using System;
	using System.Windows.Input;
	using Microsoft.Practices.Prism.Commands;
	using Microsoft.WindowsAPICodePack.Dialogs;
	using Elvobex.Common;
	using Elvobex.Presentation.WPF.Infrastructure;

	public sealed class NFSettingsAttachmentsViewModel : NFViewModel, INFSettingsAttachmentsViewModel, INFSettingsGroupViewModel
	{
		/// <summary>
		/// Empty, because the page holds no disposable state of its own; the folder dialog is
		/// disposed by its using block.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
		}

		public INFSettingsAttachmentsView View { get; set; }

		public bool RemoveAttachmentsFromMails { get; set; }
		public bool AttachMailsWithAttachmentsAsChildren { get; set; }

		/// <summary>
		/// Both pool flags are stored separately; with nothing stored, private reads true and
		/// shared false, so exactly one is set.
		/// </summary>
		public bool PrivateAttachmentPool { get; set; }
		public bool SharedAttachmentPool { get; set; }
		public string AttachmentPoolPath { get; set; }

		public bool UseImplicitRelationRow { get; set; }

		public ICommand SelectAttachmentPoolFolderCommand { get; private set; }

		private void OnSelectAttachmentPoolFolder()
		{
			using (var dialog = new CommonOpenFileDialog())
			{
				dialog.IsFolderPicker = true;

				dialog.Title = "Ablage-Pool-Ordner auswählen";
				dialog.DefaultDirectory = this.AttachmentPoolPath;

                var result = dialog.ShowDialog();
                // On cancel the path stays as it was and no change is raised.
                if (result == CommonFileDialogResult.Ok)
                {
					this.AttachmentPoolPath = dialog.FileName;
					// The path's text box shows it (and the pool check reads it there).
					this.RaisePropertyChanged("AttachmentPoolPath");
                }
			}
		}

		private bool CanSelectAttachmentPoolFolder()
		{
			// Always true, so UpdateCommandStates only makes the button re-query and never
			// disables it.
			return true;
		}

		/// <summary>
		/// All values are read through the system client service with the defaults the modules read
		/// with; the properties raise no change notification, so the view must rebind after this call.
		/// </summary>
		public override void GetSettings()
		{
			this.RemoveAttachmentsFromMails = this.SystemService.GetBoolSetting(NFSettingName.RemoveAttachmentsFromMails, false);
			this.AttachMailsWithAttachmentsAsChildren = this.SystemService.GetBoolSetting(NFSettingName.AttachMailsWithAttachmentsAsChildren, false);
			this.PrivateAttachmentPool = this.SystemService.GetBoolSetting(NFSettingName.PrivateAttachmentPool, true);
			// This has to be read after the private flag, since its default is that flag's
			// inverse: private stored false and shared unstored gives shared true.
			this.SharedAttachmentPool = this.SystemService.GetBoolSetting(NFSettingName.SharedAttachmentPool, !this.PrivateAttachmentPool);
			// A blank path is the viewer's shared pool in the common documents.
			this.AttachmentPoolPath = this.SystemService.GetStringSetting(NFSettingName.AttachmentPoolPath, string.Empty);
			this.UseImplicitRelationRow = this.SystemService.GetBoolSetting(NFSettingName.UseImplicitRelationRow, false);
		}

		public override void SaveSettings()
		{
			if (this.View != null)
			{
				// A non-null result means the path does not fit the selected pool; true picks the
				// project-pool wording for the error, false the shared-pool wording.
				var result = this.View.TryAttachmentPoolPathMatchesWithRadioButton();
				if (result.HasValue)
				{
					var message = string.Format("Sie haben als Pfad zum Abablage-Pool-Ordner \"{0}\" gewählt, aber \"{1}\"!", this.AttachmentPoolPath, result.Value ? Elvobex.Tools.Strings.AttachmentPoolAsProject : Elvobex.Tools.Strings.SharedAttachmentPool);
					var dialogResult = this.InfrastructureClientService.ShowMessageBox(message, Elvobex.Tools.Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
					// Returns before any SaveSetting call, so on a mismatch no value of this page
					// is written, not even the unrelated flags; without a view the check is
					// skipped.
					return;
				}
			}

			this.SystemService.SaveSetting(NFSettingName.RemoveAttachmentsFromMails, this.RemoveAttachmentsFromMails);
			this.SystemService.SaveSetting(NFSettingName.AttachMailsWithAttachmentsAsChildren, this.AttachMailsWithAttachmentsAsChildren);
			this.SystemService.SaveSetting(NFSettingName.PrivateAttachmentPool, this.PrivateAttachmentPool);
			this.SystemService.SaveSetting(NFSettingName.SharedAttachmentPool, this.SharedAttachmentPool);
			this.SystemService.SaveSetting(NFSettingName.AttachmentPoolPath, this.AttachmentPoolPath ?? string.Empty);
			this.SystemService.SaveSetting(NFSettingName.UseImplicitRelationRow, this.UseImplicitRelationRow);
		}

		public override void UpdateCommandStates()
		{
			// The cast yields null until Initialize has created the command, so an early call does
			// nothing.
			var selectAttachmentPoolFolderCommand = this.SelectAttachmentPoolFolderCommand as DelegateCommand;
			if (selectAttachmentPoolFolderCommand != null)
			{
				selectAttachmentPoolFolderCommand.RaiseCanExecuteChanged();
			}
		}

		public override string ToString()
		{
			return string.Format("NFSettingsAttachmentsViewModel: Title={0}", this.Title);
		}

		public string Title { get; set; }

		/// <summary>
		/// The command property has a private setter that raises no change, so a view bound before
		/// this call would not see the command.
		/// </summary>
		public void Initialize()
		{
			this.Title = Elvobex.Tools.Strings.NFSettingsAttachmentsViewModel_Title_Anbindungen;
			this.SelectAttachmentPoolFolderCommand = new DelegateCommand(this.OnSelectAttachmentPoolFolder, this.CanSelectAttachmentPoolFolder);
		}

		public void GotFocus()
		{
			this.UpdateCommandStates();
		}
	}
}
