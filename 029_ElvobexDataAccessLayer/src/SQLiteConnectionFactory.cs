using System;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.IO;
using Devart.Data.SQLite;

namespace Elvobex.DataAccessLayer
{
    /// <summary>
    /// A SQLite connection factory for Entity Framework code-first.
    /// Builds the connection string from a database file name or takes a complete connection string,
    /// and resolves relative database files against the base path.
    /// </summary>
    public class SQLiteConnectionFactory : IDbConnectionFactory
    {
        private string m_BasePath;
        private string m_DefaultConnectionString;
        private string m_InvariantName;
        #region Public properties
        /// <summary>
        /// Gets or sets the base directory for relative DATA SOURCE paths.</summary>
        public string BasePath
        {
            get
            { return m_BasePath; }

            private set
            { m_BasePath=value; }
        }

        /// <summary>
        /// Gets or sets the default connection string.</summary>
        public string DefaultConnectionString
        {
            get
            { return m_DefaultConnectionString; }

            private set
            { m_DefaultConnectionString=value; }
        }
        #endregion Public properties

        /// <summary>
        /// Initializes a new instance of the <see cref="SQLiteConnectionFactory"/> class.</summary>
        /// <param name="invariantName">The invariant name derived from the connection type.</param>
        public SQLiteConnectionFactory(string invariantName)
        :
        this(invariantName, AppDomain.CurrentDomain.BaseDirectory, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SQLiteConnectionFactory"/> class.</summary>
        /// <param name="invariantName">The invariant name of the provider.</param>
        /// <param name="basePath">Base directory for relative paths.</param>
        /// <param name="defaultConnectionString">Default connection string to use.</param>
        public SQLiteConnectionFactory(string invariantName, string basePath, string defaultConnectionString)
        {
            // Blank base paths are stored as null, which turns off resolution of relative file
            // names.
            BasePath =(string.IsNullOrWhiteSpace(basePath) ?null :basePath);
            DefaultConnectionString =defaultConnectionString;
            // The provider invariant name falls back to the Devart SQLite provider when blank.
            m_InvariantName =(string.IsNullOrWhiteSpace(invariantName) ?"Devart.Data.SQLite" :invariantName);
        }

        /// <summary>
        /// Creates a connection using the specified name or connection string.
        /// A database file name is resolved against the base path and combined with the default connection string.
        /// </summary>
        /// <param name="nameOrConnectionString">The database name or connection string.</param>
        /// <returns>A configured DB connection.</returns>
        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            string candidateConnectionString =nameOrConnectionString;
            // Input with no '=' is treated as a database file name; null or empty input falls back
            // to the default connection string alone.
            if (string.IsNullOrEmpty(candidateConnectionString) || candidateConnectionString.IndexOf('=') < 0)
            {
                DbConnectionStringBuilder builder =new DbConnectionStringBuilder();
                // A null default yields an empty builder, so a bare file name produces just its
                // resolved "data source" entry.
                builder.ConnectionString =DefaultConnectionString ?? string.Empty;
                if (!string.IsNullOrEmpty(nameOrConnectionString))
                {
                    string dataSource =nameOrConnectionString;
                    // Relative file names are resolved against the base path, e.g. "app.db" with
                    // base "C:\App\" becomes "C:\App\app.db"; rooted paths are kept as given.
                    if (BasePath != null && !Path.IsPathRooted(dataSource))
                        dataSource =Path.Combine(BasePath, dataSource);
                    // Overrides any Data Source already present in the default connection string.
                    builder["Data Source"] =dataSource;
                }
                candidateConnectionString =builder.ConnectionString;
            }
            // A full connection string is passed through unchanged, so a relative Data Source
            // inside it is not resolved against the base path.
            return new SQLiteConnection(candidateConnectionString);
        }
    }
}
