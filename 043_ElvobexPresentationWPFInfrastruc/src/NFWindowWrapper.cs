/*
 * Wraps a WPF Window whose content is a two-row grid: row 0 holds a minimized ribbon that shows
 * only a help button and the view's title, and row 1 holds the hosted view. Assigning Content
 * places a view in row 1, links the view to the window and titles the ribbon. Assigning null, or
 * calling Close, removes every child but the ribbon. Show and ShowDialog pin the current size when
 * the Fixed flags are set. Dispose detaches the state handler and empties the content, so the view
 * can be placed in another wrapper.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Elvobex.Tools;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Infrastructure
{
  public class NFWindowWrapper : INFWindow, IDisposable
  {
    private bool _Disposed = false;
    /// <summary>
    /// Children[0] of the grid is always the ribbon, and the view, once assigned, is Children[1].
    /// </summary>
    private readonly Window _Window;
    private readonly NFDialogGrid _GridMain;

    public NFWindowWrapper()
    {
      _Window = new Window();
      // This runs on SourceInitialized, once the window has a native handle.
      _Window.SourceInitialized += (x, y) => _Window.HideMinimizeAndMaximizeButtons();
      _Window.Icon = NFInfrastructureImage.GetImageSource("Images/Icons/New/Elvobex.ico");
      _Window.StateChanged += OnWindowStateChanged;
  
      // Populate the grid and add it to the window!
      _GridMain = new NFDialogGrid();
      // The Auto row sizes to the ribbon, and the star row gives all remaining height to the view.
      RowDefinition GridRow1 = new RowDefinition {Height = GridLength.Auto};
      RowDefinition GridRow2 = new RowDefinition {Height = new GridLength(1, GridUnitType.Star)};
      _GridMain.RowDefinitions.Add(GridRow1);
      _GridMain.RowDefinitions.Add(GridRow2);

      RadRibbonView RRView = new RadRibbonView
                               {
                                 IsMinimized = true,
                                 ApplicationButtonVisibility = Visibility.Collapsed,
                                 HelpButtonVisibility = Visibility.Visible,
                                 TitleBarVisibility = Visibility.Collapsed,
                                 CollapseThresholdSize = new Size(1, 1)
                               };
      // The ribbon's help button opens help for the hosted view.
      RRView.HelpRequested += RRView_HelpRequested;
      Grid.SetColumn(RRView, 0);
      Grid.SetRow(RRView, 0);
      _GridMain.Children.Add(RRView);

      _Window.Content = _GridMain;
      //Set the Grid "Controls" to autotab (cycle) - same tabbing mode as in "old" (without inner grid) WindowWrapper
      KeyboardNavigation.SetTabNavigation(_Window, KeyboardNavigationMode.Cycle);
      // By default neither side is pinned, so Show leaves the window resizable.
      FixedHeight = false;
      FixedWidth = false;
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Managed cleanup runs only when disposing is true, and the finalizer path just sets the flag.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (!_Disposed)
      {
        if (disposing)
        {
          _Window.StateChanged -= OnWindowStateChanged;
          // The view (a shared part, shown again in the next wrapper) leaves this window's grid.
          Content = null;
        }
      }
      _Disposed = true;
    }

    ~NFWindowWrapper()
    {
      Dispose(false);
    }

    /// <summary>
    /// Forces a ribbon window that was minimized or maximized back to Normal.
    /// </summary>
    private void OnWindowStateChanged(Object Sender, EventArgs e)
    {
      var Wnd = Sender as RadRibbonWindow;
      if (Wnd != null)
      {
        if (Wnd.WindowState == WindowState.Minimized)
        {
          Wnd.WindowState = WindowState.Normal;
        }
        else if (Wnd.WindowState == WindowState.Maximized)
        {
          Wnd.WindowState = WindowState.Normal;
        }
      }
    }

    /// <summary>
    /// Help is shown only when the view implements INFConcreteDialogUserControl, using that view's
    /// HelpContext.
    /// </summary>
    private void RRView_HelpRequested(object sender, RadRoutedEventArgs e)
    {
      if (Content is INFConcreteDialogUserControl)
      {
        NFHelpProvider.ShowHelp((Content as INFConcreteDialogUserControl).HelpContext, true);
      }
    }

    /// <summary>
    /// These events forward to the inner window, so handlers attach directly to it, and removing
    /// one through the wrapper needs the same delegate.
    /// </summary>
    public event RoutedEventHandler Loaded
    {
      add { _Window.Loaded += value; }
      remove { _Window.Loaded -= value; }
    }

    public event EventHandler Closed
    {
      add { _Window.Closed += value; }
      remove { _Window.Closed -= value; }
    }

    public event EventHandler WindowStateChanged
    {
      add { _Window.StateChanged += value; }
      remove { _Window.StateChanged -= value; }
    }

    public Boolean FixedHeight
    {
      get;
      set;
    }

    public Boolean FixedWidth
    {
      get;
      set;
    }

    public string ViewName
    {
      get;
      set;
    }

    /// <summary>
    /// The getter returns the grid's second child. A non-null value must implement
    /// INFConcreteDialogUserControl, otherwise the cast yields null and setting ParentWindow
    /// throws.
    /// </summary>
    public object Content
    {
      get { return _GridMain.Children[1]; }
      set
      {
        if (value == null)
        {
          if (_Window != null)
          {
            while (_GridMain.Children.Count > 1)
            {
              _GridMain.Children.RemoveAt(_GridMain.Children.Count - 1);
            }
          }
        }
        else
        {
          //Set the content to the second row of the grid
          Grid.SetColumn(value as UIElement, 0);
          Grid.SetRow(value as UIElement, 1);
          //Set the Grid for Tabs "Controls" to autotab (cycle) - same tabbing mode as in "old" (without inner grid) WindowWrapper
          KeyboardNavigation.SetTabNavigation(value as DependencyObject, KeyboardNavigationMode.Cycle);
          _GridMain.Children.Add(value as UIElement); // Add the View
          (value as INFConcreteDialogUserControl).ParentWindow = _Window;
          //Set the Title of the ribbon
          (_GridMain.Children[0] as RadRibbonView).ApplicationName = (value as INFConcreteDialogUserControl).Title;
        }
      }
    }

    /// <summary>
    /// A value that is not a Window, such as a UserControl host, leaves the window without an
    /// owner.
    /// </summary>
    public object Owner
    {
      get { return _Window.Owner; }
      set { _Window.Owner = value as Window; }
    }

    public Style Style
    {
      get { return _Window.Style; }
      set { _Window.Style = value; }
    }

    public Style TitleStyle
    {
      // The getter returns null unless the inner window is a RadRibbonWindow.
      get { return (_Window is RadRibbonWindow) ? (_Window as RadRibbonWindow).TitleBarStyle : null; }
      set 
      {
        NFOsVersion NFOsVersion = NFSystemTools.GetOsVersion();
        //if this is not a windows 8 or 8.1 or 10 or higher title styels does not work because dialogs are not maximizable...
        if ((NFOsVersion != NFOsVersion.Windows10) && (NFOsVersion != NFOsVersion.Windows8_1) && (NFOsVersion != NFOsVersion.Windows8) &&
            (_Window is RadRibbonWindow))
        {
          (_Window as RadRibbonWindow).TitleBarStyle = value;
        }
      }
    }

    public WindowStartupLocation WindowStartupLocation
    {
      get { return _Window.WindowStartupLocation; }
      set { _Window.WindowStartupLocation = value; }
    }

    public void Show()
    {
      // Fixed sizes freeze the current Height and Width. An unset Height or Width is NaN, which
      // WPF refuses as a limit, so that side stays free.
      if (FixedHeight && !double.IsNaN(_Window.Height))
      {
        _Window.MinHeight = _Window.Height;
        _Window.MaxHeight = _Window.Height;
      }
      if (FixedWidth && !double.IsNaN(_Window.Width))
      {
        _Window.MinWidth = _Window.Width;
        _Window.MaxWidth = _Window.Width;
      }
      _Window.Show();
    }

    /// <summary>
    /// Pins the size the same way as Show, then blocks until the window closes.
    /// </summary>
    public void ShowDialog()
    {
      if (FixedHeight && !double.IsNaN(_Window.Height))
      {
        _Window.MinHeight = _Window.Height;
        _Window.MaxHeight = _Window.Height;
      }
      if (FixedWidth && !double.IsNaN(_Window.Width))
      {
        _Window.MinWidth = _Window.Width;
        _Window.MaxWidth = _Window.Width;
      }
      _Window.ShowDialog();
    }

    /// <summary>
    /// Every child except the ribbon is removed before closing, just as assigning Content null
    /// does, so the view leaves this grid even if Dispose is never called.
    /// </summary>
    public void Close()
    {
      while (_GridMain.Children.Count > 1)
      {
        _GridMain.Children.RemoveAt(_GridMain.Children.Count - 1);
      }
      _Window.Close();
    }

    public void DisableMinimizeButton()
    {
    }

    public void DisableMaximizeButton()
    {
    }
  }
}
