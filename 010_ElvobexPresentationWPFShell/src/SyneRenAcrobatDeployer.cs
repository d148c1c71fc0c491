/*
 * Declares the Acrobat plugin deployer on top of SyneRenDeployerBase, naming the plugin source
 * folder, the .api file names for each build and a minimum Acrobat version of 7. Each method
 * returns a fixed result: true for the checks and deploy steps, default for the strings and for
 * Plugin, and IsInstalled sets reason to null.
 */
namespace Elvobex.Presentation.WPF.Shell
{
    public class SyneRenAcrobatDeployer : SyneRenDeployerBase
    {
		protected const string AcroPluginSourceDir = "Plugins\\Acrobat";
		protected const string AcroPluginFile = "NFAcroPI.api";
		protected const string AcroXIPluginFile = "NFAcroPI_XI.api";
        protected const string AcroXIPluginFile64bit = "NFAcroPI64_XI.api";
		protected const string AcroPluginDir = "plug_ins";

		protected const int AcrobatMinVersion = 7;

		public override Elvobex.Common.SyneRen Plugin => default(Elvobex.Common.SyneRen);

		public override bool IsInstalled(out string reason)
		{
			reason = null;
			return true;
		}

		public override string ConfigKeyName => default(string);

		public override bool GetPluginState(ref bool isActive, ref bool cannotActivate, ref string text)
		{
			return true;
		}

		private bool IsProtectedModeActive()
		{
			return true;
		}

		/// <summary>
		/// Returns default without assigning bWrongVersion, so the caller's flag keeps the value it
		/// had before the call.
		/// </summary>
		private string GetAcrobatDirectory(ref bool bWrongVersion)
		{
			return default(string);
		}

		public override string GetTitle()
		{
			return default(string);
		}

		protected bool EnsureAcrobatNotRunning()
		{
			return true;
		}

		protected bool InternalDeploy(string AcrobatPath, bool Remove, bool TestOnly)
		{
			return true;
		}

		public override bool Install()
		{
			return true;
		}

		public override bool Remove()
		{
			return true;
		}

		public string GetAppInstallPath()
		{
			return default(string);
		}
	}
}
