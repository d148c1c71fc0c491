/*
 * Drives a relation table pane: it turns the relation columns of the selected project or structure
 * node into column view models, selectable column names and rows of list-item cells, and keeps
 * them in step with tree and edit events. Selection and activation events reach the two Initialize
 * overloads, which rebuild RelationColumns, Rows and RelationColumnNames between
 * View.BeginBindings and View.CommitBindings. At most one of _Project and _StructureNode is set.
 * ReInitialize rebuilds from it after display toggles and after column, row or item edits, most of
 * which save through RepositoryService first. Event subscriptions follow the pane's visibility,
 * and display options persist as settings.
 */
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.FieldList;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.Documents.FormatProviders.Pdf;
using Telerik.Windows.Documents.FormatProviders.Rtf;
using Telerik.Windows.Documents.FormatProviders.Xaml;
using Telerik.Windows.RichTextBoxUI;
using EditingCore = Telerik.Windows.Documents.Model.EditingCore;

namespace Elvobex.Presentation.WPF.Module.Relations
{
  /// <summary>
  /// The shared creation policy makes MEF hand out one instance of this view model per container,
  /// so every importer sees the same table state, selection and event subscriptions.
  /// </summary>
  [Export(typeof(NFRelationViewModel))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public sealed class NFRelationViewModel
    : NFViewModel, INFShutDownSubscriber, INFAllProjectsClosedSubscriber
  {
    #region Fields
    /// <summary>
    /// Set after the first Dispose call so that the event unsubscriptions run only once, while
    /// base.Dispose is still called on every call.
    /// </summary>
    private bool _Disposed;
    /// <summary>
    /// True only inside an Initialize overload, from just after BeginBindings until after
    /// CommitBindings. The display-option setters and ZoomValue check it to skip saving the setting
    /// and rebuilding, so a property written during a rebuild does not start a nested one.
    /// </summary>
    private bool _Initializing;

    /// <summary>
    /// EditMode is not loaded by GetSettings, so each instance starts in edit mode. The other
    /// defaults here are overwritten in the constructor by GetSettings, whose fallback values
    /// differ in places: _RelationColumnRowVisible starts true here but falls back to false there.
    /// </summary>
    private bool _EditMode = true;
    private double _ZoomValue = 100.0;
    private bool _RelationColumnRowVisible = true;
    private bool _StructureNodeRowsHeaderVisible = true;
    private bool _StructureNodeRowsVisible = true;
    private bool _RemarksVisible = true;
    private bool _ShowRowNames = true;

    /// <summary>
    /// The element the table is built from. The Initialize overloads set one of these two and clear
    /// the other, Reset clears both, and ReInitialize, AddRelationColumn, DeleteRelationColumn and
    /// the visibility commands act on whichever is non-null.
    /// </summary>
    private NFProject _Project = null;
    private NFRelationColumnViewModel _SelectedRelationColumn = null;
    private NFRelationCellRowViewModel _SelectedRelationCell = null;
    private NFCategory _SelectedRelationColumnCategory = null;
    private NFStructureNode _StructureNode = null;
    /// <summary>
    /// Backing flag only; the public getter also requires the current structure item to be
    /// editable.
    /// </summary>
    private bool _CategorySelectionEnabled;

    private bool _ShowChildNodes = false;
    private bool _RelationColumnRowHeaderVisible = false;
    private bool _ReferencedOnVisible   = false;
    private bool _ShowAllCellsExpanded  = false;
    private bool _ShowCellBorders       = false;
    #endregion Fields

    #region Constructors

    public NFRelationViewModel()
      : base(true)
    {
      // Resolved from the service locator at construction. AddListItem and DeleteListItem use it
      // to find loaded nodes, and Save uses it to refresh loaded sync copies.
      ProjectController = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<INFProjectController>();

      RelationColumns = new ObservableCollection<NFRelationColumnViewModel>();
      Rows = new ObservableCollection<NFRelationRowViewModel>();

      // Built from a one-element list and cleared at once, so the selection list starts empty; the
      // Initialize overloads fill it with one entry per relation column.
      RelationColumnNames = new NFSelectionList<string>(new List<string>() { "" });
      RelationColumnNames.Clear();

      RelationColumnCategories = new ObservableCollection<NFCategory>();
      // Only categories of the relation-column node type from the first accessible engine are
      // offered, minus those whose names end in "_SyncCopy" or "_Link". The collection is filled
      // here and is not refreshed anywhere else in this class.
      foreach (NFCategory Cat in SystemService.GetCategories(InfrastructureClientService.AccessibleEngines.FirstOrDefault().EndpointNamePostfix))
      {
        if (Cat.NodeType == (int)NFDomainObjectType.RelationColumn && !Cat.CategoryName.EndsWith("_SyncCopy") && !Cat.CategoryName.EndsWith("_Link"))
        {
          RelationColumnCategories.Add(Cat);
        }
      }

      // Stays disabled until an Initialize overload completes, and Reset disables it again.
      IsEnabled = false;

      // GetSettings assigns each display property through its setter. Because _Initializing is
      // still false, every value that differs from the field default is saved back and
      // ReInitialize is called. ReInitialize does nothing yet, since neither _Project nor
      // _StructureNode is set.
      GetSettings();

      // These two docking subscriptions last for the object's lifetime, unlike those in
      // SubscribeToEvents, which follow pane visibility; Dispose removes them.
      EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Subscribe(DockingConfigLoaded, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Subscribe(DockingPaneClosed, ThreadOption.UIThread);

      // The two visibility commands are enabled only for an editable active structure item; each
      // Initialize overload calls RaiseCanExecuteChanged on them after rebuilding.
      HelpCommand = new DelegateCommand(OnHelp, CanHelp);
      AttachColumnVisibilitiesCommand = new DelegateCommand(OnAttachColumnVisibilities, CanAttachColumnVisibilities);
      AllColumnsVisibleCommand = new DelegateCommand(OnAllColumnsVisible, CanAllColumnsVisible);
    }

    #endregion Constructors

    #region Finalizers

    /// <summary>
    /// Removes both the lifetime docking subscriptions and the visibility-bound ones before the
    /// base class disposes.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (!_Disposed)
      {
        EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Unsubscribe(DockingConfigLoaded);
        EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Unsubscribe(DockingPaneClosed);
        UnsubscribeFromEvents();
      }
      _Disposed = true;

      base.Dispose(disposing);
    }

    #endregion Finalizers

    #region Properties

    public INFProjectController ProjectController
    {
      get; private set;
    }

    public INFRelationView View { get; set; }

    /// <summary>
    /// The setter acts only on a real change: View.Hidden() equals value exactly when a hidden pane
    /// is asked to show or a shown one to hide. The view is shown before SubscribeToEvents, so the
    /// module is recorded as visible and Initialize does not stop early on a hidden view.
    /// SubscribeToEvents clears the table through Reset, and ProjectActivated then rebuilds it.
    /// Hiding unsubscribes before hiding the view.
    /// </summary>
    public bool ViewVisible
    {
      get
      {
        return !View.Hidden();
      }
      set
      {
        if (View.Hidden() == value)
        {
          if (value)
          {
            View.Show();
            SubscribeToEvents();
            if (InfrastructureClientService.ActiveOpenStructureItemViewModel != null)
            {
              ProjectActivated(InfrastructureClientService.ActiveOpenStructureItemViewModel);
            }
          }
          else
          {
            UnsubscribeFromEvents();
            View.Hide();
          }
          RaisePropertyChanged(() => this.ViewVisible);
        }
      }
    }

    public string Title { get { return Strings._D4ECA569_23B1_4F7D_9AE8_FD93A322E4C6; } }

    /// <summary>
    /// Saved as "RelationZoomValue" outside initialization; unlike the other display options it
    /// does not rebuild the table.
    /// </summary>
    public double ZoomValue
    {
      get { return _ZoomValue; }
      set
      {
        if (!value.Equals(_ZoomValue))
        {
          _ZoomValue = value;
          RaisePropertyChanged(() => this.ZoomValue);
          if (!_Initializing)
          {
            SystemService.SaveSetting("RelationZoomValue", _ZoomValue);
          }
        }
      }
    }

    /// <summary>
    /// Like the other display toggles below, a real change raises the property and, outside
    /// Initialize, saves it under its settings key (here "RelationTableShowChildNodes") and calls
    /// ReInitialize. When true, the structure-node overload of Initialize also adds rows for child
    /// nodes whose column configuration matches.
    /// </summary>
    public bool ShowChildNodes
    {
      get { return _ShowChildNodes; }
      set
      {
        if (value != _ShowChildNodes)
        {
          _ShowChildNodes = value;
          RaisePropertyChanged(() => this.ShowChildNodes);

          if (!_Initializing)
          {
            SystemService.SaveSetting("RelationTableShowChildNodes", _ShowChildNodes);
            ReInitialize();
          }
        }
      }
    }

    /// <summary>
    /// Read by both Initialize overloads to decide whether a ColumnTexts row is added first.
    /// </summary>
    public bool RelationColumnRowVisible
    {
      get { return _RelationColumnRowVisible; }
      set
      {
        if (value != _RelationColumnRowVisible)
        {
          _RelationColumnRowVisible = value;
          RaisePropertyChanged(() => this.RelationColumnRowVisible);
          if (!_Initializing)
          {
            SystemService.SaveSetting("RelationColumnRowVisible", _RelationColumnRowVisible);
            ReInitialize();
          }
        }
      }
    }

    /// <summary>
    /// Read only by the structure-node overload of Initialize, which then adds a
    /// StructureNodeTextWithTitle row before the node's list-item rows and before each matching
    /// child's rows.
    /// </summary>
    public bool StructureNodeRowsVisible
    {
      get { return _StructureNodeRowsVisible; }
      set
      {
        if (value != _StructureNodeRowsVisible)
        {
          _StructureNodeRowsVisible = value;
          RaisePropertyChanged(() => this.StructureNodeRowsVisible);
          if (!_Initializing)
          {
            SystemService.SaveSetting("StructureNodeRowsVisible", _StructureNodeRowsVisible);
            ReInitialize();
          }
        }
      }
    }

    /// <summary>
    /// This toggle and the next five are not read by the Initialize overloads themselves; the
    /// rebuild recreates the row and column view models, each of which receives this instance.
    /// </summary>
    public bool RelationColumnRowHeaderVisible
    {
      get { return _RelationColumnRowHeaderVisible; }
      set
      {
        if (value != _RelationColumnRowHeaderVisible)
        {
          _RelationColumnRowHeaderVisible = value;
          RaisePropertyChanged(() => this.RelationColumnRowHeaderVisible);
          if (!_Initializing)
          {
            SystemService.SaveSetting("RelationColumnRowHeaderVisible", _RelationColumnRowHeaderVisible);
            ReInitialize();
          }
        }
      }
    }

    public bool StructureNodeRowsHeaderVisible
    {
      get { return _StructureNodeRowsHeaderVisible; }
      set
      {
        if (value != _StructureNodeRowsHeaderVisible)
        {
          _StructureNodeRowsHeaderVisible = value;
          RaisePropertyChanged(() => this.StructureNodeRowsHeaderVisible);
          if (!_Initializing)
          {
            SystemService.SaveSetting("StructureNodeRowsHeaderVisible", _StructureNodeRowsHeaderVisible);
            ReInitialize();
          }
        }
      }
    }

    public bool ReferencedOnVisible
    {
      get { return _ReferencedOnVisible; }
      set
      {
        if (value != _ReferencedOnVisible)
        {
          _ReferencedOnVisible = value;
          RaisePropertyChanged(() => this.ReferencedOnVisible);
          if (!_Initializing)
          {
            SystemService.SaveSetting("RelationTableReferencedOnVisible", _ReferencedOnVisible);
            ReInitialize();
          }
        }
      }
    }

    public bool RemarksVisible
    {
      get { return _RemarksVisible; }
      set
      {
        if (value != _RemarksVisible)
        {
          _RemarksVisible = value;
          RaisePropertyChanged(() => this.RemarksVisible);
          if (!_Initializing)
          {
            SystemService.SaveSetting("RelationTableRemarksVisible", _RemarksVisible);
            ReInitialize();
          }
        }
      }
    }

    public bool ShowRowNames
    {
      get { return _ShowRowNames; }
      set
      {
        if (value != _ShowRowNames)
        {
          _ShowRowNames = value;
          RaisePropertyChanged(() => this.ShowRowNames);
          if (!_Initializing)
          {
            SystemService.SaveSetting("ShowRowNames", _ShowRowNames);
            ReInitialize();
          }
        }
      }
    }

    public bool ShowCellBorders
    {
      get { return _ShowCellBorders; }
      set
      {
        if (value != _ShowCellBorders)
        {
          _ShowCellBorders = value;
          RaisePropertyChanged(() => this.ShowCellBorders);
          if (!_Initializing)
          {
            SystemService.SaveSetting("ShowCellBorders", _ShowCellBorders);
            ReInitialize();
          }
        }
      }
    }

    /// <summary>
    /// Unlike the other toggles, this one does not rebuild: outside initialization it saves the
    /// setting and calls ExpandAll on the existing rows. Each Initialize overload also applies it
    /// to freshly built rows.
    /// </summary>
    public bool ShowAllCellsExpanded
    {
      get { return _ShowAllCellsExpanded; }
      set
      {
        if (value != _ShowAllCellsExpanded)
        {
          _ShowAllCellsExpanded = value;
          RaisePropertyChanged(() => this.ShowAllCellsExpanded);
          if (!_Initializing)
          {
            SystemService.SaveSetting("ShowAllCellsExpanded", _ShowAllCellsExpanded);
            ExpandAll(_ShowAllCellsExpanded);
          }
        }
      }
    }

    /// <summary>
    /// Not persisted and not guarded by _Initializing, so every change rebuilds the table through
    /// ReInitialize.
    /// </summary>
    public bool EditMode
    {
      get { return _EditMode; }
      set
      {
        if (value != _EditMode)
        {
          _EditMode = value;
          RaisePropertyChanged(() => this.EditMode);
          ReInitialize();
        }
      }
    }

    /// <summary>
    /// Inverse of EditMode over the same field; a change raises the EditMode notification and
    /// rebuilds.
    /// </summary>
    public bool ReadOnly
    {
      get { return !_EditMode; }
      set
      {
        if (value != !_EditMode)
        {
          _EditMode = !value;
          RaisePropertyChanged(() => this.EditMode);
          ReInitialize();
        }
      }
    }

    /// <summary>
    /// Computed on each read from the active open structure item and false when there is none.
    /// ProjectSelected and both Initialize overloads raise its change notification.
    /// </summary>
    public bool IsEditable
    {
      get
      {
        return InfrastructureClientService.ActiveOpenStructureItemViewModel != null && InfrastructureClientService.ActiveOpenStructureItemViewModel.IsEditable;
      }
    }

    public NFTreeNodeViewModel TreeNode { get; set; }

    public ObservableCollection<NFRelationColumnViewModel> RelationColumns { get; set; }

    public ObservableCollection<NFRelationRowViewModel> Rows { get; set; }

    public NFSelectionList<string> RelationColumnNames { get; set; }

    public ObservableCollection<NFCategory> RelationColumnCategories { get; private set; }

    /// <summary>
    /// A non-null column copies its category into SelectedRelationColumnCategory, enables category
    /// selection and refreshes the column's command states; null only disables category selection.
    /// When that category's name matches the column's stored category string, the category setter
    /// records nothing and only raises its notification.
    /// </summary>
    public NFRelationColumnViewModel SelectedRelationColumn
    {
      get { return _SelectedRelationColumn; }
      set
      {
        if (value != _SelectedRelationColumn)
        {
          _SelectedRelationColumn = value;
          RaisePropertyChanged(() => this.SelectedRelationColumn);
          if (_SelectedRelationColumn != null)
          {
            SelectedRelationColumnCategory = _SelectedRelationColumn.Category;
            CategorySelectionEnabled = true;
            _SelectedRelationColumn.UpdateCommandStates();
          }
          else
            CategorySelectionEnabled = false;
        }
      }
    }

    /// <summary>
    /// IsEnabled is switched off and on before the cell is stored, leaving it true. The shared row
    /// index is reset to 0 and then set to the index of the cell's row when the cell has one, so a
    /// null selection leaves it at 0.
    /// </summary>
    public NFRelationCellRowViewModel SelectedRelationCell
    {
      get { return _SelectedRelationCell; }
      set
      {
        if (value != _SelectedRelationCell)
        {
          IsEnabled = false;
          IsEnabled = true;
          
          _SelectedRelationCell = value;
          RaisePropertyChanged(() => this.SelectedRelationCell);
          InfrastructureClientService.SelectedRelationRowIndex = 0;
          if (_SelectedRelationCell != null)
          {
            _SelectedRelationCell.UpdateCommandStates();

            if (_SelectedRelationCell.RelationCellViewModel.RelationRowViewModel != null)
            {
              InfrastructureClientService.SelectedRelationRowIndex = _SelectedRelationCell.RelationCellViewModel.RelationRowViewModel.Index;
            }
          }
        }
      }
    }

    public NFCategory SelectedRelationColumnCategory
    {
      get { return _SelectedRelationColumnCategory; }
      set
      {
        if (value != _SelectedRelationColumnCategory)
        {
          _SelectedRelationColumnCategory = value;
          RaisePropertyChanged(() => this.SelectedRelationColumnCategory);

          // A category that differs from the selected column's stored one becomes an edit. The old
          // and new category names are recorded with the command manager before the column is
          // overwritten. The full category is then looked up again, the column saved, two change
          // events published and the table rebuilt, all under the wait cursor.
          if(SelectedRelationColumn != null && SelectedRelationColumn.RelationColumn.Category != _SelectedRelationColumnCategory.CategoryName)
          {
            Mouse.OverrideCursor = Cursors.Wait;
            CommandManager.AddChangeCategoryAction(SelectedRelationColumn.RelationColumn, MyStructureItemViewModel, SelectedRelationColumn.RelationColumn.Category, _SelectedRelationColumnCategory.CategoryName, SelectedRelationColumn);

            SelectedRelationColumn.RelationColumn.Category = _SelectedRelationColumnCategory.CategoryName;

            SelectedRelationColumn.Category = SystemService.GetCategory((int)NFDomainObjectType.RelationColumn, SelectedRelationColumn.RelationColumn.GetFullCategoryName(false));
            SelectedRelationColumn.Save();

            EventAggregator.GetEvent<NFRelationColumnCategoryChangedEvent>().Publish(SelectedRelationColumn.RelationColumn);
            EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Publish(InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel);
            Mouse.OverrideCursor = null;
            ReInitialize();
          }
        }
      }
    }

    /// <summary>
    /// _MyStructureItemViewModel is set by ProjectSelected and ProjectActivated; the getter
    /// combines its IsEditable with the backing flag on every read.
    /// </summary>
    public bool CategorySelectionEnabled
    {
      get { return _CategorySelectionEnabled && _MyStructureItemViewModel.IsEditable; }
      set
      {
        if (value != _CategorySelectionEnabled)
        {
          _CategorySelectionEnabled = value;
          RaisePropertyChanged(() => this.CategorySelectionEnabled);
        }
      }
    }

    public ICommand HelpCommand { get; private set; }

    public ICommand AttachColumnVisibilitiesCommand { get; private set; }

    public ICommand AllColumnsVisibleCommand { get; private set; }
    #endregion Properties

    #region Event Handlers

    //*******************************************************************
    private void DockingConfigLoaded(string Tag)
    {
      // Only the relation pane's tag is handled. After the docking layout loads, the visibility
      // notification is raised and the event subscriptions are brought in line with whether the
      // view is now hidden.
      if (Tag == "RelationPane")
      {
        RaisePropertyChanged(() => this.ViewVisible);
        if (ViewVisible)
          SubscribeToEvents();
        else
          UnsubscribeFromEvents();
      }
    }

    //*******************************************************************
    private void DockingPaneClosed(string Tag)
    {
      // Closing the relation pane takes the same path as a layout load: subscriptions follow the
      // current visibility, so a closed pane stops handling tree and edit events.
      if (Tag == "RelationPane")
      {
        RaisePropertyChanged(() => this.ViewVisible);
        if (ViewVisible)
          SubscribeToEvents();
        else
          UnsubscribeFromEvents();
      }
    }

    //*******************************************************************
    private void ResetSecondaryViews(object Obj)
    {
      // Clearing comes from the reset-secondary-views event, and also from SubscribeToEvents and
      // UnsubscribeFromEvents, which call this with null.
      Reset();
    }

    //*******************************************************************
    private void ProjectSelected(NFStructureItemViewModel StructureItemViewModel)
    {
      // Only records the structure item and refreshes IsEditable; the table is built later by node
      // selection or activation.
      this._MyStructureItemViewModel = StructureItemViewModel;
      RaisePropertyChanged(() => this.IsEditable);
    }

    //*******************************************************************
    private void ProjectClosed(NFStructureItemViewModel StructureItemViewModel)
    {
      Reset();
    }

    //*******************************************************************
    private void ProjectActivated(NFStructureItemViewModel StructureItemViewModel)
    {
      // Rebuilds from the node selected in the active project structure. A project node goes to
      // ProjectNodeSelected and a structure node to StructureNodeSelected; any other node type, or
      // no selection, leaves the table as it is.
      this._MyStructureItemViewModel = StructureItemViewModel;

      if (InfrastructureClientService.ActiveOpenProjectStructureViewModel != null &&
          InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel != null)
      {
        NFNode Node = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode();
        if (Node is NFProject)
        {
          ProjectNodeSelected(Node as NFProject);
        }
        else if (Node is NFStructureNode)
        {
          StructureNodeSelected(Node as NFStructureNode);
        }
      }
    }

    //*******************************************************************
    private void ProjectNodeSelected(NFProject Project)
    {
      // Force is false, so selecting the project already shown does not rebuild and only pulses
      // IsEnabled. After a rebuild, the first cell row of the first column is selected and its
      // node marked Unchanged, so the next Initialize does not save it as an added or modified
      // node.
      if (!Initialize(Project, false))
        return;

      if (RelationColumns.Any())
      {
        SelectedRelationCell = RelationColumns.First().RelationColumnCells.First().CellRows.First();
        SelectedRelationCell.Node.State = NFEntityState.Unchanged;
        SelectedRelationCell.UpdateCommandStates();
      }

      // TreeNode is updated only when a rebuild happened.
      TreeNode = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel;
    }

    //*******************************************************************
    private void StructureNodeSelected(NFStructureNode StructureNode)
    {
      // Same flow as ProjectNodeSelected for a structure node; the first cell row replaces any
      // selection the rebuild made.
      if (!Initialize(StructureNode, false))
        return;

      if (RelationColumns.Any())
      {
        SelectedRelationCell = RelationColumns.First().RelationColumnCells.First().CellRows.First();
        SelectedRelationCell.Node.State = NFEntityState.Unchanged;
        SelectedRelationCell.UpdateCommandStates();
      }

      TreeNode = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel;
    }

    //*******************************************************************
    private void RelationColumnCreated(NFRelationColumn RelationColumn)
    {
      // Uses Initialize's default Force of true, so the owning element is rebuilt even when it is
      // already shown; the project is preferred when the column has both.
      if (RelationColumn.Project != null)
      {
        Initialize(RelationColumn.Project);
      }
      else if (RelationColumn.StructureNode != null)
      {
        Initialize(RelationColumn.StructureNode);
      }

      if (RelationColumns.Any())
      {
        SelectedRelationCell = RelationColumns.First().RelationColumnCells.First().CellRows.First();
        SelectedRelationCell.Node.State = NFEntityState.Unchanged;
      }
    }

    //*******************************************************************
    private void RelationViewRefresh(object Obj)
    {
      // ReInitialize rebuilds from whichever element is set. The handler then reports completion
      // itself, so the command manager is notified even when no element was set and no Initialize
      // ran.
      ReInitialize();
      if (RelationColumns.Any())
      {
        SelectedRelationCell = RelationColumns.First().RelationColumnCells.First().CellRows.First();
        SelectedRelationCell.Node.State = NFEntityState.Unchanged;
      }

      CommandManager.AsyncHandlerFinished();
    }

    //*******************************************************************
    private void RelationViewForProjectRefresh(NFProject Project)
    {
      // With _Project cleared first, an Initialize that returns early, for example on a hidden
      // view, leaves no project for a later ReInitialize. The first cell row is reselected only
      // when the number of visible columns changed, for example from 3 to 4; an equal count keeps
      // whatever selection the rebuild left.
      var N = RelationColumns.Count;
      _Project = null;
      Initialize(Project);
      if (RelationColumns.Count != N)
      {
        SelectedRelationCell = RelationColumns.First().RelationColumnCells.First().CellRows.First();
        SelectedRelationCell.Node.State = NFEntityState.Unchanged;
      }
    }

    //*******************************************************************
    private void RelationViewForStructureNodeRefresh(NFStructureNode StructureNode)
    {
      // Structure-node counterpart of RelationViewForProjectRefresh, with the same column-count
      // rule.
      var N = RelationColumns.Count;
      _StructureNode = null;
      Initialize(StructureNode);
      if (RelationColumns.Count != N)
      {
        SelectedRelationCell = RelationColumns.First().RelationColumnCells.First().CellRows.First();
        SelectedRelationCell.Node.State = NFEntityState.Unchanged;
      }
    }

    //*******************************************************************    
    private void StructureNodeCategoryChanged(NFStructureNode StructureNode)
    {
      // Updates the category of the first cell row showing this structure node and stops there. No
      // rebuild happens, and a node that is not shown changes nothing.
      if (StructureNode == null)
        return ;

      foreach (var R in Rows)
      {
        foreach (var C in R.RelationCells)
        {
          foreach (var RelationCellRow in C.CellRows)
          {
            if (RelationCellRow.Node.Id == StructureNode.Id)
            {
              RelationCellRow.Category = SystemService.GetCategory((int)NFDomainObjectType.StructureNode, StructureNode.GetFullCategoryName(false));
              return;
            }
          }
        }
      }
    }

    //*******************************************************************
    private void ListItemCategoryChanged(NFListItem ListItem)
    {
      // Same scan as StructureNodeCategoryChanged for a list item, looking up the list-item
      // category.
      foreach (var R in Rows)
      {
        foreach (var C in R.RelationCells)
        {
          foreach (var RelationCellRow in C.CellRows)
          {
            if (RelationCellRow.Node.Id == ListItem.Id)
            {
              RelationCellRow.Category = SystemService.GetCategory((int)NFDomainObjectType.ListItem, ListItem.GetFullCategoryName(false));
              return;
            }
          }
        }
      }
    }

    //*******************************************************************
    private void AddRelationColumn(NFRelationColumn RelationColumn)
    {
      // Acts only when the column belongs to the element shown, matched by id. SortIndex is
      // 1-based, so SortIndex 3 inserts at position 2. The whole project is saved, and only an Ok
      // result records the create action, rebuilds and publishes. The command manager is told the
      // handler finished in every case.
      if (_Project != null)
      {
        if (RelationColumn.ProjectId.HasValue)
        {
          if (RelationColumn.ProjectId.Value == _Project.Id)
          {
            // hinzufügen
            _Project.AddRelationColumn(RelationColumn, RelationColumn.SortIndex - 1);
            if (RepositoryService.SaveProject(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, _Project) == NFSaveResult.Ok)
            {
              CommandManager.AddCreateAction(MyStructureItemViewModel, RelationColumn, _Project);

              ReInitialize();
              EventAggregator.GetEvent<NFRelationTableContentModifiedEvent>().Publish(null);
              EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Publish(InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel);
            }
          }
        }
      }

      // Structure-node branch: the same steps, saving the structure node instead of the project.
      if (_StructureNode != null)
      {
        if (RelationColumn.StructureNodeId.HasValue)
        {
          if (RelationColumn.StructureNodeId.Value == _StructureNode.Id)
          {
            // hinzufügen
            _StructureNode.AddRelationColumn(RelationColumn, RelationColumn.SortIndex - 1);
            if (RepositoryService.SaveStructureNode(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, _StructureNode, true) == NFSaveResult.Ok)
            {
              CommandManager.AddCreateAction(MyStructureItemViewModel, RelationColumn, _StructureNode);

              ReInitialize();
              EventAggregator.GetEvent<NFRelationTableContentModifiedEvent>().Publish(null);
              EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Publish(InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel);
            }
          }
        }
      }
      CommandManager.AsyncHandlerFinished();
    }

    //*******************************************************************
    private void DeleteRelationColumn(NFRelationColumn RelationColumn)
    {
      // Same ownership check as AddRelationColumn. The column is removed from the element and then
      // deleted in the repository. Only a successful delete records the delete action, saves the
      // remaining columns, rebuilds and publishes.
      if (_Project != null)
      {
        if (RelationColumn.ProjectId.HasValue)
        {
          if (RelationColumn.ProjectId.Value == _Project.Id)
          {
            // löschen
            _Project.RemoveRelationColumn(RelationColumn);
            if (RepositoryService.DeleteRelationColumn(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, RelationColumn.Id))
            {
              CommandManager.AddDeleteAction(MyStructureItemViewModel, RelationColumn, _Project);
              RepositoryService.SaveRelationColumns(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, _Project.RelationColumns, false);

              ReInitialize();
              EventAggregator.GetEvent<NFRelationTableContentModifiedEvent>().Publish(null);
              EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Publish(InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel);
            }
          }
        }
      }
      if (_StructureNode != null)
      {
        if (RelationColumn.StructureNodeId.HasValue)
        {
          if (RelationColumn.StructureNodeId.Value == _StructureNode.Id)
          {
            _StructureNode.RemoveRelationColumn(RelationColumn);
            if (RepositoryService.DeleteRelationColumn(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, RelationColumn.Id))
            {
              // löschen
              CommandManager.AddDeleteAction(MyStructureItemViewModel, RelationColumn, _StructureNode);
              RepositoryService.SaveRelationColumns(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, _StructureNode.RelationColumns, false);

              ReInitialize();
              EventAggregator.GetEvent<NFRelationTableContentModifiedEvent>().Publish(null);
              EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Publish(InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel);
            }
          }
        }
      }
      CommandManager.AsyncHandlerFinished();
    }

    //*******************************************************************
    private void AddListItem(NFListItem ListItem)
    {
      // Anhand der RelationRowIndex die betroffene Zeile ermitteln ...
      // Wenn nicht vorhanden, dann die Hauptzeile zum Einfügen wählen.
      NFRelationRowViewModel Row = Rows.FirstOrDefault(n => n.RelationRowType == NFRelationRowType.ListItems && n.Index == ListItem.RelationRowIndex);
      if (Row == null)
      {
        Row = Rows.FirstOrDefault(n => n.RelationRowType == NFRelationRowType.ListItems && n.Index == 0);
      }

      if (Row != null)
      {
        // ColumnIndex is the column's position within RelationColumns, which holds only visible
        // columns; a column that is third among the visible ones gives 2. An item whose column is
        // hidden or not shown adds nothing.
        int ColumnIndex = 0;
        foreach (var Column in RelationColumns)
        {
          if (Column.RelationColumn.Id == ListItem.RelationColumnId)
          {
            if (ListItem.IsLink)
            {
              // A link item is shown through its master. The master is looked up among loaded
              // nodes, then in the repository, and the cell row is built from the master with the
              // link item passed alongside. When no master is found, the loop stops and nothing is
              // added.
              NFListItem MasterItem = null;
              NFNode MasterNode = ProjectController.FindNode(ListItem.LinkedToId, false);
              if (MasterNode == null)
              {
                MasterItem = RepositoryService.GetListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem.LinkedToId);
              }
              else
              {
                MasterItem = MasterNode as NFListItem;
              }
              if (MasterItem == null)
              {
                break;
              }
              Row.GetRelationCell(ColumnIndex).CellRows.Add(new NFRelationCellRowViewModel(Row.GetRelationCell(ColumnIndex), MasterItem, true, true, true, true, ListItem, true));
              return;
            }
            // ... Zelle hinzufügen
            Row.GetRelationCell(ColumnIndex).CellRows.Add(new NFRelationCellRowViewModel(Row.GetRelationCell(ColumnIndex), ListItem, true, true, true, false, null, true));
            return;
          }
          ColumnIndex++;
        }
      }
    }

    //*******************************************************************
    private void AddListItems(List<NFListItem> ListItems)
    {
      // Adds each item in order through AddListItem, with the same row and column rules.
      foreach (NFListItem ListItem in ListItems)
      {
        AddListItem(ListItem);
      }
    }

    //*******************************************************************
    private void DeleteListItem(NFListItem ListItem)
    {
      // Anhand der RelationRowIndex die betroffene Zeile ermitteln ...
      // Wenn nicht vorhanden, dann die Hauptzeile wählen.
      NFRelationRowViewModel Row = Rows.FirstOrDefault(n => n.RelationRowType == NFRelationRowType.ListItems && n.Index == ListItem.RelationRowIndex);
      if (Row == null)
      {
        Row = Rows.FirstOrDefault(n => n.RelationRowType == NFRelationRowType.ListItems && n.Index == 0);
      }
      if (Row != null)
      {
        // Mirrors AddListItem: a link item is removed by its master's id and a plain item by its
        // own. When no matching cell row is found, the method ends without change.
        int ColumnIndex = 0;
        foreach (var Column in RelationColumns)
        {
          if (Column.RelationColumn.Id == ListItem.RelationColumnId)
          {
            if (ListItem.IsLink)
            {
              NFListItem MasterItem = null;
              NFNode MasterNode = ProjectController.FindNode(ListItem.LinkedToId, false);
              if (MasterNode == null)
              {
                MasterItem = RepositoryService.GetListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem.LinkedToId);
              }
              else
              {
                MasterItem = MasterNode as NFListItem;
              }
              if (MasterItem == null)
              {
                break;
              }
              NFRelationCellRowViewModel RowRow = Row.GetRelationCell(ColumnIndex).CellRows.FirstOrDefault(n => n.Node.Id == MasterItem.Id);
              if (RowRow == null)
              {
                break;
              }
              Row.GetRelationCell(ColumnIndex).CellRows.Remove(RowRow);
              return;
            }
            NFRelationCellRowViewModel Cell = Row.GetRelationCell(ColumnIndex).CellRows.FirstOrDefault(n => n.Node.Id == ListItem.Id);
            if (Cell == null)
            {
              break;
            }
            Row.GetRelationCell(ColumnIndex).CellRows.Remove(Cell);
            return;
          }
          ColumnIndex++;
        }
      }
    }
    #endregion Event Handlers

