/*
 * Describes one file as a serializable value object tied to a file model: names and paths,
 * extension, MIME type, hash, size, three timestamps, page values, container ids and flags. Most
 * setters follow one pattern: compare with the stored value, and only on a difference raise the
 * before-change notification, store, and raise the change notification. Name and Extension ignore
 * null and compare without regard to case. The three timestamps and Size raise only the change
 * notification. CopyFrom copies every data property through these setters, so the same rules
 * decide what a copy overwrites and announces.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Elvobex.Client.Core.Models
{
    [DataContract(IsReference = true)]
    public class FileDataModel : ValueObjectModel, IDisposable
    {
        #region Fields
        // Internal data storage
        private int _ContainerFileIdFirst;
        /// <summary>
        /// Numeric and flag fields start at their type defaults (0 or false) and the timestamps at
        /// null; string fields start empty but can be null after deserialization, which the string
        /// accessors repair on read.
        /// </summary>
        private int _ContainerFileIdLast;
        private bool _DoubleSided;
        private string _Extension = "";
        private string _FilenameCheckedOut = "";
        private string _FilenameSource = "";
        private DateTime? _FileCreatedOn;
        private DateTime? _FileLastAccessOn;
        private DateTime? _FileLastWriteOn;
        private int _FirstSheet;
        private bool _ForceUpload;
        private string _Hash = "";
        private string _MimeType = "";
        private string _Name = "";
        private bool _OfflineCopy;
        private int _PageCount;
        private bool _ReadOnly;
        private long _Size;
        private string _SourceType = "";
        private bool _Disposed;

        #endregion

        #region Constructor
        public FileDataModel() : base(null, string.Empty)
        {
        }
        public FileDataModel(FileModel fileModel, string propertyName) : base(fileModel, propertyName)
        {
        }
        /// <summary>
        /// Runs only when Dispose was not called, since Dispose suppresses finalization; it passes
        /// false.
        /// </summary>
        ~FileDataModel()
        {
            Dispose(false);
        }
        #endregion

        #region Properties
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
        [DataMember]
        public string Extension
        {
            get
            {
                // The getter writes an empty string back when the field is null, so a read repairs
                // state left by deserialization.
                if (_Extension == null) _Extension = "";
                return _Extension;
            }
            set
            {
                // Repairing the field first keeps the case-insensitive Equals below from comparing
                // against null.
                if (null == _Extension) _Extension = "";
                // Null assignments are ignored; the comparison ignores case and the stored value
                // is lower-cased with the current culture: with "pdf" stored, "PDF" changes
                // nothing, while "Docx" raises both notifications and stores "docx".
                if (null != value && !value.Equals(_Extension, StringComparison.OrdinalIgnoreCase))
                {
                    NotifyBeforePropertyChanged("Extension");
                    _Extension = value.ToLower();
                    NotifyPropertyChanged("Extension");
                }
            }
        }

        [DataMember]
        public DateTime? FileCreatedOn
        {
            get => _FileCreatedOn;
            set
            {
                // Nullable comparison: null equals null, and null differs from any date; only
                // PropertyChanged is raised, with no before-change notification, as for the other
                // two timestamps and Size.
                if (value != _FileCreatedOn)
                {
                    _FileCreatedOn = value;
                    NotifyPropertyChanged("FileCreatedOn");
                }
            }
        }

        [DataMember]
        public DateTime? FileLastAccessOn
        {
            get => _FileLastAccessOn;
            set
            {
                if (value != _FileLastAccessOn)
                {
                    _FileLastAccessOn = value;
                    NotifyPropertyChanged("FileLastAccessOn");
                }
            }
        }

        [DataMember]
        public DateTime? FileLastWriteOn
        {
            get => _FileLastWriteOn;
            set
            {
                if (value != _FileLastWriteOn)
                {
                    _FileLastWriteOn = value;
                    NotifyPropertyChanged("FileLastWriteOn");
                }
            }
        }

        [DataMember]
        public string FilenameCheckedOut
        {
            get
            {
                if (_FilenameCheckedOut == null) _FilenameCheckedOut = "";
                return _FilenameCheckedOut;
            }
            set
            {
                // With the field repaired, a null value no longer equals it, so assigning null to
                // an empty name counts as a change, raises both notifications and stores null,
                // which the next read turns back into empty; the other plain string setters behave
                // the same.
                if (null == _FilenameCheckedOut) _FilenameCheckedOut = "";
                if (value != _FilenameCheckedOut)
                {
                    NotifyBeforePropertyChanged("FilenameCheckedOut");
                    _FilenameCheckedOut = value;
                    NotifyPropertyChanged("FilenameCheckedOut");
                }
            }
        }
        [DataMember]
        public string FilenameSource
        {
            get
            {
                if (_FilenameSource == null) _FilenameSource = "";
                return _FilenameSource;
            }
            set
            {
                if (null == _FilenameSource) _FilenameSource = "";
                if (value != _FilenameSource)
                {
                    NotifyBeforePropertyChanged("FilenameSource");
                    _FilenameSource = value;
                    NotifyPropertyChanged("FilenameSource");
                }
            }
        }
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
        [DataMember]
        public bool ForceUpload
        {
            get { return _ForceUpload; }
            set
            {
                if (value != _ForceUpload)
                {
                    NotifyBeforePropertyChanged("ForceUpload");
                    _ForceUpload = value;
                    NotifyPropertyChanged("ForceUpload");
                }
            }
        }
        [DataMember]
        public string Hash
        {
            get
            {
                if (_Hash == null) _Hash = "";
                return _Hash;
            }
            set
            {
                if (null == _Hash) _Hash = "";
                if (value != _Hash)
                {
                    NotifyBeforePropertyChanged("Hash");
                    _Hash = value;
                    NotifyPropertyChanged("Hash");
                }
            }
        }
        [DataMember]
        public string MimeType
        {
            get
            {
                if (_MimeType == null) _MimeType = "";
                return _MimeType;
            }
            set
            {
                if (null == _MimeType) _MimeType = "";
                if (value != _MimeType)
                {
                    NotifyBeforePropertyChanged("MimeType");
                    _MimeType = value;
                    NotifyPropertyChanged("MimeType");
                }
            }
        }
        [DataMember]
        public string Name
        {
            get
            {
                if (_Name == null) _Name = "";
                return _Name;
            }
            set
            {
                if (null == _Name) _Name = "";
                // Unlike Extension, the name is stored as given: with "Report.pdf" stored,
                // assigning "report.PDF" counts as no change and the old casing stays.
                if (null != value && !value.Equals(_Name, StringComparison.OrdinalIgnoreCase))
                {
                    NotifyBeforePropertyChanged("Name");
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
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
        [DataMember]
        public long Size
        {
            get { return _Size; }
            set
            {
                if (value != _Size)
                {
                    _Size = value;
                    NotifyPropertyChanged("Size");
                }
            }
        }
        [DataMember]
        public string SourceType
        {
            get
            {
                if (_SourceType == null) _SourceType = "";
                return _SourceType;
            }
            set
            {
                if (null == _SourceType) _SourceType = "";
                if (value != _SourceType)
                {
                    NotifyBeforePropertyChanged("SourceType");
                    _SourceType = value;
                    NotifyPropertyChanged("SourceType");
                }
            }
        }
        #endregion

        #region Methods
        public override void CopyFrom(ValueObjectModel other)
        {
            base.CopyFrom(other);

            // For null or a model of another type only the base copy runs.
            if (other is FileDataModel)
            {
                var fileDataModel = other as FileDataModel;
                // Each value passes through its setter, so a source Name or Extension that differs
                // only by case leaves the current one in place; source string getters never return
                // null, so no null is copied.
                ForceUpload = fileDataModel.ForceUpload;
                MimeType = fileDataModel.MimeType;
                Name = fileDataModel.Name;
                Extension = fileDataModel.Extension;
                FilenameSource = fileDataModel.FilenameSource;
                FilenameCheckedOut = fileDataModel.FilenameCheckedOut;
                Hash = fileDataModel.Hash;
                Size = fileDataModel.Size;
                FileCreatedOn = fileDataModel.FileCreatedOn;
                FileLastWriteOn = fileDataModel.FileLastWriteOn;
                FileLastAccessOn = fileDataModel.FileLastAccessOn;
                PageCount = fileDataModel.PageCount;
                DoubleSided = fileDataModel.DoubleSided;
                FirstSheet = fileDataModel.FirstSheet;
                ReadOnly = fileDataModel.ReadOnly;
                OfflineCopy = fileDataModel.OfflineCopy;
                SourceType = fileDataModel.SourceType;
                ContainerFileIdFirst = fileDataModel.ContainerFileIdFirst;
                ContainerFileIdLast = fileDataModel.ContainerFileIdLast;
            }
        }

        public FileDataModel CreateClone()
        {
            // Shallow copy of every field, base-class fields included, made without setters, so no
            // notifications are raised.
            return this.MemberwiseClone() as FileDataModel;
        }
        #endregion

        #region Cleanup
        /// <summary>
        /// Cleanup Interface implementation 
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The guarded block is empty, so either disposal path only marks the instance as disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_Disposed)
            {

            }

            _Disposed = true;
        }
        #endregion
    }
}
