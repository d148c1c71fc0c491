// Stand-in for Devart.Data.SQLite (dotConnect for SQLite), which no registry serves.
// The connection hands every call on to Microsoft.Data.Sqlite; Devart-only keys of the connection string are dropped,
// and its Password keys the store: each connection opens without it, unpooled, and is keyed at once (sqlite3_key,
// through the SQLite3MC bundle), since Microsoft.Data.Sqlite's own keying reads an existing keyed file before its key.
using System;
using System.Data;
using System.Data.Common;
using System.Text;

namespace Devart.Data.SQLite
{
    public class SQLiteConnection : DbConnection
    {
        private readonly Microsoft.Data.Sqlite.SqliteConnection inner = new Microsoft.Data.Sqlite.SqliteConnection();
        private string given;
        private string password;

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
                object key;
                password = builder.TryGetValue("Password", out key) ? Convert.ToString(key) : null;
                builder.Remove("Password");
                if (!string.IsNullOrEmpty(password))
                    builder["Pooling"] = false; // a pooled handle would carry its key to a connection without it
                inner.ConnectionString = builder.ConnectionString;
            }
        }

        public override string Database { get { return inner.Database; } }
        public override string DataSource { get { return inner.DataSource; } }
        public override string ServerVersion { get { return inner.ServerVersion; } }
        public override ConnectionState State { get { return inner.State; } }
        public override void ChangeDatabase(string databaseName) { inner.ChangeDatabase(databaseName); }
        public override void Close() { inner.Close(); }
        public override void Open() { inner.Open(); if (!string.IsNullOrEmpty(password)) SQLitePCL.raw.sqlite3_key(inner.Handle, Encoding.UTF8.GetBytes(password)); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return inner.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return inner.CreateCommand(); }
        protected override DbProviderFactory DbProviderFactory { get { return Microsoft.Data.Sqlite.SqliteFactory.Instance; } }
        protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
    }
}
