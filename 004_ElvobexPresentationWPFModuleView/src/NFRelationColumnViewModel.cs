/*
 * Wraps one relation column for the viewer. It keeps the owning viewer model and the column, and
 * looks up the matching category from the system service once, at construction.
 */
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    public sealed class NFRelationColumnViewModel : NFViewModel
    {

        #region Composition

        private bool _disposed;

        #endregion

        #region Constructors
        /// <summary>
        /// RelationColumn must not be null, because its full category name is read here to resolve
        /// Category.
        /// </summary>
        public NFRelationColumnViewModel(NFViewerViewModel ViewerViewModel, NFRelationColumn RelationColumn) : base(true)
        {
            _ViewerViewModel = ViewerViewModel;
            this.RelationColumn = RelationColumn;
            Category = SystemService.GetCategory(7, RelationColumn.GetFullCategoryName(false));
        }

        #endregion

        #region Destructors

        /// <summary>
        /// Calls the inherited UnsubscribeFromEvents only on the first disposing call; base.Dispose
        /// runs every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    UnsubscribeFromEvents();
                }
            }
            _disposed = true;
            base.Dispose(disposing);
        }

        #endregion

        #region Properties
        #region Other Properties
        private NFViewerViewModel _ViewerViewModel;
        public NFViewerViewModel ViewerViewModel
        {
            get { return _ViewerViewModel; }
            private set { _ViewerViewModel = value; }
        }
        public NFRelationColumn RelationColumn { get; private set; }

        #endregion
        #endregion


        #region Override Methods


        public override string ToString()
        {
            return base.ToString();
        }

        #endregion

    }
}
