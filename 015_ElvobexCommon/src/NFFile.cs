using ZetaLongPaths;
using Elvobex.Common;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Common
{
	/// <summary>
	/// Represents a file in the Elvobex system.
	/// </summary>
	[DataContract(IsReference = true)]
	[Serializable]
	public class NFFile : NFNode, IEquatable<NFFile>, IValidatableObject
	{
		#region Deklarationen

		private string _MimeType = "";
		private string _Name = "";
		private string _Extension = "";
		private string _FilenameSource = "";
		private string _FilenameCheckedOut = "";
		private string _Hash = "";

		private bool _Disposed;
		private long _Size;

		private DateTime? _FileCreatedOn;
		private DateTime? _FileLastWriteOn;
		private DateTime? _FileLastAccessOn;

		private int _PageCount;
		private bool _DoubleSided;
		private int _FirstSheet;
		private bool _ReadOnly;
		private bool _OfflineCopy;
		private string _SourceType = "";
		private string _AttachmentText = "";
		private int _ContainerFileIdFirst;
		private int _ContainerFileIdLast;

		#endregion Deklarationen

		#region Konstruktor/Destruktor

		/// <summary>
		/// Creates a new file with fresh IDs and ReferencedOn set to now. ForceUpload defaults to
		/// true here, while the constructor defaults it to false.
		/// </summary>
		public static NFFile GetInstance(bool ForceUpload = true, bool InFilesystem = false)
		{
			NFFile F = new NFFile();
			F.Initialize();
			F.ForceUpload = ForceUpload;
			F.ReferencedOn = DateTime.Now;
			F.SourceType = (InFilesystem ? "FileSystem" : "Elvobex");
			return F;
		}
		public static NFFile GetInstance(ZlpFileInfo FInfo, bool ForceUpload = true, bool InFilesystem = false, string BasePath = "")
		{
			NFFile F = new NFFile();
			F.Initialize();
			F.ForceUpload = ForceUpload;
			F.ReferencedOn = DateTime.Now;
			F.SourceType = (InFilesystem ? "FileSystem" : "Elvobex");
			F.FilenameSource = FInfo.FullName;
			F.FilenameCheckedOut = FInfo.FullName;
			// The relative-name branch applies only when importing from the file system with a
			// base path, and the path starts with it case-insensitively. Otherwise Name is just
			// the file name without extension.
			if (InFilesystem && !string.IsNullOrWhiteSpace(BasePath) && !string.IsNullOrWhiteSpace(FInfo.DirectoryName) && FInfo.FullName.ToLower().StartsWith(BasePath.ToLower()))
			{
				string Path = string.Empty;
				// If the file sits directly in BasePath, Path stays empty and Name is the bare
				// file name. Example: BasePath "C:\Data", file "C:\Data\A\B\x.pdf" gives Path
				// "A\B" and Name "A\B\x".
				if (FInfo.DirectoryName.Length > BasePath.Length)
				{
					Path = FInfo.DirectoryName.Substring(BasePath.Length);
					// BasePath may be given with or without a trailing backslash, so the leading
					// separator is removed here rather than assumed.
					if (Path.StartsWith(@"\"))
					{
						Path = (Path.Length > 1 ? Path.Substring(1) : string.Empty);
					}
					if (Path.EndsWith(@"\"))
					{
						Path = Path.Substring(0, Path.Length - 1);
					}
				}
				F.Name = ZlpPathHelper.Combine(Path, ZlpPathHelper.GetFileNameWithoutExtension(FInfo.FullName));
			}
			else
			{
				F.Name = ZlpPathHelper.GetFileNameWithoutExtension(FInfo.FullName);
			}
			F.Extension = FInfo.Extension;
			F.Size = FInfo.Length;
			F.FileCreatedOn = FInfo.CreationTime;
			F.FileLastWriteOn = FInfo.LastWriteTime;
			F.FileLastAccessOn = FInfo.LastAccessTime;
			// The hash is computed only when the file exists on disk, so for a missing file Hash
			// keeps its previous value (empty for a new instance).
			if (ZlpIOHelper.FileExists(FInfo.FullName))
			{
				F.Hash = NFCryptography.GetMD5HashFromFile(FInfo.FullName);
			}
			return F;
		}

		/// <summary>
		/// DomainObjectType 11 identifies this entity type. The collections are created here so
		/// that methods iterating them never see null.
		/// </summary>
		public NFFile()
		{
			DomainObjectType = 11;
			AuthorizationContexts = new ObservableCollection<NFAuthorizationContext>();
			Annotations = new ObservableCollection<NFAnnotation>();
			Tags = new ObservableCollection<NFTag>();
			ForceUpload = false;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the object and optionally releases the managed resources.
		/// </summary>
		/// <param name="Disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool Disposing)
		{
			// The flag is set and the base is called on every call, so repeated Dispose calls
			// still reach base.Dispose.
			if (!_Disposed)
			{
				if (Disposing)
				{
					//Nothing to dispose.
				}
			}
			_Disposed = true;
			base.Dispose(Disposing);
		}
		#endregion Konstruktor/Destruktor

		#region Properties

		/// <summary>
		/// If true, the file is to be uploaded.
		/// </summary>
		[DataMember]
		public bool ForceUpload { get; set; }

		/// <summary>
		/// Mime type of blob. E.g. "application/pdf".
		/// </summary>
		[DataMember]
		public string MimeType
		{
			get { return _MimeType ?? string.Empty; }
			set
			{
				// A null backing field is normalized first so that comparing against a null value
				// still counts as a change and raises notifications.
				if (_MimeType == null)
				{
					_MimeType = "";
				}
				if (value != _MimeType)
				{
					// Name, MimeType, Extension and Size mark the fulltext index as stale. Paths,
					// hash and timestamps do not.
					SetNeedsFulltextIndexUpdate();
					NotifyBeforePropertyChanged("MimeType");
					_MimeType = value;
					NotifyPropertyChanged("MimeType");
				}
			}
		}

		/// <summary>
		/// Name (without extension).
		/// </summary>
		[DataMember]
		public string Name
		{
			get { return _Name ?? string.Empty; }
			set
			{
				if (_Name == null)
				{
					_Name = "";
				}
				if (value != _Name)
				{
					SetNeedsFulltextIndexUpdate();
					NotifyBeforePropertyChanged("Name");
					_Name = value;
					NotifyPropertyChanged("Name");
				}
			}
		}

		/// <summary>Extension of the file.</summary>
		[DataMember]
		public string Extension
		{
			get { return _Extension ?? string.Empty; }
			set
			{
				if (_Extension == null)
				{
					_Extension = "";
				}
				if (value != _Extension)
				{
					SetNeedsFulltextIndexUpdate();
					NotifyBeforePropertyChanged("Extension");
					_Extension = value;
					NotifyPropertyChanged("Extension");
					// Category follows the extension, e.g. ".pdf" gives "$FILE:.pdf". A null
					// extension leaves Category as it was.
					if (value != null)
					{
						Category = "$FILE:" + value;
					}
				}
			}
		}

		/// <summary>Filename in the source filesystem.</summary>
		[DataMember]
		public string FilenameSource
		{
			get { return _FilenameSource ?? string.Empty; }
			set
			{
				if (_FilenameSource == null)
				{
					_FilenameSource = "";
				}
				if (value != _FilenameSource)
				{
					NotifyBeforePropertyChanged("FilenameSource");
					_FilenameSource = value;
					NotifyPropertyChanged("FilenameSource");
				}
			}
		}

		/// <summary>
		/// Filename to check in back into.
		/// </summary>
		[DataMember]
		public string FilenameCheckedOut
		{
			get { return _FilenameCheckedOut ?? string.Empty; }
			set
			{
				if (_FilenameCheckedOut == null)
				{
					_FilenameCheckedOut = "";
				}
				if (value != _FilenameCheckedOut)
				{
					NotifyBeforePropertyChanged("FilenameCheckedOut");
					_FilenameCheckedOut = value;
					NotifyPropertyChanged("FilenameCheckedOut");
				}
			}
		}

		/// <summary>
		/// Blob size.
		/// </summary>
		[DataMember]
		public long Size
		{
			get { return _Size; }
			set
			{
				// Size raises only the after-change notification, not NotifyBeforePropertyChanged,
				// unlike most other properties.
				if (value != _Size)
				{
					SetNeedsFulltextIndexUpdate();
					_Size = value;
					NotifyPropertyChanged("Size");
				}
			}
		}

		/// <summary>
		/// File content hash (MD5).
		/// </summary>
		[DataMember]
		public string Hash
		{
			get { return _Hash ?? string.Empty; }
			set
			{
				if (_Hash == null)
				{
					_Hash = "";
				}
				if (value != _Hash)
				{
					NotifyBeforePropertyChanged("Hash");
					_Hash = value;
					NotifyPropertyChanged("Hash");
				}
			}
		}

		/// <summary>
		/// File creation date in the file system.
		/// </summary>
		[DataMember]
		public DateTime? FileCreatedOn
		{
			get { return _FileCreatedOn; }
			set
			{
				if (value != _FileCreatedOn)
				{
					_FileCreatedOn = value;
					NotifyPropertyChanged("FileCreatedOn");
				}
			}
		}

		/// <summary>
		/// File time stamp in the file system.
		/// </summary>
		[DataMember]
		public DateTime? FileLastWriteOn
		{
			get { return _FileLastWriteOn; }
			set
			{
				if (value != _FileLastWriteOn)
				{
					_FileLastWriteOn = value;
					NotifyPropertyChanged("FileLastWriteOn");
				}
			}
		}

		/// <summary>
		/// File last access time in the file system.
		/// </summary>
		[DataMember]
		public DateTime? FileLastAccessOn
		{
			get { return _FileLastAccessOn; }
			set
			{
				if (value != _FileLastAccessOn)
				{
					_FileLastAccessOn = value;
					NotifyPropertyChanged("FileLastAccessOn");
				}
			}
		}

		/// <summary>
		/// Page count for documents that have pages.
		/// </summary>
		[DataMember]
		public int PageCount
		{
			get { return _PageCount; }
			set
			{
				if (value != _PageCount)
				{
					NotifyBeforePropertyChanged("PageCount");
					_PageCount = value;
					NotifyPropertyChanged("PageCount");
				}
			}
		}

		/// <summary>
		/// True, if a sheet of paper has pages front and back.
		/// </summary>
		[DataMember]
		public bool DoubleSided
		{
			get { return _DoubleSided; }
			set
			{
				if (value != _DoubleSided)
				{
					NotifyBeforePropertyChanged("DoubleSided");
					_DoubleSided = value;
					NotifyPropertyChanged("DoubleSided");
				}
			}
		}

		/// <summary>
		/// If document does not start on page 1 (such as a letter), this value indicates the page number of the first page w.r.t. to the first physical sheet.
		/// </summary>
		[DataMember]
		public int FirstSheet
		{
			get { return _FirstSheet; }
			set
			{
				if (value != _FirstSheet)
				{
					NotifyBeforePropertyChanged("FirstSheet");
					_FirstSheet = value;
					NotifyPropertyChanged("FirstSheet");
				}
			}
		}

		/// <summary>
		/// True, if file is not to be changed.
		/// </summary>
		[DataMember]
		public bool ReadOnly
		{
			get { return _ReadOnly; }
			set
			{
				if (value != _ReadOnly)
				{
					NotifyBeforePropertyChanged("ReadOnly");
					_ReadOnly = value;
					NotifyPropertyChanged("ReadOnly");
				}
			}
		}

		/// <summary>
		/// True, if file is an offline copy.
		/// </summary>
		[DataMember]
		public bool OfflineCopy
		{
			get { return _OfflineCopy; }
			set
			{
				if (value != _OfflineCopy)
				{
					NotifyBeforePropertyChanged("OfflineCopy");
					_OfflineCopy = value;
					NotifyPropertyChanged("OfflineCopy");
				}
			}
		}

		/// <summary>
		/// "Elvobex" or "FileSystem", indicating the source of the blob.
		/// </summary>
		[DataMember]
		public string SourceType
		{
			get { return _SourceType ?? string.Empty; }
			set
			{
				if (_SourceType == null)
				{
					_SourceType = "";
				}
				if (value != _SourceType)
				{
					NotifyBeforePropertyChanged("SourceType");
					_SourceType = value;
					NotifyPropertyChanged("SourceType");
				}
			}
		}

		/// <summary>
		/// File ID of the first container file.
		/// </summary>
		[DataMember]
		public int ContainerFileIdFirst
		{
			get { return _ContainerFileIdFirst; }
			set
			{
				if (value != _ContainerFileIdFirst)
				{
					NotifyBeforePropertyChanged("ContainerFileIdFirst");
					_ContainerFileIdFirst = value;
					NotifyPropertyChanged("ContainerFileIdFirst");
				}
			}
		}

		/// <summary>
		/// File ID of the last container file.
		/// </summary>
		[DataMember]
		public int ContainerFileIdLast
		{
			get { return _ContainerFileIdLast; }
			set
			{
				if (value != _ContainerFileIdLast)
				{
					NotifyBeforePropertyChanged("ContainerFileIdLast");
					_ContainerFileIdLast = value;
					NotifyPropertyChanged("ContainerFileIdLast");
				}
			}
		}

		/// <summary>
		/// Id of the parent document
		/// </summary>
		[DataMember]
		public Guid? DocumentId { get; set; }

		/// <summary>
		/// Parent document instance
		/// </summary>
		[DataMember]
		public virtual NFDocument Document { get; set; }

		/// <summary>
		/// The FileSource of the NFFile.
		/// </summary>
		[DataMember]
		public NFFileSource FileSource { get; set; }

		/// <summary>
		/// Authorization contexts.
		/// </summary>
		[DataMember]
		public virtual ObservableCollection<NFAuthorizationContext> AuthorizationContexts { get; set; }

		/// <summary>
		/// Annotations
		/// </summary>
		[DataMember]
		public virtual ObservableCollection<NFAnnotation> Annotations { get; set; }

		/// <summary>
		/// Tags
		/// </summary>
		[DataMember]
		public virtual ObservableCollection<NFTag> Tags { get; set; }

		/// <summary>
		/// Attachment text.
		/// </summary>
		[DataMember]
		public string AttachmentText
		{
			get { return _AttachmentText ?? string.Empty; }
			set
			{
				if (_AttachmentText == null)
				{
					_AttachmentText = "";
				}
				if (value != _AttachmentText)
				{
					_AttachmentText = value;
					NotifyPropertyChanged("AttachmentText");
				}
			}
		}

		#endregion Properties

		#region Methoden

		/// <summary>
		/// Copies the values of another file.
		/// </summary>
		public void CopyFrom(NFFile File)
		{
			if (File == null)
			{
				return;
			}
			base.CopyFrom(File);
			MimeType = File.MimeType;
			Name = File.Name;
			Extension = File.Extension;
			FilenameSource = File.FilenameSource;
			FilenameCheckedOut = File.FilenameCheckedOut;
			Hash = File.Hash;
			Size = File.Size;
			PageCount = File.PageCount;
			ReadOnly = File.ReadOnly;
			OfflineCopy = File.OfflineCopy;
			SourceType = File.SourceType;
			ContainerFileIdFirst = File.ContainerFileIdFirst;
			ContainerFileIdLast = File.ContainerFileIdLast;
			// Annotations are copied by position and only into ones that already exist. Extra
			// source annotations are not added and extra local ones are kept. Tags, authorization
			// contexts, timestamps and page layout fields are not copied.
			for (int I = 0; I < File.Annotations.Count; I++)
			{
				if (Annotations.Count > I)
				{
					Annotations[I].CopyFrom(File.Annotations[I]);
				}
			}
		}

		/// <summary>
		/// Refresh from file system fileinfo.
		/// </summary>
		public void Refresh(ZlpFileInfo FInfo, bool SetForceUpload = true, bool InFilesystem = false, string BasePath = "", bool UpdateFileMetadata = true)
		{
			ForceUpload = SetForceUpload;
			SourceType = (InFilesystem ? "FileSystem" : "Elvobex");
			FilenameCheckedOut = FInfo.FullName;
			// This applies the same relative-name rule as GetInstance, so a refreshed file gets
			// the same Name it would get on first import.
			if (InFilesystem && !string.IsNullOrWhiteSpace(BasePath) && !string.IsNullOrWhiteSpace(FInfo.DirectoryName) && FInfo.FullName.ToLower().StartsWith(BasePath.ToLower()))
			{
				string Path = string.Empty;
				if (FInfo.DirectoryName.Length > BasePath.Length)
				{
					Path = FInfo.DirectoryName.Substring(BasePath.Length);
					if (Path.StartsWith(@"\"))
					{
						Path = (Path.Length > 1 ? Path.Substring(1) : string.Empty);
					}
					if (Path.EndsWith(@"\"))
					{
						Path = Path.Substring(0, Path.Length - 1);
					}
				}
				Name = ZlpPathHelper.Combine(Path, ZlpPathHelper.GetFileNameWithoutExtension(FInfo.FullName));
			}
			else
			{
				Name = ZlpPathHelper.GetFileNameWithoutExtension(FInfo.FullName);
			}
			// With UpdateFileMetadata false, only the name, source, checkout path and hash are
			// refreshed. Extension, size and file timestamps keep their stored values.
			if (UpdateFileMetadata)
			{
				Extension = FInfo.Extension;
				Size = FInfo.Length;
				FileCreatedOn = FInfo.CreationTime;
				FileLastWriteOn = FInfo.LastWriteTime;
				FileLastAccessOn = FInfo.LastAccessTime;
			}
			if (ZlpIOHelper.FileExists(FInfo.FullName))
			{
				Hash = NFCryptography.GetMD5HashFromFile(FInfo.FullName);
			}
			// Only Unchanged becomes Modified. Added or Deleted states are left alone, so
			// refreshing a new file does not change how it will be persisted.
			if (State == NFEntityState.Unchanged)
			{
				State = NFEntityState.Modified;
			}
			SetUpdateInfo();
		}

		/// <summary>
		/// Category is reset to "File_Standard" here, after base initialization. A later Extension
		/// change overwrites it with the "$FILE:" form.
		/// </summary>
		public override void Initialize(bool NewId = true)
		{
			base.Initialize(NewId);
			Category = "File_Standard";
			// Children are re-initialized with the same NewId flag and re-pointed at this file's
			// Id, which base.Initialize may just have changed.
			foreach (NFAnnotation Annotation in Annotations)
			{
				Annotation.Initialize(NewId);
				Annotation.FileId = Id;
				Annotation.File = this;
			}
			foreach (NFAuthorizationContext AuthorizationContext in AuthorizationContexts)
			{
				AuthorizationContext.Initialize(NewId);
				AuthorizationContext.FileId = Id;
				AuthorizationContext.File = this;
			}
			foreach (NFTag Tag in Tags)
			{
				Tag.Initialize(NewId);
				Tag.FileId = Id;
				Tag.File = this;
			}
		}

		/// <summary>
		/// Creates a clone of this file.
		/// </summary>
		/// <param name="DeepClone">If true, object graph will be cloned recursive and dependent objects will be included. Default false for performance.</param>
		/// <param name="WithDependencies">If true and DeepClone is false, dependent objects will be cloned too. Default = true.</param>
		/// <param name="Initialize">If true the IDs will be set new.</param>
		public override NFNode CreateClone(bool DeepClone = false, bool WithDependencies = true, bool Initialize = true, bool NewIds = true)
		{
			NFFile Item;
			if (DeepClone)
			{
				// A deep clone copies the whole graph, including children, so WithDependencies has
				// no effect on this path.
				Item = this.DeepClone<NFFile>();
				if (Initialize)
				{
					Item.Initialize(NewIds);
				}
				//Disconnect reference, otherwise assigning IDs to references will cause problems.
				Item.Document = null;
				Item.DocumentId = null;
				return Item;
			}
			// MemberwiseClone shares the child collections with the original. They are replaced
			// below before anything is added, so the original's collections are never changed.
			Item = MemberwiseClone() as NFFile;
			//Disconnect reference, otherwise assigning IDs to references will cause problems.
			Item.Document = null;
			Item.DocumentId = null;
			Item.AuthorizationContexts = new ObservableCollection<NFAuthorizationContext>();
			if (WithDependencies)
			{
				foreach (NFAuthorizationContext Entity in AuthorizationContexts)
				{
					Item.AuthorizationContexts.Add(Entity.CreateClone(true));
				}
			}
			Item.Annotations = new ObservableCollection<NFAnnotation>();
			if (WithDependencies)
			{
				foreach (NFAnnotation Entity in Annotations)
				{
					Item.Annotations.Add(Entity.CreateClone(true, true));
				}
			}
			Item.Tags = new ObservableCollection<NFTag>();
			if (WithDependencies)
			{
				foreach (NFTag Entity in Tags)
				{
					// Tags are cloned with the caller's Initialize flag. Annotations and
					// authorization contexts use fixed arguments.
					Item.Tags.Add(Entity.CreateClone(false, true, Initialize) as NFTag);
				}
			}
			// Category and IsVisible are set again before Initialize, which overwrites Category
			// with "File_Standard" when Initialize is true.
			Item.Category = Category;
			Item.IsVisible = IsVisible;
			if (Initialize)
			{
				Item.Initialize(NewIds);
			}
			return Item;
		}

		/// <summary>
		/// Gets the parent.
		/// </summary>
		public override NFDomainObject GetParent()
		{
			if (Document != null)
			{
				return Document;
			}
			return null;
		}

		/// <summary>
		/// Retrieves all annotations for this NFFile instance.
		/// </summary>
		/// <returns>
		/// Collection of annotations.
		/// </returns>
		public override IEnumerable<NFAnnotation> GetAnnotations()
		{
			return Annotations;
		}

		/// <summary>
		/// Adds an annotation to the domain object.
		/// </summary>
		/// <param name="Annotation">Annotation to add.</param>
		/// <returns>
		/// Number of existing annotations.
		/// </returns>
		public override int AddAnnotation(NFAnnotation Annotation)
		{
			// Adding an annotation that is already present is a no-op, and the current count is
			// still returned.
			if (!Annotations.Contains(Annotation))
			{
				Annotations.Add(Annotation);
				Annotation.File = this;
				Annotation.FileId = Id;
			}
			return Annotations.Count;
		}

		/// <summary>
		/// Adds an authorization context at most once, links it to this file and returns the
		/// resulting count.
		/// </summary>
		public override int AddAuthorizationContext(NFAuthorizationContext AuthorizationContext)
		{
			if (!AuthorizationContexts.Contains(AuthorizationContext))
			{
				AuthorizationContexts.Add(AuthorizationContext);
				AuthorizationContext.File = this;
				AuthorizationContext.FileId = Id;
			}
			return AuthorizationContexts.Count;
		}

		/// <summary>
		/// Removes an annotation from the domain object.
		/// </summary>
		/// <param name="Annotation">Annotation to remove.</param>
		public override void RemoveAnnotation(NFAnnotation Annotation)
		{
			// Removal only detaches the item from the collection. Its File and FileId links are
			// left as they were.
			if (Annotations.Contains(Annotation))
			{
				Annotations.Remove(Annotation);
			}
		}

		/// <summary>
		/// Removes an authorization context from the domain object.
		/// </summary>
		/// <param name="AuthorizationContext">AuthorizationContext to remove.</param>
		public override void RemoveAuthorizationContext(NFAuthorizationContext AuthorizationContext)
		{
			if (AuthorizationContexts.Contains(AuthorizationContext))
			{
				AuthorizationContexts.Remove(AuthorizationContext);
			}
		}

		/// <summary>
		/// Adds a tag at most once, links it to this file and returns the resulting count.
		/// </summary>
		public override int AddTag(NFTag Tag)
		{
			if (!Tags.Contains(Tag))
			{
				Tags.Add(Tag);
				Tag.File = this;
				Tag.FileId = Id;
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
		/// Retrieves the index of the tag.
		/// </summary>
		/// <param name="Name">The name of the tag.</param>
		/// <returns>The Index of the tag or -1.</returns>
		public override int GetTagIndex(string Name)
		{
			for (int I = 0; I < Tags.Count; I++)
			{
				// Tag names are matched case-insensitively, and the first match wins if names
				// repeat.
				if (Tags[I].Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase))
				{
					return I;
				}
			}
			return -1;
		}

		/// <summary>
		/// Retrieves a tag.
		/// </summary>
		/// <param name="Name">The name of the tag.</param>
		/// <returns>The tag with the name or null.</returns>
		public override NFTag GetTag(string Name)
		{
			for (int I = 0; I < Tags.Count; I++)
			{
				if (Tags[I].Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase))
				{
					return Tags[I];
				}
			}
			return null;
		}

		/// <summary>
		/// Sets states in all collections
		/// </summary>
		public override void SetState(NFEntityState State)
		{
			this.State = State;
			// ToList takes a snapshot, so handlers reacting to the state change cannot break the
			// enumeration.
			foreach (NFAnnotation Annotation in Annotations.ToList())
			{
				Annotation.State = State;
			}
			foreach (NFAuthorizationContext AuthorizationContext in AuthorizationContexts.ToList())
			{
				AuthorizationContext.State = State;
			}
			foreach (NFTag Tag in Tags.ToList())
			{
				Tag.State = State;
			}
		}

		/// <summary>
		/// Creates new Ids for this instance, its annotations, authorization contexts and tags.
		/// </summary>
		public override void CreateNewIds(Guid ProjectGuid, Dictionary<Guid, Guid> OldNewGuidMap)
		{
			// The file gets its new Id first, so the children below pick up the new FileId rather
			// than the old one.
			CreateNewId();
			MyProjectId = ProjectGuid;
			foreach (NFAnnotation Annotation in Annotations.ToList())
			{
				Annotation.CreateNewId();
				Annotation.MyProjectId = ProjectGuid;
				Annotation.FileId = Id;
			}
			foreach (NFAuthorizationContext AuthorizationContext in AuthorizationContexts.ToList())
			{
				AuthorizationContext.CreateNewId();
				AuthorizationContext.MyProjectId = ProjectGuid;
				AuthorizationContext.FileId = Id;
			}
			foreach (NFTag Tag in Tags.ToList())
			{
				// Tags take the Guid map themselves, while annotations and authorization contexts
				// just get new IDs without recording them in it.
				Tag.CreateNewIds(ProjectGuid, OldNewGuidMap);
				Tag.FileId = Id;
			}
		}

		/// <summary>
		/// Output as string.
		/// </summary>
		public override string ToString()
		{
			return base.ToString();
		}

		/// <summary>
		/// Equality is by Id only. Two files with different content but the same Id are equal.
		/// </summary>
		public bool Equals(NFFile other)
		{
			if (other == null)
			{
				return false;
			}
			return Id == other.Id;
		}

		/// <summary>
		/// Validate this data object 
		/// </summary>
		public IEnumerable<ValidationResult> Validate(ValidationContext Context)
		{
			yield break;
		}
		#endregion Methoden
	}
}
