// Stand-in for Telerik UI for WPF (drag and drop): DragDropManager registers its handlers as routed-event
// handlers and bridges WPF's own drag events to them; RadDragAndDropManager (the older API) registers its
// query/info handlers. Only the members the parts use.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace Telerik.Windows.DragDrop
{
    /// <summary>
    /// Drag system built on WPF's own DragDrop: the first handler registered through
    /// DragDropManager on an element hooks that element's WPF drag events and mouse input, rewraps
    /// them as the routed events here and copies Effects and Handled back. A left press records the
    /// start point, and moving past the system drag distance raises DragInitialize and, if that
    /// supplies Data and is not cancelled, runs a modal WPF drag followed by DragDropCompleted. The
    /// older RadDragAndDropManager only stores handlers and flags; nothing in this stub ever raises
    /// its events.
    /// </summary>
    public interface IDragPayload : IDataObject { }

    /// <summary>A WPF data object behind the payload interface.</summary>
    internal class DragPayload : IDragPayload
    {
        private readonly DataObject _Data = new DataObject();

        public object GetData(string format) { return _Data.GetData(format); }
        public object GetData(Type format) { return _Data.GetData(format); }
        public object GetData(string format, bool autoConvert) { return _Data.GetData(format, autoConvert); }
        public bool GetDataPresent(string format) { return _Data.GetDataPresent(format); }
        public bool GetDataPresent(Type format) { return _Data.GetDataPresent(format); }
        public bool GetDataPresent(string format, bool autoConvert) { return _Data.GetDataPresent(format, autoConvert); }
        public string[] GetFormats() { return _Data.GetFormats(); }
        public string[] GetFormats(bool autoConvert) { return _Data.GetFormats(autoConvert); }
        public void SetData(object data) { _Data.SetData(data); }
        public void SetData(string format, object data) { _Data.SetData(format, data); }
        public void SetData(Type format, object data) { _Data.SetData(format, data); }
        public void SetData(string format, object data, bool autoConvert) { _Data.SetData(format, data, autoConvert); }
    }

    public static class DragDropPayloadManager
    {
        /// <summary>
        /// The converter argument is ignored and the payload is an empty WPF DataObject, so only
        /// formats set on it directly are offered; Telerik's version uses the converter to supply
        /// further formats.
        /// </summary>
        public static IDragPayload GeneratePayload(object dataConverter)
        {
            return new DragPayload();
        }

        public static object GetDataFromObject(object draggedItem, string format)
        {
            var data = draggedItem as IDataObject;
            if (data != null)
                return data.GetDataPresent(format) ? data.GetData(format) : null;
            return null;
        }
    }

    public class DragVisual : System.Windows.Controls.ContentControl { }

    public class DragInitializeEventArgs : RadRoutedEventArgs
    {
        public DragInitializeEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }

        public object Data { get; set; }
        public object DragVisual { get; set; }
        public Point DragVisualOffset { get; set; }
        public DragDropEffects AllowedEffects { get; set; }
        public bool Cancel { get; set; }
        public Point RelativeStartPoint { get; internal set; }
    }

    public class DragEventArgs : RadRoutedEventArgs
    {
        private readonly System.Windows.DragEventArgs _Native;

        public DragEventArgs(RoutedEvent routedEvent, object source, System.Windows.DragEventArgs native) : base(routedEvent, source)
        {
            _Native = native;
            Data = native == null ? null : native.Data;
            AllowedEffects = native == null ? DragDropEffects.None : native.AllowedEffects;
            Effects = native == null ? DragDropEffects.None : native.Effects;
        }

        public IDataObject Data { get; private set; }
        public DragDropEffects AllowedEffects { get; private set; }
        public DragDropEffects Effects { get; set; }

        public Point GetPosition(IInputElement relativeTo)
        {
            return _Native == null ? new Point() : _Native.GetPosition(relativeTo);
        }
    }

    public class GiveFeedbackEventArgs : RadRoutedEventArgs
    {
        public GiveFeedbackEventArgs(RoutedEvent routedEvent, object source, DragDropEffects effects) : base(routedEvent, source)
        {
            Effects = effects;
        }

        public DragDropEffects Effects { get; private set; }
        internal Cursor Cursor { get; private set; }

        public void SetCursor(Cursor cursor)
        {
            Cursor = cursor;
        }
    }

    public class QueryContinueDragEventArgs : RadRoutedEventArgs
    {
        public QueryContinueDragEventArgs(RoutedEvent routedEvent, object source, bool escapePressed, DragDropKeyStates keyStates) : base(routedEvent, source)
        {
            EscapePressed = escapePressed;
            KeyStates = keyStates;
        }

        public bool EscapePressed { get; private set; }
        public DragDropKeyStates KeyStates { get; private set; }
        public DragAction Action { get; set; }
    }

    public class DragDropCompletedEventArgs : RadRoutedEventArgs
    {
        public DragDropCompletedEventArgs(RoutedEvent routedEvent, object source, object data, DragDropEffects effects) : base(routedEvent, source)
        {
            Data = data;
            Effects = effects;
        }

        public object Data { get; private set; }
        public DragDropEffects Effects { get; private set; }
    }

    public delegate void DragInitializeEventHandler(object sender, DragInitializeEventArgs e);
    public delegate void DragEventHandler(object sender, DragEventArgs e);
    public delegate void GiveFeedbackEventHandler(object sender, GiveFeedbackEventArgs e);
    public delegate void QueryContinueDragEventHandler(object sender, QueryContinueDragEventArgs e);
    public delegate void DragDropCompletedEventHandler(object sender, DragDropCompletedEventArgs e);

    /// <summary>
    /// Registers drag handlers on elements. The first registration on an element bridges WPF's own drag events
    /// to these, and starts a WPF drag when the mouse moves far enough with the button down.
    /// </summary>
    public static class DragDropManager
    {
        public static readonly RoutedEvent DragInitializeEvent = Register("DragInitialize", typeof(DragInitializeEventHandler));
        public static readonly RoutedEvent DragEnterEvent = Register("DragEnter", typeof(DragEventHandler));
        public static readonly RoutedEvent DragOverEvent = Register("DragOver", typeof(DragEventHandler));
        public static readonly RoutedEvent DragLeaveEvent = Register("DragLeave", typeof(DragEventHandler));
        public static readonly RoutedEvent DropEvent = Register("Drop", typeof(DragEventHandler));
        public static readonly RoutedEvent GiveFeedbackEvent = Register("GiveFeedback", typeof(GiveFeedbackEventHandler));
        public static readonly RoutedEvent QueryContinueDragEvent = Register("QueryContinueDrag", typeof(QueryContinueDragEventHandler));
        public static readonly RoutedEvent DragDropCompletedEvent = Register("DragDropCompleted", typeof(DragDropCompletedEventHandler));

        private static readonly DependencyProperty IsBridgedProperty =
            DependencyProperty.RegisterAttached("IsBridged", typeof(bool), typeof(DragDropManager), new PropertyMetadata(false));

        private static Point? _StartPoint;

        public static DragDropEffects DefaultDragDropEffects { get; set; } = DragDropEffects.All;

        private static RoutedEvent Register(string name, Type handlerType)
        {
            return EventManager.RegisterRoutedEvent(name, RoutingStrategy.Bubble, handlerType, typeof(DragDropManager));
        }

        public static void AddDragInitializeHandler(DependencyObject element, DragInitializeEventHandler handler, bool handledEventsToo = false) { Add(element, DragInitializeEvent, handler, handledEventsToo); }
        public static void AddDragEnterHandler(DependencyObject element, DragEventHandler handler, bool handledEventsToo = false) { Add(element, DragEnterEvent, handler, handledEventsToo); }
        public static void AddDragOverHandler(DependencyObject element, DragEventHandler handler, bool handledEventsToo = false) { Add(element, DragOverEvent, handler, handledEventsToo); }
        public static void AddDragLeaveHandler(DependencyObject element, DragEventHandler handler, bool handledEventsToo = false) { Add(element, DragLeaveEvent, handler, handledEventsToo); }
        public static void AddDropHandler(DependencyObject element, DragEventHandler handler, bool handledEventsToo = false) { Add(element, DropEvent, handler, handledEventsToo); }
        public static void AddGiveFeedbackHandler(DependencyObject element, GiveFeedbackEventHandler handler, bool handledEventsToo = false) { Add(element, GiveFeedbackEvent, handler, handledEventsToo); }
        public static void AddQueryContinueDragHandler(DependencyObject element, QueryContinueDragEventHandler handler, bool handledEventsToo = false) { Add(element, QueryContinueDragEvent, handler, handledEventsToo); }
        public static void AddDragDropCompletedHandler(DependencyObject element, DragDropCompletedEventHandler handler, bool handledEventsToo = false) { Add(element, DragDropCompletedEvent, handler, handledEventsToo); }

        public static void RemoveDragInitializeHandler(DependencyObject element, DragInitializeEventHandler handler) { Remove(element, DragInitializeEvent, handler); }
        public static void RemoveDragOverHandler(DependencyObject element, DragEventHandler handler) { Remove(element, DragOverEvent, handler); }
        public static void RemoveDropHandler(DependencyObject element, DragEventHandler handler) { Remove(element, DropEvent, handler); }
        public static void RemoveGiveFeedbackHandler(DependencyObject element, GiveFeedbackEventHandler handler) { Remove(element, GiveFeedbackEvent, handler); }
        public static void RemoveDragDropCompletedHandler(DependencyObject element, DragDropCompletedEventHandler handler) { Remove(element, DragDropCompletedEvent, handler); }

        private static void Add(DependencyObject element, RoutedEvent routedEvent, Delegate handler, bool handledEventsToo)
        {
            var uiElement = element as UIElement;
            if (uiElement == null)
                return;
            uiElement.AddHandler(routedEvent, handler, handledEventsToo);
            if ((bool)uiElement.GetValue(IsBridgedProperty))
                return;
            // Any handler, even a drop-only one, turns on AllowDrop and lets this element start
            // drags on mouse moves; in Telerik an element only starts drags or accepts drops when
            // DragDropManager.AllowDrag or its AllowDrop is set.
            uiElement.SetValue(IsBridgedProperty, true);
            uiElement.AllowDrop = true;
            uiElement.DragEnter += (s, e) => Forward(uiElement, DragEnterEvent, e);
            uiElement.DragOver += (s, e) => Forward(uiElement, DragOverEvent, e);
            uiElement.DragLeave += (s, e) => Forward(uiElement, DragLeaveEvent, e);
            uiElement.Drop += (s, e) => Forward(uiElement, DropEvent, e);
            uiElement.GiveFeedback += (s, e) =>
            {
                var args = new GiveFeedbackEventArgs(GiveFeedbackEvent, e.OriginalSource, e.Effects);
                uiElement.RaiseEvent(args);
                if (args.Cursor != null)
                {
                    Mouse.SetCursor(args.Cursor);
                    e.UseDefaultCursors = false;
                }
                e.Handled = args.Handled;
            };
            uiElement.QueryContinueDrag += (s, e) =>
            {
                var args = new QueryContinueDragEventArgs(QueryContinueDragEvent, e.OriginalSource, e.EscapePressed, e.KeyStates) { Action = e.Action };
                uiElement.RaiseEvent(args);
                e.Action = args.Action;
                e.Handled = args.Handled;
            };
            uiElement.PreviewMouseLeftButtonDown += (s, e) => _StartPoint = e.GetPosition(uiElement);
            uiElement.PreviewMouseMove += (s, e) => StartDragIfMoved(uiElement, e);
        }

        private static void Remove(DependencyObject element, RoutedEvent routedEvent, Delegate handler)
        {
            var uiElement = element as UIElement;
            if (uiElement != null)
                uiElement.RemoveHandler(routedEvent, handler);
        }

        private static void Forward(UIElement element, RoutedEvent routedEvent, System.Windows.DragEventArgs native)
        {
            var args = new DragEventArgs(routedEvent, native.OriginalSource, native);
            element.RaiseEvent(args);
            native.Effects = args.Effects;
            native.Handled = args.Handled;
        }

        private static void StartDragIfMoved(UIElement element, MouseEventArgs e)
        {
            if (_StartPoint == null || e.LeftButton != MouseButtonState.Pressed)
                return;
            Point position = e.GetPosition(element);
            if (Math.Abs(position.X - _StartPoint.Value.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(position.Y - _StartPoint.Value.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            var source = e.OriginalSource as DependencyObject ?? element;
            var initialize = new DragInitializeEventArgs(DragInitializeEvent, source)
            {
                AllowedEffects = DefaultDragDropEffects,
                RelativeStartPoint = _StartPoint.Value
            };
            // DragVisual and DragVisualOffset set by DragInitialize handlers are never shown in
            // this stub, unlike Telerik, which draws the visual under the pointer during the drag.
            _StartPoint = null;
            element.RaiseEvent(initialize);
            if (initialize.Cancel || initialize.Data == null)
                return;
            DragDropEffects effects = System.Windows.DragDrop.DoDragDrop(source, initialize.Data, initialize.AllowedEffects);
            element.RaiseEvent(new DragDropCompletedEventArgs(DragDropCompletedEvent, source, initialize.Data, effects));
        }
    }
}

namespace Telerik.Windows.Controls.DragDrop
{
    public enum DragStatus
    {
        None,
        DragQuery,
        DragInProgress,
        DragComplete,
        DragCancel,
        DropDestinationQuery,
        DropSourceQuery,
        DropPossible,
        DropImpossible,
        DropComplete,
        DropCancel
    }

    /// <summary>What one drag of the older drag API carries.</summary>
    public class DragDropOptions
    {
        public DragStatus Status { get; set; }
        public FrameworkElement Source { get; set; }
        public FrameworkElement Destination { get; set; }
        public object Payload { get; set; }
        public object DragCue { get; set; }
        public object ArrowCue { get; set; }
        public DataObject DropDataObject { get; set; }
        public DragDropEffects Effects { get; set; }
    }

    public class DragDropEventArgs : RadRoutedEventArgs
    {
        public DragDropEventArgs(RoutedEvent routedEvent, object source, DragDropOptions options) : base(routedEvent, source)
        {
            Options = options;
        }

        public DragDropOptions Options { get; private set; }
    }

    public class DragDropQueryEventArgs : DragDropEventArgs
    {
        public DragDropQueryEventArgs(RoutedEvent routedEvent, object source, DragDropOptions options) : base(routedEvent, source, options) { }

        public bool? QueryResult { get; set; }
    }

    public class DragArrowAdjustingEventArgs : RadRoutedEventArgs
    {
        public DragArrowAdjustingEventArgs(RoutedEvent routedEvent, object source, DragDropOptions options) : base(routedEvent, source)
        {
            Options = options;
        }

        public DragDropOptions Options { get; private set; }
    }

    /// <summary>The older drag API: attached allow flags and the query/info handlers the parts register.</summary>
    public static class RadDragAndDropManager
    {
        public static readonly RoutedEvent DragQueryEvent = Register("DragQuery", typeof(EventHandler<DragDropQueryEventArgs>));
        public static readonly RoutedEvent DragInfoEvent = Register("DragInfo", typeof(EventHandler<DragDropEventArgs>));
        public static readonly RoutedEvent DropQueryEvent = Register("DropQuery", typeof(EventHandler<DragDropQueryEventArgs>));
        public static readonly RoutedEvent DropInfoEvent = Register("DropInfo", typeof(EventHandler<DragDropEventArgs>));
        public static readonly RoutedEvent DragArrowAdjustingEvent = Register("DragArrowAdjusting", typeof(EventHandler<DragArrowAdjustingEventArgs>));

        public static readonly DependencyProperty AllowDragProperty =
            DependencyProperty.RegisterAttached("AllowDrag", typeof(bool), typeof(RadDragAndDropManager), new PropertyMetadata(false));

        public static readonly DependencyProperty AllowDropProperty =
            DependencyProperty.RegisterAttached("AllowDrop", typeof(bool), typeof(RadDragAndDropManager), new PropertyMetadata(false));

        /// <summary>
        /// EnableNativeDrag, DragStartThreshold and the AllowDrag and AllowDrop flags are only
        /// stored; this stub starts no drag and raises none of the query, info or arrow events,
        /// which Telerik raises while a drag runs.
        /// </summary>
        public static bool EnableNativeDrag { get; set; }
        public static double DragStartThreshold { get; set; }

        private static RoutedEvent Register(string name, Type handlerType)
        {
            return EventManager.RegisterRoutedEvent(name, RoutingStrategy.Bubble, handlerType, typeof(RadDragAndDropManager));
        }

        public static bool GetAllowDrag(DependencyObject element) { return (bool)element.GetValue(AllowDragProperty); }
        public static void SetAllowDrag(DependencyObject element, bool value) { element.SetValue(AllowDragProperty, value); }
        public static bool GetAllowDrop(DependencyObject element) { return (bool)element.GetValue(AllowDropProperty); }
        public static void SetAllowDrop(DependencyObject element, bool value) { element.SetValue(AllowDropProperty, value); }

        public static void AddDragQueryHandler(DependencyObject element, EventHandler<DragDropQueryEventArgs> handler) { Add(element, DragQueryEvent, handler); }
        public static void AddDragInfoHandler(DependencyObject element, EventHandler<DragDropEventArgs> handler) { Add(element, DragInfoEvent, handler); }
        public static void AddDropQueryHandler(DependencyObject element, EventHandler<DragDropQueryEventArgs> handler) { Add(element, DropQueryEvent, handler); }
        public static void AddDropInfoHandler(DependencyObject element, EventHandler<DragDropEventArgs> handler) { Add(element, DropInfoEvent, handler); }
        public static void AddDragArrowAdjustingHandler(DependencyObject element, EventHandler<DragArrowAdjustingEventArgs> handler) { Add(element, DragArrowAdjustingEvent, handler); }

        private static void Add(DependencyObject element, RoutedEvent routedEvent, Delegate handler)
        {
            var uiElement = element as UIElement;
            if (uiElement != null)
                uiElement.AddHandler(routedEvent, handler);
        }
    }
}
