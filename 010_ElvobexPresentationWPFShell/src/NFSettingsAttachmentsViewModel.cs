namespace Elvobex.Presentation.WPF.Shell
{
	using System.Windows.Input;
	using Microsoft.WindowsAPICodePack.Dialogs;
	using Elvobex.Common;
	using Elvobex.Presentation.WPF.Infrastructure;

	public sealed class NFSettingsAttachmentsViewModel : NFViewModel, INFSettingsAttachmentsViewModel, INFSettingsGroupViewModel
	{
		protected override void Dispose(bool disposing)
		{
		}

		public INFSettingsAttachmentsView View { get; set; }

		public bool RemoveAttachmentsFromMails { get; set; }
		public bool AttachMailsWithAttachmentsAsChildren { get; set; }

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
				// The current path seeds the start folder; when it is null or empty the dialog
				// falls back to its own default.
				dialog.DefaultDirectory = this.AttachmentPoolPath;

                var result = dialog.ShowDialog();
                // Cancelling keeps the previous path unchanged.
                if (result == CommonFileDialogResult.Ok)
                {
					this.AttachmentPoolPath = dialog.FileName;
                }
			}
		}

		private bool CanSelectAttachmentPoolFolder()
		{
			return true;
		}

		/// <summary>
		/// All values are read from the global settings path; the properties raise no change
		/// notification, so the view must rebind after this call.
		/// </summary>
		public override void GetSettings()
		{
			this.RemoveAttachmentsFromMails = NFSettingsProvider.Current.Get(NFSettingName.RemoveAttachmentsFromMails).With(NFSettingsPath.Global);
			this.AttachMailsWithAttachmentsAsChildren = NFSettingsProvider.Current.Get(NFSettingName.AttachMailsWithAttachmentsAsChildren).With(NFSettingsPath.Global);
			this.PrivateAttachmentPool = NFSettingsProvider.Current.Get(NFSettingName.PrivateAttachmentPool).With(NFSettingsPath.Global);
			this.SharedAttachmentPool = NFSettingsProvider.Current.Get(NFSettingName.SharedAttachmentPool).With(NFSettingsPath.Global);
			this.AttachmentPoolPath = NFSettingsProvider.Current.Get(NFSettingName.AttachmentPoolPath).With(NFSettingsPath.Global);
			this.UseImplicitRelationRow = NFSettingsProvider.Current.Get(NFSettingName.UseImplicitRelationRow).With(NFSettingsPath.Global);
		}

		public override void SaveSettings()
		{
			// With no view attached the path check is skipped and every value is saved unchecked.
			if (this.View != null)
			{
				// A non-null result means the chosen path does not match the selected pool radio
				// button; the value picks which option the message names.
				var result = this.View.TryAttachmentPoolPathMatchesWithRadioButton();
				if (result.HasValue)
				{
					var message = string.Format("Sie haben als Pfad zum Abablage-Pool-Ordner \"{0}\" gewählt, aber \"{1}\"!", this.AttachmentPoolPath, result.Value ? NFLocalizedStrings.AttachmentPoolAsProject : NFLocalizedStrings.SharedAttachmentPool);
					var dialog = new NFDialog(NFMessageBoxButton.Ok, NFMessageBoxImage.Error);
					dialog.Title = NFLocalizedStrings.ApplicationName;
					dialog.MainInstruction = message;

					var taskDialog = dialog.ConvertToTaskDialog(NFSplashScreen.Instance.Window);
					var dialogResult = taskDialog.ShowDialog();
					// Returning here stores nothing at all, so the mail options changed on this
					// page are lost too, not only the pool settings.
					return;
				}
			}

			NFSettingsProvider.Current.Set(NFSettingName.RemoveAttachmentsFromMails).With(NFSettingsPath.Global, this.RemoveAttachmentsFromMails);
			NFSettingsProvider.Current.Set(NFSettingName.AttachMailsWithAttachmentsAsChildren).With(NFSettingsPath.Global, this.AttachMailsWithAttachmentsAsChildren);
			NFSettingsProvider.Current.Set(NFSettingName.PrivateAttachmentPool).With(NFSettingsPath.Global, this.PrivateAttachmentPool);
			NFSettingsProvider.Current.Set(NFSettingName.SharedAttachmentPool).With(NFSettingsPath.Global, this.SharedAttachmentPool);
			NFSettingsProvider.Current.Set(NFSettingName.AttachmentPoolPath).With(NFSettingsPath.Global, this.AttachmentPoolPath);
			NFSettingsProvider.Current.Set(NFSettingName.UseImplicitRelationRow).With(NFSettingsPath.Global, this.UseImplicitRelationRow);
		}

		/// <summary>
		/// Only the folder command is refreshed; its CanExecute always returns true, so this only
		/// asks bound controls to re-query.
		/// </summary>
		public override void UpdateCommandStates()
		{
			var selectAttachmentPoolFolderCommand = this.SelectAttachmentPoolFolderCommand as NFRelayCommand;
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

		public void Initialize()
		{
			// Commands are created here, not in the constructor, so they stay null until
			// Initialize runs and UpdateCommandStates skips them.
			this.SelectAttachmentPoolFolderCommand = new NFRelayCommand(this.OnSelectAttachmentPoolFolder, this.CanSelectAttachmentPoolFolder);
		}

		public void GotFocus()
		{
			this.UpdateCommandStates();
		}
	}
}
