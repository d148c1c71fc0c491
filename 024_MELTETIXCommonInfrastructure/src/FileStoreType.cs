/*
 * Storage back-end keys. FileSystem also appears, with the same text, in FileSourceType.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct FileStoreType
    {
        public const string FileSystem = "FileSystem";
        public const string SqlCe = "SqlCe";
        public const string FileSystemStore = "FileSystemStore";
        public const string SqlServer = "SqlServer";
    }
}
