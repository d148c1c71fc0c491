/*
 * Each test instance gets a database name and a folder made from fresh GUIDs, so tests never share
 * a store. Repository builds the NFRepository for the given type and keeps it in the field;
 * Created makes the folder, initialises a service on that repository and asserts it succeeded.
 * xUnit calls Dispose after every test, which drops the database and deletes the folder whether or
 * not they were ever made.
 */
using System;
using System.Data.Common;
using System.IO;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Xunit;

namespace Elvobex.Tests.DataAccess
{
    /// <summary>
    /// A repository of a test's own: a database of its own on the MariaDB server on this machine (ELVOBEX_MYSQL)
    /// or a SQLite file in a temp folder, both dropped afterwards.
    /// </summary>
    public abstract class RepositoryStore : IDisposable
    {
        /// <summary>
        /// The "N" format has no hyphens, so the name holds only letters, digits and underscores
        /// and can stand unquoted in SQL.
        /// </summary>
        protected readonly string database = "elvobex_test_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        protected readonly string folder = Path.Combine(Path.GetTempPath(), "elvobex_test_" + Guid.NewGuid().ToString("N"));
        protected NFRepository repository;

        protected NFRepository Repository(string type)
        {
            repository = NFRepository.GetInstance();
            repository.RepositoryType = type;
            // Every type other than "MySql" gets a SQLite file inside the test's folder.
            repository.ConnectionStringRepository = type == "MySql"
                ? ConnectionFactoryTests.MySqlServer + ";Database=" + database
                : "Data Source=" + Path.Combine(folder, "repository.db");
            return repository;
        }

        protected NFRepositoryDataService Created(string type)
        {
            // The folder must exist before Initialize so that the SQLite file can be made in it.
            Directory.CreateDirectory(folder);
            var service = new NFRepositoryDataService();
            Assert.Equal("", service.Initialize(Repository(type)));
            return service;
        }

        public void Dispose()
        {
            // The server is reached even after a SQLite test, so every teardown needs it; IF
            // EXISTS keeps the drop from failing when no database was made.
            using (DbConnection server = new MySqlConnectionFactory(null, null, ConnectionFactoryTests.MySqlServer).CreateConnection(null))
            {
                server.Open();
                using (DbCommand command = server.CreateCommand())
                {
                    command.CommandText = "DROP DATABASE IF EXISTS " + database;
                    command.ExecuteNonQuery();
                }
            }
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
