/*
 * This view model is for a dialog that unlocks, with a password, the repository currently active
 * in navigation. The OK command is enabled only when a password of at least six characters is
 * entered and a repository is active. Each password change re-evaluates that condition. On OK, the
 * repository service is initialized with the encrypted password and access rights are checked. On
 * success, the repository is flagged readable and writable, moved from the inaccessible list to
 * the sorted accessible list, the view is closed, and refresh and selection events are published.
 * Either failure shows an "invalid password" message and leaves the dialog open.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using System.ComponentModel.Composition;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using System.Security;
using Elvobex.Tools;
using Elvobex.Common;
using System.ComponentModel;

namespace Elvobex.Presentation.WPF.Module.Projects
{
	[Export(typeof(NFEnterPasswordViewModel))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public sealed class NFEnterPasswordViewModel : NFViewModel
	{
		#region Variablen
		bool _Disposed = false;

		SecureString _RepositoryPassword;
		#endregion Variablen

		#region Konstruktoren
		public NFEnterPasswordViewModel() : base(true)
		{
			OkCommand = new DelegateCommand(OnOk, CanOk);
		}
		#endregion Konstruktoren

		#region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			// The flag stops event unsubscription from running twice. The base Dispose is still
			// called every time.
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
		#endregion

		#region Properties
		public INFEnterPasswordView View { get; set; }

		public SecureString RepositoryPassword
		{
			get
			{
				return _RepositoryPassword;
			}
			set
			{
				_RepositoryPassword = value;
				RaisePropertyChanged("RepositoryPassword");
				// Without this call the OK button would keep its old enabled state after the
				// password changes.
				UpdateCommandStates();
			}
		}
		#endregion Properties

		#region Commands
		public ICommand OkCommand { get; private set; }
		#endregion Commands 

		#region Others
		void OnOk()
		{
			// The wait cursor is set before the service calls. Each failure branch resets it to
			// null before showing its message box.
			Mouse.OverrideCursor = Cursors.Wait;

			// The SecureString is converted to plain text and then encrypted before it is passed
			// on. A non-empty result string means initialization failed.
			string InitializeResult = RepositoryService.Initialize(InfrastructureClientService.ActiveRepositoryInNavigation.EnginePostfix, InfrastructureClientService.ActiveRepositoryInNavigation, false, false, NFCryptography.Encrypt(NFSecureString.SecureStringToString(RepositoryPassword)));
			if (!string.IsNullOrEmpty(InitializeResult))
			{
				Mouse.OverrideCursor = null;
				InfrastructureClientService.ShowMessageBox(Strings.NFEnterPasswordViewModel_OnOk_Das_eingegebene_Kennwort_ist_ungültig_, Strings.NFEnterPasswordViewModel_OnOk_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
				return;
			}

			bool Success_ = false;
			bool Access_ = false;
			RepositoryService.GetAccessRights(InfrastructureClientService.ActiveRepositoryInNavigation.EnginePostfix, InfrastructureClientService.ActiveRepositoryInNavigation.Id, out Success_, out Access_);
			// Both out values must be true. A failed call or denied access is reported with the
			// same message as a wrong password.
			if (Success_ == false || Access_ != true)
			{
				Mouse.OverrideCursor = null;
				InfrastructureClientService.ShowMessageBox(Strings.NFEnterPasswordViewModel_OnOk_Das_eingegebene_Kennwort_ist_ungültig_, Strings.NFEnterPasswordViewModel_OnOk_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
				return;
			}

			InfrastructureClientService.ActiveRepositoryInNavigation.ReadAccess = true;
			InfrastructureClientService.ActiveRepositoryInNavigation.WriteAccess = true;

			// The Contains checks keep each list free of duplicates when the same repository is
			// unlocked again.
			if (InfrastructureClientService.InAccessibleRepositorys.Contains(InfrastructureClientService.ActiveRepositoryInNavigation))
			{
				InfrastructureClientService.InAccessibleRepositorys.Remove(InfrastructureClientService.ActiveRepositoryInNavigation);
			}

			if (!InfrastructureClientService.AccessibleRepositorys.Contains(InfrastructureClientService.ActiveRepositoryInNavigation))
			{
				InfrastructureClientService.AccessibleRepositorys.Add(InfrastructureClientService.ActiveRepositoryInNavigation);
				// After an add, the accessible list is re-sorted by Name in ascending order.
				InfrastructureClientService.AccessibleRepositorys.Sort(x => x.Name, ListSortDirection.Ascending);
			}

			// View must be assigned before OK is executed, because it is dereferenced here without
			// a null check.
			View.Close();

			// Both events carry the same active repository, first to refresh its navigation item
			// and then to select it.
			EventAggregator.GetEvent<NFRefreshNavigationItemEvent>().Publish(InfrastructureClientService.ActiveRepositoryInNavigation);
			EventAggregator.GetEvent<NFRepositoryInNavigationSelectedEvent>().Publish(InfrastructureClientService.ActiveRepositoryInNavigation);
		}

		bool CanOk()
		{
			// For example, a 5-character password keeps OK disabled. A 6-character one enables it
			// only if a repository is active in navigation.
			return RepositoryPassword != null && RepositoryPassword.Length >= 6 && InfrastructureClientService.ActiveRepositoryInNavigation != null;
		}

		public void Initialize()
		{
		}

		#region Public Methoden
		public override void UpdateCommandStates()
		{
			((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
		}

		public override string ToString()
		{
			return base.ToString();
		}
		#endregion Public Methoden
		#endregion Others
	}
}
