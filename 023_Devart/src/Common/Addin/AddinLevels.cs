/*
 * Named unsigned level constants, each 0x100 times a value written with the level's digits, so the
 * number reads as the level followed by 00. Level1 to Level9 run 0x0100 to 0x0900 in steps of
 * 0x100. Level10 is 0x1000 rather than 0x0A00, and Level15 is 0x1500, so the later values are
 * spaced 0x100 apart but start well above Level9.
 */
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Microsoft.Win32;
using EnvDTE;
using VSLangProj;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Data;
using OLE = Microsoft.VisualStudio.OLE.Interop;
using IOleDataObject = Microsoft.VisualStudio.OLE.Interop.IDataObject;

namespace Devart.Common.Addin
{
	internal static class AddinLevels
	{
		public const uint Level1 = 0x0100;
		public const uint Level2 = 0x0200;
		public const uint Level3 = 0x0300;
		public const uint Level4 = 0x0400;
		public const uint Level5 = 0x0500;
		public const uint Level6 = 0x0600;
		public const uint Level7 = 0x0700;
		public const uint Level8 = 0x0800;
		public const uint Level9 = 0x0900;
		public const uint Level10 = 0x1000;
		public const uint Level11 = 0x1100;
		public const uint Level12 = 0x1200;
		public const uint Level13 = 0x1300;
		public const uint Level14 = 0x1400;
		public const uint Level15 = 0x1500;
	}
}
