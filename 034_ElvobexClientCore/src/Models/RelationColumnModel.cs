using MELTETIX.Common.Infrastructure;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Elvobex.Core.Extensions;

namespace Elvobex.Client.Core.Models
{
    [DataContract(IsReference = true)]
    public class RelationColumnModel : NodeModel, IEquatable<RelationColumnModel>
    {
        private bool _Disposed = false;
        private int _RelationColumnType = 1;

        public RelationColumnModel()
        {
            EntityType = EntityType.RelationColumn;
            ListItems = new ObservableCollection<ListItemModel>();
        }

        /// <summary>
        /// list of all assigned to a relation column list-item
        /// </summary>
        [DataMember]
        public ObservableCollection<ListItemModel> ListItems { get; set; }

        /// <summary>
        /// reference to the project
        /// </summary>
        [DataMember]
        public virtual ProjectModel Project { get; set; }

        /// <summary>
        /// project id
        /// </summary>
        [DataMember]
        public Guid? ProjectId { get; set; }

        /// <summary>
        /// defines the relation column's type
        /// </summary>
        [DataMember]
        public int RelationColumnType
        {
            get { return _RelationColumnType; }
            set
            {
                if (value != _RelationColumnType)
                {
                    NotifyBeforePropertyChanged(nameof(RelationColumnType));
                    _RelationColumnType = value;
                    NotifyPropertyChanged(nameof(RelationColumnType));
                }
            }
        }

        /// <summary>
        /// reference to relation column's structure node
        /// </summary>
        [DataMember]
        public virtual StructureNodeModel StructureNode { get; set; }

        /// <summary>
        /// structure node's id (assigned structure node)
        /// </summary>
        [DataMember]
        public Guid? StructureNodeId { get; set; }

        #region Methods

        /// <summary>
        /// Erstellt eine neue Spaltendefinitionenautomatisch
        /// </summary>
        /// <param name="projectId">Projekt-Id</param>
        /// <param name="type">Spaltentyp</param>
        /// <returns></returns>
        public static RelationColumnModel CreateInstance(Guid projectId, RelationColumnType type)
        {
            // Initialize runs before the project id and type are set, so these values are not
            // overwritten by it.
            var instance = new RelationColumnModel() { Category = Elvobex.Core.Constants.Category.RelationColumn_Standard.ToString() };
            instance.Initialize();
            instance.Temporal.ReferencedOn = DateTime.Now;
            instance.MyProjectId = projectId;
            instance.RelationColumnType = (int) type;
            return instance;
        }

        /// <summary>
        /// Fügt einen neuen Normtext hinzu
        /// </summary>
        /// <param name="annotation"></param>
        /// <returns>Aktuelle Anzahl der Normtexte in der Notiz</returns>
        public override int AddAnnotation(AnnotationModel annotation)
        {
            return Annotations.Count;
        }

        /// <summary>
        /// Fügt ein Benutzerdefiniertes Element hinzu
        /// </summary>
        /// <param name="customEntity"></param>
        /// <returns>Aktuelle Anzahl der Benutzerdefinierten Elemente in der Notiz</returns>
        public override int AddCustomEntity(CustomEntityModel customEntity)
        {
            return CustomEntities.Count;
        }

        /// <summary>
        /// Add a list-item to the relation column.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public int AddListItem(ListItemModel item, int index = -1, bool updateSortIndex = true)
        {
            if (!ListItems.Contains(item))
            {
                if (updateSortIndex)
                {
                    // A valid index inserts at that position; SortIndex is 1-based, so index 2
                    // gives SortIndex 3. An index of -1 or past the end appends instead.
                    if ((index >= 0) && (index < ListItems.Count))
                    {
                        if (item.SortIndex != (index + 1))
                        {
                            item.SortIndex = index + 1;
                            item.Modified();
                        }
                        ListItems.Insert(index, item);

                        // incrementatiere SortIndex der nachfolgenden ColumnListItems
                        for (int alIndex = index + 1; alIndex < ListItems.Count; alIndex++)
                        {
                            // Only items with a SortIndex of 0 or more are renumbered; items at -1
                            // keep their value and are skipped.
                            if (ListItems[alIndex].SortIndex >= 0) // system items haben immer -1 als SortIndex
                            {
                                ListItems[alIndex].SortIndex++;
                                ListItems[alIndex].Modified();
                            }
                        }
                    }
                    else
                    {
                        // A SortIndex of 0 counts as unset and becomes the next position at the
                        // end (Count + 1). Any other SortIndex the caller set is kept as it is,
                        // even if it clashes with the list.
                        if (item.SortIndex == 0)
                        {
                            item.SortIndex = ListItems.Count + 1;
                        }
                        ListItems.Add(item);
                    }
                }
                else
                {
                    // Without renumbering, the item takes SortIndex index + 1 and goes before the
                    // first item whose SortIndex is larger, or at the end. With the default index
                    // of -1 the item keeps its SortIndex. Other items keep their SortIndex.
                    if (index >= 0)
                    {
                        item.SortIndex = index + 1;
                    }
                    var insertIndex = ListItems.Count;
                    for (int alIndex = 0; alIndex < ListItems.Count; alIndex++)
                    {
                        if (ListItems[alIndex].SortIndex > item.SortIndex)
                        {
                            insertIndex = alIndex;
                            break;
                        }

                    }
                    ListItems.Insert(insertIndex, item);
                }
            }

            // These links are set even when the item was already in the list, so calling this
            // again on a contained item rebinds it to this column without inserting it twice.
            item.ListItemParent = null;
            item.ListItemParentId = null;
            item.RelationColumn = this; // must be set for dependency structure updating
            item.RelationColumnId = Id; // must be set for dependency structure updating
            // Paths are refreshed after the parent links change, since the item's path is built
            // from its column.
            item.RefreshPathLists();
            return ListItems.Count;
        }

