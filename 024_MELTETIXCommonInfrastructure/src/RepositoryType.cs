/*
 * String identifiers for the kinds of repository and storage back end.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct RepositoryType
    {
        public const string SqlCe = "SqlCe";
        /// <summary>
        /// Single-project-file and offline variants have their own identifiers, so "SqLite",
        /// "SingleProjectFileSqLite" and "OfflineSqLite" are three distinct values.
        /// </summary>
        public const string SingleProjectFileSqlCe = "SingleProjectFileSqlCe";
        public const string SqLite = "SqLite";
        public const string SingleProjectFileSqLite = "SingleProjectFileSqLite";
        public const string SqlServer = "SqlServer";
        public const string MySql = "MySql";
        public const string Oracle = "Oracle";
        public const string MongoDb = "MongoDb";
        public const string Offline = "Offline";
        public const string OfflineSqLite = "OfflineSqLite";
        public const string Favorites = "Favorites";
    }
}
