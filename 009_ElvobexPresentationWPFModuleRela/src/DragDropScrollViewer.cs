using System.Windows;
using System.Windows.Controls;

namespace Elvobex.Tools
{
    /// <summary>
    /// A scroll viewer that scrolls while something is dragged near its top or bottom edge, so
    /// rows out of sight can be reached as drop targets (the relation table's scroll area).
    /// </summary>
    public class DragDropScrollViewer : ScrollViewer
    {
        private const double EdgeHeight = 20;
        private const double Step = 10;

        protected override void OnPreviewDragOver(DragEventArgs e)
        {
            base.OnPreviewDragOver(e);
            double y = e.GetPosition(this).Y;
            if (y < EdgeHeight)
                ScrollToVerticalOffset(VerticalOffset - Step);
            else if (y > ActualHeight - EdgeHeight)
                ScrollToVerticalOffset(VerticalOffset + Step);
        }
    }
}
