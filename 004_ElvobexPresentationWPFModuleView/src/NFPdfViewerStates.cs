using System;
using System.Windows;
using System.Windows.Threading;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    /// <summary>
    /// The PDF viewer's track mode, as NFPdfViewerViewModel.TrackModeState holds it: how a text selection in the
    /// viewer is taken up (0, the view model's start value, is Undefined).
    /// </summary>
    public static class TrackModeState
    {
        public const int Undefined = 0;
        public const int None = 1;
        public const int Track = 2;
        // An auto-attach mode arms tracking in Track, whose first marking the event handler awaits as after an attach.
        public const int BeforeMark = Track;
        public const int AfterMark = 4;
        public const int DoubleClickWorkaroundState = 5;
    }

    /// <summary>
    /// The steps of linking a marking in the PDF viewer to the selected node, as NFPdfViewerViewModel.LinkState
    /// holds them (0, the view model's start value, is None).
    /// </summary>
    public static class LinkState
    {
        public const int None = 0;
        public const int LinkMode = 1;
        public const int WaitForFocus = 2;
        // The command starts linking in LinkMode by selecting the link tool, whose activation the event handler awaits.
        public const int WaitForTool = LinkMode;
        public const int WaitForMark = 4;
        public const int WaitForToolAfterMark = 5;
        public const int WaitForModalFinished1 = 6;
        public const int WaitForModalFinished2 = 7;
    }

    public static class NFWpfExtensionMethods
    {
        private static readonly Action EmptyDelegate = delegate { };

        /// <summary>Lets the element's dispatcher render pending changes before the caller goes on.</summary>
        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }
    }
}
