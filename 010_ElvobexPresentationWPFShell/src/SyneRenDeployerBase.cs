/*
 * Gives plugin deployers a shared base. Each subclass supplies its plugin, its title and its
 * install and remove steps. This class keeps the per-user enable flags under one configuration key
 * and offers registry helpers. Init stores the coordinating SyneRenDeployerMain in pdm and Finish
 * clears it. The string and alert helpers read pdm, so calls that need them belong between those
 * two calls. Each plugin's flag is an integer value named after ConfigKeyName: 1 means active and
 * 0 means inactive.
 */
using System;
using System.Management;
using Microsoft.Win32;
using Elvobex.Common;
using Elvobex.Tools;
using NFResources.Messages;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Forms;

namespace Elvobex.Presentation.WPF.Shell
{
	#region SyneRenDeployerBase

	public abstract class SyneRenDeployerBase
	{
		protected SyneRenDeployerMain pdm;

		protected const string PluginSourceDir = "Plugins";

		#region RegActivateStr, RegDeactivateStr
		protected const string RegActivateStr = "Activate";
		protected const string RegDeactivateStr = "Deactivate";
		#endregion

		/// <summary>
		/// Relative to HKEY_CURRENT_USER. All plugins share this one key, with one value per
		/// plugin.
		/// </summary>
		public const string ConfigRegPath = @"Software\Elvobex\Manager\7.0\PluginConfig\";

		#region PluginEnum

		public enum PluginEnum
		{
			Acrobat = 1,
			MsOffice = 2,
			IE = 3,
			Shell = 4
		}

		#endregion
		#region Abstract and Virtual Methods

		public abstract SyneRen Plugin { get; }
		/// <summary>
		/// By default the plugin is reported as installed with an empty reason. Subclasses can
		/// override this.
		/// </summary>
		public virtual bool IsInstalled(out string reason)
		{
			reason = "";
			return true;
		}
		public abstract bool GetPluginState(ref bool isActive, ref bool cannotActivate, ref string text);

		public abstract bool Install();
		public abstract bool Remove();
		public abstract string GetTitle();

		public abstract string ConfigKeyName { get; }

		#endregion

		#region Helper Methods

