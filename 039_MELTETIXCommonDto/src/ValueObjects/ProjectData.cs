/*
 * Holds project-level settings as a sealed value object: whether files live in the filesystem, a
 * workspace path, an annotation mode, a tag definition source and an out-of-band flag. Both
 * strings use backing fields whose getters return string.Empty for null. The parameterless
 * constructor also stores empty strings in those fields directly. There are three constructors,
 * one of them a copy constructor, and CreateClone makes a shallow copy.
 */
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools;

namespace MELTETIX.Common.Dto.ValueObjects
{
    [DataContract]
    public sealed class ProjectData : ValueObject<ProjectData>
    {
        #region Constructors

        /// <summary>
        /// Stores "" rather than null, so the fields are non-null even before the getters would
        /// normalize them.
        /// </summary>
        public ProjectData()
        {
            this.FileWorkspacePath = string.Empty;
            this.TagDefinitionsSource = string.Empty;
        }

        /// <summary>
        /// Stores arguments as given, so passing null leaves a null field that still reads back as
        /// empty.
        /// </summary>
        public ProjectData(bool filesInFilesystem, string fileWorkspacePath, int fileAnnotationMode, string tagDefinitionsSource, bool outOfBandMode)
        {
            this.FilesInFilesystem = filesInFilesystem;
            this.FileWorkspacePath = fileWorkspacePath;
            this.FileAnnotationMode = fileAnnotationMode;
            this.TagDefinitionsSource = tagDefinitionsSource;
            this.OutOfBandMode = outOfBandMode;
        }

        /// <summary>
        /// Throws NullReferenceException for a null argument; strings are copied through the
        /// getters, so they arrive non-null.
        /// </summary>
        public ProjectData(ProjectData projectData)
        {
            this.FilesInFilesystem = projectData.FilesInFilesystem;
            this.FileWorkspacePath = projectData.FileWorkspacePath;
            this.FileAnnotationMode = projectData.FileAnnotationMode;
            this.TagDefinitionsSource = projectData.TagDefinitionsSource;
            this.OutOfBandMode = projectData.OutOfBandMode;
        }
        
        #endregion // Constructors

        #region Properties

        [DataMember]
        public bool FilesInFilesystem
        {
            get;
            set;
        }

        [DataMember]
        public string FileWorkspacePath
        {
            get
            {
                return this.fileWorkspacePath != null ? this.fileWorkspacePath : string.Empty;
            }

            set
            {
                this.fileWorkspacePath = value;
            }
        }

        /// <summary>
        /// A plain int; this class does not limit which values are allowed.
        /// </summary>
        [DataMember]
        public int FileAnnotationMode
        {
            get;
            set;
        }

        [DataMember]
        public string TagDefinitionsSource
        {
            get
            {
                return this.tagDefinitionsSource != null ? this.tagDefinitionsSource : string.Empty;
            }

            set
            {
                this.tagDefinitionsSource = value;
            }
        }

        [DataMember]
        public bool OutOfBandMode
        {
            get;
            set;
        }

        #endregion // Properties

        #region Public methodss

        /// <summary>
        /// A shallow copy is enough here because every field is a value type or an immutable
        /// string.
        /// </summary>
        public ProjectData CreateClone()
        {
            return MemberwiseClone() as ProjectData;
        }

        #endregion // Public methods

        #region Private fields

        private string fileWorkspacePath;
        private string tagDefinitionsSource;

        #endregion // Private fields
    }
}
