/*
 * Storage back ends for documents; InMemory is the default 0.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum DocumentStoreType
    {
        InMemory = 0,
        Filesystem = 1,
        Elvobex = 2,
        MsSqlFilestream = 3,
        MongoDbGridFs = 4,
        Cmis = 10
    }
}
