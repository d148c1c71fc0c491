/*
 * View model for a help and license screen that holds version text, support buttons, a
 * reactivation code and four license commands. It listens for the application-ready event on the
 * UI thread and then refreshes command states. SubscribeToEvents and UnsubscribeFromEvents use the
 * same handler, so they pair up.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Resources;
using System.Windows.Input;
using System.ComponentModel.Composition;



using Microsoft.Win32;
using Newtonsoft.Json;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System.ServiceModel;

namespace Elvobex.Presentation.WPF.Shell
{
	/// <summary>
	/// Shared creation means MEF gives every importer the same instance, so all of them see the
	/// same ReactivationCode and selection.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.Shared)]
	public sealed class NFHelpInfoViewModel : NFViewModel, IDisposable
	{
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public INFHelpInfoView View { get; set; }

		public string TextVersion { get; set; }

		public NFObservableCollection<NFButtonWithImageTitleTextViewModel> SupportButtonCommands { get; private set; }

		public NFButtonWithImageTitleTextViewModel SupportSelectedButtonCommand { get; set; }

		public string ReactivationCode { get; set; }

		public ICommand InstallLicenseCommand { get; private set; }

		public ICommand RequestLicenseCommand { get; private set; }

		public ICommand DeactivateLicenseCommand { get; private set; }

		public ICommand ReactivateLicenseCommand { get; private set; }

		#region "Command Handler"
		/// <summary>
		/// Called on the UI thread because of how SubscribeToEvents subscribes; the payload is
		/// ignored.
		/// </summary>
		private void ApplicationReady(object Obj)
        {
			UpdateCommandStates();
		}

		private void OnInstallLicense()
		{
			
		}

		/// <summary>
		/// Returns true unconditionally, so this check never disables a bound command.
		/// </summary>
		private bool CanInstallLicense()
		{
			return true;
		}

		private void OnRequestLicense()
		{
			
		}

		private bool CanRequestLicense()
		{
			return true;
		}

		private void OnDeactivateLicense()
		{
			
		}

		private bool CanDeactivateLicense()
		{
			return true;
		}

		private void OnReactivateLicense()
		{
		
		}

		private bool CanReactivateLicense()
		{
			return true;
		}

		#endregion

		#region "Public Functions"

		public void Initialize()
		{
			
		}


		public override void UpdateCommandStates()
		{
		
		}

		public override void SubscribeToEvents()
		{
			EventAggregator.GetEvent<NFApplicationReadyEvent>().Subscribe(ApplicationReady, ThreadOption.UIThread);
		}

		public override void UnsubscribeFromEvents()
		{
			// Passes the same method group as Subscribe so Prism can find and remove that
			// subscription.
			EventAggregator.GetEvent<NFApplicationReadyEvent>().Unsubscribe(ApplicationReady);
		}

		#endregion

		public override string ToString()
		{
			// Fixed name, independent of any state.
			return "HelpInfo";
		}
	}
}
