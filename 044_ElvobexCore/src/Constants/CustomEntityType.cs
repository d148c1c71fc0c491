namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents a known extension entry type.
    /// </summary>
    public enum CustomEntityType
    {
        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// NodeExtension (like diagram, attached extension)
        /// </summary>
        NodeExtension = 0,

        /// <summary>
        /// Visualization (like PieChart, Table (/NotButton!))
        /// </summary>
        Visualization = 5,

        /// <summary>
        /// Settings, xml file with settings like browse, print etc.
        /// </summary>
        Settings = 10
    }
}
