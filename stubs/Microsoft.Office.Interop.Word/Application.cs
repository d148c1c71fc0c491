// Stand-in for Word's interop types: the objects that Word (the host) hands to the plug-in, as the
// interfaces the host implements; only the members the Office plug-in calls.
namespace Microsoft.Office.Interop.Word
{
    public interface _Application
    {
        Window ActiveWindow { get; }
    }

    // The application object that the attachment module (013) keeps and quits.
    public interface Application : _Application
    {
        void Quit();
    }

    public interface Window
    {
        Document Document { get; }
        Selection Selection { get; }
    }

    public interface Document
    {
        string FullName { get; }
        string Name { get; }
        bool Saved { get; }
        bool ReadOnly { get; }
        Bookmarks Bookmarks { get; }
        void Save();
    }

    public interface Selection
    {
        string Text { get; }
        Range Range { get; }
    }

    /// <summary>A stretch of a document; the plug-in only hands it on to Bookmarks.Add.</summary>
    public interface Range
    {
    }

    public interface Bookmarks
    {
        Bookmark Add(string Name, ref object Range);
    }

    public interface Bookmark
    {
        string Name { get; }
    }
}
