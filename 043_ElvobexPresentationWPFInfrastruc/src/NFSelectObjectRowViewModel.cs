/*
 * Row view model for an object-selection list that pairs a node with the selecting parent view
 * model and with flags for clipboard and link origin. The constructor copies the structure item
 * view model from the parent and looks up the row's category through the parent's system service.
 * The category name it uses depends on whether the row is a link.
 */
using System;
using System.ComponentModel;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public sealed class NFSelectObjectRowViewModel : NFViewModelLight
    {
        #region Fields
        private Boolean _Disposed;

        private INFSelectObjectViewModel _ParentViewModel;
        #endregion Fields



        #region Constructors
        /// <summary>
        /// The assignments run before the category lookup because that lookup reads IsLink and
        /// ParentViewModel.
        /// </summary>
        public NFSelectObjectRowViewModel(INFSelectObjectViewModel SelectObjectViewModel, NFNode node, Boolean fromClipboard = false, Boolean AsLink = false, NFNode linkNode = null)
        {

            ParentViewModel = SelectObjectViewModel;
            Node = node;
            MyStructureItemViewModel = SelectObjectViewModel.MyStructureItemViewModel;
            FromClipboard = fromClipboard;
            IsLink = AsLink;
            LinkNode = linkNode;

            // Link rows pass true to GetFullCategoryName and other rows pass false; both lookups
            // use the node's DomainObjectType.
            if (IsLink)
                Category = ParentViewModel.SystemService.GetCategory(node.DomainObjectType, node.GetFullCategoryName(true));
            else
                Category = ParentViewModel.SystemService.GetCategory(node.DomainObjectType, node.GetFullCategoryName(false));
        }
        #endregion Constructors



        #region Events
        #endregion Events



        #region Event Handlers
        #endregion Event Handlers



        #region Methods
        /// <summary>
        /// Guarded by _Disposed, so a repeated call returns at once and skips the base call as
        /// well.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            // exit if already disposed
            if (_Disposed)
                return;

            // no managed/unmanaged resources to dispose right now - this is a placeholder for later on?
            if (disposing)
            {
            }

            // indicate that the instance has been disposed
            _Disposed = true;
            base.Dispose(disposing);
        }
        #endregion Methods



        #region Properties
        public INFSelectObjectViewModel ParentViewModel
        {
            get { return _ParentViewModel; }
            set
            {
                // Change notification is raised only when the reference differs, so assigning the
                // same parent again raises nothing.
                if (value != _ParentViewModel)
                {
                    _ParentViewModel = value;
                    RaisePropertyChanged("ParentViewModel");
                }
            }
        }

        public Boolean FromClipboard { get; set; }
        #endregion Properties

        #region Methods

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion Methods
    }
}
