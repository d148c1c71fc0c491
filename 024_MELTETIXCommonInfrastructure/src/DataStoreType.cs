/*
 * Data store back ends: in-memory and file formats below 10, relational databases at 10 to 13,
 * MongoDB at 20 and single-project SQLite at 30.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum DataStoreType
    {
        InMemory = 0,
        FileJson = 1,
        FileBson = 2,
        SqLite = 10,
        MsSql = 11,
        MySql = 12,
        Oracle = 13,
        MongoDb = 20,

        SqLiteSingleProject = 30,

    }
}
