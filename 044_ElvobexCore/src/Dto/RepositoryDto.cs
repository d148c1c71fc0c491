/*
 * Holds a repository's settings as a serializable entity: store types and connection strings for
 * the event, query, document and search-index stores, file paths, password requirements and mode
 * flags. The class has no behaviour beyond the defaults set in its constructor.
 */
using System;

using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.Dto
{
    /// <summary>
    /// No DataMember gives a Name or Order, so DataContractSerializer writes each member under its
    /// property name, in alphabetical order after the base class members. Renaming a property
    /// therefore changes the serialized form and stops earlier data from filling it.
    /// </summary>
    [DataContract()]
    public sealed class RepositoryDto : EntityDto
    {
        /// <summary>
        /// Only these six members get explicit defaults: the repository starts enabled, public and
        /// editable, with a snapshot granularity of 20 and complete event history except for
        /// annotations. Every other bool starts false, every string null and each store type at its
        /// enum's zero value.
        /// </summary>
        public RepositoryDto()
        {
            this.EntityType = EntityType.Repository;
            this.Enabled = true;
            this.ConfigIsPublic = true;
            this.IsEditable = true;
            this.EventStoreSnapshotGranularity = 20;
            this.CompleteHistoryInEventStore = true;
            this.CompleteHistoryForAnnotationsInEventStore = false;
        }

        [DataMember()]
        public bool CompleteHistoryForAnnotationsInEventStore { get; set; }

        [DataMember()]
        public bool CompleteHistoryInEventStore { get; set; }

        [DataMember()]
        public bool ConfigIsPublic { get; set; }
        [DataMember()]
        public string DocumentStoreConnectionString { get; set; }

        [DataMember()]
        public DocumentStoreType DocumentStoreType { get; set; }
        [DataMember()]
        public string DocumentStoreUploadPath { get; set; }

        [DataMember()]
        public string DownloadPath { get; set; }
        [DataMember()]
        public bool Enabled { get; set; }

        [DataMember()]
        public string EventStoreConnectionString { get; set; }

        [DataMember()]
        public string EventStoreDatabase { get; set; }

        /// <summary>
        /// No range check is made, so zero or negative values are stored as given.
        /// </summary>
        [DataMember()]
        public Int32 EventStoreSnapshotGranularity { get; set; }

        [DataMember()]
        public DataStoreType EventStoreType { get; set; }

        [DataMember()]
        public string FilePoolPath { get; set; }

        [DataMember()]
        public string FileWorkspacePath { get; set; }

        [DataMember()]
        public bool IsEditable { get; set; }

        [DataMember()]
        public string Name { get; set; }

        [DataMember()]
        public bool Offline { get; set; }

        [DataMember()]
        public bool OutOfBandMode { get; set; }

        [DataMember()]
        public bool OutOfBandModeControl { get; set; }

        [DataMember()]
        public bool PasswordForEventStoreRequired { get; set; }

        [DataMember()]
        public bool PasswordForFileStoreRequired { get; set; }

        [DataMember()]
        public bool PasswordForQueryStoreRequired { get; set; }

        [DataMember()]
        public string Phrase1 { get; set; }

        [DataMember()]
        public string Phrase2 { get; set; }

        [DataMember()]
        public string Phrase3 { get; set; }

        [DataMember()]
        public string ProjectFilesBasePath { get; set; }

        [DataMember()]
        public string QueryStoreConnectionString { get; set; }
        [DataMember()]
        public string QueryStoreDatabase { get; set; }

        [DataMember()]
        public DataStoreType QueryStoreType { get; set; }

        [DataMember()]
        public string SeachIndexStoreConnectionString { get; set; }

        [DataMember()]
        public SearchIndexStoreType SearchIndexStoreType { get; set; }

        [DataMember()]
        public bool SingleProject { get; set; }

        [DataMember()]
        public string UploadPath { get; set; }
    }
}
