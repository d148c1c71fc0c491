/*
 * Attached properties that make a host element the owner of a named popup region. Setting
 * CreatePopupRegionWithName on a host uses the service locator's region manager to register a
 * single-active region. That region's NFWindowModalDialogActivationBehavior shows each activated
 * view in a modal window owned by the host. ContainerWindowStyle and ContainerWindowTitleStyle on
 * the same host supply the window styles. Registration is skipped at design time. The concrete
 * modal sizable behavior, which supplies NFWindowWrapper, is declared here as well.
 */
using System.Windows;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public static class NFRegionModalChildPopupBehaviors
    {
        /// <summary>
        /// The change callback does the registration, so setting the value the property already
        /// holds registers nothing.
        /// </summary>
        public static readonly DependencyProperty CreatePopupRegionWithNameProperty =
            DependencyProperty.RegisterAttached("CreatePopupRegionWithName", typeof(string), typeof(NFRegionModalChildPopupBehaviors), new PropertyMetadata(CreatePopupRegionWithNamePropertyChanged));
        public static string GetCreatePopupRegionWithName(DependencyObject owner)
        {
            return owner.GetValue(CreatePopupRegionWithNameProperty) as string;
        }
        public static void SetCreatePopupRegionWithName(DependencyObject owner, string value)
        {
            owner.SetValue(CreatePopupRegionWithNameProperty, value);
        }

        /// <summary>
        /// Read by the modal behavior each time it opens a window, so a change takes effect on the
        /// next window.
        /// </summary>
        public static readonly DependencyProperty ContainerWindowStyleProperty =
            DependencyProperty.RegisterAttached("ContainerWindowStyle", typeof(Style), typeof(NFRegionModalChildPopupBehaviors), null);
        public static Style GetContainerWindowStyle(DependencyObject owner)
        {
            return owner.GetValue(ContainerWindowStyleProperty) as Style;
        }
        public static void SetContainerWindowStyle(DependencyObject owner, Style style)
        {
            owner.SetValue(ContainerWindowStyleProperty, style);
        }

        public static readonly DependencyProperty ContainerWindowTitleStyleProperty =
            DependencyProperty.RegisterAttached("ContainerWindowTitleStyle", typeof(Style), typeof(NFRegionModalChildPopupBehaviors), null);
        public static Style GetContainerWindowTitleStyle(DependencyObject owner)
        {
            return owner.GetValue(ContainerWindowTitleStyleProperty) as Style;
        }
        public static void SetContainerWindowTitleStyle(DependencyObject owner, Style style)
        {
            owner.SetValue(ContainerWindowTitleStyleProperty, style);
        }

        public static void RegisterNewPopupRegion(DependencyObject Owner, string RegionName)
        {
            // register the region... 
            IRegionManager iRegionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
            // The null check only guards a locator that returns null.
            if (iRegionManager != null)
            {
                // SingleActiveRegion keeps one active view, which matches the behavior's single
                // window.
                IRegion popupRegion = new SingleActiveRegion();
                NFModalDialogActivationBehavior modalDialogBehavior = new NFWindowModalDialogActivationBehavior();
                modalDialogBehavior.HostControl = Owner;
                popupRegion.Behaviors.Add(NFModalDialogActivationBehavior.BehaviorKey, modalDialogBehavior);

                // Changing the name later registers another region; nothing here removes the
                // region under the old name.
                iRegionManager.Regions.Add(RegionName, popupRegion);
            }
        }

        private static void CreatePopupRegionWithNamePropertyChanged(DependencyObject hostControl,
            DependencyPropertyChangedEventArgs e)
        {
            if (IsInDesignMode(hostControl))
                return;

            RegisterNewPopupRegion(hostControl, e.NewValue as string);
        }

        /// <summary>
        /// True in the designer, when there is no Application, or when the Application is the base
        /// class itself. Regions are therefore registered only while a derived Application class
        /// runs outside the designer.
        /// </summary>
        private static bool IsInDesignMode(DependencyObject element)
        {
            // most odd. 
            // this will return True if you declare a region only, no actual create popup...
            return System.ComponentModel.DesignerProperties.GetIsInDesignMode(element)
             || Application.Current == null
             || Application.Current.GetType() == typeof(Application);
        }
    }

    public class NFWindowModalSizableDialogActivationBehavior : NFModalSizableDialogActivationBehavior
    {
        protected override INFWindow CreateWindow()
        {
            return new NFWindowWrapper();
        }
    }
}
