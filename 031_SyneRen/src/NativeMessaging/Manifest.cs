using Newtonsoft.Json;

namespace NativeMessaging
{
    /// <summary>
    /// Manifest Object the Browser API needs for Registration
    /// This Object is uses internally for easier JSON conversion
    /// </summary>
    internal class Manifest
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Serialized as "path", so the property name's spelling never reaches the JSON.
        /// </summary>
        [JsonProperty("path")]
        public string ExecuteablePath { get; set; }

        /// <summary>
        /// Get-only but still serialized. "stdio" is the only transport browsers accept for native
        /// hosts.
        /// </summary>
        [JsonProperty("type")]
        public string Type => "stdio";

        [JsonProperty("allowed_origins")]
        public string[] AllowedOrigins { get; set; }

        public Manifest(string hostname, string description, string executeablePath, string[] allowedOrigins)
        {
            Name = hostname;
            Description = description;
            AllowedOrigins = allowedOrigins;
            ExecuteablePath = executeablePath;
        }
    }
}
