/*
 * Models a document as the root node of an entity tree. It owns an ordered list of files,
 * alongside the annotations, custom entities, tags and attachments it inherits from NodeModel, and
 * it keeps check-out status with before and after change notifications. Children point back
 * through their Document and DocumentId members when they are added, initialized or refreshed.
 * Most operations handle the document first and then go through each child collection in turn.
 * Because GetParent returns null, the path list of any node below the document begins with the
 * document's ("DO", Id) entry.
 */
using Elvobex.Core;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;
using SimpleInjector;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.Events;

namespace Elvobex.Client.Core.Models
{
    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so the
    /// back-references from files and child entities to this document are written as references
    /// rather than as repeated copies.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DocumentModel : NodeModel, IEquatable<DocumentModel>
    {
        /// <summary>
        /// Files starts as an empty collection, so AddFile and the child loops can run on a fresh
        /// instance without a null check.
        /// </summary>
        public DocumentModel()
        : base()
        {
            EntityType = EntityType.Document;
            Files = new ObservableCollection<FileModel>();
        }

        #region properties

        [DataMember]
        public bool CheckedOut
        {
            get { return _CheckedOut; }
            set
            {
                // Both notifications fire only on a real change, and the first one fires while the
                // old value is still in place.
                if (value != _CheckedOut)
                {
                    NotifyBeforePropertyChanged("CheckedOut");
                    _CheckedOut = value;
                    NotifyPropertyChanged("CheckedOut");
                }
            }
        }

        private bool _CheckedOut;

        [DataMember]
        public string CheckedOutAt
        {
            get { return _CheckedOutAt; }
            set
            {
                // A null backing value is first turned into "" without any notification. So
                // assigning "" after null restores "" silently, while assigning null when the
                // field holds "" raises both notifications and stores null.
                if (_CheckedOutAt == null)
                    _CheckedOutAt = "";
                if (value != _CheckedOutAt)
                {
                    NotifyBeforePropertyChanged("CheckedOutAt");
                    _CheckedOutAt = value;
                    NotifyPropertyChanged("CheckedOutAt");
                }
            }
        }
        private string _CheckedOutAt = "";

        [DataMember]
        public string CheckedOutBy
        {
            get { return _CheckedOutBy; }
            set
            {
                // Uses the same null-to-empty handling as CheckedOutAt.
                if (_CheckedOutBy == null)
                    _CheckedOutBy = "";
                if (value != _CheckedOutBy)
                {
                    NotifyBeforePropertyChanged("CheckedOutBy");
                    _CheckedOutBy = value;
                    NotifyPropertyChanged("CheckedOutBy");
                }
            }
        }
        private string _CheckedOutBy = "";

        [DataMember]
        public System.DateTime? CheckedOutOn
        {
            get { return _CheckedOutOn; }
            set
            {
                if (value != _CheckedOutOn)
                {
                    NotifyBeforePropertyChanged("CheckedOutOn");
                    _CheckedOutOn = value;
                    NotifyPropertyChanged("CheckedOutOn");
                }
            }
        }
        private System.DateTime? _CheckedOutOn;

        /// <summary>
        /// Order matters here: AddFile keeps each file's SortIndex at its 1-based position, and
        /// GetFilesSourceType reads the first entry. The setter is public, and CreateClone uses it
        /// to give a clone its own collection.
        /// </summary>
        [DataMember]
        public ObservableCollection<FileModel> Files { get; set; }


        #endregion

        #region methods

        /// <summary>
        /// Initialize(true) runs first and also sets Category to "Document_Standard"; the reference
        /// time is then stamped with the local DateTime.Now.
        /// </summary>
        public static DocumentModel CreateInstance()
        {
            DocumentModel model = new DocumentModel();
            model.Initialize(true);

            model.Temporal.ReferencedOn = DateTime.Now;

            return model;
        }

        /// <summary>
        /// Contains decides duplicates by the annotation type's equality. For a duplicate nothing
        /// changes and the current count is still returned. The back-links are set before
        /// RefreshPathLists, and the item joins the collection only after that, so
        /// collection-change handlers see an item whose links and path are already set.
        /// </summary>
        public override int AddAnnotation(AnnotationModel annotation)
        {
            if (!this.Annotations.Contains(annotation))
            {
                annotation.Document = this;
                annotation.DocumentId = this.Id;

                annotation.RefreshPathLists();

                this.Annotations.Add(annotation);
            }

            return this.Annotations.Count;
        }

        /// <summary>
        /// Follows the same pattern as AddAnnotation, for custom entities.
        /// </summary>
        public override int AddCustomEntity(CustomEntityModel customEntity)
        {
            if (!this.CustomEntities.Contains(customEntity))
            {
                customEntity.Document = this;
                customEntity.DocumentId = this.Id;

                customEntity.RefreshPathLists();

                this.CustomEntities.Add(customEntity);
            }

            return this.CustomEntities.Count;
        }

        /// <summary>
        /// Duplicates are found through FileModel.Equals, that is by Id. A new file at a valid
        /// index (0 to Count) gets SortIndex index+1, and every later file with a non-negative
        /// SortIndex goes up by one. Any other index, including the default -1, appends the file
        /// with SortIndex Count+1. Example: sort indexes 1,2,3 and AddFile(f, 1) give f index 2,
        /// and the old 2 and 3 become 3 and 4. A file is marked modified only when its SortIndex
        /// changes.
        /// </summary>
        public int AddFile(FileModel file, int index = -1)
        {
            if (!this.Files.Contains(file))
            {
                if (index >= 0 && index <= this.Files.Count)
                {
                    if (file.SortIndex != index + 1)
                    {
                        file.SortIndex = index + 1;
                        file.Modified(true);
                    }
                    this.Files.Insert(index, file);

                    for (int i = index + 1; i < this.Files.Count; i++)
                    {
                        if (this.Files[i].SortIndex >= 0)
                        {
                            this.Files[i].SortIndex = this.Files[i].SortIndex + 1;
                            this.Files[i].Modified(true);
                        }
                    }
                }
                else
                {
                    if (file.SortIndex != this.Files.Count + 1)
                    {
                        file.SortIndex = this.Files.Count + 1;
                        file.Modified(true);
                    }
                    this.Files.Add(file);
                }
            }

            // These links and the path refresh also run for a file that is already in the list.
            // Passing a present file therefore rebinds it to this document and rebuilds its paths
            // without changing the order.
            file.Document = this;
            file.DocumentId = this.Id;

            file.RefreshPathLists();

            return this.Files.Count;
        }

        /// <summary>
        /// Follows the same pattern as AddAnnotation, for tags.
        /// </summary>
        public override int AddTag(TagModel tag)
        {
            if (!this.Tags.Contains(tag))
            {
                tag.Document = this;
                tag.DocumentId = this.Id;

                tag.RefreshPathLists();

                this.Tags.Add(tag);
            }

            return this.Tags.Count;
        }

        /// <summary>
        /// Copies the base state, then puts the source's own child instances into matching slots.
        /// Annotations and custom entities are replaced only up to this document's current count,
        /// so extra source items are dropped and surplus local items stay. Tags are first padded
        /// with placeholder tags through AddTag until the counts match, and then every slot is
        /// overwritten. Files are not touched, and the placed objects keep whatever Document link
        /// they already had.
        /// </summary>
        public void CopyFrom(DocumentModel document)
        {
            if (document == null)
                return;
            base.CopyFrom(document);

            //always keep the same references to the objects as no re-binding is possible

            for (int i = 0; i < document.Annotations.Count; i++)
            {
                if (this.Annotations.Count > i)
                    this.Annotations[i] = document.Annotations[i];
            }

            for (int i = 0; i < document.CustomEntities.Count; i++)
            {
                if (this.CustomEntities.Count > i)
                    this.CustomEntities[i] = document.CustomEntities[i];
            }

            while (document.Tags.Count > this.Tags.Count)
            {
                this.AddTag(TagModel.CreateInstance(Guid.Empty));
            }

            for (int i = 0; i < document.Tags.Count; i++)
            {
                if (this.Tags.Count > i)
                    this.Tags[i] = document.Tags[i];
            }
        }

        /// <summary>
        /// A deep clone goes through DeepClone and is initialized if asked. A shallow clone starts
        /// from MemberwiseClone and then gets fresh collections. Files is left empty, and
        /// Attachments holds the same instances. Authorizations and external references are cloned
        /// item by item. Annotations, custom entities and tags are cloned only when
        /// withDependencies is set. setParentNull is only passed on to the children, because a
        /// document has no parent.
        /// </summary>
        public override NodeModel CreateClone(bool deepClone = false, bool withDependencies = true, bool initialize = true, bool newIds = true, bool setParentNull = true, bool checkStateofDependencies = false)
        {
            if (deepClone)
            {
                DocumentModel result = this.DeepClone();

                if (initialize)
                    result.Initialize(newIds);
                return result;
            }
            else
            {
                // MemberwiseClone copies every field, including the check-out values and the Files
                // reference. Each collection reassigned below gets a new collection object, so
                // those collections are not shared with the source.
                DocumentModel dm = this.MemberwiseClone() as DocumentModel;

                dm.Files = new ObservableCollection<FileModel>();
                dm.Attachments = new ObservableCollection<AttachmentModel>(this.Attachments);
                dm.Authorizations = new ObservableCollection<AuthorizationModel>();
                foreach (var item in this.Authorizations)
                {
                    dm.Authorizations.Add(item.CreateClone());
                }
                dm.ExternalReferences = new ObservableCollection<ExternalReferenceModel>();
                foreach (var item in this.ExternalReferences)
                {
                    dm.ExternalReferences.Add(item.CreateClone());
                }
                dm.Annotations = new ObservableCollection<AnnotationModel>();
                if (withDependencies)
                {
                    foreach (var item in this.Annotations)
                    {
                        // With checkStateofDependencies set, only children whose State is not
                        // Unchanged are cloned; an untouched child is left out of the clone.
                        if ((!checkStateofDependencies) || (item.State != EntityState.Unchanged))
                            dm.Annotations.Add(item.CreateClone(deepClone, initialize, newIds, setParentNull));
                    }
                }
                dm.CustomEntities = new ObservableCollection<CustomEntityModel>();
                if (withDependencies)
                {
                    foreach (var item in this.CustomEntities)
                    {
                        if ((!checkStateofDependencies) || (item.State != EntityState.Unchanged))
                            dm.CustomEntities.Add(item.CreateClone(deepClone, initialize, newIds, setParentNull));
                    }
                }
                dm.Tags = new ObservableCollection<TagModel>();
                if (withDependencies)
                {
                    foreach (var item in this.Tags)
                    {
                        if ((!checkStateofDependencies) || (item.State != EntityState.Unchanged))
                            dm.Tags.Add(item.CreateClone(deepClone, initialize, newIds, setParentNull));
                    }
                }
                dm.Category = this.Category;
                dm.IsVisible = this.IsVisible;

                // Initialize links each cloned child to dm and sets Category to
                // "Document_Standard", replacing the value copied just above.
                if (initialize)
                    dm.Initialize(newIds);
                return dm;
            }
        }

        /// <summary>
        /// Gives this document a new Id and sets the project. It then renumbers every child
        /// collection, pointing each child's DocumentId at the new Id and rebuilding its path list.
        /// Unlike in FileModel, the document's own old Id is not entered into oldNewGuidMap; files
        /// record theirs in their own CreateNewIds. ToList takes a snapshot, so the loops are not
        /// disturbed if a child call changes a collection.
        /// </summary>
        public override void CreateNewIds(Guid projectGuid, Dictionary<Guid, Guid> oldNewGuidMap)
        {
            CreateNewId();

            MyProjectId = projectGuid;

            foreach (var item in this.Files.ToList())
            {
                item.CreateNewIds(projectGuid, oldNewGuidMap);
                item.DocumentId = this.Id;
                item.CreatePathList();
            }

            foreach (var item in this.Annotations.ToList())
            {
                item.CreateNewIds(projectGuid, oldNewGuidMap);
                item.DocumentId = this.Id;
                item.CreatePathList();
            }

            foreach (var item in this.Attachments.ToList())
            {
                item.CreateNewIds(projectGuid, oldNewGuidMap);
                item.DocumentId = this.Id;
                item.CreatePathList();
            }

            foreach (var item in this.CustomEntities.ToList())
            {
                item.CreateNewIds(projectGuid, oldNewGuidMap);
                item.DocumentId = this.Id;
                item.CreatePathList();
            }

            foreach (var item in this.Tags.ToList())
            {
                item.CreateNewIds(projectGuid, oldNewGuidMap);
                item.DocumentId = this.Id;
                item.CreatePathList();
            }
        }

        /// <summary>
        /// Called without an argument, it rebuilds this node's own PathAsList with ancestors only,
        /// replacing a read-only list instead of clearing it. Called with an argument, a descendant
        /// is asking for its chain: the parent's entries go in first, then ("DO", Id). Since
        /// GetParent returns null, a document's own list ends up empty, and a file in document D
        /// gets [("DO", D.Id)].
        /// </summary>
        public override void CreatePathList(IList<Tuple<string, Guid>> pathList = null)
        {
            if (pathList == null)
            {
                if (PathAsList.IsReadOnly)
                    PathAsList = new List<Tuple<string, Guid>>();
                else
                    PathAsList.Clear();
                var myParent = GetParent();
                if (myParent != null)
                    myParent.CreatePathList(PathAsList);
            }
            else
            {
                var myParent = GetParent();
                if (myParent != null)
                    myParent.CreatePathList(pathList);
                pathList.Add(new Tuple<string, Guid>("DO", this.Id));
            }
        }

        /// <summary>
        /// Identity rests on the Id alone, so two instances with the same Id count as equal.
        /// ObservableCollection.Contains uses this through the default equality comparer, which is
        /// how AddFile and RemoveFile recognise a file.
        /// </summary>
        public bool Equals(DocumentModel other)
        {
            if (other == null)
                return false;
            else
                return this.Id == other.Id;
        }

        /// <summary>
        /// Searches the inherited children first, then each file in list order; the first match
        /// ends the search.
        /// </summary>
        public override bool FindDomainObject(Guid objectGuid, EntityType entityType, out DomainObjectModel foundObject)
        {
            if (base.FindDomainObject(objectGuid, entityType, out foundObject))
                return true;

            foreach (var item in Files)
            {
                if (item.FindDomainObject(objectGuid, entityType, out foundObject))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Reads only the first file's source type; after SetFilesSourceType all files hold the
        /// same one. An empty list yields "".
        /// </summary>
        public string GetFilesSourceType()
        {
            if (Files.Any())
            {
                return this.Files[0].Data.SourceType;
            }
            return "";
        }

        /// <summary>
        /// The document is the root of the path chain, which ends the recursion in CreatePathList.
        /// </summary>
        public override DomainObjectModel GetParent()
        {
            return null;
        }

        /// <summary>
        /// base.Initialize runs first, so the Id each child receives as DocumentId is the one left
        /// by that call. Every child, files included, is initialized with the same newId flag and
        /// linked to this document; attachments are not visited here.
        /// </summary>
        public override void Initialize(bool newId = true)
        {
            base.Initialize(newId);

            this.Category = "Document_Standard";

            foreach (var item in this.Annotations)
            {
                item.Initialize(newId);
                item.DocumentId = this.Id;
                item.Document = this;
            }

            foreach (var item in this.CustomEntities)
            {
                item.Initialize(newId);
                item.DocumentId = this.Id;
                item.Document = this;
            }

            foreach (var item in this.Tags)
            {
                item.Initialize(newId);
                item.DocumentId = this.Id;
                item.Document = this;
            }

            foreach (var item in this.Files)
            {
                item.Initialize(newId);
                item.DocumentId = this.Id;
                item.Document = this;
            }
        }

        /// <summary>
        /// parentModel is not used, since a document has no parent. Files refresh themselves with
        /// this document as their parent, which also relinks their own children; the other
        /// collections are relinked directly.
        /// </summary>
        public override void RefreshParentReferences(DomainObjectModel parentModel = null)
        {
            foreach (var item in this.Annotations)
            {
                item.Document = this;
                item.DocumentId = this.Id;
            }

            foreach (var item in this.CustomEntities)
            {
                item.Document = this;
                item.DocumentId = this.Id;
            }

            foreach (var item in this.Tags)
            {
                item.Document = this;
                item.DocumentId = this.Id;
            }

            foreach (var item in this.Files)
            {
                item.RefreshParentReferences(this);
            }
        }

        /// <summary>
        /// Rebuilds the document's own path first, then each child collection, attachments
        /// included, rebuilds its path through its own parent chain.
        /// </summary>
        public override void RefreshPathLists()
        {
            CreatePathList();

            foreach (var item in this.Files.ToList())
            {
                item.RefreshPathLists();
            }

            foreach (var item in this.Annotations.ToList())
            {
                item.RefreshPathLists();
            }

            foreach (var item in this.Attachments.ToList())
            {
                item.RefreshPathLists();
            }

            foreach (var item in this.CustomEntities.ToList())
            {
                item.RefreshPathLists();
            }

            foreach (var item in this.Tags.ToList())
            {
                item.RefreshPathLists();
            }
        }

        /// <summary>
        /// This only takes the file out of the list. The remaining files keep their SortIndex
        /// values, so gaps can appear, and the removed file keeps its Document link.
        /// </summary>
        public void RemoveFile(FileModel file)
        {
            if (this.Files.Contains(file))
            {
                this.Files.Remove(file);
            }
        }

        /// <summary>
        /// Cuts each file name down to the part after its last backslash, which drops the relative
        /// folder that FileModel puts into Name for file-system files. For example, Plans\site
        /// becomes site, and names without a backslash stay as they are.
        /// </summary>
        public void RemoveFolderInFileNames()
        {
            foreach (var item in Files)
            {
                if (item.Data.Name.LastIndexOf("\\", StringComparison.Ordinal) >= 0)
                {
                    item.Data.Name = item.Data.Name.Substring(item.Data.Name.LastIndexOf("\\", StringComparison.Ordinal) + 1);
                }
            }
        }

        /// <summary>
        /// Writes the same source type to every file; with no files, nothing changes.
        /// </summary>
        public void SetFilesSourceType(string fileSourceType)
        {
            foreach (var item in Files)
            {
                item.Data.SourceType = fileSourceType;
            }
        }

        /// <summary>
        /// Sets the flag on every call and always passes disposal on to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }

            _Disposed = true;
            base.Dispose(disposing);
        }

        private bool _Disposed = false;

        #endregion

    }
}
