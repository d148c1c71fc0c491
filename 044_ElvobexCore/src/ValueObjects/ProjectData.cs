/*
 * Holds project-level settings: whether files are kept in the filesystem, a workspace path, an
 * annotation mode number, a tag definitions source and an out-of-band flag. The two string
 * properties turn a null field into an empty string on read. Copies come from the copy constructor
 * or the shallow CreateClone, which is enough because every member is a value type or a string.
 */
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.ValueObjects
{
    [DataContract]
    public sealed class ProjectData : ValueObject<ProjectData>
    {
        private string fileWorkspacePath;

        private string tagDefinitionsSource;

        /// <summary>
        /// Sets both strings to empty explicitly, although the getters would already report them as
        /// empty.
        /// </summary>
        public ProjectData()
        {
            this.FileWorkspacePath = string.Empty;
            this.TagDefinitionsSource = string.Empty;
        }

        public ProjectData(bool filesInFilesystem,
            string fileWorkspacePath,
            int fileAnnotationMode,
            string tagDefinitionsSource,
            bool outOfBandMode)
        {
            this.FilesInFilesystem = filesInFilesystem;
            this.FileWorkspacePath = fileWorkspacePath;
            this.FileAnnotationMode = fileAnnotationMode;
            this.TagDefinitionsSource = tagDefinitionsSource;
            this.OutOfBandMode = outOfBandMode;
        }

        /// <summary>
        /// Reads through the getters, so null strings in the source arrive as empty strings;
        /// projectData must not be null.
        /// </summary>
        public ProjectData(ProjectData projectData)
        {
            this.FilesInFilesystem = projectData.FilesInFilesystem;
            this.FileWorkspacePath = projectData.FileWorkspacePath;
            this.FileAnnotationMode = projectData.FileAnnotationMode;
            this.TagDefinitionsSource = projectData.TagDefinitionsSource;
            this.OutOfBandMode = projectData.OutOfBandMode;
        }

        [DataMember]
        public int FileAnnotationMode { get; set; }

        [DataMember]
        public bool FilesInFilesystem { get; set; }

        [DataMember]
        public string FileWorkspacePath
        {
            get => this.fileWorkspacePath ?? string.Empty;
            set => this.fileWorkspacePath = value;
        }

        [DataMember]
        public bool OutOfBandMode { get; set; }

        [DataMember]
        public string TagDefinitionsSource
        {
            get => this.tagDefinitionsSource ?? string.Empty;
            set => this.tagDefinitionsSource = value;
        }

        /// <summary>
        /// Keeps null backing fields null, unlike the copy constructor; the getters hide the
        /// difference.
        /// </summary>
        public ProjectData CreateClone()
        {
            return this.MemberwiseClone() as ProjectData;
        }
    }
}
