/*
 * Represents a document node that owns four child collections: files, authorization contexts,
 * annotations and tags, plus check-out state with who, where and when. Adding a child through the
 * Add methods sets the child's Document and DocumentId to this document, and Initialize,
 * CreateNewIds and SetState spread identity, ids or state from the document down to every child.
 * CreateClone offers a deep path and a shallow path that rebuilds the child lists. Documents
 * compare equal by Id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using MELTETIX.Common.Infrastructure;
namespace Elvobex.Common
{
    [DataContract(IsReference=true)]
    [Serializable()]
    public class NFDocument : NFNode, IEquatable<NFDocument>, IValidatableObject
    {
        /// <summary>
        /// Gets the class instance.
        /// </summary>
        /// <returns>The class instance.</returns>
        public static NFDocument GetInstance()
        {
            // Initialize(true) runs after the constructor has created the empty child collections,
            // so its loops over them cannot meet a null list.
            NFDocument doc = new NFDocument();
            doc.Initialize(true);
            // Marks the new document as referenced at the local time of its creation.
            doc.ReferencedOn = DateTime.Now;
            return doc;
        }
        private bool _Disposed = false;
        private bool _CheckedOut = false;
        private string _CheckedOutBy = "";
        private DateTime? _CheckedOutOn = null;
        private string _CheckedOutAt = "";

        /// <summary>
        /// Initializes a new instance of the NFDocument class.
        /// </summary>
        public NFDocument() : base()
        {
            // Each collection is created here so every Add, Remove and loop method can assume a
            // non-null list.
            DomainObjectType = 10;
            Files = new ObservableCollection<NFFile>();
            AuthorizationContexts = new ObservableCollection<NFAuthorizationContext>();
            Annotations = new ObservableCollection<NFAnnotation>();
            Tags = new ObservableCollection<NFTag>();
        }
        protected override void Dispose(bool Disposing)
        {
            if (!_Disposed)
            {
            }
            _Disposed = true;
            // Base cleanup runs after this class marks itself disposed.
            base.Dispose(Disposing);
        }
        [DataMember()]
        public bool CheckedOut
        {
            get { return _CheckedOut; }
            set
            {
                // Events fire only when the flag actually changes.
                if (value != _CheckedOut)
                {
                    NotifyBeforePropertyChanged("CheckedOut");
                    _CheckedOut = value;
                    NotifyPropertyChanged("CheckedOut");
                }
            }
        }
        [DataMember()]
        public string CheckedOutBy
        {
            // Null is shown as an empty string, the same as in CheckedOutAt below.
            get { return _CheckedOutBy ?? string.Empty; }
            set
            {
                if (_CheckedOutBy == null) _CheckedOutBy = "";
                if (value != _CheckedOutBy)
                {
                    NotifyBeforePropertyChanged("CheckedOutBy");
                    _CheckedOutBy = value;
                    NotifyPropertyChanged("CheckedOutBy");
                }
            }
        }
        [DataMember()]
        public string CheckedOutAt
        {
            get { return _CheckedOutAt ?? string.Empty; }
            set
            {
                if (_CheckedOutAt == null) _CheckedOutAt = "";
                if (value != _CheckedOutAt)
                {
                    NotifyBeforePropertyChanged("CheckedOutAt");
                    _CheckedOutAt = value;
                    NotifyPropertyChanged("CheckedOutAt");
                }
            }
        }
        [DataMember()]
        public DateTime? CheckedOutOn
        {
            get { return _CheckedOutOn; }
            set
            {
                // Nullable comparison: null to a date, or a date to null, counts as a change and
                // raises events.
                if (value != _CheckedOutOn)
                {
                    NotifyBeforePropertyChanged("CheckedOutOn");
                    _CheckedOutOn = value;
                    NotifyPropertyChanged("CheckedOutOn");
                }
            }
        }
        [DataMember()]
        public virtual ObservableCollection<NFFile> Files { get; set; }
        [DataMember()]
        public virtual ObservableCollection<NFAuthorizationContext> AuthorizationContexts { get; set; }
        [DataMember()]
        public virtual ObservableCollection<NFAnnotation> Annotations { get; set; }
        [DataMember()]
        public virtual ObservableCollection<NFTag> Tags { get; set; }
        /// <summary>
        /// Copies the properties of a document to this document.
        /// </summary>
        /// <param name="Document"></param>
        public void CopyFrom(NFDocument Document)
        {
            // A null source is ignored rather than raising an error.
            if (Document == null)
                return;
            base.CopyFrom(Document);
            // Annotations are paired by position: source annotation i is copied into this
            // document's annotation i only when that index exists, so extra source annotations are
            // skipped and none are added.
            for (int loop = 0; loop < Document.Annotations.Count; loop++)
            {
                if (Annotations.Count > loop)
                {
                    Annotations[loop].CopyFrom(Document.Annotations[loop]);
                }
            }
        }
        /// <summary>
        /// Adds a file to this node.
        /// </summary>
        /// <param name="File">The file.</param>
        /// <returns>The new file count</returns>
        public int AddFile(NFFile File, int Index = -1)
        {
            // A file already in the list is not inserted twice, but the Document and DocumentId
            // assignments below still run for it.
            if (!Files.Contains(File))
            {
                // Valid positions run from 0 to Count, where Count means append at the end; -1 or
                // any larger value falls through to a plain Add with no SortIndex change.
                if ((Index >= 0) && (Index <= Files.Count))
                {
                    // SortIndex is one more than the list position; Modified(true) runs only when
                    // the number really changes.
                    if (File.SortIndex != Index + 1)
                    {
                        File.SortIndex = Index + 1;
                        File.Modified(true);
                    }
                    Files.Insert(Index,File);
                    // Sortierung über den ganzen rest
                    for (int loop = Index + 1; loop < Files.Count; loop++)
                    {
                        if (Files[loop].SortIndex >= 0)
                        {
                            // Example: files with SortIndex 1, 2, 3 and an insert at Index 1 give
                            // the new file 2 and shift the later files to 3 and 4; files with a
                            // negative SortIndex keep it.
                            Files[loop].SortIndex++;
                            Files[loop].Modified(true);
                        }
                    }
                }
                else
                {
                    Files.Add(File);
                }
            }
            File.Document = this;
            File.DocumentId = Id;
            // Returns the count even when nothing was added, so callers cannot use it to detect a
            // duplicate.
            return Files.Count;
        }
        /// <summary>
        /// Removes a file from this node.
        /// </summary>
        /// <param name="File">The file</param>
        public void RemoveFile(NFFile File)
        {
            // Later files keep their SortIndex values; nothing is renumbered on removal.
            if (Files.Contains(File))
                Files.Remove(File);
        }
        /// <summary>
        /// Gets the source type of all files.
        /// </summary>
        /// <returns>The source type or an empty string.</returns>
        public string GetFilesSourceType()
        {
            // Only the first file is consulted, on the basis that all files share one source type;
            // an empty list gives "".
            if (Files.Any())
                return Files[0].SourceType;
            else
                return "";
        }
        /// <summary>
        /// Sets the source type of all files.
        /// </summary>
        public void SetFilesSourceType(string FileSourceType)
        {
            foreach (NFFile file in Files)
            {
                file.SourceType = FileSourceType;
            }
        }
        /// <summary>
        /// Removes all path information from a file name, so only the pure file name is left over.
        /// </summary>
        public void RemoveFolderInFileNames()
        {
            foreach (NFFile file in Files)
            {
                // Only backslash separators are handled; example: "dir\sub\a.txt" becomes "a.txt",
                // and a name with no backslash stays the same.
                if (file.Name.LastIndexOf("\\", StringComparison.InvariantCulture) >= 0)
                {
                    file.Name = file.Name.Substring(file.Name.LastIndexOf("\\", StringComparison.InvariantCulture) + 1);
                }
            }
        }
        public override void Initialize(bool NewId = true)
        {
            // The base runs first so the Id handed to the children below is the one it leaves on
            // this document.
            base.Initialize(NewId);
            Category = NFDomainObjectCategoryName.DocumentStandard;
            // Each child is re-initialised with the same NewId choice and re-linked to this
            // document, which is how clones and deserialized documents get their parent links
            // back.
            foreach (NFAnnotation note in Annotations)
            {
                note.Initialize(NewId);
                note.DocumentId = Id;
                note.Document = this;
            }
            foreach (NFAuthorizationContext authcontext in AuthorizationContexts)
            {
                authcontext.Initialize(NewId);
                authcontext.DocumentId = Id;
                authcontext.Document = this;
            }
            foreach (NFTag tag in Tags)
            {
                tag.Initialize(NewId);
                tag.DocumentId = Id;
                tag.Document = this;
            }
            foreach (NFFile file in Files)
            {
                file.Initialize(NewId);
                file.DocumentId = Id;
                file.Document = this;
            }
        }
        public override NFNode CreateClone(bool DeepClone=false, bool WithDependencies = true, bool Initialize = true, bool NewIds = true)
        {
            if (DeepClone)
            {
                // The deep path leaves all copying to DeepClone; only the optional Initialize call
                // follows.
                NFDocument doc = this.DeepClone();
                if (Initialize)
                {
                    doc.Initialize(NewIds);
                }
                return doc;
            }
            
            // MemberwiseClone would share every collection with this document, so each one is
            // replaced with a new list before anything is added.
            NFDocument returnnode = MemberwiseClone() as NFDocument;
            // The shallow clone always has an empty Files list; files are not cloned here even
            // when WithDependencies is true.
            returnnode.Files = new ObservableCollection<NFFile>();
            returnnode.AuthorizationContexts = new ObservableCollection<NFAuthorizationContext>();
            if (WithDependencies)
            {
                foreach (var autho in AuthorizationContexts)
                {
                    returnnode.AuthorizationContexts.Add(autho.CreateClone(true));
                }
            }
            returnnode.Annotations = new ObservableCollection<NFAnnotation>();
            if (WithDependencies)
            {
                foreach (NFAnnotation note in Annotations)
                {
                    returnnode.Annotations.Add(note.CreateClone(true, true));
                }
            }
            returnnode.Tags = new ObservableCollection<NFTag>();
            if (WithDependencies)
            {
                foreach (NFTag nfFile in Tags)
                {
                    // Tags are cloned with the caller's Initialize flag, unlike the contexts and
                    // annotations above.
                    returnnode.Tags.Add(nfFile.CreateClone(false, true, Initialize, true) as NFTag);
                }
            }
            returnnode.Category = Category;
            returnnode.IsVisible = IsVisible;
            if (Initialize)
            {
                // Initialize also points every cloned child at the clone, since its loops set
                // Document and DocumentId.
                returnnode.Initialize(NewIds);
            }
            return returnnode;
        }
        public override IEnumerable<NFAnnotation> GetAnnotations()
        {
            return Annotations;
        }
        /// <summary>
        /// A duplicate is neither added again nor re-linked, unlike AddFile; the count returns in
        /// both cases.
        /// </summary>
        public override int AddAnnotation(NFAnnotation Annotation)
        {
            if (!Annotations.Contains(Annotation))
            {
                Annotations.Add(Annotation);
                Annotation.Document = this;
                Annotation.DocumentId = Id;
            }
            return Annotations.Count;
        }
        public override int AddAuthorizationContext(NFAuthorizationContext AuthorizationContext)
        {
            if (!AuthorizationContexts.Contains(AuthorizationContext))
            {
                AuthorizationContexts.Add(AuthorizationContext);
                AuthorizationContext.Document = this;
                AuthorizationContext.DocumentId = Id;
            }
            return AuthorizationContexts.Count;
        }
        /// <summary>
        /// Contains first makes removing an absent annotation a no-op.
        /// </summary>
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
                Tag.Document = this;
                Tag.DocumentId = Id;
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
            for (int loop = 0; loop < Tags.Count; loop++)
            {
                // Names match case-insensitively under the invariant culture, and the first match
                // wins; -1 means no tag has that name.
                if (Tags[loop].Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return loop;
                }
            }
            return -1;
        }
        public override NFTag GetTag(string Name)
        {
            for (int loop = 0; loop < Tags.Count; loop++)
            {
                if (Tags[loop].Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return Tags[loop];
                }
            }
            // Null rather than an exception when no tag matches.
            return null;
        }

        public override void SetState(NFEntityState State)
        {
            this.State = State;
            // ToList takes a snapshot, so changes to the collection made while the states are set
            // cannot break the loop's enumeration.
            foreach (NFAnnotation note in Annotations.ToList())
            {
                note.State = State;
            }
            foreach (NFAuthorizationContext autha in AuthorizationContexts.ToList())
            {
                autha.State = State;
            }
            foreach (NFTag tag in Tags.ToList())
            {
                tag.State = State;
            }
            foreach (NFFile file in Files.ToList())
            {
                // Files get SetState so the state can travel on to their own children; the other
                // child types are set directly.
                file.SetState(State);
            }
        }


        public override void CreateNewIds(Guid ProjectGuid, Dictionary<Guid, Guid> OldNewGuidMap)
        {
            // This document gets its new Id first, so each child below receives the new value as
            // its DocumentId.
            CreateNewId();
            MyProjectId = ProjectGuid;
            foreach (NFAnnotation note in Annotations.ToList())
            {
                note.CreateNewId();
                note.MyProjectId = ProjectGuid;
                note.DocumentId = Id;
            }
            foreach (NFAuthorizationContext autha in AuthorizationContexts.ToList())
            {
                autha.CreateNewId();
                autha.MyProjectId = ProjectGuid;
                autha.DocumentId = Id;
            }
            foreach (NFTag tag in Tags.ToList())
            {
                // Tags and files receive the project id and the old-to-new map so they can renew
                // their own children; the other child types just get a new id and the project id.
                tag.CreateNewIds(ProjectGuid, OldNewGuidMap);
                tag.DocumentId = Id;
            }
            foreach (NFFile file in Files.ToList())
            {
                file.CreateNewIds(ProjectGuid, OldNewGuidMap);
                file.DocumentId = Id;
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public bool Equals(NFDocument other)
        {
            if (other == null)
            {
                return false;
            }
            // Equality here rests on Id alone, while the document's other values are ignored.
            return Id == other.Id;
        }

        public IEnumerable<ValidationResult> Validate(ValidationContext Context)
        {
            // Always an empty result, so validation never reports an error for a document.
            yield break;
        }
    }
}
