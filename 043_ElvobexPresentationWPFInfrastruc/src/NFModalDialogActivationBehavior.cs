/*
 * Shows the active view of a Prism region in a window. The abstract behavior watches ActiveViews:
 * an added view closes any current window and opens a new one from CreateWindow, styled from
 * NFRegionModalChildPopupBehaviors attached properties on HostControl and shown with ShowDialog,
 * while a removed view closes the window. When the user closes the window, its view is
 * deactivated, so region and window stay in step. The subclass supplies NFWindowWrapper as the
 * window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Regions.Behaviors;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Concrete form that NFRegionModalChildPopupBehaviors attaches to each popup region it
    /// registers.
    /// </summary>
    public class NFWindowModalDialogActivationBehavior : NFModalDialogActivationBehavior
    {
        protected override INFWindow CreateWindow()
        {
            return new NFWindowWrapper();
        }
    }

    /// <summary>
    /// Shows each newly activated view in its own modal window owned by HostControl, and
    /// deactivates the view when that window closes. Styles are read from
    /// NFRegionModalChildPopupBehaviors properties on the host.
    /// </summary>
    public abstract class NFModalDialogActivationBehavior : RegionBehavior, IHostAwareRegionBehavior
    {
        public const string BehaviorKey = "ModalDialogActivation";

        /// <summary>
        /// Must be set before the first view activates, because it is the window owner and the
        /// source of both styles.
        /// </summary>
        public DependencyObject HostControl { get; set; }

        /// <summary>
        /// The open window, or null; a newly active view replaces it rather than adding a second
        /// one.
        /// </summary>
        private INFWindow _DialogWrapper;

        protected override void OnAttach()
        {
            this.Region.ActiveViews.CollectionChanged += ActiveViews_CollectionChanged;
        }

        private void ActiveViews_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                // The old window is closed before the new one opens, and only the first new item
                // gets a window.
                CloseDialogWrapper();
                PrepareDialogWrapper(e.NewItems[0]);
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                CloseDialogWrapper();
            }
        }

        protected abstract INFWindow CreateWindow();

        private Style GetStyleForView()
        {
            return this.HostControl.GetValue(NFRegionModalChildPopupBehaviors.ContainerWindowStyleProperty) as Style;
        }

        private Style GetTitleStyleForView()
        {
            return this.HostControl.GetValue(NFRegionModalChildPopupBehaviors.ContainerWindowTitleStyleProperty) as Style;
        }

        private void PrepareDialogWrapper(object view)
        {
            this._DialogWrapper = this.CreateWindow();
            this._DialogWrapper.Content = view;
            this._DialogWrapper.Owner = this.HostControl;
            this._DialogWrapper.Loaded += new RoutedEventHandler(this.DialogWrapperLoaded);
            this._DialogWrapper.Closed += new EventHandler(this.DialogWrapperClosed);
            this._DialogWrapper.Style = GetStyleForView();
            this._DialogWrapper.TitleStyle = GetTitleStyleForView();

            // In the embedded scenario the window is always placed manually; otherwise it centers
            // on its owner unless the view is a UserControl whose Tag text contains manualposition
            // in any case. For example, a Tag of "ManualPosition" lowercases to a match.
            if (NFIntegrationContext.EmmbeddedScenario)
                this._DialogWrapper.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            else
            {
                this._DialogWrapper.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

                // positioning manual requested
                if (view is UserControl && (view as UserControl).Tag != null)
                {
                    UserControl uc = view as UserControl;
                    if (uc.Tag.ToString().ToLower().Contains("manualposition"))
                        this._DialogWrapper.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                }
            }

            // ShowDialog blocks until the window closes, so the ActiveViews change that led here
            // does not finish raising until then.
            this._DialogWrapper.ShowDialog();
        }

        private void CloseDialogWrapper()
        {
            if (_DialogWrapper != null)
            {
                // Closed is unhooked before Close so that closing the window in code does not run
                // DialogWrapperClosed and deactivate the view again.
                _DialogWrapper.Closed -= new EventHandler(this.DialogWrapperClosed); // this Event Handler CLOSE DELETES EVERYTHING!
                _DialogWrapper.Loaded -= new RoutedEventHandler(this.DialogWrapperLoaded);
                _DialogWrapper.Close();
                ((IDisposable)_DialogWrapper).Dispose();      // this does not take the EventHandler with it...
                _DialogWrapper = null;
            }
        }

        /// <summary>
        /// Deactivating the view removes it from ActiveViews, whose Remove branch closes and clears
        /// the window; the call below then handles a window whose Content is null.
        /// </summary>
        private void DialogWrapperClosed(object sender, EventArgs e)
        {
            if (_DialogWrapper.Content != null)
                this.Region.Deactivate(this._DialogWrapper.Content);

            this.CloseDialogWrapper();
        }

        private void DialogWrapperLoaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
