namespace Elvobex.Presentation.WPF.Shell.Http
{
    /// <summary>
    /// Reply body of the current-project query: the active project's id, empty when none is open.
    /// </summary>
    public class CurrentProjectInfo
    {
        public string ProjectId { get; set; } = "";
    }
}
