/*
 * Attached properties that let XAML declare a popup region on a control. Setting
 * CreatePopupRegionWithName registers a new single-active Prism region under that name. The region
 * carries a window activation behavior whose host is the control. The two style properties are not
 * acted on here; that behavior reads them from the host whenever it prepares a window.
 * Registration is skipped in design mode.
 */
using System.ComponentModel;
using System.Windows;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace Elvobex.Presentation.WPF.Infrastructure
{
  public static class NFRegionModelessPopupBehaviors
  {
    /// <summary>
    /// The change callback runs only when the value actually changes, so assigning the same name
    /// again registers nothing.
    /// </summary>
    public static readonly DependencyProperty CreatePopupRegionWithNameProperty =
      DependencyProperty.RegisterAttached("CreatePopupRegionWithName", typeof(string), typeof(NFRegionModelessPopupBehaviors),
                                          new PropertyMetadata(CreatePopupRegionWithNamePropertyChanged));

    public static string GetCreatePopupRegionWithName(DependencyObject owner)
    {
      return owner.GetValue(CreatePopupRegionWithNameProperty) as string;
    }

    public static void SetCreatePopupRegionWithName(DependencyObject owner, string value)
    {
      owner.SetValue(CreatePopupRegionWithNameProperty, value);
    }

    /// <summary>
    /// This property has no change callback, and its value is read each time a window opens, so a
    /// change affects only windows opened later.
    /// </summary>
    public static readonly DependencyProperty ContainerWindowStyleProperty =
      DependencyProperty.RegisterAttached("ContainerWindowStyle", typeof(Style), typeof(NFRegionModelessPopupBehaviors));

    public static Style GetContainerWindowStyle(DependencyObject owner)
    {
      return owner.GetValue(ContainerWindowStyleProperty) as Style;
    }

    public static void SetContainerWindowStyle(DependencyObject owner, Style style)
    {
      owner.SetValue(ContainerWindowStyleProperty, style);
    }

    public static readonly DependencyProperty ContainerWindowTitleStyleProperty =
      DependencyProperty.RegisterAttached("ContainerWindowTitleStyle", typeof(Style), typeof(NFRegionModelessPopupBehaviors));

    public static Style GetContainerWindowTitleStyle(DependencyObject owner)
    {
      return owner.GetValue(ContainerWindowTitleStyleProperty) as Style;
    }

    public static void SetContainerWindowTitleStyle(DependencyObject owner, Style style)
    {
      owner.SetValue(ContainerWindowTitleStyleProperty, style);
    }

    /// <summary>
    /// A SingleActiveRegion keeps at most one active view, which matches the behavior keeping at
    /// most one window. The owner becomes the behavior's HostControl, the source of the window's
    /// owner and styles. If the region manager is null, nothing is registered.
    /// </summary>
    public static void RegisterNewPopupRegion(DependencyObject Owner, string RegionName)
    {
      IRegionManager regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
      if (regionManager != null)
      {
        IRegion region = new SingleActiveRegion();
        NFModelessDialogActivationBehavior dialogActivationBehavior = new NFWindowModelessDialogActivationBehavior();
        dialogActivationBehavior.HostControl = Owner as DependencyObject;
        region.Behaviors.Add(NFModelessDialogActivationBehavior.BehaviorKey, dialogActivationBehavior);
        regionManager.Regions.Add(RegionName, region);
      }
    }

    /// <summary>
    /// The callback runs on each change of the name outside design mode and registers a region
    /// under the new value.
    /// </summary>
    static void CreatePopupRegionWithNamePropertyChanged(DependencyObject hostControl, DependencyPropertyChangedEventArgs e)
    {
      if (IsInDesignMode(hostControl))
        return;
      RegisterNewPopupRegion(hostControl, e.NewValue as string);
    }

    /// <summary>
    /// This also counts as design mode when there is no Application, or when Application.Current is
    /// the plain Application type rather than a subclass. As a result, only a running app with its
    /// own Application subclass registers regions.
    /// </summary>
    static bool IsInDesignMode(DependencyObject element)
    {
      return DesignerProperties.GetIsInDesignMode(element) || Application.Current == null || Application.Current.GetType() == typeof(Application);
    }

  }
}