        /// <summary>
        /// Fügt ein Tag hinzu
        /// </summary>
        /// <param name="tag"></param>
        /// <returns>Aktuelle Anzahl der Tags in der Notiz</returns>
        public override int AddTag(TagModel tag)
        {
            return Tags.Count;
        }

        public void CopyFrom(RelationColumnModel relationColumn)
        {
            if (relationColumn == null)
            {
                return;
            }

            base.CopyFrom(relationColumn);
        }

        /// <summary>
        /// Create a full clone of the structurenode model
        /// </summary>
        /// <param name="deepClone">Set deepCopy = false when creating a NEW entity. Some reference will remain NULL (but not all, so deepCopy remains false), other references will be copied as 'newly created'. Dependency Ids will be reset to NULL and will be set when the model is saving the data.  This approach creates a copy of only a single structurenode and not of all dependencies.</param>
        /// <param name="withDependencies">Set withDependencies = false when creating a ASSIGNMENT. If withDependencies == false, the original dependency object references will not be modified, created  or will be removed (references to the dependency entities are set to NULL). Dependency Ids will remain unchanged.</param>
        /// <param name="initialize">Initialize the cloned object.  Call Initialize() for each dependencies too if newIds == true.</param>
        /// <param name="newIds">Create new Id (Guid) for the cloned object and all dependencies.</param>
        /// <param name="setParentNull">Set NULL for assignments to parent project or parent structure nodes.</param>
        /// <returns>If initialize == false: - the state remains unchanged  (with respect to the original object state)  - all TEMPORAL information of the object will be retained.  If initialize == true: - the state of the returned  entity will be EntityState.Added  - retain temporal information will be set NULL, modifier is the singleton AuthorizationInstance.CurrentAuthorization.UserStatistics.User - ReferenceOn and ReferenceType are set to 'original' values.</returns>
        public override NodeModel CreateClone(bool deepClone = false, bool withDependencies = true, bool initialize = true, bool newIds = true, bool setParentNull = true, bool checkStateofDependencies = false)
        {
            if (deepClone)
            {
                // The deep path returns here and never runs the per-collection handling below;
                // only Category and the parent links are set afterwards.
                var columnClone = this.DeepClone();
                if (initialize)
                {
                    columnClone.Initialize(newIds);
                }
                columnClone.Category = Category;
                if (setParentNull)
                {
                    columnClone.Project = null;
                    columnClone.ProjectId = null;
                    columnClone.StructureNode = null;
                    columnClone.StructureNodeId = null;
                }
                return columnClone;
            }

            // The shallow clone shares every reference with this column, so each collection below
            // is replaced with a new one. Otherwise edits to the clone would change the source's
            // collections.
            var relColumn = MemberwiseClone() as RelationColumnModel;
            if (setParentNull)
            {
                relColumn.Project = null;
                relColumn.ProjectId = null;
                relColumn.StructureNode = null;
                relColumn.StructureNodeId = null;
            }

            // The clone always starts without list items, whatever the flags say.
            relColumn.ListItems = new ObservableCollection<ListItemModel>();

            // Authorizations and external references are always cloned, while annotations, attachments,
            // custom entities and tags are cloned only when withDependencies is true.
            relColumn.Authorizations = new ObservableCollection<AuthorizationModel>();
            foreach (var authorization in Authorizations)
            {
                relColumn.Authorizations.Add(authorization.CreateClone());
            }

            relColumn.ExternalReferences = new ObservableCollection<ExternalReferenceModel>();
            foreach (var externalReference in ExternalReferences)
            {
                relColumn.ExternalReferences.Add(externalReference.CreateClone());
            }

            relColumn.Annotations = new ObservableCollection<AnnotationModel>();
            if (withDependencies)
            {
                foreach (var annotationItem in Annotations)
                {
                    // With checkStateofDependencies set, only dependencies whose State is not
                    // Unchanged are cloned.
                    if (checkStateofDependencies == false || (annotationItem.State != EntityState.Unchanged))
                    {
                        relColumn.Annotations.Add(annotationItem.CreateClone(false, true, true, true)); // do not use deepClone for dependencies, only shallow copy of owner row
                    }
                }
            }

            relColumn.Attachments = new ObservableCollection<AttachmentModel>();
            if (withDependencies)
            {
                foreach (var attachment in Attachments)
                {
                    if (checkStateofDependencies == false || (attachment.State != EntityState.Unchanged))
                    {
                        relColumn.Attachments.Add(attachment.CreateClone(false, true, true, true)); // do not use deepClone for dependencies, only shallow copy of owner row
                    }
                }
            }

            relColumn.CustomEntities = new ObservableCollection<CustomEntityModel>();
            if (withDependencies)
            {
                foreach (var customEntity in CustomEntities)
                {
                    if (checkStateofDependencies == false || (customEntity.State != EntityState.Unchanged))
                    {
                        relColumn.CustomEntities.Add(customEntity.CreateClone(false, true, true, true)); // do not use deepClone for dependencies, only shallow copy of owner row
                    }
                }
            }

            relColumn.Tags = new ObservableCollection<TagModel>();
            if (withDependencies)
            {
                foreach (var tag in Tags)
                {
                    if (checkStateofDependencies == false || (tag.State != EntityState.Unchanged))
                    {
                        relColumn.Tags.Add(tag.CreateClone(false, true, true, true)); // do not use deepClone for dependencies, only shallow copy of owner row
                    }
                }
            }

            relColumn.Category = Category;
            relColumn.IsVisible = IsVisible;

            // Initialize runs last so that the cloned list items and dependencies already exist
            // when new ids are handed out.
            if (initialize)
            {
                relColumn.Initialize(newIds);
            }
            return relColumn;
        }

