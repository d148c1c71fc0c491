// Stand-in for Telerik UI for WPF (docking): RadDocking, split containers, pane groups and panes as plain
// WPF items controls; only the members, events and event-args types that the parts use. Their looks are in
// Themes/Generic.xaml.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls
{
    /// <summary>Shows its header, with a close button where the user may close it, above its content; a hidden pane
    /// is collapsed. The close button hides the pane and raises Close on its docking; focus within it makes it the
    /// docking's active pane.</summary>
    public class RadPane : HeaderedContentControl
    {
        static RadPane()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadPane), new FrameworkPropertyMetadata(typeof(RadPane)));
        }

        public static readonly DependencyProperty IsHiddenProperty =
            DependencyProperty.Register("IsHidden", typeof(bool), typeof(RadPane), new PropertyMetadata(false,
                (d, e) => ((RadPane)d).Visibility = (bool)e.NewValue ? Visibility.Collapsed : Visibility.Visible));

        public static readonly DependencyProperty CanUserCloseProperty =
            DependencyProperty.Register("CanUserClose", typeof(bool), typeof(RadPane), new PropertyMetadata(true));

        public bool IsHidden
        {
            get { return (bool)GetValue(IsHiddenProperty); }
            set { SetValue(IsHiddenProperty, value); }
        }

        /// <summary>
        /// IsSelected, IsActive and IsFloating are plain properties that no code in this stub sets
        /// or reads, unlike Telerik, where they follow the pane's real state; here only the
        /// docking's ActivePane tracks focus.
        /// </summary>
        public bool IsSelected { get; set; }
        public bool IsActive { get; set; }
        public bool IsFloating { get; set; }
        public bool CanUserClose
        {
            get { return (bool)GetValue(CanUserCloseProperty); }
            set { SetValue(CanUserCloseProperty, value); }
        }

        /// <summary>The pane group that holds this pane, if any.</summary>
        public RadPaneGroup PaneGroup
        {
            get { return Parent as RadPaneGroup ?? ItemsControl.ItemsControlFromItemContainer(this) as RadPaneGroup; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var closeButton = GetTemplateChild("CloseButton") as Button;
            if (closeButton != null)
                closeButton.Click += (s, e) =>
                {
                    IsHidden = true;
                    var docking = this.ParentOfType<RadDocking>();
                    if (docking != null)
                        docking.OnClose(this);
                };
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            var docking = this.ParentOfType<RadDocking>();
            if ((bool)e.NewValue && docking != null)
                docking.ActivePane = this;
        }
    }

    public class RadDocumentPane : RadPane { }

    public class RadPaneGroup : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(RadPaneGroup),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public static readonly RoutedEvent SelectionChangedEvent =
            EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(RadSelectionChangedEventHandler), typeof(RadPaneGroup));

        /// <summary>
        /// Only setting SelectedItem raises SelectionChanged; no code in this stub changes it when
        /// the user picks a pane, whereas Telerik's pane group selects a pane when its tab is
        /// clicked.
        /// </summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public event RadSelectionChangedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RadPaneGroup)d).RaiseEvent(new RadSelectionChangedEventArgs(SelectionChangedEvent,
                e.OldValue == null ? new object[0] : new[] { e.OldValue },
                e.NewValue == null ? new object[0] : new[] { e.NewValue }));
        }
    }

    public class RadSplitContainer : ItemsControl
    {
        public DockState InitialPosition { get; set; }
        public Orientation Orientation { get; set; }
    }

    /// <summary>Its items are the split containers docked around the document host: each shows at the side of its
    /// InitialPosition, the document host (a logical child) in the space left.</summary>
    public class RadDocking : ItemsControl
    {
        private DockPanel _Layout;

        static RadDocking()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadDocking), new FrameworkPropertyMetadata(typeof(RadDocking)));
        }

        public static readonly DependencyProperty DocumentHostProperty =
            DependencyProperty.Register("DocumentHost", typeof(object), typeof(RadDocking), new PropertyMetadata(null, (d, e) =>
                {
                    ((RadDocking)d).RemoveLogicalChild(e.OldValue);
                    ((RadDocking)d).AddLogicalChild(e.NewValue);
                }));

        public static readonly DependencyProperty ActivePaneProperty =
            DependencyProperty.Register("ActivePane", typeof(RadPane), typeof(RadDocking), new PropertyMetadata(null, OnActivePaneChanged));

        public static readonly RoutedEvent PaneStateChangeEvent =
            EventManager.RegisterRoutedEvent("PaneStateChange", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadDocking));

        public object DocumentHost
        {
            get { return GetValue(DocumentHostProperty); }
            set { SetValue(DocumentHostProperty, value); }
        }

        public RadPane ActivePane
        {
            get { return (RadPane)GetValue(ActivePaneProperty); }
            set { SetValue(ActivePaneProperty, value); }
        }

        /// <summary>The panes the docking holds, wherever they sit in its content.</summary>
        public IEnumerable<RadPane> Panes
        {
            get { return Descendants(this).OfType<RadPane>().ToList(); }
        }

        private static IEnumerable<object> Descendants(object element)
        {
            var dependencyObject = element as DependencyObject;
            if (dependencyObject == null)
                yield break;
            foreach (object child in LogicalTreeHelper.GetChildren(dependencyObject))
            {
                yield return child;
                foreach (object descendant in Descendants(child))
                    yield return descendant;
            }
        }

        protected override IEnumerator LogicalChildren
        {
            get { return Items.Cast<object>().Concat(new[] { DocumentHost }).Where(child => child != null).GetEnumerator(); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _Layout = GetTemplateChild("Layout") as DockPanel;
            foreach (object item in Items)
                Place(item);
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (e.Action == NotifyCollectionChangedAction.Add)
                foreach (object item in e.NewItems)
                    Place(item);
        }

        /// <summary>Shows the split container before the document host, at its side (the docked states are in
        /// Dock's order).</summary>
        private void Place(object item)
        {
            var splitContainer = item as RadSplitContainer;
            if (_Layout == null || splitContainer == null)
                return;
            var presenter = new ContentPresenter { Content = splitContainer };
            DockPanel.SetDock(presenter, (Dock)splitContainer.InitialPosition);
            _Layout.Children.Insert(_Layout.Children.Count - 1, presenter);
        }

        internal void OnClose(RadPane pane)
        {
            var handler = Close;
            if (handler != null)
                handler(this, new StateChangeEventArgs(null, this, new[] { pane }));
        }

        /// <summary>
        /// Of these events only Close and ActivePaneChanged are ever raised in this stub;
        /// PreviewClose, Unpin, the layout-serialization events, PreviewShowCompass and
        /// PaneStateChange never fire, and there is no layout save or load here to trigger them.
        /// </summary>
        public event EventHandler<StateChangeEventArgs> Close;
        public event EventHandler<StateChangeEventArgs> PreviewClose;
        public event EventHandler<StateChangeEventArgs> Unpin;
        public event EventHandler<ActivePangeChangedEventArgs> ActivePaneChanged;
        public event EventHandler<LayoutSerializationLoadingEventArgs> ElementLoading;
        public event EventHandler<LayoutSerializationEventArgs> ElementLoaded;
        public event EventHandler<LayoutSerializationEventArgs> ElementSaving;
        public event EventHandler<LayoutSerializationEventArgs> ElementSaved;
        public event EventHandler<PreviewShowCompassEventArgs> PreviewShowCompass;

        public event RadRoutedEventHandler PaneStateChange
        {
            add { AddHandler(PaneStateChangeEvent, value); }
            remove { RemoveHandler(PaneStateChangeEvent, value); }
        }

        private static void OnActivePaneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var docking = (RadDocking)d;
            var handler = docking.ActivePaneChanged;
            if (handler != null)
                handler(docking, new ActivePangeChangedEventArgs((RadPane)e.OldValue, (RadPane)e.NewValue, ActivePaneChangedSourceType.ActivePaneProperty));
        }
    }

    public class LayoutSerializationEventArgs : EventArgs
    {
        public LayoutSerializationEventArgs(DependencyObject affectedElement, string affectedElementSerializationTag)
        {
            AffectedElement = affectedElement;
            AffectedElementSerializationTag = affectedElementSerializationTag;
        }

        public DependencyObject AffectedElement { get; private set; }
        public string AffectedElementSerializationTag { get; private set; }
    }

    public class LayoutSerializationLoadingEventArgs : LayoutSerializationEventArgs
    {
        public LayoutSerializationLoadingEventArgs(DependencyObject affectedElement, string affectedElementSerializationTag)
            : base(affectedElement, affectedElementSerializationTag) { }

        public bool Cancel { get; set; }
        public DependencyObject SetAffectedElement { get; set; }
    }
}

