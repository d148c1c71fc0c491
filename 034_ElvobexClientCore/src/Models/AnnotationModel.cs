/*
 * Models an annotation attached to one parent: a project, structure node, table part, list item,
 * document or file. Its content lives in a separate data part that the constructor creates with
 * this model as owner. CreateInstance fills that data part with an RTF body and runs Initialize,
 * which fixes the category. CreateClone copies the model either through DeepClone or memberwise,
 * gives the clone its own data part and collections, and can detach it from its parent. GetParent
 * picks the parent by a fixed priority, and CreatePathList walks up through parents to build a
 * root-first list of type tags and ids.
 */
namespace Elvobex.Client.Core.Models
{
    #region Using Directives

    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;
    using Elvobex.Core;
    using MELTETIX.Common.Infrastructure;
    using Elvobex.Core.Extensions;

    #endregion Using Directives

    [DataContract(IsReference=true)]
    public class AnnotationModel : DomainObjectModel, IEquatable<AnnotationModel>
    {
        #region Fields

        /// <summary>
        /// Backing store for Data; the memberwise clone path writes it directly, so the Data
        /// setter's index flag and notifications do not fire for the clone.
        /// </summary>
        private AnnotationDataModel _Data;

        #endregion Fields

        #region Constructors

        public AnnotationModel()
        {
            this.EntityType = EntityType.Annotation;

            // Object initializers run after the constructor, so the data part already exists when
            // CreateInstance fills it; nameof keeps the name passed to the owner in step with the
            // property.
            this._Data = new AnnotationDataModel(this, nameof(Data));
        }

        #endregion Constructors

        #region Properties

        [DataMember]
        public AnnotationDataModel Data
        {
            get { return this._Data; }
            set
            {
                // Assigning the value already held (compared with ==) returns early, so no index
                // flag and no change notifications are raised.
                if (value == this._Data)
                {
                    return;
                }

                // The full-text index flag is set before the notifications, and before-change
                // listeners still see the old data part because the new value is stored between
                // the two calls.
                this.SetNeedsFulltextIndexUpdate(true);

                this.NotifyBeforePropertyChanged("Data");
                this._Data = value;
                this.NotifyPropertyChanged("Data");
            }
        }

        /// <summary>
        /// Each parent is held both as a navigation object and as a nullable id; GetParent looks
        /// only at the navigation objects, and the clone path clears both halves of each pair.
        /// </summary>
        [DataMember]
        public virtual DocumentModel Document { get; set; }
        [DataMember]
        public Guid?  DocumentId { get; set; }

        [DataMember]
        public virtual FileModel File { get; set; }
        [DataMember]
        public Guid?  FileId { get; set; }

        [DataMember]
        public virtual ListItemModel ListItem { get; set; }
        [DataMember]
        public Guid?  ListItemId { get; set; }

        [DataMember]
        public virtual ProjectModel Project { get; set; }

        [DataMember]
        public Guid?  ProjectId { get; set; }

        [DataMember]
        public virtual StructureNodeModel StructureNode { get; set; }
        [DataMember]
        public Guid?  StructureNodeId { get; set; }

        [DataMember]
        public virtual TableCellModel TableCell { get; set; }
        [DataMember]
        public Guid?  TableCellId { get; set; }

        [DataMember]
        public virtual TableColumnModel TableColumn { get; set; }
        [DataMember]
        public Guid?  TableColumnId { get; set; }

        [DataMember]
        public virtual TableRowModel TableRow { get; set; }
        [DataMember]
        public Guid?  TableRowId { get; set; }

        [DataMember]
        public virtual TableSheetModel TableSheet { get; set; }
        [DataMember]
        public Guid?  TableSheetId { get; set; }

        #endregion Properties

        #region Methods

