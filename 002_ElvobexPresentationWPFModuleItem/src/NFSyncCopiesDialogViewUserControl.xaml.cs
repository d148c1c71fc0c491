/*
 * Hosts the tree-list of synchronized copies inside a dialog and gives NFSyncCopiesDialogViewModel
 * view methods for focus, expansion, scrolling, selection and table persistence. MEF supplies the
 * shared view model, which becomes the DataContext and gets this control as its View. Loaded
 * initializes it. Unloaded saves the dialog state, unsubscribes the view model, clears the
 * service's active flag and publishes false on NFSyncCopiesDialogShownEvent. Column width, order,
 * filter, group and sort changes mark TableLayoutChanged on the view model. Layout, query and
 * column settings go to and from streams through Telerik's PersistenceManager, each pass first
 * replacing the property provider registered for RadTreeListView.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Persistence;
using Telerik.Windows.Persistence.Services;
using Telerik.Windows.Data;
namespace Elvobex.Presentation.WPF.Module.Items
{
/// <summary>
/// TreeListView usercontrol
/// </summary>
[Export("NFSyncCopiesDialogViewUserControl")]
[PartCreationPolicy(CreationPolicy.Shared)]
public partial class NFSyncCopiesDialogViewUserControl : NFDialogUserControl, INFConcreteDialogUserControl, INFItemsView, IRegionMemberLifetime
{
///	<summary>
///	<para>MEF Import of ViewModel</para>
///	</summary>
[Import]
private NFSyncCopiesDialogViewModel DialogViewModel
{
// DataContext is the only storage for the view model.
get { return (NFSyncCopiesDialogViewModel)DataContext; }
set
{
DataContext = (NFSyncCopiesDialogViewModel)value;
// Gives the view model a back-reference to this control after it becomes the DataContext.
value.View = this;
}
}
private readonly PersistenceManager _PersistenceManager;
public NFSyncCopiesDialogViewUserControl() : base("NFSyncCopiesDialog")
{
	InitializeComponent();
}

#region "Properties"
/// <summary>
/// Imported by MEF; Unloaded uses it to announce that the dialog is no longer shown.
/// </summary>
[Import] public IEventAggregator EventAggregator { get; set; }
public Window ParentWindow { get; set; }
/// <summary>
/// The empty setter ignores writes, so the title always comes from the string resource.
/// </summary>
public string Title { get { return Elvobex.Tools.Strings.NFSyncCopiesDialogViewUserControl_Title_Synchronkopien__Übersicht_; } set { } }
/// <summary>
/// As with Title, writes are ignored and the value stays constant.
/// </summary>
public string HelpContext { get { return "228"; } set { } }
#endregion

#region "Form events"
private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
{
// Runs on every Loaded, so each showing of this shared control initializes the view model again
// before focus moves to the tree.
DialogViewModel.Initialize();
//  Make TreeListView focused
Keyboard.Focus(TreeListView);
}

private void NFDialogUserControl_Unloaded(object sender, RoutedEventArgs e)
{
// The base dialog's Save runs first. Then the view model is unsubscribed, the service flag is
// cleared and listeners receive false.
Save();
DialogViewModel.UnsubscribeFromEvents();
//	Publish event
DialogViewModel.InfrastructureClientService.SyncCopiesDialogIsActive=false;
EventAggregator.GetEvent<NFSyncCopiesDialogShownEvent>().Publish(false);
}
#endregion

#region "TreeListView events"
private void TreeListView_MouseRightButtonDown(object sender,MouseButtonEventArgs e)
{
}

/// <summary>
/// Cancelling here stops every delete the tree-list starts, whatever is selected.
/// </summary>
private void TreeListView_Deleting(object sender,GridViewDeletingEventArgs e)
{
//	No deleting
e.Cancel=true;
}

private void TreeListView_LostFocus(object sender,RoutedEventArgs e)
{
}

/// <summary>
/// Command availability is recomputed after each selection change.
/// </summary>
private void TreeListView_SelectionChanged(object sender,SelectionChangeEventArgs e)
{
//	Selection changed
DialogViewModel.UpdateCommandStates();
}

private void TreeListView_DataLoaded(object sender,EventArgs e)
{
}

///	<summary>
///	<para>True if one column is sorted (no guarantie that user sorted column)</para>
///	</summary>
public Boolean SortedByUser
{
get
{
// Returns true at the first column with any sort state, which includes a sort restored from a
// saved query. It returns false when there are no columns or none is sorted.
foreach(var Column in TreeListView.Columns)
{
	if(Column.SortingState!=Telerik.Windows.Controls.SortingState.None)
		return true;
}
return false;
}
}
#endregion

#region "Properties for INFWorkspaceView"
public RadTreeListView GetTreeListView()
{
return TreeListView;
}

///	<summary>
///	<para>Get string</para>
///	</summary>
public String GetString(String ResourceKey)
{
// FindResource throws when the key is not found; the resource's ToString supplies the text.
return FindResource(ResourceKey).ToString();
}

///	<summary>
///	<para>Expand table rows</para>
///	</summary>
public void ExpandAll()
{
TreeListView.ExpandAllHierarchyItems();
}

///	<summary>
///	<para>Expand table row</para>
///	</summary>
public void ExpandSelectedItems()
{
//	Expand the selected main entries
foreach(var Item in TreeListView.SelectedItems)
{
	// With no selection the loop does nothing.
	TreeListView.ExpandHierarchyItem(Item);
}
}

///	<summary>
///	<para>Scroll to</para>
///	</summary>
public void ScrollTo(NFItemRowViewModel Row)
{
if(Row!=null)
{
// The direct parent is expanded first so the child row is present to scroll to; higher ancestors
// are not expanded here.
if (Row.Parent!=null)
TreeListView.ExpandHierarchyItem(Row.Parent);
TreeListView.ScrollIntoView(Row);
}
}

///	<summary>
///	<para>Select and scroll to</para>
///	</summary>
public void SelectAndScrollTo(NFItemRowViewModel Row, Boolean ShowView=true)
{
// Unlike ScrollTo there is no null check, so Row must not be null.
if (Row.Parent!=null)
	TreeListView.ExpandHierarchyItem(Row.Parent);
// The callback receives the row's container once it is scrolled into view, and selection is set on
// that container.
TreeListView.ScrollIntoViewAsync(Row,f => ((f as GridViewRow)).IsSelected=true);
}

///	<summary>
///	<para>Unselect all</para>
///	</summary>
public void UnselectAll()
{
TreeListView.UnselectAll();
}

///	<summary>
///	<para>Refresh</para>
///	</summary>
public void Refresh(INFItemsViewModel ViewModel)
{
// Clearing DataContext first detaches the bindings from the old model before the new one is
// assigned through the property setter.
DataContext=null;
DialogViewModel=ViewModel as NFSyncCopiesDialogViewModel;
}

///	<summary>
///	<para>Set focus on view</para>
///	</summary>
public void SetFocus()
{
// ParentWindow must be set. The window is focused and activated, then keyboard focus goes to the
// tree.
ParentWindow.Focus();
ParentWindow.Activate();
Keyboard.Focus(TreeListView);
}

///	<summary>
///	<para>Close TreeListView</para>
///	</summary>
public void Close()
{
	if(ParentWindow != null)
		ParentWindow.Close();
}

///	<summary>
///	<para>Show TreeListView</para>
///	</summary>
public void Show()
{
}

///	<summary>
///	<para>Hide TreeListView</para>
///	</summary>
public void Hide()
{
}

///	<summary>
///	<para>Is TreeListView hidden</para>
///	</summary>
public Boolean Hidden()
{
// Always false, matching Show and Hide, which do nothing.
return false;
}

#region "Table form"
///	<summary>
///	<para>Clear query</para>
///	</summary>
public void ClearQuery()
{
TreeListView.SortDescriptors.Clear();
TreeListView.GroupDescriptors.Clear();
		// Only columns with an active filter are cleared; ToList collects them before ClearFilters
		// changes their state.
		TreeListView.Columns.OfType<GridViewColumn>()
              .Where(c => c.ColumnFilterDescriptor.IsActive)
              .ToList()
              .ForEach(c => c.ClearFilters());
}

///	<summary>
///	<para>Save TreeListView layout</para>
///	</summary>
public Stream SaveTableLayout()
{
	// Any exception from unregistering is ignored so the registration below always runs.
	try
	{
	ServiceProvider.UnregisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView));
	}
catch
	{
	}
// The registration applies to every RadTreeListView, so it decides which properties this save
// writes; query and column saves register different providers.
ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView), new NFTelerikTreeListViewCustomPropertyProvider());
var _PersistenceManager=new PersistenceManager();
// Allows data saved under another Telerik version to be loaded.
_PersistenceManager.AllowCrossVersion=true;
var LayoutData=_PersistenceManager.Save(TreeListView);
return LayoutData;
}

///	<summary>
///	<para>Load TreeListView layout</para>
///	</summary>
public void LoadTableLayout(Stream LayoutData)
{
	try
	{
	ServiceProvider.UnregisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView));
	}
catch
	{
	}
ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView), new NFTelerikTreeListViewCustomPropertyProvider());
// Rewinds the stream so data just written by a save can be read from its start.
LayoutData.Position=0;
var _PersistenceManager=new PersistenceManager();
_PersistenceManager.AllowCrossVersion=true;
_PersistenceManager.Load(TreeListView,LayoutData);
}

///	<summary>
///	<para>Save TreeListView query</para>
///	</summary>
public Stream SaveTableQuery()
{
	try
	{
	ServiceProvider.UnregisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView));
	}
catch
	{
	}
// Same steps as SaveTableLayout, but with the FilterSortGroup provider deciding what goes into the
// stream.
ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView), new NFTelerikTreeListViewCustomPropertyProviderFilterSortGroup());
var _PersistenceManager=new PersistenceManager();
_PersistenceManager.AllowCrossVersion=true;
var LayoutData=_PersistenceManager.Save(TreeListView);
return LayoutData;
}

///	<summary>
///	<para>Load TreeListView query</para>
///	</summary>
public void LoadTableQuery(Stream LayoutData)
{
	try
	{
	ServiceProvider.UnregisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView));
	}
catch
	{
	}
// Registers the same provider SaveTableQuery uses, so loaded properties match the saved ones.
ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView), new NFTelerikTreeListViewCustomPropertyProviderFilterSortGroup());
LayoutData.Position=0;
var _PersistenceManager=new PersistenceManager();
_PersistenceManager.AllowCrossVersion=true;
_PersistenceManager.Load(TreeListView,LayoutData);
}

///	<summary>
///	<para>Save TreeListView columns layout</para>
///	</summary>
public Stream SaveTableColumnsLayout()
{
	try
	{
	ServiceProvider.UnregisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView));
	}
catch
	{
	}
// Same steps again, this time with the columns provider.
ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView), new NFTelerikTreeListViewCustomPropertyProviderColumns());
var _PersistenceManager=new PersistenceManager();
_PersistenceManager.AllowCrossVersion=true;
var LayoutData=_PersistenceManager.Save(TreeListView);
return LayoutData;
}

///	<summary>
///	<para>Load TreeListView columns layout</para>
///	</summary>
public void LoadTableColumnsLayout(Stream LayoutData)
{
	try
	{
	ServiceProvider.UnregisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView));
	}
catch
	{
	}
// Matches SaveTableColumnsLayout's provider before the stream is read.
ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView), new NFTelerikTreeListViewCustomPropertyProviderColumns());
LayoutData.Position=0;
var _PersistenceManager=new PersistenceManager();
_PersistenceManager.AllowCrossVersion=true;
_PersistenceManager.Load(TreeListView,LayoutData);
}

///	<summary>
///	<para>Set tag column header</para>
///	</summary>
public void SetTagColumnHeader(Int32 Index,String Text)
{
}
#endregion

/// <summary>
/// False tells Prism's region to remove this view when it is deactivated instead of keeping it.
/// </summary>
public Boolean KeepAlive { get { return false; } }
#endregion

#region "Changed table layout"
/// <summary>
/// These layout handlers only set TableLayoutChanged; nothing in this control resets it.
/// </summary>
private void TreeListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
{
//	Table layout changed
DialogViewModel.TableLayoutChanged=true;
}

private void TreeListView_ColumnReordered(object sender, GridViewColumnEventArgs e)
{
//	Table layout changed
DialogViewModel.TableLayoutChanged=true;
}

private void TreeListView_Filtered(object sender, GridViewFilteredEventArgs e)
{
//	Table layout changed
DialogViewModel.TableLayoutChanged=true;
}

private void TreeListView_Grouped(object sender, GridViewGroupedEventArgs e)
{
//	Table layout changed
DialogViewModel.TableLayoutChanged=true;
}

private void TreeListView_Sorted(object sender, GridViewSortedEventArgs e)
{
//	Table layout changed
DialogViewModel.TableLayoutChanged=true;
}
#endregion
}	// class NFSyncCopiesDialogViewUserControl
}	// namespace
