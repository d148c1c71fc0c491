using System;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using Devart.Data.MySql;

namespace Elvobex.DataAccessLayer
{
    /// <summary>
    /// A MySQL connection factory for Entity Framework code-first.
    /// Builds the connection string from a database name or takes a complete connection string.
    /// </summary>
    public class MySqlConnectionFactory : IDbConnectionFactory
    {
        /// <summary>
        /// The MySQL factory keeps a base path for parity with the SQLite factory, but connection
        /// building never reads it.
        /// </summary>
        private string m_BasePath;
        private string m_DefaultConnectionString;
        private string m_InvariantName;
        #region Public properties
        /// <summary>
        /// Gets or sets the base directory for relative paths.</summary>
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
        /// Initializes a new instance of the <see cref="MySqlConnectionFactory"/> class.</summary>
        /// <param name="invariantName">The invariant name derived from the connection type.</param>
        public MySqlConnectionFactory(string invariantName)
        :
        this(invariantName, AppDomain.CurrentDomain.BaseDirectory, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MySqlConnectionFactory"/> class.</summary>
        /// <param name="invariantName">The invariant name of the provider.</param>
        /// <param name="basePath">Base directory for relative paths.</param>
        /// <param name="defaultConnectionString">Default connection string to use.</param>
        public MySqlConnectionFactory(string invariantName, string basePath, string defaultConnectionString)
        {
            // Blank base paths are stored as null.
            BasePath =(string.IsNullOrWhiteSpace(basePath) ?null :basePath);
            DefaultConnectionString =defaultConnectionString;
            // The provider invariant name falls back to the Devart MySQL provider when blank.
            m_InvariantName =(string.IsNullOrWhiteSpace(invariantName) ?"Devart.Data.MySql" :invariantName);
        }

        /// <summary>
        /// Creates a connection using the specified name or connection string.
        /// A database name is combined with the default connection string.
        /// </summary>
        /// <param name="nameOrConnectionString">The database name or connection string.</param>
        /// <returns>A configured DB connection.</returns>
        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            string candidateConnectionString =nameOrConnectionString;
            // Input with no '=' is treated as a bare database name; null or empty input falls back
            // to the default connection string alone.
            if (string.IsNullOrEmpty(candidateConnectionString) || candidateConnectionString.IndexOf('=') < 0)
            {
                DbConnectionStringBuilder builder =new DbConnectionStringBuilder();
                // A null default yields an empty builder, so a bare name produces just
                // "database=<name>".
                builder.ConnectionString =DefaultConnectionString ?? string.Empty;
                if (!string.IsNullOrEmpty(nameOrConnectionString))
                    builder["Database"] =nameOrConnectionString;
                candidateConnectionString =builder.ConnectionString;
            }
            // A full connection string is passed through unchanged, with no merging of defaults.
            return new MySqlConnection(candidateConnectionString);
        }
    }
}
