// Stand-in for Devart.Data.MySql.MySqlConnectionStringBuilder: the keys the callers set, kept in a plain builder.
using System;
using System.Data.Common;

namespace Devart.Data.MySql
{
    /// <summary>
    /// Only these keys have typed properties in this stub, while Devart's builder offers many more
    /// connection options as properties.
    /// </summary>
    public class MySqlConnectionStringBuilder : DbConnectionStringBuilder
    {
        public MySqlConnectionStringBuilder() { }

        public MySqlConnectionStringBuilder(string connectionString) { ConnectionString = connectionString ?? string.Empty; }

        public string Host { get { return Get("Host"); } set { this["Host"] = value; } }
        public int Port { get { return Int("Port", 3306); } set { this["Port"] = value; } }
        public string UserId { get { return Get("User Id"); } set { this["User Id"] = value; } }
        public string Password { get { return Get("Password"); } set { this["Password"] = value; } }
        public string Database { get { return Get("Database"); } set { this["Database"] = value; } }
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

        /// <summary>Drops the keys only Devart knows (Direct, Unicode: the served client always speaks Unicode directly).</summary>
        internal static string ToServedConnectionString(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString ?? string.Empty };
            builder.Remove("Direct");
            builder.Remove("Unicode");
            return builder.ConnectionString;
        }
    }
}
