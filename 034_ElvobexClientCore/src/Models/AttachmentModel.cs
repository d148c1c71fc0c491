/*
 * Models an attachment linked to one parent: a project, structure node, list item, document or
 * file. Its stored fields live in a data part that the constructor creates with this model as
 * owner. Scalar properties such as AttachmentType, Page, Target values and Uri pass straight
 * through to that data part and are left out of the contract, so only Data carries them when
 * serialized. CreateInstance builds and initializes a new attachment, optionally pointing its data
 * at a document. CreateClone copies the model deeply or memberwise, gives the clone its own data
 * part and collections, and can detach it from its parent. GetParent and CreatePathList turn the
 * parent links into a root-first path of type tags and ids.
 */
namespace Elvobex.Client.Core.Models
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;
    using Elvobex.Core;
    using MELTETIX.Common.Infrastructure;
    using Elvobex.Core.Extensions;
    [DataContract(IsReference=true)]
    public class AttachmentModel : DomainObjectModel, IEquatable<AttachmentModel>
    {
        #region Fields

        /// <summary>
        /// Backing store for Data; the memberwise clone path writes it directly, so the setter's
        /// index flag and notifications do not fire for the clone.
        /// </summary>
        private AttachmentDataModel _Data;

        #endregion Fields

        #region Constructors

        public AttachmentModel()
        {
            this.EntityType = EntityType.Attachment;

            // Object initializers run after the constructor, so CreateInstance can set
            // Data.DocumentId on this data part; nameof keeps the name passed to the owner in step
            // with the property.
            this._Data = new AttachmentDataModel(this, nameof(Data));
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// This and the other pass-through properties read and write Data's members directly, so
        /// they would throw if Data were set to null.
        /// </summary>
        [IgnoreDataMember]
        public int AttachmentType
        {
            get { return this.Data.AttachmentType; }
            set { this.Data.AttachmentType = value; }
        }

        [DataMember]
        public AttachmentDataModel Data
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
        /// Five navigation/id pairs name the parent; GetParent checks only the navigation objects,
        /// and the clone path clears both halves of each pair.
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

        [IgnoreDataMember]
        public int Page
        {
            get { return this.Data.Page; }
            set { this.Data.Page = value; }
        }

        [DataMember]
        public virtual ProjectModel Project { get; set; }
        
        [DataMember]
        public Guid?  ProjectId { get; set; }

        [IgnoreDataMember]
        public int Sheet
        {
            get { return this.Data.Sheet; }
            set { this.Data.Sheet = value; }
        }

        [DataMember]
        public virtual StructureNodeModel StructureNode { get; set; }

        [DataMember]
        public Guid?  StructureNodeId { get; set; }

        [IgnoreDataMember]
        public int TargetType
        {
            get { return this.Data.TargetType; }
            set { this.Data.TargetType = value; }
        }

        [IgnoreDataMember]
        public string TargetValue1
        {
            get { return this.Data.TargetValue1; }
            set { this.Data.TargetValue1 = value; }
        }

        [IgnoreDataMember]
        public string TargetValue2
        {
            get { return this.Data.TargetValue2; }
            set { this.Data.TargetValue2 = value; }
        }

        [IgnoreDataMember]
        public string Uri
        {
            get { return this.Data.Uri; }
            set { this.Data.Uri = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Only the project id is set before Initialize, which runs with newId true.
        /// </summary>
        public static AttachmentModel CreateInstance(Guid projectId)
        {
            var attachment = new AttachmentModel
            {
                MyProjectId = projectId
            };
            attachment.Initialize();
            return attachment;
        }
        public static AttachmentModel CreateInstance(Guid projectId, Guid documentId)
        {
            // documentId goes to Data.DocumentId, not to the model's DocumentId parent link, so
            // Document and DocumentId stay unset on the new attachment.
            var attachment = new AttachmentModel
            {
                MyProjectId = projectId,
                Data = { DocumentId = documentId }
            };
            attachment.Initialize();
            return attachment;
        }
        public void CopyAllFrom(AttachmentModel attachment)
        {
            if (attachment == null)
            {
                return;
            }

            // Null input is ignored; otherwise base.CopyAllFrom copies the base state and the
            // source's data content is copied into this model's existing data part, which needs
            // both Data values to be non-null.
            base.CopyAllFrom(attachment);

            this.Data.CopyFrom(attachment.Data);
        }

        public void CopyFrom(AttachmentModel attachment)
        {
            if (attachment == null)
            {
                return;
            }

            // Same as CopyAllFrom except that the base state goes through base.CopyFrom; the data
            // part keeps its instance.
            base.CopyFrom(attachment);

            this.Data.CopyFrom(attachment.Data);
        }

        public AttachmentModel CreateClone(bool deepClone = false, bool initialize = true, bool newIds = true, bool setParentNull = true)
        {
            if (deepClone)
            {
                var cloneObject = this.DeepClone();
                if (initialize)
                {
                    // Passing newIds by name matches the positional call in the memberwise branch;
                    // here Initialize runs before the parent links are cleared.
                    cloneObject.Initialize(newId: newIds);
                }

                if (setParentNull)
                {
                    // Clears all five navigation/id pairs, so GetParent returns null and a later
                    // CreatePathList(null) leaves PathAsList empty.
                    cloneObject.Project = null;
                    cloneObject.ProjectId = null;
                    cloneObject.StructureNode = null;
                    cloneObject.StructureNodeId = null;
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
                // A memberwise copy shares reference members such as Data with the source, so
                // the clone gets its own data part, owned by the clone, with the source's content
                // (CopyFrom leaves out DocumentId).
                var cloneObject = this.MemberwiseClone() as AttachmentModel;
                cloneObject._Data = new AttachmentDataModel(cloneObject, nameof(Data));
                cloneObject._Data.CopyFrom(this.Data);
                // The clone's data part keeps pointing at the source's document even when
                // setParentNull clears the model-level DocumentId just below.
                cloneObject._Data.DocumentId = this.Data.DocumentId;

                if (setParentNull)
                {
                    cloneObject.Project = null;
                    cloneObject.ProjectId = null;
                    cloneObject.StructureNode = null;
                    cloneObject.StructureNodeId = null;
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

                // Initialize in this class adds nothing to base initialization, so Category is set
                // here and not by Initialize.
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
            // With null the call rebuilds this model's own PathAsList and leaves out its own AT
            // entry; with a list it acts as one step in a child's walk up the tree.
            if (pathList == null)
            {
                // A read-only list cannot be cleared, so it is replaced with a new List; otherwise
                // it is cleared in place.
                if (this.PathAsList.IsReadOnly)
                {
                    this.PathAsList = new List<Tuple<string,Guid>>();
                }
                else
                {
                    this.PathAsList.Clear();
                }
                var parentObject = this.GetParent();
                if (parentObject != null)
                {
                    parentObject.CreatePathList(this.PathAsList);
                }
            }
            else
            {
                var parentObject = this.GetParent();
                if (parentObject != null)
                {
                    // Parents append first, so the list runs root-first and ends with this
                    // attachment, for example a document's entries followed by (AT, Id).
                    parentObject.CreatePathList(pathList);
                }
                pathList.Add(new Tuple<string,Guid>("AT", this.Id));
            }
        }

        public bool Equals(AttachmentModel other)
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
            // The first non-null navigation object wins in this order; with both Document and File
            // set, Document is returned. A link set only by id counts as no parent.
            if (this.Project != null) return this.Project;
            if (this.StructureNode != null) return this.StructureNode;
            if (this.ListItem != null) return this.ListItem;
            if (this.Document != null) return this.Document;
            if (this.File != null) return this.File;
            return null;
        }

        public override void Initialize(bool newId = true)
        {
            // Adds nothing to base initialization; unlike annotations, no category is assigned
            // here.
            base.Initialize(newId);
        }

        public bool IsFileAttachment()
        {
            // True for exactly three kinds: ElvobexFileStore, FileSystem and JurisOffline. Any
            // other value stored in Data.AttachmentType gives false.
            return Data.AttachmentType == (int)MELTETIX.Common.Infrastructure.AttachmentType.ElvobexFileStore ||
                   Data.AttachmentType == (int)MELTETIX.Common.Infrastructure.AttachmentType.FileSystem ||
                   Data.AttachmentType == (int)MELTETIX.Common.Infrastructure.AttachmentType.JurisOffline;
        }

        public override void RefreshPathLists()
        {
            // Uses the null mode, which rebuilds PathAsList from the parent chain.
            this.CreatePathList(null);
        }

        public override string ToString()
        {
            // Returns the base text unchanged.
            return base.ToString();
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
