namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents the type of database to use by the sepcified service component.
    /// </summary>
    public enum DataStoreType
    {
        /// <summary>
        /// In memory database.
        /// </summary>
        InMemory = 0,

        /// <summary>
        /// File (json text) based database.
        /// </summary>
        FileJson = 1,

        /// <summary>
        /// File (mongodb compatible bson) based database.
        /// </summary>
        FileBson = 2,

        /// <summary>
        /// SQL Lite based database.
        /// </summary>
        SqLite = 10,

        /// <summary>
        /// MS SQL 2014 (or higher) based database.
        /// </summary>
        MsSql = 11,

        /// <summary>
        /// MySql 5.5 (or higher) based database with a MS compatible API.
        /// </summary>
        MySql = 12,

        /// <summary>
        /// Oracle 12 (or higher) based databse with a MS compatible API.
        /// </summary>
        Oracle = 13,

        /// <summary>
        /// MongoDB based database.
        /// </summary>
        MongoDb = 20,

        /// <summary>
        /// SqLite database with a single project in the database
        /// </summary>
        SqLiteSingleProject = 30,
    }
}
