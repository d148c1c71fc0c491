using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
namespace Elvobex.Presentation.WPF.Module.Items
{
///	<summary>
///	<para>New Tag dialog</para>
///	</summary>
[Export("NFNewTagView")]
[PartCreationPolicy(CreationPolicy.Shared)]
public partial class NFNewTagView : NFDialogUserControl, INFConcreteDialogUserControl, INFNewTagView, System.IDisposable
{
///	<summary>
///	<para>MEF Import of ViewModel</para>
///	</summary>
[Import]
private NFNewTagViewModel ViewModel
{
get { return DataContext as NFNewTagViewModel; }
// MEF assigns the imported view model here; the view must be set on it before it becomes the
// DataContext.
set { value.View = this; DataContext = value; }
}
public NFNewTagView() : base("NFNewTagDialog")
{
	InitializeComponent();
//	Theme
	LayoutRoot.Background = DummyMenu.Background;
}
public Window ParentWindow { get; set; }
public string Title { get { return ViewModel.Title; } set { } }
public string HelpContext { get { return ""; } set { } }
private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
{
// Initialize runs on every Loaded, so it must tolerate being called again when the shared instance
// is shown again.
ViewModel.Initialize();
Keyboard.Focus(TextEditName);
}
private void NFDialogUserControl_Unloaded(object sender, RoutedEventArgs e)
{
// Saves the dialog state, then the view model settings; the shared view model is disposed only
// when this shared part is disposed, so it can be shown again.
Save();
ViewModel.SaveSettings();
}
public void Dispose()
{
ViewModel.Dispose();
}
public void SetTitle(string Title)
{
	if(ParentWindow != null)
	{
		// Does nothing when there is no parent window or it contains no ribbon.
		RadRibbonView RibbonView=ParentWindow.ChildrenOfType<RadRibbonView>().FirstOrDefault();
		if(RibbonView!=null)
			RibbonView.ApplicationName=Title;
	}
}
public void Close()
{
	if(ParentWindow != null)
		ParentWindow.Close();
}
}	// class NFNewTagView
}	// namespace Elvobex.Presentation.WPF.Module.Items
