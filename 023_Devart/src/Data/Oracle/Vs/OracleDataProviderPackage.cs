/*
 * A Visual Studio package that registers an Oracle provider object factory as a service created on
 * first request, then binds two menu commands. The options command and the execute command both go
 * through a helper stored in a static field shared via PackageBase, which is created on first read
 * of AddinHelper. Two static methods read the active document's path through that same helper and
 * return null until it exists or when any link in the chain is missing. The remaining overrides
 * supply fixed names and version strings to the base class.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Devart.Data.Oracle.Addin;
using Devart.Common.Addin;
using Devart.Common.Vs;
using Devart.Data.Oracle.Vs.DDEX;

namespace Devart.Data.Oracle.Vs
{
	[
		PackageRegistrationAttribute(UseManagedResourcesOnly = true),
		ComVisible(true),
		DefaultRegistryRootAttribute(@"Microsoft\VisualStudio\9.0"),
		ProvideMenuResourceAttribute(1000, 1),
		ProvideLoadKeyAttribute("Standard", "5.00", "dotConnect for Oracle", "Devart", 1006),
		ProvideServiceAttribute(typeof(OracleProviderObjectFactory), ServiceName = "dotConnect for Oracle Provider Object Factory"),
		Guid("7a24cfc5-f408-4574-8b07-078dfe413305")
	]
	internal class OracleDataProviderPackage: PackageBase
	{
		public OracleDataProviderPackage()
			: base()
		{
		}

		/// <summary>
		/// The factory service is added before base initialization. The true argument also offers
		/// it beyond this package's own container.
		/// </summary>
		protected override void Initialize()
		{
			((IServiceContainer)this).AddService(typeof(OracleProviderObjectFactory), new ServiceCreatorCallback(this.CreateService), true);

			base.Initialize();

			OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
			// Without a menu command service no commands are added, and the menu items stay
			// unbound.
			if (mcs != null)
			{
				// Create the command for the menu item.
				MenuCommand c1 = new MenuCommand(new EventHandler(this.OnOptionsCommand), new CommandID(GuidVsPackageCmdSet, (int)CommandIds.FirstCommandId));
				mcs.AddCommand(c1);

				MenuCommand c2 = new MenuCommand(new EventHandler(this.OnExecuteCommand), new CommandID(GuidVsPackageCmdSet, (int)CommandIds.SecondCommandId));
				mcs.AddCommand(c2);
			}
		}

		/// <summary>
		/// Only the factory type is served; any other requested type gets null.
		/// </summary>
		private object CreateService(IServiceContainer container, Type serviceType)
		{
			if (serviceType == typeof(OracleProviderObjectFactory))
			{
				return new OracleProviderObjectFactory();
			}

			return null;
		}

		/// <summary>
		/// The cast holds when the shared helper was created by the getter below, since it fills
		/// the field with an OracleAddinHelper.
		/// </summary>
		private void OnOptionsCommand(object sender, EventArgs e)
		{
			((OracleAddinHelper)AddinHelper).ShowOptionsPage();
		}

		private void OnExecuteCommand(object sender, EventArgs e)
		{
			((OracleAddinHelper)AddinHelper).ExecuteScript();
		}

		/// <summary>
		/// Lazy creation: the first read stores a new helper in the shared static field, and later
		/// reads return that same instance.
		/// </summary>
		protected override AddinHelperBase AddinHelper
		{
			get
			{
				if (PackageBase.addinHelper == null)
					PackageBase.addinHelper = new OracleAddinHelper();
				return PackageBase.addinHelper;
			}
		}

		protected override string ProviderName
		{
			get
			{
				return "Devart dotConnect for Oracle";
			}
		}

		protected override string ProviderDetails
		{
			get
			{
				return "Devart dotConnect for Oracle\r\nCopyright 2002 - 2020 Devart. All rights reserved.\r\nWeb: www.vendor.example/dotconnect/oracle\r\nSupport: support@vendor.example";
			}
		}

		protected override string ProviderID
		{
			get
			{
				return "9.11.951.0";
			}
		}

		protected override Guid GuidVsPackageCmdSet
		{
			get
			{
				return CommandSets.guidVsPackageCmdSet;
			}
		}

		/// <summary>
		/// Returns null if no helper has been created yet, there is no DTE, no active document, or
		/// the document has no full name.
		/// </summary>
		internal static string GetActiveDocumentFullName()
		{
			if (PackageBase.addinHelper != null && PackageBase.addinHelper.GetDte() != null && PackageBase.addinHelper.GetDte().ActiveDocument != null && PackageBase.addinHelper.GetDte().ActiveDocument.FullName != null)
			{
				return PackageBase.addinHelper.GetDte().ActiveDocument.FullName;
			}
			return null;
		}
		/// <summary>
		/// Goes through the active window rather than the active document, so a window with no
		/// document yields null.
		/// </summary>
		internal static string GetActiveWindowFullName()
		{
			if (PackageBase.addinHelper != null && PackageBase.addinHelper.GetDte() != null &&
				PackageBase.addinHelper.GetDte().ActiveWindow != null && PackageBase.addinHelper.GetDte().ActiveWindow.Document != null &&
				PackageBase.addinHelper.GetDte().ActiveWindow.Document.FullName != null)
			{
				return PackageBase.addinHelper.GetDte().ActiveWindow.Document.FullName;
			}
			return null;
		}

		protected override string ProductShortName { get { return "dotConnect for Oracle"; } }
		protected override string ShortVersion { get { return Common.Utils.TruncateVersion("9.11.951", 2); } }
		protected override string EditionName
		{
			get
			{
				return "Professional";
			}
		}
	}
}
