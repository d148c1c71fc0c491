/*
 * Models one file as a node that belongs to at most one DocumentModel through Document and
 * DocumentId. Its content description lives in a FileDataModel created for this instance. The two
 * CreateInstance overloads and Refresh turn file-system facts such as the full path, size, times
 * and hash into that data, deriving Name from the path relative to an optional base folder. Child
 * handling for annotations, custom entities, tags and attachments mirrors the document's, but
 * links children through File and FileId. GetParent returns the owning document, so path lists
 * built here start with that document's entry before ("FI", Id).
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
using System.IO;
using System.Collections.ObjectModel;
using ZetaLongPaths;

namespace Elvobex.Client.Core.Models
{
    /// <summary>
    /// IsReference = true keeps object identity when serializing, so the Document back-reference is
    /// written as a reference to the same document object.
    /// </summary>
    [DataContract(IsReference = true)]
    public class FileModel : NodeModel, IEquatable<FileModel>
    {
        /// <summary>
        /// ForceUpload starts as false here, while both CreateInstance overloads default it to
        /// true. Data is created with this file as owner under the name "Data", so every new file
        /// has a data object.
        /// </summary>
        public FileModel()
        : base()
        {
            EntityType = EntityType.File;
            ForceUpload = false;
            _Data = new FileDataModel(this, "Data");
        }

        #region properties

        [DataMember]
        public string AttachmentText
        {
            get { return _AttachmentText; }
            set
            {
                // Uses the same null-to-empty handling as the document's string properties, but
                // only the after-change notification is raised here.
                if (_AttachmentText == null)
                    _AttachmentText = "";
                if (value != _AttachmentText)
                {
                    _AttachmentText = value;
                    NotifyPropertyChanged("AttachmentText");
                }
            }
        }
        private string _AttachmentText = "";

        [DataMember]
        public FileDataModel Data
        {
            get { return _Data; }
            set
            {
                // Assigning a different data object marks the file for a full-text index update
                // before notifying. Changing fields inside the existing Data does not pass through
                // this setter.
                if (value != _Data)
                {
                    SetNeedsFulltextIndexUpdate(true);
                    NotifyBeforePropertyChanged("Data");
                    _Data = value;
                    NotifyPropertyChanged("Data");
                }
            }
        }
        private FileDataModel _Data;

        /// <summary>
        /// DocumentModel sets this when it adds, initializes or refreshes files, and CreateClone
        /// clears it when setParentNull is set. GetParent returns it, so while it is null the file
        /// is the top of its own path chain.
        /// </summary>
        [DataMember]
        public virtual DocumentModel Document { get; set; }

        [DataMember]
        public Guid? DocumentId { get; set; }

        [DataMember]
        public FileSourceModel FileSource { get; set; }

        [DataMember]
        public bool ForceUpload { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// forceUpload is true by default, so new files are sent on the next upload unless the
        /// caller says otherwise. inFilesystem picks the "FileSystem" source type; otherwise the
        /// type is "Elvobex".
        /// </summary>
        public static FileModel CreateInstance(bool forceUpload = true, bool inFilesystem = false)
        {
            FileModel model = new FileModel();
            model.Initialize(true);

            model.ForceUpload = forceUpload;

            model.Temporal.ReferencedOn = DateTime.Now;

            // This literal pair is also written by Refresh, and the document's GetFilesSourceType
            // reads it back.
            model.Data.SourceType = inFilesystem ? "FileSystem" : "Elvobex";

            return model;
        }

        /// <summary>
        /// FilenameSource and FilenameCheckedOut both start as fullName, and Name is built without
        /// the extension, which is stored separately. For a file-system file whose fullName starts
        /// with basePath (compared case-insensitively through ToLower), Name also carries the
        /// folder path below basePath. That folder path is taken by cutting basePath's length off
        /// directoryName and trimming one leading and one trailing backslash. Otherwise Name is
        /// just the bare file name.
        /// </summary>
        public static FileModel CreateInstance(string fullName, string extension, long length, DateTime creationTime, DateTime lastWriteTime, DateTime lastAccessTime, string hash, string directoryName, bool forceUpload = true, bool inFilesystem = false, string basePath = "", string mimeType = "")
        {
            FileModel model = new FileModel();
            model.Initialize(true);

            model.ForceUpload = forceUpload;

            model.Temporal.ReferencedOn = DateTime.Now;

            model.Data.SourceType = inFilesystem ? "FileSystem" : "Elvobex";

            model.Data.FilenameSource = fullName;
            model.Data.FilenameCheckedOut = fullName;

            if (inFilesystem && !String.IsNullOrWhiteSpace(basePath) && (!String.IsNullOrWhiteSpace(directoryName) && fullName.ToLower().StartsWith(basePath.ToLower())))
            {
                string path = String.Empty;

                // Example: basePath C:\Work, directoryName C:\Work\Plans\Site and fullName
                // C:\Work\Plans\Site\plan.dwg give the path \Plans\Site, which is trimmed to
                // Plans\Site, so Name becomes Plans\Site\plan. When directoryName is not longer
                // than basePath, the path stays empty.
                if (directoryName.Length > basePath.Length)
                {
                    path = directoryName.Substring(basePath.Length);

                    // remove trailing and leading backslashes ("\")
                    if (path.StartsWith("\\"))
                        path = path.Length > 1 ? path.Substring(1) : String.Empty;
                    if (path.EndsWith("\\"))
                        path = path.Substring(0, path.Length - 1);

                }
                model.Data.Name = ZlpPathHelper.Combine(path, ZlpPathHelper.GetFileNameWithoutExtension(fullName));
            }
            else
            {
                model.Data.Name = ZlpPathHelper.GetFileNameWithoutExtension(fullName);
            }

            model.Data.Extension = extension;
            model.Data.Size = length;
            // mimeType defaults to "", and this factory is what sets it; Refresh leaves MimeType
            // alone.
            model.Data.MimeType = mimeType;
            model.Data.FileCreatedOn = creationTime;
            model.Data.FileLastWriteOn = lastWriteTime;
            model.Data.FileLastAccessOn = lastAccessTime;
            model.Data.Hash = hash;

            return model;
        }

        /// <summary>
        /// Follows the same pattern as DocumentModel.AddAnnotation but links the annotation to this
        /// file through File and FileId. A duplicate leaves everything unchanged and returns the
        /// current count.
        /// </summary>
        public override int AddAnnotation(AnnotationModel annotation)
        {
            if (!this.Annotations.Contains(annotation))
            {
                annotation.File = this;
                annotation.FileId = this.Id;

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
                customEntity.File = this;
                customEntity.FileId = this.Id;

                customEntity.RefreshPathLists();

                this.CustomEntities.Add(customEntity);
            }

            return this.CustomEntities.Count;
        }

        /// <summary>
        /// Follows the same pattern as AddAnnotation, for tags.
        /// </summary>
        public override int AddTag(TagModel tag)
        {
            if (!this.Tags.Contains(tag))
            {
                tag.File = this;
                tag.FileId = this.Id;

                tag.RefreshPathLists();

                this.Tags.Add(tag);
            }

            return this.Tags.Count;
        }

        /// <summary>
        /// Copies the data content into the existing Data object, so anything holding that instance
        /// keeps it. It then replaces annotation and custom entity slots only up to this file's
        /// current counts. Unlike the document's version, tags are not copied.
        /// </summary>
        public void CopyFrom(FileModel file)
        {
            if (file == null)
                return;

            base.CopyFrom(file);

            this.Data.CopyFrom(file.Data);

            //always keep the same references to the objects as no re-binding is possible

            for (int i = 0; i < file.Annotations.Count; i++)
            {
                if (this.Annotations.Count > i)
                    this.Annotations[i] = file.Annotations[i];
            }

            for (int i = 0; i < file.CustomEntities.Count; i++)
            {
                if (this.CustomEntities.Count > i)
                    this.CustomEntities[i] = file.CustomEntities[i];
            }
        }

        /// <summary>
        /// Branches the same way as DocumentModel.CreateClone, with one addition: setParentNull
        /// also clears this file's own Document and DocumentId in both branches. With setParentNull
        /// false, the clone still points at the original document even though it is not in that
        /// document's Files.
        /// </summary>
        public override NodeModel CreateClone(bool deepClone = false, bool withDependencies = true, bool initialize = true, bool newIds = true, bool setParentNull = true, bool checkStateofDependencies = false)
        {
            if (deepClone)
            {
                FileModel result = this.DeepClone();

                if (initialize)
                    result.Initialize(newIds);
                if (setParentNull)
                {
                    result.Document = null;
                    result.DocumentId = null;
                }
                return result;
            }
            else
            {
                // A shallow clone gets its own Data with the original's content, so an edit to the
                // clone's name or hash does not show on the original.
                FileModel dm = this.MemberwiseClone() as FileModel;
                dm._Data = new FileDataModel(dm, "Data");
                dm._Data.CopyFrom(this.Data);
                if (setParentNull)
                {
                    dm.Document = null;
                    dm.DocumentId = null;
                }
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

                // Initialize links the cloned children to dm and resets Category to
                // "File_Standard".
                if (initialize)
                    dm.Initialize(newIds);
                return dm;
            }
        }

        /// <summary>
        /// The old Id is captured before CreateNewId replaces it, then stored as a key in
        /// oldNewGuidMap. Dictionary.Add throws if that key is already present, for example when
        /// two files in one renumbering share an Id. The file's own DocumentId and path are left to
        /// the caller; DocumentModel.CreateNewIds sets both after this returns. Children get FileId
        /// set to the new Id and their paths rebuilt.
        /// </summary>
        public override void CreateNewIds(Guid projectGuid, Dictionary<Guid, Guid> oldNewGuidMap)
        {
            var oldGuid = this.Id;
            CreateNewId();

            MyProjectId = projectGuid;

            oldNewGuidMap.Add(oldGuid, this.Id);

            foreach (var item in this.Annotations.ToList())
            {
                item.CreateNewIds(projectGuid, oldNewGuidMap);
                item.FileId = this.Id;
                item.CreatePathList();
            }

            foreach (var item in this.Attachments.ToList())
            {
                item.CreateNewIds(projectGuid, oldNewGuidMap);
                item.FileId = this.Id;
                item.CreatePathList();
            }

            foreach (var item in this.CustomEntities.ToList())
            {
                item.CreateNewIds(projectGuid, oldNewGuidMap);
                item.FileId = this.Id;
                item.CreatePathList();
            }

            foreach (var item in this.Tags.ToList())
            {
                item.CreateNewIds(projectGuid, oldNewGuidMap);
                item.FileId = this.Id;
                item.CreatePathList();
            }
        }

        /// <summary>
        /// Works as in DocumentModel but adds ("FI", Id). Example: a file F in document D has its
        /// own list [("DO", D.Id)], and a node whose parent is F receives [("DO", D.Id), ("FI",
        /// F.Id)]. Without a Document, the file's own list stays empty.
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
                pathList.Add(new Tuple<string, Guid>("FI", this.Id));
            }
        }

        /// <summary>
        /// Equality rests on the Id only. DocumentModel's Files.Contains relies on this, so a
        /// different instance with the same Id counts as already present.
        /// </summary>
        public bool Equals(FileModel other)
        {
            if (other == null)
                return false;
            else
                return this.Id == other.Id;
        }

        /// <summary>
        /// A file adds no search of its own, so this returns whatever the base search finds.
        /// </summary>
        public override bool FindDomainObject(Guid objectGuid, EntityType entityType, out DomainObjectModel foundObject)
        {
            if (base.FindDomainObject(objectGuid, entityType, out foundObject))
                return true;


            return false;
        }

        public override DomainObjectModel GetParent()
        {
            return this.Document;
        }

        /// <summary>
        /// Links annotations, custom entities and tags to this file after base.Initialize, and sets
        /// Category to "File_Standard". Document, Data and attachments are left as they are.
        /// </summary>
        public override void Initialize(bool newId = true)
        {
            base.Initialize(newId);

            Category = "File_Standard";

            foreach (var item in this.Annotations)
            {
                item.Initialize(newId);
                item.FileId = this.Id;
                item.File = this;
            }

            foreach (var item in this.CustomEntities)
            {
                item.Initialize(newId);
                item.FileId = this.Id;
                item.File = this;
            }

            foreach (var item in this.Tags)
            {
                item.Initialize(newId);
                item.FileId = this.Id;
                item.File = this;
            }
        }

        /// <summary>
        /// Updates an existing file from fresh file facts. Unlike the factory, it sets only
        /// FilenameCheckedOut and keeps FilenameSource and MimeType. With updateFileMetadata false
        /// it also keeps the extension, size and the three times. Name, SourceType, ForceUpload and
        /// Hash are always rewritten, and Name follows the same rule as in CreateInstance.
        /// </summary>
        public void Refresh(string fullName, string extension, long length, DateTime creationTime, DateTime lastWriteTime, DateTime lastAccessTime, string hash, string directoryName, bool setForceUpload = true, bool inFilesystem = false, string basePath = "", bool updateFileMetadata = true)
        {
            ForceUpload = setForceUpload;

            Data.SourceType = inFilesystem ? "FileSystem" : "Elvobex";

            Data.FilenameCheckedOut = fullName;

            if (inFilesystem && !String.IsNullOrWhiteSpace(basePath) && (!String.IsNullOrWhiteSpace(directoryName) && fullName.ToLower().StartsWith(basePath.ToLower())))
            {
                string path = String.Empty;

                if (directoryName.Length > basePath.Length)
                {
                    path = directoryName.Substring(basePath.Length);

                    // remove trailing and leading backslashes ("\")
                    if (path.StartsWith("\\"))
                        path = path.Length > 1 ? path.Substring(1) : String.Empty;
                    if (path.EndsWith("\\"))
                        path = path.Substring(0, path.Length - 1);

                }
                Data.Name = ZlpPathHelper.Combine(path, ZlpPathHelper.GetFileNameWithoutExtension(fullName));
            }
            else
            {
                Data.Name = ZlpPathHelper.GetFileNameWithoutExtension(fullName);
            }

            if (updateFileMetadata)
            {
                Data.Extension = extension;
                Data.Size = length;
                Data.FileCreatedOn = creationTime;
                Data.FileLastWriteOn = lastWriteTime;
                Data.FileLastAccessOn = lastAccessTime;
            }
            Data.Hash = hash;

            // Only an Unchanged file moves to Modified; a file in any other state keeps that
            // state.
            if (State == EntityState.Unchanged)
                State = EntityState.Modified;

            SetUpdateInfo();
        }
        

        /// <summary>
        /// Children are relinked to this file. A non-null parentModel must be a DocumentModel,
        /// because the cast throws InvalidCastException otherwise; with null, Document and
        /// DocumentId keep their current values.
        /// </summary>
        public override void RefreshParentReferences(DomainObjectModel parentModel = null)
        {
            foreach (var item in this.Annotations)
            {
                item.File = this;
                item.FileId = this.Id;
            }

            foreach (var item in this.CustomEntities)
            {
                item.File = this;
                item.FileId = this.Id;
            }

            foreach (var item in this.Tags)
            {
                item.File = this;
                item.FileId = this.Id;
            }

            if (parentModel != null)
            {
                this.Document = (DocumentModel)parentModel;
                this.DocumentId = parentModel.Id;
            }
        }

        /// <summary>
        /// Rebuilds the file's own path first, then each child collection including attachments.
        /// The ToList snapshots guard the loops against collection changes during a child refresh.
        /// </summary>
        public override void RefreshPathLists()
        {
            CreatePathList();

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
