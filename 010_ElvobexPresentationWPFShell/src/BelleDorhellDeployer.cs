/*
 * Declares a deployer for a shell context-menu plugin on top of SyneRenDeployerBase, holding the
 * registry paths, ProgID and the 32-bit and 64-bit DLL names it works with. Every override and
 * helper returns a fixed value: true for the boolean operations and default for the strings and
 * for Plugin.
 */
using Microsoft.Win32;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Shell
{
	public class BelleDorhellDeployer : SyneRenDeployerBase
	{
		/// <summary>
		/// Keys under Classes\* apply to every file type; the U and M constants hold the same path.
		/// </summary>
		protected const string RegPathShellExClassesU = @"SOFTWARE\Classes\*\shellex\ContextMenuHandlers\{AFCCE5B3-2B6E-4364-875D-36DD85589BCE}";
		protected const string RegPathShellExClassesM = @"SOFTWARE\Classes\*\shellex\ContextMenuHandlers\{AFCCE5B3-2B6E-4364-875D-36DD85589BCE}";
        protected const string RegPathShellExMachine = @"Software\Microsoft\Windows\CurrentVersion\Shell Extensions\Approved";

		protected const string ShellProgId = "NFShellPI.ContextMenu";

		protected const string ShellPluginSourceDir = "Plugins\\ShellExt";
		protected const string ShellPluginFilex86 = "NFShellPI.dll";
        protected const string ShellPluginFilex64 = "NFShellPI64.dll";

		public void UserSuppress(bool value)
		{
		}

		public override string ConfigKeyName => default(string);

		public override Elvobex.Common.SyneRen Plugin => default(Elvobex.Common.SyneRen);

		/// <summary>
		/// Returns true and leaves all three ref arguments as the caller passed them.
		/// </summary>
		public override bool GetPluginState(ref bool isActive, ref bool cannotActivate, ref string text)
		{
			return true;
		}

		public override string GetTitle()
		{
			return default(string);
		}

		public override bool Install()
		{
			return true;
		}

		public override bool Remove()
		{
			return true;
		}

		protected bool InternalDeploy(bool Remove)
		{
			return true;
		}

		public string GetAppInstallPath()
		{
			return default(string);
		}
	}
}
