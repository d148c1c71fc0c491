/*
 * Drives the dialog for creating new structure nodes. Initialize reads the new-node options from
 * the shared project controller, fills the parent title, the category list and the inherit flag,
 * and resets title and count. OkCommand is enabled only while Title holds non-whitespace text.
 * OnOk writes the user's choices back to the controller, sets NewNodeOk and closes the view, so
 * callers read the results from the controller after the dialog closes. The instance is exported
 * as shared, so Initialize must run before each showing, and the category list is filled only on
 * the first run.
 */
using Microsoft.Practices.Prism.Commands;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;

namespace Elvobex.Presentation.WPF.Module.Structures
{
    ///<summary>
    ///ViewModel for NFNewStructureNodeView.xaml.
    ///</summary>
    [Export(typeof(NFNewStructureNodeViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFNewStructureNodeViewModel : NFViewModel
    {
        #region private variables

        /// <summary>
        /// Makes repeated Dispose calls unsubscribe only once; base.Dispose still runs on every
        /// call.
        /// </summary>
        private bool _Disposed = false;

        private string _ParentTitle = "";

        private string _Title = "";

        private bool _InheritRelationColumns = false;
        /// <summary>
        /// Starts true; Initialize sets it false in the E2A and EIP integration contexts to lock
        /// the inherit choice.
        /// </summary>
        private bool _InheritRelationColumnsEnabled = true;

        private bool _CanInheritRelationColumns = false;

        private NFCategory _SelectedNodeCategory = null;

        /// <summary>
        /// Number of nodes to create; Initialize resets it to 1 on each showing.
        /// </summary>
        private int _Count = 1;

        private bool _CategorySelectionEnabled = false;

        #endregion //private variables

        #region constructor

        ///<summary>
        ///Constructor.
        ///</summary>
        public NFNewStructureNodeViewModel()
            : base(true)
        {
            StructureNodeCategories = new NFObservableCollection<NFCategory>();

            // CanOk is re-queried whenever the Title setter raises CanExecuteChanged.
            OkCommand = new DelegateCommand(OnOk, CanOk);
        }

        #endregion //constructor

        #region event

        #endregion //event

        #region dispose

        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    UnsubscribeFromEvents();
                }
            }
            _Disposed = true;

            base.Dispose(disposing);
        }

        #endregion //dispose

        #region MEF import

        #region Controllers

        /// <summary>
        /// Satisfied by MEF; Initialize and OnOk both dereference it, so composition must finish
        /// before either runs.
        /// </summary>
        [Import]
        public INFProjectController ProjectController { get; set; }

        #endregion //Controllers

        #endregion //MEF import

        #region public properties

        /// <summary>
        /// Assigned by the caller; Initialize may call SetTitle and OnOk calls Close, so it must be
        /// set before either runs.
        /// </summary>
        public INFNewStructureNodeView View { get; set; }

        public string ParentTitle
        {
            get
            {
                return _ParentTitle;
            }
            set
            {
                if (_ParentTitle != value)
                {
                    _ParentTitle = value;
                    RaisePropertyChanged("ParentTitle");
                }
            }
        }

        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                if (_Title != value)
                {
                    _Title = value;
                    // The OK button's enabled state depends on Title, so the command is told to
                    // re-check after each change.
                    RaisePropertyChanged("Title");

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public bool InheritRelationColumns
        {
            get
            {
                return _InheritRelationColumns;
            }
            set
            {
                if (_InheritRelationColumns != value)
                {
                    _InheritRelationColumns = value;
                    RaisePropertyChanged("InheritRelationColumns");
                }
            }
        }

        public bool CanInheritRelationColumns
        {
            get
            {
                return _CanInheritRelationColumns;
            }
            set
            {
                if (_CanInheritRelationColumns != value)
                {
                    _CanInheritRelationColumns = value;
                    RaisePropertyChanged("CanInheritRelationColumns");
                }
            }
        }

        public bool InheritRelationColumnsEnabled
        {
            get
            {
                return _InheritRelationColumnsEnabled;
            }
            set
            {
                if (_InheritRelationColumnsEnabled != value)
                {
                    _InheritRelationColumnsEnabled = value;
                    RaisePropertyChanged("InheritRelationColumnsEnabled");
                }
            }
        }

        public int Count
        {
            get
            {
                return _Count;
            }
            set
            {
                if (_Count != value)
                {
                    _Count = value;
                    RaisePropertyChanged("Count");
                }
            }
        }

        public NFObservableCollection<NFCategory> StructureNodeCategories { get; private set; }

        public NFCategory SelectedNodeCategory
        {
            get
            {
                return _SelectedNodeCategory;
            }
            set
            {
                if (value != _SelectedNodeCategory)
                {
                    _SelectedNodeCategory = value;
                    RaisePropertyChanged("SelectedNodeCategory");
                }
            }
        }

        public bool CategorySelectionEnabled
        {
            get
            {
                return _CategorySelectionEnabled;
            }
            set
            {
                if (value != _CategorySelectionEnabled)
                {
                    _CategorySelectionEnabled = value;
                    RaisePropertyChanged("CategorySelectionEnabled");
                }
            }
        }

        public ICommand OkCommand { get; private set; }

        #endregion //public properties

        #region private methods

        #endregion //private methods

        #region public methods

        public void Initialize()
        {
            // The wait cursor covers the controller and service calls below and is cleared at the
            // end of the method.
            Mouse.OverrideCursor = Cursors.Wait;

            // Cleared first, so closing the dialog without OK leaves the controller reporting no
            // new node.
            ProjectController.NewNodeOk = false;
            CanInheritRelationColumns = ProjectController.NewNodeCanInheritRelationColumns;
            CategorySelectionEnabled = ProjectController.NewNodeCategorySelectionEnabled;

            if (!string.IsNullOrWhiteSpace(ProjectController.NewNodeWindowTitle))
            {
                View.SetTitle(ProjectController.NewNodeWindowTitle);
            }

            // For a sub node, the selected node becomes the parent; otherwise the new node is a
            // sibling, so the selected node's parent is shown. With no selection, or with a
            // sibling that has no parent, ParentTitle keeps its previous value.
            if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel != null)
            {
                if (ProjectController.NewNodeAsSubNode)
                {
                    ParentTitle = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().Title;
                }
                else if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.Parent != null)
                {
                    ParentTitle = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.Parent.GetNode().Title;
                }
            }

            // An empty title disables OK through the Title setter until the user types one.
            Title = "";
            Count = 1;

            // Loads the saved inherit flag, default true; the integration check below can still
            // override it.
            GetSettings();

            // Only an empty list is filled, so with the shared instance the categories load once
            // and the earlier selection is kept.
            if (StructureNodeCategories.Count == 0)
            {
                // Keeps structure-node categories only, and drops names ending in _SyncCopy or
                // _Link, "Unknown" in any case, and any name starting with an underscore.
                var list = (from n in SystemService.GetCategories(InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix)
                            where
                            n.NodeType == (int)NFDomainObjectType.StructureNode &&
                            !n.CategoryName.EndsWith("_SyncCopy") &&
                            !n.CategoryName.EndsWith("_Link") &&
                            !n.CategoryName.Equals("Unknown", StringComparison.InvariantCultureIgnoreCase) &&
                            !n.CategoryName.Equals("_StructureNode_EFileAttachment", StringComparison.InvariantCultureIgnoreCase) &&
                            !n.CategoryName.StartsWith("_")
                            select n);

                foreach (var n in list)
                {
                    StructureNodeCategories.Add(n);
                }

                if (SelectedNodeCategory == null)
                {
                    // Falls back to null when there is no "StructureNode_Standard" category; OnOk
                    // then hands on no category and the node manager uses the standard one.
                    SelectedNodeCategory = StructureNodeCategories.FirstOrDefault(n => { return n.CategoryName == "StructureNode_Standard"; });
                }
            }

            // In these integration contexts inheriting is forced on and the checkbox is disabled,
            // whatever the saved setting says.
            if (NFIntegrationContext.E2A || NFIntegrationContext.EIP)
            {
                InheritRelationColumns = true;
                InheritRelationColumnsEnabled = false;
            }

            Mouse.OverrideCursor = null;
        }

