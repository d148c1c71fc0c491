// Stand-in for PowerPoint's interop types: the objects that PowerPoint (the host) hands to the
// plug-in, as the interfaces the host implements; only the members the Office plug-in calls.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public interface _Application
    {
        DocumentWindow ActiveWindow { get; }
        Presentation ActivePresentation { get; }
    }

    // The application object that the attachment module (013) keeps.
    public interface Application : _Application
    {
    }

    public interface DocumentWindow
    {
        Selection Selection { get; }
    }

    public interface Selection
    {
        SlideRange SlideRange { get; }
        TextRange TextRange { get; }
    }

    public interface SlideRange
    {
        int SlideID { get; }
        int SlideIndex { get; }
    }

    public interface TextRange
    {
        string Text { get; }
    }

    public interface Presentation
    {
        string FullName { get; }
        string Name { get; }
        string Path { get; }
        MsoTriState Saved { get; }
        void Save();
    }
}
