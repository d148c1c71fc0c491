// Stand-in for Telerik UI for WPF (ribbon): RadRibbonWindow, RadRibbonView and its tabs and buttons as
// plain WPF controls; only the members the parts use.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadRibbonWindow : Window
    {
        /// <summary>
        /// Setting this changes nothing in this stub, as no member reads it; in Telerik it makes
        /// ribbon windows draw with the Windows theme's own frame.
        /// </summary>
        public static bool IsWindowsThemeEnabled { get; set; }

        public static readonly DependencyProperty TitleBarStyleProperty =
            DependencyProperty.Register("TitleBarStyle", typeof(Style), typeof(RadRibbonWindow), new PropertyMetadata(null));

        public Style TitleBarStyle
        {
            get { return (Style)GetValue(TitleBarStyleProperty); }
            set { SetValue(TitleBarStyleProperty, value); }
        }
    }

    public class ApplicationMenu : ItemsControl
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(ApplicationMenu), new PropertyMetadata(null));

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
    }

    public class RadRibbonView : Selector
    {
        public static readonly DependencyProperty ApplicationMenuProperty =
            DependencyProperty.Register("ApplicationMenu", typeof(object), typeof(RadRibbonView), new PropertyMetadata(null));

        public static readonly DependencyProperty ApplicationNameProperty =
            DependencyProperty.Register("ApplicationName", typeof(string), typeof(RadRibbonView), new PropertyMetadata(null));

        public static readonly RoutedEvent ApplicationMenuOpenStateChangedEvent =
            EventManager.RegisterRoutedEvent("ApplicationMenuOpenStateChanged", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadRibbonView));

        public object ApplicationMenu
        {
            get { return GetValue(ApplicationMenuProperty); }
            set { SetValue(ApplicationMenuProperty, value); }
        }

        public string ApplicationName
        {
            get { return (string)GetValue(ApplicationNameProperty); }
            set { SetValue(ApplicationNameProperty, value); }
        }

        /// <summary>
        /// These visibilities, IsMinimized and CollapseThresholdSize only store their values in
        /// this stub: the ribbon never hides its title bar or buttons, minimizes or collapses, as
        /// the Telerik ribbon does.
        /// </summary>
        public Visibility TitleBarVisibility { get; set; }
        public Visibility HelpButtonVisibility { get; set; }
        public Visibility ApplicationButtonVisibility { get; set; }
        public static readonly DependencyProperty IsMinimizedProperty =
            DependencyProperty.Register("IsMinimized", typeof(bool), typeof(RadRibbonView), new PropertyMetadata(false));

        public bool IsMinimized
        {
            get { return (bool)GetValue(IsMinimizedProperty); }
            set { SetValue(IsMinimizedProperty, value); }
        }

        public Size CollapseThresholdSize { get; set; }
        public bool IsKeyTipGroupEnabled { get; set; }
        public bool IsKeyTipGroupDisplayed { get; set; }
        public bool IsKeyTipContainerDecorationEnabled { get; set; }
        public bool IsKeyTipsActivationEnabled { get; set; }

        /// <summary>
        /// Never raised in this stub, which has no help button; in Telerik it is raised when the
        /// ribbon's help button is clicked.
        /// </summary>
        public event RadRoutedEventHandler HelpRequested;

        /// <summary>
        /// Nothing raises this routed event in this stub, while in Telerik it fires when the
        /// application menu opens or closes.
        /// </summary>
        public event RadRoutedEventHandler ApplicationMenuOpenStateChanged
        {
            add { AddHandler(ApplicationMenuOpenStateChangedEvent, value); }
            remove { RemoveHandler(ApplicationMenuOpenStateChangedEvent, value); }
        }
    }

    public class RadRibbonTab : HeaderedItemsControl { }

    public class RadRibbonToggleButton : ToggleButton { }

    /// <summary>Visual-tree searches the parts call on any element.</summary>
    public static class ParentOfTypeExtensions
    {
        /// <summary>The element's ancestors in the visual tree (the logical parent where there is no visual one), nearest first.</summary>
        public static IEnumerable<DependencyObject> GetParents(this DependencyObject element)
        {
            for (DependencyObject current = GetParent(element); current != null; current = GetParent(current))
                yield return current;
        }

        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            return GetParents(element).OfType<T>().FirstOrDefault();
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            DependencyObject parent = element is Visual ? VisualTreeHelper.GetParent(element) : null;
            return parent ?? LogicalTreeHelper.GetParent(element);
        }
    }

    public static class ChildrenOfTypeExtensions
    {
        /// <summary>The elements of the type under the point (in the element's window coordinates), innermost first.</summary>
        public static IEnumerable<T> GetElementsInHostCoordinates<T>(this UIElement element, Point point) where T : DependencyObject
        {
            var found = new List<T>();
            var root = Window.GetWindow(element) as Visual ?? element;
            VisualTreeHelper.HitTest(root, null, result =>
            {
                for (DependencyObject current = result.VisualHit; current != null; current = VisualTreeHelper.GetParent(current))
                    if (current is T && !found.Contains((T)current))
                        found.Add((T)current);
                return HitTestResultBehavior.Continue;
            }, new PointHitTestParameters(point));
            return found;
        }

        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
                yield break;
            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                if (child is T)
                    yield return (T)child;
                foreach (T descendant in ChildrenOfType<T>(child))
                    yield return descendant;
            }
        }
    }
}
