/*
 * Represents one node in a project tree. Each node holds child nodes, relation columns of list
 * items, and sets of annotations, attachments, authorization contexts, tags and records. Two
 * static tables decide which node type may sit under a given project type or parent node type,
 * checked against a license bit mask. The add and remove methods keep back-references, foreign-key
 * ids and 1-based SortIndex numbering in step. Initialize, SetState, CreateNewIds, UpdateLinkIds
 * and FindDomainObject recurse through child nodes and relation columns. CreateClone and
 * ConvertToListItem build detached copies, and CopyFrom overwrites this node's state from another
 * node or a list item.
 */
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Common
{
    /// <summary>
    /// Serialized as a data contract with IsReference set, so an object met twice in the graph is
    /// written once and referenced afterwards. This is what lets a child's StructureNodeParent
    /// point back at a node that already lists it in Children without the serializer recursing
    /// forever.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class NFStructureNode : NFNode, IEquatable<NFStructureNode>, IValidatableObject
    {
        /// <summary>
        /// Valid children of a project: key: project type, value: dict with key: child type, value: list of licenses: value > 0 or null (no license required)
        /// </summary>
        private static readonly Dictionary<NFProjectType, Dictionary<NFStructureNodeType, List<NFLicense>>> _ValidProjectChildrenTypes = new Dictionary<NFProjectType, Dictionary<NFStructureNodeType, List<NFLicense>>>
        {
            {
                NFProjectType.Construction,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.Document, new List<NFLicense> {NFLicense.Professional , NFLicense.Expert, NFLicense.Demo} },
                    { NFStructureNodeType.Provider, new List<NFLicense> {NFLicense.Expert, NFLicense.Demo} },
                    { NFStructureNodeType.Supplier, new List<NFLicense> {NFLicense.Expert, NFLicense.Demo} },
                    { NFStructureNodeType.Index, new List<NFLicense> {NFLicense.Port , NFLicense.Viewer} },
                }
            },
            {
                NFProjectType.Partner,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.Document, new List<NFLicense> {NFLicense.Professional , NFLicense.Expert, NFLicense.Demo} },
                    { NFStructureNodeType.Index, new List<NFLicense> {NFLicense.Port , NFLicense.Viewer} },
                    { NFStructureNodeType.QueryIndex, new List<NFLicense> {NFLicense.Port} },
                    { NFStructureNodeType.ActiveIndex, new List<NFLicense> {NFLicense.Port} },
                }
            },
            {
                NFProjectType.Profiles,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.ProfileElement, null }
                }
            },
            {
                NFProjectType.Template,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.Document, new List<NFLicense> {NFLicense.Expert, NFLicense.Demo} },
                    { NFStructureNodeType.Provider, null },
                    { NFStructureNodeType.Supplier, null },
                }
            },
            {
                NFProjectType.Norm,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.NormModule, new List<NFLicense> {NFLicense.Professional , NFLicense.Expert, NFLicense.Demo} },
                    { NFStructureNodeType.NormPart, new List<NFLicense> {NFLicense.Professional , NFLicense.Expert, NFLicense.Demo} },
                }
            }
        };

        /// <summary>
        /// valid children of a structure node (No ChildType matching project valid children types, because child can be another type from the pool due to exceptional cases)
        /// </summary>
        private static readonly Dictionary<NFStructureNodeType, Dictionary<NFStructureNodeType, List<NFLicense>>> _ValidStructureNodeChildrenTypes =
            new Dictionary<NFStructureNodeType, Dictionary<NFStructureNodeType, List<NFLicense>>>
        {
            {
                NFStructureNodeType.Document,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.Document, new List<NFLicense> { NFLicense.Professional, NFLicense.Expert, NFLicense.Demo } },
                    { NFStructureNodeType.Provider, new List<NFLicense> { NFLicense.Expert , NFLicense.Demo} },
                    { NFStructureNodeType.Supplier, new List<NFLicense> { NFLicense.Expert , NFLicense.Demo} }
                }
            },
            {
                NFStructureNodeType.Index,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.ActiveIndex, new List<NFLicense> { NFLicense.Port } },
                    { NFStructureNodeType.QueryIndex, new List<NFLicense> { NFLicense.Port } },
                    { NFStructureNodeType.Provider, new List<NFLicense> { NFLicense.Viewer } },
                    { NFStructureNodeType.Supplier, new List<NFLicense> { NFLicense.Viewer } }
                }
            },
            {
                NFStructureNodeType.QueryIndex,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.QueryIndex, new List<NFLicense> { NFLicense.Port } },
                    { NFStructureNodeType.ActiveIndex, new List<NFLicense> { NFLicense.Port } }
                }
            },
            { NFStructureNodeType.ActiveIndex,null},
            {
                NFStructureNodeType.ProfileElement,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.ProfileGroup , null}
                }
            },
            {
                NFStructureNodeType.ProfileGroup,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.ProfileElement , null}
                }
            },
            {
                NFStructureNodeType.Provider,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.Action , null},
                    { NFStructureNodeType.BIMProject , null}
                }
            },
            {
                NFStructureNodeType.Supplier,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.Action , null},
                    { NFStructureNodeType.BIMProject , null}
                }
            },
            {
                NFStructureNodeType.Action,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.Correspondence, null },
                    { NFStructureNodeType.Task, null },
                    { NFStructureNodeType.Note, null },
                    { NFStructureNodeType.Milestone, null }
                }
            },
            {NFStructureNodeType.Correspondence, null },
            {
                NFStructureNodeType.Task,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.Correspondence, null },
                    { NFStructureNodeType.Task, null },
                    { NFStructureNodeType.Note, null },
                    { NFStructureNodeType.Milestone, null }
                }
            },
            {
                NFStructureNodeType.Milestone,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.Correspondence, null },
                    { NFStructureNodeType.Task, null },
                    { NFStructureNodeType.Note, null },
                    { NFStructureNodeType.Milestone, null }
                }
            },
            {
                NFStructureNodeType.Note,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.Correspondence, null },
                    { NFStructureNodeType.Task, null },
                    { NFStructureNodeType.Note, null },
                    { NFStructureNodeType.Milestone, null }
                }
            },
            {
            NFStructureNodeType.BIMProject,
            new Dictionary<NFStructureNodeType, List<NFLicense>>
            {
                { NFStructureNodeType.BIMModel, null }
            }
        },
            {NFStructureNodeType.BIMModel, null },
            {
                NFStructureNodeType.NormPart,
                new Dictionary<NFStructureNodeType, List<NFLicense>>
                {
                    { NFStructureNodeType.NormChapter, new List<NFLicense> { NFLicense.Professional, NFLicense.Expert , NFLicense.Demo} },
                    { NFStructureNodeType.NormTable, new List<NFLicense> { NFLicense.Professional, NFLicense.Expert, NFLicense.Demo } }
                }
            }
        };
        /// <summary>
        /// Set by Dispose before it defers to the base class; nothing else in this class reads it.
        /// </summary>
        private bool _Disposed;
        /// <summary>
        /// Backing store for DefaultViewType, so the setter can compare against the old value
        /// before raising change notifications.
        /// </summary>
        private int _DefaultViewType;

        /// <summary>
        /// Factory for a fresh node with the standard category. Initialize runs here on the empty
        /// collections the constructor just created, so only the base class part of Initialize has
        /// anything to do. ReferencedOn is stamped with local time, and MyProjectId is assigned
        /// after Initialize.
        /// </summary>
        public static NFStructureNode GetInstance(Guid ProjectId)
        {
            var StructureNode = new NFStructureNode
            {
                Category = "StructureNode_Standard"
            };
            StructureNode.Initialize();
            StructureNode.ReferencedOn = DateTime.Now;
            StructureNode.MyProjectId = ProjectId;
            return StructureNode;
        }

        /// <summary>
        /// Valid children of a project child setter
        /// </summary>
        /// <param name="ProjectType"></param>
        /// <param name="ChildStructureNodeType"></param>
        /// <param name="License"></param>
        /// <returns></returns>
        public static bool CanBeChildOfProject(NFProjectType ProjectType, NFStructureNodeType ChildStructureNodeType, int License)
        {
            // The project type must be a key, its inner table must be non-null, and the child type
            // must be listed there. For example, a Norm project accepts only NormModule and
            // NormPart, so asking about a Document child under Norm fails here and falls through
            // to false.
            if (_ValidProjectChildrenTypes.ContainsKey(ProjectType) &&
                _ValidProjectChildrenTypes[ProjectType] != null &&
                _ValidProjectChildrenTypes[ProjectType].ContainsKey(ChildStructureNodeType))
            {
                // A null license list means no license is needed, so the answer is true even when
                // License is 0. This applies, for example, to ProfileElement under a Profiles
                // project and to Provider or Supplier under a Template project.
                if (_ValidProjectChildrenTypes[ProjectType][ChildStructureNodeType] == null)
                {
                    return true;
                }
                // License is treated as a bit mask: each listed NFLicense is cast to int and ANDed
                // with it, and one nonzero result is enough. For example, passing a mask that
                // contains the bit of NFLicense.Expert makes Provider valid under Construction. A
                // mask holding only Professional's bit passes for Document but not for Provider,
                // unless those enum values share bits.
                return _ValidProjectChildrenTypes[ProjectType][ChildStructureNodeType].Any(SingleLicense => (License & (int)SingleLicense) != 0);
            }
            // Reached for an unknown project type or a child type not listed under it.
            return false;
        }

        /// <summary>
        /// Valid Children of a Structure Node child setter
        /// </summary>
        /// <param name="ParentStructureNodeType"></param>
        /// <param name="ChildStructureNodeType"></param>
        /// <param name="License"></param>
        /// <returns></returns>
        public static bool CanBeChildOfStructureNode(NFStructureNodeType ParentStructureNodeType, NFStructureNodeType ChildStructureNodeType, int License)
        {
            // Works the same way as CanBeChildOfProject, but over the parent-node table. Parents
            // mapped to null (ActiveIndex, Correspondence, BIMModel) fail the non-null check and
            // accept no child at all. Parent types with no key (NormModule, NormChapter,
            // NormTable, among others) also end in false.
            if (_ValidStructureNodeChildrenTypes.ContainsKey(ParentStructureNodeType) &&
                _ValidStructureNodeChildrenTypes[ParentStructureNodeType] != null &&
                _ValidStructureNodeChildrenTypes[ParentStructureNodeType].ContainsKey(ChildStructureNodeType))
            {
                // Null license list: always allowed. For example, Action or BIMProject under
                // Provider or Supplier, and Task, Note, Milestone or Correspondence under Action,
                // Task, Milestone or Note.
                if (_ValidStructureNodeChildrenTypes[ParentStructureNodeType][ChildStructureNodeType] == null)
                {
                    return true;
                }
                // The same child type can carry different license rules under different parents.
                // Provider under Document lists Expert and Demo, while Provider under Index lists
                // only Viewer. So one mask can be accepted under one parent and rejected under the
                // other.
                return _ValidStructureNodeChildrenTypes[ParentStructureNodeType][ChildStructureNodeType].Any(SingleLicense => (License & (int)SingleLicense) != 0);
            }
            // The pair is not in the table, so the child is not allowed.
            return false;
        }

        /// <summary>
        /// Creates every collection empty, so the add, copy, clone and traversal methods can
        /// iterate without null checks. Data contract deserialization does not run constructors, so
        /// after deserialization these collections hold only what the serialized data supplied.
        /// </summary>
        public NFStructureNode()
        {
            DomainObjectType = (int)NFDomainObjectType.StructureNode;
            //Shared properties

            Children = new System.Collections.ObjectModel.ObservableCollection<NFStructureNode>();
            RelationColumns = new System.Collections.ObjectModel.ObservableCollection<NFRelationColumn>();
            Attachments = new System.Collections.ObjectModel.ObservableCollection<NFAttachment>();
            AuthorizationContexts = new System.Collections.ObjectModel.ObservableCollection<NFAuthorizationContext>();
            Annotations = new System.Collections.ObjectModel.ObservableCollection<NFAnnotation>();
            Tags = new System.Collections.ObjectModel.ObservableCollection<NFTag>();
            Records = new System.Collections.ObjectModel.ObservableCollection<NFRecord>();
        }

        /// <summary>
        /// Marks the node disposed and passes the same Disposing flag on to the base class.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (!_Disposed)
            {
            }

            _Disposed = true;
            base.Dispose(Disposing);
        }

        /// <summary>
        /// Change notifications fire only on a real change. Assigning the current value raises
        /// neither the before nor the after notification.
        /// </summary>
        [DataMember]
        public int DefaultViewType
        {
            get => _DefaultViewType;
            set
            {
                if (value != _DefaultViewType)
                {
                    // The before notification is raised while the old value is still stored, and
                    // the after notification once the new value is in place.
                    NotifyBeforePropertyChanged("DefaultViewType");
                    _DefaultViewType = value;
                    NotifyPropertyChanged("DefaultViewType");
                }
            }
        }

        /// <summary>
        /// Set only for a node hanging directly under a project. AddChild, AddRelationColumn's
        /// counterpart for columns, and CreateClone all clear it together with Project. GetParent
        /// checks Project first, so a stale value here would hide the parent node.
        /// </summary>
        [DataMember]
        public Guid? ProjectId { get; set; }

        [DataMember]
        public virtual NFProject Project { get; set; }

        /// <summary>
        /// AddChild sets this to the parent's Id at the moment of the call, and RemoveChild clears
        /// it. Initialize and CreateNewIds rewrite it whenever the parent's Id changes, so it does
        /// not point at an old Id.
        /// </summary>
        [DataMember]
        public Guid? StructureNodeParentId { get; set; }

        [DataMember]
        public virtual NFStructureNode StructureNodeParent { get; set; }

        /// <summary>
        /// The order of this collection is the display order. AddChild and RemoveChild keep each
        /// entry's non-negative SortIndex equal to its 1-based position when entries are inserted
        /// or removed through them.
        /// </summary>
        [DataMember]
        public virtual System.Collections.ObjectModel.ObservableCollection<NFStructureNode> Children { get; set; }

        /// <summary>
        /// The first column, index 0, is where AddListItem puts new items.
        /// EnsureDefaultRelationColumn creates it when the collection is empty.
        /// </summary>
        [DataMember]
        public virtual System.Collections.ObjectModel.ObservableCollection<NFRelationColumn> RelationColumns { get; set; }

        [DataMember]
        public virtual System.Collections.ObjectModel.ObservableCollection<NFAttachment> Attachments { get; set; }

        [DataMember]
        public virtual System.Collections.ObjectModel.ObservableCollection<NFAuthorizationContext> AuthorizationContexts { get; set; }

        [DataMember]
        public virtual System.Collections.ObjectModel.ObservableCollection<NFAnnotation> Annotations { get; set; }
        [DataMember]

        public virtual System.Collections.ObjectModel.ObservableCollection<NFTag> Tags { get; set; }
        [DataMember]

        public virtual System.Collections.ObjectModel.ObservableCollection<NFRecord> Records { get; set; }
        /// <summary>
        /// Sets the same flag that CopyFrom(NFStructureNode) uses. That CopyFrom resets the flag to
        /// false in its finally block whatever it was before, so suppression turned on here ends
        /// after any such copy.
        /// </summary>
        public void ToggleSuppressEvents(bool onOrOff)
        {
            _suppressEvents = onOrOff;
        }

        /// <summary>
        /// Copies state from another node. A null source does nothing. Annotations and attachments
        /// are copied position by position, only for positions this node already has: with three
        /// source annotations and one local annotation, only the first is overwritten and none are
        /// added. Tags and records are padded first, so a source with three tags and a target with
        /// one gets two new tags before all three are copied. Entries beyond the source's count are
        /// left untouched in every collection.
        /// </summary>
        public void CopyFrom(NFStructureNode StructureNode)
        {
            if (StructureNode == null)
            {
                return;
            }

            //lock events
            _suppressEvents = true;

            // The finally block clears the suppression flag even when one of the nested CopyFrom
            // calls throws.
            try
            {
                base.CopyFrom(StructureNode);
                // Assigned through the property, so the usual change check runs while the
                // suppression flag is on.
                DefaultViewType = StructureNode.DefaultViewType;

                //copy annotations
                for (int i = 0; i < StructureNode.Annotations.Count; i++)
                {
                    // This guard skips source entries that have no local counterpart, because no
                    // annotations are added in this method.
                    if (Annotations.Count > i)
                    {
                        Annotations[i].CopyFrom(StructureNode.Annotations[i]);
                    }
                }

                //copy attachments
                for (int i = 0; i < StructureNode.Attachments.Count; i++)
                {
                    if (Attachments.Count > i)
                    {
                        Attachments[i].CopyFrom(StructureNode.Attachments[i]);
                    }
                }

                //copy tags
                while (StructureNode.Tags.Count > Tags.Count)
                {
                    // Each placeholder tag is created for this node's project, and AddTag links it
                    // back to this node. The next loop then overwrites its contents.
                    AddTag(NFTag.GetInstance(MyProjectId));
                }

                for (int i = 0; i < StructureNode.Tags.Count; i++)
                {
                    if (Tags.Count > i)
                    {
                        Tags[i].CopyFrom(StructureNode.Tags[i]);
                    }
                }

                //copy records
                while (StructureNode.Records.Count > Records.Count)
                {
                    // A placeholder record added only so the copy loop below has a target at this
                    // position; CopyFrom then overwrites its contents.
                    AddRecord(NFRecord.GetInstance(MyProjectId, "Unknown"));
                }

                for (int i = 0; i < StructureNode.Records.Count; i++)
                {
                    if (Records.Count > i)
                    {
                        Records[i].CopyFrom(StructureNode.Records[i]);
                    }
                }
            }
            finally
            {
                // Always ends suppression, even if the flag was on before this call.
                _suppressEvents = false;
            }
        }

        /// <summary>
        /// Same positional copy rules as the node overload. This overload neither touches the
        /// suppression flag nor copies DefaultViewType, so notifications behave according to
        /// whatever state the flag already has.
        /// </summary>
        public void CopyFrom(NFListItem ListItem)
        {
            if (ListItem == null)
            {
                return;
            }

            // Base state is copied first, so the collection copies below work on a node whose own
            // fields already match the list item.
            base.CopyFrom(ListItem);

            //copy annotations
            for (int i = 0; i < ListItem.Annotations.Count; i++)
            {
                if (Annotations.Count > i)
                {
                    Annotations[i].CopyFrom(ListItem.Annotations[i]);
                }
            }

            //copy attachments
            for (int i = 0; i < ListItem.Attachments.Count; i++)
            {
                if (Attachments.Count > i)
                {
                    Attachments[i].CopyFrom(ListItem.Attachments[i]);
                }
            }

            //copy tags
            while (ListItem.Tags.Count > Tags.Count)
            {
                // Pads tags so every tag on the list item gets a local counterpart. Annotations
                // and attachments are not padded.
                AddTag(NFTag.GetInstance(MyProjectId));
            }

            for (int i = 0; i < ListItem.Tags.Count; i++)
            {
                if (Tags.Count > i)
                {
                    Tags[i].CopyFrom(ListItem.Tags[i]);
                }
            }

            //copy records
            while (ListItem.Records.Count > Records.Count)
            {
                // The same padding for records, with placeholder records filled by the loop that
                // follows.
                AddRecord(NFRecord.GetInstance(MyProjectId, "Unknown"));
            }

            for (int i = 0; i < ListItem.Records.Count; i++)
            {
                if (Records.Count > i)
                {
                    Records[i].CopyFrom(ListItem.Records[i]);
                }
            }
        }

        /// <summary>
        /// Builds a new list item for the same project from this node's base state. With Deep set,
        /// each child node is converted recursively and added as a child of the new item. The items
        /// of every relation column are then cloned and added as further children, so the column
        /// grouping is lost. Authorization contexts, annotations, attachments, tags and records are
        /// cloned one by one. This node is left unchanged.
        /// </summary>
        public NFListItem ConvertToListItem(bool Deep = true)
        {
            NFListItem ListItem = NFListItem.GetInstance(MyProjectId);
            ListItem.CopyFrom(this);

            // Hyperlink and file categories keep their category unchanged. Other categories that
            // end in "_SyncCopy" keep the suffix, without adding it a second time.
            if (!Category.StartsWith("$FILE:") &&
                !Category.StartsWith("ElvobexHyperlink") &&
                Category.EndsWith("_SyncCopy") && !ListItem.Category.EndsWith("_SyncCopy"))
            {
                // For example, a node categorised "X_SyncCopy" whose list item came out of
                // CopyFrom as "X" becomes "X_SyncCopy". If the list item already reads
                // "X_SyncCopy", nothing is appended.
                ListItem.Category += "_SyncCopy";
            }

            // Child nodes are converted and added before the column items, so converted subnodes
            // are added first among the new item's children.
            if (Deep)
            {
                //clone standard children
                foreach (NFStructureNode Child in Children)
                {
                    // Deep is passed on as true, so the whole subtree below this node becomes
                    // nested list items.
                    ListItem.AddChild(Child.ConvertToListItem(true), -1, true);
                }
            }

            //clone listitems of relationcolumns
            foreach (NFRelationColumn Column in RelationColumns)
            {
                foreach (NFListItem OldListItem in Column.ListItems)
                {
                    // Each column item is cloned with all four flags set and attached directly to
                    // the new item, next to the converted child nodes.
                    ListItem.AddChild(OldListItem.CreateClone(true, true, true, true) as NFListItem, -1, true);
                }
            }

            //clone authorizationsettingscontexts
            foreach (NFAuthorizationContext Context in AuthorizationContexts)
            {
                // Contexts, annotations and attachments are cloned rather than moved, so this node
                // keeps its own instances.
                ListItem.AddAuthorizationContext(Context.CreateClone(true));
            }

            //clone annotations
            foreach (NFAnnotation Annotation in Annotations)
            {
                ListItem.AddAnnotation(Annotation.CreateClone(true, true));
            }

            //clone attachments
            foreach (NFAttachment Attachment in Attachments)
            {
                ListItem.AddAttachment(Attachment.CreateClone(true));
            }

            //clone tags
            foreach (NFTag Tag in Tags)
            {
                // Tags and records use the same CreateClone argument pattern that CreateClone
                // further down uses for them, with the first flag false.
                ListItem.AddTag(Tag.CreateClone(false, true, true, true) as NFTag);
            }

            //clone records
            foreach (NFRecord Record in Records)
            {
                ListItem.AddRecord(Record.CreateClone(false, true, true, true) as NFRecord);
            }

            return ListItem;
        }

        /// <summary>
        /// Adds a node as a child or re-links an existing one. Contains uses
        /// EqualityComparer&lt;NFStructureNode&gt;.Default, which calls Equals below, so a
        /// different instance with the same Id counts as already present and is not added. The
        /// parent links are still written onto it. The return value is the child count, not the
        /// position of the node.
        /// </summary>
        public int AddChild(NFStructureNode Node, int Index = -1)
        {
            //never reset the guids of object copies as this would break heritage
            if (!Children.Contains(Node))
            {
                // An index inside [0, Count) inserts at that position. A negative index or one
                // equal to or beyond Count appends.
                if (Index >= 0 && Index < Children.Count)
                {
                    // SortIndex is 1-based. Inserting at Index 1 gives the node SortIndex 2, and
                    // it is marked modified only if that changes its value.
                    if (Node.SortIndex != Index + 1)
                    {
                        Node.SortIndex = Index + 1;
                        Node.Modified(true);
                    }

                    Children.Insert(Index, Node);
                    // Siblings from the new position onward move down one place. With SortIndex
                    // values 1, 2, 3 and an insert at Index 1, the old 2 and 3 become 3 and 4 and
                    // are marked modified.
                    for (int i = Index + 1; i < Children.Count; i++)
                    {
                        // Entries with a negative SortIndex are skipped and keep their value.
                        if (Children[i].SortIndex >= 0)
                        {
                            Children[i].SortIndex++;
                            Children[i].Modified(true);
                        }
                    }
                }
                else
                {
                    // Only a node whose SortIndex is still 0 is numbered. With three children it
                    // gets 4, while a node that already carries a SortIndex keeps it. No Modified
                    // call happens on this path.
                    if (Node.SortIndex == 0)
                    {
                        Node.SortIndex = Children.Count + 1;
                    }
                    Children.Add(Node);
                }
            }

            // A node is attached either to a project or to a parent node, never both. The project
            // link is cleared because GetParent prefers Project. The parent Id written is the
            // current Id, which Initialize and CreateNewIds rewrite if it changes later.
            Node.Project = null;
            Node.ProjectId = null;
            Node.StructureNodeParent = this;
            Node.StructureNodeParentId = Id;
            return Children.Count;
        }

        /// <summary>
        /// Searches only this node's own relation columns, in order, and removes the first item
        /// with that Id from its column. Child nodes are not searched, and an unknown Id does
        /// nothing.
        /// </summary>
        public void RemoveListItem(Guid ListItemGuid)
        {
            foreach (NFRelationColumn Column in RelationColumns)
            {
                NFListItem l = Column.ListItems.FirstOrDefault(n => n.Id == ListItemGuid);
                if (l != null)
                {
                    Column.RemoveListItem(l);
                    return;
                }
            }
        }

        /// <summary>
        /// Looks only among the direct children; deeper descendants with that Id are not found.
        /// </summary>
        public void RemoveChild(Guid ChildGuid)
        {
            NFStructureNode Node = Children.FirstOrDefault(n => n.Id == ChildGuid);
            if (Node != null)
            {
                RemoveChild(Node);
            }
        }

        /// <summary>
        /// Mirror of AddChild: siblings after the removed position with a non-negative SortIndex
        /// move up one place. With SortIndex values 1, 2, 3, 4, removing the second child turns 3
        /// and 4 into 2 and 3. The removed node keeps its own SortIndex but loses its parent links.
        /// A node that is not a child is ignored.
        /// </summary>
        public void RemoveChild(NFStructureNode Node)
        {
            if (Children.Contains(Node))
            {
                int Index = Children.IndexOf(Node);
                Children.Remove(Node);
                for (int i = Index; i < Children.Count; i++)
                {
                    if (Children[i].SortIndex >= 0)
                    {
                        Children[i].SortIndex--;
                        Children[i].Modified(true);
                    }
                }

                Node.StructureNodeParent = null;
                Node.StructureNodeParentId = null;
            }
        }

        /// <summary>
        /// Uses the same insert, append and 1-based SortIndex scheme as AddChild, but for relation
        /// columns. Afterwards the column is linked to this node and unlinked from any project,
        /// even if it was already present. The return value is the column count.
        /// </summary>
        public int AddRelationColumn(NFRelationColumn Column, int Index = -1)
        {
            if (!RelationColumns.Contains(Column))
            {
                if (Index >= 0 && Index < RelationColumns.Count)
                {
                    if (Column.SortIndex != Index + 1)
                    {
                        Column.SortIndex = Index + 1;
                        Column.Modified(true);
                    }

                    RelationColumns.Insert(Index, Column);
                    for (int i = Index + 1; i < RelationColumns.Count; i++)
                    {
                        if (RelationColumns[i].SortIndex >= 0)
                        {
                            RelationColumns[i].SortIndex++;
                            RelationColumns[i].Modified(true);
                        }
                    }
                }
                else
                {
                    if (Column.SortIndex == 0)
                    {
                        Column.SortIndex = RelationColumns.Count + 1;
                    }
                    RelationColumns.Add(Column);
                }
            }
            Column.Project = null;
            Column.ProjectId = null;
            Column.StructureNode = this;
            Column.StructureNodeId = Id;
            return RelationColumns.Count;
        }

        /// <summary>
        /// Returns the position the column had before removal, or -1 when it was not here. Later
        /// columns with a non-negative SortIndex move up one, as in RemoveChild.
        /// </summary>
        public int RemoveRelationColumn(NFRelationColumn Column)
        {
            int Index = -1;
            if (RelationColumns.Contains(Column))
            {
                Index = RelationColumns.IndexOf(Column);
                RelationColumns.Remove(Column);
                for (int i = Index; i < RelationColumns.Count; i++)
                {
                    if (RelationColumns[i].SortIndex >= 0)
                    {
                        RelationColumns[i].SortIndex--;
                        RelationColumns[i].Modified(true);
                    }
                }

                Column.StructureNode = null;
            }
            return Index;
        }

        /// <summary>
        /// Returns true when at least one column already existed and false when one had to be
        /// created. The sense is "was already there", not "succeeded". The new column has the
        /// standard type and an empty title, and it is appended through AddRelationColumn, so it
        /// gets SortIndex 1 if it arrives with 0.
        /// </summary>
        public bool EnsureDefaultRelationColumn()
        {
            if (RelationColumns.Count == 0)
            {
                NFRelationColumn Column = NFRelationColumn.GetInstance(MyProjectId, NFRelationColumnType.Standard);
                Column.Title = "";

                AddRelationColumn(Column);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Puts the item into the first column, creating that column if needed, and returns the
        /// item count of that one column, not of all columns.
        /// </summary>
        public int AddListItem(NFListItem Item)
        {
            EnsureDefaultRelationColumn();
            RelationColumns[0].AddListItem(Item, -1, true);
            return RelationColumns[0].ListItems.Count;
        }

        /// <summary>
        /// A duplicate is neither added nor re-linked. HasAttachments is set whenever the list is
        /// non-empty after the call, which includes the duplicate case.
        /// </summary>
        public int AddAttachment(NFAttachment Attachment)
        {
            if (!Attachments.Contains(Attachment))
            {
                Attachments.Add(Attachment);
                Attachment.StructureNode = this;
                Attachment.StructureNodeId = Id;
            }
            if (Attachments.Count > 0)
            {
                HasAttachments = true;
            }
            return Attachments.Count;
        }

        public void RemoveAttachment(NFAttachment Attachment)
        {
            if (Attachments.Contains(Attachment))
            {
                Attachments.Remove(Attachment);
            }
        }

        /// <summary>
        /// The column titles are compared in order, ignoring surrounding whitespace and case. For
        /// example, ["Cost ", "Date"] matches ["cost", "DATE"] but not ["Date", "Cost"]. Two nodes
        /// with no columns give false, because the loop never runs and the flag stays at its
        /// initial value.
        /// </summary>
        public bool HasSameRelationColumnConfiguration(NFStructureNode OtherNode)
        {
            bool HasSameConfiguration = false;
            if (RelationColumns.Count == OtherNode.RelationColumns.Count)
            {
                for (int i = 0; i < RelationColumns.Count; i++)
                {
                    if (!RelationColumns[i].Title.Trim().Equals(OtherNode.RelationColumns[i].Title.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        // The first mismatch stops the loop with the flag still false.
                        break;
                    }
                    // The flag is set only when the last index is reached, which means every
                    // earlier pair matched.
                    if (i == RelationColumns.Count - 1)
                    {
                        HasSameConfiguration = true;
                    }
                }
            }
            return HasSameConfiguration;
        }

        /// <summary>
        /// Climbs through GetParent until it no longer yields a node. A project parent fails the
        /// cast and ends the walk, so the project itself is not included. For node A under a
        /// project, B under A and C under B, C returns [A, B, C], topmost first.
        /// </summary>
        public IList<NFStructureNode> GetMyPathTopDown()
        {
            List<NFStructureNode> PathNodeList = new List<NFStructureNode>();

            NFStructureNode Node = this;
            do
            {
                PathNodeList.Add(Node);
                Node = Node.GetParent() as NFStructureNode;
            } while (Node != null);
            PathNodeList.Reverse();
            return PathNodeList;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it or removing duplicates. Order: this
        /// node's attachments, then each child subtree in full, then the attachments gathered from
        /// the list items of this node's columns.
        /// </summary>
        public void GetAttachmentsRecursive(List<NFAttachment> AttachmentList)
        {
            AttachmentList.AddRange(Attachments);
            foreach (NFStructureNode ChildNode in Children)
            {
                ChildNode.GetAttachmentsRecursive(AttachmentList);
            }
            foreach (NFRelationColumn Column in RelationColumns)
            {
                foreach (NFListItem Item in Column.ListItems)
                {
                    Item.GetAttachmentsRecursive(AttachmentList);
                }
            }
        }

        /// <summary>
        /// Get all StructureNodes that are linked to this master node
        /// </summary>
        /// <param name="LinkNodes"></param>
        public void GetLinksRecursive(NFStructureNode MasterStructureNode, IList<NFStructureNode> LinkNodes)
        {
            // With a master given, a node linked to it is collected and its subtree is not
            // searched any further. Without a master, every node carrying a link id is collected
            // and its children are still searched.
            if (MasterStructureNode != null)
            {
                //a specific master is selected, return all links to the specified master
                if (LinkedToId == MasterStructureNode.Id)
                {
                    LinkNodes.Add(this);
                    return;
                }
            }
            else
            {
                //return all links (the collapsed view)
                if (LinkedToId != Guid.Empty)
                {
                    LinkNodes.Add(this);
                }
            }

            // Reached only by nodes that were not returned early. In the master case this is every
            // node not linked to the master.
            foreach (NFStructureNode ChildNode in Children)
            {
                ChildNode.GetLinksRecursive(MasterStructureNode, LinkNodes);
            }
        }

        /// <summary>
        /// Lazy: nothing is visited until enumeration starts. Adding or removing children during
        /// enumeration makes the collection's enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerable<NFStructureNode> GetNodesPreOrder()
        {
            return TraversePreOrder(this);
        }

        /// <summary>
        /// Same laziness as the pre-order walk, but every child subtree is yielded before its
        /// parent, so the starting node comes last.
        /// </summary>
        public IEnumerable<NFStructureNode> GetNodesPostOrder()
        {
            return TraversePostOrder(this);
        }

        /// <summary>
        /// Each level wraps the iterator of the level below it, so yielding a node at depth d
        /// passes through d nested iterators.
        /// </summary>
        private static IEnumerable<NFStructureNode> TraversePreOrder(NFStructureNode Parent)
        {
            yield return Parent;
            foreach (NFStructureNode Child in Parent.Children)
            {
                foreach (NFStructureNode NextNode in TraversePreOrder(Child))
                {
                    yield return NextNode;
                }
            }
        }

        /// <summary>
        /// Children first, then the parent, applied at every level.
        /// </summary>
        private static IEnumerable<NFStructureNode> TraversePostOrder(NFStructureNode Parent)
        {
            foreach (NFStructureNode Child in Parent.Children)
            {
                foreach (NFStructureNode NextNode in TraversePostOrder(Child))
                {
                    yield return NextNode;
                }
            }
            yield return Parent;
        }

        /// <summary>
        /// Returns the list items in the same ordering as in the tree
        /// </summary>
        /// <param name="ListItems"></param>
        /// <param name="WithChildren"></param>
        /// <param name="Recursive"></param>
        public void GetListItems(IList<NFListItem> ListItems, bool WithChildren = true, bool Recursive = true)
        {
            // Items from all columns are merged and sorted by SortIndex, not grouped column by
            // column. OrderBy is stable, so equal SortIndex values keep their column order. With
            // WithChildren set, each item is followed at once by its direct children, sorted the
            // same way, one level deep only.
            foreach (NFListItem ListItem in RelationColumns.SelectMany(RelationColumn => RelationColumn.ListItems).OrderBy(n => n.SortIndex))
            {
                ListItems.Add(ListItem);
                if (WithChildren)
                {
                    foreach (var Child in ListItem.Children.OrderBy(n => n.SortIndex))
                    {
                        ListItems.Add(Child);
                    }
                }
            }

            if (Recursive)
            {
                foreach (NFStructureNode StructureNode in Children.OrderBy(n => n.SortIndex))
                {
                    // Recursive is left at its default of true, so once recursion is requested the
                    // whole subtree below is included. Child nodes are visited in SortIndex order.
                    StructureNode.GetListItems(ListItems, WithChildren);
                }
            }
        }

        /// <summary>
        /// Returns if the current structure node could be child of the project passed with respect to their types
        /// </summary>
        /// <param name="ParentProject"></param>
        /// <returns></returns>
        public bool CanBeChildOfProject(NFProject ParentProject, int License)
        {
            // Casts both logical types to the enums and delegates to the static table lookup.
            return CanBeChildOfProject((NFProjectType)ParentProject.LogicalType, (NFStructureNodeType)LogicalType, License);
        }

        /// <summary>
        /// Returns if the current structure node could be child of the structure node passed with respect to their types
        /// </summary>
        /// <param name="ParentStructureNode"></param>
        /// <returns></returns>
        public bool CanBeChildOfStructureNode(NFStructureNode ParentStructureNode, int License)
        {
            // A missing parent gives false instead of reaching the lookup.
            if (ParentStructureNode == null)
            {
                return false;
            }
            return CanBeChildOfStructureNode((NFStructureNodeType)ParentStructureNode.LogicalType, (NFStructureNodeType)LogicalType, License);
        }

        /// <summary>
        /// base.Initialize runs first, so the Id copied into every dependent below is the final
        /// one, whether it was renewed or kept. Each annotation, context, column, attachment, tag
        /// and record is initialized with the same flag and re-pointed at this node. Child nodes
        /// recurse, which covers the whole subtree.
        /// </summary>
        public override void Initialize(bool NewId = true)
        {
            base.Initialize(NewId);

            foreach (NFAnnotation Annotation in Annotations)
            {
                Annotation.Initialize(NewId);
                Annotation.StructureNodeId = Id;
                Annotation.StructureNode = this;
            }

            foreach (NFAuthorizationContext Context in AuthorizationContexts)
            {
                Context.Initialize(NewId);
                Context.StructureNodeId = Id;
                Context.StructureNode = this;
            }

            foreach (NFRelationColumn Column in RelationColumns)
            {
                Column.Initialize(NewId);
                Column.StructureNodeId = Id;
                Column.StructureNode = this;
            }

            foreach (NFAttachment Attachment in Attachments)
            {
                Attachment.Initialize(NewId);
                Attachment.StructureNodeId = Id;
                Attachment.StructureNode = this;
            }
            foreach (NFTag Tag in Tags)
            {
                Tag.Initialize(NewId);
                Tag.StructureNodeId = Id;
                Tag.StructureNode = this;
            }

            foreach (NFRecord Record in Records)
            {
                Record.Initialize(NewId);
                Record.StructureNodeId = Id;
                Record.StructureNode = this;
            }

            foreach (NFStructureNode ChildNode in Children)
            {
                // The child initializes, and may renew, its own Id before its parent link is reset
                // to this node's Id.
                ChildNode.Initialize(NewId);
                ChildNode.StructureNodeParentId = Id;
                ChildNode.StructureNodeParent = this;
            }
        }

        /// <summary>
        /// The deep branch clones the whole graph through DeepClone, optionally initializes it, and
        /// detaches the root from any project or parent. The shallow branch starts from
        /// MemberwiseClone and replaces every collection, so the clone never shares a collection
        /// with this node. Child nodes are not copied in the shallow branch, and the other
        /// dependents are cloned only when WithDependencies is set.
        /// </summary>
        public override NFNode CreateClone(bool DeepClone = false, bool WithDependencies = true, bool Initialize = true, bool NewIds = true)
        {
            if (DeepClone)
            {
                NFStructureNode Clone = this.DeepClone();
                if (Initialize)
                {
                    // Initialize runs before detaching, so it cannot restore the project or parent
                    // links cleared below.
                    Clone.Initialize(NewIds);
                }

                Clone.Project = null;
                Clone.ProjectId = null;
                Clone.StructureNodeParent = null;
                Clone.StructureNodeParentId = null;
                return Clone;
            }

            // MemberwiseClone copies field values, so until the replacements below, each
            // collection reference would point at this node's own collection. Adding to the clone
            // would then change the original.
            NFStructureNode CloneStructureNode = (this.MemberwiseClone() as NFStructureNode);
            CloneStructureNode.Project = null;
            CloneStructureNode.ProjectId = null;
            CloneStructureNode.StructureNodeParent = null;
            CloneStructureNode.StructureNodeParentId = null;

            // Left empty even when WithDependencies is set, so a shallow clone has no child nodes.
            CloneStructureNode.Children = new System.Collections.ObjectModel.ObservableCollection<NFStructureNode>();
            CloneStructureNode.RelationColumns = new System.Collections.ObjectModel.ObservableCollection<NFRelationColumn>();
            if (WithDependencies)
            {
                foreach (NFRelationColumn Column in RelationColumns)
                {
                    // DeepClone is always false at this point, because the deep case has already
                    // returned. The last argument is fixed at true regardless of NewIds.
                    CloneStructureNode.RelationColumns.Add(Column.CreateClone(DeepClone, WithDependencies, Initialize, true) as NFRelationColumn);
                }
            }

            CloneStructureNode.AuthorizationContexts = new System.Collections.ObjectModel.ObservableCollection<NFAuthorizationContext>();
            if (WithDependencies)
            {
                foreach (NFAuthorizationContext Context in AuthorizationContexts)
                {
                    CloneStructureNode.AuthorizationContexts.Add(Context.CreateClone(true));
                }
            }

            CloneStructureNode.Annotations = new System.Collections.ObjectModel.ObservableCollection<NFAnnotation>();
            if (WithDependencies)
            {
                foreach (NFAnnotation Annotation in Annotations)
                {
                    CloneStructureNode.Annotations.Add(Annotation.CreateClone(true, true));
                }
            }

            CloneStructureNode.Attachments = new System.Collections.ObjectModel.ObservableCollection<NFAttachment>();
            if (WithDependencies)
            {
                foreach (NFAttachment Attachment in Attachments)
                {
                    CloneStructureNode.Attachments.Add(Attachment.CreateClone(true));
                }
            }

            CloneStructureNode.Tags = new System.Collections.ObjectModel.ObservableCollection<NFTag>();
            if (WithDependencies)
            {
                foreach (NFTag Tag in Tags)
                {
                    // Tags and records receive the caller's Initialize flag, while contexts,
                    // annotations and attachments use their own fixed arguments.
                    CloneStructureNode.Tags.Add(Tag.CreateClone(false, true, Initialize, true) as NFTag);
                }
            }

            CloneStructureNode.Records = new System.Collections.ObjectModel.ObservableCollection<NFRecord>();
            if (WithDependencies)
            {
                foreach (NFRecord Record in Records)
                {
                    CloneStructureNode.Records.Add(Record.CreateClone(false, true, Initialize, true) as NFRecord);
                }
            }

            CloneStructureNode.Category = Category;
            CloneStructureNode.IsVisible = IsVisible;
            if (Initialize)
            {
                // The clone's Initialize re-links every cloned dependent to the clone's Id.
                CloneStructureNode.Initialize(NewIds);
            }
            return CloneStructureNode;
        }

        /// <summary>
        /// Project takes priority. Because AddChild clears Project, a node under another node
        /// returns its parent node here, which is what GetMyPathTopDown relies on.
        /// </summary>
        public override NFDomainObject GetParent()
        {
            if (Project != null)
            {
                return Project;
            }
            return StructureNodeParent;
        }

        public override IEnumerable<NFAnnotation> GetAnnotations()
        {
            return Annotations;
        }

        /// <summary>
        /// A duplicate, judged by the annotation type's equality, is ignored but still counted in
        /// the returned total.
        /// </summary>
        public override int AddAnnotation(NFAnnotation Annotation)
        {
            if (!Annotations.Contains(Annotation))
            {
                Annotations.Add(Annotation);
                Annotation.StructureNode = this;
                Annotation.StructureNodeId = Id;
            }
            return Annotations.Count;
        }

        /// <summary>
        /// Adds the context once and links it back to this node. The return value is the collection
        /// size.
        /// </summary>
        public override int AddAuthorizationContext(NFAuthorizationContext AuthorizationContext)
        {
            if (!AuthorizationContexts.Contains(AuthorizationContext))
            {
                AuthorizationContexts.Add(AuthorizationContext);
                AuthorizationContext.StructureNode = this;
                AuthorizationContext.StructureNodeId = Id;
            }
            return AuthorizationContexts.Count;
        }

        public override void RemoveAnnotation(NFAnnotation Annotation)
        {
            if (Annotations.Contains(Annotation))
            {
                Annotations.Remove(Annotation);
            }
        }

        public override void RemoveAuthorizationContext(NFAuthorizationContext AuthorizationContext)
        {
            if (AuthorizationContexts.Contains(AuthorizationContext))
            {
                AuthorizationContexts.Remove(AuthorizationContext);
            }
        }

        public override int AddTag(NFTag Tag)
        {
            if (!Tags.Contains(Tag))
            {
                Tags.Add(Tag);
                Tag.StructureNode = this;
                Tag.StructureNodeId = Id;
            }
            return Tags.Count;
        }

        public override void RemoveTag(NFTag Tag)
        {
            if (Tags.Contains(Tag))
            {
                Tags.Remove(Tag);
            }
        }

        /// <summary>
        /// Returns the position of the first tag whose name matches, ignoring case under the
        /// invariant culture, or -1 when none matches.
        /// </summary>
        public override int GetTagIndex(string Name)
        {
            for (int i = 0; i < Tags.Count; i++)
            {
                if (Tags[i].Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Uses the same matching as GetTagIndex but returns the tag itself, or null.
        /// </summary>
        public override NFTag GetTag(string Name)
        {
            for (int i = 0; i < Tags.Count; i++)
            {
                if (Tags[i].Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return Tags[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the record once, links it to this node and returns the record count.
        /// </summary>
        public override int AddRecord(NFRecord Record)
        {
            if (!Records.Contains(Record))
            {
                Records.Add(Record);
                Record.StructureNode = this;
                Record.StructureNodeId = Id;
            }
            return Records.Count;
        }

        public override void RemoveRecord(NFRecord Record)
        {
            if (Records.Contains(Record))
            {
                Records.Remove(Record);
            }
        }

        public override int GetAttachmentCount()
        {
            return Attachments.Count;
        }

        /// <summary>
        /// An index at or beyond Count yields null instead of throwing.
        /// </summary>
        public override NFAttachment GetAttachmentAtIndex(int Index)
        {
            if (Attachments.Count > Index)
            {
                return Attachments[Index];
            }
            return null;
        }

        public override IEnumerable<NFAttachment> GetAttachments()
        {
            return Attachments;
        }

        /// <summary>
        /// NeedsFulltextIndexUpdate becomes true for any state other than Unchanged. Each loop
        /// iterates a ToList snapshot, so a collection changed during the loop does not break the
        /// enumeration. Child nodes and columns apply the same state through their own SetState,
        /// which covers the subtree.
        /// </summary>
        public override void SetState(NFEntityState State)
        {
            this.State = State;
            NeedsFulltextIndexUpdate = State != NFEntityState.Unchanged;

            foreach (NFAnnotation Annotation in Annotations.ToList())
            {
                Annotation.State = State;
                Annotation.NeedsFulltextIndexUpdate = State != NFEntityState.Unchanged;
            }

            foreach (NFAuthorizationContext Context in AuthorizationContexts.ToList())
            {
                Context.State = State;
                Context.NeedsFulltextIndexUpdate = State != NFEntityState.Unchanged;
            }

            foreach (NFAttachment Attachment in Attachments.ToList())
            {
                Attachment.State = State;
                Attachment.NeedsFulltextIndexUpdate = State != NFEntityState.Unchanged;
            }
            foreach (NFTag Tag in Tags.ToList())
            {
                Tag.State = State;
                Tag.NeedsFulltextIndexUpdate = State != NFEntityState.Unchanged;
            }
            foreach (NFRecord Record in Records.ToList())
            {
                Record.State = State;
                Record.NeedsFulltextIndexUpdate = State != NFEntityState.Unchanged;
            }
            foreach (NFStructureNode Node in Children.ToList())
            {
                Node.SetState(State);
            }
            foreach (NFRelationColumn Column in RelationColumns.ToList())
            {
                Column.SetState(State);
            }
        }

        /// <summary>
        /// The old Id is captured before CreateNewId replaces it, so the pair old to new can be
        /// recorded. Dictionary.Add throws on a key it already holds, so each node may pass through
        /// one map only once. Annotations, contexts and attachments get new ids that are not
        /// recorded in the map. Tags, records, children and columns recurse and record their own
        /// ids. UpdateLinkIds reads this map, so it should run after every possible link target has
        /// been renewed.
        /// </summary>
        public override void CreateNewIds(System.Guid ProjectGuid, Dictionary<Guid, Guid> OldNewGuidMap)
        {
            var OldId = Id;
            CreateNewId();
            MyProjectId = ProjectGuid;

            OldNewGuidMap.Add(OldId, Id);

            foreach (NFAnnotation Object in Annotations.ToList())
            {
                Object.CreateNewId();
                Object.MyProjectId = ProjectGuid;
                Object.StructureNodeId = Id;
            }

            foreach (NFAuthorizationContext Context in AuthorizationContexts.ToList())
            {
                Context.CreateNewId();
                Context.MyProjectId = ProjectGuid;
                Context.StructureNodeId = Id;
            }

            foreach (NFAttachment Object in Attachments.ToList())
            {
                Object.CreateNewId();
                Object.MyProjectId = ProjectGuid;
                Object.StructureNodeId = Id;
            }
            foreach (NFTag Object in Tags.ToList())
            {
                // Tags go through CreateNewIds rather than CreateNewId, so their new ids enter the
                // map as well.
                Object.CreateNewIds(ProjectGuid, OldNewGuidMap);
                Object.StructureNodeId = Id;
            }
            foreach (NFRecord Object in Records.ToList())
            {
                Object.CreateNewIds(ProjectGuid, OldNewGuidMap);
                Object.StructureNodeId = Id;
            }
            foreach (NFStructureNode Object in Children.ToList())
            {
                Object.CreateNewIds(ProjectGuid, OldNewGuidMap);
                // The child's parent Id is set after the child has renewed its own ids, using this
                // node's new Id.
                Object.StructureNodeParentId = Id;
            }
            foreach (NFRelationColumn Column in RelationColumns.ToList())
            {
                Column.CreateNewIds(ProjectGuid, OldNewGuidMap);
                Column.StructureNodeId = Id;
            }
        }

        public override void UpdateLinkIds(Dictionary<Guid, Guid> OldNewGuidMap)
        {
            // A link whose target is not in the map keeps its old target. For example, with a map
            // entry old A to new B, a link to A becomes a link to B.
            if (IsLink && OldNewGuidMap.ContainsKey(LinkedToId))
            {
                LinkedToId = OldNewGuidMap[LinkedToId];
            }
            foreach (NFStructureNode Node in Children.ToList())
            {
                Node.UpdateLinkIds(OldNewGuidMap);
            }
            foreach (NFRelationColumn Column in RelationColumns.ToList())
            {
                Column.UpdateLinkIds(OldNewGuidMap);
            }
        }

        /// <summary>
        /// Searches depth-first: this node, then each child subtree in full, then the columns,
        /// annotations, attachments, tags and records of this node. The first hit wins. FoundObject
        /// is null whenever false is returned.
        /// </summary>
        public override bool FindDomainObject(Guid ObjectGuid, out NFDomainObject FoundObject)
        {
            FoundObject = null;
            if (Id == ObjectGuid)
            {
                FoundObject = this;
                return true;
            }

            foreach (NFStructureNode Child in Children)
            {
                if (Child.FindDomainObject(ObjectGuid, out FoundObject))
                {
                    return true;
                }
            }

            foreach (NFRelationColumn Column in RelationColumns)
            {
                if (Column.FindDomainObject(ObjectGuid, out FoundObject))
                {
                    return true;
                }
            }
            foreach (NFAnnotation Child in Annotations)
            {
                if (Child.FindDomainObject(ObjectGuid, out FoundObject))
                {
                    return true;
                }
            }

            foreach (NFAttachment Child in Attachments)
            {
                if (Child.FindDomainObject(ObjectGuid, out FoundObject))
                {
                    return true;
                }
            }
            foreach (NFTag Child in Tags)
            {
                if (Child.FindDomainObject(ObjectGuid, out FoundObject))
                {
                    return true;
                }
            }
            foreach (NFRecord Child in Records)
            {
                if (Child.FindDomainObject(ObjectGuid, out FoundObject))
                {
                    return true;
                }
            }
            return false;
        }
        public override string ToString()
        {
            // Puts a newline and a type marker before the base class text.
            string s = "";
            s += "\n[NFStructureNode]";
            s += base.ToString();
            return s;
        }

        /// <summary>
        /// Identity is the Id alone. The collection Contains checks in this class use
        /// EqualityComparer.Default, which calls this method, so two instances with the same Id
        /// count as the same child.
        /// </summary>
        public bool Equals(NFStructureNode other)
        {
            if (other == null)
            {
                return false;
            }

            return this.Id == other.Id;
        }

        /// <summary>
        /// Produces no results, so validation never reports an error at this level.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext Context)
        {
            yield break;
        }
    }
}