    #region Commands

    //**********************************************************************************************************************
    private void GetOrCreateDefaultNfRtfAnnotation(NFNode Node)
    {
      // Only nodes without any annotation are touched. Annotations stored for the node are loaded
      // and attached; when none of them is in NF format, a new writable annotation created for the
      // current project is added as well. Nodes that already carry annotations are left alone,
      // even if none of them is in NF format.
      if (!Node.GetAnnotations().Any())
      {
        // New node without annotation. Get from server or create new one ...
        List<NFAnnotation> Annotations = RepositoryService.GetAnnotations(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, Node.Id).ToList();
        Boolean NF_RtfDefaultAnnotationGot = false;
        if (Annotations.Count > 0)
        {
          foreach (NFAnnotation Annotation in Annotations)
          {
            if (Annotation.ContentTextIsNfFormat)
            {
              NF_RtfDefaultAnnotationGot = true;
            }
            Node.AddAnnotation(Annotation);
          }
        }
        if (!NF_RtfDefaultAnnotationGot)
        {
          NFAnnotation NF_RtfDefaultAnnotation = NFAnnotation.GetInstance(MyStructureItemViewModel.Project.Id);
          NF_RtfDefaultAnnotation.ReadOnly = false;
          Node.AddAnnotation(NF_RtfDefaultAnnotation);
        }
      }
    }