        /// <summary>
        /// Creates new Ids for the relation column and all dependencies
        /// </summary>
        public override void CreateNewIds(Guid projectGuid, Dictionary<Guid, Guid> oldNewGuidMap)
        {
            CreateNewId();
            // The project id is set before the children get new ids, so they pick up the new
            // project.
            MyProjectId = projectGuid; // changes the below's references
            foreach (var structureNodeAssignment in ListItems.ToList())
            {
                structureNodeAssignment.CreateNewIds(projectGuid, oldNewGuidMap);
                structureNodeAssignment.RelationColumnId = Id; // updates the references to this relation column
                structureNodeAssignment.CreatePathList();
            }

            // These dependencies get new ids in the same project.
            foreach (var annotation in Annotations.ToList())
            {
                annotation.CreateNewIds(projectGuid, oldNewGuidMap);
                annotation.CreatePathList();
            }

            foreach (var attachment in Attachments.ToList())
            {
                attachment.CreateNewIds(projectGuid, oldNewGuidMap);
                attachment.CreatePathList();
            }

            foreach (var customEntity in CustomEntities.ToList())
            {
                customEntity.CreateNewIds(projectGuid, oldNewGuidMap);
                customEntity.CreatePathList();
            }

            foreach (var tag in Tags.ToList())
            {
                tag.CreateNewIds(projectGuid, oldNewGuidMap);
                tag.CreatePathList();
            }
        }

        /// <summary>
        /// CreatePath as list used for sorting
        /// </summary>
        /// <param name="pathList"></param>
        public override void CreatePathList(IList<Tuple<string, Guid>> pathList = null)
        {
            // Without a list, this column rebuilds its own cached PathAsList from its parent's
            // path. With a list, it appends its parent's path and then its own "RC" entry to the
            // caller's list, which is how children build their paths.
            if (pathList == null)
            {
                // A read-only list cannot be cleared, so it is swapped for a new one.
                if (PathAsList.IsReadOnly)
                {
                    PathAsList = new List<Tuple<string, Guid>>(); // assign a new list, readonly items in an observable collection are not recognized from WPF datagrid
                }
                else
                {
                    PathAsList.Clear();
                }
                // The parent is the Project when set, otherwise the StructureNode. If neither is
                // set, the cached path stays empty.
                var parent = GetParent(); // Project or StructureNode
                parent?.CreatePathList(PathAsList);
            }
            else
            {
                var parent = GetParent(); // Project or StructureNode
                parent?.CreatePathList(pathList);
                pathList.Add(new Tuple<string, Guid>("RC", Id));
            }
        }

