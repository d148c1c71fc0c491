/*
 * View model for one column of a relation view. It holds its owning relation view model, the
 * column data and a list of cell view models that starts with a single cell for the given column
 * index. Its delete command hands removal back to the owning view model, and Save writes the
 * column through the owner's repository service. MEF creates a separate instance per import.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Relations {
    [Export(typeof(NFRelationColumnViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class NFRelationColumnViewModel : NFViewModelLight {
        private Boolean _Disposed = false;
        private NFRelationViewModel _RelationViewModel;

        public NFRelationColumnViewModel(NFRelationViewModel RelationViewModel,
                                        NFRelationColumn RelationColumn,
                                        NFCategory Category,
                                        Int32 ColumnIndex) {
            this.RelationViewModel = RelationViewModel;
            this.RelationColumnCells = new List<NFRelationCellViewModel>();
            this.RelationColumn = RelationColumn;
            base.Category = Category;
            // The list starts with exactly one cell, built with this column view model as its
            // parent and the column index passed in.
            this.RelationColumnCells.Add(new NFRelationCellViewModel(this, RelationColumn, ColumnIndex));

            this.DeleteRelationColumnCommand = new DelegateCommand(this.OnDeleteRelationColumn,
                                                                   this.CanDeleteRelationColumn);
        }

        /// <summary>
        /// Only records disposal in _Disposed before the base class releases its resources.
        /// </summary>
        protected override void Dispose(Boolean disposing) {
            this._Disposed = true;
            base.Dispose(disposing);
        }

        public NFRelationViewModel RelationViewModel {
            get { return this._RelationViewModel; }
            private set { this._RelationViewModel = value; }
        }

        public NFRelationColumn RelationColumn { get; private set; }

        public IList<NFRelationCellViewModel> RelationColumnCells { get; private set; }
        public ICommand DeleteRelationColumnCommand { get; private set; }

        private void OnDeleteRelationColumn() {
            this._RelationViewModel.RemoveRelationColumn(this.RelationColumn);
        }

        /// <summary>
        /// Deletion is refused while the active open structure item is read-only, and otherwise
        /// allowed only when the owner holds more than one column, so a relation always keeps at
        /// least one: with a single column this returns false.
        /// </summary>
        private Boolean CanDeleteRelationColumn() {
            if (this._RelationViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.IsReadOnly) {
                return false;
            }
            return this._RelationViewModel.RelationColumns.Count > 1;
        }

        public void Save() {
            // The engine endpoint postfix and repository id come from the owner's structure item
            // view model, so RelationViewModel and its MyStructureItemViewModel must be set before
            // saving.
            this._RelationViewModel.RepositoryService.SaveRelationColumn(
                this.RelationViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                this.RelationViewModel.MyStructureItemViewModel.Repository.Id,
                this.RelationColumn,
                false,
                true,
                true);
        }

        public override String ToString() {
            return base.ToString();
        }
    }
}
