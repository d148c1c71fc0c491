/*
 * Models a project as the top of a tree of domain objects. It holds root structure nodes, table
 * sheets, annotations, custom entities, tags, attachments and authorizations, and keeps their
 * back-references (Project, ProjectId, MyProjectId) and path lists pointing at itself. Add and
 * remove methods keep a 1-based SortIndex on root nodes and table sheets and flag shifted
 * neighbours through Modified. The counter properties raise change events only when the value
 * actually differs. Initialization, id regeneration, path refresh and cloning walk the child
 * collections and pass this project's Id down. A ProjectDataModel owned by the project holds
 * file-storage settings that several properties forward to.
 */
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Elvobex.Client.Core.Models {
    /// <summary>
    /// Project
    /// </summary>
    [DataContract(IsReference = true)]
    public class ProjectModel : NodeModel, IEquatable<ProjectModel> {
        /// <summary>
        /// Backing fields for the serialized counters. Each setter stores a new value and notifies
        /// only when it differs from the stored one, so assigning the same number raises no event.
        /// </summary>
        private int _AttachmentCount;
        /// <summary>
        /// Created in the constructor with this project as owner. The shallow path of CreateClone
        /// replaces it so that a copy never shares its data object with the original.
        /// </summary>
        private ProjectDataModel _Data;
        private bool _Disposed;
        private int _DocumentCount;
        private int _ListItemCount;
        private int _RootNodesCount;
        private int _StructureNodeCount;
        #region C'tors
        /// <summary>
        /// The collections start out empty rather than null, so the Add methods, Initialize and the
        /// refresh loops can run on a fresh instance without null checks.
        /// </summary>
        public ProjectModel() {
            this.EntityType = EntityType.Project;
            this._Data = new ProjectDataModel(this, "Data");
            this.RootNodes = new ObservableCollection<StructureNodeModel>();
            this.TableSheets = new ObservableCollection<TableSheetModel>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the attachment count.
        /// </summary>
        [DataMember]
        public int AttachmentCount {
            get => _AttachmentCount;
            set {
                if (value != _AttachmentCount) {
                    _AttachmentCount = value;
                    this.NotifyPropertyChanged("AttachmentCount");
                }
            }
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [DataMember]
        public ProjectDataModel Data {
            // The setter calls NotifyBeforePropertyChanged while the old instance is still stored,
            // then NotifyPropertyChanged after the swap. Assigning the same reference raises
            // neither notification.
            get => _Data;
            set {
                if (value != _Data) {
                    this.NotifyBeforePropertyChanged("Data");
                    _Data = value;
                    this.NotifyPropertyChanged("Data");
                }
            }
        }

        /// <summary>
        /// Gets or sets the document count.
        /// </summary>
        /// <value>
        /// The document count.
        /// </value>
        [DataMember]
        public int DocumentCount {
            get => _DocumentCount;
            set {
                if (value != _DocumentCount) {
                    _DocumentCount = value;
                    this.NotifyPropertyChanged("DocumentCount");
                }
            }
        }

        /// <summary>
        /// If true the Files in the attachments are in the DB otherwise they are in the filesystem.
        /// </summary>
        [IgnoreDataMember]
        public bool FilesInFilesystem {
            // Pure pass-through to Data. It is marked IgnoreDataMember because Data itself is
            // serialized, so the value is stored only once.
            get => this.Data.FilesInFilesystem;
            set {
                this.Data.FilesInFilesystem = value;
            }
        }

        /// <summary>
        /// Forwards to Data like FilesInFilesystem and is kept out of serialization for the same
        /// reason.
        /// </summary>
        [IgnoreDataMember]
        public string FileWorkspacePath {
            get => this.Data.FileWorkspacePath;
            set {
                this.Data.FileWorkspacePath = value;
            }
        }

        /// <summary>
        /// Gets or sets the list item count.
        /// </summary>
        /// <value>
        /// The list item count.
        /// </value>
        [DataMember]
        public int ListItemCount {
            get => _ListItemCount;
            set {
                if (value != _ListItemCount) {
                    _ListItemCount = value;
                    this.NotifyPropertyChanged("ListItemCount");
                }
            }
        }

        /// <summary>
        /// If true than there will be a separate File storage for this Projekt and the File are stored 
        /// in the User filesystem. Otherwise the file content are stored in the Database.
        /// </summary>
        [IgnoreDataMember]
        public bool OutOfBandMode {
            // Also stored only inside Data. This property raises no change notification of its
            // own.
            get => this.Data.OutOfBandMode;
            set {
                this.Data.OutOfBandMode = value;
            }
        }

        /// <summary>
        /// Gets the root nodes.
        /// </summary>
        /// <value>
        /// The root nodes.
        /// </value>
        [DataMember]
        public ObservableCollection<StructureNodeModel> RootNodes { get; set; }

        /// <summary>
        /// Kept separately from RootNodes.Count. AddRootNode and RemoveRootNode update it, but
        /// replacing or editing the RootNodes collection directly leaves it unchanged.
        /// </summary>
        [DataMember]
        public int RootNodesCount {
            get => _RootNodesCount;
            set {
                if (value != _RootNodesCount) {
                    _RootNodesCount = value;
                    this.NotifyPropertyChanged("RootNodesCount");
                }
            }
        }

        /// <summary>
        /// Plain counter with change notification. No method in this class updates it.
        /// </summary>
        [DataMember]
        public int StructureNodeCount {
            get => _StructureNodeCount;
            set {
                if (value != _StructureNodeCount) {
                    _StructureNodeCount = value;
                    this.NotifyPropertyChanged("StructureNodeCount");
                }
            }
        }

        /// <summary>
        /// Gets or sets the table sheets.
        /// </summary>
        /// <value>
        /// The table sheets.
        /// </value>
        [DataMember]
        public ObservableCollection<TableSheetModel> TableSheets { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Initialize runs before MyProjectId is copied from Id, so both carry whatever Id exists
        /// after initialization. A project's MyProjectId is its own Id.
        /// </summary>
        public static ProjectModel CreateInstance() {
            var project = new ProjectModel();
            project.Initialize();
            project.Temporal.ReferencedOn = DateTime.Now;
            project.MyProjectId = project.Id;
            return project;
        }

        /// <summary>
        /// Adds the specified annotation.
        /// </summary>
        /// <param name="annotation">The annotation.</param>
        /// <returns></returns>
        public override int AddAnnotation(AnnotationModel annotation) {
            // An annotation that is already contained is left untouched, and the current count is
            // still returned. Project and ProjectId are set before RefreshPathLists, so the
            // refreshed paths are built with this project in place.
            if (!this.Annotations.Contains(annotation)) {
                annotation.Project = this;
                annotation.ProjectId = this.Id;
                annotation.RefreshPathLists();
                this.Annotations.Add(annotation);
            }
            return this.Annotations.Count;
        }

        /// <summary>
        /// Adds a custom entity.
        /// </summary>
        /// <param name="customEntity">The custom entity.</param>
        /// <returns></returns>
        public override int AddCustomEntity(CustomEntityModel customEntity) {
            // Same pattern as AddAnnotation: duplicates are ignored, and back-references are set
            // before the path refresh and before the item joins the collection.
            if (!this.CustomEntities.Contains(customEntity)) {
                customEntity.Project = this;
                customEntity.ProjectId = this.Id;
                customEntity.RefreshPathLists();
                this.CustomEntities.Add(customEntity);
            }
            return this.CustomEntities.Count;
        }

        /// <summary>
        /// Inserts the specified root node at the specified index.
        /// </summary>
        /// <param name="node">The root node.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public int AddRootNode(StructureNodeModel node, int index = -1) {
            // SortIndex is 1-based while index is 0-based. Example: with root nodes sorted 1,2,3,
            // AddRootNode(n, 1) gives n SortIndex 2 and inserts it at position 1. The loop then
            // turns the old 2 and 3 into 3 and 4.
            if (!this.RootNodes.Contains(node)) {
                // An index of -1, any negative value, or any value of Count or more falls through
                // to appending. Inserting exactly at Count is therefore also an append.
                if (index >= 0 && index < this.RootNodes.Count) {
                    // Modified is called only when the SortIndex really changes, so a node that
                    // already has the right index is not flagged.
                    if (node.SortIndex != (index + 1)) {
                        node.SortIndex = index + 1;
                        node.Modified();
                    }

                    this.RootNodes.Insert(index, node);
                    // Increase Index
                    for (int i = index + 1; i < this.RootNodes.Count; i++) {
                        // Nodes with a negative SortIndex are skipped and keep their value, so
                        // only non-negative indices are shifted.
                        if (this.RootNodes[i].SortIndex >= 0) {
                            this.RootNodes[i].SortIndex = this.RootNodes[i].SortIndex + 1;
                            this.RootNodes[i].Modified();
                        }
                    }
                } else {
                    // Append case. Example: with 3 nodes present, the new node gets SortIndex 4.
                    if (node.SortIndex != (this.RootNodes.Count + 1)) {
                        node.SortIndex = this.RootNodes.Count + 1;
                        node.Modified();
                    }

                    this.RootNodes.Add(node);
                }
            }
            // These assignments run even when the node was already in RootNodes. Calling
            // AddRootNode again therefore re-detaches the node from any structure-node parent and
            // re-points it at this project without changing its position.
            node.StructureNodeParent = null;
            node.StructureNodeParentId = null;
            node.Project = this;
            node.ProjectId = this.Id;
            node.RefreshPathLists();
            // RootNodesCount is resynchronised from the collection on every call, which raises a
            // change event only if the count differs.
            this.RootNodesCount = this.RootNodes.Count;
            return RootNodes.Count;
        }

        /// <summary>
        /// Adds the table sheet.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public int AddTableSheet(TableSheetModel sheet, int index = -1) {
            // Same SortIndex scheme as AddRootNode. Unlike AddRootNode, all back-reference updates
            // sit inside the containment check, so a sheet that is already present is not touched
            // at all.
            if (!this.TableSheets.Contains(sheet)) {
                if (index >= 0 && index < this.TableSheets.Count) {
                    if (sheet.SortIndex != (index + 1)) {
                        sheet.SortIndex = index + 1;
                        sheet.Modified();
                    }
                    this.TableSheets.Insert(index, sheet);
                    // Increase Index
                    for (int i = index + 1; i < this.TableSheets.Count; i++) {
                        if (this.TableSheets[i].SortIndex >= 0) {
                            this.TableSheets[i].SortIndex = this.TableSheets[i].SortIndex + 1;
                            this.TableSheets[i].Modified();
                        }
                    }
                } else {
                    if (sheet.SortIndex != (this.TableSheets.Count + 1)) {
                        sheet.SortIndex = this.TableSheets.Count + 1;
                        sheet.Modified();
                    }
                    this.TableSheets.Add(sheet);
                }
                sheet.Project = this;
                sheet.ProjectId = this.Id;
                sheet.RefreshPathLists();
                // The sheet is attached directly to the project, so any link to a structure node
                // is cleared after it is added.
                sheet.StructureNode = null;
                sheet.StructureNodeId = null;
            }
            return TableSheets.Count;
        }

        /// <summary>
        /// Appends the specified table sheets.
        /// </summary>
        /// <param name="tableSheets">The table sheets.</param>
        /// <returns></returns>
        public int AddTableSheets(IList<TableSheetModel> tableSheets) {
            // Each sheet is appended in list order with SortIndex set to the count plus one before
            // the add. Example: with 2 existing sheets, three new sheets get 3, 4 and 5. There is
            // no containment check and no call to Modified.
            foreach (var tableSheet in tableSheets) {
                tableSheet.SortIndex = this.TableSheets.Count + 1;
                this.TableSheets.Add(tableSheet);
                tableSheet.Project = this;
                tableSheet.ProjectId = this.Id;

                tableSheet.RefreshPathLists();
            }
            // Returns the number of sheets passed in, not the new total in TableSheets.
            return tableSheets.Count;
        }

        /// <summary>
        /// Adds the specified tag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <returns></returns>
        public override int AddTag(TagModel tag) {
            // Same pattern as AddAnnotation and AddCustomEntity, applied to the Tags collection.
            if (!this.Tags.Contains(tag)) {
                tag.Project = this;
                tag.ProjectId = this.Id;
                tag.RefreshPathLists();
                this.Tags.Add(tag);
            }
            return this.Tags.Count;
        }

        /// <summary>
        /// Copies the specified project to this project model.
        /// copying Id and MyProjectId too 
        /// </summary>
        /// <param name="project">The project.</param>
        public void CopyAllFrom(ProjectModel project) {
            // A null source is ignored silently, leaving this project unchanged.
            if (project == null) {
                return;
            }

            // The base copy handles the NodeModel state (according to the summary, including Id
            // and MyProjectId). Data is then copied into the existing data object rather than
            // replaced, so its ownership stays with this project.
            base.CopyAllFrom(project);
            Data.CopyFrom(project.Data);
        }

        /// <summary>
        /// Copies the specified project to this project model.
        /// </summary>
        /// <param name="project">The project.</param>
        public void CopyFrom(ProjectModel project) {
            if (project == null) {
                return;
            }

            // Same as CopyAllFrom, but it delegates to the base CopyFrom variant. Data is again
            // copied in place.
            base.CopyFrom(project);
            Data.CopyFrom(project.Data);
        }

        /// <summary>
        /// Creates the deep clone.
        /// </summary>
        /// <param name="deepClone">The deep clone.</param>
        /// <param name="withDependencies">if set to <c>true</c> [with dependencies].</param>
        /// <param name="initialize">if set to <c>true</c> [initialize].</param>
        /// <returns></returns>
        public override NodeModel CreateClone(bool deepClone = false, bool withDependencies = true, bool initialize = true, bool newIds = true, bool setParentNull = true, bool checkStateofDependencies = false) {
            // In the deep path the whole graph is cloned by the DeepClone extension. None of the
            // collection handling below applies; only Initialize(newIds) runs afterwards, and only
            // if requested.
            if (deepClone) {
                var clone = this.DeepClone<ProjectModel>();
                if (initialize) {
                    clone.Initialize(newIds);
                }
                return clone;
            }

            // MemberwiseClone copies field references, so every collection and the data object
            // would be shared with the original. Each of them is replaced below.
            var copy = this.MemberwiseClone() as ProjectModel;
            // The copy gets its own ProjectDataModel owned by the copy, filled from this project's
            // data.
            copy._Data = new ProjectDataModel(copy, "Data");
            copy._Data.CopyFrom(this.Data);
            // Ensure a new list is created with clones, preserving the same order
            copy.TableSheets = new System.Collections.ObjectModel.ObservableCollection<TableSheetModel>();
            // Ensure a new list is created with clones, preserving the same order
            copy.RootNodes = new System.Collections.ObjectModel.ObservableCollection<StructureNodeModel>();
            // The new collection still holds the same attachment instances as the original. Only
            // the list is new; the attachments are not cloned.
            copy.Attachments = new System.Collections.ObjectModel.ObservableCollection<AttachmentModel>(this.Attachments);
            // Ensure a new list is created with clones, preserving the same order
            copy.Authorizations = new System.Collections.ObjectModel.ObservableCollection<AuthorizationModel>();
            // Authorizations and external references are always cloned one by one, independent of
            // withDependencies and checkStateofDependencies.
            foreach (var authorization in this.Authorizations) {
                copy.Authorizations.Add(authorization.CreateClone());
            }
            // Ensure a new list is created with clones, preserving the same order
            copy.ExternalReferences = new System.Collections.ObjectModel.ObservableCollection<ExternalReferenceModel>();
            foreach (var externalreference in this.ExternalReferences) {
                copy.ExternalReferences.Add(externalreference.CreateClone());
            }
            // Ensure a new list is created with clones, preserving the same order
            if (withDependencies) {
                foreach (var node in this.TableSheets) {
                    // With checkStateofDependencies set, only sheets whose State is not Unchanged
                    // are cloned. Example: with sheets in states Unchanged and Modified, the copy
                    // receives one sheet.
                    if (!checkStateofDependencies || node.State != EntityState.Unchanged) {
                        copy.TableSheets.Add(node.CreateClone(deepClone, withDependencies, initialize, newIds, setParentNull) as TableSheetModel);
                    }
                }
            }
            // Ensure a new list is created with clones, preserving the same order
            copy.Annotations = new System.Collections.ObjectModel.ObservableCollection<AnnotationModel>();
            // Annotations, custom entities and tags follow the same rule as the sheets: empty
            // unless withDependencies is set, and filtered by state when checkStateofDependencies
            // is set.
            if (withDependencies) {
                foreach (var annotation in this.Annotations) {
                    if (!checkStateofDependencies || annotation.State != EntityState.Unchanged) {
                        copy.Annotations.Add(annotation.CreateClone(deepClone, initialize, newIds, setParentNull) as AnnotationModel);
                    }
                }
            }
            // Ensure a new list is created with clones, preserving the same order
            copy.CustomEntities = new System.Collections.ObjectModel.ObservableCollection<CustomEntityModel>();
            if (withDependencies) {
                foreach (var customEntity in this.CustomEntities) {
                    if (!checkStateofDependencies || customEntity.State != EntityState.Unchanged) {
                        copy.CustomEntities.Add(customEntity.CreateClone(deepClone, initialize, newIds, setParentNull) as CustomEntityModel);
                    }
                }
            }
            // Ensure a new list is created with clones, preserving the same order
            copy.Tags = new System.Collections.ObjectModel.ObservableCollection<TagModel>();
            if (withDependencies) {
                foreach (var tag in this.Tags) {
                    if (!checkStateofDependencies || tag.State != EntityState.Unchanged) {
                        copy.Tags.Add(tag.CreateClone(deepClone, initialize, newIds, setParentNull) as TagModel);
                    }
                }
            }
            // Category is assigned explicitly after the collections are rebuilt.
            copy.Category = this.Category;
            // Initialization runs last, after all child collections are in place, so any new Ids
            // and back-references reach the cloned children as well.
            if (initialize) {
                copy.Initialize(newIds);
            }
            return copy;
        }

        public override void CreateNewIds(Guid projectGuid, Dictionary<Guid, Guid> oldNewGuidMap) {
            // A non-empty Guid is adopted as the project Id. Guid.Empty means a fresh Id is
            // generated instead.
            if (projectGuid != Guid.Empty) {
                // given guid mostlikely taken from file
                Id = projectGuid;
            } else {
                // create a Guid myself
                CreateNewId();
            }
            // MyProjectId is updated after Id is settled, so a project stays its own project.
            MyProjectId = Id;

            // Each collection is snapshotted with ToList before it is walked, so a child that
            // changes the collection during CreateNewIds does not break enumeration. The passed
            // map collects old-to-new Id pairs across the whole tree.
            var rootNodes = this.RootNodes.ToList();
            foreach (var rootNode in rootNodes) {
                rootNode.CreateNewIds(Id, oldNewGuidMap);
                // ProjectId is set after the child's own CreateNewIds. The path list is rebuilt
                // last so it uses both the child's new Id and the project's new Id.
                rootNode.ProjectId = Id;
                rootNode.CreatePathList();
            }

            var tableSheets = this.TableSheets.ToList();
            foreach (var tableSheet in tableSheets) {
                tableSheet.CreateNewIds(Id, oldNewGuidMap);
                tableSheet.ProjectId = Id;
                tableSheet.CreatePathList();
            }

            var annotations = this.Annotations.ToList();
            foreach (var annotation in annotations) {
                annotation.CreateNewIds(Id, oldNewGuidMap);
                annotation.ProjectId = Id;
                annotation.CreatePathList();
            }

            var attachments = this.Attachments.ToList();
            foreach (var attachment in attachments) {
                attachment.CreateNewIds(Id, oldNewGuidMap);
                attachment.ProjectId = Id;
                attachment.CreatePathList();
            }

            var customEntities = this.CustomEntities.ToList();
            foreach (var customEntity in customEntities) {
                customEntity.CreateNewIds(Id, oldNewGuidMap);
                customEntity.ProjectId = Id;
                customEntity.CreatePathList();
            }

            var tags = this.Tags.ToList();
            foreach (var tag in tags) {
                tag.CreateNewIds(Id, oldNewGuidMap);
                tag.ProjectId = Id;
                tag.CreatePathList();
            }
        }

        /// <summary>
        /// Creates the path list, initializes it if necessary, but only one time.
        /// Recursevly called by the parent if a new list is created.
        /// </summary>
        /// <param name="pathList">The path list.</param>
        public override void CreatePathList(IList<Tuple<string, Guid>> pathList = null) {
            // Called with null, the project resets its own PathAsList (a read-only list is
            // replaced, a writable one is cleared) and lets the parent chain fill it. Since
            // GetParent returns null here, nothing is added to it.
            if (pathList == null) {
                if (PathAsList.IsReadOnly) {
                    PathAsList = new List<Tuple<string, Guid>>();
                } else { PathAsList.Clear(); }
                var parent = this.GetParent();
                if (parent != null) {
                    parent.CreatePathList(PathAsList);
                }
                return;
            }
            // mostly pathList!=null
            // Let the parent write the list
            var parentDO = this.GetParent();
            if (parentDO != null) {
                parentDO.CreatePathList(pathList);
            }
            // Create my part of the list
            pathList.Add(new Tuple<string, Guid>("PJ", this.Id));
        }

        /// <summary>
        /// Ensures the default table sheet.
        /// </summary>
        /// <returns>Always true.</returns>
        public bool EnsureDefaultTableSheet() {
            return true;
        }

        /// <summary>
        /// Equality rests only on Id. Two instances with the same Id are equal even when their
        /// contents differ.
        /// </summary>
        public bool Equals(ProjectModel other) {
            if (other == null) return false;
            else return (this.Id == other.Id ? true : false);
        }

        /// <summary>
        /// Finds the domain object with the specified Id and/or entityType.
        /// </summary>
        /// <param name="objectGuid">The object unique identifier.</param>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="foundObject">The found object.</param>
        /// <returns></returns>
        public override bool FindDomainObject(Guid objectGuid, EntityType entityType, out DomainObjectModel foundObject) {
            // The base search runs first. Root nodes are then searched in collection order, and
            // the first match ends the search.
            if (base.FindDomainObject(objectGuid, entityType, out foundObject)) {
                return true;
            }

            foreach (var node in this.RootNodes) {
                if (node.FindDomainObject(objectGuid, entityType, out foundObject)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only root nodes are walked. Attachments in the project's own Attachments collection are
        /// not added here.
        /// </summary>
        public void GetAttachmentsRecursive(List<AttachmentModel> attachmentList) {
            foreach (var node in this.RootNodes) {
                node.GetAttachmentsRecursive(attachmentList);
            }
        }

        /// <summary>
        /// Gets the links of structure node.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NodeModel> GetLinksOfStructureNode(StructureNodeModel masterStructureNode) {
            // A null master node returns an empty list rather than null. The list of structure
            // nodes is returned through IEnumerable of NodeModel by covariance.
            var linkList = new List<StructureNodeModel>();
            if (masterStructureNode != null) {
                foreach (var node in this.RootNodes) {
                    node.GetLinksRecursive(masterStructureNode, linkList);
                }
            }
            return linkList;
        }

        /// <summary>
        /// Gets the list items recursive.
        /// </summary>
        /// <param name="listItems">The list items.</param>
        public void GetListItemsRecursive(IList<ListItemModel> listItems) {
            // Root nodes are visited in SortIndex order, not in collection order. OrderBy is
            // stable, so nodes with equal SortIndex keep their collection order.
            foreach (var node in this.RootNodes.OrderBy(n => n.SortIndex)) {
                node.GetListItems(listItems, true, true);
            }
        }

        /// <summary>
        /// A project is the top of the hierarchy. Path building and parent walks stop here.
        /// </summary>
        public override DomainObjectModel GetParent() {
            return null;
        }

        public override void Initialize(bool newId = true) {
            // The base Initialize runs first, so any new Id already exists when each child's
            // ProjectId is assigned below. Children are initialized in this order: annotations,
            // custom entities, tags, table sheets, root nodes.
            base.Initialize(newId);
            foreach (var annotation in Annotations) {
                annotation.Initialize(newId);
                annotation.ProjectId = this.Id;
                annotation.Project = this;
            }
            foreach (var customEntity in CustomEntities) {
                customEntity.Initialize(newId);
                customEntity.ProjectId = this.Id;
                customEntity.Project = this;
            }
            foreach (var tag in Tags) {
                tag.Initialize(newId);
                tag.ProjectId = this.Id;
                tag.Project = this;
            }
            foreach (var tableSheet in TableSheets) {
                tableSheet.Initialize(newId);
                tableSheet.ProjectId = this.Id;
                tableSheet.Project = this;
            }
            foreach (var rootNode in RootNodes) {
                rootNode.Initialize(newId);
                rootNode.ProjectId = this.Id;
                rootNode.Project = this;
            }
        }

        public override void RefreshParentReferences(DomainObjectModel parentModel = null) {
            // Annotations, custom entities and tags get their back-references set directly. Sheets
            // and root nodes receive this project so they can re-point their own descendants.
            foreach (var annotation in Annotations) {
                annotation.Project = this;
                annotation.ProjectId = this.Id;
            }
            foreach (var customEntity in CustomEntities) {
                customEntity.Project = this;
                customEntity.ProjectId = this.Id;
            }
            foreach (var tag in Tags) {
                tag.Project = this;
                tag.ProjectId = this.Id;
            }
            foreach (var tableSheet in TableSheets) {
                tableSheet.RefreshParentReferences(this);
            }
            foreach (var rootNode in RootNodes) {
                rootNode.RefreshParentReferences(this);
            }
        }

        public override void RefreshPathLists() {
            // The project's own path list is rebuilt before the children. Every collection is
            // snapshotted, so a refresh that changes a collection does not break the loop.
            CreatePathList(null);
            foreach (var node in RootNodes.ToList()) {
                node.RefreshPathLists();
            }
            foreach (var node in TableSheets.ToList()) {
                node.RefreshPathLists();
            }
            foreach (var node in Annotations.ToList()) {
                node.RefreshPathLists();
            }
            foreach (var node in Attachments.ToList()) {
                node.RefreshPathLists();
            }
            foreach (var node in CustomEntities.ToList()) {
                node.RefreshPathLists();
            }
            foreach (var node in Tags.ToList()) {
                node.RefreshPathLists();
            }
        }

        /// <summary>
        /// Refreshes sync group (all nodes and annotations) based on project annotation sync group 
        /// this sync group is used for hits and navigation.
        /// </summary>
        public void RefreshSyncGroupIdInDescendants() {
            // Annotations take the project's SyncGroup directly. Root nodes pass it on to their
            // own descendants.
            foreach(var annotation in this.Annotations) {
                annotation.SyncGroup = this.SyncGroup;
            }
            foreach (var node in RootNodes) {
                node.RefreshSyncGroupIdInDescendants();
            }
        }

        /// <summary>
        /// Removes the authorizations recursive.
        /// </summary>
        /// <param name="subjects">The subjects.</param>
        public void RemoveAuthorizationsRecursive(IList<string> subjects = null) {
            // A null or empty subject list means every authorization is removed. Otherwise only
            // those whose Subject matches any given subject, ignoring case, are removed.
            if (subjects != null && subjects.Any()) {
                // Matches are collected with ToList before removal, so the collection is not
                // changed while it is being enumerated.
                foreach (var authorization in Authorizations.Where(authorization => subjects.Any(subject => subject.Equals(authorization.Subject, StringComparison.OrdinalIgnoreCase))).ToList()) {
                    this.Authorizations.Remove(authorization);
                }
            } else {
                this.Authorizations.Clear();
            }

            // The same subject filter, including the null or empty case, is passed unchanged to
            // every root node.
            foreach (var node in this.RootNodes) {
                node.RemoveAuthorizationsRecursive(subjects);
            }
        }

        /// <summary>
        /// Removes the specified root node.
        /// </summary>
        /// <param name="node">The root node.</param>
        public void RemoveRootNode(StructureNodeModel node) {
            if (this.RootNodes.Contains(node)) {
                // The position is taken before removal. All nodes after it move up by one index
                // and get their SortIndex lowered by one. Example: removing the first of 1,2,3
                // leaves 1,2.
                var index = this.RootNodes.IndexOf(node);
                this.RootNodes.Remove(node);
                // Decrease Index
                for (int i = index; i < this.RootNodes.Count; i++) {
                    if (this.RootNodes[i].SortIndex >= 0) {
                        this.RootNodes[i].SortIndex = this.RootNodes[i].SortIndex - 1;
                        this.RootNodes[i].Modified();
                    }
                }
                this.RootNodesCount = this.RootNodes.Count;
                // The removed node is detached from this project, but its ProjectId is left as it
                // was.
                node.Project = null;
            }
        }

        public int RemoveTableSheet(TableSheetModel sheet) {
            // Returns the former position of the sheet, or -1 when the sheet was not in the
            // collection.
            var index = -1;
            if (this.TableSheets.Contains(sheet)) {
                index = this.TableSheets.IndexOf(sheet);
                this.TableSheets.Remove(sheet);
                // Decrease Index
                for (int i = index; i < this.TableSheets.Count; i++) {
                    if (this.TableSheets[i].SortIndex >= 0) {
                        this.TableSheets[i].SortIndex = this.TableSheets[i].SortIndex - 1;
                        this.TableSheets[i].Modified();
                    }
                }
                sheet.Project = null;
            }
            return index;
        }

        public override void SetMyProjectId(Guid projectGuid) {
            // This also overwrites the project's own Id. Root nodes and sheets recurse through
            // their own SetMyProjectId, while annotations, attachments, custom entities and tags
            // only get MyProjectId set.
            Id = projectGuid;
            MyProjectId = projectGuid;

            var rootNodes = this.RootNodes.ToList();
            foreach (var rootNode in rootNodes) {
                rootNode.SetMyProjectId(projectGuid);
            }

            var tableSheets = this.TableSheets.ToList();
            foreach (var tableSheet in tableSheets) {
                tableSheet.SetMyProjectId(projectGuid);
            }

            var annotations = this.Annotations.ToList();
            foreach (var annotation in annotations) {
                annotation.MyProjectId = projectGuid;
            }

            var attachments = this.Attachments.ToList();
            foreach (var attachment in attachments) {
                attachment.MyProjectId = projectGuid;
            }

            var customEntities = this.CustomEntities.ToList();
            foreach (var customEntity in customEntities) {
                customEntity.MyProjectId = projectGuid;
            }

            var tags = this.Tags.ToList();
            foreach (var tag in tags) {
                tag.MyProjectId = projectGuid;
            }
        }

        /// <summary>
        /// Only root nodes take part here. The old-to-new map is usually the one filled by
        /// CreateNewIds, so links can be redirected to the new Ids.
        /// </summary>
        public override void UpdateLinkIds(Dictionary<Guid, Guid> oldNewGuidMap) {
            // Ensure a new collection after iterating
            var rootNodes = this.RootNodes.ToList();
            foreach (var rootNode in rootNodes) {
                rootNode.UpdateLinkIds(oldNewGuidMap);
            }
        }
        #endregion

        #region IDisposable methods

        protected override void Dispose(bool disposing) {
            // The flag is set before the base disposal runs.
            this._Disposed = true;
            base.Dispose(disposing);
        }
        #endregion IDisposable methods
    }
}