    /// <summary>
    /// Help Command
    /// </summary>
    private void OnHelp()
    {
      NFHelpProvider.ShowHelp("374", true);
    }

    private bool CanHelp()
    {
      return true;
    }

    private void OnAttachColumnVisibilities()
    {
      // At least one column must remain selected; with none selected, a message is shown and
      // nothing changes.
      bool NoColumnVisible = true;
      bool Changed;

      for (int i = 0; i < RelationColumnNames.Count; i++)
      {
        if (RelationColumnNames[i].IsSelected)
        {
          NoColumnVisible = false;
          break;
        }
      }
      if (NoColumnVisible)
      {
        InfrastructureClientService.ShowMessageBox(Strings.NFRelationViewModel_OnAttachColumnVisibilities_Mindestens_eine_Spalte_muss_eingeblendet_bleiben_, Strings.NFRelationViewModel_OnAttachColumnVisibilities_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Exclamation);
        return;
      }

      Mouse.OverrideCursor = Cursors.Wait;

      Changed = false;
      if (_Project != null)
      {
        // Entry i of RelationColumnNames is matched with entry i of the element's RelationColumns
        // list, so both must list the columns in the same order. Changed columns are marked
        // modified, and a project is saved whole before the table is rebuilt.
        for (int i = 0; i < RelationColumnNames.Count; i++)
        {
          if (_Project.RelationColumns[i].IsVisible != RelationColumnNames[i].IsSelected)
          {
            _Project.RelationColumns[i].IsVisible = RelationColumnNames[i].IsSelected;
            _Project.RelationColumns[i].Modified(true);
            Changed = true;
          }
        }
        if (Changed)
        {
          RepositoryService.SaveProject(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, _Project);
          ReInitialize();
        }
      }
      if (_StructureNode != null)
      {
        for (int i = 0; i < RelationColumnNames.Count; i++)
        {
          if (_StructureNode.RelationColumns[i].IsVisible != RelationColumnNames[i].IsSelected)
          {
            _StructureNode.RelationColumns[i].IsVisible = RelationColumnNames[i].IsSelected;
            _StructureNode.RelationColumns[i].Modified(true);
            Changed = true;
          }
        }
        if (Changed)
        {
          // For a structure node, only columns whose state is not Unchanged are saved, one by one.
          foreach (NFRelationColumn RelationColumn in _StructureNode.RelationColumns)
          {
            if (RelationColumn.State != NFEntityState.Unchanged)
            {
              RepositoryService.SaveRelationColumn(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, RelationColumn);
            }
          }
          ReInitialize();
        }
      }

      Mouse.OverrideCursor = null;
    }

