using Newtonsoft.Json;

namespace NativeMessaging
{
    /// <summary>
    /// Manifest Object the Browser API needs for Registration
    /// This Object is uses internally for easier JSON conversion
    /// </summary>
    internal class ManifestForFirefox
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("path")]
        public string ExecuteablePath { get; set; }

        /// <summary>
        /// Always "stdio", as in the Chrome manifest.
        /// </summary>
        [JsonProperty("type")]
        public string Type => "stdio";

        /// <summary>
        /// Firefox expects "allowed_extensions" with extension IDs where Chrome expects
        /// "allowed_origins". The rest of the shape is the same.
        /// </summary>
        [JsonProperty("allowed_extensions")]
        public string[] AllowedExtensions { get; set; }

        public ManifestForFirefox(string hostname, string description, string executeablePath, string[] allowedExtensions)
        {
            Name = hostname;
            Description = description;
            AllowedExtensions = allowedExtensions;
            ExecuteablePath = executeablePath;
        }
    }
}
