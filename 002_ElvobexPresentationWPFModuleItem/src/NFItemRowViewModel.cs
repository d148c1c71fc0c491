/*
 * Wraps one node (a project, structure node or list item) as a row of an items table or tree. For
 * link rows, a second list item in LinkNode supplies the relation-column, parent and deletion
 * data. Six tag columns form three pairs: choosing a value in column 1, 3 or 5 rebuilds the option
 * list of column 2, 4 or 6 from the tag configuration's second-level tags and re-selects the
 * node's stored value. Unless the parent view model's PreventSelectionEvents is raised, every tag
 * setter records an undo action, saves the row through the parent, copies the tags into the list
 * item's flat fields and pushes the same value onto the other selected rows. The constructor sets
 * the initial tag ids with that flag raised and then calls Node.Modified(false). Moving list items
 * between relation columns and deleting them both go through the parent's repository service,
 * command manager and event aggregator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Items
{
    /// <summary>
    /// Node, LinkNode, IsLink, Category, MyStructureItemViewModel and RaisePropertyChanged are
    /// inherited members that this class reads and assigns.
    /// </summary>
    public sealed class NFItemRowViewModel : NFViewModelLight
    {
        #region Fields

        private bool _Disposed                                                      = false;
        private bool _IsSelected                                                    = false;
        private bool _IsExpanded                                                    = false;
        private bool _IsChecked                                                     = false;
        private bool _IsClipboardCut                                                = false;
        /// <summary>
        /// Almost every member reaches services, the current selection and the
        /// PreventSelectionEvents and PopulatingTable flags through this reference, so it has to be
        /// set before anything else runs.
        /// </summary>
        private INFItemsViewModel _ParentViewModel                                  = null;
        private Guid _RelationColumnGuid                                            = Guid.Empty;
        /// <summary>
        /// Per-row cache of relation-column categories, keyed by full category name.
        /// RelationColumnCategory fills it lazily, so the system service is asked only once per
        /// name for this row.
        /// </summary>
        private readonly Dictionary<string, NFCategory> _RelationColumnCategories   = null;
        /// <summary>
        /// Backing fields of the six tag columns. Guid.Empty means no value, which matches the
        /// blank entry that the odd-numbered setters put into each dependent list.
        /// </summary>
        private Guid _Tag1Id                                                        = Guid.Empty;
        private Guid _Tag2Id                                                        = Guid.Empty;
        private Guid _Tag3Id                                                        = Guid.Empty;
        private Guid _Tag4Id                                                        = Guid.Empty;
        private Guid _Tag5Id                                                        = Guid.Empty;
        private Guid _Tag6Id                                                        = Guid.Empty;
        /// <summary>
        /// Fixed id of the placeholder entry with text Strings.NFItemRowViewModel_Tag1Id__Neu____
        /// that the odd-numbered setters add to each dependent list. Matching against stored tag
        /// text skips this id and Guid.Empty, so a stored value never selects either placeholder.
        /// </summary>
        private readonly Guid _ComboBoxNewEntryId                                   = new Guid("B5F0D0FB-BC88-405D-A254-D0600B182764");

        #endregion

        #region Constructor + Destructor

        /// <summary>
        /// linkNode is only read when AsLink is true. For link rows, the relation-column, parent
        /// and delete logic use it instead of node. ItemsViewModel must not be null, because its
        /// MyStructureItemViewModel is read at once.
        /// </summary>
        public NFItemRowViewModel(INFItemsViewModel ItemsViewModel, NFItemRowViewModel parent, NFNode node, bool AsLink = false, NFNode linkNode = null)
        {
            // Assigned first because the category lookup and every tag setter below go through
            // ParentViewModel.
            ParentViewModel                = ItemsViewModel;
            Node                           = node;
            // MyStructureItemViewModel later supplies the engine endpoint postfix and the
            // repository id when a moved list item is saved.
            MyStructureItemViewModel       = ItemsViewModel.MyStructureItemViewModel;

            Parent                         = parent;
            IsLink                         = AsLink;
            LinkNode                       = linkNode;
            _RelationColumnCategories      = new Dictionary<string, NFCategory>();

            // Link rows ask for the full category name with true, all others with false.
            // UpdateCategory repeats exactly this choice.
            if (IsLink)
            {
                Category = ParentViewModel.SystemService.GetCategory(Node.DomainObjectType, Node.GetFullCategoryName(true));
            }
            else
            {
                Category = ParentViewModel.SystemService.GetCategory(Node.DomainObjectType, Node.GetFullCategoryName(false));
            }

            Children                      = new ObservableCollection<NFItemRowViewModel>();
            // Starts true so that a user edit on this row spreads to the other selected rows.
            // Another row sets it to false only for the moment it pushes a value into this row.
            CheckAllSelectedRows          = true;
            // The three dependent option lists must exist before any Tag1Id, Tag3Id or Tag5Id
            // assignment below, because those setters clear and refill them.
            Tag2Items                     = new NFObservableCollection<NFTagItem>();
            Tag4Items                     = new NFObservableCollection<NFTagItem>();
            Tag6Items                     = new NFObservableCollection<NFTagItem>();

            // Without a tag configuration, all six tag ids stay Guid.Empty and the Tag2, Tag4 and
            // Tag6 lists stay empty.
            if (ParentViewModel.InfrastructureClientService.CurrentTagConfiguration != null)
            {
                // Saves the flag and raises it, so the setters triggered below only set values and
                // rebuild lists: no undo actions, no Save, no property refresh events and no
                // copying to selected rows. The saved value is restored afterwards instead of
                // plain false, so a caller that already had the flag raised keeps it.
                bool _PreventSelectionEvents = ParentViewModel.PreventSelectionEvents;
                ParentViewModel.PreventSelectionEvents = true;

                // Each odd column first defaults to the first configured item. Example: if
                // Tag1Items[0] has the id Guid.Empty, that equals the field's initial value, so
                // the setter body is skipped and Tag2Items stays empty.
                if (ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag1Items.Any())
                {
                    Tag1Id = ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag1Items.First().Id;
                }
                if (ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag3Items.Any())
                {
                    Tag3Id = ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag3Items.First().Id;
                }
                if (ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag5Items.Any())
                {
                    Tag5Id = ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag5Items.First().Id;
                }

                // Only these three node types get their tags read. Any other type keeps the
                // defaults just set. The three branches run the same lookup on their own Tags
                // collection.
                switch (Node.DomainObjectType)
                {
                    case (int)NFDomainObjectType.Project:
                        if (Node is NFProject Prj)
                        {
                            // Selects the configured item whose text equals the stored ValueString
                            // exactly, using invariant culture and case-sensitive comparison.
                            // Example: a stored 'Red' does not match an item 'red', so the default
                            // from above stays. The two placeholder ids are never matched.
                            NFTag Tag = Prj.Tags.FirstOrDefault(T => T.Name == "$NF_Property1");
                            if (Tag != null)
                            {
                                NFTagItem TagItem = ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag1Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                if (TagItem != null)
                                {
                                    Tag1Id = TagItem.Id;
                                }
                            }

                            // Same lookup for column 3. Tag3Id's setter rebuilds Tag4Items, so
                            // column 4's stored value is re-selected inside that setter rather
                            // than here.
                            Tag = Prj.Tags.FirstOrDefault(T => T.Name == "$NF_Property3");
                            if (Tag != null)
                            {
                                NFTagItem TagItem = ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag3Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                if (TagItem != null)
                                {
                                    Tag3Id = TagItem.Id;
                                }
                            }

                            Tag = Prj.Tags.FirstOrDefault(T => T.Name == "$NF_Property5");
                            if (Tag != null)
                            {
                                NFTagItem TagItem = ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag5Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                if (TagItem != null)
                                {
                                    Tag5Id = TagItem.Id;
                                }
                            }
                        }
                        break;
                    case (int)NFDomainObjectType.StructureNode:
                        if (Node is NFStructureNode Str)
                        {
                            NFTag Tag = Str.Tags.FirstOrDefault(T => T.Name == "$NF_Property1");
                            if (Tag != null)
                            {
                                NFTagItem TagItem = ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag1Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                if (TagItem != null)
                                {
                                    Tag1Id = TagItem.Id;
                                }
                            }

                            Tag = Str.Tags.FirstOrDefault(T => T.Name == "$NF_Property3");
                            if (Tag != null)
                            {
                                NFTagItem TagItem = ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag3Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                if (TagItem != null)
                                {
                                    Tag3Id = TagItem.Id;
                                }
                            }

                            Tag = Str.Tags.FirstOrDefault(T => T.Name == "$NF_Property5");
                            if (Tag != null)
                            {
                                NFTagItem TagItem = ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag5Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                if (TagItem != null)
                                {
                                    Tag5Id = TagItem.Id;
                                }
                            }
                        }
                        break;
                    case (int)NFDomainObjectType.ListItem:
                        if (Node is NFListItem LI)
                        {
                            // For list items, the flat TagClass and TagValue fields are filled
                            // from the current tags before any setter runs. The setters skip this
                            // step while PreventSelectionEvents is raised.
                            FillTagProperties(LI);

                            NFTag Tag = LI.Tags.FirstOrDefault(T => T.Name == "$NF_Property1");
                            if (Tag != null)
                            {
                                NFTagItem TagItem = ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag1Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                if (TagItem != null)
                                {
                                    Tag1Id = TagItem.Id;
                                }
                            }

                            Tag = LI.Tags.FirstOrDefault(T => T.Name == "$NF_Property3");
                            if (Tag != null)
                            {
                                NFTagItem TagItem = ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag3Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                if (TagItem != null)
                                {
                                    Tag3Id = TagItem.Id;
                                }
                            }

                            Tag = LI.Tags.FirstOrDefault(T => T.Name == "$NF_Property5");
                            if (Tag != null)
                            {
                                NFTagItem TagItem = ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag5Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                if (TagItem != null)
                                {
                                    Tag5Id = TagItem.Id;
                                }
                            }
                        }
                        break;
                }

                ParentViewModel.PreventSelectionEvents = _PreventSelectionEvents;
           }

            // The Tag2 to Tag6 setters call Node.Modified(true) even while PreventSelectionEvents
            // is raised. This call comes after all of them, so it is the last one the node
            // receives during construction.
            Node.Modified(false);

            #region Command Initialisieren

            // CanNewSubNode returns true, so this command is never disabled.
            NewSubNodeCommand             = new DelegateCommand(OnNewSubNode, CanNewSubNode);

            #endregion
        }


        protected override void Dispose(bool disposing)
        {
            _Disposed = true;

            base.Dispose(disposing);
        }


        #endregion

        #region Properties

        public INFItemsViewModel ParentViewModel
        {
            get { return _ParentViewModel; }
            set
            {
                if (value != _ParentViewModel)
                {
                    _ParentViewModel = value;
                    RaisePropertyChanged("ParentViewModel");
                }
            }
        }

        /// <summary>
        /// Always the wrapped node's id, also on link rows, where LinkNode is not consulted.
        /// </summary>
        public Guid Id
        {
            get { return Node.Id; }
        }

        /// <summary>
        /// Returns the parent list item id for list-item rows, read from LinkNode on link rows.
        /// Returns Guid.Empty for other node types and for list items without a parent id. On a
        /// link row, LinkNode must be an NFListItem or the cast throws.
        /// </summary>
        public Guid ParentId
        {
            get
            {
                if (Node.DomainObjectType == (int)NFDomainObjectType.ListItem)
                {
                    if (IsLink)
                    {
                        if (((NFListItem)LinkNode).ListItemParentId.HasValue)
                        {
                            return ((NFListItem)LinkNode).ListItemParentId.Value;
                        }
                    }
                    else
                    {
                        if (((NFListItem)Node).ListItemParentId.HasValue)
                        {
                            return ((NFListItem)Node).ListItemParentId.Value;
                        }
                    }
                }

                return Guid.Empty;
            }
        }

        /// <summary>
        /// Follows the same rules as ParentId but returns the parent node itself, or null wherever
        /// ParentId would give Guid.Empty.
        /// </summary>
        public NFNode ListItemParent
        {
            get
            {
                if (Node.DomainObjectType == (int)NFDomainObjectType.ListItem)
                {
                    if (IsLink)
                    {
                        if (((NFListItem)LinkNode).ListItemParentId.HasValue)
                        {
                            return ((NFListItem)LinkNode).ListItemParent;
                        }
                    }
                    else
                    {
                        if (((NFListItem)Node).ListItemParentId.HasValue)
                        {
                            return ((NFListItem)Node).ListItemParent;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Reads as Guid.Empty when RelationColumn is null. Setting it moves every selected
        /// list-item row into the chosen column, not only this row.
        /// </summary>
        public Guid RelationColumnGuid
        {
            get { return RelationColumn == null ? Guid.Empty : RelationColumn.Id; }
            set
            {

                // Guid.Empty and the current column's id are ignored, so binding back the same
                // value does nothing.
                if (value != Guid.Empty && value != RelationColumn.Id)
                {
                    // An id that is not in RelationColumns leaves SelectedRelationColumn null and
                    // index at -1. The loop then moves nothing, but the refresh events below are
                    // still published.
                    NFRelationColumnViewModel SelectedRelationColumn = ParentViewModel.RelationColumns.FirstOrDefault(n => n.RelationColumn.Id == value);
                    // index is the zero-based position in RelationColumns and is written into the
                    // document URI as index + 1. Example: the third column gives index 2 and
                    // Relationsspalte 3.
                    int index = ParentViewModel.RelationColumns.IndexOf(SelectedRelationColumn);

                    foreach (NFItemRowViewModel row in ParentViewModel.SelectedRows)
                    {
                        // Rows that are not list items are skipped. On link rows, the LinkNode
                        // list item is the one that moves.
                        if (row.Node.DomainObjectType == (int)NFDomainObjectType.ListItem)
                        {
                            NFListItem ListItem = null;
                            if (row.IsLink)
                                ListItem = row.LinkNode as NFListItem;
                            else
                                ListItem = row.Node as NFListItem;

                            if (ListItem != null)
                            {
                                // The old column and old sort index are captured before the move,
                                // so the undo action can be given both positions.
                                NFRelationColumn OldRelationColumn = row.RelationColumn;
                                int OldSortIndex = ListItem.SortIndex;
                                if (SelectedRelationColumn != null)
                                {
                                    NFRelationColumn NewRelationColumn = SelectedRelationColumn.RelationColumn;
                                    OldRelationColumn.RemoveListItem(ListItem);
                                    NewRelationColumn.AddListItem(ListItem, -1, true);

                                    // The sort index is the new column's ListItems.Count as read
                                    // after AddListItem. Example: a column that held 4 items gives
                                    // 5 once the item has been appended, so the moved item sorts
                                    // last.
                                    ListItem.SortIndex = NewRelationColumn.ListItems.Count;
                                    ListItem.State     = NFEntityState.Modified;

                                    // Die Relationsspalte im Dokument-URI anpassen, damit sich der Dateiname aktualisiert.
                                    if (ListItem.Attachments.Count > 0
                                        && ListItem.Attachments[0].AttachmentType == (int)NFAttachmentType.Elvobex
                                       )
                                    {
                                        // The stored URI string is parsed into AkteURI, only its
                                        // Relationsspalte is changed, and the rebuilt string
                                        // replaces the old one. Only the first attachment is
                                        // looked at.
                                        TabletAnwendung.NORSAVIKShared.AkteURI URI =
                                            new TabletAnwendung.NORSAVIKShared.AkteURI(ListItem.Attachments[0].Uri) {Relationsspalte = index + 1};
                                        ListItem.Attachments[0].Uri = URI.ToString();
                                    }

                                    // The move is recorded for undo only when the save result is
                                    // Ok. The row is refreshed either way, so after a failed save
                                    // the in-memory move stays visible without an undo entry.
                                    if (ParentViewModel.RepositoryService.SaveListItem(
                                            MyStructureItemViewModel.Engine.EndpointNamePostfix,
                                            MyStructureItemViewModel.Repository.Id,
                                            ListItem,
                                            true) == NFSaveResult.Ok)
                                    {
                                        ParentViewModel.CommandManager.AddMoveAction(
                                            ListItem,
                                            MyStructureItemViewModel,
                                            MyStructureItemViewModel,
                                            OldRelationColumn,
                                            NewRelationColumn, OldSortIndex, ListItem.SortIndex);
                                    }

                                    // Re-raises RelationColumnGuid and RelationColumnCategory
                                    // among others, so the moved row's bindings show its new
                                    // column.
                                    row.Refresh();
                                }
                            }
                        }
                    }

                    // The other views are told once, after all selected rows have moved. The
                    // relation view is told only when the parent shows a structure node; the text
                    // editor and properties views are always told, with null as payload.
                    if (ParentViewModel.Node is NFStructureNode)
                    {
                        ParentViewModel.EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(ParentViewModel.Node as NFStructureNode);
                    }

                    ParentViewModel.EventAggregator.GetEvent<NFRefreshTextEditorViewEvent>().Publish(null);
                    ParentViewModel.EventAggregator.GetEvent<NFRefreshPropertiesViewEvent>().Publish(null);
                }
            }
        }

        /// <summary>
        /// Returns the list item's own column (LinkNode's on link rows) when RelationColumnId has a
        /// value. Otherwise, and for every non-list-item row, it returns the parent's
        /// RelationColumnDummy.
        /// </summary>
        public NFRelationColumn RelationColumn
        {
            get
            {
                if (Node.DomainObjectType == (int)NFDomainObjectType.ListItem)
                {
                    if (IsLink)
                    {
                        if (((NFListItem)LinkNode).RelationColumnId.HasValue)
                        {
                            return ((NFListItem)LinkNode).RelationColumn;
                        }
                    }
                    else
                    {
                        if (((NFListItem)Node).RelationColumnId.HasValue)
                        {
                            return ((NFListItem)Node).RelationColumn;
                        }
                    }
                }

                return _ParentViewModel.RelationColumnDummy;
            }
        }

        /// <summary>
        /// Chooses the category through GetParentRelationColumn, not through the RelationColumn
        /// property. There are three outcomes: a cached category for the column's full category
        /// name, the parent's dummy category for a list item without such a column, or
        /// NoRelationColumnCategory for any other node type.
        /// </summary>
        public NFCategory RelationColumnCategory
        {
            get
            {
                if (Node.DomainObjectType == (int)NFDomainObjectType.ListItem)
                {
                    NFRelationColumn relationColumn = null;
                    if (IsLink)
                    {
                        relationColumn = ((NFListItem)LinkNode).GetParentRelationColumn();
                    }
                    else
                    {
                        relationColumn = ((NFListItem)Node).GetParentRelationColumn();
                    }

                    if (relationColumn != null)
                    {
                        string FullCategoryName = relationColumn.GetFullCategoryName(false);
                        // On a cache miss, the system service is asked once and its result is
                        // stored even if it is null. Later reads return that same entry without
                        // asking again.
                        if (!_RelationColumnCategories.ContainsKey(FullCategoryName))
                        {
                            _RelationColumnCategories.Add(FullCategoryName,
                                ParentViewModel.SystemService.GetCategory((int)NFDomainObjectType.RelationColumn, FullCategoryName));
                        }

                        return _RelationColumnCategories[FullCategoryName];
                    }

                    return _ParentViewModel.RelationColumnDummyCategory;
                }

                return _ParentViewModel.NoRelationColumnCategory;
            }
        }

        /// <summary>
        /// Raises the notification and then calls SelectionChanged with the new value. Assigning
        /// the current value again does neither.
        /// </summary>
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                if (value != _IsSelected)
                {
                    _IsSelected = value;
                    RaisePropertyChanged("IsSelected");
                    SelectionChanged(_IsSelected);
                }
            }
        }

        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                if (value != _IsChecked)
                {
                    _IsChecked = value;
                    RaisePropertyChanged("IsChecked");
                }
            }
        }

        public bool IsExpanded
        {
            get { return _IsExpanded; }
            set
            {
                if (value != _IsExpanded)
                {
                    _IsExpanded = value;
                    RaisePropertyChanged("IsExpanded");
                }
            }
        }

        public bool IsClipboardCut
        {
            get { return _IsClipboardCut; }
            set
            {
                if (value != _IsClipboardCut)
                {
                    _IsClipboardCut = value;
                    RaisePropertyChanged("IsClipboardCut");
                }
            }
        }

        /// <summary>
        /// Only the first attachment decides. A node whose first attachment has another type counts
        /// as neither internal nor external, whatever its later attachments are.
        /// </summary>
        public bool IsInternalReference =>
            Node.HasAttachments && Node.GetAttachmentAtIndex(0) is NFAttachment Att &&
            Att.AttachmentType == (int)NFAttachmentType.Elvobex;

        /// <summary>
        /// Two attachment types count as external. Both reference checks are false when the node
        /// has no attachments.
        /// </summary>
        public bool IsExternalReference =>
            Node.HasAttachments && Node.GetAttachmentAtIndex(0) is NFAttachment Att &&
            (Att.AttachmentType == (int)NFAttachmentType.FileSystem ||
             Att.AttachmentType == (int)NFAttachmentType.Valvaria);

        /// <summary>
        /// Tests the runtime type of Node and is false when Node is null. CanDelete and the tag
        /// switches test DomainObjectType instead.
        /// </summary>
        public bool IsListItem => Node != null && Node is NFListItem;

        /// <summary>
        /// Top-level rows have no parent row. OnDelete removes such rows from the parent view
        /// model's Rows instead of from a Children list.
        /// </summary>
        public bool IsRoot => Parent == null;

        /// <summary>
        /// When true, a tag setter run by a user edit copies its value to the other selected rows.
        /// The copy loop sets it to false on each target around the assignment, so that row's
        /// setter does not walk the selection again, and then sets it back to true.
        /// </summary>
        public bool CheckAllSelectedRows { get; set; }

        public NFItemRowViewModel Parent { get; set; }

        public ObservableCollection<NFItemRowViewModel> Children { get; set; }

        public int OptionID { get; set; }

        /// <summary>
        /// Column 1 value. A change records undo, rebuilds the column 2 options and re-selects
        /// column 2, and then, for user edits, saves and spreads the value to the selection.
        /// </summary>
        public Guid Tag1Id
        {
            get { return _Tag1Id; }
            set
            {
                if (value != _Tag1Id)
                {
                    // The undo action receives the old and the new id. It is skipped while
                    // PreventSelectionEvents is raised, as it is during construction.
                    if (!ParentViewModel.PreventSelectionEvents)
                    {
                        ParentViewModel.CommandManager.AddEditTagAction(ParentViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel, Node, "$NF_Property1", _Tag1Id, value);
                    }

                    _Tag1Id = value;
                    RaisePropertyChanged("Tag1Id");

                    // Unlike the other five setters, column 1 does not call Node.Modified(true)
                    // while the table is being populated.
                    if (!ParentViewModel.PopulatingTable)
                        Node.Modified(true);

                    // Column 2 options depend on the column 1 value, so they are cleared on every
                    // change, even when no configuration is loaded.
                    Tag2Items.Clear();

                    if (ParentViewModel.InfrastructureClientService.CurrentTagConfiguration != null &&
                        ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag1Items.Any())
                    {
                        // Wird das Tag auf (Neu) gesetzt, wird kein Text eingefügt.
                        if (!ParentViewModel.PopulatingTable && _Tag1Id != Guid.Empty && Node.LogicalType == (int)NFLogicalType.ListItem)
                        {
                            // Only list-item rows outside table population insert text, and only
                            // when a text editor is open. An empty or whitespace text also inserts
                            // nothing, and the comparison with the placeholder text ignores case.
                            NFTagItem tld1 = ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag1Items.FirstOrDefault(
                                n => n.Id == _Tag1Id);

                            if (tld1 != null && !string.IsNullOrWhiteSpace(tld1.Text) &&
                                !tld1.Text.Equals(Strings.NFItemRowViewModel_Tag1Id__Neu____, StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (ParentViewModel.InfrastructureClientService.TextEditorView != null)
                                {
                                    ParentViewModel.InfrastructureClientService.TextEditorView.InsertText(tld1.Text, "text/plain", -1);
                                }
                            }
                        }

                        // The list always starts with a blank entry (Guid.Empty) and the
                        // placeholder entry, both with ColumnIndex 2.
                        Tag2Items.Add(new NFTagItem() {Id = Guid.Empty, Text = "", ColumnIndex = 2});
                        Tag2Items.Add(new NFTagItem() {Id = _ComboBoxNewEntryId, Text = Strings.NFItemRowViewModel_Tag1Id__Neu____, ColumnIndex = 2});
                        // If column 2 held another value, this runs Tag2Id's setter. Outside
                        // PreventSelectionEvents, that setter records its own undo step, saves and
                        // spreads to selected rows that have the same Tag1Id.
                        Tag2Id = Guid.Empty;

                        // Second-level tags are keyed by the column 1 id. With no entry for that
                        // id, column 2 keeps just the two placeholder entries.
                        if (ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags != null &&
                            (ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.ContainsKey(_Tag1Id)))
                        {
                            foreach (NFTag OptionsTag in ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags[_Tag1Id])
                            {
                                Tag2Items.Add(new NFTagItem(OptionsTag, 2));
                            }

                            // The sort orders by Text and includes both placeholder entries, so
                            // the placeholder ends up among the tag options according to its text.
                            Tag2Items.Sort(x => x.Text, ListSortDirection.Ascending);

                            // Re-selects the node's stored $NF_Property2 value by exact text, the
                            // same way the constructor does for columns 1, 3 and 5. Example: if
                            // the stored value is not among the options for the new column 1
                            // value, Tag2Id stays Guid.Empty.
                            switch (Node.DomainObjectType)
                            {
                                case (int)NFDomainObjectType.Project:
                                    if (Node is NFProject Prj)
                                    {
                                        NFTag Tag = Prj.Tags.FirstOrDefault(T => T.Name == "$NF_Property2");
                                        if (Tag != null)
                                        {
                                            NFTagItem TagItem = Tag2Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                            if (TagItem != null)
                                            {
                                                Tag2Id = TagItem.Id;
                                            }
                                        }
                                    }
                                    break;
                                case (int)NFDomainObjectType.StructureNode:
                                    if (Node is NFStructureNode Str)
                                    {
                                        NFTag Tag = Str.Tags.FirstOrDefault(T => T.Name == "$NF_Property2");
                                        if (Tag != null)
                                        {
                                            NFTagItem TagItem = Tag2Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                            if (TagItem != null)
                                            {
                                                Tag2Id = TagItem.Id;
                                            }
                                        }
                                    }
                                    break;
                                case (int)NFDomainObjectType.ListItem:
                                    if (Node is NFListItem LI)
                                    {
                                        NFTag Tag = LI.Tags.FirstOrDefault(T => T.Name == "$NF_Property2");
                                        if (Tag != null)
                                        {
                                            NFTagItem TagItem = Tag2Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                            if (TagItem != null)
                                            {
                                                Tag2Id = TagItem.Id;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    // Everything below runs only for user edits, never while
                    // PreventSelectionEvents is raised.
                    if (!ParentViewModel.PreventSelectionEvents)
                    {
                        // Save runs before FillTagProperties. For project and structure-node rows,
                        // FillTagProperties receives null from the cast and returns at once.
                        ParentViewModel.Save(this);
                        FillTagProperties(Node as NFListItem);

                        // RefreshEventsAllowed can hold back the properties-view refresh without
                        // stopping the save.
                        if (ParentViewModel.RefreshEventsAllowed)
                        {
                            ParentViewModel.EventAggregator.GetEvent<NFRefreshPropertiesViewEvent>().Publish(null);
                        }

                        // Die Tags-Werte müssen für alle markierten Zeilen geändert werden
                        if (CheckAllSelectedRows)
                        {
                            // Every other selected row gets the same column 1 id. That rebuilds
                            // its own column 2 list and re-selects its own stored column 2 value.
                            // This row is skipped through Equals.
                            foreach (NFItemRowViewModel row in ParentViewModel.SelectedRows)
                            {
                                if (!row.Equals(this))
                                {
                                    row.CheckAllSelectedRows = false;
                                    row.Tag1Id = value;
                                    row.CheckAllSelectedRows = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Column 2 value, chosen from Tag2Items. It has no dependent column, so a change only
        /// records undo, calls Node.Modified(true), saves and spreads the value.
        /// </summary>
        public Guid Tag2Id
        {
            get { return _Tag2Id; }
            set
            {
                if (value != _Tag2Id)
                {
                    if (!ParentViewModel.PreventSelectionEvents)
                    {
                        ParentViewModel.CommandManager.AddEditTagAction(ParentViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel, Node, "$NF_Property2", _Tag2Id, value);
                    }

                    _Tag2Id = value;
                    RaisePropertyChanged("Tag2Id");
                    // Called even while PreventSelectionEvents or PopulatingTable is set, unlike
                    // in Tag1Id.
                    Node.Modified(true);

                    if (!ParentViewModel.PreventSelectionEvents)
                    {
                        ParentViewModel.Save(this);
                        FillTagProperties(Node as NFListItem);

                        if (ParentViewModel.RefreshEventsAllowed)
                        {
                            ParentViewModel.EventAggregator.GetEvent<NFRefreshPropertiesViewEvent>().Publish(null);
                        }

                        // Die Tags-Werte müssen für alle markierten Zeilen geändert werden
                        if (CheckAllSelectedRows)
                        {
                            foreach (NFItemRowViewModel row in ParentViewModel.SelectedRows)
                            {
                                // Only selected rows with the same column 1 value receive the id,
                                // because column 2 options come from the column 1 value. A row
                                // with a different column 1 value would get an id that is not in
                                // its own list.
                                if (!row.Equals(this) && row.Tag1Id == Tag1Id)
                                {
                                    row.CheckAllSelectedRows = false;
                                    row.Tag2Id = value;
                                    row.CheckAllSelectedRows = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors Tag1Id for the column 3 and 4 pair, with two differences: the node is marked
        /// modified even during table population, and no text is sent to the text editor.
        /// </summary>
        public Guid Tag3Id
        {
            get { return _Tag3Id; }
            set
            {
                if (value != _Tag3Id)
                {
                    if (!ParentViewModel.PreventSelectionEvents)
                    {
                        ParentViewModel.CommandManager.AddEditTagAction(ParentViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel, Node, "$NF_Property3", _Tag3Id, value);
                    }

                    _Tag3Id = value;
                    RaisePropertyChanged("Tag3Id");
                    Node.Modified(true);

                    // Column 4 options depend on column 3, so they are emptied here and refilled
                    // below from SecondLevelTags, keyed by the column 3 id.
                    Tag4Items.Clear();

                    if (ParentViewModel.InfrastructureClientService.CurrentTagConfiguration != null &&
                        ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag3Items.Any())
                    {
                        Tag4Items.Add(new NFTagItem() { Id = Guid.Empty, Text = "", ColumnIndex = 4});
                        Tag4Items.Add(new NFTagItem() { Id = _ComboBoxNewEntryId, Text = Strings.NFItemRowViewModel_Tag1Id__Neu____, ColumnIndex = 4});
                        // Same reset as for column 2. If column 4 held a value, this runs Tag4Id's
                        // setter with its undo and save steps outside PreventSelectionEvents.
                        Tag4Id = Guid.Empty;

                        if (ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags != null &&
                            (ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.ContainsKey(_Tag3Id)))
                        {
                            foreach (NFTag OptionsTag in ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags[_Tag3Id])
                            {
                                Tag4Items.Add(new NFTagItem(OptionsTag, 4));
                            }

                            Tag4Items.Sort(x => x.Text, ListSortDirection.Ascending);

                            // Re-selects the stored $NF_Property4 value by exact text. If nothing
                            // matches, Tag4Id stays Guid.Empty.
                            switch (Node.DomainObjectType)
                            {
                                case (int)NFDomainObjectType.Project:
                                    if (Node is NFProject Prj)
                                    {
                                        NFTag Tag = Prj.Tags.FirstOrDefault(T => T.Name == "$NF_Property4");
                                        if (Tag != null)
                                        {
                                            NFTagItem TagItem = Tag4Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                            if (TagItem != null)
                                            {
                                                Tag4Id = TagItem.Id;
                                            }
                                        }
                                    }
                                    break;
                                case (int)NFDomainObjectType.StructureNode:
                                    if (Node is NFStructureNode Str)
                                    {
                                        NFTag Tag = Str.Tags.FirstOrDefault(T => T.Name == "$NF_Property4");
                                        if (Tag != null)
                                        {
                                            NFTagItem TagItem = Tag4Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                            if (TagItem != null)
                                            {
                                                Tag4Id = TagItem.Id;
                                            }
                                        }
                                    }
                                    break;
                                case (int)NFDomainObjectType.ListItem:
                                    if (Node is NFListItem LI)
                                    {
                                        NFTag Tag = LI.Tags.FirstOrDefault(T => T.Name == "$NF_Property4");
                                        if (Tag != null)
                                        {
                                            NFTagItem TagItem = Tag4Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                            if (TagItem != null)
                                            {
                                                Tag4Id = TagItem.Id;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    // Same user-edit path as in Tag1Id: save, refill the flat fields, refresh,
                    // then copy the value to every other selected row.
                    if (!ParentViewModel.PreventSelectionEvents)
                    {
                        ParentViewModel.Save(this);
                        FillTagProperties(Node as NFListItem);

                        if (ParentViewModel.RefreshEventsAllowed)
                        {
                            ParentViewModel.EventAggregator.GetEvent<NFRefreshPropertiesViewEvent>().Publish(null);
                        }

                        // Die Tags-Werte müssen für alle markierten Zeilen geändert werden
                        if (CheckAllSelectedRows)
                        {
                            foreach (NFItemRowViewModel row in ParentViewModel.SelectedRows)
                            {
                                if (!row.Equals(this))
                                {
                                    row.CheckAllSelectedRows = false;
                                    row.Tag3Id = value;
                                    row.CheckAllSelectedRows = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like Tag2Id for the column 3 and 4 pair.
        /// </summary>
        public Guid Tag4Id
        {
            get { return _Tag4Id; }
            set
            {
                if (value != _Tag4Id)
                {
                    if (!ParentViewModel.PreventSelectionEvents)
                    {
                        ParentViewModel.CommandManager.AddEditTagAction(ParentViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel, Node, "$NF_Property4", _Tag4Id, value);
                    }

                    _Tag4Id = value;
                    RaisePropertyChanged("Tag4Id");
                    Node.Modified(true);

                    if (!ParentViewModel.PreventSelectionEvents)
                    {
                        ParentViewModel.Save(this);
                        FillTagProperties(Node as NFListItem);

                        if (ParentViewModel.RefreshEventsAllowed)
                        {
                            ParentViewModel.EventAggregator.GetEvent<NFRefreshPropertiesViewEvent>().Publish(null);
                        }

                        // Die Tags-Werte müssen für alle markierten Zeilen geändert werden
                        if (CheckAllSelectedRows)
                        {
                            foreach (NFItemRowViewModel row in ParentViewModel.SelectedRows)
                            {
                                // The value spreads only to rows that share this row's column 3
                                // value, since only their column 4 lists hold the same options.
                                if (!row.Equals(this) && row.Tag3Id == Tag3Id)
                                {
                                    row.CheckAllSelectedRows = false;
                                    row.Tag4Id = value;
                                    row.CheckAllSelectedRows = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors Tag3Id for the column 5 and 6 pair, including the unconditional
        /// Node.Modified(true).
        /// </summary>
        public Guid Tag5Id
        {
            get { return _Tag5Id; }
            set
            {
                if (value != _Tag5Id)
                {
                    if (!ParentViewModel.PreventSelectionEvents)
                    {
                        ParentViewModel.CommandManager.AddEditTagAction(ParentViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel, Node, "$NF_Property5", _Tag5Id, value);
                    }

                    _Tag5Id = value;
                    RaisePropertyChanged("Tag5Id");
                    Node.Modified(true);

                    Tag6Items.Clear();

                    if (ParentViewModel.InfrastructureClientService.CurrentTagConfiguration != null &&
                        ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag5Items.Any())
                    {
                        Tag6Items.Add(new NFTagItem() { Id = Guid.Empty, Text = "", ColumnIndex = 6});
                        Tag6Items.Add(new NFTagItem() { Id = _ComboBoxNewEntryId, Text = Strings.NFItemRowViewModel_Tag1Id__Neu____, ColumnIndex = 6});
                        // Resets column 6 before its options are refilled. If column 6 held a
                        // value, this runs Tag6Id's setter.
                        Tag6Id = Guid.Empty;

                        if (ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags != null &&
                            (ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.ContainsKey(_Tag5Id)))
                        {
                            foreach (NFTag OptionsTag in ParentViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags[_Tag5Id])
                            {
                                Tag6Items.Add(new NFTagItem(OptionsTag, 6));
                            }

                            Tag6Items.Sort(x => x.Text, ListSortDirection.Ascending);

                            // Restores the stored $NF_Property6 value by exact text match, leaving
                            // Guid.Empty when nothing matches.
                            switch (Node.DomainObjectType)
                            {
                                case (int)NFDomainObjectType.Project:
                                    if (Node is NFProject Prj)
                                    {
                                        NFTag Tag = Prj.Tags.FirstOrDefault(T => T.Name == "$NF_Property6");
                                        if (Tag != null)
                                        {
                                            NFTagItem TagItem = Tag6Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                            if (TagItem != null)
                                            {
                                                Tag6Id = TagItem.Id;
                                            }
                                        }
                                    }
                                    break;
                                case (int)NFDomainObjectType.StructureNode:
                                    if (Node is NFStructureNode Str)
                                    {
                                        NFTag Tag = Str.Tags.FirstOrDefault(T => T.Name == "$NF_Property6");
                                        if (Tag != null)
                                        {
                                            NFTagItem TagItem = Tag6Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                            if (TagItem != null)
                                            {
                                                Tag6Id = TagItem.Id;
                                            }
                                        }
                                    }
                                    break;
                                case (int)NFDomainObjectType.ListItem:
                                    if (Node is NFListItem LI)
                                    {
                                        NFTag Tag = LI.Tags.FirstOrDefault(T => T.Name == "$NF_Property6");
                                        if (Tag != null)
                                        {
                                            NFTagItem TagItem = Tag6Items.FirstOrDefault(T => T.Id != Guid.Empty && T.Id != _ComboBoxNewEntryId && T.Text.Equals(Tag.ValueString, StringComparison.InvariantCulture));
                                            if (TagItem != null)
                                            {
                                                Tag6Id = TagItem.Id;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    if (!ParentViewModel.PreventSelectionEvents)
                    {
                        ParentViewModel.Save(this);
                        FillTagProperties(Node as NFListItem);

                        if (ParentViewModel.RefreshEventsAllowed)
                        {
                            ParentViewModel.EventAggregator.GetEvent<NFRefreshPropertiesViewEvent>().Publish(null);
                        }

                        // Die Tags-Werte müssen für alle markierten Zeilen geändert werden
                        if (CheckAllSelectedRows)
                        {
                            foreach (NFItemRowViewModel row in ParentViewModel.SelectedRows)
                            {
                                if (!row.Equals(this))
                                {
                                    row.CheckAllSelectedRows = false;
                                    row.Tag5Id = value;
                                    row.CheckAllSelectedRows = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like Tag2Id for the column 5 and 6 pair.
        /// </summary>
        public Guid Tag6Id
        {
            get { return _Tag6Id; }
            set
            {
                if (value != _Tag6Id)
                {
                    if (!ParentViewModel.PreventSelectionEvents)
                    {
                        ParentViewModel.CommandManager.AddEditTagAction(ParentViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel, Node, "$NF_Property6", _Tag6Id, value);
                    }

                    _Tag6Id = value;
                    RaisePropertyChanged("Tag6Id");
                    Node.Modified(true);

                    if (!ParentViewModel.PreventSelectionEvents)
                    {
                        ParentViewModel.Save(this);
                        FillTagProperties(Node as NFListItem);

                        if (ParentViewModel.RefreshEventsAllowed)
                        {
                            ParentViewModel.EventAggregator.GetEvent<NFRefreshPropertiesViewEvent>().Publish(null);
                        }

                        // Die Tags-Werte müssen für alle markierten Zeilen geändert werden
                        if (CheckAllSelectedRows)
                        {
                            foreach (NFItemRowViewModel row in ParentViewModel.SelectedRows)
                            {
                                // Only rows that share this row's column 5 value are updated,
                                // because column 6 options come from column 5.
                                if (!row.Equals(this) && row.Tag5Id == Tag5Id)
                                {
                                    row.CheckAllSelectedRows = false;
                                    row.Tag6Id = value;
                                    row.CheckAllSelectedRows = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dependent option lists. Each is refilled in place by its odd-numbered setter (Clear,
        /// then Add) and is never replaced, so a bound combo box keeps the same collection
        /// instance.
        /// </summary>
        public NFObservableCollection<NFTagItem> Tag2Items { get; set; }

        public NFObservableCollection<NFTagItem> Tag4Items { get; set; }

        public NFObservableCollection<NFTagItem> Tag6Items { get; set; }

        #endregion

        #region Commands

        public ICommand NewSubNodeCommand { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Copies title, value and sort index of each "$NF_PropertyN" tag into the list item's flat
        /// fields. A null item does nothing, and tags with other names are ignored. If a name
        /// occurs twice, the later tag wins. Fields with no matching tag are emptied.
        /// </summary>
        private void FillTagProperties(NFListItem ListItem)
        {
            if (ListItem == null)
                return;

            // Called by the constructor for list items and after each user tag edit with Node as
            // NFListItem. Rows of other node types pass null here.
            foreach (NFTag Tag in ListItem.Tags)
            {
                switch (Tag.Name)
                {
                    case "$NF_Property1":
                        ListItem.TagClass1 = Tag.Title;
                        ListItem.TagValue1 = Tag.ValueString;
                        ListItem.TagValueSortIndex1 = Tag.SortIndex;
                        break;
                    case "$NF_Property2":
                        ListItem.TagClass2 = Tag.Title;
                        ListItem.TagValue2 = Tag.ValueString;
                        ListItem.TagValueSortIndex2 = Tag.SortIndex;
                        break;
                    case "$NF_Property3":
                        ListItem.TagClass3 = Tag.Title;
                        ListItem.TagValue3 = Tag.ValueString;
                        ListItem.TagValueSortIndex3 = Tag.SortIndex;
                        break;
                    case "$NF_Property4":
                        ListItem.TagClass4 = Tag.Title;
                        ListItem.TagValue4 = Tag.ValueString;
                        ListItem.TagValueSortIndex4 = Tag.SortIndex;
                        break;
                    case "$NF_Property5":
                        ListItem.TagClass5 = Tag.Title;
                        ListItem.TagValue5 = Tag.ValueString;
                        ListItem.TagValueSortIndex5 = Tag.SortIndex;
                        break;
                    case "$NF_Property6":
                        ListItem.TagClass6 = Tag.Title;
                        ListItem.TagValue6 = Tag.ValueString;
                        ListItem.TagValueSortIndex6 = Tag.SortIndex;
                        break;
                }
            }

            // Emptied after the loop, not before it, so a slot whose tag is still there is not
            // reset and set again (which would mark an unchanged list item modified).
            var Names = ListItem.Tags.Select(T => T.Name).ToList();
            if (!Names.Contains("$NF_Property1")) { ListItem.TagClass1 = ""; ListItem.TagValue1 = ""; ListItem.TagValueSortIndex1 = 0; }
            if (!Names.Contains("$NF_Property2")) { ListItem.TagClass2 = ""; ListItem.TagValue2 = ""; ListItem.TagValueSortIndex2 = 0; }
            if (!Names.Contains("$NF_Property3")) { ListItem.TagClass3 = ""; ListItem.TagValue3 = ""; ListItem.TagValueSortIndex3 = 0; }
            if (!Names.Contains("$NF_Property4")) { ListItem.TagClass4 = ""; ListItem.TagValue4 = ""; ListItem.TagValueSortIndex4 = 0; }
            if (!Names.Contains("$NF_Property5")) { ListItem.TagClass5 = ""; ListItem.TagValue5 = ""; ListItem.TagValueSortIndex5 = 0; }
            if (!Names.Contains("$NF_Property6")) { ListItem.TagClass6 = ""; ListItem.TagValue6 = ""; ListItem.TagValueSortIndex6 = 0; }
        }

        private void SelectionChanged(bool Selected)
        {
        }

        // Command
        private void OnNewSubNode()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            Mouse.OverrideCursor = null;
        }

        private bool CanNewSubNode()
        {
            return true;
        }

        /// <summary>
        /// Only raises change notifications. Bindings then re-read these values, several of which
        /// are computed on each read from the node, the link node and the attachments. The
        /// RelationColumnGuid setter calls this after moving a row.
        /// </summary>
        public void Refresh()
        {
            RaisePropertyChanged("RelationColumnGuid");
            RaisePropertyChanged("RelationColumnCategory");
            RaisePropertyChanged("IsLink");
            RaisePropertyChanged("IsSyncCopy");
            RaisePropertyChanged("IsInternalReference");
            RaisePropertyChanged("IsExternalReference");
        }

        /// <summary>
        /// Recomputes Category with the same link rule as the constructor.
        /// _RelationColumnCategories is left as it is.
        /// </summary>
        public void UpdateCategory()
        {
            if (IsLink)
            {
                Category = ParentViewModel.SystemService.GetCategory(Node.DomainObjectType, Node.GetFullCategoryName(true));
            }
            else
            {
                Category = ParentViewModel.SystemService.GetCategory(Node.DomainObjectType, Node.GetFullCategoryName(false));
            }
        }

        /// <summary>
        /// Deletes this row's list item through the repository. Only when that reports success are
        /// the item's in-memory ties and the row removed. Rows whose node is not a list item do
        /// nothing.
        /// </summary>
        public void OnDelete()
        {

            NFListItem ListItem = null;
            if (IsLink)
                ListItem = LinkNode as NFListItem;
            else
                ListItem = Node as NFListItem;

            // On link rows, the LinkNode list item is deleted, not Node.
            if (ListItem != null && ParentViewModel.RepositoryService.DeleteListItem(_ParentViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, _ParentViewModel.MyStructureItemViewModel.Repository.Id,
                ListItem.Id))
            {
                // The undo action is recorded before the item leaves its relation column, so the
                // action still receives that column.
                ParentViewModel.CommandManager.AddDeleteAction(_ParentViewModel.MyStructureItemViewModel, ListItem, ListItem.RelationColumn);

                // The item is detached from its relation column if it has one, otherwise from its
                // parent list item, never from both.
                if (ListItem.RelationColumn != null)
                {
                    ListItem.RelationColumn.RemoveListItem(ListItem);
                }
                else if (ListItem.ListItemParent != null)
                {
                    ListItem.ListItemParent.RemoveChild(ListItem);
                }

                // Child rows leave their parent's Children, and top-level rows leave Rows.
                if (Parent != null)
                {
                    Parent.Children.Remove(this);
                }
                else
                {
                    _ParentViewModel.Rows.Remove(this);
                }

                // Selection moves to the first remaining top-level row, or to null when Rows is
                // now empty. It does not stay near the deleted row.
                if (ParentViewModel.Rows.Any())
                {
                    ParentViewModel.SelectedRow = ParentViewModel.Rows[0];
                }
                else
                {
                    ParentViewModel.SelectedRow = null;
                }

                // Only in E2A mode, and only when the infrastructure service does not suppress it,
                // is the URI of the first Elvobex-type attachment published in an
                // NFDeleteValvariaAttachmentEvent. Items without such an attachment publish
                // nothing here.
                if (NFIntegrationContext.E2A && !ParentViewModel.InfrastructureClientService.PreventValvariaDeleteAttachmentMessage)
                {
                    NFAttachment valvariaAttachment = ListItem.Attachments.FirstOrDefault(att => att.AttachmentType == (int)NFAttachmentType.Elvobex);
                    if (valvariaAttachment != null)
                        ParentViewModel.EventAggregator.GetEvent<NFDeleteValvariaAttachmentEvent>().Publish(valvariaAttachment.Uri);
                }

                // Published for every successful delete, after the row has left the table and the
                // selection has moved.
                ParentViewModel.EventAggregator.GetEvent<NFListItemDeletedEvent>().Publish(ListItem);
            }
        }

        /// <summary>
        /// Tests Node's DomainObjectType, also on link rows, where OnDelete then works on LinkNode.
        /// </summary>
        public bool CanDelete()
        {
            return Node.DomainObjectType == (int)NFDomainObjectType.ListItem;
        }

        public override string ToString()
        {
            // Wraps the title in single quotes. Example: a node titled Plan gives 'Plan' with the
            // quotes, and a row without a node gives ?.
            return Node != null ? "'" + Node.Title + "'" : "?";
        }

        #endregion
    }
}
