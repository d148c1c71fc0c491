/*
 * Holds the configuration of one repository as a serializable entity. It has flags for its mode of
 * operation, and for each of the event, query, document and search-index stores a store type with
 * its connection settings. File-system paths complete it. It has no behaviour beyond the defaults
 * set in its constructor.
 */
namespace MELTETIX.Common.Dto
{
    using System.Runtime.Serialization;

    using MELTETIX.Common.Infrastructure;

    [DataContract]
    public sealed class RepositoryDto : EntityDto
    {
        /// <summary>
        /// Enabled, ConfigIsPublic, IsEditable and CompleteHistoryInEventStore start true,
        /// CompleteHistoryForAnnotationsInEventStore starts false, and
        /// EventStoreSnapshotGranularity starts at 20. Every other flag is false, every string is
        /// null and each store type holds its enum default. These defaults only apply to instances
        /// built in code, because DataContractSerializer does not call the constructor when
        /// deserializing.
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

        #region Public Properties

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public bool SingleProject { get; set; }

        [DataMember]
        public bool Offline { get; set; }

        [DataMember]
        public bool OutOfBandModeControl { get; set; }

        [DataMember]
        public bool OutOfBandMode { get; set; }

        [DataMember]
        public bool ConfigIsPublic { get; set; }

        [DataMember]
        public bool IsEditable { get; set; }

        [DataMember]
        public int EventStoreSnapshotGranularity { get; set; }

        [DataMember]
        public bool CompleteHistoryInEventStore { get; set; }

        [DataMember]
        public bool CompleteHistoryForAnnotationsInEventStore { get; set; }

        [DataMember]
        public DataStoreType EventStoreType { get; set; }

        [DataMember]
        public string EventStoreConnectionString { get; set; }

        [DataMember]
        public string EventStoreDatabase { get; set; }

        [DataMember]
        public DataStoreType QueryStoreType { get; set; }

        [DataMember]
        public string QueryStoreConnectionString { get; set; }

        [DataMember]
        public string QueryStoreDatabase { get; set; }

        [DataMember]
        public DocumentStoreType DocumentStoreType { get; set; }

        [DataMember]
        public string DocumentStoreConnectionString { get; set; }

        [DataMember]
        public string DocumentStoreUploadPath { get; set; }

        [DataMember]
        public SearchIndexStoreType SearchIndexStoreType { get; set; }

        /// <summary>
        /// The member name is part of the data contract, so renaming it changes the serialized
        /// name.
        /// </summary>
        [DataMember]
        public string SeachIndexStoreConnectionString { get; set; }

        [DataMember]
        public bool PasswordForEventStoreRequired { get; set; }

        [DataMember]
        public string Phrase1 { get; set; }

        [DataMember]
        public bool PasswordForQueryStoreRequired { get; set; }

        [DataMember]
        public string Phrase2 { get; set; }

        [DataMember]
        public bool PasswordForFileStoreRequired { get; set; }

        [DataMember]
        public string Phrase3 { get; set; }

        [DataMember]
        public string ProjectFilesBasePath { get; set; }

        [DataMember]
        public string FileWorkspacePath { get; set; }

        [DataMember]
        public string FilePoolPath { get; set; }

        [DataMember]
        public string UploadPath { get; set; }

        [DataMember]
        public string DownloadPath { get; set; }

        #endregion Public Properties
    }
}
