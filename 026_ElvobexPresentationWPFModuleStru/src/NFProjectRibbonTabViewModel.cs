using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.ViewModel;

namespace Elvobex.Presentation.WPF.Module.Structures
{
    /// <summary>
    /// Represents the view model for handling project-specific functionality within the ribbon tab.
    /// </summary>
    /// <remarks>
    /// This class provides the capability to manage and interact with structure nodes and project categories,
    /// due to its foundation in the <see cref="NFViewModel"/>. It exposes properties and methods
    /// specific to project ribbon operations, including selection of structure node categories and enabling
    /// filter-based category changes.
    /// </remarks>
    [Export(typeof(NFProjectRibbonTabViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFProjectRibbonTabViewModel : NFViewModel
    {
        /// <summary>
        /// Indicates whether the object has been disposed.
        /// </summary>
        /// <remarks>
        /// This private field is used internally to track the disposal state of the NFProjectRibbonTabViewModel instance.
        /// It helps prevent resource leaks or invalid operations after the object's Dispose method has been called.
        /// </remarks>
        private bool _Disposed;

        #region Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="NFProjectRibbonTabViewModel"/> class.
        /// </summary>
        public NFProjectRibbonTabViewModel() : base(true)
        {
            // The list is filled here and changed later only by adding or removing the
            // "$$$MULTIPLE" marker at its end.
            StructureNodeCategories = new NFObservableCollection<NFCategory>();

            // Categories are loaded once, from the first accessible engine. First throws if no
            // engine is available, so at least one must exist when this view model is composed.
            foreach (NFCategory category in SystemService.GetCategories(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix))
            {
                // Only node type 3 categories are listed. Names ending in "_SyncCopy" or "_Link",
                // names starting with "_", and "Unknown" in any letter case are excluded.
                if ((category.NodeType == 3) && (!category.CategoryName.EndsWith("_SyncCopy")) &&
                    (!category.CategoryName.EndsWith("_Link")) && (!category.CategoryName.Equals("Unknown", StringComparison.InvariantCultureIgnoreCase)) &&
                    (!category.CategoryName.Equals("_StructureNode_EFileAttachment", StringComparison.InvariantCultureIgnoreCase)) && (!category.CategoryName.StartsWith("_")))
                {
                    StructureNodeCategories.Add(category);
                }
            }

            // The tab stays disabled until a project activation event arrives.
            IsEnabled = false;

            SubscribeToEvents();
        }

        /// <summary>
        /// Releases the event subscriptions of this view model when it is disposed.
        /// </summary>
        /// <param name="disposing">True when called from Dispose; false when called from the finalizer.</param>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    UnsubscribeFromEvents();
                }
            }
            // The flag is set and the base method is called on every call; only the unsubscription
            // is guarded against running twice.
            _Disposed = true;
            base.Dispose(disposing);
        }

        /// Represents the collection of categories used in the project structure view model.
        /// Provides a dynamic collection of structure node categories for use in project structure management or visualization.
        public NFObservableCollection<NFCategory> StructureNodeCategories { get; private set; }

        #region Instance Variables

        /// Stores the currently selected structure node category.
        /// Represents a category from the `NFCategory` class that is associated with the structure node.
        /// This value determines the behavior and context of the structure node within the application.
        /// Changing this value triggers corresponding updates to the structure node and other related properties/views.
        private NFCategory _SelectedNodeCategory;

        /// <summary>
        /// Gets or sets the currently selected category for the structure node in the project view model.
        /// </summary>
        /// <remarks>
        /// This property determines the selected structure node category for the active project structure.
        /// When updated, the category will be applied to all selected structure nodes queued for edit.
        /// It supports the ability to handle grouped updates and skips nodes whose category is prefixed with "$FILE:".
        /// </remarks>
        public NFCategory SelectedNodeCategory
        {
            get
            {
                return _SelectedNodeCategory;
            }
            set
            {
                // Assigning the current value again does nothing, so re-selecting the same
                // category does not reapply it to the nodes.
                if (value != _SelectedNodeCategory)
                {
                    _SelectedNodeCategory = value;
                    RaisePropertyChanged("SelectedNodeCategory");
                    // Changes are applied only when the command manager is not busy, the value is
                    // a real category rather than the "$$$MULTIPLE" marker, and at least one node
                    // is selected. Selecting the marker therefore only updates the displayed value
                    // and records nothing.
                    if (!CommandManager.IsBusy && _SelectedNodeCategory != null && _SelectedNodeCategory.CategoryName != "$$$MULTIPLE" && ActiveProjectStructureViewModel.SelectedNodes.Count > 0)
                    {
                        bool NodeCategoryChanged = false;
                        // The wait cursor is reset only at the end of this block.
                        Mouse.OverrideCursor = Cursors.Wait;
                        foreach (NFTreeNodeViewModel node in ActiveProjectStructureViewModel.SelectedNodes)
                        {
                            // Nodes whose raw category starts with "$FILE:" are left unchanged and
                            // produce no undo action, even when they are part of a mixed
                            // selection.
                            if (!node.GetNode().Category.StartsWith("$FILE:"))
                            {
                                if (node.Category.CategoryName != _SelectedNodeCategory.CategoryName)
                                {
                                    // The edit group is opened lazily on the first node that
                                    // really changes. If every selected node already has the
                                    // target category, or all are "$FILE:" nodes, no group is
                                    // started and no empty undo step is recorded.
                                    if (!NodeCategoryChanged)
                                    {
                                        NodeCategoryChanged = true;
                                        CommandManager.AddEditGroupStart(ActiveProjectStructureViewModel.MyStructureItemViewModel);
                                    }
                                    // The action must be recorded before the node is modified,
                                    // because the old name is read from node.Category. Moving this
                                    // below the assignments would record the new name as the old
                                    // one and break undo.
                                    CommandManager.AddChangeCategoryAction(node.GetNode(), ActiveProjectStructureViewModel.MyStructureItemViewModel, node.Category.CategoryName, _SelectedNodeCategory.CategoryName, node);
                                    // The raw node category is set first, and the view-model
                                    // category is then resolved from the node's full category name
                                    // with node type 3. Reversing these two lines would resolve
                                    // the previous category.
                                    node.GetNode().Category = _SelectedNodeCategory.CategoryName;
                                    node.Category = SystemService.GetCategory(3, node.GetNode().GetFullCategoryName(false));
                                    node.Save(true);
                                    ActiveProjectStructureViewModel.RefreshAllNodesWithId(node);
                                    EventAggregator.GetEvent<NFStructureNodeCategoryChangedEvent>().Publish(node.GetNode() as NFStructureNode);
                                }
                            }
                        }
                        // The group end is added only when a start was added, so starts and ends
                        // stay paired. All changes from one selection then undo as a single step.
                        if (NodeCategoryChanged)
                        {
                            CommandManager.AddEditGroupEnd(ActiveProjectStructureViewModel.MyStructureItemViewModel);
                        }
                        // The properties view is refreshed after every applied selection, even
                        // when no node changed.
                        EventAggregator.GetEvent<NFRefreshPropertiesViewEvent>().Publish(null);
                        Mouse.OverrideCursor = null;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Indicates whether the selection of categories is enabled in the project structure view.
        /// </summary>
        /// <remarks>
        /// This property determines if the selection of categories is active. It depends on multiple conditions,
        /// including the enabled state of the view, the presence of an active project structure view model,
        /// and the editability state of the associated structure item view model.
        /// </remarks>
        public bool CategorySelectionEnabled
        {
            get
            {
                // The stored flag is only one part of the result. The getter also requires
                // IsEnabled, an active structure and an editable structure item. Callers that
                // change IsEnabled or the active structure therefore raise the change notification
                // for this property explicitly. MyStructureItemViewModel must be non-null whenever
                // an active structure is set.
                return _CategorySelectionEnabled && IsEnabled && ActiveProjectStructureViewModel != null && ActiveProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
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
        #region Instance Variables

        /// Indicates whether the selection of the category is enabled in the view model.
        /// This property determines if the user is allowed to change the category-related
        /// settings in the NFProjectRibbonTabViewModel. The selection enabled state can be
        /// updated dynamically based on application-level logic such as active project state,
        /// editability, and other relevant conditions.
        private bool _CategorySelectionEnabled;

        /// <summary>
        /// Holds the project structure view model of the active project.
        /// </summary>
        /// <remarks>
        /// This field stores an instance of <see cref="INFProjectStructureViewModel"/>,
        /// which provides methods and properties associated with the structure of the active project.
        /// </remarks>
        private INFProjectStructureViewModel _ActiveProjectStructureViewModel;

        /// Represents a view model associated with the active project structure.
        /// This view model provides access to and manipulation of data within the active project's structure.
        /// It operates on the currently open, active project, facilitating operations such as node selection,
        /// navigation, and modifications within the context of the active project.
        /// Changes are automatically notified via property-changed events to enable adequate UI updates.
        public INFProjectStructureViewModel ActiveProjectStructureViewModel
        {
            get
            {
                return _ActiveProjectStructureViewModel;
            }
            set
            {
                if (value != _ActiveProjectStructureViewModel)
                {
                    _ActiveProjectStructureViewModel = value;
                    RaisePropertyChanged("ActiveProjectStructureViewModel");
                }

            }
        }
        #endregion
        #endregion

        #region Public Methods

        #region Project Events

        /// <summary>
        /// Handles the event triggered when a project is activated.
        /// </summary>
        /// <param name="StructureItemViewModel">The structure item view model representing the activated project.</param>
        /// <remarks>
        /// This method updates the view model state to reflect the activated project and raises necessary UI-related events.
        /// </remarks>
        private void ProjectActivated(NFStructureItemViewModel StructureItemViewModel)
        {
            // The active structure is read from the infrastructure service, not from the event
            // parameter.
            ActiveProjectStructureViewModel = InfrastructureClientService.ActiveOpenProjectStructureViewModel;
            if (ActiveProjectStructureViewModel != null)
            {
                if (ActiveProjectStructureViewModel.SelectedNodeViewModel != null)
                {
                    // The current selection is replayed so that the category list and the enabled
                    // state match the newly activated project.
                    TreeNodesSelected(new List<NFTreeNodeViewModel>() { ActiveProjectStructureViewModel.SelectedNodeViewModel });
                }
            }
            IsEnabled = true;
            // CategorySelectionEnabled depends on IsEnabled and the active structure, so its
            // binding is notified here after both have changed.
            RaisePropertyChanged("CategorySelectionEnabled");
            // The active structure may already have been notified by its setter; this extra
            // notification is also raised when the reference did not change.
            RaisePropertyChanged("ActiveProjectStructureViewModel");
        }

        /// <summary>
        /// Handles the event triggered when a project is closed.
        /// </summary>
        /// <param name="StructureItemViewModel">The structure item view model representing the closed project.</param>
        /// <remarks>
        /// This method updates the view model state to reflect the closed project and raises necessary UI-related events.
        /// </remarks>
        private void ProjectClosed(NFStructureItemViewModel StructureItemViewModel)
        {
            ActiveProjectStructureViewModel = null;
            IsEnabled = false;
            RaisePropertyChanged("CategorySelectionEnabled");
            RaisePropertyChanged("ActiveProjectStructureViewModel");
        }

        /// <summary>
        /// Handles the event triggered when all projects are closed.
        /// </summary>
        /// <param name="Object">An unused parameter typically passed with the event.</param>
        /// <remarks>
        /// This method updates the view model to reflect that no projects are open and raises necessary UI-related change notifications.
        /// </remarks>
        private void AllProjectsClosed(Object Object)
        {
            ActiveProjectStructureViewModel = null;
            IsEnabled = false;
            RaisePropertyChanged("CategorySelectionEnabled");
            RaisePropertyChanged("ActiveProjectStructureViewModel");
        }
        #endregion

        #region Tree Events

        /// <summary>
        /// Handles the event triggered when tree nodes are selected, updating the view model accordingly.
        /// </summary>
        /// <param name="TreeNodes">An enumerable collection of selected <see cref="NFTreeNodeViewModel"/> objects representing tree nodes.</param>
        /// <remarks>
        /// This method processes the selected tree nodes, determines the active project structure, and updates the state of the view model
        /// to reflect changes, such as category selection enablement, based on the types and properties of the selected nodes.
        /// </remarks>
        private void TreeNodesSelected(IEnumerable<NFTreeNodeViewModel> TreeNodes)
        {
            if (TreeNodes == null)
            {
                return;
            }

            // The cast avoids enumerating the sequence a second time when it is already a list;
            // any other sequence is copied once.
            foreach (NFTreeNodeViewModel Node in TreeNodes as IList<NFTreeNodeViewModel> ?? TreeNodes.ToList())
            {
                if (Node != null)
                {
                    // The active structure is taken from the node itself, which can differ from
                    // the one set by project activation.
                    ActiveProjectStructureViewModel = Node.ProjectStructureViewModel;
                    // Project nodes cannot receive a category. Selection is disabled and the
                    // remaining nodes of the event are not examined.
                    if (Node is NFProjectNodeViewModel)
                    {
                        CategorySelectionEnabled = false;
                        return;
                    }
                    // With exactly one selected node, an event for a different node is ignored, so
                    // an outdated selection event cannot override the current one.
                    if (ActiveProjectStructureViewModel.SelectedNodes.Count == 1)
                    {
                        if (ActiveProjectStructureViewModel.SelectedNodes[0].GetNode().Id != Node.GetNode().Id)
                        {
                            return;
                        }
                    }
                    if (Node is NFStructureNodeNodeViewModel)
                    {
                        if (ActiveProjectStructureViewModel.SelectedNodes.Count > 1)
                        {
                            foreach (NFTreeNodeViewModel StructureNodeViewModel in ActiveProjectStructureViewModel.SelectedNodes)
                            {
                                // Raw category strings are compared against the first selected
                                // node. For example, with three nodes in "A", "A" and "B", the
                                // third node triggers the mixed-selection path.
                                if (StructureNodeViewModel.GetNode().Category != ActiveProjectStructureViewModel.SelectedNodes.First().GetNode().Category)
                                {
                                    // The marker is only ever appended at the end of the list, so
                                    // checking the last entry keeps it from being added twice
                                    // across repeated selection events.
                                    if (StructureNodeCategories.Last().CategoryName != "$$$MULTIPLE")
                                    {
                                        NFCategory MultipleCategory = new NFCategory();
                                        MultipleCategory.NodeType = 3;
                                        MultipleCategory.CategoryName = "$$$MULTIPLE";
                                        MultipleCategory.LocalizedName = Elvobex.Tools.Strings.NFProjectRibbonTabViewModel_TreeNodesSelected__Mehrfachauswahl_;
                                        StructureNodeCategories.Add(MultipleCategory);
                                        StructureNodeCategories.UpdateCollection();
                                    }
                                    // Selecting the marker shows the mixed state in the list.
                                    // Because the setter ignores the marker, this does not change
                                    // any node.
                                    SelectedNodeCategory = StructureNodeCategories.Last();
                                    return;
                                }
                            }
                        }
                        NFStructureNode SelectedStructureNode = (Node as NFStructureNodeNodeViewModel).StructureNode;
                        // Nodes whose raw category starts with "$FILE:" or "_" disable the
                        // selection, matching the prefixes excluded from the list in the
                        // constructor.
                        if (SelectedStructureNode.Category.StartsWith("$FILE:") || SelectedStructureNode.Category.StartsWith("_"))
                        {
                            CategorySelectionEnabled = false;
                            return;
                        }
                        else
                        {
                            // If the node's category is not among the listed categories,
                            // SelectedNodeCategory keeps its previous value while selection is
                            // still enabled below.
                            List<NFCategory> Categories = StructureNodeCategories.Where(n => n.CategoryName == SelectedStructureNode.Category).ToList();
                            if (Categories.Count > 0)
                            {
                                SelectedNodeCategory = Categories[0]; ;
                            }
                            // A uniform selection removes the marker again, so it is never offered
                            // as a choice for a single category.
                            if (StructureNodeCategories.Last().CategoryName == "$$$MULTIPLE")
                            {
                                StructureNodeCategories.RemoveAt(StructureNodeCategories.Count - 1);
                                StructureNodeCategories.UpdateCollection();
                            }
                            CategorySelectionEnabled = true;
                        }
                    }
                }
            }
        }
        #endregion

        #region Change Category Events

        /// <summary>
        /// Handles the event that occurs when a change to the structure node category is triggered.
        /// </summary>
        /// <param name="CategoryName">The name of the new category to be applied to the structure node.</param>
        private void ChangeCategory(string CategoryName)
        {
            // Changes requested through the event go through the property setter, so the same
            // busy, marker and "$FILE:" rules and the same undo grouping apply to them.
            SelectedNodeCategory = SystemService.GetCategory(3, CategoryName);
        }
        #endregion

        /// <summary>
        /// Subscribes to the events associated with the current project's structure and node activities.
        /// </summary>
        /// <remarks>
        /// This method establishes event handlers for project-level actions such as activation, closing,
        /// and node selection, allowing the NFProjectRibbonTabViewModel to react to changes in the project state.
        /// </remarks>
        public override void SubscribeToEvents()
        {
            // All handlers run on the UI thread, which the cursor changes and collection updates
            // in the handlers depend on.
            EventAggregator.GetEvent<NFProjectActivatedEvent>().Subscribe(ProjectActivated, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProjectClosedEvent>().Subscribe(ProjectClosed, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFAllProjectsClosedEvent>().Subscribe(AllProjectsClosed, ThreadOption.UIThread);

            EventAggregator.GetEvent<NFTreeNodesSelectedEvent>().Subscribe(TreeNodesSelected, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFChangeStructureNodeCategoryEvent>().Subscribe(ChangeCategory, ThreadOption.UIThread);
        }

        /// <summary>
        /// Unsubscribes from the event subscriptions that are used for project structure management
        /// in the ViewModel. Ensures that the application no longer listens for events related to
        /// project structure changes or node selections.
        /// </summary>
        /// <remarks>
        /// This method removes the previously added event handlers for the following event types:
        /// - NFProjectActivatedEvent
        /// - NFAllProjectsClosedEvent
        /// - NFTreeNodesSelectedEvent
        /// - NFChangeStructureNodeCategoryEvent
        /// This method should be invoked to properly release resources associated with event subscriptions.
        /// </remarks>
        public override void UnsubscribeFromEvents()
        {
            EventAggregator.GetEvent<NFProjectActivatedEvent>().Unsubscribe(ProjectActivated);
            EventAggregator.GetEvent<NFAllProjectsClosedEvent>().Unsubscribe(AllProjectsClosed);

            EventAggregator.GetEvent<NFTreeNodesSelectedEvent>().Unsubscribe(TreeNodesSelected);
            EventAggregator.GetEvent<NFChangeStructureNodeCategoryEvent>().Unsubscribe(ChangeCategory);
        }

        /// <summary>
        /// Returns a string that represents this view model.
        /// </summary>
        /// <returns>
        /// The string provided by the base view model.
        /// </returns>
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion
    }
}
