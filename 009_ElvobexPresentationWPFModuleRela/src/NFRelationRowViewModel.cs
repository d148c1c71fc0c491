/*
 * Holds one row of the relation table. Each constructor builds a different shape of row: a
 * project-wide header of column titles; a structure-node row holding either the node's visible
 * column titles or one cell for the node itself; or a content row of list-item cells keyed by
 * column index. Any row can carry a row-name cell backed by a "$NF_RelationRowTitle" tag. Rows
 * built from list-item cells subscribe to list-item selection events and select the matching cell
 * row through SelectCell. Dispose removes subscriptions according to the row type.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Microsoft.Practices.Prism.Events;
using System.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.Practices.Prism;

namespace Elvobex.Presentation.WPF.Module.Relations
{
  [Export(typeof(NFRelationRowViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
  public sealed class NFRelationRowViewModel : NFViewModelLight 
  {
    private Guid _MyId = Guid.NewGuid();

    /// <summary>
    /// Setzt eine Zeile für den Strukturbaum auf
    /// </summary>
    public NFRelationRowViewModel(NFRelationViewModel RelationViewModel, NFProject Project, NFRelationRowType type)
    {
      // In this project-level row StructureNode stays null. Only the ColumnTexts type fills
      // RelationCells; any other type leaves the list empty.
      _RelationViewModel = RelationViewModel;
      _Type = type;
      StructureNode = null;

      RelationRowNameCells = new List<NFRelationCellViewModel>();

      // Kopfzelleinträge einrichten
      RelationCells = new List<NFRelationCellViewModel>();

      if (_Type == NFRelationRowType.ColumnTexts)
      {
        this.HeaderVisible = _RelationViewModel.RelationColumnRowHeaderVisible;

        var Index = 0;
        // Columns are sorted by SortIndex, and each cell gets its position in that order. For
        // example, columns with SortIndex 5, 2 and 9 become cells with indexes 0, 1 and 2 for
        // SortIndex 2, 5 and 9.
        foreach (NFRelationColumn column in (from n in Project.RelationColumns
                                             orderby n.SortIndex
                                             select n))
        {
          RelationCells.Add(new NFRelationCellViewModel(this, column, Index));

          Index++;
        }
      }

      // RowNames?
      if (RelationViewModel.ShowRowNames)
      {
        // The header's row-name cell uses a new tag with SortIndex -1 and cell index -1. This
        // constructor neither adds that tag to a node nor saves it, which keeps it apart from the
        // per-row title tags keyed by row index.
        var tag = NFTag.GetInstance(RelationViewModel.MyStructureItemViewModel.Project.Id);
        tag.Type = "String";
        tag.Name = "$NF_RelationRowTitle";
        tag.SortIndex = -1;
        RelationRowNameCells.Add(new NFRelationCellViewModel(this, tag, -1));
      }

    }

    /// <summary>
    /// Konstruktor für die Behandlung der Strukturknoten als Inhalte der Zellen der Zeile
    /// </summary>
    public NFRelationRowViewModel(NFRelationViewModel RelationViewModel, NFStructureNode StructureNode, NFRelationRowType type)
    {
      // In this constructor, ColumnTexts rows read the node's own relation columns, while both
      // StructureNodeText types hold a single cell for the node itself.
      _RelationViewModel = RelationViewModel;
      _Type = type;
      this.StructureNode = StructureNode;

      RelationRowNameCells = new List<NFRelationCellViewModel>();

      // Kopfzelleinträge einrichten
      RelationCells = new List<NFRelationCellViewModel>();
      if (_Type == NFRelationRowType.ColumnTexts)
      {
        this.HeaderVisible = _RelationViewModel.RelationColumnRowHeaderVisible;
        var Index = 0;
        foreach (NFRelationColumn column in (from n in StructureNode.RelationColumns
                                             orderby n.SortIndex
                                             select n))
        {
          // Index also advances for hidden columns, so each visible cell keeps its position in the
          // full sorted list. For example, with the middle of three columns hidden, the cells get
          // indexes 0 and 2.
          if (column.IsVisible)
            RelationCells.Add(new NFRelationCellViewModel(this, column, Index));
          Index++;
        }
      }
      else if (_Type == NFRelationRowType.StructureNodeTextWithTitle)
      {
        this.HeaderVisible = _RelationViewModel.StructureNodeRowsHeaderVisible;
        RelationCells.Add(new NFRelationCellViewModel(this, StructureNode, 0)); // Verbung ohne Spalten
      }
      else if (_Type == NFRelationRowType.StructureNodeTextWithoutTitle)
      {
        // This branch builds the same single cell at index 0 as the titled variant. Only the
        // stored row type differs.
        this.HeaderVisible = _RelationViewModel.StructureNodeRowsHeaderVisible;
        RelationCells.Add(new NFRelationCellViewModel(this, StructureNode, 0)); // Verbung ohne Spalten
      }

      // RowNames?
      if (RelationViewModel.ShowRowNames)
      {
        var tag = NFTag.GetInstance(RelationViewModel.MyStructureItemViewModel.Project.Id);
        tag.Type = "String";
        tag.Name = "$NF_RelationRowTitle";
        tag.SortIndex = -1;
        RelationRowNameCells.Add(new NFRelationCellViewModel(this, tag, -1));
      }
    }

    /// <summary>
    /// Konstruktor für die Behandlung der Inhalte der Zellen der Zeile
    /// </summary>
    public NFRelationRowViewModel(NFRelationViewModel RelationViewModel, NFStructureNode StructureNode, Dictionary<int, List<NFListItem>> ColumnCells, int RelationRowIndex, NFRelationRowType type)
    {
      _RelationViewModel = RelationViewModel;
      _Type = type;
      this.StructureNode = StructureNode;

      RelationRowNameCells = new List<NFRelationCellViewModel>();

      RelationCells = new List<NFRelationCellViewModel>();
      // Index is the row's position among the node's content rows, and it also picks which title
      // tag belongs to this row.
      Index = RelationRowIndex;
      if (_Type == NFRelationRowType.ListItems)
      {
        // RowNames. Muss sicherheitshalber als Tag angelegt werden, da sonst die Reihenfolge nicht gesichert ist
        var tag = StructureNode.Tags.FirstOrDefault(n => n.Name.Equals("$NF_RelationRowTitle", StringComparison.InvariantCultureIgnoreCase) && n.SortIndex == RelationRowIndex);
        // Title tags match when the name equals "$NF_RelationRowTitle" ignoring case and SortIndex
        // equals the row index. If none exists, one is created and captioned with the resource
        // text plus the row index + 1, so row 0 shows number 1.
        if (tag == null)
        {
          tag = NFTag.GetInstance(RelationViewModel.MyStructureItemViewModel.Project.Id);
          tag.Type = "String";
          tag.Name = "$NF_RelationRowTitle";
          tag.SortIndex = RelationRowIndex;
          tag.ValueString = $"{Strings.NFRelationRowViewModel_NFRelationRowViewModel_Zeile_} {(RelationRowIndex + 1).ToString(CultureInfo.InvariantCulture)}";
          // The new tag is attached to the node and saved through the repository service. A later
          // row with the same index then finds it instead of creating a duplicate.
          StructureNode.AddTag(tag);
          _RelationViewModel.RepositoryService.SaveTag(RelationViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, RelationViewModel.MyStructureItemViewModel.Repository.Id, tag, true, true);
        }

        // RowNames?
        if (RelationViewModel.ShowRowNames)
        {
          // Content rows give the row-name cell index 0, unlike the -1 used in header rows.
          RelationRowNameCells.Add(new NFRelationCellViewModel(this, tag, 0));
        }

        // One cell is created per dictionary entry, in the dictionary's enumeration order, with
        // the key stored as the cell's column index. Cells are not sorted by key here.
        foreach (KeyValuePair<int, List<NFListItem>> childCell in ColumnCells)
        {
          RelationCells.Add(new NFRelationCellViewModel(this, childCell.Value, childCell.Key));
        }
      }

      // Wird in der ganzen Tabelle (Suche etc) isoliert auf diese ausgewählt.
      _RelationViewModel.EventAggregator.GetEvent<NFListItemSelectedInListEvent>().Subscribe(ListItemSelected, ThreadOption.UIThread);
    }

    #region Disposable

    private bool _Disposed;

    /// <summary>
    /// The subscription to remove is chosen by row type. _Disposed stops a second call from
    /// unsubscribing again, but base.Dispose still runs on every call.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (!_Disposed)
      {
        if (disposing)
        {
          if (_Type == NFRelationRowType.StructureNodeTextWithoutTitle || _Type == NFRelationRowType.StructureNodeTextWithTitle)
          {
            _RelationViewModel.EventAggregator.GetEvent<NFStructureNodeSelectedInListEvent>().Unsubscribe(StructureNodeSelected);
          }

          if (_Type == NFRelationRowType.ListItems)
          {
            _RelationViewModel.EventAggregator.GetEvent<NFListItemSelectedInListEvent>().Unsubscribe(ListItemSelected);
          }

        }
      }

      _Disposed = true;

      base.Dispose(disposing);
    }

    #endregion Disposable

    // Zeilen-Header
    bool _HeaderVisible = true;
    NFRelationViewModel _RelationViewModel;

    public NFRelationViewModel RelationViewModel
    {
      get { return _RelationViewModel; }
      private set { _RelationViewModel = value; }
    }

    /// <summary>
    /// PropertyChanged is raised only when the value actually changes.
    /// </summary>
    public bool HeaderVisible
    {
      get { return _HeaderVisible; }

      set
      {
        if (value != _HeaderVisible)
        {
          _HeaderVisible = value;
          RaisePropertyChanged(nameof(HeaderVisible));
        }
      }
    }

    /// <summary>
    /// Only the content-row constructor sets Index; rows built by the other constructors keep 0.
    /// </summary>
    public int Index
    { get; private set; }

    /// <summary>
    /// Der zugeordnete Strukturknoten
    /// </summary>
    public NFStructureNode StructureNode
    { get; private set; }

    /// <summary>
    /// Namen der Zeilen
    /// </summary>
    public IList<NFRelationCellViewModel> RelationRowNameCells
    {
      get;
      private set;
    }

    /// <summary>
    /// Der Inhalt der Zelle
    /// </summary>
    public IList<NFRelationCellViewModel> RelationCells
    {
      get;
      private set;
    }

    /// <summary>
    /// Every constructor overwrites this default.
    /// </summary>
    private NFRelationRowType _Type = NFRelationRowType.ColumnTexts;
    /// <summary>
    /// Changing the type after construction only raises PropertyChanged; it does not rebuild
    /// RelationCells or the event subscriptions chosen at construction.
    /// </summary>
    public NFRelationRowType RelationRowType
    {
      get { return _Type; }

      set
      {
        if (value != _Type)
        {
          _Type = value;
          RaisePropertyChanged(nameof(RelationRowType));
        }
      }
    }

    #region Event handling

    private void StructureNodeSelected(NFStructureNode Node)
    {
      SelectCell(Node);
    }

    private void RelationColumnSelected(NFRelationColumn RelationColumn)
    {
      SelectCell(RelationColumn);
    }

    private void ListItemSelected(NFListItem ListItem)
    {
      SelectCell(ListItem);
    }

    /// <summary>
    /// Cells are searched in list order, and within each cell its rows, for the first row whose
    /// node Id equals Node.Id. Only that first match is selected, and the method returns true. If
    /// no cell contains the node, nothing changes and the method returns false.
    /// </summary>
    public bool SelectCell(NFNode Node)
    {
      foreach (var RelationCell in RelationCells)
      {
        foreach (var row in RelationCell.CellRows as NFCellRowList)
        {
          if (row.Node.Id == Node.Id)
          {
            // Selection events are muted only while SelectedCellRow is set. Otherwise a selection
            // made in response to an event could raise another selection event.
            RelationCell.PreventSelectionEvents = true;
            RelationCell.SelectedCellRow = row;
            RelationCell.PreventSelectionEvents = false;
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// returns the wanted item
    /// </summary>
    public NFRelationCellViewModel GetRelationCell(int ColumnIndex)
    {
      // Returns null when ColumnIndex is past the end. The lookup is by list position, which can
      // differ from a cell's stored column index when hidden columns were skipped.
      if (RelationCells.Count > ColumnIndex)
      {
        return RelationCells[ColumnIndex];
      }

      return null;
    }

    /// <summary>
    /// The expand or collapse flag is passed to each cell of this row in turn.
    /// </summary>
    public void ExpandAll(Boolean Expand)
    {
      foreach (var RelationCellViewModel in RelationCells)
      {
        RelationCellViewModel.ExpandAll(Expand);
      }
    }
    #endregion Event handling

    #region Debugging Aides

    [SuppressMessage("Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "<Pending>")]
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "<Pending>")]
    public override string ToString()
    {
      // Returns the default type-name text; no row details are added.
      return base.ToString();
    }

    #endregion Debugging Aides

  }

}
