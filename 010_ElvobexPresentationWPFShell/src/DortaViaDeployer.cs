/*
 * Registers an Office add-in for Outlook, Word, Excel and PowerPoint through per-user registry
 * entries. An application counts as present when its ProgId, the shared prefix followed by the
 * application name, exists under HKEY_CLASSES_ROOT. Install, Remove and CleanupMsOfficeUserBranch
 * all go through InternalDeploy. InternalDeploy visits each present application and calls
 * RegisterOfficeAddin, which either writes or deletes that application's Addins key under the
 * current user. The base class supplies the registry checks, the configuration flag and the pdm
 * string lookup.
 */
using System;
using System.Management;
using System.Windows.Forms;
using Microsoft.Win32;
using Elvobex.Common;
using Elvobex.Tools;
using NfLogManagerNet;
using Elvobex.Client.Core;
using Elvobex.Tools.Exceptions;

namespace Elvobex.Presentation.WPF.Shell

{
	public class DortaViaDeployer : SyneRenDeployerBase
	{
		protected const string MsOfficeLangDll407 = "Language407_7.dll";
		protected const string MsOfficeLangDll409 = "Language409_7.dll";
		protected const string MsOfficeMainDll = "NFOffPI.dll";
		protected const string MsOfficeProgIdBase = @"NFOffPI.Connect_";
		protected const string MsAppOutlook = "Outlook";
		protected const string MsAppWord = "Word";
		protected const string MsAppExcel = "Excel";
		protected const string MsAppPowerPoint = "PowerPoint";
		protected const string MsOfficePluginSourceDir = @"Plugins\MsOffice";

		public override string ConfigKeyName => PluginEnum.MsOffice.ToString();
		public override SyneRen Plugin
		{
			get
			{
				return SyneRen.MsOffice;
			}
		}

		#region Deploy Method

		public override bool GetPluginState(ref bool isActive, ref bool cannotActivate, ref string text)
		{
			text = GetPluginStateText(isActive);
			cannotActivate = false;

			// When none of the four ProgIds exists, the state text becomes the no-installation
			// caption and activation is blocked. The method returns false in both cases, so
			// callers read the ref outputs.
			if ((IsOfficeAppRegistered(MsAppOutlook) == false && IsOfficeAppRegistered(MsAppWord) == false) && IsOfficeAppRegistered(MsAppExcel) == false && IsOfficeAppRegistered(MsAppPowerPoint) == false)
			{
				text = pdm.InternalGetString(NFNamingHelper.NameSyneRenDeployer.CaptionTaskDialogNoInstalles);
				cannotActivate = true;
				return false;
			}

			return false;
		}

		protected bool IsOfficeAppRegistered(string app)
		{
			// For Word, this checks HKEY_CLASSES_ROOT\NFOffPI.Connect_Word. A key that cannot be
			// opened counts as not registered.
			return (ExistsInRegistry(RegistryHive.ClassesRoot, MsOfficeProgIdBase + app));
		}

		public override string GetTitle()
		{
			return pdm.InternalGetString(NFNamingHelper.NameSyneRenDeployer.CaptionPluginTitleMsOffice);
		}

		public override bool Install()
		{
			return InternalDeploy(false, false);
		}

		public override bool Remove()
		{
			return InternalDeploy(true, false);
		}

		public void CleanupMsOfficeUserBranch()
		{
			// Takes the removal path for every application whose ProgId is present and ignores the
			// combined result.
			InternalDeploy(true, true);
		}

		#region helper methods

		protected bool InternalDeploy(bool remove, bool removeUserBranch)
		{
			// Results are combined with &=, so one failing application makes the whole result
			// false while the others are still processed. With no application present, the result
			// stays true.
			bool ret = true;
			if (IsOfficeAppRegistered(MsAppOutlook))
				ret &= RegisterOfficeAddin(MsAppOutlook, remove, removeUserBranch);
			if (IsOfficeAppRegistered(MsAppWord))
				ret &= RegisterOfficeAddin(MsAppWord, remove, removeUserBranch);
			if (IsOfficeAppRegistered(MsAppExcel))
				ret &= RegisterOfficeAddin(MsAppExcel, remove, removeUserBranch);
			if (IsOfficeAppRegistered(MsAppPowerPoint))
				ret &= RegisterOfficeAddin(MsAppPowerPoint, remove, removeUserBranch);

			return ret;

		}

		protected bool RegisterOfficeAddin(string app, bool remove, bool removeUserBranch)
		{
			string progId = MsOfficeProgIdBase + app;

			try
			{
				RegistryKey regCU =
					RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.CurrentUser, RegistryView.Default);
				if (regCU == null)
					return false;

				if (remove)
				{
					try
					{
						// Deletes the add-in key together with all its subkeys. A missing key or
						// any other failure is ignored, and removal reports success.
						regCU.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Office\" + app + @"\Addins\" + progId);
					}
					catch
					{ }
					return true; // in any case, if no reg-file found, nothing to do
				}

				// CreateSubKey opens the key if it already exists, so repeated installs overwrite
				// the same values.
				RegistryKey regKey = regCU.CreateSubKey(@"SOFTWARE\Microsoft\Office\" + app + @"\Addins\" + progId);
				if (regKey == null)
					return false;
				// Sets LoadBehavior 3, which tells Office to load the add-in at startup.
				regKey.SetValue("LoadBehavior", 3);
				regKey.SetValue("FriendlyName", progId);
				regKey.Close();
			}
			catch (Exception ex)
			{
				// Any registry exception, such as a lack of write rights, is logged and turns into
				// false for this application.
				NFLogger.LogTrace(ex.Message, ex);
				return false;
			}
			return true;
		}

		#endregion
		#endregion
	}
}
