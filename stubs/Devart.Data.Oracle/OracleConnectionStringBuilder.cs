// Stand-in for Devart's OracleConnectionStringBuilder: the named keys of an Oracle connection string, kept by
// System.Data.Common's DbConnectionStringBuilder.
using System;
using System.Data.Common;

namespace Devart.Data.Oracle
{
    /// <summary>
    /// This stub gives typed properties to these keys alone, while Devart's Oracle builder exposes
    /// many more connection options.
    /// </summary>
    public class OracleConnectionStringBuilder : DbConnectionStringBuilder
    {
        public OracleConnectionStringBuilder() { }

        public OracleConnectionStringBuilder(string connectionString) { ConnectionString = connectionString ?? string.Empty; }

        public string Server { get { return Get("Server"); } set { this["Server"] = value; } }
        public int Port { get { return Int("Port", 1521); } set { this["Port"] = value; } }
        public string ServiceName { get { return Get("Service Name"); } set { this["Service Name"] = value; } }
        public string Sid { get { return Get("SID"); } set { this["SID"] = value; } }
        public string UserId { get { return Get("User Id"); } set { this["User Id"] = value; } }
        public string Password { get { return Get("Password"); } set { this["Password"] = value; } }
        public int ConnectionTimeout { get { return Int("Connection Timeout", 15); } set { this["Connection Timeout"] = value; } }
        public bool Unicode { get { return Get("Unicode").Equals("true", StringComparison.OrdinalIgnoreCase); } set { this["Unicode"] = value; } }
        public bool Direct { get { return Get("Direct").Equals("true", StringComparison.OrdinalIgnoreCase); } set { this["Direct"] = value; } }

        private string Get(string key)
        {
            object value;
            return TryGetValue(key, out value) && value != null ? value.ToString() : string.Empty;
        }

        private int Int(string key, int fallback)
        {
            int value;
            return int.TryParse(Get(key), out value) ? value : fallback;
        }
    }
}
