using System.Windows;
using System.Windows.Controls;

namespace Elvobex.Tools
{
    /// <summary>
    /// Lets a scroll viewer scroll while something is dragged near its top or bottom edge (the
    /// project tree, so nodes out of sight can be reached as drop targets).
    /// </summary>
    public static class NFTelerikAutoScrollBehavior
    {
        private const double EdgeHeight = 20;
        private const double Step = 10;

        public static readonly DependencyProperty AllowAutoScrollProperty =
            DependencyProperty.RegisterAttached("AllowAutoScroll", typeof(bool), typeof(NFTelerikAutoScrollBehavior), new PropertyMetadata(false, OnAllowAutoScrollChanged));

        public static bool GetAllowAutoScroll(DependencyObject Element)
        {
            return (bool)Element.GetValue(AllowAutoScrollProperty);
        }

        /// <summary>
        /// A null scroll viewer (the tree not yet shown) is ignored.
        /// </summary>
        public static void SetAllowAutoScroll(DependencyObject Element, bool Value)
        {
            if (Element != null)
                Element.SetValue(AllowAutoScrollProperty, Value);
        }

        private static void OnAllowAutoScrollChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ScrollViewer = d as ScrollViewer;
            if (ScrollViewer == null)
                return;
            ScrollViewer.PreviewDragOver -= OnPreviewDragOver;
            if ((bool)e.NewValue)
                ScrollViewer.PreviewDragOver += OnPreviewDragOver;
        }

        private static void OnPreviewDragOver(object sender, DragEventArgs e)
        {
            var ScrollViewer = (ScrollViewer)sender;
            double y = e.GetPosition(ScrollViewer).Y;
            if (y < EdgeHeight)
                ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset - Step);
            else if (y > ScrollViewer.ActualHeight - EdgeHeight)
                ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset + Step);
        }
    }
}
