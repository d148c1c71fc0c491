/*
 * Wraps one NFRelationColumn for display under a text editor view model. At construction it looks
 * up the column's category from the system service, by the relation-column domain object type and
 * the column's full category name.
 */
using System.Windows.Input;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    public sealed class NFRelationColumnViewModel : NFViewModel
    {
        #region Fields

        private NFTextEditorViewModel _TextEditorViewModel;
        private bool _Disposed;

        #endregion

        #region Constructors and Destructor

        public NFRelationColumnViewModel(NFTextEditorViewModel TextEditorViewModel, NFRelationColumn RelationColumn) : base(true)
        {
            this.TextEditorViewModel = TextEditorViewModel;
            this.RelationColumn = RelationColumn;
            Category = SystemService.GetCategory((int)NFDomainObjectType.RelationColumn,
                RelationColumn.GetFullCategoryName(false));
        }

        /// <summary>
        /// Events are unsubscribed only on the first call and only when disposing is true. The flag
        /// is set either way, and base.Dispose runs on every call, including repeats.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
                if (disposing)
                {
                    UnsubscribeFromEvents();
                }
            _Disposed = true;
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set only in the constructor; it keeps a reference to the owning editor view model.
        /// </summary>
        public NFTextEditorViewModel TextEditorViewModel
        {
            get => _TextEditorViewModel;
            private set => _TextEditorViewModel = value;
        }

        public NFRelationColumn RelationColumn { get; private set; }

        #endregion

        #region Commands

        public ICommand DeleteRelationColumnCommand { get; private set; }

        #endregion

        #region Publics
       
        /// <summary>
        /// Adds nothing; it returns the base class text unchanged.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        #endregion
    }
}
