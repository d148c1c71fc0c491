// Stand-in for Devart.Data.SQLite (dotConnect for SQLite), which no registry serves.
// The connection hands every call on to Microsoft.Data.Sqlite; Devart-only keys of the connection string are dropped,
// and its Password keys the store (PRAGMA key, through the SQLite3MC bundle).
using System.Data;
using System.Data.Common;

namespace Devart.Data.SQLite
{
    public class SQLiteConnection : DbConnection
    {
        private readonly Microsoft.Data.Sqlite.SqliteConnection inner = new Microsoft.Data.Sqlite.SqliteConnection();
        private string given;

        public SQLiteConnection() { }

        public SQLiteConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString
        {
            get { return given; }
            set
            {
                given = value;
                var builder = new DbConnectionStringBuilder { ConnectionString = value ?? string.Empty };
                builder.Remove("FailIfMissing");
                builder.Remove("Version");
                inner.ConnectionString = builder.ConnectionString;
            }
        }

        public override string Database { get { return inner.Database; } }
        public override string DataSource { get { return inner.DataSource; } }
        public override string ServerVersion { get { return inner.ServerVersion; } }
        public override ConnectionState State { get { return inner.State; } }
        public override void ChangeDatabase(string databaseName) { inner.ChangeDatabase(databaseName); }
        public override void Close() { inner.Close(); }
        public override void Open() { inner.Open(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return inner.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return inner.CreateCommand(); }
        protected override DbProviderFactory DbProviderFactory { get { return Microsoft.Data.Sqlite.SqliteFactory.Instance; } }
        protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
    }
}
