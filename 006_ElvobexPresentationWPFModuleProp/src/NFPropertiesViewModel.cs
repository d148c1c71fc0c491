/*
 * Drives a properties pane that shows and edits whatever the user selects: a repository, one or
 * more projects, structure nodes or list items, plus the first attachment of a single selected
 * node or item. Selection events from the Prism event aggregator reach handlers that call Clear,
 * refill the three observable lists and set the Show flags and Header that the view binds to.
 * Edits go back through SetTag1 to SetTag6, SetRelationColumn, Save and the repository write-back
 * inside Clear. Docking and show-properties events stay subscribed for the object's whole
 * lifetime, but selection events are subscribed only while the pane is visible, and ViewVisible,
 * DockingConfigLoaded and DockingPaneClosed keep the two in step. The tag lists and
 * RelationColumnItems are static and shared by every instance, and the label column width and
 * extended-view flag round-trip through SystemService settings.
 */
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Properties
{
    /// <summary>
    /// Exported through MEF with CreationPolicy.Shared, so every import from the same container
    /// receives this one instance and its subscriptions and lists.
    /// </summary>
    [Export(typeof(NFPropertiesViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFPropertiesViewModel : NFViewModel, INFShutDownSubscriber, INFAllProjectsClosedSubscriber
    {
        #region Dispose
        /// <summary>
        /// Guards the cleanup in Dispose so that settings are saved and events unsubscribed at most
        /// once, even if Dispose is called repeatedly.
        /// </summary>
        private bool _Disposed;

        /// <summary>
        /// On the first call this saves settings, removes the three lifetime subscriptions made in
        /// the constructor, then removes the visibility-dependent ones through
        /// UnsubscribeFromEvents. Later calls skip all of that but still forward to the base
        /// implementation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_Disposed == false)
            {
                // Dispose managed resources
                SaveSettings();
                // These three handlers are subscribed in the constructor and never removed by
                // UnsubscribeFromEvents, so this is the only place they are released; leaving them
                // would keep the event aggregator calling into a disposed instance.
                EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Unsubscribe(DockingConfigLoaded);
                EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Unsubscribe(DockingPaneClosed);
                EventAggregator.GetEvent<NFShowPropertiesDialogEvent>().Unsubscribe(ShowProperties);
                UnsubscribeFromEvents();
            }
            _Disposed = true;

            // Call base class implementation.
            base.Dispose(disposing);
        }
        #endregion // Dispose

        #region UI-Bindung
        /// <summary>
        /// Assigned from outside after construction; nearly every handler returns early while it is
        /// null, so events that arrive before the view exists are ignored. The ViewVisible getter
        /// and setter call View.Hidden() directly and need View to be set.
        /// </summary>
        public INFPropertiesView View { get; set; }

        /// <summary>
        /// Visibility of the pane as a two-way binding: the getter is the inverse of View.Hidden().
        /// The setter acts only when the request differs from the current state, which is exactly
        /// when View.Hidden() equals the new value: hidden (true) with value true shows the pane,
        /// visible (false) with value false hides it. Any other combination leaves everything
        /// untouched and raises no notification.
        /// </summary>
        public bool ViewVisible
        {
            get
            {
                return View.Hidden() == false;
            }
            set
            {
                if (View.Hidden() == value)
                {
                    if (value == true)
                    {
                        // Clears first so the previous content does not flash up, and subscribes
                        // only after Show, because SubscribeToEvents records View.Hidden() in
                        // LoadedModulesAndVisibility and would otherwise store false.
                        Clear();
                        View.Show();
                        SubscribeToEvents();
                        // While hidden the pane was unsubscribed and missed every selection event,
                        // so the current selection is pulled from the active structure item view
                        // model instead of waiting for the next event.
                        if (InfrastructureClientService.ActiveOpenStructureItemViewModel != null)
                        {
                            ProjectActivated(InfrastructureClientService.ActiveOpenStructureItemViewModel);
                        }
                    }
                    else
                    {
                        // Hiding clears the content and drops the selection subscriptions before
                        // the view is hidden; UnsubscribeFromEvents marks the module invisible
                        // whether or not it was subscribed.
                        Clear();
                        UnsubscribeFromEvents();
                        View.Hide();
                    }
                    // Raised only after a real change, once the view and subscriptions already
                    // match the new value.
                    RaisePropertyChanged("ViewVisible");
                }
            }
        }
        #endregion // UI-Bindung

        #region Properties
        /// <summary>
        /// Resolved once in the constructor; the SetTag methods use it to collect the loaded sync
        /// copies that must be refreshed alongside a saved list item.
        /// </summary>
        public INFProjectController ProjectController { get; private set; }
        #endregion // Properties

        #region Constructor
        /// <summary>
        /// Only the lifetime events (docking layout loaded, pane closed, show-properties request)
        /// are subscribed here, each marshalled to the UI thread. The selection events are left to
        /// SubscribeToEvents once the pane turns out to be visible. GetSettings runs last; View is
        /// still null then, so the Refresh triggered by setting ShowExtendedView returns at once.
        /// </summary>
        public NFPropertiesViewModel()
            : base(true)
        {
            // The flag starts false; each selection handler sets it true for the duration of its
            // work and false again at the end.
            Initializing = false;

            // Abrufen des Projektreiters
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();

            // Eventsubscribe
            EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Subscribe(DockingConfigLoaded, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Subscribe(DockingPaneClosed, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFShowPropertiesDialogEvent>().Subscribe(ShowProperties, ThreadOption.UIThread);

            // Einstellungen laden
            GetSettings();
        }
        #endregion // Constructor

        #region Fields
        readonly Object _LockObject = new Object();

        /// <summary>
        /// The default of 200.0 matches the fallback passed to GetDoubleSetting, so the width is
        /// the same whether or not a stored setting exists.
        /// </summary>
        private double _LabelColumnWidth = 200.0;

        /// <summary>
        /// Starts empty and is reset to empty by Clear, so an empty header means that nothing is
        /// being shown.
        /// </summary>
        private string _Header = "";
        #endregion // Fields

        #region Bindable Properties - Allgemein
        /// <summary>
        /// Plain auto-property without change notification; set to true while a selection handler
        /// rebuilds the lists and back to false when it finishes, including nested calls such as
        /// ListItemSelected calling ItemRowsSelected.
        /// </summary>
        public bool Initializing { get; set; }

        /// <summary>
        /// Width of the label column, saved under PropertiesViewLabelColumnWidth by SaveSettings.
        /// </summary>
        public double LabelColumnWidth
        {
            get { return _LabelColumnWidth; }
            set
            {
                // Compares with a tolerance of 0.00001 so that tiny floating-point differences
                // from layout do not raise notifications: going from 200.0 to 200.000001 changes
                // nothing, while 200.0 to 200.5 stores and notifies.
                if (Math.Abs(_LabelColumnWidth - value) > 0.00001)
                {
                    _LabelColumnWidth = value;
                    RaisePropertyChanged("LabelColumnWidth");
                }
            }
        }

        /// <summary>
        /// Title above the pane; the selection handlers switch it between the single and multiple
        /// variants of a resource string depending on list counts.
        /// </summary>
        public string Header
        {
            get { return _Header; }
            set
            {
                // String inequality is an ordinal comparison, so only a real text change raises
                // PropertyChanged.
                if (_Header != value)
                {
                    _Header = value;
                    RaisePropertyChanged("Header");
                }
            }
        }

        private bool _ShowHeader;
        /// <summary>
        /// Controls the header row; Clear sets it false and each handler that fills a section sets
        /// it true again.
        /// </summary>
        public bool ShowHeader
        {
            get { return _ShowHeader; }
            set
            {
                if (_ShowHeader != value)
                {
                    _ShowHeader = value;
                    RaisePropertyChanged("ShowHeader");
                }
            }
        }

        #endregion // Bindable Properties - Allgemein

        #region Bindable Properties - Repository
        private bool _ShowRepositoryProperties;
        /// <summary>
        /// One of the section flags the view binds to; Clear resets every section flag to false,
        /// and only ShowProperties sets this one to true, for a repository.
        /// </summary>
        public bool ShowRepositoryProperties
        {
            get { return _ShowRepositoryProperties; }
            set
            {
                if (_ShowRepositoryProperties != value)
                {
                    _ShowRepositoryProperties = value;
                    RaisePropertyChanged("ShowRepositoryProperties");
                }
            }
        }

        private NFRepository _Repository;
        /// <summary>
        /// The repository currently displayed. While it is set, Refresh re-displays it first, and
        /// Clear writes its changes back through SystemService if its State is Modified before
        /// setting it to null.
        /// </summary>
        public NFRepository Repository
        {
            get
            {
                return _Repository;
            }
            set
            {
                // Uses the != operator of NFRepository, so whether equal-but-distinct objects
                // suppress the notification depends on that type.
                if (_Repository != value)
                {
                    _Repository = value;
                    RaisePropertyChanged("Repository");
                }
            }
        }

        #endregion // Bindable Properties - Repository

        #region Bindable Properties - Project
        private bool _ShowProjectProperties;
        /// <summary>
        /// Set by ShowProperties, TreeNodesSelected, TreeNodesUnSelected and ProjectNodeSelected;
        /// once any project is in ProjectList the tree handlers force this on and the structure
        /// node section off.
        /// </summary>
        public bool ShowProjectProperties
        {
            get { return _ShowProjectProperties; }
            set
            {
                if (_ShowProjectProperties != value)
                {
                    _ShowProjectProperties = value;
                    RaisePropertyChanged("ShowProjectProperties");
                }
            }
        }

        /// <summary>
        /// Projects shown in the pane. The collection object itself never changes, only its
        /// contents, so bindings stay attached; Save acts only when it holds exactly one entry.
        /// </summary>
        private readonly NFObservableCollection<NFProject> _ProjectList = new NFObservableCollection<NFProject>();
        public NFObservableCollection<NFProject> ProjectList
        {
            get { return _ProjectList; }
        }
        #endregion // Bindable Properties - Project

        #region Bindable Properties - StructureNode
        private bool _ShowStructureNodeProperties;
        /// <summary>
        /// Set when structure nodes are selected; the tree handlers switch it off again as soon as
        /// a project is also part of the selection, because projects take precedence.
        /// </summary>
        public bool ShowStructureNodeProperties
        {
            get { return _ShowStructureNodeProperties; }
            set
            {
                if (_ShowStructureNodeProperties != value)
                {
                    _ShowStructureNodeProperties = value;
                    RaisePropertyChanged("ShowStructureNodeProperties");
                }
            }
        }

        /// <summary>
        /// Structure nodes shown in the pane. TreeNodesSelected adds to it without clearing, so
        /// successive events build up a multi-selection, deduplicated by Id; when LicenseManager6
        /// is true only the first node is ever added.
        /// </summary>
        private readonly NFObservableCollection<NFStructureNode> _StructureNodeList = new NFObservableCollection<NFStructureNode>();
        public NFObservableCollection<NFStructureNode> StructureNodeList
        {
            get { return _StructureNodeList; }
        }

        private NFStructureNode _SingleStructureNode;
        /// <summary>
        /// Last structure node passed through TreeNodesSelected; Clear leaves it unchanged, so it
        /// can still refer to a node after the structure node list has been emptied.
        /// </summary>
        public NFStructureNode SingleStructureNode
        {
            get { return _SingleStructureNode; }
            set
            {
                if (_SingleStructureNode != value)
                {
                    _SingleStructureNode = value;
                    RaisePropertyChanged("SingleStructureNode");
                }
            }
        }
        #endregion // Bindable Properties - StructureNode

        #region Bindable Properties - ListItem
        private bool _ShowListItemProperties;
        /// <summary>
        /// Set by ItemRowsSelected whenever at least one row reaches the handler;
        /// ItemRowsUnSelected leaves it as it is and relies on Clear to hide the section once no
        /// rows remain.
        /// </summary>
        public bool ShowListItemProperties
        {
            get { return _ShowListItemProperties; }
            set
            {
                if (_ShowListItemProperties != value)
                {
                    _ShowListItemProperties = value;
                    RaisePropertyChanged("ShowListItemProperties");
                }
            }
        }

        /// <summary>
        /// List items shown in the pane and the targets of SetTag1 to SetTag6 and
        /// SetRelationColumn. Additions are deduplicated by Id, and when LicenseManager6 is true
        /// only the first item is kept.
        /// </summary>
        private readonly NFObservableCollection<NFListItem> _ListItemList = new NFObservableCollection<NFListItem>();
        public NFObservableCollection<NFListItem> ListItemList
        {
            get { return _ListItemList; }
        }
        #endregion // Bindable Properties - ListItem

        #region Bindable Properties - Attachment
        private bool _ShowAttachmentProperties;
        /// <summary>
        /// Shown only when exactly one structure node or list item with at least one attachment is
        /// selected; only the first attachment is displayed.
        /// </summary>
        public bool ShowAttachmentProperties
        {
            get { return _ShowAttachmentProperties; }
            set
            {
                if (_ShowAttachmentProperties != value)
                {
                    _ShowAttachmentProperties = value;
                    RaisePropertyChanged("ShowAttachmentProperties");
                }
            }
        }

        private NFAttachment _Attachment;
        /// <summary>
        /// The displayed attachment; every handler assigns it right before PrepareAttachment fills
        /// its display fields, and Clear sets it back to null.
        /// </summary>
        public NFAttachment Attachment
        {
            get
            {
                return _Attachment;
            }
            set
            {
                if (_Attachment != value)
                {
                    _Attachment = value;
                    RaisePropertyChanged("Attachment");
                }
            }
        }
        #endregion // Bindable Properties - Attachment

        #region Bindable Properties - ExtendedView
        private bool _ShowExtendedView;
        /// <summary>
        /// Restored by GetSettings and saved by SaveSettings under ShowExtendedPropertiesView.
        /// </summary>
        public bool ShowExtendedView
        {
            get { return _ShowExtendedView; }
            set
            {
                if (_ShowExtendedView != value)
                {
                    _ShowExtendedView = value;
                    RaisePropertyChanged("ShowExtendedView");
                    // Rebuilds the pane from its current content so the view can switch layouts;
                    // during construction View is still null and Refresh does nothing.
                    Refresh();
                }
            }
        }
        #endregion // Bindable Properties - ExtendedView

        #region INFViewModel Members - ohne Interface, werden bei der entsprechenden implementierten Klasse aufgerufen
        public void Initialize()
        {
        }

        /// <summary>
        /// Clear also writes a modified repository back before the view closes.
        /// </summary>
        public void PrepareCloseView()
        {
            Clear();
        }
        #endregion // INFViewModel Members - ohne Interface, werden bei der entsprechenden implementierten Klasse aufgerufen

        #region INFPropertiesViewModel Members
        /// <summary>
        /// Hands out the service's category collections directly, so the view and the service work
        /// on the same collection.
        /// </summary>
        public NFObservableCollection<NFNameCategoryItem> GetStructureNodeCategories()
        {
            return InfrastructureClientService.StructureNodeCategories;
        }

        public NFObservableCollection<NFNameCategoryItem> GetListItemCategories()
        {
            return InfrastructureClientService.ListItemCategories;
        }

        /// <summary>
        /// These lists are static, so every instance shares them. RelationColumnItems is filled when
        /// projects are selected and is emptied when a new project selection or a root list entry
        /// is selected.
        /// </summary>
        // The odd tag lists come from the current tag configuration; the view reads all six as static members.
        public static List<NFTagItem> Tag1Items => ServiceLocator.Current.GetInstance<INFInfrastructureClientService>().CurrentTagConfiguration.Tag1Items.ToList();
        /// <summary>
        /// Each read resolves the service again and takes a new ToList snapshot, so a changed tag
        /// configuration appears on the next read while a list already handed out stays as it was.
        /// </summary>
        public static List<NFTagItem> Tag3Items => ServiceLocator.Current.GetInstance<INFInfrastructureClientService>().CurrentTagConfiguration.Tag3Items.ToList();
        public static List<NFTagItem> Tag5Items => ServiceLocator.Current.GetInstance<INFInfrastructureClientService>().CurrentTagConfiguration.Tag5Items.ToList();
        /// <summary>
        /// Unlike the odd-numbered lists, the even ones are mutable static fields created empty
        /// once per process and shared by all instances; the static getters below return these very
        /// list objects.
        /// </summary>
        public static List<NFTagItem> Tag2Items = new List<NFTagItem>();
        public static List<NFTagItem> Tag4Items = new List<NFTagItem>();
        public static List<NFTagItem> Tag6Items = new List<NFTagItem>();
        /// <summary>
        /// Holds one entry per relation column, each wrapping a NFRelationColumnViewModel owned by
        /// this instance; SetRelationColumn receives one of these entries as its target.
        /// </summary>
        public static List<NFRelationColumnGuidViewModelItem>  RelationColumnItems = new List<NFRelationColumnGuidViewModelItem>();



        /// <summary>
        /// Returns the shared static list itself rather than a copy, so a caller that changes it
        /// changes it for every reader.
        /// </summary>
        public static List<NFTagItem> GetTag2Items()
        {
            return Tag2Items;
        }
        public static List<NFTagItem> GetTag4Items()
        {
            return Tag4Items;
        }
        public static List<NFTagItem> GetTag6Items()
        {
            return Tag6Items;
        }
        public static List<NFRelationColumnGuidViewModelItem> GetRelationColumnItems()
        {
            return RelationColumnItems;
        }

        /// <summary>
        /// Same content as the static Tag1Items but read through this instance's
        /// InfrastructureClientService; each call builds a new list.
        /// </summary>
        public List<NFTagItem> GetTag1Items()
        {
            return InfrastructureClientService.CurrentTagConfiguration.Tag1Items.ToList();
        }

        public List<NFTagItem> GetTag3Items()
        {
            return InfrastructureClientService.CurrentTagConfiguration.Tag3Items.ToList();
        }

        public List<NFTagItem> GetTag5Items()
        {
            return InfrastructureClientService.CurrentTagConfiguration.Tag5Items.ToList();
        }

        /// <summary>
        /// Passes the service's dictionary straight through to the caller.
        /// </summary>
        public Dictionary<int, string> GetAttachmentTargetTypes()
        {
            return InfrastructureClientService.AttachmentTargetTypes;
        }

        /// <summary>
        /// Invoked through the ShutDownSubscribers registry that SubscribeToEvents joins. Clear
        /// runs first so a pending repository change is written before the settings are saved.
        /// </summary>
        public void ShutDown()
        {
            Clear();
            SaveSettings();
        }

        /// <summary>
        /// Called through the AllProjectsClosedSubscribers registry; once nothing is open, the pane
        /// is emptied, including its flags and header.
        /// </summary>
        public void AllProjectsClosed()
        {
            Clear();
        }
        /// <summary>
        /// Moves every selected list item into the relation column of the chosen entry. Items
        /// without a parent column, or already in the target, are skipped. Each moved item is
        /// detached from its old column, appended to the target, marked Modified and saved one by
        /// one; the undo move action is recorded only when that save returns Ok. If the save fails,
        /// the in-memory move and Modified state stay but no undo entry is recorded.
        /// </summary>
        public void SetRelationColumn(NFRelationColumnGuidViewModelItem RelationColumnGuidViewModelItem)
        {
            var SaveSuccessful = false;
            var TargetRelationColumn = RelationColumnGuidViewModelItem.RelationColumnViewModel.RelationColumn;
            foreach (NFListItem TargetListItem in ListItemList)
            {
                var SourceRelationColumn = TargetListItem.GetParentRelationColumn();
                if (SourceRelationColumn != null)
                {
                    // Equals stops an item that already sits in the target column from being
                    // removed and added again.
                    if (SourceRelationColumn != null && TargetRelationColumn != null && !SourceRelationColumn.Equals(TargetRelationColumn))
                    {
                        SourceRelationColumn.RemoveListItem(TargetListItem);
                        TargetRelationColumn.AddListItem(TargetListItem, -1, true);
                        // Places the moved item after the target's existing entries: a column
                        // holding 3 items has 4 after AddListItem, so SortIndex becomes 4.
                        TargetListItem.SortIndex = TargetRelationColumn.ListItems.Count;
                        TargetListItem.State = NFEntityState.Modified;
                        // Verweis auf der Datenbank abspeichern
                        if (RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, TargetListItem, true, null) == NFSaveResult.Ok)
                        {
                            CommandManager.AddMoveAction(TargetListItem, MyStructureItemViewModel, MyStructureItemViewModel, (NFNode)SourceRelationColumn, (NFNode)TargetRelationColumn, -1, -1);
                            SaveSuccessful = true;
                        }
                    }
                }
            }

            // At least one save succeeded, so ListItemList is not empty and index 0 is valid; the
            // first item becomes the selected one and the relation view of its structure node is
            // refreshed.
            if (SaveSuccessful == true)
            {
                InfrastructureClientService.SelectListItemGuid = ListItemList[0].Id;
                EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(ListItemList[0].GetParentStructureNode());
                EventAggregator.GetEvent<NFRelationTableContentModifiedEvent>().Publish(null);
            }
        }

        /// <summary>
        /// Writes the first property tag, the tag named $NF_Property1, onto every selected list
        /// item. An Id equal to Guid.Empty deletes the tag; otherwise an existing tag is updated
        /// and a missing one is created. Deleted tags are collected and removed in one DeleteTags
        /// call after the loop, whereas updated and created tags are saved per item together with
        /// the sync copies returned by RefreshLoadedSyncCopies.
        /// </summary>
        public void SetTag1(NFTagItem TagItem)
        {
            var DeleteTagsList = new List<Guid>();
            foreach (NFListItem ListItem in ListItemList)
            {
                var Tag = ListItem.Tags.FirstOrDefault(T => T.Name == "$NF_Property1");
                // Deletion only takes the tag off the item in memory and records its Id; the item
                // itself is not saved here, the batch DeleteTags call below handles persistence.
                if (TagItem.Id == Guid.Empty)
                {
                    // Löschen
                    if (Tag != null)
                    {
                        DeleteTagsList.Add(Tag.Id);
                        ListItem.RemoveTag(Tag);
                    }
                }
                else if (Tag != null)
                {
                    // The comparison is culture-invariant and case-sensitive, so an item already
                    // showing the same text is neither modified nor saved again, while a change of
                    // case alone counts as different.
                    if (Tag.ValueString.Equals(TagItem.Text, StringComparison.InvariantCulture) == false)
                    {
                        // The context is refreshed from the current tag configuration on every
                        // update, so a renamed column header is picked up the next time the value
                        // changes.
                        Tag.Context = InfrastructureClientService.CurrentTagConfiguration.Tag1ColumnHeader;
                        Tag.ValueString = TagItem.Text;
                        Tag.SortIndex = TagItem.SortIndex;
                        Tag.Modified();
                        // The nodes returned here are passed to SaveListItem so loaded copies of
                        // the item are updated in the same save.
                        var NodesToUpdate = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, (NFNode)ListItem);
                        if (RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem, false, NodesToUpdate) != NFSaveResult.Ok)
                            continue;
                    }
                }
                else
                {
                    // A new tag is created for the item's project and given the fixed name that
                    // the FirstOrDefault lookup above searches for, so the next call finds and
                    // updates it instead of adding a second one.
                    var Tag2 = NFTag.GetInstance(ListItem.MyProjectId);
                    Tag2.Context = InfrastructureClientService.CurrentTagConfiguration.Tag1ColumnHeader;
                    Tag2.ValueString = TagItem.Text;
                    Tag2.SortIndex = TagItem.SortIndex;
                    Tag2.MyProjectId = ListItem.MyProjectId;
                    Tag2.Name = "$NF_Property1";
                    ListItem.AddTag(Tag2);
                    var NodesToUpdate = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, (NFNode)ListItem);
                    RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem, false, NodesToUpdate);
                }
            }

            // One batch call for all removed tags, made only when at least one item actually had
            // the tag.
            if (DeleteTagsList.Any())
            {
                RepositoryService.DeleteTags(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, DeleteTagsList);
            }

            // The event always lists every selected item with the requested tag Id and the tag
            // name, for deletions too and even for items whose save failed, so listeners reflect
            // the request rather than the individual save results.
            var TagList = new List<string[]>();
            foreach (NFListItem ListItem in ListItemList)
            {
                TagList.Add(new string[] { ListItem.Id.ToString(), TagItem.Id.ToString(), "$NF_Property1" });
            }
            EventAggregator.GetEvent<NFSetTagForListItemsEvent>().Publish(TagList);
        }

        /// <summary>
        /// Same flow as SetTag1 for the tag named $NF_Property2, taking the context from
        /// Tag2ColumnHeader; the choices for this slot come from the static Tag2Items list.
        /// </summary>
        public void SetTag2(NFTagItem TagItem)
        {
            var DeleteTagsList = new List<Guid>();
            foreach (NFListItem ListItem in ListItemList)
            {
                var Tag = ListItem.Tags.FirstOrDefault(T => T.Name == "$NF_Property2");
                if (TagItem.Id == Guid.Empty)
                {
                    // Löschen
                    if (Tag != null)
                    {
                        DeleteTagsList.Add(Tag.Id);
                        ListItem.RemoveTag(Tag);
                    }
                }
                else if (Tag != null)
                {
                    // An unchanged value skips the refresh of sync copies and the save entirely.
                    if (Tag.ValueString.Equals(TagItem.Text, StringComparison.InvariantCulture) == false)
                    {
                        Tag.Context = InfrastructureClientService.CurrentTagConfiguration.Tag2ColumnHeader;
                        Tag.ValueString = TagItem.Text;
                        Tag.SortIndex = TagItem.SortIndex;
                        Tag.Modified();
                        var NodesToUpdate = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, (NFNode)ListItem);
                        if (RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem, false, NodesToUpdate) != NFSaveResult.Ok)
                            continue;
                    }
                }
                else
                {
                    // The new tag must carry the name $NF_Property2, or later lookups on this slot
                    // would miss it.
                    var Tag2 = NFTag.GetInstance(ListItem.MyProjectId);
                    Tag2.Context = InfrastructureClientService.CurrentTagConfiguration.Tag2ColumnHeader;
                    Tag2.ValueString = TagItem.Text;
                    Tag2.SortIndex = TagItem.SortIndex;
                    Tag2.MyProjectId = ListItem.MyProjectId;
                    Tag2.Name = "$NF_Property2";
                    ListItem.AddTag(Tag2);
                    var NodesToUpdate = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, (NFNode)ListItem);
                    RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem, false, NodesToUpdate);
                }
            }

            if (DeleteTagsList.Any())
            {
                RepositoryService.DeleteTags(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, DeleteTagsList);
            }

            // Published after the deletion batch, one triple per selected item.
            var TagList = new List<string[]>();
            foreach (NFListItem ListItem in ListItemList)
            {
                TagList.Add(new string[] { ListItem.Id.ToString(), TagItem.Id.ToString(), "$NF_Property2" });
            }
            EventAggregator.GetEvent<NFSetTagForListItemsEvent>().Publish(TagList);
        }

        /// <summary>
        /// Same flow as SetTag1 for the tag named $NF_Property3 and Tag3ColumnHeader.
        /// </summary>
        public void SetTag3(NFTagItem TagItem)
        {
            var DeleteTagsList = new List<Guid>();
            foreach (NFListItem ListItem in ListItemList)
            {
                var Tag = ListItem.Tags.FirstOrDefault(T => T.Name == "$NF_Property3");
                if (TagItem.Id == Guid.Empty)
                {
                    // Löschen
                    if (Tag != null)
                    {
                        DeleteTagsList.Add(Tag.Id);
                        ListItem.RemoveTag(Tag);
                    }
                }
                else if (Tag != null)
                {
                    // Culture-invariant, case-sensitive comparison as in SetTag1.
                    if (Tag.ValueString.Equals(TagItem.Text, StringComparison.InvariantCulture) == false)
                    {
                        Tag.Context = InfrastructureClientService.CurrentTagConfiguration.Tag3ColumnHeader;
                        Tag.ValueString = TagItem.Text;
                        Tag.SortIndex = TagItem.SortIndex;
                        Tag.Modified();
                        var NodesToUpdate = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, (NFNode)ListItem);
                        if (RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem, false, NodesToUpdate) != NFSaveResult.Ok)
                            continue;
                    }
                }
                else
                {
                    // Creates the missing tag under the item's project, named $NF_Property3.
                    var Tag2 = NFTag.GetInstance(ListItem.MyProjectId);
                    Tag2.Context = InfrastructureClientService.CurrentTagConfiguration.Tag3ColumnHeader;
                    Tag2.ValueString = TagItem.Text;
                    Tag2.SortIndex = TagItem.SortIndex;
                    Tag2.MyProjectId = ListItem.MyProjectId;
                    Tag2.Name = "$NF_Property3";
                    ListItem.AddTag(Tag2);
                    var NodesToUpdate = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, (NFNode)ListItem);
                    RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem, false, NodesToUpdate);
                }
            }

            if (DeleteTagsList.Any())
            {
                RepositoryService.DeleteTags(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, DeleteTagsList);
            }

            // One entry per selected item: item Id, requested tag Id and tag name.
            var TagList = new List<string[]>();
            foreach (NFListItem ListItem in ListItemList)
            {
                TagList.Add(new string[] { ListItem.Id.ToString(), TagItem.Id.ToString(), "$NF_Property3" });
            }
            EventAggregator.GetEvent<NFSetTagForListItemsEvent>().Publish(TagList);
        }

        /// <summary>
        /// Same flow as SetTag1 for the tag named $NF_Property4 and Tag4ColumnHeader; choices come
        /// from the static Tag4Items list.
        /// </summary>
        public void SetTag4(NFTagItem TagItem)
        {
            var DeleteTagsList = new List<Guid>();
            foreach (NFListItem ListItem in ListItemList)
            {
                var Tag = ListItem.Tags.FirstOrDefault(T => T.Name == "$NF_Property4");
                if (TagItem.Id == Guid.Empty)
                {
                    // Löschen
                    if (Tag != null)
                    {
                        DeleteTagsList.Add(Tag.Id);
                        ListItem.RemoveTag(Tag);
                    }
                }
                else if (Tag != null)
                {
                    // Nothing is saved when the text already matches.
                    if (Tag.ValueString.Equals(TagItem.Text, StringComparison.InvariantCulture) == false)
                    {
                        Tag.Context = InfrastructureClientService.CurrentTagConfiguration.Tag4ColumnHeader;
                        Tag.ValueString = TagItem.Text;
                        Tag.SortIndex = TagItem.SortIndex;
                        Tag.Modified();
                        var NodesToUpdate = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, (NFNode)ListItem);
                        if (RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem, false, NodesToUpdate) != NFSaveResult.Ok)
                            continue;
                    }
                }
                else
                {
                    // Creates the missing tag under the item's project, named $NF_Property4.
                    var Tag2 = NFTag.GetInstance(ListItem.MyProjectId);
                    Tag2.Context = InfrastructureClientService.CurrentTagConfiguration.Tag4ColumnHeader;
                    Tag2.ValueString = TagItem.Text;
                    Tag2.SortIndex = TagItem.SortIndex;
                    Tag2.MyProjectId = ListItem.MyProjectId;
                    Tag2.Name = "$NF_Property4";
                    ListItem.AddTag(Tag2);
                    var NodesToUpdate = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, (NFNode)ListItem);
                    RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem, false, NodesToUpdate);
                }
            }

            if (DeleteTagsList.Any())
            {
                RepositoryService.DeleteTags(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, DeleteTagsList);
            }

            // Listeners receive every selected item, regardless of which branch handled it.
            var TagList = new List<string[]>();
            foreach (NFListItem ListItem in ListItemList)
            {
                TagList.Add(new string[] { ListItem.Id.ToString(), TagItem.Id.ToString(), "$NF_Property4" });
            }
            EventAggregator.GetEvent<NFSetTagForListItemsEvent>().Publish(TagList);
        }

        /// <summary>
        /// Same flow as SetTag1 for the tag named $NF_Property5 and Tag5ColumnHeader.
        /// </summary>
        public void SetTag5(NFTagItem TagItem)
        {
            var DeleteTagsList = new List<Guid>();
            foreach (NFListItem ListItem in ListItemList)
            {
                var Tag = ListItem.Tags.FirstOrDefault(T => T.Name == "$NF_Property5");
                if (TagItem.Id == Guid.Empty)
                {
                    // Löschen
                    if (Tag != null)
                    {
                        DeleteTagsList.Add(Tag.Id);
                        ListItem.RemoveTag(Tag);
                    }
                }
                else if (Tag != null)
                {
                    // Nothing is saved when the text already matches.
                    if (Tag.ValueString.Equals(TagItem.Text, StringComparison.InvariantCulture) == false)
                    {
                        Tag.Context = InfrastructureClientService.CurrentTagConfiguration.Tag5ColumnHeader;
                        Tag.ValueString = TagItem.Text;
                        Tag.SortIndex = TagItem.SortIndex;
                        Tag.Modified();
                        var NodesToUpdate = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, (NFNode)ListItem);
                        if (RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem, false, NodesToUpdate) != NFSaveResult.Ok)
                            continue;
                    }
                }
                else
                {
                    // Creates the missing tag under the item's project, named $NF_Property5.
                    var Tag2 = NFTag.GetInstance(ListItem.MyProjectId);
                    Tag2.Context = InfrastructureClientService.CurrentTagConfiguration.Tag5ColumnHeader;
                    Tag2.ValueString = TagItem.Text;
                    Tag2.SortIndex = TagItem.SortIndex;
                    Tag2.MyProjectId = ListItem.MyProjectId;
                    Tag2.Name = "$NF_Property5";
                    ListItem.AddTag(Tag2);
                    var NodesToUpdate = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, (NFNode)ListItem);
                    RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem, false, NodesToUpdate);
                }
            }

            if (DeleteTagsList.Any())
            {
                RepositoryService.DeleteTags(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, DeleteTagsList);
            }

            // One triple per selected item, deletions included.
            var TagList = new List<string[]>();
            foreach (NFListItem ListItem in ListItemList)
            {
                TagList.Add(new string[] { ListItem.Id.ToString(), TagItem.Id.ToString(), "$NF_Property5" });
            }
            EventAggregator.GetEvent<NFSetTagForListItemsEvent>().Publish(TagList);
        }

        /// <summary>
        /// Same flow as SetTag1 for the tag named $NF_Property6 and Tag6ColumnHeader; choices come
        /// from the static Tag6Items list.
        /// </summary>
        public void SetTag6(NFTagItem TagItem)
        {
            var DeleteTagsList = new List<Guid>();
            foreach (NFListItem ListItem in ListItemList)
            {
                var Tag = ListItem.Tags.FirstOrDefault(T => T.Name == "$NF_Property6");
                if (TagItem.Id == Guid.Empty)
                {
                    // Löschen
                    if (Tag != null)
                    {
                        DeleteTagsList.Add(Tag.Id);
                        ListItem.RemoveTag(Tag);
                    }
                }
                else if (Tag != null)
                {
                    // Nothing is saved when the text already matches.
                    if (Tag.ValueString.Equals(TagItem.Text, StringComparison.InvariantCulture) == false)
                    {
                        Tag.Context = InfrastructureClientService.CurrentTagConfiguration.Tag6ColumnHeader;
                        Tag.ValueString = TagItem.Text;
                        Tag.SortIndex = TagItem.SortIndex;
                        Tag.Modified();
                        var NodesToUpdate = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, (NFNode)ListItem);
                        if (RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem, false, NodesToUpdate) != NFSaveResult.Ok)
                            continue;
                    }
                }
                else
                {
                    // Creates the missing tag under the item's project, named $NF_Property6.
                    var Tag2 = NFTag.GetInstance(ListItem.MyProjectId);
                    Tag2.Context = InfrastructureClientService.CurrentTagConfiguration.Tag6ColumnHeader;
                    Tag2.ValueString = TagItem.Text;
                    Tag2.SortIndex = TagItem.SortIndex;
                    Tag2.MyProjectId = ListItem.MyProjectId;
                    Tag2.Name = "$NF_Property6";
                    ListItem.AddTag(Tag2);
                    var NodesToUpdate = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, (NFNode)ListItem);
                    RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ListItem, false, NodesToUpdate);
                }
            }

            if (DeleteTagsList.Any())
            {
                RepositoryService.DeleteTags(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, DeleteTagsList);
            }

            // One triple per selected item, deletions included.
            var TagList = new List<string[]>();
            foreach (NFListItem ListItem in ListItemList)
            {
                TagList.Add(new string[] { ListItem.Id.ToString(), TagItem.Id.ToString(), "$NF_Property6" });
            }
            EventAggregator.GetEvent<NFSetTagForListItemsEvent>().Publish(TagList);
        }

        /// <summary>
        /// Saves project edits only while the project section is shown and exactly one project is
        /// listed; with two or more projects, or an Unchanged project, nothing is written.
        /// </summary>
        public void Save()
        {
            if (ShowProjectProperties == true)
            {
                if (ProjectList.Count == 1 && ProjectList.First().State != NFEntityState.Unchanged)
                {
                    RepositoryService.SaveProject(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ProjectList.First(), false, true, true, false);
                }
            }
        }
        #endregion // INFPropertiesViewModel Members

        #region Private Methods
        /// <summary>
        /// Resets the pane to empty: section flags, header, Repository and Attachment. It does not
        /// empty ProjectList, StructureNodeList or ListItemList, so each caller clears the lists it
        /// needs itself. A repository still marked Modified is written back first, because
        /// Repository is set to null at the end.
        /// </summary>
        private void Clear()
        {
            // falls sich die Properties noch nicht gespeichert wurden, jetzt speichern
            if (ShowRepositoryProperties == true)
            {
                if (Repository != null && Repository.State == NFEntityState.Modified)
                {
                    // The repositories are stored as a whole list per engine, so the full list is
                    // loaded, the entry with the same Id is overwritten through CopyAllFrom and
                    // the complete list is saved again.
                    var Repositories = SystemService.GetRepositories(Repository.EnginePostfix).ToList();
                    var R = Repositories.FirstOrDefault(n => n.Id == Repository.Id);
                    if (R != null)
                    {
                        R.CopyAllFrom(Repository);
                        SystemService.SaveRepositories(Repository.EnginePostfix, Repositories);
                    }

                    // The state is reset even when no entry with that Id was found, so the change
                    // is not retried on the next Clear.
                    Repository.State = NFEntityState.Unchanged;
                }
            }

            Header = string.Empty;
            ShowHeader = false;
            ShowRepositoryProperties = false;
            ShowProjectProperties = false;
            ShowStructureNodeProperties = false;
            ShowListItemProperties = false;
            ShowAttachmentProperties = false;

            Repository = null;
            Attachment = null;
        }

        /// <summary>
        /// Rebuilds the pane from what it currently holds, in priority order: repository, then the
        /// first project, then the structure nodes, then the list items. Only ProjectList.First()
        /// is re-shown, so a multi-project selection shrinks to one project. The parameter only
        /// lets the method serve as the handler of NFRefreshPropertiesViewEvent.
        /// </summary>
        private void Refresh(object Obj = null)
        {
            if (View == null)
                return;
            if (Repository != null)
            {
                var PropertiesBag = new NFPropertiesBag(MyStructureItemViewModel, Repository);
                ShowProperties(PropertiesBag);
            }
            else if (ProjectList.Count > 0)
            {
                ProjectNodeSelected(ProjectList.First());
            }
            else if (StructureNodeList.Count > 0)
            {
                // The nodes are copied and the list is emptied before replaying, because
                // TreeNodesSelected adds only nodes whose Id is not yet listed and with
                // LicenseManager6 adds nothing to a non-empty list.
                var StructureNodes = StructureNodeList.ToList();
                StructureNodeList.Clear();
                var TreeNodes = new List<NFStructureNodeNodeViewModel>();
                foreach (var StructureNode in StructureNodes)
                {
                    // Each node is wrapped in a new tree node view model bound to the active
                    // project structure, just to match the signature of TreeNodesSelected.
                    TreeNodes.Add(new NFStructureNodeNodeViewModel(InfrastructureClientService.ActiveOpenProjectStructureViewModel, null, StructureNode, false, null, false));
                }
                TreeNodesSelected(TreeNodes);
            }
            else if (ListItemList.Count > 0)
            {
                // Emptying first lets ItemRowsSelected treat the first item as a fresh selection
                // and reload the relation columns of a root item.
                var ListItems = ListItemList.ToList();
                ListItemList.Clear();
                ItemRowsSelected(ListItems);
            }
        }

        /// <summary>
        /// After the docking layout is loaded, the real visibility of the properties pane is known,
        /// so the binding is notified and the selection subscriptions are switched to match. Tags
        /// other than PropertiesPane are ignored; without a view the subscriptions are dropped.
        /// </summary>
        private void DockingConfigLoaded(String Tag)
        {
            if (View == null)
            {
                UnsubscribeFromEvents();
                return;
            }
            if (Tag == "PropertiesPane")
            {
                RaisePropertyChanged("ViewVisible");
                // Reads the getter, which queries View.Hidden(), so subscribing follows the pane's
                // actual state rather than a cached flag.
                if (ViewVisible == true)
                {
                    SubscribeToEvents();
                }
                else
                {
                    UnsubscribeFromEvents();
                }
            }
        }

        /// <summary>
        /// Same synchronisation as DockingConfigLoaded, triggered when a docking pane closes; a
        /// closed properties pane reports hidden and ends up unsubscribed.
        /// </summary>
        private void DockingPaneClosed(String Tag)
        {
            if (View == null)
            {
                UnsubscribeFromEvents();
                return;
            }
            if (Tag == "PropertiesPane")
            {
                RaisePropertyChanged("ViewVisible");
                // A hidden pane stops receiving selection events until it is shown again.
                if (ViewVisible == true)
                {
                    SubscribeToEvents();
                }
                else
                {
                    UnsubscribeFromEvents();
                }
            }
        }

        /// <summary>
        /// Takes over the newly active structure item view model, empties the pane and every list,
        /// then rebuilds from the service's current selection: an active list item wins, otherwise
        /// the selected tree node is shown as a project or a structure node. If neither exists the
        /// pane stays empty.
        /// </summary>
        private void ProjectActivated(NFStructureItemViewModel StructureItemViewModel)
        {
            if (View == null)
                return;
            MyStructureItemViewModel = StructureItemViewModel;

            Clear();

            ProjectList.Clear();
            StructureNodeList.Clear();
            ListItemList.Clear();

            if (InfrastructureClientService.ActiveOpenProjectStructureViewModel != null)
            {
                if (InfrastructureClientService.ActiveListItem != null)
                {
                    ListItemSelected(InfrastructureClientService.ActiveListItem);
                    return;
                }
                else if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel != null)
                {
                    var Node = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode();
                    if (Node is NFProject)
                    {
                        ProjectNodeSelected(Node as NFProject);
                        return;
                    }
                    else if (Node is NFStructureNode)
                    {
                        StructureNodeSelected(Node as NFStructureNode);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a repository or a project on explicit request, also from Refresh. The view is
        /// hidden first so that View.Hidden() is true; setting ViewVisible to true then always
        /// passes the setter's check and runs Show, SubscribeToEvents and the rebuild from the
        /// active project, even if the pane was already visible. The following Clear resets the
        /// flags that rebuild set; only the project branch replaces a list.
        /// </summary>
        private void ShowProperties(NFPropertiesBag ShowPropertiesBag)
        {
            if (View == null)
                return;

            Mouse.OverrideCursor = Cursors.Wait;

            View.Hide();
            ViewVisible = true;

            Clear();

            if (ShowPropertiesBag.Object != null)
            {
                MyStructureItemViewModel = ShowPropertiesBag.StructureItemViewModel;

                // A null Object skips both branches and leaves the pane empty after Clear.
                if (ShowPropertiesBag.Object is NFRepository)
                {
                    Repository = ShowPropertiesBag.Object as NFRepository;
                    Header = string.Format(Strings.NFPropertiesViewModel_ShowProperties_Projektspeicher);
                    ShowRepositoryProperties = true;
                    ShowHeader = true;
                }
                else if (ShowPropertiesBag.Object is NFProject)
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    var Project = ShowPropertiesBag.Object as NFProject;

                    // Three separate repository queries fill the structure node, list item and
                    // attachment counts shown for the project, each scoped by the bag's engine
                    // postfix, repository Id and project Id.
                    Project.StructureNodeCount = RepositoryService.GetObjectCountForProject(ShowPropertiesBag.StructureItemViewModel.Engine.EndpointNamePostfix, ShowPropertiesBag.StructureItemViewModel.Repository.Id, Project.Id, NFDomainObjectType.StructureNode);
                    Project.ListItemCount = RepositoryService.GetObjectCountForProject(ShowPropertiesBag.StructureItemViewModel.Engine.EndpointNamePostfix, ShowPropertiesBag.StructureItemViewModel.Repository.Id, Project.Id, NFDomainObjectType.ListItem);
                    Project.AttachmentCount = RepositoryService.GetObjectCountForProject(ShowPropertiesBag.StructureItemViewModel.Engine.EndpointNamePostfix, ShowPropertiesBag.StructureItemViewModel.Repository.Id, Project.Id, NFDomainObjectType.Attachment);

                    Header = string.Format(Strings.NFPropertiesViewModel_ShowProperties_Projekt);

                    // Replaces any project the earlier ViewVisible rebuild may have added, so
                    // exactly one project is listed.
                    ProjectList.Clear();
                    ProjectList.Add(Project);

                    ShowProjectProperties = true;
                    ShowHeader = true;
                }
            }
            UpdateCommandStates();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Adds the selected tree nodes to the pane. ListItemList is emptied, but ProjectList and
        /// StructureNodeList are kept, so successive events build up a multi-selection,
        /// deduplicated by Id. Projects take precedence over structure nodes in the final flags,
        /// and a single structure node with attachments also shows its first attachment.
        /// </summary>
        private void TreeNodesSelected(IEnumerable<NFTreeNodeViewModel> TreeNodes)
        {
            if (TreeNodes == null)
                return;

            // Takes a sequence that is not already a list and turns it into one once, so the Any
            // check and the loop do not enumerate it twice.
            var TreeNodesList = TreeNodes as IList<NFTreeNodeViewModel> ?? TreeNodes.ToList();
            if (View == null || TreeNodesList.Any() == false)
                return;

            Initializing = true;
            Mouse.OverrideCursor = Cursors.Wait;

            Clear();
            ListItemList.Clear();
            MyStructureItemViewModel = InfrastructureClientService.ActiveOpenStructureItemViewModel;

            foreach (var TreeNode in TreeNodesList)
            {
                if (TreeNode == null)
                    continue;
                if (TreeNode.GetNode() is NFProject)
                {
                    var Project = TreeNode.GetNode() as NFProject;
                    // Relation columns start over only with the first project of a selection;
                    // later projects add their columns. Selecting P1 with columns A and B, then P2
                    // with B and C, gives A, B, C, because the check below skips Ids already
                    // present.
                    if (ProjectList.Any() == false)
                        RelationColumnItems.Clear();
                    
                    foreach (var RelationColumn in Project.RelationColumns)
                    {
                        // Relation columns are appended to the shared list unless a column with
                        // the same Id is already listed.
                        if (RelationColumnItems.Any(n => n.RelationColumnViewModel.RelationColumn.Id == RelationColumn.Id))
                            continue;
                        RelationColumnItems.Add(new NFRelationColumnGuidViewModelItem(RelationColumn.Id, new NFRelationColumnViewModel(this, RelationColumn)));
                    }

                    if (ProjectList.FirstOrDefault(n => n.Id == Project.Id) == null)
                        ProjectList.Add(Project);

                    // The header depends on the total number of collected projects, so a second
                    // project switches it to the multiple variant.
                    Header = ProjectList.Count > 1
                        ? Strings.NFPropertiesViewModel_TreeNodesSelected___Mehrere_Projekte__
                        : string.Format(Strings.NFPropertiesViewModel_ShowProperties_Projekt);

                    ShowProjectProperties = true;
                    ShowHeader = true;
                }
                else if (TreeNode.GetNode() is NFStructureNode)
                {
                    var StructureNode = TreeNode.GetNode() as NFStructureNode;
                    if (StructureNode != null)
                    {
                        SingleStructureNode = StructureNode;

                        if (StructureNodeList.FirstOrDefault(n => n.Id == StructureNode.Id) == null)
                        {
                            // When LicenseManager6 is true only the first structure node is kept
                            // and later ones are ignored.
                            if (StructureNodeList.Any() == false || InfrastructureClientService.LicenseManager6 == false)
                                StructureNodeList.Add(StructureNode);
                        }

                        Header = StructureNodeList.Count > 1
                            ? Strings.NFPropertiesViewModel_TreeNodesSelected___Mehrere_Strukturpunkte__
                            : string.Format(Strings.NFPropertiesViewModel_TreeNodesSelected_Strukturpunkt);

                        ShowStructureNodeProperties = true;
                        ShowHeader = true;
                    }
                }
            }

            // Any project in the selection hides the structure node section, even when structure
            // nodes were collected in the same event.
            if (ProjectList.Any())
            {
                ShowStructureNodeProperties = false;
                ShowProjectProperties = true;
                ShowHeader = true;
            }
            else if (StructureNodeList.Count == 1 && StructureNodeList.First().Attachments.Any())
            {
                Attachment = StructureNodeList.First().Attachments.First();
                PrepareAttachment();
                ShowAttachmentProperties = true;
                ShowHeader = true;
            }

            // Called after the loop, once the list has its final contents.
            StructureNodeList.UpdateCollection();
            UpdateCommandStates();
            Mouse.OverrideCursor = null;
            Initializing = false;
        }

        /// <summary>
        /// Removes deselected tree nodes from the project and structure node lists by Id and
        /// updates the header from what remains; a list that becomes empty triggers Clear. After
        /// the loop the same precedence as in TreeNodesSelected restores the flags for whatever is
        /// still listed.
        /// </summary>
        private void TreeNodesUnSelected(IEnumerable<NFTreeNodeViewModel> TreeNodes)
        {
            if (TreeNodes == null)
                return;

            var TreeNodesList = TreeNodes as IList<NFTreeNodeViewModel> ?? TreeNodes.ToList();
            if (View == null || TreeNodesList.Any() == false)
                return;

            Initializing = true;

            foreach (var TreeNode in TreeNodesList)
            {
                if (TreeNode.GetNode() is NFProject)
                {
                    var Project = TreeNode.GetNode() as NFProject;
                    var P = ProjectList.FirstOrDefault(n => n.Id == Project.Id);
                    if (P != null)
                    {
                        ProjectList.Remove(P);

                        // Two or more projects remaining keep the multiple header and one switches
                        // back to the single header; with none left, Clear hides every section.
                        if (ProjectList.Count > 1)
                        {
                            Header = Strings.NFPropertiesViewModel_TreeNodesSelected___Mehrere_Projekte__;
                        }
                        else if (ProjectList.Count == 1)
                        {
                            Header = string.Format(Strings.NFPropertiesViewModel_ShowProperties_Projekt);
                        }
                        else
                        {
                            Clear();
                        }
                    }
                }
                else if (TreeNode.GetNode() is NFStructureNode)
                {
                    var StructureNode = TreeNode.GetNode() as NFStructureNode;
                    var S = StructureNodeList.FirstOrDefault(n => n.Id == StructureNode.Id);
                    if (S != null)
                    {
                        StructureNodeList.Remove(S);
                        // Same count-based header choice for structure nodes; emptying the list
                        // clears the pane.
                        if (StructureNodeList.Count > 1)
                        {
                            Header = Strings.NFPropertiesViewModel_TreeNodesSelected___Mehrere_Strukturpunkte__;
                        }
                        else if (StructureNodeList.Count == 1)
                        {
                            Header = string.Format(Strings.NFPropertiesViewModel_TreeNodesSelected_Strukturpunkt);
                        }
                        else
                        {
                            Clear();
                        }
                    }
                }
            }

            // Runs after the loop, so a Clear caused by one emptied list can be undone here when
            // the other list still holds entries.
            if (ProjectList.Any())
            {
                ShowStructureNodeProperties = false;
                ShowProjectProperties = true;
                ShowHeader = true;
            }
            else if (StructureNodeList.Count == 1 && StructureNodeList.First().Attachments.Any())
            {
                Attachment = StructureNodeList.First().Attachments.First();
                PrepareAttachment();
                ShowAttachmentProperties = true;
                ShowHeader = true;
            }

            UpdateCommandStates();
            Initializing = false;
        }

        /// <summary>
        /// Adds selected list item rows to the pane. ProjectList and StructureNodeList are emptied,
        /// but ListItemList is kept, so rows accumulate across events, deduplicated by Id. The call
        /// is ignored while ListItemList contains a null entry.
        /// </summary>
        private void ItemRowsSelected(IEnumerable<NFListItem> ListItems)
        {
            if (ListItems == null)
                return;
            if (ListItemList.Any(n => n == null))
                return;

            var ListItemsList = ListItems as IList<NFListItem> ?? ListItems.ToList();
            if (View == null || ListItemsList.Any() == false)
                return;

            Initializing = true;
            Mouse.OverrideCursor = Cursors.Wait;

            Clear();
            ProjectList.Clear();
            StructureNodeList.Clear();
            MyStructureItemViewModel = InfrastructureClientService.ActiveOpenStructureItemViewModel;

            foreach (var ListItem in ListItemsList)
            {
                if (ListItem == null)
                    continue;
                // Relation columns are reloaded only for the first row of a new selection, and
                // only when that row has no parent list item; they then come from its parent
                // structure node and replace the previous entries.
                if(ListItemList.Count == 0)
                {
                    if (ListItem.ListItemParentId == null)
                    {
                        // Listenverweis ist ein Root-Verweis
                        try
                        {
                            RelationColumnItems.Clear();
                        }
                        catch (Exception)
                        {

                        }
                        var StructureNode = ListItem.GetParentStructureNode();
                        if (StructureNode != null)
                        {
                            foreach (var RelationColumn in StructureNode.RelationColumns)
                            {
                                RelationColumnItems.Add(new NFRelationColumnGuidViewModelItem(RelationColumn.Id, new NFRelationColumnViewModel(this, RelationColumn)));
                            }
                        }
                    }
                }

                if (ListItemList.FirstOrDefault(n => n.Id == ListItem.Id) == null)
                {
                    // Seeds the editable target column with the item's current one, so the
                    // relation column choice starts at the column the item is in.
                    if (ListItem.RelationColumnId != null)
                    {
                        ListItem.NewRelationColumnId = ListItem.RelationColumnId.Value;
                    }
                    // When LicenseManager6 is true only the first row is kept.
                    if (ListItemList.Any() == false || InfrastructureClientService.LicenseManager6 == false)
                        ListItemList.Add(ListItem);
                }
            }
            // The attachment section appears only for exactly one row, showing its first
            // attachment.
            if (ListItemList.Count == 1 && ListItemList.First().Attachments.Any())
            {
                Attachment = ListItemList.First().Attachments.First();
                PrepareAttachment();
                ShowAttachmentProperties = true;
                ShowHeader = true;
            }

            // The list item section and header are set even when every passed row was null or
            // filtered out.
            Header = ListItemList.Count > 1 ? Strings.NFPropertiesViewModel_ItemRowsSelected___Mehrere_Verweise__ : string.Format(Strings.NFPropertiesViewModel_ItemRowsSelected_Verweis);
            ShowListItemProperties = true;
            ShowHeader = true;

            UpdateCommandStates();
            Mouse.OverrideCursor = null;
            Initializing = false;
        }

        /// <summary>
        /// Removes deselected rows by Id. One remaining row with attachments shows its first
        /// attachment, one or more remaining rows only update the header, and an empty list clears
        /// the pane.
        /// </summary>
        private void ItemRowsUnSelected(IEnumerable<NFListItem> ListItems)
        {
            if (ListItems == null)
                return;
            if (ListItemList.Any(n => n == null))
                return;

            var ListItemsList = ListItems as IList<NFListItem> ?? ListItems.ToList();
            if (View == null || ListItemsList.Any() == false)
                return;

            Initializing = true;

            foreach (var ListItem in ListItemsList)
            {
                if (ListItem == null)
                    continue;
                // Matching by Id rather than by reference also removes a different object that
                // represents the same item.
                var L = ListItemList.FirstOrDefault(n => n.Id == ListItem.Id);
                if (L != null)
                {
                    ListItemList.Remove(L);
                }
            }
            if (ListItemList.Count == 1 && ListItemList.First().Attachments.Any())
            {
                Attachment = ListItemList.First().Attachments.First();
                PrepareAttachment();
                ShowAttachmentProperties = true;
                ShowHeader = true;
            }

            if (ListItemList.Count > 1)
            {
                Header = Strings.NFPropertiesViewModel_ItemRowsSelected___Mehrere_Verweise__;
            }
            else if (ListItemList.Count == 1)
            {
                Header = string.Format(Strings.NFPropertiesViewModel_ItemRowsSelected_Verweis);
            }
            else
            {
                Clear();
            }

            UpdateCommandStates();
            Initializing = false;
        }

        /// <summary>
        /// Replaces the selection with a single project. Project and list item lists are emptied,
        /// while StructureNodeList is left as it is; Refresh checks projects before structure
        /// nodes, so the project is what gets rebuilt.
        /// </summary>
        private void ProjectNodeSelected(NFProject Project)
        {
            if (View == null)
                return;

            Initializing = true;
            Mouse.OverrideCursor = Cursors.Wait;

            Clear();
            ListItemList.Clear();
            ProjectList.Clear();
            MyStructureItemViewModel = InfrastructureClientService.ActiveOpenStructureItemViewModel;

            ProjectList.Add(Project);

            Header = ProjectList.Count > 1
                ? Strings.NFPropertiesViewModel_TreeNodesSelected___Mehrere_Projekte__
                : string.Format(Strings.NFPropertiesViewModel_ShowProperties_Projekt);

            ShowProjectProperties = true;
            ShowHeader = true;

            UpdateCommandStates();
            Mouse.OverrideCursor = null;
            Initializing = false;
        }

        /// <summary>
        /// Replaces the selection with a single structure node, emptying all three lists first. An
        /// attachment is shown whenever the node has one, without the single-selection checks the
        /// tree handlers need.
        /// </summary>
        private void StructureNodeSelected(NFStructureNode StructureNode)
        {
            if (View == null)
                return;

            Initializing = true;
            Mouse.OverrideCursor = Cursors.Wait;

            Clear();
            ListItemList.Clear();
            ProjectList.Clear();
            StructureNodeList.Clear();
            MyStructureItemViewModel = InfrastructureClientService.ActiveOpenStructureItemViewModel;

            StructureNodeList.Add(StructureNode);

            if (StructureNode.Attachments.Any())
            {
                Attachment = StructureNode.Attachments.First();
                PrepareAttachment();
                ShowAttachmentProperties = true;
            }

            Header = StructureNodeList.Count > 1 ? Strings.NFPropertiesViewModel_TreeNodesSelected___Mehrere_Strukturpunkte__ : string.Format(Strings.NFPropertiesViewModel_TreeNodesSelected_Strukturpunkt);
            ShowStructureNodeProperties = true;
            ShowHeader = true;

            UpdateCommandStates();
            Mouse.OverrideCursor = null;
            Initializing = false;
        }

        /// <summary>
        /// Handles a relation column chosen in the relation view by switching to the active
        /// structure item view model; the pane content is left unchanged.
        /// </summary>
        private void RelationColumnSelected(NFRelationColumn RelationColumn)
        {
            if (View == null)
                return;

            Initializing = true;
            MyStructureItemViewModel = InfrastructureClientService.ActiveOpenStructureItemViewModel;

            Initializing = false;
        }

        /// <summary>
        /// Emptying the list first makes ItemRowsSelected see the item as the first of a new
        /// selection, so it replaces the rows and reloads relation columns for a root item instead
        /// of appending. ItemRowsSelected already resets Initializing to false before the outer
        /// reset runs.
        /// </summary>
        private void ListItemSelected(NFListItem ListItem)
        {
            Initializing = true;

            ListItemList.Clear();

            ItemRowsSelected(new List<NFListItem>() {ListItem});

            Initializing = false;
        }

        private void TagConfigurationChanged(object Obj)
        {
        }

        /// <summary>
        /// Fills the display-only fields of Attachment (small icon, shown text, whether text is
        /// shown) according to its type, resolving document-backed attachments through the
        /// repository. The state read at the start is restored at the end, so these assignments
        /// leave Attachment.State as it was.
        /// </summary>
        private void PrepareAttachment()
        {
            if (Attachment == null)
                return;

            var CurrentState = Attachment.State;

            // Wichtig für die Änderungserkennung 
            Attachment.FileSourceImageSmall = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/questionmark_green_16x16.png") as BitmapSource);
            // Starts from defaults (question-mark icon, empty large image, visible empty text) so
            // that a path that sets nothing else still leaves consistent values.
            Attachment.FileSourceImageLarge = new byte[] { };
            Attachment.ShowUriDisplayValue = true;
            Attachment.UriDisplayValue = "";

            // The listed types are all backed by a stored document; their source is resolved
            // through the service, and any failure along the way leaves a not-found text instead
            // of a file.
            switch (Attachment.AttachmentType)
            {
                case (int)NFAttachmentType.PlainText:
                case (int)NFAttachmentType.HtmlText:
                case (int)NFAttachmentType.ExternalDocument:
                case (int)NFAttachmentType.IssueImageDxf:
                case (int)NFAttachmentType.IssueImageDwg:
                case (int)NFAttachmentType.DependentFileName1:
                case (int)NFAttachmentType.DependentFileName2:
                case (int)NFAttachmentType.DependentFileName3:
                case (int)NFAttachmentType.DependentFileName4:
                case (int)NFAttachmentType.DependentFileNameList1:
                case (int)NFAttachmentType.DependentFileNameList2:
                case (int)NFAttachmentType.DependentFileNameList3:
                case (int)NFAttachmentType.DependentFileNameList4:
                {
                    var AttachmentDataSourceIsValid = InfrastructureClientService.GetSourceDataForAttachment(Attachment, out var SourceEngineNamePostfix, out var SourceRepositoryId, out var SourceDomainObjectName, out var SourceDomainObjectId, out var SourceDomainObjectType, out var SourceStructureNodeId);
                    if (AttachmentDataSourceIsValid == true)
                    {
                        var Document = RepositoryService.GetDocument(SourceEngineNamePostfix, SourceRepositoryId, SourceDomainObjectId);
                        if (Document != null)
                        {
                            if (Document.Files.Count > 0)
                            {
                                NFFile File = null;
                                // Skips .xfdf files and takes the first other file: with files
                                // a.xfdf and b.pdf, b.pdf is chosen.
                                foreach (var TmpFile in Document.Files)
                                {
                                    if (TmpFile.Extension != ".xfdf")
                                    {
                                        File = TmpFile;
                                        break;
                                    }
                                }

                                if (File == null)
                                {
                                    Attachment.FileSourceImageSmall = null;
                                    Attachment.UriDisplayValue = Strings.NFPropertiesViewModel_PrepareAttachment_FEHLER__Keine_gültige_Datei_vorhanden;
                                    // This break leaves the outer switch, not a loop; the state
                                    // restore after the switch still runs.
                                    break;
                                }

                                // SetFileSource fills File.FileSource, which supplies both the
                                // icon and the Type tested below.
                                SystemService.SetFileSource(File);
                                Attachment.FileSourceImageSmall = File.FileSource.ImageSmall;

                                // For the four DependentFileName types the text is the title of
                                // the source structure node with a folder icon rather than a file
                                // path. A blank title gets one fallback text, a node that cannot
                                // be loaded another.
                                if (Attachment.AttachmentType == (int)NFAttachmentType.DependentFileName1 ||
                                     Attachment.AttachmentType == (int)NFAttachmentType.DependentFileName2 ||
                                     Attachment.AttachmentType == (int)NFAttachmentType.DependentFileName3 ||
                                     Attachment.AttachmentType == (int)NFAttachmentType.DependentFileName4)
                                {
                                    Attachment.FileSourceImageSmall = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/16x16/Akte-16x16.png") as BitmapSource);

                                    var StructureNode = RepositoryService.GetStructureNode(SourceEngineNamePostfix, SourceRepositoryId, SourceStructureNodeId);
                                    if (StructureNode != null)
                                    {
                                        Attachment.UriDisplayValue = StructureNode.Title;
                                        if (string.IsNullOrWhiteSpace(Attachment.UriDisplayValue))
                                        {
                                            Attachment.UriDisplayValue = Strings.NFPropertiesViewModel_PrepareAttachment__Akte_ohne_Namen_bzw__Aktenzeichen_;
                                        }
                                    }
                                    // Still blank here only when the structure node was not found,
                                    // since a found node with a blank title already received its
                                    // fallback.
                                    if (string.IsNullOrWhiteSpace(Attachment.UriDisplayValue))
                                    {
                                        Attachment.UriDisplayValue = Strings.NFPropertiesViewModel_PrepareAttachment_____Die_zugehörige_Akte_kann_nicht_geladen_werden____;
                                        break;
                                    }

                                    break;
                                }

                                // The text depends on where the file is stored: FileSystem shows
                                // the full path in the active project's workspace, combined with
                                // ZetaLongPaths so long paths are handled; Elvobex shows only name
                                // and extension; Cmis shows a fixed text. Any other type keeps the
                                // empty text set at the start.
                                switch (File.FileSource.Type)
                                {
                                    case "FileSystem":
                                        Attachment.UriDisplayValue = ZlpPathHelper.Combine(InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath, File.Name + File.Extension);
                                        break;
                                    case "Elvobex":
                                        Attachment.UriDisplayValue = File.Name + File.Extension;
                                        break;
                                    case "Cmis":
                                        Attachment.UriDisplayValue = Strings.NFPropertiesViewModel_PrepareAttachment__CMIS_;
                                        break;
                                }
                            }
                            else
                            {
                                Attachment.UriDisplayValue = Strings.NFPropertiesViewModel_PrepareAttachment_____Das_angebundene_Dokument_kann_nicht__mehr__gefunden_werden____;
                            }
                        }
                        else
                        {
                            Attachment.UriDisplayValue = Strings.NFPropertiesViewModel_PrepareAttachment_____Das_angebundene_Dokument_kann_nicht__mehr__gefunden_werden____;
                        }
                    }
                    else
                    {
                        Attachment.UriDisplayValue = Strings.NFPropertiesViewModel_PrepareAttachment_____Das_angebundene_Dokument_kann_nicht__mehr__gefunden_werden____;
                    }
                }
                break;

                // Web links keep the icon but hide the URI text.
                case (int)NFAttachmentType.Http:
                    Attachment.FileSourceImageSmall = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/16x16/Http-16x16.png") as BitmapSource);
                    Attachment.ShowUriDisplayValue = false;
                    break;

                // These types show their own icon and the raw Uri.
                case (int)NFAttachmentType.JurisOnline:
                    Attachment.FileSourceImageSmall = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/16x16/JurisOnline_16x16.png") as BitmapSource);
                    Attachment.UriDisplayValue = Attachment.Uri;
                    break;
                case (int)NFAttachmentType.EFile:
                    Attachment.FileSourceImageSmall = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/16x16/Akte-16x16.png") as BitmapSource);
                    Attachment.UriDisplayValue = Attachment.Uri;
                    break;
                case (int)NFAttachmentType.Eip:
                    Attachment.FileSourceImageSmall = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/16x16/eIP_logo_16x16.png") as BitmapSource);
                    Attachment.UriDisplayValue = Attachment.Uri;
                    break;

                // Unknown types fall back to the question-mark icon and the raw Uri.
                default:
                    Attachment.FileSourceImageSmall = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/questionmark_green_16x16.png") as BitmapSource);
                    Attachment.UriDisplayValue = Attachment.Uri;
                    break;
            }

            // Restoring the saved state keeps the display updates from marking the attachment as
            // changed.
            Attachment.State = CurrentState;
        }
        #endregion // Private Methods

        #region Overrides of NFViewModel
        /// <summary>
        /// Subscribes all selection and refresh events on the UI thread and joins the shutdown and
        /// all-projects-closed registries. The visibility entry is written before the guard, so
        /// repeated calls still record the pane's current visibility, while the guard stops
        /// handlers from being subscribed twice. The Contains checks keep each registry to a single
        /// entry for this instance.
        /// </summary>
        public override void SubscribeToEvents()
        {
            if (View != null)
            {
                InfrastructureClientService.LoadedModulesAndVisibility["NFPropertiesModule"] = View.Hidden() == false;
            }

            if (_SubscribedToEvents == true)
                return;

            base.SubscribeToEvents();
            EventAggregator.GetEvent<NFRefreshPropertiesViewEvent>().Subscribe(Refresh, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProjectActivatedEvent>().Subscribe((ProjectActivated), ThreadOption.UIThread);
            EventAggregator.GetEvent<NFTreeNodesSelectedEvent>().Subscribe(TreeNodesSelected, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFTreeNodesUnSelectedEvent>().Subscribe(TreeNodesUnSelected, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFItemRowsSelectedEvent>().Subscribe(ItemRowsSelected, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFItemRowsUnSelectedEvent>().Subscribe(ItemRowsUnSelected, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFStructureNodeSelectedInRelationEvent>().Subscribe(StructureNodeSelected, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFListItemSelectedInRelationEvent>().Subscribe(ListItemSelected, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFRelationColumnSelectedInRelationEvent>().Subscribe(RelationColumnSelected, ThreadOption.UIThread); 
            EventAggregator.GetEvent<NFTagConfigurationChangedEvent>().Subscribe(TagConfigurationChanged, ThreadOption.UIThread);

            _SubscribedToEvents = true;
            if (InfrastructureClientService.AllProjectsClosedSubscribers.Contains(this) == false)
                InfrastructureClientService.AllProjectsClosedSubscribers.Add(this);
            if (InfrastructureClientService.ShutDownSubscribers.Contains(this) == false)
                InfrastructureClientService.ShutDownSubscribers.Add(this);
        }

        /// <summary>
        /// Mirror of SubscribeToEvents: the module is recorded as invisible on every call, and the
        /// handlers and registry entries are removed only if currently subscribed, so calling it
        /// twice is harmless.
        /// </summary>
        public override void UnsubscribeFromEvents()
        {
            if (View != null)
            {
                InfrastructureClientService.LoadedModulesAndVisibility["NFPropertiesModule"] = false;
            }

            if (_SubscribedToEvents == false)
                return;

            base.UnsubscribeFromEvents();
            
            EventAggregator.GetEvent<NFRefreshPropertiesViewEvent>().Unsubscribe(Refresh);
            EventAggregator.GetEvent<NFProjectActivatedEvent>().Unsubscribe(ProjectActivated);
            EventAggregator.GetEvent<NFTreeNodesSelectedEvent>().Unsubscribe(TreeNodesSelected);
            EventAggregator.GetEvent<NFTreeNodesUnSelectedEvent>().Unsubscribe(TreeNodesUnSelected);
            EventAggregator.GetEvent<NFItemRowsSelectedEvent>().Unsubscribe(ItemRowsSelected);
            EventAggregator.GetEvent<NFItemRowsUnSelectedEvent>().Unsubscribe(ItemRowsUnSelected);
            EventAggregator.GetEvent<NFStructureNodeSelectedInRelationEvent>().Unsubscribe(StructureNodeSelected);
            EventAggregator.GetEvent<NFListItemSelectedInRelationEvent>().Unsubscribe(ListItemSelected);
            EventAggregator.GetEvent<NFRelationColumnSelectedInRelationEvent>().Unsubscribe(RelationColumnSelected);
            EventAggregator.GetEvent<NFTagConfigurationChangedEvent>().Unsubscribe(TagConfigurationChanged);

            _SubscribedToEvents = false;
            if (InfrastructureClientService.AllProjectsClosedSubscribers.Contains(this) == true)
                InfrastructureClientService.AllProjectsClosedSubscribers.Remove(this);
            if (InfrastructureClientService.ShutDownSubscribers.Contains(this) == true)
                InfrastructureClientService.ShutDownSubscribers.Remove(this);
        }

        public override void UpdateCommandStates()
        {
        }

        /// <summary>
        /// Reads the width with a default of 200.0 and the extended-view flag with a default of
        /// false; setting ShowExtendedView through its property also triggers Refresh.
        /// </summary>
        public override void GetSettings()
        {
            LabelColumnWidth = SystemService.GetDoubleSetting("PropertiesViewLabelColumnWidth", 200.0);
            ShowExtendedView = SystemService.GetBoolSetting("ShowExtendedPropertiesView", false);
        }

        /// <summary>
        /// Uses the same keys as GetSettings; called from Dispose and ShutDown.
        /// </summary>
        public override void SaveSettings()
        {
            SystemService.SaveSetting("PropertiesViewLabelColumnWidth", LabelColumnWidth);
            SystemService.SaveSetting("ShowExtendedPropertiesView", ShowExtendedView);
        }

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion // Overrides of NFViewModel
    }
}