        public static AnnotationModel CreateInstance(Guid projectId)
        {
            // Data = { ... } sets members on the data part made by the constructor rather than
            // assigning a new one, so the Data setter and its index flag and notifications are not
            // triggered; Type and LogicalType start at 0 and the content is an RTF string with
            // matching MIME formats.
            var annotation = new AnnotationModel
            {
                Data =
                {
                    Type = 0,
                    ContentText =
                        @"{\rtf1\ansi\ansicpg1252\deff0\deflang1031{\fonttbl{\f0\fnil\fcharset0 Arial;}}\viewkind4\uc1\pard\sa200\sl276\slmult1\lang7\f0\fs22\par}",
                    ContentTextMimeFormat = "application/nfrtf",
                    SourceMimeFormat = "application/nfrtf"
                },
                MyProjectId = projectId,
                LogicalType = 0
            };
            // Initialize runs with newId true and then sets the standard category, so the caller
            // gets a ready instance for projectId.
            annotation.Initialize();
            return annotation;
        }

        public void CopyAllFrom(AnnotationModel annotation)
        {
            if (annotation == null)
            {
                return;
            }

            // Null input is ignored; otherwise base.CopyAllFrom copies the base state and the
            // source's data content is copied into this model's existing data part, which needs
            // both Data values to be non-null.
            base.CopyAllFrom(annotation);

            this.Data.CopyFrom(annotation.Data);
        }

        public void CopyFrom(AnnotationModel annotation)
        {
            if (annotation == null)
            {
                return;
            }

            // Same as CopyAllFrom except that the base state goes through base.CopyFrom; the data
            // part is copied the same way and keeps its instance.
            base.CopyFrom(annotation);

            this.Data.CopyFrom(annotation.Data);
        }

        public AnnotationModel CreateClone(bool deepClone = false, bool initialize = true, bool newIds = true, bool setParentNull = true)
        {
            // In the deep branch Initialize runs before the parent links are cleared, while the
            // memberwise branch runs it last.
            if (deepClone)
            {
                var cloneObject = this.DeepClone();
                if (initialize)
                {
                    cloneObject.Initialize(newIds);
                }

                // Clears all nine navigation/id pairs, so GetParent returns null and a later
                // CreatePathList(null) leaves PathAsList empty.
                if (setParentNull)
                {
                    cloneObject.Project = null;
                    cloneObject.ProjectId = null;
                    cloneObject.StructureNode = null;
                    cloneObject.StructureNodeId = null;
                    cloneObject.TableSheet = null;
                    cloneObject.TableSheetId = null;
                    cloneObject.TableRow = null;
                    cloneObject.TableRowId = null;
                    cloneObject.TableColumn = null;
                    cloneObject.TableColumnId = null;
                    cloneObject.TableCell = null;
                    cloneObject.TableCellId = null;
                    cloneObject.ListItem = null;
                    cloneObject.ListItemId = null;
                    cloneObject.Document = null;
                    cloneObject.DocumentId = null;
                    cloneObject.File = null;
                    cloneObject.FileId = null;
                }
                return cloneObject;
            }

            else
            {
                // MemberwiseClone copies fields only, so reference members such as the collections
                // start out shared with the source until they are replaced below.
                var cloneObject = this.MemberwiseClone() as AnnotationModel;

                // The clone gets its own data part, owned by the clone, with the source's content.
                cloneObject._Data = new AnnotationDataModel(cloneObject, nameof(Data));
                cloneObject._Data.CopyFrom(this.Data);

                // Same nine pairs as the deep branch, cleared before Initialize so it sees a clone
                // without a parent.
                if (setParentNull)
                {
                    cloneObject.Project = null;
                    cloneObject.ProjectId = null;
                    cloneObject.StructureNode = null;
                    cloneObject.StructureNodeId = null;
                    cloneObject.TableSheet = null;
                    cloneObject.TableSheetId = null;
                    cloneObject.TableRow = null;
                    cloneObject.TableRowId = null;
                    cloneObject.TableColumn = null;
                    cloneObject.TableColumnId = null;
                    cloneObject.TableCell = null;
                    cloneObject.TableCellId = null;
                    cloneObject.ListItem = null;
                    cloneObject.ListItemId = null;
                    cloneObject.Document = null;
                    cloneObject.DocumentId = null;
                    cloneObject.File = null;
                    cloneObject.FileId = null;
                }

                // New collections keep the clone's lists apart from the source's; each item is
                // cloned with its own CreateClone defaults.
                cloneObject.Authorizations = new ObservableCollection<AuthorizationModel>();
                foreach (var auth in this.Authorizations)
                {
                    cloneObject.Authorizations.Add(auth.CreateClone());
                }

                cloneObject.ExternalReferences = new ObservableCollection<ExternalReferenceModel>();
                foreach (var extRef in this.ExternalReferences)
                {
                    cloneObject.ExternalReferences.Add(extRef.CreateClone());
                }

                // Initialize overwrites Category with the standard value, so the copied category
                // survives only when initialize is false.
                cloneObject.Category = this.Category;

                // MemberwiseClone copied the source's Id and Equals compares only Id, so the clone
                // equals the source until a new id is assigned.
                if (initialize)
                {
                    cloneObject.Initialize(newIds);
                }
                return cloneObject;
            }
        }