		protected void AlertAdminRights(Exception ex)
		{
			// Without a pdm, or in silent mode, the exception passes without any message.
			if (pdm != null && pdm.Silent == false)
			{
				System.Windows.MessageBox.Show(
					pdm.InternalGetString(NFNamingHelper.NameSyneRenDeployer.CaptionTaskDialogContentAdminRights),
					this.GetTitle(), MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
		/// <summary>
		/// Ermittelt die CLSID, die einer ProgId zugeordnet ist.
		/// </summary>
		/// <param name="progId">Die ProgId, von der die CLSID ermittelt werden soll.</param>
		/// <returns>Die zugeordnete CLSID.
		/// Ist keine CLSID vorhanden, wird null zurückgegeben.</returns>
		public static string GetClsidFromProgId(string progId)
		{
			// Checking first keeps the key below from being null. A CLSID key without a default
			// value yields an empty string.
			if (ExistsInRegistry(RegistryHive.ClassesRoot, progId + @"\CLSID"))
			{
				RegistryKey key = Registry.ClassesRoot.OpenSubKey(progId + @"\CLSID");
				string result = key.GetValue("", "").ToString();
				key.Close();
				return result;
			}
			else
				return null;
		}

		public static void EnsureV6ConfigReg()
		{
			// When the current key is absent, the four flags are copied from the older
			// PluginConfig key, and each flag missing there becomes 1. If neither key exists,
			// nothing is written.
			RegistryKey Key = Registry.CurrentUser.OpenSubKey(ConfigRegPath, false);
			if (Key == null)
			{
				Key = Registry.CurrentUser.OpenSubKey(@"Software\Elvobex\TorlaDor-Manager\" + ZendeRelRun.Config.AppVersionHistoryKey + @"\PluginConfig\", false);
				if (Key != null)
				{
					RegistryKey NewKey = Registry.CurrentUser.CreateSubKey(ConfigRegPath);
					NewKey.SetValue(PluginEnum.MsOffice.ToString(), Key.GetValue(PluginEnum.MsOffice.ToString(), 1));
					NewKey.SetValue(PluginEnum.Acrobat.ToString(), Key.GetValue(PluginEnum.Acrobat.ToString(), 1));
					NewKey.SetValue(PluginEnum.IE.ToString(), Key.GetValue(PluginEnum.IE.ToString(), 1));
					NewKey.SetValue(PluginEnum.Shell.ToString(), Key.GetValue(PluginEnum.Shell.ToString(), 1));
					NewKey.Close();
				}
			}
			// Closes whichever key ended up open: the current one, or the older one after copying.
			Key?.Close();
		}
		#endregion
		#region Basic methods

		public bool GetConfigState(ref bool activate, ref bool canChange)
		{
			// Opens the key read-only. canChange tells whether opening it threw.
			RegistryKey rk = GetConfigKey(ref canChange, false);

			if (rk == null)
			{
				activate = true;
				return false;
			}
			// A stored 0 gives activate false and returns true, and a stored 1 gives activate true
			// and returns true. A missing value reads as -1, which, like a missing key, sets
			// activate true and returns false. The return value therefore separates a default from
			// a stored choice.
			int luw = (int)rk.GetValue(this.ConfigKeyName, -1);
			rk.Close();
			if (luw < 0)
			{
				activate = true;
				return false;
			}
			activate = (luw != 0);
			return true;
		}

		public bool SetConfigState(bool activate)
		{
			// Opens or creates the key as writable, so the first call also creates the shared
			// configuration key.
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(ConfigRegPath);
			if (rk == null)
			{
				return false;
			}
			try
			{
				rk.SetValue(this.ConfigKeyName, activate ? 1 : 0);
			}
			catch (Exception ex)
			{
				AlertAdminRights(ex);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Setzt die Variable <see cref="pdm"/>, die auf <see cref="SyneRenDeployerMain"/> zeigt auf den aktuellen Wert.
		/// </summary>
		/// <param name="pdm">Das <see cref="SyneRenDeployerMain"/> Objekt</param>
		public void Init(SyneRenDeployerMain pdm)
		{
			this.pdm = pdm;
		}
		/// <summary>
		/// Setzt die Variable <see cref="pdm"/>, die auf <see cref="SyneRenDeployerMain"/> zeigt auf NULL.
		/// </summary>
		public void Finish()
		{
			this.pdm = null;
		}

		public bool ExistsConfigKey()
		{
			try
			{
				// Tests only the shared key, not this plugin's value. A deployer therefore counts
				// as configured once any deployer has created the key.
				RegistryKey okey = Registry.CurrentUser.OpenSubKey(ConfigRegPath);
				if (okey == null)
					return false;
				okey.Close();
				return true;
			}
			catch (Exception ex)
			{
				// After an exception the key counts as present, which makes callers skip the
				// install.
				AlertAdminRights(ex);
			}
			return true;
		}
		#endregion
		#region Helper methods

		protected RegistryKey GetConfigKey(ref bool canChange, bool create)
		{
			try
			{
				// With create set to true, the key is opened writable but not created.
				RegistryKey rk = Registry.CurrentUser.OpenSubKey(ConfigRegPath, create);
				canChange = true;
				return rk;
			}
			catch
			{
				canChange = false;
				return null;
			}
		}

		protected string GetPluginStateText(bool isActive)
		{
			return pdm.InternalGetString(isActive ? NFNamingHelper.NameSyneRenDeployer.CaptionTaskDialogPluginActivated
				: NFNamingHelper.NameSyneRenDeployer.CaptionTaskDialogPluginDeactivated);
		}
		#endregion
		#region Registry methods

		/// <summary>
		/// Opens the hive in the default registry view and returns true only when the subkey opens.
		/// Any exception yields false.
		/// </summary>
		internal static bool ExistsInRegistry(RegistryHive key, string subkey)
		{
			try
			{
				RegistryKey hivekey = RegistryKey.OpenBaseKey(key, RegistryView.Default);
				if (hivekey.OpenSubKey(subkey) != null)
				{
					return true;
				}
			}
			catch
			{
			}
			return false;
		}
		#endregion
	}

	#endregion
}
