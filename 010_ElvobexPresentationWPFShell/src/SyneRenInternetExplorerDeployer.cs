/*
 * Declares the Internet Explorer deployer on top of SyneRenDeployerBase, naming the registry keys
 * for IE toolbars and browser helper objects and a ProgID for each. Its members return true or
 * default values.
 */
using Microsoft.Win32;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Shell
{
	public class SyneRenInternetExplorerDeployer : SyneRenDeployerBase
	{
		protected const string RegPathIeToolbar = @"SOFTWARE\Microsoft\Internet Explorer\Toolbar";
		protected const string RegPathIeBho = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects";

		protected const string IeProgId = "NFIEPI.Toolbar";
		protected const string IeBhoProgId = "NFIEPI.BHO";

		public override string ConfigKeyName => default(string);

		public override Elvobex.Common.SyneRen Plugin => default(Elvobex.Common.SyneRen);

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

		/// <summary>
		/// The @ is only a verbatim-identifier prefix, so the parameter's name is remove.
		/// </summary>
		protected bool InternalDeploy(bool @remove)
		{
			return true;
		}
	}
}
