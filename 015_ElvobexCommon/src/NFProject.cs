/*
 * NFProject is the root of a project's object graph. It holds check-out, sync and file-storage
 * settings, and it owns the root structure nodes, relation columns, authorization contexts,
 * annotations, tags and records. The serialized scalar properties raise a before-change and an
 * after-change notification only when the new value differs. The Add and Remove methods keep each
 * collection and the child's Project/ProjectId back-references in step, and they renumber
 * SortIndex in the ordered collections. Whole-graph operations (Initialize, SetState,
 * CreateNewIds, FindDomainObject, CreateClone) walk the owned collections and hand deeper levels
 * to each child's own method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

using DC = System.ComponentModel.DataAnnotations;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Common
{
    /// <summary>
    /// IsReference = true makes the data contract serializer write shared objects once and refer to
    /// them afterwards. This lets children that point back to their Project serialize without
    /// endless recursion.
    /// </summary>
    [System.Serializable]
    [DataContract(IsReference = true)]
    public class NFProject : NFNode, IValidatableObject, IEquatable<NFProject>
    {
        /// <summary>
        /// Set by Dispose. Nothing in this class reads it except Dispose itself.
        /// </summary>
        private bool _Disposed = false;
        private bool _CheckedOut = false;
        /// <summary>
        /// The string fields start empty, but the getters still coalesce null to "". Data contract
        /// deserialization does not run field initializers or constructors, so a member missing
        /// from the data leaves the field null.
        /// </summary>
        private string _CheckedOutBy = "";
        private DateTime? _CheckedOutOn = null;
        private DateTime? _LastSyncOn = null;
        private string _LastSyncBy = "";
        private Guid? _SyncPartnerRepositoryId = null;
        private int _LastSyncResultCode = 0;
        private string _LastSyncResultMessage = "";
        private bool _FilesInFilesystem = false;
        private string _FileWorkspacePath = "";
        private int _FileAnnotationMode = 0;
        private string _TagDefinitionsSource = "";
        private bool _OutOfBandModeControl = false;
        private bool _OutOfBandMode = false;
        /// <summary>
        /// These five counters hold transient statistics. Their properties are marked
        /// IgnoreDataMember, so they never travel with the serialized project.
        /// </summary>
        private int _ObjectCount = 0;
        private int _StructureNodeCount = 0;
        private int _ListItemCount = 0;
        private int _AttachmentCount = 0;
        private int _RecordCount = 0;

        /// <summary>
        /// This factory hides the base GetInstance with 'new'. It initializes the fresh project and
        /// stamps ReferencedOn with local time. MyProjectId is read from Id only after Initialize
        /// has run, so it picks up whatever Id Initialize leaves, and the project then names itself
        /// as its own owning project.
        /// </summary>
        public static new NFProject GetInstance()
        {
            var result = new NFProject();
            result.Initialize();
            result.ReferencedOn = DateTime.Now;
            result.MyProjectId = result.Id;

            return result;
        }

        /// <summary>
        /// Every owned collection is created empty here, so the Add methods and graph walks on a
        /// newly constructed project never meet a null collection. The domain object type is fixed
        /// to Project.
        /// </summary>
        public NFProject()
        {
            DomainObjectType = (int)NFDomainObjectType.Project;

            RootNodes = new System.Collections.ObjectModel.ObservableCollection<NFStructureNode>();
            RelationColumns = new System.Collections.ObjectModel.ObservableCollection<NFRelationColumn>();
            AuthorizationContexts = new System.Collections.ObjectModel.ObservableCollection<NFAuthorizationContext>();
            Annotations = new System.Collections.ObjectModel.ObservableCollection<NFAnnotation>();
            Tags = new System.Collections.ObjectModel.ObservableCollection<NFTag>();
            Records = new System.Collections.ObjectModel.ObservableCollection<NFRecord>();
        }

        /// <summary>
        /// Sets the disposed flag and then lets the base class do its part of the disposal with the
        /// same Disposing argument.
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
        /// Every serialized scalar property follows this pattern. When the value is unchanged, no
        /// notifications are raised. Otherwise NotifyBeforePropertyChanged runs while the old value
        /// is still stored, and NotifyPropertyChanged runs after the assignment.
        /// </summary>
        [DataMember]
        public bool CheckedOut
        {
            get
            {
                return _CheckedOut;
            }
            set
            {
                if (value != _CheckedOut)
                {
                    NotifyBeforePropertyChanged("CheckedOut");
                    _CheckedOut = value;
                    NotifyPropertyChanged("CheckedOut");
                }
            }
        }

        [DataMember]
        public string CheckedOutBy
        {
            get
            {
                return _CheckedOutBy ?? String.Empty;
            }
            set
            {
                // A stored null is normalized to "" before the comparison. For example, if the
                // field is null and "" is assigned, the field becomes "", the values compare
                // equal, and no notification fires.
                if (_CheckedOutBy == null)
                {
                    _CheckedOutBy = "";
                }

                if (value != _CheckedOutBy)
                {
                    NotifyBeforePropertyChanged("CheckedOutBy");
                    _CheckedOutBy = value;
                    NotifyPropertyChanged("CheckedOutBy");
                }
            }
        }

        [DataMember]
        public DateTime? CheckedOutOn
        {
            get
            {
                return _CheckedOutOn;
            }
            set
            {
                // The lifted != on DateTime? treats two nulls as equal and null versus any date as
                // different. Clearing an already-null value therefore raises nothing.
                if (value != _CheckedOutOn)
                {
                    NotifyBeforePropertyChanged("CheckedOutOn");
                    _CheckedOutOn = value;
                    NotifyPropertyChanged("CheckedOutOn");
                }
            }
        }

        [DataMember]
        public string LastSyncBy
        {
            get
            {
                return _LastSyncBy ?? String.Empty;
            }
            set
            {
                // Unlike CheckedOutBy, this setter does not normalize the stored value first.
                // Assigning "" while the field holds null therefore counts as a change and raises
                // both notifications.
                if (value != _LastSyncBy)
                {
                    NotifyBeforePropertyChanged("LastSyncBy");
                    _LastSyncBy = value;
                    NotifyPropertyChanged("LastSyncBy");
                }
            }
        }

        [DataMember]
        public DateTime? LastSyncOn
        {
            get
            {
                return _LastSyncOn;
            }
            set
            {
                if (value != _LastSyncOn)
                {
                    NotifyBeforePropertyChanged("LastSyncOn");
                    _LastSyncOn = value;
                    NotifyPropertyChanged("LastSyncOn");
                }
            }
        }

        [DataMember]
        public Guid? SyncPartnerRepositoryId
        {
            get
            {
                return _SyncPartnerRepositoryId;
            }
            set
            {
                // Nullable Guid comparison works the same way as the nullable dates: null equals
                // null, and null differs from any Guid, including Guid.Empty.
                if (value != _SyncPartnerRepositoryId)
                {
                    NotifyBeforePropertyChanged("SyncPartnerRepositoryId");
                    _SyncPartnerRepositoryId = value;
                    NotifyPropertyChanged("SyncPartnerRepositoryId");
                }
            }
        }

        [DataMember]
        public int LastSyncResultCode
        {
            get
            {
                return _LastSyncResultCode;
            }
            set
            {
                if (value != _LastSyncResultCode)
                {
                    NotifyBeforePropertyChanged("LastSyncResultCode");
                    _LastSyncResultCode = value;
                    NotifyPropertyChanged("LastSyncResultCode");
                }
            }
        }

        [DataMember]
        public string LastSyncResultMessage
        {
            get
            {
                return _LastSyncResultMessage ?? String.Empty;
            }
            set
            {
                if (_LastSyncResultMessage == null)
                {
                    _LastSyncResultMessage = "";
                }

                // This setter uses the same null-to-empty normalization as CheckedOutBy, so
                // overwriting a null message with "" is silent.
                if (value != _LastSyncResultMessage)
                {
                    NotifyBeforePropertyChanged("LastSyncResultMessage");
                    _LastSyncResultMessage = value;
                    NotifyPropertyChanged("LastSyncResultMessage");
                }
            }
        }

        [DataMember]
        public bool FilesInFilesystem
        {
            get
            {
                return _FilesInFilesystem;
            }
            set
            {
                if (value != _FilesInFilesystem)
                {
                    NotifyBeforePropertyChanged("FilesInFilesystem");
                    _FilesInFilesystem = value;
                    NotifyPropertyChanged("FilesInFilesystem");
                }
            }
        }

        [DataMember]
        public string FileWorkspacePath
        {
            get
            {
                return _FileWorkspacePath ?? String.Empty;
            }
            set
            {
                if (_FileWorkspacePath == null)
                {
                    _FileWorkspacePath = "";
                }

                // The path is stored exactly as given, without trimming or validation. Only the
                // null-versus-empty case is smoothed out before the comparison.
                if (value != _FileWorkspacePath)
                {
                    NotifyBeforePropertyChanged("FileWorkspacePath");
                    _FileWorkspacePath = value;
                    NotifyPropertyChanged("FileWorkspacePath");
                }
            }
        }

        [DataMember]
        public int FileAnnotationMode
        {
            get
            {
                return _FileAnnotationMode;
            }
            set
            {
                if (value != _FileAnnotationMode)
                {
                    NotifyBeforePropertyChanged("FileAnnotationMode");
                    _FileAnnotationMode = value;
                    NotifyPropertyChanged("FileAnnotationMode");
                }
            }
        }

        [DataMember]
        public string TagDefinitionsSource
        {
            get
            {
                return _TagDefinitionsSource ?? String.Empty;
            }
            set
            {
                // There is no normalization here either. A null field replaced by "" raises
                // notifications, as with LastSyncBy.
                if (value != _TagDefinitionsSource)
                {
                    NotifyBeforePropertyChanged("TagDefinitionsSource");
                    _TagDefinitionsSource = value;
                    NotifyPropertyChanged("TagDefinitionsSource");
                }
            }
        }

        /// <summary>
        /// Besides direct assignment, this flag is switched on by OutOfBandMode whenever that mode
        /// is turned on. Nothing in this class switches it off.
        /// </summary>
        [DataMember]
        public bool OutOfBandModeControl
        {
            get
            {
                return _OutOfBandModeControl;
            }
            set
            {
                if (value != _OutOfBandModeControl)
                {
                    NotifyBeforePropertyChanged("OutOfBandModeControl");
                    _OutOfBandModeControl = value;
                    NotifyPropertyChanged("OutOfBandModeControl");
                }
            }
        }

        [DataMember]
        public bool OutOfBandMode
        {
            get
            {
                return _OutOfBandMode;
            }
            set
            {
                if (value != _OutOfBandMode)
                {
                    NotifyBeforePropertyChanged("OutOfBandMode");
                    _OutOfBandMode = value;
                    NotifyPropertyChanged("OutOfBandMode");

                    // Enabling the mode also enables OutOfBandModeControl through its property, so
                    // that property's own notifications fire after OutOfBandMode's. Turning the
                    // mode from true to false leaves the control flag as it is.
                    if (_OutOfBandMode == true)
                    {
                        OutOfBandModeControl = true;
                    }
                }
            }
        }

        /// <summary>
        /// The collections are settable because CreateClone replaces them wholesale on the clone.
        /// Code holding a reference to an old collection will not see later replacements.
        /// </summary>
        [DataMember]
        public virtual System.Collections.ObjectModel.ObservableCollection<NFStructureNode> RootNodes { get; set; }
        [DataMember]
        public virtual System.Collections.ObjectModel.ObservableCollection<NFRelationColumn> RelationColumns { get; set; }
        [DataMember]
        public virtual System.Collections.ObjectModel.ObservableCollection<NFAuthorizationContext> AuthorizationContexts { get; set; }
        [DataMember]
        public virtual System.Collections.ObjectModel.ObservableCollection<NFAnnotation> Annotations { get; set; }
        [DataMember]
        public virtual System.Collections.ObjectModel.ObservableCollection<NFTag> Tags { get; set; }
        [DataMember]
        public virtual System.Collections.ObjectModel.ObservableCollection<NFRecord> Records { get; set; }

        /// <summary>
        /// Each counter setter notifies on every assignment, even when the value is the same.
        /// Unlike the serialized properties, it raises no before-change notification.
        /// </summary>
        [IgnoreDataMember]
        public int ObjectCount
        {
            get
            {
                return _ObjectCount;
            }
            set
            {
                _ObjectCount = value;
                NotifyPropertyChanged("ObjectCount");
            }
        }

        [IgnoreDataMember]
        public int StructureNodeCount
        {
            get
            {
                return _StructureNodeCount;
            }
            set
            {
                _StructureNodeCount = value;
                NotifyPropertyChanged("StructureNodeCount");
            }
        }

        [IgnoreDataMember]
        public int ListItemCount
        {
            get
            {
                return _ListItemCount;
            }
            set
            {
                _ListItemCount = value;
                NotifyPropertyChanged("ListItemCount");
            }
        }

        [IgnoreDataMember]
        public int AttachmentCount
        {
            get
            {
                return _AttachmentCount;
            }
            set
            {
                _AttachmentCount = value;
                NotifyPropertyChanged("AttachmentCount");
            }
        }

        [IgnoreDataMember]
        public int RecordCount
        {
            get
            {
                return _RecordCount;
            }
            set
            {
                _RecordCount = value;
                NotifyPropertyChanged("RecordCount");
            }
        }

        /// <summary>
        /// A null source makes this a no-op. The base part is copied first, then each setting is
        /// copied through its property, so notifications fire only for values that actually change.
        /// Collections and counters are not copied. Copying OutOfBandMode after
        /// OutOfBandModeControl matters. For example, a source with mode true and control false
        /// ends with control true here, because setting the mode re-enables it.
        /// </summary>
        public void CopyAllFrom(NFProject Project)
        {
            if (Project == null)
            {
                return;
            }

            base.CopyAllFrom(Project);

            CheckedOut = Project.CheckedOut;
            CheckedOutBy = Project.CheckedOutBy;
            CheckedOutOn = Project.CheckedOutOn;
            LastSyncBy = Project.LastSyncBy;
            LastSyncOn = Project.LastSyncOn;
            SyncPartnerRepositoryId = Project.SyncPartnerRepositoryId;
            LastSyncResultCode = Project.LastSyncResultCode;
            LastSyncResultMessage = Project.LastSyncResultMessage;
            FilesInFilesystem = Project.FilesInFilesystem;
            FileWorkspacePath = Project.FileWorkspacePath;
            FileAnnotationMode = Project.FileAnnotationMode;
            TagDefinitionsSource = Project.TagDefinitionsSource;
            OutOfBandModeControl = Project.OutOfBandModeControl;
            OutOfBandMode = Project.OutOfBandMode;
        }

        /// <summary>
        /// An Index in [0, Count) inserts at that position with a 1-based SortIndex of Index + 1.
        /// Any other Index, including the default -1 and Count itself, appends instead. A node
        /// already present is not inserted again, but it is still relinked below. The method
        /// returns the new number of root nodes.
        /// </summary>
        public int AddRootNode(NFStructureNode Node, int Index = -1)
        {
            if (!RootNodes.Contains(Node))
            {
                if (Index >= 0 && Index < RootNodes.Count)
                {
                    if (Node.SortIndex != Index + 1)
                    {
                        Node.SortIndex = Index + 1;
                        Node.Modified(true);
                    }

                    RootNodes.Insert(Index, Node);

                    // This loop shifts the following nodes up by one. For example, with SortIndex
                    // 1, 2, 3 and an insert at Index 1, the new node gets 2 and the old second and
                    // third nodes become 3 and 4. Nodes with a negative SortIndex are skipped, so
                    // they keep their value and are not marked modified.
                    for (int i = Index + 1; i < RootNodes.Count; i++)
                    {
                        if (RootNodes[i].SortIndex >= 0)
                        {
                            RootNodes[i].SortIndex++;
                            RootNodes[i].Modified(true);
                        }
                    }
                }
                else
                {
                    // On append, an existing non-zero SortIndex is kept as it is, and the node is
                    // not marked modified. Only 0 is replaced, by the 1-based position the node
                    // will occupy.
                    if (Node.SortIndex == 0)
                    {
                        Node.SortIndex = RootNodes.Count + 1;
                    }

                    RootNodes.Add(Node);
                }
            }

            // These assignments run whether or not the node was newly added. Clearing the
            // structure parent is what makes the node a root node of this project.
            Node.StructureNodeParent = null;
            Node.StructureNodeParentId = null;
            Node.Project = this;
            Node.ProjectId = this.Id;

            return RootNodes.Count;
        }

        public void RemoveRootNode(NFStructureNode Node)
        {
            if (RootNodes.Contains(Node))
            {
                // The position must be read before Remove, because the followers then slide down
                // into it. The loop starts at that same position. For example, removing the node
                // at position 1 of SortIndex 1, 2, 3 turns the last node's 3 into 2.
                int Index = RootNodes.IndexOf(Node);
                RootNodes.Remove(Node);

                for (int i = Index; i < RootNodes.Count; i++)
                {
                    if (RootNodes[i].SortIndex >= 0)
                    {
                        RootNodes[i].SortIndex--;
                        RootNodes[i].Modified(true);
                    }
                }

                // Only the Project reference is cleared here. The node's ProjectId and SortIndex
                // stay as they were.
                Node.Project = null;
            }
        }

        /// <summary>
        /// This follows the same insert-or-append and SortIndex rules as AddRootNode. Unlike
        /// AddRootNode, the links are set only when the column is newly added. Clearing
        /// StructureNode ties the column to the project rather than to a single structure node.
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

                Column.Project = this;
                Column.ProjectId = this.Id;
                Column.StructureNode = null;
                Column.StructureNodeId = null;
            }

            return RelationColumns.Count;
        }

        /// <summary>
        /// Returns the position the column held before removal, or -1 when the column was not in
        /// the collection. Later columns with a non-negative SortIndex are shifted down by one.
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

                Column.Project = null;
            }

            return Index;
        }

        /// <summary>
        /// The parameter hides the property of the same name. Here, this.RelationColumns is the
        /// project's collection, while the unqualified RelationColumns in the return is the list
        /// passed in. Each column gets SortIndex Count + 1, overwriting any value it had. For
        /// example, with 2 existing columns and 3 passed in, they get 3, 4 and 5, and the method
        /// returns 3.
        /// </summary>
        public int AddRelationColumns(IList<NFRelationColumn> RelationColumns)
        {
            foreach (NFRelationColumn Column in RelationColumns)
            {
                Column.SortIndex = this.RelationColumns.Count + 1;
                this.RelationColumns.Add(Column);

                Column.Project = this;
                Column.ProjectId = this.Id;
            }

            return RelationColumns.Count;
        }

        /// <summary>
        /// Returns true when at least one column already exists. Otherwise it creates a Standard
        /// column with an empty title, owned by MyProjectId, appends it through AddRelationColumn,
        /// and returns false.
        /// </summary>
        public bool EnsureDefaultRelationColumn()
        {
            if (RelationColumns.Count == 0)
            {
                var Column = NFRelationColumn.GetInstance(MyProjectId, NFRelationColumnType.Standard);
                Column.Title = "";

                AddRelationColumn(Column);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds to the caller's list without clearing it first, visiting root nodes in collection
        /// order. Each node collects its own subtree's attachments.
        /// </summary>
        public void GetAttachmentsRecursive(List<NFAttachment> AttachmentList)
        {
            foreach (NFStructureNode node in RootNodes)
            {
                node.GetAttachmentsRecursive(AttachmentList);
            }
        }

        /// <summary>
        /// A null master gives an empty result. The matches are gathered as structure nodes and
        /// returned through IEnumerable&lt;NFNode&gt; by interface covariance.
        /// </summary>
        public IEnumerable<NFNode> GetLinksOfStructureNode(NFStructureNode MasterStructureNode)
        {
            List<NFStructureNode> LinkList = new List<NFStructureNode>();

            if (MasterStructureNode != null)
            {
                foreach (NFStructureNode node in RootNodes)
                {
                    node.GetLinksRecursive(MasterStructureNode, LinkList);
                }
            }

            return LinkList;
        }

        public void GetListItemsRecursive(IList<NFListItem> ListItems)
        {
            // Unlike the other walks, this one visits root nodes by SortIndex rather than
            // collection order. OrderBy is stable, so nodes with equal SortIndex keep their
            // collection order.
            foreach (NFStructureNode node in RootNodes.OrderBy(n => n.SortIndex))
            {
                node.GetListItems(ListItems, true, true);
            }
        }

        public override void Initialize(bool NewId = true)
        {
            // The base class runs first, so Id is settled before the loops copy it into each
            // child's ProjectId. Each child is initialized with the same NewId flag and then
            // pointed back at this project.
            base.Initialize(NewId);

            foreach (NFAnnotation item in Annotations)
            {
                item.Initialize(NewId);

                item.ProjectId = Id;
                item.Project = this;
            }

            foreach (NFAuthorizationContext item in AuthorizationContexts)
            {
                item.Initialize(NewId);

                item.ProjectId = Id;
                item.Project = this;
            }

            foreach (NFRelationColumn item in RelationColumns)
            {
                item.Initialize(NewId);

                item.ProjectId = Id;
                item.Project = this;
            }

            foreach (NFTag item in Tags)
            {
                item.Initialize(NewId);

                item.ProjectId = Id;
                item.Project = this;
            }

            foreach (NFStructureNode node in RootNodes)
            {
                node.Initialize(NewId);

                node.ProjectId = Id;
                node.Project = this;
            }
        }

        /// <summary>
        /// DeepClone copies the whole graph. Otherwise the clone is memberwise: it gets empty
        /// RootNodes and RelationColumns, and copies of contexts, annotations and tags only when
        /// WithDependencies is set. Records is replaced with an empty collection in this path, so
        /// the clone does not share the source's Records collection.
        /// </summary>
        public override NFNode CreateClone(bool DeepClone = false, bool WithDependencies = true, bool Initialize = true, bool NewIds = true)
        {
            if (DeepClone)
            {
                var result = this.DeepClone();

                if (Initialize)
                {
                    result.Initialize(NewIds);
                }

                return result;
            }
            else
            {
                // MemberwiseClone copies every field, including the references to the source's
                // collections. The following lines swap in fresh collections, so adding to or
                // removing from the clone does not change the source.
                var result = this.MemberwiseClone() as NFProject;

                result.RelationColumns = new System.Collections.ObjectModel.ObservableCollection<NFRelationColumn>();
                result.RootNodes = new System.Collections.ObjectModel.ObservableCollection<NFStructureNode>();
                result.AuthorizationContexts = new System.Collections.ObjectModel.ObservableCollection<NFAuthorizationContext>();
                result.Records = new System.Collections.ObjectModel.ObservableCollection<NFRecord>();

                if (WithDependencies)
                {
                    foreach (NFAuthorizationContext item in AuthorizationContexts)
                    {
                        result.AuthorizationContexts.Add(item.CreateClone(true));
                    }
                }

                result.Annotations = new System.Collections.ObjectModel.ObservableCollection<NFAnnotation>();

                if (WithDependencies)
                {
                    foreach (NFAnnotation item in Annotations)
                    {
                        result.Annotations.Add(item.CreateClone(true, true));
                    }
                }

                result.Tags = new System.Collections.ObjectModel.ObservableCollection<NFTag>();

                if (WithDependencies)
                {
                    foreach (NFTag item in Tags)
                    {
                        result.Tags.Add(item.CreateClone(false, true, Initialize, true) as NFTag);
                    }
                }

                result.Category = this.Category;

                // Only through this Initialize call do the cloned contexts, annotations and tags
                // get Project and ProjectId pointing at the clone. When Initialize is false, this
                // method does not relink them.
                if (Initialize)
                {
                    result.Initialize(NewIds);
                }
            
                return result;
            }
        }

        public override IEnumerable<NFAnnotation> GetAnnotations()
        {
            // Returns the live collection rather than a copy. Changes made through it affect the
            // project directly and bypass AddAnnotation's linking.
            return Annotations;
        }

        public override int AddAnnotation(NFAnnotation Annotation)
        {
            // Contains decides duplicates by the element type's equality. A duplicate is ignored
            // and the current count is still returned.
            if (!Annotations.Contains(Annotation))
            {
                Annotations.Add(Annotation);

                Annotation.Project = this;
                Annotation.ProjectId = Id;
            }

            return Annotations.Count;
        }

        public override int AddAuthorizationContext(NFAuthorizationContext AuthorizationContext)
        {
            if (!AuthorizationContexts.Contains(AuthorizationContext))
            {
                AuthorizationContexts.Add(AuthorizationContext);

                AuthorizationContext.Project = this;
                AuthorizationContext.ProjectId = Id;
            }

            return AuthorizationContexts.Count;
        }

        public override void RemoveAnnotation(NFAnnotation Annotation)
        {
            // Removal does not touch the annotation's Project or ProjectId. The same holds for the
            // other Remove methods below.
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
                Tag.Project = this;
                Tag.ProjectId = Id;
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

        public override int GetTagIndex(string Name)
        {
            // Matching ignores case under the invariant culture, and the first match wins. For
            // example, "draft" finds a tag named "Draft". A null Name matches nothing and yields
            // -1.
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
        /// Uses the same case-insensitive, first-match rule as GetTagIndex, but returns the tag
        /// itself, or null when none matches.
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

        public override int AddRecord(NFRecord Record)
        {
            // Duplicates are skipped without error. New records are linked back to this project,
            // and the count after the call is returned.
            if (!Records.Contains(Record))
            {
                Records.Add(Record);

                Record.Project = this;
                Record.ProjectId = Id;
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

        /// <summary>
        /// Any state other than Unchanged also flags a full-text index update. Annotations,
        /// contexts, tags and records get the state written directly. Root nodes and relation
        /// columns go through SetState so that their own subtrees follow. Each walk runs over a
        /// ToList snapshot, so a collection changing during the walk does not break enumeration.
        /// </summary>
        public override void SetState(NFEntityState State)
        {
            this.State = State;
            NeedsFulltextIndexUpdate = (State != NFEntityState.Unchanged);

            foreach (NFAnnotation Item in Annotations.ToList())
            {
                Item.State = State;
                Item.NeedsFulltextIndexUpdate = (State != NFEntityState.Unchanged);
            }
            
            foreach (NFAuthorizationContext Item in AuthorizationContexts.ToList())
            {
                Item.State = State;
                Item.NeedsFulltextIndexUpdate = (State != NFEntityState.Unchanged);
            }
            
            foreach (NFTag Item in Tags.ToList())
            {
                Item.State = State;
                Item.NeedsFulltextIndexUpdate = (State != NFEntityState.Unchanged);
            }

            foreach (NFRecord Record in Records.ToList())
            {
                Record.State = State;
                Record.NeedsFulltextIndexUpdate = (State != NFEntityState.Unchanged);
            }

            foreach (NFStructureNode Node in RootNodes.ToList())
            {
                Node.SetState(State);
            }

            foreach (NFRelationColumn Column in RelationColumns.ToList())
            {
                Column.SetState(State);
            }
        }

        /// <summary>
        /// A non-empty ProjectGuid becomes the new Id, and Guid.Empty means a fresh Id is
        /// generated. Id must be final before the loops run, because every child copies it.
        /// Annotations and contexts only get a new own Id. Tags, records, nodes and columns receive
        /// the shared map through CreateNewIds.
        /// </summary>
        public override void CreateNewIds(Guid ProjectGuid, Dictionary<Guid, Guid> OldNewGuidMap)
        {
            if (ProjectGuid != Guid.Empty)
            {
                Id = ProjectGuid;
            }
            else
            {
                CreateNewId();
            }

            MyProjectId = Id;

            foreach (NFAnnotation Item in Annotations.ToList())
            {
                Item.CreateNewId();

                Item.MyProjectId = Id;
                Item.ProjectId = Id;
            }

            foreach (NFAuthorizationContext Item in AuthorizationContexts.ToList())
            {
                Item.CreateNewId();

                Item.MyProjectId = Id;
                Item.ProjectId = Id;
            }

            foreach (NFTag Item in Tags.ToList())
            {
                Item.CreateNewIds(Id, OldNewGuidMap);

                Item.MyProjectId = Id;
                Item.ProjectId = Id;
            }

            foreach (NFRecord Record in Records.ToList())
            {
                Record.CreateNewIds(Id, OldNewGuidMap);

                Record.MyProjectId = Id;
                Record.ProjectId = Id;
            }
            
            foreach (NFStructureNode Node in RootNodes.ToList())
            {
                Node.CreateNewIds(Id, OldNewGuidMap);

                Node.ProjectId = Id;
            }
            
            foreach (NFRelationColumn Column in RelationColumns.ToList())
            {
                Column.CreateNewIds(Id, OldNewGuidMap);

                Column.ProjectId = Id;
            }
        }

        /// <summary>
        /// Only root nodes are asked to rewrite their link references. Each does so from the shared
        /// map of old to new Guids.
        /// </summary>
        public override void UpdateLinkIds(Dictionary<Guid, Guid> OldNewGuidMap)
        {
            foreach (NFStructureNode Node in RootNodes.ToList())
            {
                Node.UpdateLinkIds(OldNewGuidMap);
            }
        }
        
        /// <summary>
        /// Searches depth-first in this order: the project itself, root nodes, annotations, tags,
        /// records. The first hit returns at once. Authorization contexts and relation columns are
        /// not searched.
        /// </summary>
        public override bool FindDomainObject(Guid ObjectGuid, out NFDomainObject FoundObject)
        {
            FoundObject = null;

            if (Id == ObjectGuid)
            {
                FoundObject = this;
                return true;
            }

            foreach (NFStructureNode Node in RootNodes)
            {
                if (Node.FindDomainObject(ObjectGuid, out FoundObject))
                {
                    return true;
                }
            }

            foreach (NFAnnotation Annotation in Annotations)
            {
                if (Annotation.FindDomainObject(ObjectGuid, out FoundObject))
                {
                    return true;
                }
            }

            foreach (NFTag Tag in Tags)
            {
                if (Tag.FindDomainObject(ObjectGuid, out FoundObject))
                {
                    return true;
                }
            }

            foreach (NFRecord Record in Records)
            {
                if (Record.FindDomainObject(ObjectGuid, out FoundObject))
                {
                    return true;
                }
            }

            return false;
        }

        public override string ToString()
        {
            // Delegates entirely to the base representation and adds nothing project-specific.
            return base.ToString();
        }

        public IEnumerable<DC.ValidationResult> Validate(ValidationContext Context)
        {
            // Yields no results, so validating a project reports no errors of its own.
            yield break;
        }

        /// <summary>
        /// Equality rests on Id alone. Two separate instances with the same Id compare equal, and a
        /// null argument gives false.
        /// </summary>
        public bool Equals(NFProject other)
        {
            if (other == null)
            {
                return false;
            }

            return Id == other.Id;
        }
    }
}
