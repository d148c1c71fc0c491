/*
 * Stores file metadata as a sealed value object: name parts, MIME type, size, hash, timestamps,
 * page layout, flags and a range of container file ids. Each string property has a private backing
 * field, and its getter turns a stored null into string.Empty, so readers never see null strings.
 * There are three constructors: an empty one, one that takes every value, and a copy constructor.
 * CreateClone makes a shallow copy. The copy constructor reads through the getters but CreateClone
 * copies fields directly, so a null field becomes "" in the first and stays null in the second;
 * both return the same property values.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools;

namespace MELTETIX.Common.Dto.ValueObjects
{
    [DataContract]
    public sealed class FileData : ValueObject<FileData>
    {
        #region Constructors

        /// <summary>
        /// Leaves every field at its default: null strings (read back as empty), 0 numbers, false
        /// flags and null dates.
        /// </summary>
        public FileData()
        {
        }

        /// <summary>
        /// Assigns each argument unchanged, so null strings are stored as null and only turned into
        /// empty strings when read.
        /// </summary>
        public FileData(bool forceUpload, string mimeType, string name, string extension, string filenameSource, string filenameCheckedOut, long size, string hash,
            DateTimeOffset? fileCreatedOn, DateTimeOffset? fileLastWriteOn, DateTimeOffset? fileLastAccessOn, int pageCount, bool doubleSided, int firstSheet, bool readOnly, bool offlineCopy,
            string sourceType, int containerFileIdFirst, int containerFileIdLast)
        {
            this.ForceUpload = forceUpload;
            this.MimeType = mimeType;
            this.Name = name;
            this.Extension = extension;
            this.FilenameSource = filenameSource;
            this.FilenameCheckedOut = filenameCheckedOut;
            this.Size = size;
            this.Hash = hash;
            this.FileCreatedOn = fileCreatedOn;
            this.FileLastWriteOn = fileLastWriteOn;
            this.FileLastAccessOn = fileLastAccessOn;
            this.PageCount = pageCount;
            this.DoubleSided = doubleSided;
            this.FirstSheet = firstSheet;
            this.ReadOnly = readOnly;
            this.OfflineCopy = offlineCopy;
            this.SourceType = sourceType;
            this.ContainerFileIdFirst = containerFileIdFirst;
            this.ContainerFileIdLast = containerFileIdLast;
        }

        /// <summary>
        /// Throws NullReferenceException if fileData is null. Because each string is read through
        /// its getter, the new instance stores "" where the source held null.
        /// </summary>
        public FileData(FileData fileData)
        {
            this.ForceUpload = fileData.ForceUpload;
            this.MimeType = fileData.MimeType;
            this.Name = fileData.Name;
            this.Extension = fileData.Extension;
            this.FilenameSource = fileData.FilenameSource;
            this.FilenameCheckedOut = fileData.FilenameCheckedOut;
            this.Size = fileData.Size;
            this.Hash = fileData.Hash;
            this.FileCreatedOn = fileData.FileCreatedOn;
            this.FileLastWriteOn = fileData.FileLastWriteOn;
            this.FileLastAccessOn = fileData.FileLastAccessOn;
            this.PageCount = fileData.PageCount;
            this.DoubleSided = fileData.DoubleSided;
            this.FirstSheet = fileData.FirstSheet;
            this.ReadOnly = fileData.ReadOnly;
            this.OfflineCopy = fileData.OfflineCopy;
            this.SourceType = fileData.SourceType;
            this.ContainerFileIdFirst = fileData.ContainerFileIdFirst;
            this.ContainerFileIdLast = fileData.ContainerFileIdLast;
        }

        #endregion // Constructors

        #region Properties

        [DataMember]
        public bool ForceUpload
        {
            get;
            set;
        }

        [DataMember]
        public string MimeType
        {
            get
            {
                // DataContractSerializer reads members through their getters, so a null field goes
                // out on the wire as an empty string.
                return this.mimeType != null ? this.mimeType : string.Empty;
            }

            set
            {
                this.mimeType = value;
            }
        }

        [DataMember]
        public string Name
        {
            get
            {
                return this.name != null ? this.name : string.Empty;
            }

            set
            {
                this.name = value;
            }
        }

        [DataMember]
        public string Extension
        {
            get
            {
                return this.extension != null ? this.extension : string.Empty;
            }

            set
            {
                this.extension = value;
            }
        }

        [DataMember]
        public string FilenameSource
        {
            get
            {
                return this.filenameSource != null ? this.filenameSource : string.Empty;
            }

            set
            {
                this.filenameSource = value;
            }
        }

        [DataMember]
        public string FilenameCheckedOut
        {
            get
            {
                return this.filenameCheckedOut != null ? this.filenameCheckedOut : string.Empty;
            }

            set
            {
                this.filenameCheckedOut = value;
            }
        }

        /// <summary>
        /// A long, so sizes above the int range fit.
        /// </summary>
        [DataMember]
        public long Size
        {
            get;
            set;
        }

        [DataMember]
        public string Hash
        {
            get
            {
                return this.hash != null ? this.hash : string.Empty;
            }

            set
            {
                this.hash = value;
            }
        }

        /// <summary>
        /// Nullable, so a missing timestamp stays null rather than becoming
        /// DateTimeOffset.MinValue.
        /// </summary>
        [DataMember]
        public DateTimeOffset? FileCreatedOn
        {
            get;
            set;
        }

        [DataMember]
        public DateTimeOffset? FileLastWriteOn
        {
            get;
            set;
        }

        [DataMember]
        public DateTimeOffset? FileLastAccessOn
        {
            get;
            set;
        }

        [DataMember]
        public int PageCount
        {
            get;
            set;
        }

        [DataMember]
        public bool DoubleSided
        {
            get;
            set;
        }

        [DataMember]
        public int FirstSheet
        {
            get;
            set;
        }

        [DataMember]
        public bool ReadOnly
        {
            get;
            set;
        }

        [DataMember]
        public bool OfflineCopy
        {
            get;
            set;
        }

        [DataMember]
        public string SourceType
        {
            get
            {
                return this.sourceType != null ? this.sourceType : string.Empty;
            }

            set
            {
                this.sourceType = value;
            }
        }

        /// <summary>
        /// ContainerFileIdFirst and ContainerFileIdLast are stored independently; nothing here
        /// orders or checks them.
        /// </summary>
        [DataMember]
        public int ContainerFileIdFirst
        {
            get;
            set;
        }

        [DataMember]
        public int ContainerFileIdLast
        {
            get;
            set;
        }

        #endregion // Properties

        #region Public methodss

        /// <summary>
        /// MemberwiseClone copies each field value directly. Strings are immutable, so sharing them
        /// between original and clone is harmless.
        /// </summary>
        public FileData CreateClone()
        {
            return MemberwiseClone() as FileData;
        }

        #endregion // Public methods

        #region Private fields

        /// <summary>
        /// Backing fields used only by the normalizing string properties; the other properties use
        /// auto-properties.
        /// </summary>
        private string mimeType;
        private string name;
        private string extension;
        private string filenameSource;
        private string filenameCheckedOut;
        private string hash;
        private string sourceType;

        #endregion // Private fields
    }
}
