/*
 * Describes one repository's settings: connection strings, password flags and paths for the
 * repository, the file store and the full-text index, all keyed by the free-text RepositoryType.
 * The unserialized boolean properties at the end decode that string by case-insensitive
 * comparison, one per known type name plus a combined single-project-file check.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;

namespace MELTETIX.Common.Dto
{
    #region LegacyRepositoryDto

    [DataContract]
    public sealed class LegacyRepositoryDto : EntityDto
    {
        /// <summary>
        /// Only EntityType is set, so every string starts null and every flag false, which matters
        /// for RepositoryType because the checks below call Equals on it.
        /// </summary>
        public LegacyRepositoryDto()
        {
            EntityType = EntityType.Repository;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public bool OutOfBandModeControl { get; set; }

        [DataMember]
        public bool OutOfBandMode { get; set; }

        /// <summary>
        /// Type of the repository, values: 
        /// 'SqlCe' = SqlCe database repository,
        /// 'SqLite' = SqLite database repository,
        /// 'SqlServer' = SQLServer database repository,
        /// 'Oracle' = Oracle database repository,
        /// 'MySql' = MySql database repository,
        /// 'SingleProjectFileSqlCe' = SqlCe file database holding just one project,
        /// 'SingleProjectFileSqLite' = SqLite file database holding just one project,
        /// 'Offline' = offline SqlCe repository,
        /// 'OfflineSqLite' = offline SqLite repository
        /// </summary>
        [DataMember]
        public string RepositoryType { get; set; }

        [DataMember]
        public string ConnectionStringRepository { get; set; }

        [DataMember]
        public bool PasswordForRepositoryRequired { get; set; }

        [DataMember]
        public string Phrase1 { get; set; }

        [DataMember]
        public string FileStoreType { get; set; }

        [DataMember]
        public string ConnectionStringFileStore { get; set; }

        [DataMember]
        public bool PasswordForFileStoreRequired { get; set; }

        [DataMember]
        public string Phrase2 { get; set; }

        [DataMember]
        public string FulltextIndexType { get; set; }

        [DataMember]
        public string ConnectionStringFulltextIndex { get; set; }

        [DataMember]
        public string ProjectFilesBasePath { get; set; }

        [DataMember]
        public string FileWorkspacePath { get; set; }

        [DataMember]
        public string FilePoolPath { get; set; }

        /// <summary>
        /// None of these checks carries DataMember, so they are recomputed from RepositoryType, and
        /// a null RepositoryType throws NullReferenceException. The comparison ignores case but not
        /// whitespace: "sqlite" makes SqLite true, while "SqLite " does not.
        /// </summary>
        public bool SqlCe
        {
            get { return RepositoryType.Equals("SqlCe", StringComparison.OrdinalIgnoreCase); }
        }

        public bool SqLite
        {
            get { return RepositoryType.Equals("SqLite", StringComparison.OrdinalIgnoreCase); }
        }

        public bool SqlServer
        {
            get { return RepositoryType.Equals("SqlServer", StringComparison.OrdinalIgnoreCase); }
        }

        public bool Oracle
        {
            get { return RepositoryType.Equals("Oracle", StringComparison.OrdinalIgnoreCase); }
        }

        public bool MySql
        {
            get { return RepositoryType.Equals("MySql", StringComparison.OrdinalIgnoreCase); }
        }

        public bool SingleProjectFileSqlCe
        {
            get { return RepositoryType.Equals("SingleProjectFileSqlCe", StringComparison.OrdinalIgnoreCase); }
        }

        public bool SingleProjectFileSqLite
        {
            get { return RepositoryType.Equals("SingleProjectFileSqLite", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// This is true for either single-project file type, and the offline types are not
        /// included. Because all the literals differ, at most one literal check is true at a time,
        /// though this combined one can be true alongside it.
        /// </summary>
        public bool SingleProjectFile
        {
            get { return SingleProjectFileSqlCe || SingleProjectFileSqLite; }
        }

        /// <summary>
        /// OfflineSqlCe matches the value "Offline", not "OfflineSqlCe", and "OfflineSqLite" does
        /// not set it, because ordinal equality needs the whole string to match.
        /// </summary>
        public bool OfflineSqlCe
        {
            get { return RepositoryType.Equals("Offline", StringComparison.OrdinalIgnoreCase); }
        }

        public bool OfflineSqLite
        {
            get { return RepositoryType.Equals("OfflineSqLite", StringComparison.OrdinalIgnoreCase); }
        }
    }
    #endregion LegacyRepositoryDto
} // Namespace