        #region commands

        /// <summary>
        /// Copies the dialog state into the controller before closing; for example, a title of "
        /// Plan A " is stored as "Plan A", and with no category selected a null category name is
        /// passed on.
        /// </summary>
        public void OnOk()
        {
            ProjectController.NewNodeOk = true;
            ProjectController.NewNodeTitle = Title.Trim();
            ProjectController.NewNodeInheritsRelationColumns = InheritRelationColumns;
            ProjectController.NewNodeCategory = SelectedNodeCategory?.CategoryName;
            ProjectController.NewNodeCount = Count;

            View.Close();
        }

        /// <summary>
        /// Whitespace-only titles count as empty, so "   " keeps OK disabled.
        /// </summary>
        public bool CanOk()
        {
            return !string.IsNullOrWhiteSpace(Title);
        }

        #endregion //commands

        #region settings

        public override void GetSettings()
        {
            // Reads the persisted flag, with true when no setting exists.
            InheritRelationColumns = SystemService.GetBoolSetting("InheritRelationColumns", true);
        }

        /// <summary>
        /// Stores the flag under the same key that GetSettings reads.
        /// </summary>
        public override void SaveSettings()
        {
            SystemService.SaveSetting("InheritRelationColumns", InheritRelationColumns);
        }

        #endregion //settings

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion //public methods
    }
}
