// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls): plain WPF controls carrying only the
// members, events and event-args types that the parts use in code and XAML. It renders nothing of its own but the busy indicator's cover (Themes/Generic.xaml).
using System;
using System.Collections;
using System.ComponentModel.Composition.Primitives;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Telerik.Windows { internal static class NamespaceMarker { } }

namespace Telerik.Windows.Controls
{
    public delegate void RadRoutedEventHandler(object sender, RadRoutedEventArgs e);

    public class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs() { }
        public RadRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent) { }
        public RadRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>Theme marker; the stand-in has one look, the plain WPF one.</summary>
    public class Theme { }

    public class Windows7Theme : Theme { }

    public static class StyleManager
    {
        public static Theme ApplicationTheme { get; set; }
    }

    public static class RadCompositionInitializer
    {
        public static ComposablePartCatalog Catalog { get; set; }
    }

    public static class RadKeyboardNavigation
    {
        /// <summary>True for the keys that open key tips (Alt and F10).</summary>
        public static bool IsKeyTip(Key key)
        {
            return key == Key.LeftAlt || key == Key.RightAlt || key == Key.System || key == Key.F10;
        }
    }

    public class RadButton : Button { }

    public class RadListBox : ListBox { }

    public class RadExpander : Expander { }

    public class RadComboBox : ComboBox { }

    public class RadWatermarkTextBox : TextBox { }

    /// <summary>A number box: its Value, kept between Minimum and Maximum, shows as its text; a number typed sets it.</summary>
    public class RadNumericUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double?), typeof(RadNumericUpDown),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((RadNumericUpDown)d).Text = string.Format("{0}", e.NewValue),
                    (d, v) => v == null ? null : (object)Math.Max(((RadNumericUpDown)d).Minimum, Math.Min(((RadNumericUpDown)d).Maximum, (double)v))));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(RadNumericUpDown), new PropertyMetadata(double.MinValue, (d, e) => d.CoerceValue(ValueProperty)));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(RadNumericUpDown), new PropertyMetadata(double.MaxValue, (d, e) => d.CoerceValue(ValueProperty)));

        public RadNumericUpDown()
        {
            TextChanged += (s, e) =>
            {
                double typed;
                if (double.TryParse(Text, out typed))
                    Value = typed;
            };
        }

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
    }

    public class RadDatePicker : DatePicker { }

    public class ParseDateTimeEventArgs : EventArgs
    {
        public string TextToParse { get; set; }
        public DateTime? Result { get; set; }
        public bool IsParsingSuccessful { get; set; }
        public DateTime PreviousValue { get; set; }
    }

    public class RadDateTimePicker : DatePicker
    {
        /// <summary>
        /// This is stored apart from the DatePicker's SelectedDate, so picking a date leaves it
        /// unchanged. In Telerik's picker it holds the picked value.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register("SelectedValue", typeof(DateTime?), typeof(RadDateTimePicker),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public DateTime? SelectedValue
        {
            get { return (DateTime?)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        /// <summary>
        /// This is never raised here, while Telerik's picker raises it when typed text is parsed.
        /// </summary>
        public event EventHandler<ParseDateTimeEventArgs> ParseDateTimeValue;
    }

    /// <summary>While busy, its busy content stands over its content, which then takes no input.</summary>
    public class RadBusyIndicator : ContentControl
    {
        static RadBusyIndicator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadBusyIndicator), new FrameworkPropertyMetadata(typeof(RadBusyIndicator)));
        }

        public static readonly DependencyProperty BusyContentProperty =
            DependencyProperty.Register("BusyContent", typeof(object), typeof(RadBusyIndicator), new PropertyMetadata(null));

        public object BusyContent
        {
            get { return GetValue(BusyContentProperty); }
            set { SetValue(BusyContentProperty, value); }
        }

        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register("IsBusy", typeof(bool), typeof(RadBusyIndicator), new PropertyMetadata(false));

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public bool IsBusyIndicatorShowDelayExpired { get; set; }
    }

    public class RadCollapsiblePanel : ItemsControl { }

    public class RadMenu : Menu { }

    public class RadContextMenu : ContextMenu
    {
        public static readonly RoutedEvent ItemClickEvent =
            EventManager.RegisterRoutedEvent("ItemClick", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadContextMenu));

        /// <summary>Attaches the menu to an element: it becomes the element's WPF context menu.</summary>
        public static new readonly DependencyProperty ContextMenuProperty =
            DependencyProperty.RegisterAttached("ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu),
                new PropertyMetadata(null, (d, e) =>
                {
                    var element = d as FrameworkElement;
                    if (element != null)
                        element.ContextMenu = (RadContextMenu)e.NewValue;
                }));

        private DependencyObject _ClickedElement;

        public RadContextMenu()
        {
            Opened += (s, e) => _ClickedElement = Mouse.DirectlyOver as DependencyObject;
            AddHandler(MenuItem.ClickEvent, new RoutedEventHandler((s, e) =>
                RaiseEvent(new RadRoutedEventArgs(ItemClickEvent, e.OriginalSource))));
        }

        public event RadRoutedEventHandler ItemClick
        {
            add { AddHandler(ItemClickEvent, value); }
            remove { RemoveHandler(ItemClickEvent, value); }
        }

        /// <summary>The nearest element of the type at or above the one the menu was opened over.</summary>
        public T GetClickedElement<T>() where T : DependencyObject
        {
            for (DependencyObject current = _ClickedElement; current != null;
                 current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current))
                if (current is T)
                    return (T)current;
            return null;
        }

        public static RadContextMenu GetContextMenu(DependencyObject element)
        {
            return (RadContextMenu)element.GetValue(ContextMenuProperty);
        }

        public static void SetContextMenu(DependencyObject element, RadContextMenu value)
        {
            element.SetValue(ContextMenuProperty, value);
        }
    }

    public class TileViewDragEventArgs : RadRoutedEventArgs
    {
        public bool Cancel { get; set; }
    }

    public class RadTileView : ListBox
    {
        /// <summary>
        /// This is never raised here, and tiles cannot be dragged, unlike Telerik's tile view.
        /// </summary>
        public event EventHandler<TileViewDragEventArgs> TileViewDragStarted;
    }

    public class WindowClosedEventArgs : EventArgs
    {
        public bool? DialogResult { get; set; }
    }

    /// <summary>A plain WPF window.</summary>
    public class RadWindow : Window
    {
        public static event EventHandler AttachedPropertyChanged;
    }

    /// <summary>Message boxes handed on to the WPF message box.</summary>
    public static class RadMessageBox
    {
        public static MessageBoxResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static MessageBoxResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(text, caption, button);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(text, caption, button, icon);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return MessageBox.Show(text, caption, button, icon, defaultResult);
        }
    }

    public class RadSelectionChangedEventArgs : RadRoutedEventArgs
    {
        public RadSelectionChangedEventArgs(RoutedEvent routedEvent, IList removedItems, IList addedItems) : base(routedEvent)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList AddedItems { get; private set; }
        public IList RemovedItems { get; private set; }
    }

    public delegate void RadSelectionChangedEventHandler(object sender, RadSelectionChangedEventArgs e);
}
