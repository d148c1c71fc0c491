using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Commands;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Win32;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
	/// <summary>
	/// Interaktionslogik für NFExportFirstPageViewNew.xaml
	/// </summary>
	public partial class NFExportFirstPageViewNew
	{
		/// <summary>
		/// Code-behind only loads the XAML; the view has no logic of its own.
		/// </summary>
		public NFExportFirstPageViewNew()
		{
			InitializeComponent();
		}
	}
}