        public bool Equals(RelationColumnModel other)
        {
            // Equality uses only Id, so two different instances with the same Id count as equal.
            if (other == null)
                return false;

            return (Id == other.Id);
        }

        public override bool FindDomainObject(Guid objectGuid, EntityType entityType, out DomainObjectModel foundObject)
        {
            // The column's own objects are searched first, then each list item in list order. The
            // first match wins and null items are skipped.
            if (base.FindDomainObject(objectGuid, entityType, out foundObject))
            {
                return true;
            }

            foreach (var item in ListItems)
            {
                if (item != null)
                {
                    if (item.FindDomainObject(objectGuid, entityType, out foundObject))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override DomainObjectModel GetParent()
        {
            // Project takes precedence over StructureNode when both are set.
            if (Project != null)
            {
                return Project;
            }
            else if (StructureNode != null)
            {
                return StructureNode;
            }
            return null;
        }

        /// <summary>
        /// Initialize all domain objects of the entity
        /// </summary>
        /// <param name="newId">Create new Id (Guid)</param>
        public override void Initialize(bool newId = true)
        {
            base.Initialize(newId);
            // Each item is linked back after base.Initialize, so it receives the Id that may have
            // just been regenerated.
            foreach (var item in ListItems)
            {
                item.Initialize(newId);
                item.RelationColumnId = Id;
                item.RelationColumn = this;
            }
        }

        /// <summary>
        /// RelationColumn and all dependend entities must refresh their cached paths after changes of the project structure node hierarchy
        /// </summary>
        public override void RefreshPathLists()
        {
            // The column's own path is rebuilt first because each child's path starts with it.
            CreatePathList();

            // ToList copies each collection so it can be walked over even if a refresh changes it.
            foreach (var item in ListItems.ToList())
            {
                item.RefreshPathLists();
            }

            foreach (var annotation in Annotations.ToList())
            {
                annotation.RefreshPathLists();
            }

            foreach (var attachment in Attachments.ToList())
            {
                attachment.RefreshPathLists();
            }

            foreach (var customEntity in CustomEntities.ToList())
            {
                customEntity.RefreshPathLists();
            }

            foreach (var tag in Tags.ToList())
            {
                tag.RefreshPathLists();
            }
        }

        /// <param name="item"></param>
        /// <returns>FoundIndex (position in item list), -1 = not found why</returns>
        public int RemoveListItem(ListItemModel item)
        {
            var index = -1;
            if (ListItems.Contains(item))
            {
                index = ListItems.IndexOf(item);
                ListItems.Remove(item);

                // dekrementieren SortIndex der nachfolgenden ColumnListItems
                for (int alIndex = index; alIndex < ListItems.Count; alIndex++)
                {
                    if (ListItems[alIndex].SortIndex >= 0) // system items haben immer -1 als SortIndex
                    {
                        ListItems[alIndex].SortIndex--;
                        ListItems[alIndex].Modified();
                    }
                }

                // Only the item's StructureNode link is cleared here; its RelationColumn and
                // RelationColumnId links stay as they were.
                item.StructureNode = null; // remove reference to structureNode is important for method StructureNodeAssignmentExtensions.GetStructureNode
            }
            // Returns the position the item had before removal, or -1 if it was not in the list.
            return index;
        }

        /// <summary>
        /// Update references to entities with Ids in the map (updating relation ids is important when domain object data is cloned)
        /// </summary>
        /// <param name="oldNewGuidMap">Map: key = old Guid, value = new Guid</param>
        public override void UpdateLinkIds(Dictionary<Guid, Guid> oldNewGuidMap)
        {
            foreach (var columnListItem in ListItems.ToList())
            {
                columnListItem.UpdateLinkIds(oldNewGuidMap);
            }
        }

        #endregion Methods

        #region IDisposable Support

        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }
            // _Disposed is set on every call, and the base Dispose still runs each time.
            _Disposed = true;

            // Call base class implementation.
            base.Dispose(disposing);

            return;
        }
        #endregion
    }
}
