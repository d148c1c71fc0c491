/*
 * Two command IDs that the package pairs with its command set GUID to bind its options and script
 * menu items.
 */
using System.ComponentModel.Design;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.OLE;
using Microsoft.VisualStudio.OLE.Interop;
using VsWebSite;

namespace Devart.Data.Oracle.Addin
{
	internal static class CommandIds
	{
		public const uint FirstCommandId = 0xA010;
		public const uint SecondCommandId = 0xA020;
	}
}