    private bool CanAttachColumnVisibilities()
    {
      return InfrastructureClientService.ActiveOpenStructureItemViewModel != null && InfrastructureClientService.ActiveOpenStructureItemViewModel.IsEditable;
    }

    private void OnAllColumnsVisible()
    {
      // Makes every hidden column visible, setting the column and its selection entry in one
      // chained assignment. Saving follows the same per-element rules as
      // OnAttachColumnVisibilities.
      Mouse.OverrideCursor = Cursors.Wait;

      bool Changed = false;
      if (_Project != null)
      {
        for (int i = 0; i < RelationColumnNames.Count; i++)
        {
          if (!_Project.RelationColumns[i].IsVisible)
          {
            _Project.RelationColumns[i].IsVisible = RelationColumnNames[i].IsSelected = true;
            _Project.RelationColumns[i].Modified(true);
            Changed = true;
          }
        }
        if (Changed)
        {
          RepositoryService.SaveProject(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, _Project);
          ReInitialize();
        }
      }
      if (_StructureNode != null)
      {
        for (int i = 0; i < RelationColumnNames.Count; i++)
        {
          if (!_StructureNode.RelationColumns[i].IsVisible)
          {
            _StructureNode.RelationColumns[i].IsVisible = RelationColumnNames[i].IsSelected = true;
            _StructureNode.RelationColumns[i].Modified(true);
            Changed = true;
          }
        }
        if (Changed)
        {
          foreach (NFRelationColumn RelationColumn in _StructureNode.RelationColumns)
          {
            if (RelationColumn.State != NFEntityState.Unchanged)
            {
              RepositoryService.SaveRelationColumn(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, RelationColumn);
            }
          }
          ReInitialize();
        }
      }

      Mouse.OverrideCursor = null;
    }

    private bool CanAllColumnsVisible()
    {
      return InfrastructureClientService.ActiveOpenStructureItemViewModel != null && InfrastructureClientService.ActiveOpenStructureItemViewModel.IsEditable;
    }
    #endregion Commands

    #region Methods

    /// <summary>
    /// Clears the element, rows, columns and names, reinitializes the view when present, disables
    /// the pane and resets the shared row index to 0. A full garbage collection is then forced, and
    /// pending finalizers are awaited before returning.
    /// </summary>
    public void Reset()
    {
      _StructureNode = null;
      _Project = null;

      TreeNode = null;
      RelationColumns.Clear();
      Rows.Clear();
      RelationColumnNames.Clear();
      if(View != null)
      {
        View.Initialize();
        View.Refresh();
      }
      IsEnabled = false;
      InfrastructureClientService.SelectedRelationRowIndex = 0;
      GC.Collect();
      GC.WaitForPendingFinalizers();
    }

    /// <summary>
    /// Rebuilds with Force left true, so it runs even though the element is unchanged; with neither
    /// element set it does nothing.
    /// </summary>
    public void ReInitialize()
    {
      if (_Project != null)
      {
        Initialize(_Project);
      }
      if (_StructureNode != null)
      {
        Initialize(_StructureNode);
      }
    }

    //*******************************************************************
    /// <summary>
    /// Initialize().
    /// </summary>
    public void Initialize()
    {
      InfrastructureClientService.LoadedModulesAndVisibility["NFRelationModule"] = true;
      if(NFIntegrationContext.E2A)
      {
        SubscribeToEvents();
      }
      ProjectActivated(InfrastructureClientService.ActiveOpenStructureItemViewModel);
    }

