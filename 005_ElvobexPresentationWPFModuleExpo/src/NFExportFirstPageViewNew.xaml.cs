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
		public NFExportFirstPageViewNew()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A format's radio button sets the definition's target, which its tag names.
		/// </summary>
		private void ExportTarget_Checked(object sender, RoutedEventArgs e)
		{
			((NFExportFirstPageViewModelNew)DataContext).ExportWizardViewModel.ExportDefinition.ExportTarget = (NFExportTarget)((FrameworkElement)sender).Tag;
		}

		/// <summary>
		/// A text document target's radio button sets it on the definition, as its tag names it. The new document's
		/// button is checked from the start, before the page is handed its view model.
		/// </summary>
		private void ExportTextDocumentTarget_Checked(object sender, RoutedEventArgs e)
		{
			var Page = DataContext as NFExportFirstPageViewModelNew;
			if (Page != null)
				Page.ExportWizardViewModel.ExportDefinition.ExportTextDocumentTarget = (NFExportTextDocumentTarget)((FrameworkElement)sender).Tag;
		}
	}
}
