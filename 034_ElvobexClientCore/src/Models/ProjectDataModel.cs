/*
 * Carries project-level settings as a serializable value object tied to a project model. These are
 * a flag for files in the file system, a workspace path, an integer annotation mode, a tag
 * definitions source string and an out-of-band flag. Each setter raises the before-change
 * notification, stores the value and raises the change notification, but only when the new value
 * differs from the stored one. CopyFrom transfers all five settings through the setters, and
 * CreateClone returns a shallow copy without notifications.
 */
using System;
using System.Runtime.Serialization;

namespace Elvobex.Client.Core.Models
{
    [DataContract(IsReference = true)]
    public class ProjectDataModel : ValueObjectModel, IDisposable
    {
        #region Fields
        // Internal data storage
        private bool _Disposed = false;
        /// <summary>
        /// The setter accepts any int here, negatives included, with no range check.
        /// </summary>
        private int _FileAnnotationMode;
        private bool _FilesInFilesystem;
        private string _FileWorkspacePath = "";
        private bool _OutOfBandMode;
        private string _TagDefinitionsSource = "";

        #endregion

        #region Constructor
        public ProjectDataModel() : base(null, string.Empty)
        {
        }
        public ProjectDataModel(ProjectModel projectModel, string propertyName) : base(projectModel, propertyName)
        {
        }
        ~ProjectDataModel()
        {
            Dispose(false);
        }
        #endregion

        #region Properties
        [DataMember]
        public int FileAnnotationMode
        {
            get { return _FileAnnotationMode; }
            set
            {
                if (value != _FileAnnotationMode)
                {
                    NotifyBeforePropertyChanged("FileAnnotationMode");
                    _FileAnnotationMode = value;
                    NotifyPropertyChanged("FileAnnotationMode");
                }
            }
        }
        [DataMember]
        public bool FilesInFilesystem
        {
            get { return _FilesInFilesystem; }
            set
            {
                if (value != _FilesInFilesystem)
                {
                    NotifyBeforePropertyChanged("FilesInFilesystem");
                    _FilesInFilesystem = value;
                    NotifyPropertyChanged("FilesInFilesystem");
                }
            }
        }
        [DataMember]
        public string FileWorkspacePath
        {
            get
            {
                // Reading a null field, which deserialization can leave behind, stores and returns
                // an empty string.
                if (_FileWorkspacePath == null) _FileWorkspacePath = "";
                return _FileWorkspacePath;
            }
            set
            {
                // After this repair, assigning null while the path is empty counts as a change:
                // both notifications are raised and null is stored until the next read resets it
                // to empty.
                if (null == _FileWorkspacePath) _FileWorkspacePath = "";
                if (value != _FileWorkspacePath)
                {
                    NotifyBeforePropertyChanged("FileWorkspacePath");
                    _FileWorkspacePath = value;
                    NotifyPropertyChanged("FileWorkspacePath");
                }
            }
        }
        [DataMember]
        public bool OutOfBandMode
        {
            get { return _OutOfBandMode; }
            set
            {
                if (value != _OutOfBandMode)
                {
                    NotifyBeforePropertyChanged("OutOfBandMode");
                    _OutOfBandMode = value;
                    NotifyPropertyChanged("OutOfBandMode");
                }
            }
        }
        [DataMember]
        public string TagDefinitionsSource
        {
            get
            {
                if (_TagDefinitionsSource == null) _TagDefinitionsSource = "";
                return _TagDefinitionsSource;
            }
            set
            {
                if (null == _TagDefinitionsSource) _TagDefinitionsSource = "";
                if (value != _TagDefinitionsSource)
                {
                    NotifyBeforePropertyChanged("TagDefinitionsSource");
                    _TagDefinitionsSource = value;
                    NotifyPropertyChanged("TagDefinitionsSource");
                }
            }
        }
        #endregion
        #region Methods
        public override void CopyFrom(ValueObjectModel other)
        {
            base.CopyFrom(other);

            // For null or a model of another type only the base copy runs.
            if (other is ProjectDataModel)
            {
                var projectDataModel = other as ProjectDataModel;
                // Copying through the setters means a listener sees one before and after pair per
                // setting that actually differs, in the order of these lines.
                FilesInFilesystem = projectDataModel.FilesInFilesystem;
                FileWorkspacePath = projectDataModel.FileWorkspacePath;
                FileAnnotationMode = projectDataModel.FileAnnotationMode;
                TagDefinitionsSource = projectDataModel.TagDefinitionsSource;
                OutOfBandMode = projectDataModel.OutOfBandMode;
            }
        }

        public ProjectDataModel CreateClone()
        {
            // MemberwiseClone copies the fields directly, so no setter runs and no notification is
            // raised for the clone.
            return this.MemberwiseClone() as ProjectDataModel;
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
        /// The guarded block is empty, so disposing only sets the flag, whichever path calls it.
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
