/*
 * Coordinates the four plugin deployers. The static constructor builds the Acrobat, Office,
 * Internet Explorer and shell deployers. InitClass adds them once to Deployers, the list every
 * loop here walks, so the loops find nothing until InitClass has run. Each deployer follows the
 * same pattern: Init, the work, then Finish in a finally block, so its pdm stays set only for one
 * call. Configuration runs install a deployer only when the configuration key is absent and then
 * record its flag, while uninstall removes every deployer. Further helpers resolve the application
 * path and prepare the per-user data folder.
 */
#pragma warning restore CS0168 // Variable ist deklariert, wird jedoch nie verwendet.
#pragma warning restore CS0169 // Das Feld wurde nie verwendet.
#pragma warning restore CS0219 // Die Variable ist zugewiesen, aber ihr Wert wird nie verwendet.
#pragma warning restore CS0414 // Dem Feld wurde ein Wert zugewiesen, dessen Wert jedoch nie verwendet wird.
#pragma warning restore CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.

using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Elvobex.Tools;
using Elvobex.Common;
using System.Windows.Forms;
#region using MessageTypes
using NFResources.Messages;
#endregion
using System.Windows.Interop;
using System.Windows;
using InterKommNet_Manager;
using Elvobex.Client.Core;

namespace Elvobex.Presentation.WPF.Shell
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
																									 "CA1062:Validate arguments of public methods")]
	public class SyneRenDeployerMain
	{

		public static readonly List<SyneRenDeployerBase> Deployers;
		public static SyneRenDeployerBase AcrobatDeployer, OfficeDeployer, IeDeployer, ShellDeployer;

		public readonly bool CallFromInstaller;
		public readonly bool Standalone;
		public readonly bool IsElevation;
		protected bool finished = false;
		public bool Silent = false;

		/// <summary>
		/// Guards InitClass so the list never holds a deployer twice.
		/// </summary>
		private static bool initialized;
		private static string myAppPath;

		static SyneRenDeployerMain()
		{
			Deployers = new List<SyneRenDeployerBase>();

			AcrobatDeployer = new SyneRenAcrobatDeployer();
			OfficeDeployer = new DortaViaDeployer();
			IeDeployer = new SyneRenInternetExplorerDeployer();
			ShellDeployer = new BelleDorhellDeployer();
		}

		public SyneRenDeployerMain()
		{ }

		public static void InitClass()
		{
			if (initialized)
				return;

			initialized = true;

			Deployers.Add(AcrobatDeployer);
			Deployers.Add(OfficeDeployer);
			Deployers.Add(IeDeployer);
			Deployers.Add(ShellDeployer);
		}

		public string InternalGetString(string strID, string param1 = null, string param2 = null)
		{
			return null;
		}

		public void DoConfigureUI(System.Windows.Forms.Form window, bool closeOnOK)
		{
		}

		public void DoInstall()
		{
		}

		public void DoUpdate()
		{
		}

		/// <summary>
		/// Returns true when at least one deployer without a configuration key installs
		/// successfully.
		/// </summary>
		protected bool CheckForNewPlugins()
		{
			bool newPluginFound = false;

			foreach (SyneRenDeployerBase pd in Deployers)
			{
				if (ExistsConfigKey(pd))
					continue;
				try
				{
					pd.Init(this);
					// A successful install records the plugin as enabled. Otherwise a plugin that
					// reports itself installed is recorded as disabled, and one reported missing
					// gets no value.
					if (pd.Install())
					{
						pd.SetConfigState(true);
						newPluginFound = true;
					}
					else if (pd.IsInstalled(out _))
					{
						pd.SetConfigState(false);
					}
				}
				catch (Exception ex)
				{
					// An exception ends the whole loop with false, even if an earlier deployer was
					// installed. The finally block still clears that deployer's pdm.
					return false;
				}
				finally
				{
					pd.Finish();
				}
			}

			return newPluginFound;
		}

		protected static bool ExistsConfigKey(SyneRenDeployerBase pd)
		{
			return pd.ExistsConfigKey();
		}

		public void DoApplyConfiguration()
		{
			foreach (SyneRenDeployerBase pd in Deployers)
			{
				ApplyConfiguration(pd);
			}
		}

		/// <summary>
		/// Follows the same flow as CheckForNewPlugins, but an exception only stops this one
		/// deployer.
		/// </summary>
		protected static void ApplyConfiguration(SyneRenDeployerBase pd)
		{
			if (ExistsConfigKey(pd))
				return;

			try
			{
				// pdm stays null during this call, so AlertAdminRights shows nothing.
				pd.Init(null);
				if (pd.Install())
				{
					pd.SetConfigState(true);
					pd.Install();
				}
				else if (pd.IsInstalled(out _))
				{
					pd.SetConfigState(false);
				}
			}
			catch
			{
				return;
			}
			finally
			{
				pd.Finish();
			}
		}

		public void DoUninstall(bool isUpdate)
		{
			foreach (SyneRenDeployerBase pd in Deployers)
			{
				RemovePlugin(pd);
			}
		}

		protected void RemoveConfig()
		{
		}

		public static void RemovePlugin(SyneRenDeployerBase pd)
		{
			try
			{
				pd.Init(null);
				pd.Remove();
				// Lets pending Windows Forms messages run between removals.
				System.Windows.Forms.Application.DoEvents();
			}
			catch (Exception ex)
			{
				// A failure is logged, and DoUninstall continues with the next deployer.
				NFLogger.LogError("Error in SyneRenDeployerMain::RemovePlugin:" + ex.Message, ex);
			}
			finally
			{
				pd.Finish();
			}
		}

		public SyneRenDeployerMain(bool callFromInstaller, bool standalone, bool isElevation = false)
		{
			this.CallFromInstaller = callFromInstaller;
			this.Standalone = standalone;
			this.IsElevation = isElevation;
		}

		/// <summary>
		/// Tries the client's own path lookup first, then the application directory when started
		/// with ElvobexManager, and otherwise the full path of the current directory's parent.
		/// </summary>
		protected static string GetAppInstallPath()
		{
			try
			{
				// Uses the client utilities' path only when the call succeeds and returns a
				// non-null path. Exceptions fall through to the next choice.
				if (NFClientUtilities.GetNfAppPathes(out string path, out _, out _) && path != null)
					return path;
			}
			catch (Exception ex)
			{
			}
			if  (ParameterParser.GetParameter("ElvobexManager"))
			{
				// we got neither session folder nor installation folder
				// but client started with ElvobexManager
				// take application folder as the path
				myAppPath = NFClientAppManager.ApplicationDirectory;
				return myAppPath;
			}
			try
			{
				// The parent of C:\X\Y is C:\X, which is returned as a full path.
				myAppPath = System.IO.Directory.GetParent (Environment.CurrentDirectory).FullName;

				return myAppPath;
			}
			catch
			{
				return null;
			}
		}

		public void Finish()
		{
			// Deployers is static, so this clears pdm on the deployers shared by every instance.
			// The flag ensures that happens at most once per instance.
			if (this.finished)
				return;

			this.finished = true;

			foreach (SyneRenDeployerBase pd in Deployers)
				pd.Finish();
		}

		/// <summary>
		/// Runs Finish when the object is collected without an explicit call.
		/// </summary>
		~SyneRenDeployerMain()
		{
			Finish();
		}

		public static void DoDeploymentUi(System.Windows.Forms.Form form = null, bool isElevation = false)
		{

		}
		public static void DoNfResiliency()
		{
			// Records whether the per-user db folder could be created. The finally block passes
			// that flag to the InterKommNet API initialization whether or not creation failed.
			var registerBegun = true;
			try
			{
				Directory.CreateDirectory(Path.Combine(Elvobex.Presentation.WPF.Shell.ZendeRelUserFolderManager.UserAppDataFolderSidPath, "db"));
			}
			catch
			{
				registerBegun = false;
			}
			finally
			{
				NFClientService.Initialize_InterKommNetAPI(registerBegun);
			}
		}
	}
}
