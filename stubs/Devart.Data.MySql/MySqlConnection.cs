// Stand-in for Devart.Data.MySql (dotConnect for MySQL), which no registry serves.
// The connection hands every call on to MySqlConnector; Devart-only keys of the connection string are dropped.
using System.Data;
using System.Data.Common;

namespace Devart.Data.MySql
{
    public class MySqlConnection : DbConnection
    {
        private readonly MySqlConnector.MySqlConnection inner = new MySqlConnector.MySqlConnection();

        public MySqlConnection() { }

        public MySqlConnection(string connectionString) { ConnectionString = connectionString; }

        /// <summary>The connection string as given; the one handed on lacks the keys only Devart knows.</summary>
        public override string ConnectionString
        {
            get { return given; }
            set { given = value; inner.ConnectionString = MySqlConnectionStringBuilder.ToServedConnectionString(value); }
        }
        private string given;

        public override string Database { get { return inner.Database; } }
        public override string DataSource { get { return inner.DataSource; } }
        public override string ServerVersion { get { return inner.ServerVersion; } }
        public override ConnectionState State { get { return inner.State; } }
        public override void ChangeDatabase(string databaseName) { inner.ChangeDatabase(databaseName); }
        public override void Close() { inner.Close(); }
        public override void Open() { inner.Open(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return inner.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return inner.CreateCommand(); }
        protected override DbProviderFactory DbProviderFactory { get { return MySqlConnector.MySqlConnectorFactory.Instance; } }
        protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
    }
}
