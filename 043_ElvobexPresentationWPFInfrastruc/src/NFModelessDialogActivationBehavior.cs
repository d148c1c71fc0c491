/*
 * Prism region behavior that shows each view activated in its region inside a modeless window
 * produced by the subclass's CreateWindow. It watches the region's ActiveViews collection. An
 * added view closes the current window and opens a new one around the view, and a removed view
 * closes the window. When the user closes the window, the view is deactivated in the region.
 * HostControl must be set before the first view arrives, because it becomes the window's owner and
 * supplies the window and title styles.
 */
using System;
using System.Runtime.Remoting.Contexts;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using Microsoft.Practices.Prism.Regions.Behaviors;
using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Infrastructure
{
  public abstract class NFModelessDialogActivationBehavior : Microsoft.Practices.Prism.Regions.RegionBehavior, IHostAwareRegionBehavior
  {
    public const string BehaviorKey = "ModelessDialogActivation";

    /// <summary>
    /// Holds the one window currently open, or null when none is open.
    /// </summary>
    private INFWindow _DialogWrapper;

    protected abstract INFWindow CreateWindow();

    public DependencyObject HostControl { get; set; }

    protected override void OnAttach()
    {
      ((INotifyCollectionChanged)this.Region.ActiveViews).CollectionChanged += new NotifyCollectionChangedEventHandler(this.ActiveViews_CollectionChanged);
    }

    /// <summary>
    /// Only Add and Remove are handled, and other collection actions are ignored. For Add, only the
    /// first new item gets a window. The old window is torn down before the new one is built.
    /// </summary>
    private void ActiveViews_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        this.CloseDialogWrapper();
        this.PrepareDialogWrapper(e.NewItems[0]);
      }
      else
      {
        if (e.Action != NotifyCollectionChangedAction.Remove)
          return;
        this.CloseDialogWrapper();
      }
    }

    /// <summary>
    /// Returns null when the attached property is unset on HostControl or does not hold a Style.
    /// </summary>
    private Style GetStyleForView()
    {
      return HostControl.GetValue(NFRegionModelessPopupBehaviors.ContainerWindowStyleProperty) as Style;
    }

    private Style GetTitleStyleForView()
    {
      return HostControl.GetValue(NFRegionModelessPopupBehaviors.ContainerWindowTitleStyleProperty) as Style;
    }

    /// <summary>
    /// The Loaded and Closed handlers are attached before Show, so a close is always seen. In the
    /// embedded scenario the window is placed manually. Otherwise it is centered on its owner,
    /// unless the view is a UserControl whose Tag text contains "manualposition" in any case; for
    /// example, a Tag of "ManualPosition;Wide" gives Manual.
    /// </summary>
    private void PrepareDialogWrapper(object view)
    {
      _DialogWrapper = CreateWindow();
      _DialogWrapper.Content = view;
      _DialogWrapper.Owner = HostControl;
      _DialogWrapper.Loaded += DialogWrapperLoaded;
      _DialogWrapper.Closed += DialogWrapperClosed;
      _DialogWrapper.Style = GetStyleForView();
      _DialogWrapper.TitleStyle = GetTitleStyleForView();
      if (NFIntegrationContext.EmmbeddedScenario == true)
      {
        _DialogWrapper.WindowStartupLocation = WindowStartupLocation.Manual;
      }
      else
      {
        _DialogWrapper.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        if (view is UserControl)
        {
          UserControl uCView = view as UserControl;
          if (uCView.Tag != null)
          {
            if (uCView.Tag.ToString().ToLower().Contains("manualposition") == true)
            {
              _DialogWrapper.WindowStartupLocation = WindowStartupLocation.Manual;
            }
          }
        }
      }
      _DialogWrapper.Show();
    }

    private void CloseDialogWrapper()
    {
      if (_DialogWrapper == null)
        return;
      // Closed is unhooked before Close, so a programmatic close does not re-enter
      // DialogWrapperClosed and deactivate the view again.
      _DialogWrapper.Closed -= DialogWrapperClosed;
      _DialogWrapper.Loaded -= DialogWrapperLoaded;
      _DialogWrapper.Close();
      ((IDisposable)_DialogWrapper).Dispose();
      _DialogWrapper = null;
    }

    /// <summary>
    /// Deactivate removes the view from ActiveViews, and that Remove handler may already release
    /// the wrapper. In that case the null check makes the following CloseDialogWrapper call return
    /// at once.
    /// </summary>
    private void DialogWrapperClosed(object sender, System.EventArgs e)
    {
      if (_DialogWrapper.Content != null)
        Region.Deactivate(_DialogWrapper.Content);
      CloseDialogWrapper();
    }

    private void DialogWrapperLoaded(object sender, RoutedEventArgs e)
    {
    }

  }
}