        public override void CreateNewIds(Guid projectGuid, System.Collections.Generic.Dictionary<Guid, Guid> oldNewGuidMap)
        {
            // The old id is mapped to the new one; Dictionary.Add throws if the old id is already
            // a key, so each object may pass through once per map. The project id moves to
            // projectGuid and the data part is left alone.
            var oldGuid = this.Id;
            this.CreateNewId();
            this.MyProjectId = projectGuid;
            oldNewGuidMap.Add(oldGuid, this.Id);
            
        }

        public override void CreatePathList(System.Collections.Generic.IList<Tuple<string,Guid>> pathList = null)
        {
            // With null the call rebuilds this model's own PathAsList; with a list it acts as one
            // step in a child's walk up the tree.
            if (pathList == null)
            {
                // A read-only list cannot be cleared, so it is replaced with a new List; otherwise
                // it is cleared in place.
                if (this.PathAsList.IsReadOnly)
                {
                    this.PathAsList = new System.Collections.Generic.List<Tuple<string,Guid>>();
                }
                else
                {
                    this.PathAsList.Clear();
                }
                var parentObject = this.GetParent();
                if (parentObject != null)
                {
                    // Only parent entries fill this model's own PathAsList and its AN entry is not
                    // added in this mode; with Project set to P, PathAsList holds just what
                    // P.CreatePathList appends.
                    parentObject.CreatePathList(this.PathAsList);
                }
            }
            else
            {
                var parentObject = this.GetParent();
                if (parentObject != null)
                {
                    // Parents append first, so the list runs root-first and ends with this
                    // annotation, for example P's entries followed by (AN, Id).
                    parentObject.CreatePathList(pathList);
                }
                pathList.Add(new Tuple<string,Guid>("AN", this.Id));
            }
        }

        public bool Equals(AnnotationModel other)
        {
            if (other == null)
            {
                return false;
            }
            // Equality is by Id alone: two instances with the same Id are equal, and null is never
            // equal.
            return Id == other.Id;
        }

        public override DomainObjectModel GetParent()
        {
            // The first non-null navigation object wins in this order; with both Project and
            // TableCell set, Project is returned. A link set only by id, with a null navigation
            // object, counts as no parent.
            if (this.Project != null) return this.Project;
            if (this.StructureNode != null) return this.StructureNode;
            if (this.TableSheet != null) return this.TableSheet;
            if (this.TableRow != null) return this.TableRow;
            if (this.TableColumn != null) return this.TableColumn;
            if (this.TableCell != null) return this.TableCell;
            if (this.ListItem != null) return this.ListItem;
            if (this.Document != null) return this.Document;
            if (this.File != null) return this.File;
            return null;
        }

        public override void Initialize(bool newId = true)
        {
            // Base initialization runs first, then Category is overwritten, so any category set
            // beforehand is replaced.
            base.Initialize(newId);
            this.Category = "Annotation_Standard";
        }

        public override void RefreshPathLists()
        {
            // Uses the null mode, which rebuilds PathAsList from the parent chain.
            this.CreatePathList(null);
        }

        #region IDisposable Support

        private bool _Disposed = false; // Dient zur Erkennung redundanter Aufrufe.

        #region IDisposable Implementierung

        protected override void Dispose(bool disposing)
        {
            if (!this._Disposed)
            {
            }
            // The flag is set before handing over to base.Dispose, which receives the same
            // disposing value.
            this._Disposed = true;

            base.Dispose(disposing);
        }

        #endregion IDisposable Implementierung

        #endregion IDisposable Support

        #endregion Methods
    }
}