    //*******************************************************************
    public bool Initialize(NFProject Project, bool Force = true)
    {
      // The guards run in order. Without a view, the method returns false. The same project
      // without Force only pulses IsEnabled. A hidden view reports the async handler finished and
      // returns false. Past these guards, nothing returns before CommitBindings.
      if (View == null)
        return false;

      if (!Force && _Project != null && _Project.Equals(Project))
      {
        IsEnabled = false;
        IsEnabled = true;
        return false;
      }

      if (View.Hidden())
      {
        CommandManager.AsyncHandlerFinished();
        return false;
      }

      base.MyStructureItemViewModel = InfrastructureClientService.ActiveOpenStructureItemViewModel;

      View.BeginBindings();
      InfrastructureClientService.SelectedRelationRowIndex = 0;
      _Initializing = true;

      Mouse.OverrideCursor = Cursors.Wait;

      // Before switching, OnEditCellRow is called on a cell still in edit mode. Its node is saved
      // when it is added or modified and has a parent, so pending edits reach the repository
      // before the rows are disposed.
      if (SelectedRelationCell != null)
      {
        if (SelectedRelationCell.IsEditMode)
        {
          SelectedRelationCell.OnEditCellRow();
        }

        if (SelectedRelationCell.Node.State == NFEntityState.Added || SelectedRelationCell.Node.State == NFEntityState.Modified)
        {
          if (SelectedRelationCell.Node.GetParent() != null) // Nur wichtig für Struktur-Kopien!!
          {
            Save(SelectedRelationCell.Node);
          }
        }
      }

      _StructureNode = null;
      _Project = Project;
      GetOrCreateDefaultNfRtfAnnotation(_Project);
      RelationColumns.Clear();

      // Old rows are disposed before the collection is cleared.
      foreach (NFRelationRowViewModel RelationRow in Rows)
      {
        RelationRow.Dispose();
      }

      Rows.Clear();
      RelationColumnNames.Clear();

      View.Initialize();

      // When EnsureDefaultRelationColumn returns false, the first column is saved on its own with
      // the last argument true.
      if (!_Project.EnsureDefaultRelationColumn())
        RepositoryService.SaveRelationColumn(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                                             MyStructureItemViewModel.Repository.Id,
                                             _Project.RelationColumns.First(),
                                             true);

      int ColumnIndex = 0;
      bool Changed = false;

      // Columns are walked in SortIndex order over a copy, and SortIndex is renumbered 1, 2, 3…:
      // stored indexes 2, 5, 5 become 1, 2, 3, all marked Modified, and the list is saved once.
      // Every column gets a names entry, but only visible ones get a view model, indexed over all
      // columns: visible A, hidden B and visible C give 0 and 2.
      foreach (NFRelationColumn RelationColumn in _Project.RelationColumns.OrderBy(n => n.SortIndex).ToList())
      {
        RelationColumnNames.Add(RelationColumn.Title);
        RelationColumnNames.Last().IsSelected = RelationColumn.IsVisible;
        
        if (RelationColumn.SortIndex != ColumnIndex + 1)
        {
          RelationColumn.SortIndex = ColumnIndex + 1;
          RelationColumn.State = NFEntityState.Modified;
          Changed = true;
        }

        if (RelationColumn.IsVisible)
        {
          GetOrCreateDefaultNfRtfAnnotation(RelationColumn);
          RelationColumns.Add(new NFRelationColumnViewModel(this, RelationColumn, SystemService.GetCategory(RelationColumn), ColumnIndex));
        }
        ColumnIndex += 1;
      }
      if (Changed)
      {
        RepositoryService.SaveRelationColumns(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                                              MyStructureItemViewModel.Repository.Id,
                                              _Project.RelationColumns,
                                              false);
      }

      // Spaltenbezeichnungszeile ...
      if (RelationColumnRowVisible)
      {
        // For a project, only the optional column-text row is built; list-item rows come from the
        // structure-node overload.
        Rows.Add(new NFRelationRowViewModel(this, Project, NFRelationRowType.ColumnTexts));
      }

      ExpandAll(_ShowAllCellsExpanded);
      // Clearing the selection first disables category selection. The first visible column is then
      // selected, which enables it again and syncs SelectedRelationColumnCategory.
      SelectedRelationColumn = null;
      CategorySelectionEnabled = false;

      SelectedRelationColumn = RelationColumns[0];

      (AttachColumnVisibilitiesCommand as DelegateCommand).RaiseCanExecuteChanged();
      (AllColumnsVisibleCommand as DelegateCommand).RaiseCanExecuteChanged();
      // Pulses IsEnabled so that it ends true.
      IsEnabled = false;
      IsEnabled = true;

      Mouse.OverrideCursor = null;
      // Binding updates were suspended at BeginBindings and are applied here in one step. The wait
      // cursor is reset before this call in both overloads.
      View.CommitBindings();

      RaisePropertyChanged(() => this.IsEditable);

      // Cleared only after CommitBindings, so setters reached while bindings are applied still
      // skip saving and rebuilding.
      _Initializing = false;
      CommandManager.AsyncHandlerFinished();
      return true;
    }

    //*******************************************************************
    public bool Initialize(NFStructureNode StructureNode, bool Force = true)
    {
      if (View == null)
        return false;

      if (!Force && _StructureNode != null && _StructureNode.Equals(StructureNode))
      {
        IsEnabled = false;
        IsEnabled = true;
        return false;
      }

      if (View.Hidden())
      {
        CommandManager.AsyncHandlerFinished();
        return false;
      }

      base.MyStructureItemViewModel = InfrastructureClientService.ActiveOpenStructureItemViewModel;

      View.BeginBindings();
      InfrastructureClientService.SelectedRelationRowIndex = 0;
      _Initializing = true;

      Mouse.OverrideCursor = Cursors.Wait;
      // Id of the list item selected before the rebuild; it stays Guid.Empty when nothing was
      // selected.
      Guid ActiveNodeGuid = Guid.Empty;

      if (SelectedRelationCell != null)
      {
        if (SelectedRelationCell.IsEditMode)
        {
          SelectedRelationCell.OnEditCellRow();
        }

        if (SelectedRelationCell.Node.State == NFEntityState.Added || SelectedRelationCell.Node.State == NFEntityState.Modified)
        {
          if (SelectedRelationCell.Node.GetParent() != null) // Nur wichtig für Struktur-Kopien!!
          {
            Save(SelectedRelationCell.Node);
          }
        }

        // The selection is cleared after its id is kept, so the rebuilt rows can select the same
        // item again by id.
        ActiveNodeGuid = SelectedRelationCell.Node.Id;
        SelectedRelationCell = null;
      }

      _Project = null;
      _StructureNode = StructureNode;
      GetOrCreateDefaultNfRtfAnnotation(_StructureNode);
      RelationColumns.Clear();

      foreach (NFRelationRowViewModel Row in Rows)
      {
        Row.Dispose();
      }

      Rows.Clear();
      RelationColumnNames.Clear();

      View.Initialize();
      // Tags are loaded from the repository only when the node has none in memory; the row-title
      // tags among them define the list-item rows below.
      if (!_StructureNode.Tags.Any())
      {
        RepositoryService.GetTags(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, _StructureNode);
      }

      if (!_StructureNode.EnsureDefaultRelationColumn())
        RepositoryService.SaveRelationColumn(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                                             MyStructureItemViewModel.Repository.Id,
                                             _StructureNode.RelationColumns.First(),
                                             true);

      int ColumnIndex = 0;
      bool Changed = false;

      foreach (NFRelationColumn RelationColumn in _StructureNode.RelationColumns.OrderBy(n => n.SortIndex).ToList())
      {
        RelationColumnNames.Add(RelationColumn.Title);
        RelationColumnNames.Last().IsSelected = RelationColumn.IsVisible;
        
        if (RelationColumn.SortIndex != ColumnIndex + 1)
        {
          RelationColumn.SortIndex = ColumnIndex + 1;
          RelationColumn.State = NFEntityState.Modified;
          Changed = true;
        }

        if (RelationColumn.IsVisible)
        {
          GetOrCreateDefaultNfRtfAnnotation(RelationColumn);
          RelationColumns.Add(new NFRelationColumnViewModel(this, RelationColumn, SystemService.GetCategory(RelationColumn), ColumnIndex));
        }
        ColumnIndex += 1;
      }
      if (Changed)
      {
        RepositoryService.SaveRelationColumns(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                                              MyStructureItemViewModel.Repository.Id,
                                              _StructureNode.RelationColumns,
                                              false);
      }

      // Spaltenbezeichnungszeile ...
      if (RelationColumnRowVisible)
      {
        Rows.Add(new NFRelationRowViewModel(this, _StructureNode, NFRelationRowType.ColumnTexts));
      }

      // Struktur-Titelzeile ...
      if (StructureNodeRowsVisible)
      {
        Rows.Add(new NFRelationRowViewModel(this, _StructureNode, NFRelationRowType.StructureNodeTextWithTitle));
      }

      // TagIndex numbers list-item rows from 0 in tag order. ColumnIndex counts every column in
      // SortIndex order, but CellRows gets keys only for visible ones: visible A, hidden B and
      // visible C give keys 0 and 2.
      int TagIndex = 0;
      ColumnIndex = 0;
      var CellRows = new Dictionary<int, List<NFListItem>>();

      // Caching alle ListItem Annotations - (Performance Verbesserung in NFRelationCellRowList)
      foreach (var RelationColumn in _StructureNode.RelationColumns)
      {
        if (RelationColumn.IsVisible)
          foreach (var ListItem in RelationColumn.ListItems)
            GetOrCreateDefaultNfRtfAnnotation(ListItem);
      }

      NFNode ActiveNode = null;
      // Row-title tags sorted by SortIndex define one list-item row each. Without any such tag, a
      // single row with index 0 collects the items whose RelationRowIndex is 0.
      var Tags = _StructureNode.Tags.Where(Tag => Tag.Name == @"$NF_RelationRowTitle").OrderBy(Tag => Tag.SortIndex);
      if (!Tags.Any())
      {
        foreach (var RelationColumn in _StructureNode.RelationColumns.OrderBy(n => n.SortIndex).ToList())
        {
          if (RelationColumn.IsVisible)
          {
            CellRows.Add(ColumnIndex, new List<NFListItem>());
            foreach (var ListItem in RelationColumn.ListItems)
            {
              if (ListItem.RelationRowIndex == 0)
              {
                CellRows[ColumnIndex].Add(ListItem);
                if (ActiveNodeGuid != Guid.Empty && ActiveNodeGuid == ListItem.Id)
                {
                  ActiveNode = ListItem;
                }
              }
            }
          }
          ColumnIndex += 1;
        }

        Rows.Add(new NFRelationRowViewModel(this, _StructureNode, CellRows, TagIndex, NFRelationRowType.ListItems));
        // Once the previously selected item has been found, ActiveNode stays set, so each row
        // built afterwards is also asked to select it.
        if (ActiveNode != null)
        {
          Rows.Last().SelectCell(ActiveNode);
        }
      }
      else
      {
        // With tags, each row collects the items whose RelationRowIndex equals its tag's SortIndex
        // and gets the position TagIndex. Tags with SortIndex 0, 1 and 2 give rows 0, 1 and 2, and
        // an item whose index matches no tag lands in no row.
        foreach (var Tag in Tags)
        {
          ColumnIndex = 0;
          CellRows = new Dictionary<int, List<NFListItem>>();
          foreach (var RelationColumn in _StructureNode.RelationColumns.OrderBy(n => n.SortIndex).ToList())
          {
            if (RelationColumn.IsVisible)
            {
              CellRows.Add(ColumnIndex, new List<NFListItem>());
              foreach (var ListItem in RelationColumn.ListItems)
              {
                if (ListItem.RelationRowIndex == Tag.SortIndex)
                {
                  CellRows[ColumnIndex].Add(ListItem);
                  if (ActiveNodeGuid != Guid.Empty && ActiveNodeGuid == ListItem.Id)
                  {
                    ActiveNode = ListItem;
                  }
                }
              }
            }
            ColumnIndex += 1;
          }

          Rows.Add(new NFRelationRowViewModel(this, _StructureNode, CellRows, TagIndex, NFRelationRowType.ListItems));
          if (ActiveNode != null)
          {
            Rows.Last().SelectCell(ActiveNode);
          }
          TagIndex += 1;
        }
      }

      // Child rows appear only with ShowChildNodes, and only for children whose column
      // configuration matches this node. A child gets no column-text row of its own, and its
      // TagIndex restarts at 0.
      if (ShowChildNodes)
      {
        foreach (NFStructureNode StructureNodeChild in _StructureNode.Children)
        {
          // A child not yet selected in the tree has no columns loaded: they and their items are
          // loaded here as selecting it loads them.
          if (!StructureNodeChild.RelationColumns.Any())
          {
            foreach (var RelationColumn in RepositoryService.GetStructureNodeRelationColumns(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, StructureNodeChild.Id).ToList())
            {
              StructureNodeChild.AddRelationColumn(RelationColumn);
              foreach (var ListItem in RepositoryService.GetListItems(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, RelationColumn.Id, true, true, true, true, true).ToList())
              {
                RelationColumn.AddListItem(ListItem, -1, true);
              }
            }
          }
          // StructureNode is the argument already stored in _StructureNode.
          if (StructureNode.HasSameRelationColumnConfiguration(StructureNodeChild))
          {
            GetOrCreateDefaultNfRtfAnnotation(StructureNodeChild);
            if (!StructureNodeChild.Tags.Any())
            {
              RepositoryService.GetTags(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, StructureNodeChild);
            }

            // Struktur-Titelzeile ...
            if (StructureNodeRowsVisible)
            {
              Rows.Add(new NFRelationRowViewModel(this, StructureNodeChild, NFRelationRowType.StructureNodeTextWithTitle));
            }

            TagIndex = 0;

            // Caching alle ListItem Annotations - (Performance Verbesserung in NFRelationCellRowList)
            foreach (var RelationColumn in StructureNodeChild.RelationColumns)
            {
              if (RelationColumn.IsVisible)
                foreach (var ListItem in RelationColumn.ListItems)
                  GetOrCreateDefaultNfRtfAnnotation(ListItem);
            }

            var ChildTags = StructureNodeChild.Tags.Where(Tag => Tag.Name == @"$NF_RelationRowTitle").OrderBy(Tag => Tag.SortIndex);
            if (!ChildTags.Any())
            {
              ColumnIndex = 0;
              CellRows = new Dictionary<int, List<NFListItem>>();
              foreach (var RelationColumn in StructureNodeChild.RelationColumns.OrderBy(n => n.SortIndex).ToList())
              {
                if (RelationColumn.IsVisible)
                {
                  CellRows.Add(ColumnIndex, new List<NFListItem>());
                  foreach (var ListItem in RelationColumn.ListItems)
                  {
                    if (ListItem.RelationRowIndex == 0)
                    {
                      CellRows[ColumnIndex].Add(ListItem);
                      if (ActiveNodeGuid != Guid.Empty && ActiveNodeGuid == ListItem.Id)
                      {
                        ActiveNode = ListItem;
                      }

                    }
                  }
                }
                ColumnIndex += 1;
              }

              Rows.Add(new NFRelationRowViewModel(this, StructureNodeChild, CellRows, TagIndex, NFRelationRowType.ListItems));
              if (ActiveNode != null)
              {
                Rows.Last().SelectCell(ActiveNode);
              }
            }
            else
            {
              foreach (var Tag in ChildTags)
              {
                ColumnIndex = 0;
                CellRows = new Dictionary<int, List<NFListItem>>();

                foreach (var RelationColumn in StructureNodeChild.RelationColumns.OrderBy(n => n.SortIndex).ToList())
                {
                  if (RelationColumn.IsVisible)
                  {
                    CellRows.Add(ColumnIndex, new List<NFListItem>());

                    foreach (var ListItem in RelationColumn.ListItems)
                    {
                      if (ListItem.RelationRowIndex == Tag.SortIndex)
                      {
                        CellRows[ColumnIndex].Add(ListItem);
                        if (ActiveNodeGuid != Guid.Empty && ActiveNodeGuid == ListItem.Id)
                        {
                          ActiveNode = ListItem;
                        }
                      }
                    }
                  }
                  ColumnIndex += 1;
                }

                Rows.Add(new NFRelationRowViewModel(this, StructureNodeChild, CellRows, TagIndex, NFRelationRowType.ListItems));
                if (ActiveNode != null)
                {
                  Rows.Last().SelectCell(ActiveNode);
                }
                TagIndex += 1;
              }
            }
          }
        }
      }

      // The closing steps match the project overload: expand state, column reselection, command
      // states, the IsEnabled pulse, CommitBindings and the IsEditable notification, then
      // _Initializing is cleared and the async handler reported finished.
      ExpandAll(_ShowAllCellsExpanded);
      SelectedRelationColumn = null;
      CategorySelectionEnabled = false;

      SelectedRelationColumn = RelationColumns[0];

      (AttachColumnVisibilitiesCommand as DelegateCommand).RaiseCanExecuteChanged();
      (AllColumnsVisibleCommand as DelegateCommand).RaiseCanExecuteChanged();
      IsEnabled = false;
      IsEnabled = true;

      Mouse.OverrideCursor = null;
      View.CommitBindings();

      RaisePropertyChanged(() => this.IsEditable);

      _Initializing = false;
      CommandManager.AsyncHandlerFinished();
      return true;
    }

