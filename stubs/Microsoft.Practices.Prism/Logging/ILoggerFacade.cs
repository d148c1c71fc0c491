// Stand-in for Prism 4 (not served by any registry): the logger the bootstrapper writes to.
namespace Microsoft.Practices.Prism.Logging
{
    public enum Category { Debug, Exception, Info, Warn }

    public enum Priority { None, High, Medium, Low }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }

    /// <summary>Default logger: hands each entry on to System.Diagnostics.Trace.</summary>
    public class TraceLogger : ILoggerFacade
    {
        public void Log(string message, Category category, Priority priority)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("{0}: {1}. Priority: {2}.", category, message, priority));
        }
    }
}
