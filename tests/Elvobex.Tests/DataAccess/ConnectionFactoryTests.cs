/*
 * Opens real connections through MySqlConnectionFactory and SQLiteConnectionFactory and checks
 * which database or file each one reaches. It also checks that a missing database or folder makes
 * Open throw a DbException. Databases and folders made here get random names and are removed in
 * finally blocks.
 */
using System;
using System.Data.Common;
using System.IO;
using Elvobex.DataAccessLayer;
using Xunit;

namespace Elvobex.Tests.DataAccess
{
    /// <summary>
    /// The data layer's connection factories against the MariaDB server on this machine (the setting
    /// ELVOBEX_MYSQL, by default the server .ci/run starts on 127.0.0.1) and a SQLite file in a temp folder.
    /// An unreachable MariaDB fails these tests.
    /// </summary>
    public class ConnectionFactoryTests
    {
        /// <summary>
        /// The environment variable, when set, replaces the built-in connection string.
        /// DataJobsTests reaches the same server through this property.
        /// </summary>
        internal static string MySqlServer
        {
            get { return Environment.GetEnvironmentVariable("ELVOBEX_MYSQL") ?? "Host=127.0.0.1;Port=3306;User Id=elvobex;Password=elvobex;Unicode=true;Direct=true"; }
        }

        /// <summary>
        /// Runs one statement and returns the first column of its first row. The command is
        /// disposed, but the connection stays open for the caller.
        /// </summary>
        private static object Scalar(DbConnection connection, string sql)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        [Fact]
        public void MySqlFactoryJoinsADatabaseNameToTheDefaultConnection()
        {
            // Eight hex digits from a new guid keep separate runs from sharing a database name.
            string database = "elvobex_test_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var factory = new MySqlConnectionFactory(null, null, MySqlServer);
            // A null name gives a connection to the server with no database selected, which is
            // enough for CREATE DATABASE.
            using (DbConnection server = factory.CreateConnection(null))
            {
                server.Open();
                Scalar(server, "CREATE DATABASE " + database);
            }
            try
            {
                using (DbConnection connection = factory.CreateConnection(database))
                {
                    connection.Open();
                    // SELECT DATABASE() names the current database, which shows the factory joined
                    // the name into the connection.
                    Assert.Equal(database, Scalar(connection, "SELECT DATABASE()"));
                }
            }
            finally
            {
                // Dropping runs in finally on its own server connection, so the database is
                // removed even when the assert fails.
                using (DbConnection server = factory.CreateConnection(null))
                {
                    server.Open();
                    Scalar(server, "DROP DATABASE " + database);
                }
            }
        }

        [Fact]
        public void MySqlFactoryConnectionToAMissingDatabaseFails()
        {
            var factory = new MySqlConnectionFactory(null, null, MySqlServer);
            using (DbConnection connection = factory.CreateConnection("elvobex_missing_database"))
            {
                DbException error = Assert.ThrowsAny<DbException>(() => connection.Open());
                // The assert matches the server's error text for an unknown database.
                Assert.Contains("Unknown database", error.Message);
            }
        }

        [Fact]
        public void SQLiteFactoryResolvesAFileNameAgainstTheBasePath()
        {
            string folder = Path.Combine(Path.GetTempPath(), "elvobex-sqlite-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The second argument is the base path that a bare file name is resolved against.
                var factory = new SQLiteConnectionFactory(null, folder, null);
                using (DbConnection connection = factory.CreateConnection("repository.db"))
                {
                    connection.Open();
                    // Creating a table makes sure the file is written before the existence check
                    // below.
                    Scalar(connection, "CREATE TABLE NFProject (Id TEXT PRIMARY KEY)");
                }
                Assert.True(File.Exists(Path.Combine(folder, "repository.db")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SQLiteFactoryConnectionInAMissingFolderFails()
        {
            // The base path points at a folder that was never created, so the file cannot be
            // opened there.
            var factory = new SQLiteConnectionFactory(null, Path.Combine(Path.GetTempPath(), "elvobex-missing-" + Guid.NewGuid().ToString("N")), null);
            using (DbConnection connection = factory.CreateConnection("repository.db"))
            {
                Assert.ThrowsAny<DbException>(() => connection.Open());
            }
        }
    }
}
