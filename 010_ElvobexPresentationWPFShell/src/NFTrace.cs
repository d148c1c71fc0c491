using System.Diagnostics;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The Manager's trace lines, written to the trace listeners under a category.
    /// </summary>
    public static class NFTrace
    {
        public static void addTrace(string Text, string Category)
        {
            Trace.WriteLine(Text, Category);
        }
    }
}
