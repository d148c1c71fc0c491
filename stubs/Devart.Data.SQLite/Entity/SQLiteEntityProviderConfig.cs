// Stand-in for Devart.Data.SQLite.Entity.Configuration: the provider settings the Engine sets at start.
namespace Devart.Data.SQLite.Entity.Configuration
{
    public class SQLiteEntityProviderConfig
    {
        public static SQLiteEntityProviderConfig Instance { get; } = new SQLiteEntityProviderConfig();

        public SQLiteWorkarounds Workarounds { get; } = new SQLiteWorkarounds();
    }

    public class SQLiteWorkarounds
    {
        public string ProviderManifestToken { get; set; }
    }
}
