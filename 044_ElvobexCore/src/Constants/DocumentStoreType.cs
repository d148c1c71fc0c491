namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents the type of backside document store to be used by the service or actor.
    /// </summary>
    public enum DocumentStoreType
    {
        /// <summary>
        /// A store where files are NOT persisted, but stored in memory (plug-in specific!).
        /// </summary>
        InMemory = 0,

        /// <summary>
        /// A store where files ARE persisted as attachments on the filesystem.
        /// </summary>
        Filesystem = 1,

        /// <summary>
        /// The Elvobex Project Repository store with copies of files persisted via CIFS.
        /// </summary>
        Elvobex = 2,

        /// <summary>
        /// Microsoft SQL Server with FILESTREAM feature activated for searchIndexStore on the SQL engine.
        /// </summary>
        MsSqlFilestream = 3,

        /// <summary>
        /// MongoDb GridFs solution.
        /// </summary>
        MongoDbGridFs = 4,

        /// <summary>
        /// OASIS Content Management Interoperability Services (CMIS) backend.
        /// </summary>
        Cmis = 10
    }
}
