/*
 * Backs one cell of a relation grid. Each constructor wraps a column definition, a structure node,
 * a tag or a set of list items in NFRelationCellRowViewModel entries held in an observable
 * NFCellRowList, and resolves linked nodes first through the project controller and then through
 * the repository service. A cell is owned either by a column view model or by a row view model,
 * and all cells share the owning NFRelationViewModel. Selecting a cell row runs a fixed sequence:
 * save the current annotation, commit and save any pending edit on the previous selection, store
 * the new row, and then, unless suppressed, publish a type-specific event, clear edit mode across
 * the grid and pick the matching relation column, before the view-wide SelectedRelationCell is
 * updated. The commands hand row insertion and deletion to the relation view model and forward
 * move requests for list items as events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.ComponentModel.Composition;

namespace Elvobex.Presentation.WPF.Module.Relations
{
    /// <summary>
    /// The NonShared creation policy gives every MEF import its own instance, since each cell holds
    /// its own rows and selection.
    /// </summary>
    [Export(typeof(NFRelationCellViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class NFRelationCellViewModel : NFViewModelLight
    {
        private bool _Disposed = false;
        /// <summary>
        /// Exactly one owner field is set: the first constructor fills the column owner, every
        /// other constructor fills the row owner and leaves the column owner null.
        /// </summary>
        private NFRelationColumnViewModel _RelationColumnViewModel;
        private NFRelationRowViewModel _RelationRowViewModel;
        private NFCellRowList _CellRows;
        /// <summary>
        /// Re-entrancy guard for the SelectedCellRow setter; while it is true, further assignments
        /// are dropped.
        /// </summary>
        private bool _IgnoreSelectedRowCellEvent = false;
        private NFRelationCellRowViewModel _SelectedCellRow;
        /// <summary>
        /// Only the tag constructor changes this, so every other cell keeps showing its content.
        /// </summary>
        private bool _ShowCellContent = true;

        /// <summary>
        /// Cell belonging to a relation column view model; it holds one row for the column
        /// definition itself, and RelationRowViewModel stays null.
        /// </summary>
        public NFRelationCellViewModel(NFRelationColumnViewModel RelationColumnViewModel, NFRelationColumn RelationColumn, int ColumnIndex)
        {
            //Befüllung
            this.PreventSelectionEvents = false;
            this.CellRows = new NFCellRowList();

            this.ColumnIndex = ColumnIndex;
            this._RelationColumnViewModel = RelationColumnViewModel;
            // RelationViewModel is taken from the owner, so commands and selection logic work the
            // same way for column cells and row cells.
            this.RelationViewModel = RelationColumnViewModel.RelationViewModel;

            this._CellRows.Add(new NFRelationCellRowViewModel(this, RelationColumn, false, false, false, false, null, false));

            //Commands
            this.AddRelationRowCommand = new DelegateCommand(OnAddRelationRow, CanAddRelationRow);
            this.DeleteRelationRowCommand = new DelegateCommand(OnDeleteRelationRow, CanDeleteRelationRow);
            this.MoveUpCommand = new DelegateCommand(OnMoveUp, CanMoveUp);
            this.MoveDownCommand = new DelegateCommand(OnMoveDown, CanMoveDown);
        }

        /// <summary>
        /// Row cell showing a relation column definition as its single entry; ProjectController is
        /// not resolved here because no link lookup is needed.
        /// </summary>
        public NFRelationCellViewModel(NFRelationRowViewModel RelationRowViewModel, NFRelationColumn RelationColumn, int ColumnIndex)
        {
            //Befüllung
            this.PreventSelectionEvents = false;
            this.CellRows = new NFCellRowList();

            this.ColumnIndex = ColumnIndex;
            this._RelationRowViewModel = RelationRowViewModel;
            this.RelationViewModel = RelationRowViewModel.RelationViewModel;

            this._CellRows.Add(new NFRelationCellRowViewModel(this, RelationColumn, false, false, false, false, null, false));

            //Commands
            this.AddRelationRowCommand = new DelegateCommand(OnAddRelationRow, CanAddRelationRow);
            this.DeleteRelationRowCommand = new DelegateCommand(OnDeleteRelationRow, CanDeleteRelationRow);
            this.MoveUpCommand = new DelegateCommand(OnMoveUp, CanMoveUp);
            this.MoveDownCommand = new DelegateCommand(OnMoveDown, CanMoveDown);
        }

        /// <summary>
        /// Row cell for a structure node. A link node is replaced by its target, which is looked up
        /// first among the nodes the project controller already holds and only then fetched from
        /// the repository; the link node itself is passed along as an extra argument, with the
        /// fourth flag set.
        /// </summary>
        public NFRelationCellViewModel(NFRelationRowViewModel RelationRowViewModel, NFStructureNode StructureNode, int ColumnIndex)
        {
            this.ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();

            //Befüllung
            this.PreventSelectionEvents = false;
            this.CellRows = new NFCellRowList();

            this.ColumnIndex = ColumnIndex;
            this._RelationRowViewModel = RelationRowViewModel;
            this.RelationViewModel = RelationRowViewModel.RelationViewModel;

            if (StructureNode.IsLink)
            {
                NFStructureNode LinkTarget = null;
                NFNode Item = this.ProjectController.FindNode(StructureNode.LinkedToId, false);
                if (Item == null)
                {
                    LinkTarget = this.RelationViewModel.RepositoryService.GetStructureNode(this.RelationViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, RelationRowViewModel.RelationViewModel.MyStructureItemViewModel.Repository.Id, StructureNode.LinkedToId, false, false, true, false, true, true, true, false, true);
                }
                else
                {
                    LinkTarget = Item as NFStructureNode;
                }
                // If the repository returns null, or the found node is not an NFStructureNode so
                // the cast gives null, no row is added and the cell is left with zero rows.
                if (LinkTarget != null)
                {
                    this._CellRows.Add(new NFRelationCellRowViewModel(this, LinkTarget, false, false, false, true, StructureNode, false));
                }
            }
            else
            {
                this._CellRows.Add(new NFRelationCellRowViewModel(this, StructureNode, false, false, false, false, null, false));
            }

            //Commands
            this.AddRelationRowCommand = new DelegateCommand(OnAddRelationRow, CanAddRelationRow);
            this.DeleteRelationRowCommand = new DelegateCommand(OnDeleteRelationRow, CanDeleteRelationRow);
            this.MoveUpCommand = new DelegateCommand(OnMoveUp, CanMoveUp);
            this.MoveDownCommand = new DelegateCommand(OnMoveDown, CanMoveDown);
        }

        /// <summary>
        /// Row cell with one cell row per list item, in input order; an empty list gives an empty
        /// cell. Links are resolved per item in the same two-step way as for structure nodes, and
        /// unresolved links are skipped, so the row count can be lower than ListItems.Count.
        /// </summary>
        public NFRelationCellViewModel(NFRelationRowViewModel RelationRowViewModel, List<NFListItem> ListItems, int ColumnIndex)
        {
            this.ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();

            //Befüllung
            this.PreventSelectionEvents = false;
            this.CellRows = new NFCellRowList();

            this.ColumnIndex = ColumnIndex;
            this._RelationRowViewModel = RelationRowViewModel;
            this.RelationViewModel = RelationRowViewModel.RelationViewModel;

            foreach (NFListItem PossibleChildListItem in ListItems)
            {
                if (PossibleChildListItem.IsLink)
                {
                    NFListItem LinkTarget = null;
                    NFNode Item = this.ProjectController.FindNode(PossibleChildListItem.LinkedToId, false);
                    if (Item == null)
                    {
                        LinkTarget = this.RelationViewModel.RepositoryService.GetListItem(this.RelationViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, RelationRowViewModel.RelationViewModel.MyStructureItemViewModel.Repository.Id, PossibleChildListItem.LinkedToId, false, false, true, true, true, false);
                    }
                    else
                    {
                        LinkTarget = Item as NFListItem;
                    }
                    if (LinkTarget != null)
                    {
                        // List item rows pass true for the first three flags, unlike every other
                        // cell kind; linked rows also set the fourth flag and carry the original
                        // link item.
                        this._CellRows.Add(new NFRelationCellRowViewModel(this, LinkTarget, true, true, true, true, PossibleChildListItem, false));
                    }
                }
                else
                {
                    this._CellRows.Add(new NFRelationCellRowViewModel(this, PossibleChildListItem, true, true, true, false, null, false));
                }
            }

            //Commands
            this.AddRelationRowCommand = new DelegateCommand(OnAddRelationRow, CanAddRelationRow);
            this.DeleteRelationRowCommand = new DelegateCommand(OnDeleteRelationRow, CanDeleteRelationRow);
            this.MoveUpCommand = new DelegateCommand(OnMoveUp, CanMoveUp);
            this.MoveDownCommand = new DelegateCommand(OnMoveDown, CanMoveDown);
        }

        public NFRelationCellViewModel(NFRelationRowViewModel RelationRowViewModel, NFTag Tag, int ColumnIndex)
        {
            //Befüllung
            this.PreventSelectionEvents = false;
            this.CellRows = new NFCellRowList();

            this.ColumnIndex = ColumnIndex;

            // A negative ColumnIndex hides the content: ColumnIndex -1 gives ShowCellContent
            // false, while 0 or any higher index keeps it true.
            if (ColumnIndex >= 0)
            {
                ShowCellContent = true;
            }
            else
            {
                ShowCellContent = false;
            }
            
            this._RelationRowViewModel = RelationRowViewModel;
            this.RelationViewModel = RelationRowViewModel.RelationViewModel;

            this._CellRows.Add(new NFRelationCellRowViewModel(this, Tag, false, false, false, false, null, false));

            //Commands
            this.AddRelationRowCommand = new DelegateCommand(OnAddRelationRow, CanAddRelationRow);
            this.DeleteRelationRowCommand = new DelegateCommand(OnDeleteRelationRow, CanDeleteRelationRow);
            this.MoveUpCommand = new DelegateCommand(OnMoveUp, CanMoveUp);
            this.MoveDownCommand = new DelegateCommand(OnMoveDown, CanMoveDown);
        }

        protected override void Dispose(bool disposing)
        {
            if (!this._Disposed)
            {
            }
            this._Disposed = true;

            base.Dispose(disposing);
        }

        //Properties
        public INFProjectController ProjectController { get; private set; }
        public NFRelationViewModel RelationViewModel { get; private set; }
        public NFRelationColumnViewModel RelationColumnViewModel
        {
            get
            {
                return this._RelationColumnViewModel;
            }
            private set
            {
                this._RelationColumnViewModel = value;
            }
        }
        public NFRelationRowViewModel RelationRowViewModel
        {
            get
            {
                return this._RelationRowViewModel;
            }
            private set
            {
                this._RelationRowViewModel = value;
            }
        }
        /// <summary>
        /// SelectedCellRow maps this index to the relation column whose SortIndex equals
        /// ColumnIndex + 1.
        /// </summary>
        public int ColumnIndex { get; set; }

        public bool ShowCellContent
        {
            get
            {
                return this._ShowCellContent;
            }
            set
            {
                // Notifies only on a real change, so assigning the current value again raises
                // nothing.
                if (value != this._ShowCellContent)
                {
                    this._ShowCellContent = value;
                    this.RaisePropertyChanged("ShowCellContent");
                }
            }
        }

        /// <summary>
        /// Assigning null leaves the cell without rows.
        /// </summary>
        public NFCellRowList CellRows
        {
            get
            {
                return this._CellRows;
            }
            set
            {
                this._CellRows = (NFCellRowList)value;
                this.RaisePropertyChanged("CellRows");
            }
        }

        /// <summary>
        /// When true, SelectedCellRow still saves, stores the new selection and updates
        /// SelectedRelationCell, but skips the selection events, the edit mode reset and the column
        /// selection.
        /// </summary>
        public Boolean PreventSelectionEvents { get; set; }
        public NFRelationCellRowViewModel SelectedCellRow
        {
            get
            {
                return this._SelectedCellRow;
            }
            set
            {
                // Assignments of the current value, or any assignment made while the setter is
                // already running, are dropped entirely: nothing is saved and no notification is
                // raised.
                if (!this._IgnoreSelectedRowCellEvent && value != this._SelectedCellRow)
                {
                    // The guard is set before any save or publish, so assignments that arise from
                    // the calls below are ignored; it is released only at the very end.
                    this._IgnoreSelectedRowCellEvent = true;

                    //Änderung des selektierten Knoten zur Speicherung bekanntgeben
                    this.RelationViewModel.InfrastructureClientService.SaveCurrentAnnotation(true, false, false);

                    //Noch mal gucken ob eine verspätete Änderung noch an den Knoten übertragen wurde, da die Zelle im EditMode war.
                    if (this.RelationViewModel.SelectedRelationCell != null)
                    {
                        if (this.RelationViewModel.SelectedRelationCell.IsEditMode)
                        {
                            // Runs before _SelectedCellRow changes, so the commit and the save
                            // below apply to the node of the old selection and not the new one.
                            this.RelationViewModel.SelectedRelationCell.OnEditCellRow();

                            //Wenn es sich um NFRelationColumn handelt, dann müssen wir die Spaltenauswahl-Liste in den Optionen aktualisieren
                            if (this.RelationViewModel.SelectedRelationCell.Node is NFRelationColumn)
                            {
                                this.RelationViewModel.RefreshRelationColumnListInOptions();
                            }
                        }
                        // Only nodes in Modified or Added state are written back; a node in any
                        // other state is not saved.
                        if (this.RelationViewModel.SelectedRelationCell.Node.State == NFEntityState.Modified || this.RelationViewModel.SelectedRelationCell.Node.State == NFEntityState.Added)
                        {
                            this.RelationViewModel.Save(this.RelationViewModel.SelectedRelationCell.Node);
                        }
                    }

                    this._SelectedCellRow = value;
                    this.RaisePropertyChanged("SelectedCellRow");

                    //Benachrichtung um kompatible Inhalte im letzten Aktivierten Dock in Gestalt einer StructureListSelektion anzuzeigen
                    if (!this.PreventSelectionEvents && value != null)
                    {
                        // Only the three listed domain object types publish an event; any other
                        // type publishes nothing but still goes on to the edit mode reset and the
                        // column selection.
                        switch (this._SelectedCellRow.Node.DomainObjectType)
                        {
                            case (int)NFDomainObjectType.StructureNode:
                                // The cast relies on DomainObjectType agreeing with the node's
                                // runtime class.
                                this.RelationViewModel.EventAggregator.GetEvent<NFStructureNodeSelectedInRelationEvent>().Publish((NFStructureNode)this._SelectedCellRow.Node);
                                break;
                            case (int)NFDomainObjectType.RelationColumn:
                                this.RelationViewModel.EventAggregator.GetEvent<NFRelationColumnSelectedInRelationEvent>().Publish((NFRelationColumn)this._SelectedCellRow.Node);
                                break;
                            case (int)NFDomainObjectType.ListItem:
                                this.RelationViewModel.EventAggregator.GetEvent<NFListItemSelectedInRelationEvent>().Publish((NFListItem)this._SelectedCellRow.Node);
                                break;
                        }

                        //Alle Zellen aus dem Bearbeitungsmodus nehmen
                        foreach (NFRelationRowViewModel Row in this.RelationViewModel.Rows)
                        {
                            // Edit mode is cleared on every cell row of every row cell and then of
                            // every column cell, not only on this cell, so no cell row reached
                            // through Rows or RelationColumns stays in edit mode after a
                            // selection.
                            foreach (NFRelationCellViewModel Cell in Row.RelationCells)
                            {
                                foreach (NFRelationCellRowViewModel Row1 in (NFCellRowList)Cell.CellRows)
                                {
                                    Row1.IsEditMode = false;
                                }
                            }
                        }
                        foreach (NFRelationColumnViewModel Column in this.RelationViewModel.RelationColumns)
                        {
                            foreach (NFRelationCellViewModel Cell in Column.RelationColumnCells)
                            {
                                foreach (NFRelationCellRowViewModel Row in (NFCellRowList)Cell.CellRows)
                                {
                                    Row.IsEditMode = false;
                                }
                            }
                        }

                        //Selektierte RelationSpalte festlegen
                        this.RelationViewModel.SelectedRelationColumn = this.RelationViewModel.RelationColumns.FirstOrDefault(n => n.RelationColumn.SortIndex == (this.ColumnIndex + 1));
                        //Durch diese Zuweisung können wir die Optionenansicht über den zugeordneten Inhalt definieren
                        NFRelationColumnViewModel ActiveColumnViewModel = this.RelationViewModel.RelationColumns.FirstOrDefault(n => n.RelationColumn.SortIndex == (this.ColumnIndex + 1));
                        // ColumnIndex 0 matches the column with SortIndex 1, and ColumnIndex 2
                        // matches the one with SortIndex 3; when no column matches, both
                        // SelectedRelationColumn and ActiveRelationColumn become null.
                        this.RelationViewModel.InfrastructureClientService.ActiveRelationColumn = ActiveColumnViewModel != null ? ActiveColumnViewModel.RelationColumn : null;
                    }

                    //Nach allem den ViewModel globalen SelectedRelationCell setzen
                    if (this._SelectedCellRow != null)
                    {
                        // Only a non-null selection updates the view-wide SelectedRelationCell, so
                        // clearing this cell's selection leaves the previous global selection in
                        // place.
                        this.RelationViewModel.SelectedRelationCell = this._SelectedCellRow;
                    }

                    this._IgnoreSelectedRowCellEvent = false;
                }
            }
        }

        /// <summary>
        /// Returns the same list instance as CellRows, so a change made through either property is
        /// visible through both.
        /// </summary>
        public NFCellRowList CellRowsTyped
        {
            get
            {
                return this._CellRows;
            }
        }

        public int BorderThickness
        {
            get
            {
                // Computed on each read from the relation view model's ShowCellBorders: 1 when
                // borders are shown, otherwise 0; this class raises no change notification for it.
                if (this.RelationViewModel.ShowCellBorders)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        //Commands
        public ICommand AddRelationRowCommand { get; private set; }
        public ICommand DeleteRelationRowCommand { get; private set; }
        public ICommand MoveUpCommand { get; private set; }
        public ICommand MoveDownCommand { get; private set; }

        //Methods
        public void ExpandAll(Boolean Expand)
        {
            // Affects only this cell's own rows; expanding the whole grid needs a call on every
            // cell.
            foreach (NFRelationCellRowViewModel NFCellRowViewModel in this._CellRows)
            {
                NFCellRowViewModel.IsExpanded = Expand;
            }
        }

        //Commands
        public void OnAddRelationRow()
        {
            this.RelationViewModel.AddRelationRow();
        }
        public Boolean CanAddRelationRow()
        {
            // Adding is allowed whenever the structure item is editable, whatever the current
            // selection is.
            if (this.RelationViewModel.MyStructureItemViewModel.IsEditable)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void OnDeleteRelationRow()
        {
            this.RelationViewModel.DeleteRelationRow();
        }
        public Boolean CanDeleteRelationRow()
        {
            // Deletion needs the full chain from the view-wide selection to its cell and row; if
            // any link in that chain is null, the command is disabled.
            if (this.RelationViewModel.SelectedRelationCell != null && this.RelationViewModel.SelectedRelationCell.RelationCellViewModel != null && this.RelationViewModel.SelectedRelationCell.RelationCellViewModel.RelationRowViewModel != null)
            {
                // A row can be deleted only when all of its cells are empty. For a row of three
                // cells where one holds a single cell row, Count 1 > 0 returns false before
                // editability is checked.
                foreach (NFRelationCellViewModel RelationCellViewModel in this.RelationViewModel.SelectedRelationCell.RelationCellViewModel.RelationRowViewModel.RelationCells)
                {
                    if (RelationCellViewModel.CellRows != null && ((NFCellRowList)RelationCellViewModel.CellRows).Count > 0)
                    {
                        return false;
                    }
                }
                if (this.RelationViewModel.MyStructureItemViewModel.IsEditable)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public void OnMoveUp()
        {
            // Up publishes true and OnMoveDown publishes false on the same event, so subscribers
            // tell the direction from the payload alone.
            this.RelationViewModel.EventAggregator.GetEvent<NFMoveListItemUpDownEvent>().Publish(true);
        }
        public Boolean CanMoveUp()
        {
            // Moving is offered only when the selected row's node is an NFListItem; no selection,
            // or any other node type, disables it.
            if (this.SelectedCellRow != null && this.SelectedCellRow.Node is NFListItem)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void OnMoveDown()
        {
            this.RelationViewModel.EventAggregator.GetEvent<NFMoveListItemUpDownEvent>().Publish(false);
        }
        public Boolean CanMoveDown()
        {
            if (this.SelectedCellRow != null && this.SelectedCellRow.Node is NFListItem)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void OnDeleteCell()
        {
            // CanDeleteCell returns true only when a list item row is selected, which is the case
            // in which this publish carries a non-null item.
            this.RelationViewModel.EventAggregator.GetEvent<NFDeleteListItemEvent>().Publish(this.SelectedCellRow.Node as NFListItem);
        }
        public Boolean CanDeleteCell()
        {
            if (this.SelectedCellRow != null && this.SelectedCellRow.Node is NFListItem)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //Util
        public override string ToString()
        {
            return base.ToString();
        }
    }

    /// <summary>
    /// The ObservableCollection base raises collection change notifications whenever rows are added
    /// to or removed from a cell.
    /// </summary>
    public class NFCellRowList : ObservableCollection<NFRelationCellRowViewModel>
    {
        public override String ToString()
        {
            // Gives a short summary for display and debugging; for example, a list of three rows
            // yields "Detail (Count = 3)".
            return "Detail (Count = " + this.Count + ")";
        }
    }
}
