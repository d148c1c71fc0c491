/*
 * Holds a stored file's metadata: name, extension, MIME type, source and checked-out file names,
 * size, hash, file times, page layout, flags and a container file id range. Every string property
 * reads back as an empty string when its field is null, so callers never receive null from them,
 * though the fields themselves can hold null. Copies come from the copy constructor, which goes
 * property by property, or CreateClone, which copies fields directly. Both give independent
 * objects because every member is a value type or a string.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.ValueObjects
{
    [DataContract]
    public sealed class FileData : ValueObject<FileData>
    {
        /// <summary>
        /// Only the string properties have backing fields, so their getters can turn null into an
        /// empty string.
        /// </summary>
        private string extension;

        private string filenameCheckedOut;

        private string filenameSource;

        private string hash;

        private string mimeType;

        private string name;

        private string sourceType;

        /// <summary>
        /// All strings start null and read back empty; numbers and flags keep their defaults.
        /// </summary>
        public FileData()
        {
        }

        /// <summary>
        /// Every value goes through its property; null strings are stored as null and only read
        /// back as empty.
        /// </summary>
        public FileData(bool forceUpload,
            string mimeType,
            string name,
            string extension,
            string filenameSource,
            string filenameCheckedOut,
            long size,
            string hash,
            DateTimeOffset? fileCreatedOn,
            DateTimeOffset? fileLastWriteOn,
            DateTimeOffset? fileLastAccessOn,
            int pageCount,
            bool doubleSided,
            int firstSheet,
            bool readOnly,
            bool offlineCopy,
            string sourceType,
            int containerFileIdFirst,
            int containerFileIdLast)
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
        /// Reads through the source's getters, so null strings in fileData arrive here as empty
        /// strings rather than null; fileData itself must not be null.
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

        [DataMember]
        public int ContainerFileIdFirst { get; set; }

        [DataMember]
        public int ContainerFileIdLast { get; set; }

        [DataMember]
        public bool DoubleSided { get; set; }

        [DataMember]
        public string Extension
        {
            get => this.extension ?? string.Empty;
            set => this.extension = value;
        }

        [DataMember]
        public DateTimeOffset? FileCreatedOn { get; set; }

        [DataMember]
        public DateTimeOffset? FileLastAccessOn { get; set; }

        [DataMember]
        public DateTimeOffset? FileLastWriteOn { get; set; }

        [DataMember]
        public string FilenameCheckedOut
        {
            get => this.filenameCheckedOut ?? string.Empty;
            set => this.filenameCheckedOut = value;
        }

        [DataMember]
        public string FilenameSource
        {
            get => this.filenameSource ?? string.Empty;
            set => this.filenameSource = value;
        }

        [DataMember]
        public int FirstSheet { get; set; }

        [DataMember]
        public bool ForceUpload { get; set; }

        [DataMember]
        public string Hash
        {
            get => this.hash ?? string.Empty;
            set => this.hash = value;
        }

        [DataMember]
        public string MimeType
        {
            get => this.mimeType ?? string.Empty;
            set => this.mimeType = value;
        }

        [DataMember]
        public string Name
        {
            get => this.name ?? string.Empty;
            set => this.name = value;
        }

        [DataMember]
        public bool OfflineCopy { get; set; }

        [DataMember]
        public int PageCount { get; set; }

        [DataMember]
        public bool ReadOnly { get; set; }

        [DataMember]
        public long Size { get; set; }

        [DataMember]
        public string SourceType
        {
            get => this.sourceType ?? string.Empty;
            set => this.sourceType = value;
        }

        /// <summary>
        /// Copies the raw fields, so a null backing field stays null in the clone, whereas the copy
        /// constructor stores empty strings; both read the same through the getters.
        /// </summary>
        public FileData CreateClone()
        {
            return this.MemberwiseClone() as FileData;
        }
    }
}
