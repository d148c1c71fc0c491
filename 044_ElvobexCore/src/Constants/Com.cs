namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents a struct with COM entry points.
    /// </summary>
    public struct Com
    {
        /// <summary>
        /// Elvobex COM server Mangement instance.
        /// </summary>
        public const string ManagerProgId = "NormMgr8.NormApp";

        /// <summary>
        /// Elvobex COM server StructurePane instance.
        /// </summary>
        public const string StructureProgId = "NormMgr8.Structure";
    }
}
