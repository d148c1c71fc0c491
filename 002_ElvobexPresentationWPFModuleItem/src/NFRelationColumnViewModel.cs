/*
 * Wraps one relation column for the items view, keeping the owning items view model and looking up
 * the column's category when constructed.
 */
namespace Elvobex.Presentation.WPF.Module.Items
{
    using Elvobex.Common;
    using Elvobex.Presentation.WPF.Infrastructure;
    using System;
    using System.Windows.Input;

    public sealed class NFRelationColumnViewModel : NFViewModelLight
    {
        #region Members
        private Boolean _Disposed;
        private NFItemsViewModel _ItemsViewModel;
        #endregion

        #region Construction / Disposal
        #region Constructor
        public NFRelationColumnViewModel(NFItemsViewModel ItemsViewModel, NFRelationColumn RelationColumn)
        {
            _ItemsViewModel = ItemsViewModel;
            this.RelationColumn = RelationColumn;

            // The category is resolved through the items view model's SystemService, keyed by the
            // relation column domain object type as an int and the column's full category name.
            this.Category = _ItemsViewModel.SystemService.GetCategory((int)NFDomainObjectType.RelationColumn, RelationColumn.GetFullCategoryName(false));
        }
        #endregion

        #region Dispose
        protected override void Dispose(Boolean disposing)
        {
            if (_Disposed == false)
            {
            }

            // Marks the instance disposed and then hands over to the base class, which happens on
            // each call, not only the first.
            _Disposed = true;

            base.Dispose(disposing);
        }
        #endregion
        #endregion

        #region Public Properties
        public NFItemsViewModel ItemsViewModel 
        { 
            get
            {
                // Reads the same field the constructor assigns directly, so the property and the
                // field always agree.
                return _ItemsViewModel;
            }
            private set
            {
                _ItemsViewModel = value;
            }
        }

        public NFRelationColumn RelationColumn { get; private set; }

        #endregion

        #region Commands

        public ICommand DeleteRelationColumnCommand { get; private set; }

        #endregion
        #region Methods
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion
    }
}
