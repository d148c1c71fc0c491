namespace Elvobex.Client.Core.Models
{
    /// <summary>
    /// Kind of a project, stored in its LogicalType; it decides which structure node kinds may be its root nodes.
    /// </summary>
    public enum ProjectType
    {
        Quality = 0,
        Variability,
        Commission,
        HeaderLibrary,
        ProfileLibrary
    }
}