namespace Telerik.Windows.Controls.Docking
{
    public enum DockState
    {
        DockedLeft,
        DockedTop,
        DockedRight,
        DockedBottom,
        FloatingDockable,
        FloatingOnly
    }

    public enum ActivePaneChangedSourceType
    {
        ActivePaneProperty,
        FocusedElementChanged
    }

    public class ActivePangeChangedEventArgs : EventArgs
    {
        public ActivePangeChangedEventArgs(RadPane oldPane, RadPane newPane, ActivePaneChangedSourceType sourceType)
        {
            OldPane = oldPane;
            NewPane = newPane;
            ActivePaneChangedSourceType = sourceType;
        }

        public RadPane OldPane { get; private set; }
        public RadPane NewPane { get; private set; }
        public RadPane ActivePane { get { return NewPane; } }
        public ActivePaneChangedSourceType ActivePaneChangedSourceType { get; private set; }
    }

    public class StateChangeEventArgs : RadRoutedEventArgs
    {
        public StateChangeEventArgs(RoutedEvent routedEvent, object source, IEnumerable<RadPane> panes) : base(routedEvent, source)
        {
            Panes = panes;
        }

        public IEnumerable<RadPane> Panes { get; private set; }
    }

    public class CompassOptions
    {
        public double HotZoneOffset { get; set; }
        public double BackgroundOpacity { get; set; }
    }

    public class PreviewShowCompassEventArgs : RadRoutedEventArgs
    {
        public CompassOptions Options { get; } = new CompassOptions();
        public bool? Canceled { get; set; }
        public bool CanDockIn { get; set; }
    }
}