    //*******************************************************************
    public void RefreshRelationColumnListInOptions()
    {
      // Rebuilds only the selection list, in the element's list order rather than the SortIndex
      // order used by Initialize; columns and rows stay as they are.
      RelationColumnNames.Clear();
      if (_Project != null)
      {
        foreach (NFRelationColumn RelationColumn in _Project.RelationColumns)
        {
          RelationColumnNames.Add(RelationColumn.Title);
          RelationColumnNames.Last().IsSelected = RelationColumn.IsVisible;
        }
      }
      else if (_StructureNode != null)
      {
        foreach (NFRelationColumn RelationColumn in _StructureNode.RelationColumns)
        {
          RelationColumnNames.Add(RelationColumn.Title);
          RelationColumnNames.Last().IsSelected = RelationColumn.IsVisible;
        }
      }
    }

    //*******************************************************************
    public void Save(NFNode Node)
    {
      // Saves by domain object type. A project is saved and, on Ok, the structure item raises its
      // notifications and a saved event is published. Structure nodes and list items first refresh
      // loaded sync copies and pass them to the save. Relation columns and tags are saved
      // directly, and other types are ignored.
      switch (Node.DomainObjectType)
      {
        case (int)NFDomainObjectType.Project:
          if (RepositoryService.SaveProject(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, Node as NFProject) == NFSaveResult.Ok)
          {
            MyStructureItemViewModel.RaisePropertyChangedEvents();
            EventAggregator.GetEvent<NFProjectNodeSavedEvent>().Publish(Node as NFProject);
          }
          return;
        case (int)NFDomainObjectType.StructureNode:
          var SyncCopies = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, Node);
          RepositoryService.SaveStructureNode(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, Node as NFStructureNode, false, SyncCopies);
          return;
        case (int)NFDomainObjectType.ListItem:
          var SyncCopies2 = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, Node);
          RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, Node as NFListItem, false, SyncCopies2);
          return;
        case (int)NFDomainObjectType.RelationColumn:
          RepositoryService.SaveRelationColumn(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, Node as NFRelationColumn);
          return;
        case (int)NFDomainObjectType.Tag:
          RepositoryService.SaveTag(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, Node as NFTag, true, true);
          return;
        default:
          return;
      }
    }

    //*******************************************************************
    /// <param name="Node"></param>
    public bool SelectCellByNode(NFNode Node)
    {
      // The first row whose SelectCell returns true ends the search; the result is false when no
      // row holds the node.
      foreach (NFRelationRowViewModel Row in Rows)
      {
        if (Row.SelectCell(Node))
        {
          return true;
        }
      }
      return false;
    }

    //*******************************************************************
    /// <param name="Expand"></param>
    public void ExpandAll(bool Expand)
    {
      foreach (NFRelationRowViewModel Row in Rows)
      {
        Row.ExpandAll(Expand);
      }
    }

    //*******************************************************************
    /// <param name="ColumnIndex"></param>
    public NFRelationColumnViewModel GetRelationColumnViewModel(int ColumnIndex)
    {
      // An index at or above the count returns null.
      if (RelationColumns.Count > ColumnIndex)
      {
        return RelationColumns[ColumnIndex];
      }
      return null;
    }

    //*******************************************************************
    /// Neue Relationsspalte hinzufügen
    public void OnAddRelationColumn()
    {
     (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel).OnAddRelationColumn();
    }
    
    //*******************************************************************
    /// Prüft, ob für den RelationTableNodeVM eine neue Relationsspalte hinzugefügt werden kann
    public bool CanAddRelationColumn()
    {
      // Adding columns, inheriting columns and removing empty columns are all delegated to the
      // node selected in the project tree; their checks here only require an editable structure
      // item.
      return (MyStructureItemViewModel.IsEditable);
    }

    //*******************************************************************
    /// Alle ererbten Spalten als eigenständige Spalten übernehmen
    public void OnInheritRelationColumns()
    {
      (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel).OnInheritRelationColumns();
    }

    //*******************************************************************
    /// Prüft, ob für den RelationTableNodeVM alle ererbten Spalten als eigenständige Spalten übernommen werden können
    public bool CanInheritRelationColumns()
    {
      return (MyStructureItemViewModel.IsEditable);
    }

    //*******************************************************************
    /// Alle leeren Relationsspalten entfernen
    public void OnRemoveEmptyRelationColumns()
    {
      (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel).OnRemoveEmptyRelationColumns();
    }

    //*******************************************************************
    /// Prüft, ob für den RelationTableNodeVM  alle leeren Relationsspalten entfernt werden können
    public bool CanRemoveEmptyRelationColumns()
    {
      return (MyStructureItemViewModel.IsEditable);
    }

    //*******************************************************************
    /// Relationsspalte und alle Inhalte dieser Spalte unwiderruflich aus dem Projekt entfernen
    public void RemoveRelationColumn(NFRelationColumn RelationColumn)
    {
      string Msg = "";
      Msg = string.Format(Strings.NFRelationViewModel_RemoveRelationColumn_Möchten_Sie_die_Spalte___0___mit_ALLEN_INHALTEN_wirklich_löschen_, RelationColumn.Title);

      // Cancel is the default answer, and only OK proceeds.
      if (InfrastructureClientService.ShowMessageBox(Msg, Strings.NFRelationViewModel_RemoveRelationColumn_Sicherheitsabfrage, NFMessageBoxButton.OKCancel, NFMessageBoxImage.Question, NFMessageBoxResult.Cancel) == NFMessageBoxResult.Ok)
      {
        Mouse.OverrideCursor = Cursors.Wait;
        // The current annotation is cleared before the column is deleted.
        InfrastructureClientService.CurrentAnnotation = null;

        DeleteRelationColumn(RelationColumn);

        Mouse.OverrideCursor = null;
      }
    }

    //*******************************************************************
    /// Neue MasterItem Zeile hinzufügen
    public void AddRelationRow()
    {
      // With no rows, nothing is added.
      if (!Rows.Any())
        return;

      // The new row goes after the first list-item row that is followed by a row of another type,
      // taking that row's index plus one; without such a pair it goes at the end, after the last
      // row. For rows [column texts, title, items 0, items 1, child title, child items 0], the
      // pair is at i = 3, so the row is inserted at position 4 with index 2.
      NFRelationRowViewModel NewRow = Rows.Last();
      int Index = Rows.Count();
      for (int i=0; i < Rows.Count; i++)
      {
        if (i < Rows.Count - 1 && Rows[i].RelationRowType == NFRelationRowType.ListItems && Rows[i+1].RelationRowType != NFRelationRowType.ListItems)
        {
          NewRow = Rows[i];
          Index = i + 1;
          break;
        }
      }

      int ColumnIndex = 0;
      var CellRows = new Dictionary<int, List<NFListItem>>();
      // Cell lists are keyed as in Initialize: ColumnIndex counts all columns of the chosen row's
      // node, with entries only for visible ones.
      foreach (var RelationColumn in NewRow.StructureNode.RelationColumns)
      {
        if (RelationColumn.IsVisible)
        {
          CellRows.Add(ColumnIndex, new List<NFListItem>());
        }
        ColumnIndex += 1;
      }

      Rows.Insert(Index, new NFRelationRowViewModel(this, _StructureNode, CellRows, NewRow.Index+1, NFRelationRowType.ListItems));

      // The event carries the ValueString of the node's last tag, so the node must have at least
      // one tag.
      EventAggregator.GetEvent<NFRelationRowCreatedEvent>().Publish(_StructureNode.Tags.Last().ValueString);
    }

    //*******************************************************************
    /// Eine Zeile löschen
    public void DeleteRelationRow()
    {
      if (!Rows.Any() || SelectedRelationCell == null)
        return;

      Mouse.OverrideCursor = Cursors.Wait;

      var Row = SelectedRelationCell.RelationCellViewModel.RelationRowViewModel;
      // Only a row that has a row tag can be deleted. If the tag is missing or the repository
      // delete fails, no row is removed and nothing is renumbered.
      var TagToRemove = _StructureNode.Tags.FirstOrDefault(n => n.Name == @"$NF_RelationRowTitle" && n.SortIndex == Row.Index);
      bool RowDeleted = false;
      if (TagToRemove != null)
      {
        if (RepositoryService.DeleteTag(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, TagToRemove.Id))
        {
          _StructureNode.RemoveTag(TagToRemove);
          Rows.Remove(Row);
          RowDeleted = true;
        }
      }
      if (!RowDeleted)
      {
        Mouse.OverrideCursor = null;
        return;
      }

      // Each row-title tag after the deleted row moves down by one, together with the list items
      // carrying its SortIndex: deleting row 1 of tags 0 to 3 turns tags 2 and 3 into 1 and 2.
      // Tags are saved one by one and the shifted items in one batch; items of the deleted row
      // itself are not changed here.
      List<NFListItem> UpdateList = new List<NFListItem>();
      foreach (NFTag Tag in _StructureNode.Tags.Where(Tag => Tag.Name == @"$NF_RelationRowTitle" &&  Tag.SortIndex > Row.Index))
      {
        foreach (NFRelationColumn RelationColumn in _StructureNode.RelationColumns)
        {
          foreach (NFListItem ListItem in RelationColumn.ListItems)
          {
            if (ListItem.RelationRowIndex == Tag.SortIndex)
            {
              ListItem.RelationRowIndex = ListItem.RelationRowIndex - 1;
              ListItem.State = NFEntityState.Modified;
              UpdateList.Add(ListItem);
            }
          }
        }
        Tag.SortIndex = Tag.SortIndex - 1;
        Tag.State = NFEntityState.Modified;
        RepositoryService.SaveTag(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, Tag, false, false);
      }
      if (UpdateList.Any())
      {
        RepositoryService.SaveListItems(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, UpdateList, false, false);
      }

      // Afterwards, the first cell row of the first column is selected and marked Unchanged.
      if (RelationColumns.Any())
      {
        SelectedRelationCell = RelationColumns.First().RelationColumnCells.First().CellRows.First();
        SelectedRelationCell.Node.State = NFEntityState.Unchanged;
      }

      Mouse.OverrideCursor = null;
    }

    //*******************************************************************
    public void SaveRelationColumns()
    {
      // Only visible columns have view models, so hidden columns are not saved here; unchanged
      // ones are skipped.
      foreach (NFRelationColumnViewModel RelationColumnViewModel in RelationColumns)
      {
        if (RelationColumnViewModel.RelationColumn.State != NFEntityState.Unchanged)
        {
          RepositoryService.SaveRelationColumn(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, RelationColumnViewModel.RelationColumn);
        }
      }
    }

    //*******************************************************************
    public bool CopyListItemToRowColumn(NFListItem ListItem, NFRelationRowViewModel ToRelationRow, int ToColumnIndex)
    {
      try
      {
        // A null item or row, or a negative column index, returns false without change.
        if (ListItem == null || ToRelationRow == null || ToColumnIndex < 0)
        {
          return false;
        }

        // ToColumnIndex indexes the row node's RelationColumns list directly, hidden columns
        // included. A row without a structure node, or an index past the end, returns false.
        if (ToRelationRow.StructureNode != null && ToColumnIndex < ToRelationRow.StructureNode.RelationColumns.Count)
        {
          NFRelationColumn RelationColumn = ToRelationRow.StructureNode.RelationColumns[ToColumnIndex];
          if (RelationColumn != null)
          {
            // The clone goes to the target row and to the end of the column, with SortIndex set to
            // the new item count; a column holding 4 items gives the copy SortIndex 5.
            NFListItem NewListItem = ListItem.CreateClone(true, true, true, true) as NFListItem;
            NewListItem.RelationRowIndex = ToRelationRow.Index;
            RelationColumn.AddListItem(NewListItem, -1);
            NewListItem.SortIndex = RelationColumn.ListItems.Count;

            // Falls das ListItem ein Relationsakteneintrag ist, hier den Relationsspaltenindex aktualisieren.
            if (NewListItem.Attachments.Count > 0 && NewListItem.Attachments[0].AttachmentType == (int)NFAttachmentType.EFile)
            {
              // For an e-file attachment, the column position is written into its Uri 1-based:
              // ToColumnIndex 2 stores 3.
              var Akter = new TabletAnwendung.NORSAVIKShared.AkteURI(NewListItem.Attachments[0].Uri);
              Akter.Relationsspalte = ToColumnIndex + 1;
              NewListItem.Attachments[0].Uri = Akter.ToString();
            }

            // Only an Ok save records the create action. The rebuild, the pending selection of the
            // new item and the content-modified event follow in either case.
            if (RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, NewListItem, true) == NFSaveResult.Ok)
            {
              CommandManager.AddCreateAction(MyStructureItemViewModel, NewListItem, RelationColumn);
            }

            ReInitialize();
            InfrastructureClientService.SelectListItemGuid = NewListItem.Id;
            InfrastructureClientService.SelectListItemAndShowView = false;
            EventAggregator.GetEvent<NFRelationTableContentModifiedEvent>().Publish(null);
            return true;
          }
        }
      }
      catch (Exception)
      {
        throw;
      }
      return false;
    }

    //*******************************************************************
    public bool MoveListItemToRowColumn(NFListItem ListItem, NFRelationRowViewModel ToRelationRow, int ToColumnIndex)
    {
      try
      {
        if (ListItem == null || ToRelationRow == null || ToColumnIndex < 0)
        {
          return false;
        }

        if (ToRelationRow.StructureNode != null && ToColumnIndex < ToRelationRow.StructureNode.RelationColumns.Count)
        {
          NFRelationColumn RelationColumn = ToRelationRow.StructureNode.RelationColumns[ToColumnIndex];
          if (RelationColumn != null)
          {
            // The old column and sort index are kept before the move, so the move action can
            // record both ends.
            NFRelationColumn OldRelationColumn = ListItem.RelationColumn;
            int OldSortIndex = ListItem.SortIndex;
            ListItem.RelationRowIndex = ToRelationRow.Index;
            OldRelationColumn.RemoveListItem(ListItem);

            RelationColumn.AddListItem(ListItem, -1);

            // Within one column, every item is renumbered 1 to n in list order and the whole
            // column is saved; an Ok result records the move.
            if (OldRelationColumn.Equals(RelationColumn))
            {
              // innerhalb der gleichen RelationColumn verschieben ...
              OldRelationColumn.RemoveListItem(ListItem);
              OldRelationColumn.AddListItem(ListItem, -1);

              int i = 1;
              foreach (var Item in OldRelationColumn.ListItems)
              {
                Item.SortIndex = i;
                Item.State = NFEntityState.Modified;
                i++;
              }
              if (RepositoryService.SaveRelationColumn(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, OldRelationColumn, true) == NFSaveResult.Ok)
              {
                CommandManager.AddMoveAction(ListItem, MyStructureItemViewModel, MyStructureItemViewModel, OldRelationColumn, RelationColumn, OldSortIndex, ListItem.SortIndex);
              }
            }
            else
            {
              // Across columns, the item becomes the last in the target column, gets the same
              // e-file column update as in CopyListItemToRowColumn and is saved alone.
              OldRelationColumn.RemoveListItem(ListItem);
              RelationColumn.AddListItem(ListItem, -1);

              ListItem.SortIndex = RelationColumn.ListItems.Count;
              ListItem.State = NFEntityState.Modified;

              // Falls das ListItem ein Relationsakteneintrag ist, hier den Relationsspaltenindex aktualisieren.
              if (ListItem.Attachments.Count > 0 && ListItem.Attachments[0].AttachmentType == (int)NFAttachmentType.EFile)
              {
                var Akter = new TabletAnwendung.NORSAVIKShared.AkteURI(ListItem.Attachments[0].Uri);
                Akter.Relationsspalte = ToColumnIndex + 1;
                ListItem.Attachments[0].Uri = Akter.ToString();
              }

              if (RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem, true) == NFSaveResult.Ok)
              {
                CommandManager.AddMoveAction(ListItem, MyStructureItemViewModel, MyStructureItemViewModel, OldRelationColumn, RelationColumn, OldSortIndex, ListItem.SortIndex);
              }
            }

            // As in CopyListItemToRowColumn, the rebuild and the pending selection follow whatever
            // the save returned.
            ReInitialize();
            InfrastructureClientService.SelectListItemGuid = ListItem.Id;
            InfrastructureClientService.SelectListItemAndShowView = false;
            EventAggregator.GetEvent<NFRelationTableContentModifiedEvent>().Publish(null);
            return true;
          }
        }
      }
      catch (Exception)
      {
        throw;
      }
      return false;
    }

    //*******************************************************************
    public bool MoveRelationColumn(NFRelationColumn SourceRelationColumn, NFRelationColumn TargetRelationColumn, bool Before)
    {
      // The target column's owner decides: a structure node is handled first, then a project, and
      // a target with neither returns false.
      if (TargetRelationColumn.StructureNode != null)
      {
        NFStructureNode StructureNode = TargetRelationColumn.StructureNode;
        int SortIndex = TargetRelationColumn.SortIndex;
        // The source is removed and reinserted before or after the target, at the target's
        // SortIndex minus one or at its SortIndex: target SortIndex 3 gives position 2 when Before
        // and 3 otherwise. All columns are saved, and the rebuild renumbers SortIndex to 1 through
        // n.
        StructureNode.RemoveRelationColumn(SourceRelationColumn);
        SourceRelationColumn.SortIndex = SortIndex;
        StructureNode.AddRelationColumn(SourceRelationColumn, Before ? TargetRelationColumn.SortIndex - 1 : TargetRelationColumn.SortIndex);
        RepositoryService.SaveRelationColumns(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, StructureNode.RelationColumns, false);
        ReInitialize();
        EventAggregator.GetEvent<NFRelationTableContentModifiedEvent>().Publish(null);
        return true;
      }

      if (TargetRelationColumn.Project != null)
      {
        NFProject Project = TargetRelationColumn.Project;
        int SortIndex = TargetRelationColumn.SortIndex;
        Project.RemoveRelationColumn(SourceRelationColumn);
        SourceRelationColumn.SortIndex = SortIndex;
        Project.AddRelationColumn(SourceRelationColumn, Before ? TargetRelationColumn.SortIndex - 1 : TargetRelationColumn.SortIndex);
        RepositoryService.SaveRelationColumns(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, Project.RelationColumns, false);
        ReInitialize();
        EventAggregator.GetEvent<NFRelationTableContentModifiedEvent>().Publish(null);
        return true;
      }

      return false;
    }

    //*******************************************************************
    public override void SubscribeToEvents()
    {
      // The visibility entry is written before the guard, so repeated calls still update it.
      InfrastructureClientService.LoadedModulesAndVisibility["NFRelationModule"] = View != null && !View.Hidden();

      if (_SubscribedToEvents)
        return;
      base.SubscribeToEvents();

      EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Subscribe(ResetSecondaryViews, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFProjectSelectedEvent>().Subscribe(ProjectSelected, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Subscribe(ProjectNodeSelected, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Subscribe(StructureNodeSelected, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFProjectClosedEvent>().Subscribe(ProjectClosed, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFProjectActivatedEvent>().Subscribe(ProjectActivated, ThreadOption.UIThread);

      EventAggregator.GetEvent<NFRelationColumnCreatedEvent>().Subscribe(RelationColumnCreated, ThreadOption.UIThread);

      EventAggregator.GetEvent<NFRelationViewRefreshEvent>().Subscribe(RelationViewRefresh, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFRelationViewForProjectRefreshEvent>().Subscribe(RelationViewForProjectRefresh, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Subscribe(RelationViewForStructureNodeRefresh, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFStructureNodeCategoryChangedEvent>().Subscribe(StructureNodeCategoryChanged, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFListItemCategoryChangedEvent>().Subscribe(ListItemCategoryChanged, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFAddRelationColumnEvent>().Subscribe(AddRelationColumn, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFDeleteRelationColumnEvent>().Subscribe(DeleteRelationColumn, ThreadOption.UIThread);

      // AddListItem handles both the created and the add events.
      EventAggregator.GetEvent<NFListItemCreatedEvent>().Subscribe(AddListItem, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFAddListItemEvent>().Subscribe(AddListItem, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFAddListItemsEvent>().Subscribe(AddListItems, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFListItemDeletedEvent>().Subscribe(DeleteListItem, ThreadOption.UIThread);
      _SubscribedToEvents = true;

      // Subscribing clears the table through Reset. It is built again by the next selection or
      // activation event, or by ProjectActivated in the ViewVisible setter.
      ResetSecondaryViews(null);
      // The instance is listed as a shutdown and all-projects-closed subscriber only while
      // subscribed, without duplicates.
      if (!InfrastructureClientService.AllProjectsClosedSubscribers.Contains(this))
        InfrastructureClientService.AllProjectsClosedSubscribers.Add(this);
      if (!InfrastructureClientService.ShutDownSubscribers.Contains(this))
        InfrastructureClientService.ShutDownSubscribers.Add(this);
    }

    //*******************************************************************
    public override void UnsubscribeFromEvents()
    {
      // In E2A mode this returns before anything else, so subscriptions and the visibility entry
      // stay as they are.
      if (NFIntegrationContext.E2A)
      {
        return;
      }
      InfrastructureClientService.LoadedModulesAndVisibility["NFRelationModule"] = false;

      if (!_SubscribedToEvents)
        return;
      base.UnsubscribeFromEvents();

      EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Unsubscribe(ResetSecondaryViews);
      EventAggregator.GetEvent<NFProjectSelectedEvent>().Unsubscribe(ProjectSelected);
      EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Unsubscribe(ProjectNodeSelected);
      EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Unsubscribe(StructureNodeSelected);
      EventAggregator.GetEvent<NFProjectClosedEvent>().Unsubscribe(ProjectClosed);
      EventAggregator.GetEvent<NFProjectActivatedEvent>().Unsubscribe(ProjectActivated);

      EventAggregator.GetEvent<NFRelationColumnCreatedEvent>().Unsubscribe(RelationColumnCreated);

      EventAggregator.GetEvent<NFRelationViewRefreshEvent>().Unsubscribe(RelationViewRefresh);
      EventAggregator.GetEvent<NFRelationViewForProjectRefreshEvent>().Unsubscribe(RelationViewForProjectRefresh);
      EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Unsubscribe(RelationViewForStructureNodeRefresh);
      EventAggregator.GetEvent<NFStructureNodeCategoryChangedEvent>().Unsubscribe(StructureNodeCategoryChanged);
      EventAggregator.GetEvent<NFListItemCategoryChangedEvent>().Unsubscribe(ListItemCategoryChanged);
      EventAggregator.GetEvent<NFAddRelationColumnEvent>().Unsubscribe(AddRelationColumn);
      EventAggregator.GetEvent<NFDeleteRelationColumnEvent>().Unsubscribe(DeleteRelationColumn);

      EventAggregator.GetEvent<NFListItemCreatedEvent>().Unsubscribe(AddListItem);
      EventAggregator.GetEvent<NFAddListItemEvent>().Unsubscribe(AddListItem);
      EventAggregator.GetEvent<NFAddListItemsEvent>().Unsubscribe(AddListItems);
      EventAggregator.GetEvent<NFListItemDeletedEvent>().Unsubscribe(DeleteListItem);

      _SubscribedToEvents = false;

      // Unsubscribing also clears the table through Reset.
      ResetSecondaryViews(null);
      if (InfrastructureClientService.AllProjectsClosedSubscribers.Contains(this))
        InfrastructureClientService.AllProjectsClosedSubscribers.Remove(this);
      if (InfrastructureClientService.ShutDownSubscribers.Contains(this))
        InfrastructureClientService.ShutDownSubscribers.Remove(this);
    }

    //*******************************************************************
    public override void GetSettings()
    {
      // Each assignment goes through the property setter with _Initializing false, so any value
      // that changes is saved back at once.
      IsVisible                         = SystemService.GetBoolSetting("RelationTableWindowVisible", false);
      ZoomValue                         = SystemService.GetDoubleSetting("RelationZoomValue", 100);
      ShowChildNodes                    = SystemService.GetBoolSetting("RelationTableShowChildNodes", false);
      RelationColumnRowVisible          = SystemService.GetBoolSetting("RelationColumnRowVisible", false);
      StructureNodeRowsVisible          = SystemService.GetBoolSetting("StructureNodeRowsVisible", false);
      RelationColumnRowHeaderVisible    = SystemService.GetBoolSetting("RelationColumnRowHeaderVisible", false);
      StructureNodeRowsHeaderVisible    = SystemService.GetBoolSetting("StructureNodeRowsHeaderVisible", true);
      ReferencedOnVisible               = SystemService.GetBoolSetting("RelationTableReferencedOnVisible", true);
      RemarksVisible                    = SystemService.GetBoolSetting("RelationTableRemarksVisible", true);
      ShowRowNames                      = SystemService.GetBoolSetting("ShowRowNames", true);
      ShowCellBorders                   = SystemService.GetBoolSetting("ShowCellBorders", false);
      ShowAllCellsExpanded              = SystemService.GetBoolSetting("ShowAllCellsExpanded", true);
    }

    //*******************************************************************
    public override void SaveSettings()
    {
      // Uses the same keys as the setters and GetSettings; ZoomValue and IsVisible are included,
      // EditMode is not.
      SystemService.SaveSetting("RelationTableWindowVisible", IsVisible);
      SystemService.SaveSetting("RelationZoomValue", ZoomValue);
      SystemService.SaveSetting("RelationTableShowChildNodes", ShowChildNodes);
      SystemService.SaveSetting("RelationColumnRowVisible", RelationColumnRowVisible);
      SystemService.SaveSetting("StructureNodeRowsVisible", StructureNodeRowsVisible);
      SystemService.SaveSetting("RelationColumnRowHeaderVisible", RelationColumnRowHeaderVisible);
      SystemService.SaveSetting("StructureNodeRowsHeaderVisible", StructureNodeRowsHeaderVisible);
      SystemService.SaveSetting("RelationTableReferencedOnVisible", ReferencedOnVisible);
      SystemService.SaveSetting("RelationTableRemarksVisible", RemarksVisible);
      SystemService.SaveSetting("ShowRowNames", ShowRowNames);
      SystemService.SaveSetting("ShowCellBorders", ShowCellBorders);
      SystemService.SaveSetting("ShowAllCellsExpanded", ShowAllCellsExpanded);
    }

    //*******************************************************************
    public override String ToString()
    {
      return base.ToString();
    }
    #endregion Methods

    #region Interface: INFShutDownSubscriber

    public void ShutDown()
    {
      // Settings are saved at shutdown for an instance registered in ShutDownSubscribers.
      SaveSettings();
    }

    #endregion Interface: INFShutDownSubscriber

    #region Interface: INFAllProjectsClosedSubscriber

    /// <summary>
    /// Empty; clearing on project close comes from ProjectClosed, which calls Reset.
    /// </summary>
    public void AllProjectsClosed()
    {
    }

    #endregion Interface: INFAllProjectsClosedSubscriber
  }
}
