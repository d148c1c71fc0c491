/*
 * Models a custom entity as a domain object that carries a CustomEntityDataModel plus nine
 * optional parent links, each stored as a navigation reference and a nullable Guid id. Path
 * building asks GetParent for the owner and recurses through it, appending ("CE", Id) for this
 * entity. CreateClone either takes a DeepClone result or copies memberwise and then rebuilds Data
 * and the authorization and external reference lists; it can optionally clear every parent link
 * and call Initialize. Typed equality compares Id only.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;

namespace Elvobex.Client.Core.Models
{
    [DataContract(IsReference = true)]
    public class CustomEntityModel : DomainObjectModel, IEquatable<CustomEntityModel>
    {
        private CustomEntityDataModel _Data;
        private bool _Disposed;

        #region Constructors

        /// <summary>
        /// Data is created right away with this entity as owner and the name "Data", so Data is
        /// never null on a freshly constructed instance.
        /// </summary>
        public CustomEntityModel()
        {
            EntityType = EntityType.CustomEntity;

            _Data = new CustomEntityDataModel(this, "Data");
        }

        #endregion

        #region Properties
        /// <summary>
        /// When the value differs, the entity is flagged for a fulltext index update before
        /// BeforePropertyChanged is raised, then the new Data is stored and announced.
        /// </summary>
        [DataMember]
        public CustomEntityDataModel Data
        {
            get => _Data;
            set
            {
                if (value == _Data)
                {
                    return;
                }

                SetNeedsFulltextIndexUpdate(true);
                NotifyBeforePropertyChanged(nameof(Data));
                _Data = value;
                NotifyPropertyChanged(nameof(Data));
            }
        }

        /// <summary>
        /// The parent references and ids are plain auto-properties: setting one raises no event,
        /// and setting a reference does not fill in the matching id.
        /// </summary>
        [DataMember]
        public virtual DocumentModel Document { get; set; }

        [DataMember]
        public Guid? DocumentId { get; set; }

        [DataMember]
        public virtual FileModel File { get; set; }

        [DataMember]
        public Guid? FileId { get; set; }

        [DataMember]
        public virtual ListItemModel ListItem { get; set; }

        [DataMember]
        public Guid? ListItemId { get; set; }

        [DataMember]
        public virtual ProjectModel Project { get; set; }

        [DataMember]
        public Guid? ProjectId { get; set; }

        [DataMember]
        public virtual StructureNodeModel StructureNode { get; set; }

        [DataMember]
        public Guid? StructureNodeId { get; set; }

        [DataMember]
        public virtual TableCellModel TableCell { get; set; }

        [DataMember]
        public Guid? TableCellId { get; set; }

        [DataMember]
        public virtual TableColumnModel TableColumn { get; set; }

        [DataMember]
        public Guid? TableColumnId { get; set; }

        [DataMember]
        public virtual TableRowModel TableRow { get; set; }

        [DataMember]
        public Guid? TableRowId { get; set; }

        [DataMember]
        public virtual TableSheetModel TableSheet { get; set; }

        [DataMember]
        public Guid? TableSheetId { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// MyProjectId is set before Initialize, which runs with its default of creating new ids.
        /// </summary>
        public static CustomEntityModel CreateInstance(Guid projectId)
        {
            var customEntity = new CustomEntityModel { MyProjectId = projectId };

            customEntity.Initialize();
            return customEntity;
        }

        /// <summary>
        /// A null source is ignored. Data is filled in place rather than replaced, so this entity's
        /// Data keeps its owner. The parent links are not copied by this method.
        /// </summary>
        public void CopyAllFrom(CustomEntityModel customEntity)
        {
            if (customEntity == null)
            {
                return;
            }

            base.CopyAllFrom(customEntity);
            Data.CopyFrom(customEntity.Data);
        }

        public void CopyFrom(CustomEntityModel customEntity)
        {
            if (customEntity == null)
            {
                return;
            }

            base.CopyFrom(customEntity);
            Data.CopyFrom(customEntity.Data);
        }

        /// <summary>
        /// A shallow clone shares Category with the source; Data, authorization and external
        /// reference lists get new copies. setParentNull detaches every parent reference
        /// and id so the clone is not attached anywhere until placed.
        /// </summary>
        public CustomEntityModel CreateClone(bool deepClone = false, bool initialize = true, bool newIds = true, bool setParentNull = true)
        {
            CustomEntityModel nodeClone;

            // On this path, Authorizations, ExternalReferences and Category are whatever DeepClone
            // produced. Initialize runs before the parent links are cleared, whereas the shallow
            // path below clears them first and initializes last.
            if (deepClone)
            {
                nodeClone = this.DeepClone();

                if (initialize)
                {
                    nodeClone.Initialize(newIds);
                }

                if (setParentNull)
                {
                    nodeClone.Project = null;
                    nodeClone.ProjectId = null;

                    nodeClone.StructureNode = null;
                    nodeClone.StructureNodeId = null;

                    nodeClone.TableSheet = null;
                    nodeClone.TableSheetId = null;

                    nodeClone.TableRow = null;
                    nodeClone.TableRowId = null;

                    nodeClone.TableColumn = null;
                    nodeClone.TableColumnId = null;

                    nodeClone.TableCell = null;
                    nodeClone.TableCellId = null;

                    nodeClone.ListItem = null;
                    nodeClone.ListItemId = null;

                    nodeClone.Document = null;
                    nodeClone.DocumentId = null;

                    nodeClone.File = null;
                    nodeClone.FileId = null;
                }

                return nodeClone;
            }

            // MemberwiseClone copies every field, including _Data, so the clone would otherwise
            // share the source's Data object. A new Data owned by the clone is created and filled
            // from this entity's Data.
            nodeClone = MemberwiseClone() as CustomEntityModel;
            nodeClone._Data = new CustomEntityDataModel(nodeClone, nameof(Data));
            nodeClone._Data.CopyFrom(Data);

            if (setParentNull)
            {
                nodeClone.Project = null;
                nodeClone.ProjectId = null;

                nodeClone.StructureNode = null;
                nodeClone.StructureNodeId = null;

                nodeClone.TableSheet = null;
                nodeClone.TableSheetId = null;

                nodeClone.TableRow = null;
                nodeClone.TableRowId = null;

                nodeClone.TableColumn = null;
                nodeClone.TableColumnId = null;

                nodeClone.TableCell = null;
                nodeClone.TableCellId = null;

                nodeClone.ListItem = null;
                nodeClone.ListItemId = null;

                nodeClone.Document = null;
                nodeClone.DocumentId = null;

                nodeClone.File = null;
                nodeClone.FileId = null;
            }


            // Deep copies only for complex members

            nodeClone.Authorizations = new ObservableCollection<AuthorizationModel>();
            foreach (AuthorizationModel authorization in Authorizations)
            {
                nodeClone.Authorizations.Add(authorization.CreateClone());
            }

            nodeClone.ExternalReferences = new ObservableCollection<ExternalReferenceModel>();
            foreach (ExternalReferenceModel externalReference in ExternalReferences)
            {
                nodeClone.ExternalReferences.Add(externalReference.CreateClone());
            }

            nodeClone.Category = Category;

            if (initialize)
            {
                nodeClone.Initialize(newIds);
            }

            return nodeClone;
        }

        /// <summary>
        /// Records the old id against the new one in oldNewGuidMap. Dictionary.Add throws when the
        /// old id is already a key, so each entity may be renewed at most once per map. Parent ids
        /// are not remapped here.
        /// </summary>
        public override void CreateNewIds(Guid projectGuid, System.Collections.Generic.Dictionary<Guid, Guid> oldNewGuidMap)
        {
            var oldId = Id;

            CreateNewId();

            MyProjectId = projectGuid;

            oldNewGuidMap.Add(oldId, Id);
        }
        /// <summary>
        /// There are two modes. With no list, PathAsList is refilled with the parents' entries
        /// only: this branch returns before adding the entity's own entry. With a list, ancestors
        /// append first and then ("CE", Id) goes last; for example, a parent chain that adds A and
        /// then B gives A, B, ("CE", Id).
        /// </summary>
        public override void CreatePathList(System.Collections.Generic.IList<Tuple<string, Guid>> pathList = null)
        {
            if (pathList == null)
            {
                if (PathAsList.IsReadOnly)
                {
                    PathAsList = new System.Collections.Generic.List<Tuple<string, Guid>>();     //To prevent access errors when readonly (e.g.: multiple clients access same object in memory).
                }
                else
                {
                    PathAsList.Clear();
                }

                DomainObjectModel parentObject = GetParent();
                parentObject?.CreatePathList(PathAsList);

                return;
            }

            DomainObjectModel parent = GetParent();
            parent?.CreatePathList(pathList);

            pathList.Add(new Tuple<string, Guid>("CE", Id));
        }

        /// <summary>
        /// Only Id is compared, so two instances loaded separately with the same Id are equal
        /// whatever their Data holds.
        /// </summary>
        public bool Equals(CustomEntityModel other)
        {
            if (other == null)
            {
                return false;
            }

            return Id == other.Id;
        }

        /// <summary>
        /// The first non-null reference wins, in this fixed order. The ids are not consulted, so an
        /// entity that has only ProjectId set and a null Project gets null here.
        /// </summary>
        public override DomainObjectModel GetParent()
        {
            if (Project != null)
            {
                return Project;
            }
            if (StructureNode != null)
            {
                return StructureNode;
            }
            if (TableSheet != null)
            {
                return TableSheet;
            }
            if (TableRow != null)
            {
                return TableRow;
            }
            if (TableColumn != null)
            {
                return TableColumn;
            }
            if (TableCell != null)
            {
                return TableCell;
            }
            if (ListItem != null)
            {
                return ListItem;
            }
            if (Document != null)
            {
                return Document;
            }
            if (File != null)
            {
                return File;
            }

            return null;
        }

        public override void Initialize(bool newId = true)
        {
            base.Initialize(newId);
        }
        #endregion

        /// <summary>
        /// Calls CreatePathList with no argument, so only PathAsList is rebuilt.
        /// </summary>
        public override void RefreshPathLists()
        {
            CreatePathList();
        }
        public override string ToString()
        {
            return base.ToString();
        }

        #region IDisposable Member
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }

            _Disposed = true;

            base.Dispose(disposing);
        }
        #endregion
    }
}
