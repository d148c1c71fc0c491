namespace Elvobex.DataAccessLayer
{
    /// <summary>
    /// The common base of the data service contracts (project, document, system, full-text,
    /// repository); each contract declares its own members.
    /// </summary>
    public interface INFDataService
    {
    }
}
