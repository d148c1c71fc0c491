namespace Elvobex.Common
{
    /// <summary>
    /// Identifies the Elvobex common infrastructure service, which specifies
    /// which services have to be installed in a common service provider by 
    /// infrastructure.
    /// </summary>
    public interface INFCommonInfrastructureService
    {
        /// <summary>
        /// Gets or sets the current trace category used by all trace actions.
        /// </summary>
        string TraceCategory { get; set; }

        /// <summary>
        /// Gets a value indicating whether current application is in trace mode.
        /// </summary>
        bool TraceMode { get; }

        /// <summary>
        /// Gets or sets a value indicating whether no viewer module should be loaded.
        /// </summary>
        bool NoViewerModule { get; set; }
    }
}
