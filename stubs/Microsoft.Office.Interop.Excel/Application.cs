// Stand-in for Excel's interop types: the objects that Excel (the host) hands to the plug-in, as the
// interfaces the host implements; only the members the Office plug-in calls.
namespace Microsoft.Office.Interop.Excel
{
    public interface _Application
    {
        Window ActiveWindow { get; }
        Workbook ActiveWorkbook { get; }
        object ActiveSheet { get; }
    }

    // The application object that the attachment module (013) keeps.
    public interface Application : _Application
    {
    }

    public interface Window
    {
    }

    public interface Workbook
    {
        string Path { get; }
        string FullName { get; }
        string Name { get; }
        bool Saved { get; }
        void Save();
    }

    public interface Worksheet
    {
        string Name { get; }
    }
}
